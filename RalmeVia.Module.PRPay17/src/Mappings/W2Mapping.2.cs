/*
 * Turns stored W-2 and W-2c records, together with the company's annual W-2 information, into PDF
 * models, and derives new correction records from a W-2. MapW2ToPdf formats each amount with
 * MoneyFormat and fills the employer block from company data. The two address mappers fill only
 * the recipient block and need no company. MapW2CToPdf starts from the static AutoMapper
 * W2C-to-W2CPdf map, then blanks birth dates and overwrites the employer fields. MapW2CToW2C
 * reuses MapW2ToW2C, so both correction builders copy their values from the W-2.
 */
using System;
using AutoMapper;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Infrastructure.Helpers.W2;
using RalmeVia.Module.PRPay17.PdfMappings.Entities;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay17.Mappings
{
    public partial class W2Mapping
    {
        /// <summary>
        /// Custom numeric format with thousands grouping, at least one integer digit and exactly
        /// two decimals, so 1234.5 prints "1,234.50" and 0 prints "0.00". The separators follow the
        /// current culture. The field is public and not readonly, so changing it changes every
        /// amount these mappings print.
        /// </summary>
        public static string MoneyFormat = "###,###,##0.00";

        /// <summary>
        /// Builds the full W-2 form model. Cease-operations parts are null when the company has no
        /// cease date. EmployeeFirstName always appends the middle name after a space, so a blank
        /// middle name leaves a trailing space. EmployeeFullName instead drops a blank middle name.
        /// SerialNumber is left-padded to nine digits, so 1234 becomes "000001234"; longer numbers
        /// are not cut.
        /// </summary>
        public static W2Pdf MapW2ToPdf(W2 w2, Company company, bool forceWatermark)
        {
            // The returned contact is used only for the phone number; when it is null the
            // company's own phone is formatted instead.
            var companyContact = MiscHelpers.GetW2Contact(company, false);
            // City, state and ZIP are joined as "City, ST zip", with the ZIP passed through
            // ToZipCode. For example, Ponce, PR and a stored ZIP become "Ponce, PR " followed by
            // the formatted ZIP.
            var result = new W2Pdf
            {
                ForceWatermark = forceWatermark,
                Allowances = w2.Data.Allowances.ToString(MoneyFormat),
                CeaseOperationsDay = company.AnnualInformation.W2CompanyInfo.OperationsCeaseDate?.Day.ToString("00"),
                CeaseOperationsMonth = company.AnnualInformation.W2CompanyInfo.OperationsCeaseDate?.Month.ToString("00"),
                CeaseOperationsYear = company.AnnualInformation.W2CompanyInfo.OperationsCeaseDate?.Year.ToString("0000"),
                CharityContributions = w2.Data.CharityContribution.ToString(MoneyFormat),
                CODA = w2.Data.CODA401K.ToString(MoneyFormat),
                Commissions = w2.Data.Commissions.ToString(MoneyFormat),
                EFileConfirmationNumber = w2.EFileConfirmationNumber,
                EmployeeAddress1 = w2.Data.EmployeeAddress.Street,
                EmployeeAddress2 = w2.Data.EmployeeAddress.Urbanization,
                EmployeeCityStateZip = $"{w2.Data.EmployeeAddress.City}, {w2.Data.EmployeeAddress.State} {w2.Data.EmployeeAddress.Zip.ToZipCode()}",
                EmployeeFirstName = $"{w2.Data.EmployeeFirstName} {w2.Data.EmployeeMiddleName}",
                EmployeeMiddleName = w2.Data.EmployeeMiddleName,
                EmployeeFullName = w2.Data.EmployeeFirstName + (string.IsNullOrWhiteSpace(w2.Data.EmployeeMiddleName) ? "" : " " + w2.Data.EmployeeMiddleName) + " " + w2.Data.EmployeeLastName,
                EmployeeLastName = w2.Data.EmployeeLastName,
                EmployeeLocation = w2.Data.EmployeeLocation,
                EmployeeEmail = w2.Data.EmployeeEmail,
                EmployeeSocialSecurity = w2.Data.EmployeeSocialSecurity.ToSSN(),
                EmployerAddress1 = company.AnnualInformation.W2CompanyInfo.Address.Street,
                EmployerAddress2 = company.AnnualInformation.W2CompanyInfo.Address.Urbanization,
                EmployerCityStateZip = $"{company.AnnualInformation.W2CompanyInfo.Address.City}, {company.AnnualInformation.W2CompanyInfo.Address.State} {company.AnnualInformation.W2CompanyInfo.Address.Zip.ToZipCode()}",
                EmployerEIN = company.EIN.ToEIN(),
                EmployerName = company.AnnualInformation.W2CompanyInfo.CompanyName,
                EmployerPhone = (companyContact == null ? company.Phone : companyContact.MainPhone).PhoneFormat(),
                ExemptSalaries = w2.Data.Law324.ToString(MoneyFormat),
                ExemptSalaryCode = w2.Data.ExemptSalaryCode,
                ExemptSalariesA = w2.Data.Law324A.ToString(MoneyFormat),
                ExemptSalaryCodeA = w2.Data.ExemptSalaryCodeA,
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
            // As in the correction path, a null exempt code counts as "no E". The birth date parts
            // are printed without padding (for example 7, not 07), while the cease-operations date
            // parts are padded to two digits.
            if (w2.Data.ExemptSalaryCode?.Contains("E") == true || w2.Data.ExemptSalaryCodeA?.Contains("E") == true)
            {
                // A null birth date yields empty strings here. When neither exempt code contains
                // "E", these three fields are never assigned and keep whatever W2Pdf starts with.
                result.BirthdateDay = w2.Data.EmployeeBirthDate?.Day.ToString() ?? "";
                result.BirthdateMonth = w2.Data.EmployeeBirthDate?.Month.ToString() ?? "";
                result.BirthdateYear = w2.Data.EmployeeBirthDate?.Year.ToString() ?? "";
            }
            return result;
        }

        /// <summary>
        /// Fills only the recipient block (name, address, confirmation number) and the watermark
        /// flag. Every amount and employer field stays at its W2Pdf default. The full name follows
        /// the same blank-middle-name rule as MapW2ToPdf.
        /// </summary>
        public static W2Pdf MapW2ToAddressPdf(W2 w2, bool forceWatermark)
        {
            return new W2Pdf
            {
                ForceWatermark = forceWatermark,
                EFileConfirmationNumber = w2.EFileConfirmationNumber,
                EmployeeAddress1 = w2.Data.EmployeeAddress.Street,
                EmployeeAddress2 = w2.Data.EmployeeAddress.Urbanization,
                EmployeeCityStateZip = $"{w2.Data.EmployeeAddress.City}, {w2.Data.EmployeeAddress.State} {w2.Data.EmployeeAddress.Zip.ToZipCode()}",
                EmployeeFullName = w2.Data.EmployeeFirstName + (string.IsNullOrWhiteSpace(w2.Data.EmployeeMiddleName) ? "" : " " + w2.Data.EmployeeMiddleName) + " " + w2.Data.EmployeeLastName,
            };
        }

        /// <summary>
        /// Each name part prefers the corrected value when it is not blank and otherwise falls back
        /// to the original. A middle name is wrapped in single spaces; with no middle name, a
        /// single space separates first and last. Example: a blank corrected first name, original
        /// "Ana", corrected middle "B" and original last "Ruiz" give "Ana B Ruiz".
        /// </summary>
        public static W2Pdf MapW2CToAddressPdf(W2C w2C, bool forceWatermark)
        {
            return new W2Pdf
            {
                ForceWatermark = forceWatermark,
                EFileConfirmationNumber = w2C.EFileConfirmationNumber,
                EmployeeAddress1 = w2C.Data.EmployeeAddress.Street,
                EmployeeAddress2 = w2C.Data.EmployeeAddress.Urbanization,
                EmployeeCityStateZip = $"{w2C.Data.EmployeeAddress.City}, {w2C.Data.EmployeeAddress.State} {w2C.Data.EmployeeAddress.Zip.ToZipCode()}",
                EmployeeFullName = $"{(!string.IsNullOrWhiteSpace(w2C.Data.CorrectEmployeeFirstName) ? w2C.Data.CorrectEmployeeFirstName : w2C.Data.OriginalEmployeeFirstName)}{(!string.IsNullOrWhiteSpace(w2C.Data.CorrectEmployeeMiddleName) ? " " + w2C.Data.CorrectEmployeeMiddleName + " " : (!string.IsNullOrWhiteSpace(w2C.Data.OriginalEmployeeMiddleName) ? " " + w2C.Data.OriginalEmployeeMiddleName + " " : " "))}{(!string.IsNullOrWhiteSpace(w2C.Data.CorrectEmployeeLastName) ? w2C.Data.CorrectEmployeeLastName : w2C.Data.OriginalEmployeeLastName)}"
            };
        }

        /// <summary>
        /// Builds the W-2c form model. The employer and contact data always come from the company,
        /// not from the correction record.
        /// </summary>
        public static W2CPdf MapW2CToPdf(W2C w2C, Company company, bool forceWatermark)
        {
            var companyContact = MiscHelpers.GetW2Contact(company, false);
            // Requires the static AutoMapper configuration to contain a W2C-to-W2CPdf map; the
            // steps below then adjust the mapped Data.
            var result = Mapper.Map<W2C, W2CPdf>(w2C);
            // The original birth date is kept only if either original exempt code contains "E". A
            // null code counts as no "E", so the codes "A" and null clear the date.
            if (result.Data.OriginalExemptSalaryCode?.Contains("E") != true && result.Data.OriginalExemptSalaryCodeA?.Contains("E") != true)
            {
                result.Data.OriginalEmployeeBirthDate = null;
            }
            // The corrected side is checked separately from the original side, so one birth date
            // can be kept while the other is cleared.
            if (result.Data.CorrectExemptSalaryCode?.Contains("E") != true && result.Data.CorrectExemptSalaryCodeA?.Contains("E") != true)
            {
                result.Data.CorrectEmployeeBirthDate = null;
            }
            // These assignments run after the mapping, so company values replace anything
            // AutoMapper copied into the same properties.
            result.ForceWatermark = forceWatermark;
            result.EmployerAddress1 = company.AnnualInformation.W2CompanyInfo.Address.Street;
            result.EmployerAddress2 = company.AnnualInformation.W2CompanyInfo.Address.Urbanization;
            result.EmployerCityStateZip = $"{company.AnnualInformation.W2CompanyInfo.Address.City}, {company.AnnualInformation.W2CompanyInfo.Address.State} {company.AnnualInformation.W2CompanyInfo.Address.Zip.ToZipCode()}";
            result.EmployerEIN = company.EIN.ToEIN();
            result.EmployerName = company.AnnualInformation.W2CompanyInfo.CompanyName;
            // Same fallback as in MapW2ToPdf: the contact's main phone when a contact exists,
            // otherwise the company phone.
            result.EmployerPhone = (companyContact != null ? companyContact.MainPhone : company.Phone).PhoneFormat();
            // Passed as the nullable date itself, unlike the W-2 model, where the date is split
            // into padded strings.
            result.OperationsCeaseDate = company.AnnualInformation.W2CompanyInfo.OperationsCeaseDate;
            // With no contact, both the name and the title are empty strings rather than null.
            result.AuthorizedContactName = companyContact != null ? companyContact.CompleteName : string.Empty;
            result.AuthorizedContactTitle = companyContact != null ? companyContact.Title : string.Empty;
            result.PrintSignatureDate = company.AnnualInformation.W2CompanyInfo.PrintSignatureDate;
            return result;
        }

        /// <summary>
        /// Starts a correction of the given W-2. Id is null, so the record is new, and Amends
        /// points at the W-2's Id. Only the Original* fields and the shared employee data are
        /// filled; no Correct* field is set. The original first name stores first and middle name
        /// joined by a space, so a blank middle name leaves a trailing space, as in "Ana ". Data =
        /// { ... } has no new, so it sets properties on the Data object that W2C already holds.
        /// </summary>
        public static W2C MapW2ToW2C(W2 input)
        {
            return new W2C
            {
                Id = null,
                CompanyId = input.CompanyId,
                Amends = input.Id,
                OriginalSerialNumber = input.SerialNumber,
                Data =
                {
                    EmployeeId =input.Data.EmployeeId,
                    OriginalEmployeeFirstName =input.Data.EmployeeFirstName + " " + input.Data.EmployeeMiddleName,
                    OriginalEmployeeLastName =input.Data.EmployeeLastName,
                    OriginalEmployeeBirthDate =input.Data.EmployeeBirthDate,
                    EmployeeNumber =input.Data.EmployeeNumber,
                    EmployeeLocation =input.Data.EmployeeLocation,
                    EmployeeAddress =input.Data.EmployeeAddress,
                    InactiveEmployee =input.Data.InactiveEmployee,
                    OriginalEmployeeSocialSecurity =input.Data.EmployeeSocialSecurity,
                    EmployeeEmail =input.Data.EmployeeEmail,
                    HealthPlan =new W2CAmountInfo(input.Data.HealthPlan),
                    CharityContribution =new W2CAmountInfo(input.Data.CharityContribution),
                    Wages =new W2CAmountInfo(input.Data.Wages),
                    Commissions =new W2CAmountInfo(input.Data.Commissions),
                    Allowances =new W2CAmountInfo(input.Data.Allowances),
                    Tips =new W2CAmountInfo(input.Data.Tips),
                    Total =new W2CAmountInfo(input.Data.Total),
                    Reimbursement =new W2CAmountInfo(input.Data.Reimbursement),
                    Withholding =new W2CAmountInfo(input.Data.Withholding),
                    OtherRetirement =new W2CAmountInfo(input.Data.OtherRetirement),
                    CODA401K =new W2CAmountInfo(input.Data.CODA401K),
                    Law324 =new W2CAmountInfo(input.Data.Law324),
                    Law324A =new W2CAmountInfo(input.Data.Law324A),
                    OriginalExemptSalaryCode =input.Data.ExemptSalaryCode,
                    OriginalExemptSalaryCodeA =input.Data.ExemptSalaryCodeA,
                    SavingProgram =new W2CAmountInfo(input.Data.SavingProgram),
                    SocialSecurityWages =new W2CAmountInfo(input.Data.SocialSecurityWages),
                    SocialSecurity =new W2CAmountInfo(input.Data.SocialSecurity),
                    MedicareWages =new W2CAmountInfo(input.Data.MedicareWages),
                    Medicare =new W2CAmountInfo(input.Data.Medicare),
                    SSTips =new W2CAmountInfo(input.Data.SSTips),
                    UncollectedMCTaxTips =new W2CAmountInfo(input.Data.UncollectedMCTaxTips),
                    UncollectedSSTaxTips =new W2CAmountInfo(input.Data.UncollectedSSTaxTips)
                }
            };
        }

        /// <summary>
        /// Builds a further correction from the first W-2, not from input: none of input's values
        /// are copied. Only input's Id is kept, as the record this new correction amends.
        /// OriginalSerialNumber therefore still comes from the W-2.
        /// </summary>
        public static W2C MapW2CToW2C(W2C input, W2 original)
        {
            var result = MapW2ToW2C(original);
            result.Amends = input.Id;
            return result;
        }
    }
}
