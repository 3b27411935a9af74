/*
 * Builds flat PDF view models for W-2 and W-2C correction forms, and seeds new correction records
 * from existing W-2s. MapW2ToPdf and MapW2CToPdf combine the employee's form data with employer
 * details taken from the company's annual W-2 info and from the contact returned by
 * MiscHelpers.GetW2Contact. The two address mappers fill only the confirmation number, employee
 * name and mailing address. MapW2ToW2C copies a W-2 into a new, unsaved W2C with each amount
 * wrapped in W2CAmountInfo, and MapW2CToW2C reuses it to rebuild a correction that points at an
 * earlier correction. Every member is static, and MoneyFormat is the only state they share.
 */
using System;
using AutoMapper;

using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.PdfMappings.Entities;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers.W2;
using RalmeVia.Utils.Extensions;
using W2 = RalmeVia.Module.PRPay22.Data.Entities.W2;



namespace RalmeVia.Module.PRPay22.Mappings
{
    public partial class W2Mapping
    {
        /// <summary>
        /// Public, static and writable, so changing it changes every money field MapW2ToPdf
        /// produces. The 0 placeholders always give at least "0.00": 1234567.5 becomes
        /// "1,234,567.50" and 0 becomes "0.00". Separators follow the current culture, because
        /// ToString(string) is culture-sensitive.
        /// </summary>
        public static string MoneyFormat = "###,###,##0.00";
        #region W2 to PDF

        /// <summary>
        /// No null checks are made on w2.Data, the employee address,
        /// company.AnnualInformation.W2CompanyInfo or its Address, so each of them must be present.
        /// Cease and first-operation dates are split into zero-padded parts: 5 March 2021 gives
        /// "05", "03", "2021". A null date leaves all three parts null.
        /// </summary>
        public static W2Pdf MapW2ToPdf(W2 w2, Company company, bool forceWatermark)
        {
            // A null contact is allowed here and in MapW2CToPdf, where the employer phone then
            // falls back to the company's own phone.
            var contact = MiscHelpers.GetW2Contact(company);

            // EmployeeFirstName joins first and middle name with a space, so an empty middle name
            // leaves a trailing space, while EmployeeFullName drops the middle part when it is
            // blank. A null RemunerationPayments becomes an empty object, so the PDF model never
            // holds null there. SerialNumber is padded to nine digits (1234 becomes "000001234");
            // longer numbers are not cut.
            var w2PdfModel = new W2Pdf
            {
                ForceWatermark = forceWatermark,

                Allowances = w2.Data.Allowances.ToString(MoneyFormat),
                CeaseOperationsDay = company.AnnualInformation.W2CompanyInfo.OperationsCeaseDate?.Day.ToString("00"),
                CeaseOperationsMonth = company.AnnualInformation.W2CompanyInfo.OperationsCeaseDate?.Month.ToString("00"),
                CeaseOperationsYear = company.AnnualInformation.W2CompanyInfo.OperationsCeaseDate?.Year.ToString("0000"),
                FirstDateOfOperationsDay = company.AnnualInformation.W2CompanyInfo.FirstDateOfOperations?.Day.ToString("00"),
                FirstDateOfOperationsMonth = company.AnnualInformation.W2CompanyInfo.FirstDateOfOperations?.Month.ToString("00"),
                FirstDateOfOperationsYear = company.AnnualInformation.W2CompanyInfo.FirstDateOfOperations?.Year.ToString("0000"),
                CharityContributions = w2.Data.CharityContribution.ToString(MoneyFormat),
                CODA = w2.Data.CODA401K.ToString(MoneyFormat),
                Commissions = w2.Data.Commissions.ToString(MoneyFormat),
                EFileConfirmationNumber = w2.EFileConfirmationNumber,
                EmployeeAddress1 = w2.Data.EmployeeAddress.Street,
                EmployeeAddress2 = w2.Data.EmployeeAddress.Urbanization,
                EmployeeCityStateZip = string.Format("{0}, {1} {2}", w2.Data.EmployeeAddress.City, w2.Data.EmployeeAddress.State, w2.Data.EmployeeAddress.Zip.ToZipCode()),
                EmployeeFirstName = w2.Data.EmployeeFirstName + " " + w2.Data.EmployeeMiddleName,
                EmployeeMiddleName = w2.Data.EmployeeMiddleName,
                EmployeeFullName = w2.Data.EmployeeFirstName + (string.IsNullOrWhiteSpace(w2.Data.EmployeeMiddleName) ? "" : " " + w2.Data.EmployeeMiddleName) + " " + w2.Data.EmployeeLastName,
                EmployeeLastName = w2.Data.EmployeeLastName,
                EmployeeLocation = w2.Data.EmployeeLocation,
                EmployeeEmail = w2.Data.EmployeeEmail,
                EmployeeSocialSecurity = w2.Data.EmployeeSocialSecurity.ToSSN(),
                EmployerAddress1 = company.AnnualInformation.W2CompanyInfo.Address.Street,
                EmployerAddress2 = company.AnnualInformation.W2CompanyInfo.Address.Urbanization,
                EmployerCityStateZip = string.Format("{0}, {1} {2}", company.AnnualInformation.W2CompanyInfo.Address.City, company.AnnualInformation.W2CompanyInfo.Address.State, company.AnnualInformation.W2CompanyInfo.Address.Zip.ToZipCode()),
                EmployerEIN = company.EIN.ToEIN(),
                EmployerName = company.AnnualInformation.W2CompanyInfo.CompanyName,
                EmployerPhone = contact == null ? company.Phone.PhoneFormat() : contact.MainPhone.PhoneFormat(),
                EmployerEmail = company.Email,
                ExemptSalaries = w2.Data.Law324.ToString(MoneyFormat),
                ExemptSalaryCode = w2.Data.ExemptSalaryCode,
                ExemptSalariesA = w2.Data.Law324A.ToString(MoneyFormat),
                ExemptSalaryCodeA = w2.Data.ExemptSalaryCodeA,
                ExemptSalariesB = w2.Data.Law324B.ToString(MoneyFormat),
                ExemptSalaryCodeB = w2.Data.ExemptSalaryCodeB,
                RemunerationPayments = (w2.Data.RemunerationPayments == null) ? new W2RemunerationPayments{} : new W2RemunerationPayments{
                    ServicesRenderedQualifiedPhysicianAct142017 = w2.Data.RemunerationPayments.ServicesRenderedQualifiedPhysicianAct142017,
                    DomesticServices = w2.Data.RemunerationPayments.DomesticServices,
                    ServicesRenderedInAgriculturalLabor = w2.Data.RemunerationPayments.ServicesRenderedInAgriculturalLabor,
                    ServicesRenderedByMinisterOrMemberOfReligiousOrder = w2.Data.RemunerationPayments.ServicesRenderedByMinisterOrMemberOfReligiousOrder,
                    HealthProfessionalsUnderCC2001 = w2.Data.RemunerationPayments.HealthProfessionalsUnderCC2001,
                    DirectEmployment = w2.Data.RemunerationPayments.DirectEmployment,
                    EIN = w2.Data.RemunerationPayments.EIN,
                    HoursWorked = w2.Data.RemunerationPayments.HoursWorked,
                    OthersSelection = w2.Data.RemunerationPayments.OthersSelection,
                    Others = w2.Data.RemunerationPayments.Others
                },
                HealthCoverage = w2.Data.HealthPlan.ToString(MoneyFormat),
                MCWithheld = w2.Data.Medicare.ToString(MoneyFormat),
                MedicareWages = w2.Data.MedicareWages.ToString(MoneyFormat),
                Reimbursement = w2.Data.Reimbursement.ToString(MoneyFormat),
                Retirement = w2.Data.OtherRetirement.ToString(MoneyFormat),
                SavingsProgram = w2.Data.SavingProgram.ToString(MoneyFormat),
                SerialNumber = w2.SerialNumber.ToString().PadLeft(9, '0'),
                SocialSecurityTips = w2.Data.SSTips.ToString(MoneyFormat),
                SocialSecurityWages = w2.Data.SocialSecurityWages.ToString(MoneyFormat),
                SSWithholding = w2.Data.SocialSecurity.ToString(MoneyFormat),
                Tips = w2.Data.Tips.ToString(MoneyFormat),
                Total = w2.Data.Total.ToString(MoneyFormat),
                UncollectedMCTips = w2.Data.UncollectedMCTaxTips.ToString(MoneyFormat),
                UncollectedSSTips = w2.Data.UncollectedSSTaxTips.ToString(MoneyFormat),
                Wages = w2.Data.Wages.ToString(MoneyFormat),
                Withholding = w2.Data.Withholding.ToString(MoneyFormat)
            };

            // Only the primary exempt code is checked, not A or B, and the match is an ordinal,
            // case-sensitive search for "E". When it fails, the birth date fields keep whatever
            // default W2Pdf gives them.
            if (w2.Data.ExemptSalaryCode?.Contains("E") == true)
            {
                // Unlike the operation dates, these parts are not zero-padded: 5 March gives "5"
                // and "3". A missing birth date yields empty strings rather than null.
                w2PdfModel.BirthdateDay = w2.Data.EmployeeBirthDate?.Day.ToString() ?? "";
                w2PdfModel.BirthdateMonth = w2.Data.EmployeeBirthDate?.Month.ToString() ?? "";
                w2PdfModel.BirthdateYear = w2.Data.EmployeeBirthDate?.Year.ToString() ?? "";
            }

            return w2PdfModel;
        }

        /// <summary>
        /// Same requirements on w2.Data and EmployeeAddress as MapW2ToPdf. The name is built the
        /// same way as EmployeeFullName there, and every other W2Pdf field is left at its default.
        /// </summary>
        public static W2Pdf MapW2ToAddressPdf(W2 w2, bool forceWatermark)
        {
            var w2PdfModel = new W2Pdf
            {
                ForceWatermark = forceWatermark,
                EFileConfirmationNumber = w2.EFileConfirmationNumber,
                EmployeeAddress1 = w2.Data.EmployeeAddress.Street,
                EmployeeAddress2 = w2.Data.EmployeeAddress.Urbanization,
                EmployeeCityStateZip = string.Format("{0}, {1} {2}", w2.Data.EmployeeAddress.City, w2.Data.EmployeeAddress.State, w2.Data.EmployeeAddress.Zip.ToZipCode()),
                EmployeeFullName = w2.Data.EmployeeFirstName + (string.IsNullOrWhiteSpace(w2.Data.EmployeeMiddleName) ? "" : " " + w2.Data.EmployeeMiddleName) + " " + w2.Data.EmployeeLastName
            };
            return w2PdfModel;
        }

        /// <summary>
        /// Each name part prefers the corrected value and falls back to the original when the
        /// corrected one is blank. The middle segment supplies the separating spaces: " M " from a
        /// corrected or original middle name, otherwise a single " ". Example: corrected first
        /// blank with original "Ana", corrected middle blank with original "Luz", corrected last
        /// "Rivera" gives "Ana Luz Rivera".
        /// </summary>
        public static W2Pdf MapW2CToAddressPdf(W2C w2C, bool forceWatermark)
        {
            var w2PdfModel = new W2Pdf
            {
                ForceWatermark = forceWatermark,
                EFileConfirmationNumber = w2C.EFileConfirmationNumber,
                EmployeeAddress1 = w2C.Data.EmployeeAddress.Street,
                EmployeeAddress2 = w2C.Data.EmployeeAddress.Urbanization,
                EmployeeCityStateZip = string.Format("{0}, {1} {2}", w2C.Data.EmployeeAddress.City, w2C.Data.EmployeeAddress.State, w2C.Data.EmployeeAddress.Zip.ToZipCode()),
                EmployeeFullName = $"{(!string.IsNullOrWhiteSpace(w2C.Data.CorrectEmployeeFirstName) ? w2C.Data.CorrectEmployeeFirstName : w2C.Data.OriginalEmployeeFirstName)}{(!string.IsNullOrWhiteSpace(w2C.Data.CorrectEmployeeMiddleName) ? (" " + w2C.Data.CorrectEmployeeMiddleName + " ") : !string.IsNullOrWhiteSpace(w2C.Data.OriginalEmployeeMiddleName) ? (" " + w2C.Data.OriginalEmployeeMiddleName + " ") : " ")}{(!string.IsNullOrWhiteSpace(w2C.Data.CorrectEmployeeLastName) ? w2C.Data.CorrectEmployeeLastName : w2C.Data.OriginalEmployeeLastName)}"
            };
            return w2PdfModel;
        }

        public static W2CPdf MapW2CToPdf(W2C w2C, Company company, bool forceWatermark)
        {
            var contact = MiscHelpers.GetW2Contact(company);

            // Field copying from W2C to W2CPdf depends on the AutoMapper configuration registered
            // with the static Mapper, which must be initialized before this call. The rest of the
            // method edits and completes the mapped result.
            var w2CPdfModel = Mapper.Map<W2C, W2CPdf>(w2C);

            // The original birth date is kept only if the original primary or A exempt code
            // contains "E" (the B code is ignored). Clearing it on the mapped model, not on w2C,
            // keeps the stored correction's date intact on the form data side.
            if (w2CPdfModel.Data.OriginalExemptSalaryCode?.Contains("E") != true && w2CPdfModel.Data.OriginalExemptSalaryCodeA?.Contains("E") != true)
            {
                w2CPdfModel.Data.OriginalEmployeeBirthDate = null;
            }
            // The same rule applied independently to the corrected side, so one side can show a
            // birth date while the other does not.
            if (w2CPdfModel.Data.CorrectExemptSalaryCode?.Contains("E") != true && w2CPdfModel.Data.CorrectExemptSalaryCodeA?.Contains("E") != true)
            {
                w2CPdfModel.Data.CorrectEmployeeBirthDate = null;
            }

            w2CPdfModel.ForceWatermark = forceWatermark;
            w2CPdfModel.EmployerAddress1 = company.AnnualInformation.W2CompanyInfo.Address.Street;
            w2CPdfModel.EmployerAddress2 = company.AnnualInformation.W2CompanyInfo.Address.Urbanization;
            w2CPdfModel.EmployerCityStateZip = string.Format("{0}, {1} {2}", company.AnnualInformation.W2CompanyInfo.Address.City, company.AnnualInformation.W2CompanyInfo.Address.State, company.AnnualInformation.W2CompanyInfo.Address.Zip.ToZipCode());
            w2CPdfModel.EmployerEIN = company.EIN.ToEIN();
            w2CPdfModel.EmployerName = company.AnnualInformation.W2CompanyInfo.CompanyName;
            // Same contact-first, company-phone-fallback choice as MapW2ToPdf, written with the
            // condition inverted.
            w2CPdfModel.EmployerPhone = contact != null ? contact.MainPhone.PhoneFormat() : company.Phone.PhoneFormat();
            w2CPdfModel.EmployerEmail = company.Email;

            // Unlike W2Pdf, these dates are passed through unsplit and unformatted, so any
            // formatting is left to the W2CPdf side.
            w2CPdfModel.OperationsCeaseDate = company.AnnualInformation.W2CompanyInfo.OperationsCeaseDate;
            w2CPdfModel.FirstDateOfOperations = company.AnnualInformation.W2CompanyInfo.FirstDateOfOperations; 

            // Empty strings rather than null when no contact exists, so the signature block prints
            // blank.
            w2CPdfModel.AuthorizedContactName = contact == null ? string.Empty : contact.CompleteName; //contact name
            w2CPdfModel.AuthorizedContactTitle = contact == null ? string.Empty : contact.Title; //contact title

            w2CPdfModel.PrintSignatureDate = company.AnnualInformation.W2CompanyInfo.PrintSignatureDate;//signature date

            return w2CPdfModel;
        }
        #endregion

        #region W2 to W2C

        /// <summary>
        /// Id is null so the result is treated as a new record, and Amends records the source W-2's
        /// Id. The nested "Data = { ... }" form assigns into the Data object W2C already creates
        /// rather than building a new one, so W2C must initialize Data or this throws
        /// NullReferenceException. OriginalEmployeeFirstName holds first and middle name joined by
        /// a space. Only the Original exempt codes are set, and the birth date is copied
        /// unfiltered; the "E" filter is applied later in MapW2CToPdf. A null RemunerationPayments
        /// becomes an empty W2CRemunerationPayments.
        /// </summary>
        public static W2C MapW2ToW2C(W2 input)
        {
            var w2C = new W2C
            {
                Id = null,
                CompanyId = input.CompanyId,
                Amends = input.Id,
                OriginalSerialNumber = input.SerialNumber,
                Data =
                {
                    EmployeeId = input.Data.EmployeeId,
                    OriginalEmployeeFirstName = input.Data.EmployeeFirstName + " " + input.Data.EmployeeMiddleName,
                    OriginalEmployeeLastName = input.Data.EmployeeLastName,
                    OriginalEmployeeBirthDate = input.Data.EmployeeBirthDate,
                    EmployeeNumber = input.Data.EmployeeNumber,
                    EmployeeLocation = input.Data.EmployeeLocation,
                    EmployeeAddress = input.Data.EmployeeAddress,
                    InactiveEmployee = input.Data.InactiveEmployee,
                    OriginalEmployeeSocialSecurity = input.Data.EmployeeSocialSecurity,
                    EmployeeEmail = input.Data.EmployeeEmail,
                    HealthPlan = new W2CAmountInfo(input.Data.HealthPlan),
                    CharityContribution = new W2CAmountInfo(input.Data.CharityContribution),
                    Wages = new W2CAmountInfo(input.Data.Wages),
                    Commissions = new W2CAmountInfo(input.Data.Commissions),
                    Allowances = new W2CAmountInfo(input.Data.Allowances),
                    Tips = new W2CAmountInfo(input.Data.Tips),
                    Total = new W2CAmountInfo(input.Data.Total),
                    Reimbursement = new W2CAmountInfo(input.Data.Reimbursement),
                    Withholding = new W2CAmountInfo(input.Data.Withholding),
                    OtherRetirement = new W2CAmountInfo(input.Data.OtherRetirement),
                    CODA401K = new W2CAmountInfo(input.Data.CODA401K),
                    Law324 = new W2CAmountInfo(input.Data.Law324),
                    Law324A = new W2CAmountInfo(input.Data.Law324A),
                    Law324B = new W2CAmountInfo(input.Data.Law324B),
                    OriginalExemptSalaryCode = input.Data.ExemptSalaryCode,
                    OriginalExemptSalaryCodeA = input.Data.ExemptSalaryCodeA,
                    OriginalExemptSalaryCodeB = input.Data.ExemptSalaryCodeB,
                    SavingProgram = new W2CAmountInfo(input.Data.SavingProgram),
                    SocialSecurityWages = new W2CAmountInfo(input.Data.SocialSecurityWages),
                    SocialSecurity = new W2CAmountInfo(input.Data.SocialSecurity),
                    MedicareWages = new W2CAmountInfo(input.Data.MedicareWages),
                    Medicare = new W2CAmountInfo(input.Data.Medicare),
                    SSTips = new W2CAmountInfo(input.Data.SSTips),
                    UncollectedMCTaxTips = new W2CAmountInfo(input.Data.UncollectedMCTaxTips),
                    UncollectedSSTaxTips = new W2CAmountInfo(input.Data.UncollectedSSTaxTips),
                    RemunerationPayments = (input.Data.RemunerationPayments == null) ? new W2CRemunerationPayments{} : new W2CRemunerationPayments{
                        ServicesRenderedQualifiedPhysicianAct142017 = input.Data.RemunerationPayments.ServicesRenderedQualifiedPhysicianAct142017,
                        ServicesRenderedInAgriculturalLabor = input.Data.RemunerationPayments.ServicesRenderedInAgriculturalLabor,
                        ServicesRenderedByMinisterOrMemberOfReligiousOrder = input.Data.RemunerationPayments.ServicesRenderedByMinisterOrMemberOfReligiousOrder,
                        HealthProfessionalsUnderCC2001 = input.Data.RemunerationPayments.HealthProfessionalsUnderCC2001,
                        DirectEmployment = input.Data.RemunerationPayments.DirectEmployment,
                        EIN = input.Data.RemunerationPayments.EIN,
                        HoursWorked = input.Data.RemunerationPayments.HoursWorked,
                        DomesticServices = input.Data.RemunerationPayments.DomesticServices,
                        Others = input.Data.RemunerationPayments.Others,
                        OthersSelection = input.Data.RemunerationPayments.OthersSelection
                    }
                }
            };

            // Every amount field holds a W2CAmountInfo built from the W-2 value, so the correction
            // starts from the original figures.
            return w2C;
        }

        #endregion

        #region W2C to W2C

        /// <summary>
        /// The result is rebuilt entirely from the original W-2, so none of the data in input is
        /// carried over. CompanyId and OriginalSerialNumber come from original, and only the link
        /// to the amended record changes.
        /// </summary>
        public static W2C MapW2CToW2C(W2C input, W2 original)
        {
            var amendment = MapW2ToW2C(original);
            // Overwrites the W-2 Id that MapW2ToW2C set, so this correction points at the earlier
            // correction rather than at the W-2 itself. If input.Id is null, Amends becomes null.
            amendment.Amends = input.Id;
            return amendment;
        }

        #endregion
    }
}
