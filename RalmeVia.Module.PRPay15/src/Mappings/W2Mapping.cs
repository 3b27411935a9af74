/*
 * Turns stored W2 and W2C (correction) records into printable PDF models and builds new W2C
 * records from a W2. MapW2ToPdf formats every amount with the shared MoneyFormat and fills the
 * employer block from the company's annual W2 info. MapW2CToPdf first lets AutoMapper copy the W2C
 * onto its PDF model and then overwrites the employer fields from the same company sources.
 * MapW2ToW2C seeds a correction by copying the W2's identity fields into the Original* fields and
 * wrapping each amount in a W2CAmountInfo. MapW2CToW2C reuses MapW2ToW2C and only changes which
 * record the correction amends.
 */
namespace RalmeVia.Module.PRPay15.Mappings
{
    using AutoMapper;
    using RalmeVia.Module.PRPay15.Data.Entities;
    using RalmeVia.Module.PRPay15.Infrastructure.Helpers.W2;
    using RalmeVia.Module.PRPay15.PdfMappings.Entities;
    using RalmeVia.Utils.Extensions;

    public partial class W2Mapping
    {
        /// <summary>
        /// Custom numeric format applied to every money field of the W2 PDF, which groups thousands
        /// and always keeps two decimals: 1234.5 becomes "1,234.50" and 0 becomes "0.00". The group
        /// and decimal symbols come from the current culture. The field is public, static and
        /// assignable, so changing it affects all later mappings.
        /// </summary>
        public static string MoneyFormat = "###,###,##0.00";

        /// <summary>
        /// Builds the W2 PDF model in one object initializer, with no null checks:
        /// company.AnnualInformation.W2CompanyInfo, its Address and w2.Data must all be present, or
        /// a NullReferenceException is thrown. Every amount becomes a formatted string, and
        /// forceWatermark is copied through unchanged.
        /// </summary>
        public static W2Pdf MapW2ToPdf(W2 w2, Company company, bool forceWatermark)
        {
            // The contact may be null. Each use below checks for that and falls back to
            // company-level data.
            var companyContact = company.GetW2Contact(false);

            // The cease date is split into three zero-padded strings, so day 5 of month 3 gives
            // "05" and "03", and year 987 gives "0987". All three stay null when no date is set.
            // City, state and zip are joined as "City, State Zip". The serial number is
            // left-padded with zeros to nine characters, so 1234 becomes "000001234"; a longer
            // value is left whole. The employer phone is the contact's main phone when a contact
            // exists, otherwise the company phone.
            var result = new W2Pdf
                         {
                             Allowances = w2.Data.Allowances.ToString(MoneyFormat),
                             CeaseOperationsDay = company.AnnualInformation.W2CompanyInfo.OperationsCeaseDate.HasValue
                                                  ? company.AnnualInformation.W2CompanyInfo.OperationsCeaseDate.Value.Day.ToString("00")
                                                  : null,
                             CeaseOperationsMonth = company.AnnualInformation.W2CompanyInfo.OperationsCeaseDate.HasValue
                                                    ? company.AnnualInformation.W2CompanyInfo.OperationsCeaseDate.Value.Month.ToString("00")
                                                    : null,
                             CeaseOperationsYear = company.AnnualInformation.W2CompanyInfo.OperationsCeaseDate.HasValue
                                                   ? company
                                                       .AnnualInformation.W2CompanyInfo.OperationsCeaseDate.Value.Year.ToString("0000")
                                                   : null,
                             CharityContributions = w2.Data.CharityContribution.ToString(MoneyFormat),
                             CODA = w2.Data.CODA401K.ToString(MoneyFormat),
                             Commissions = w2.Data.Commissions.ToString(MoneyFormat),
                             EFileConfirmationNumber = w2.EFileConfirmationNumber,
                             EmployeeAddress1 = w2.Data.EmployeeAddress.Street,
                             EmployeeAddress2 = w2.Data.EmployeeAddress.Urbanization,
                             EmployeeCityStateZip =
                                 string.Format("{0}, {1} {2}",
                                               w2.Data.EmployeeAddress.City,
                                               w2.Data.EmployeeAddress.State,
                                               w2.Data.EmployeeAddress.Zip.ToZipCode()),
                             EmployeeFirstName = w2.Data.EmployeeFirstName,
                             EmployeeFullName = w2.Data.EmployeeFirstName + " " + w2.Data.EmployeeLastName,
                             EmployeeLastName = w2.Data.EmployeeLastName,
                             EmployeeLocation = w2.Data.EmployeeLocation,
                             EmployeeSocialSecurity = w2.Data.EmployeeSocialSecurity.ToSSN(),
                             EmployerAddress1 = company.AnnualInformation.W2CompanyInfo.Address.Street,
                             EmployerAddress2 = company.AnnualInformation.W2CompanyInfo.Address.Urbanization,
                             EmployerCityStateZip =
                                 string.Format("{0}, {1} {2}",
                                               company.AnnualInformation.W2CompanyInfo.Address.City,
                                               company.AnnualInformation.W2CompanyInfo.Address.State,
                                               company.AnnualInformation.W2CompanyInfo.Address.Zip.ToZipCode()),
                             EmployerEIN = company.EIN.ToEIN(),
                             EmployerName = company.AnnualInformation.W2CompanyInfo.CompanyName,
                             EmployerPhone =
                                 companyContact == null
                                     ? company.Phone.PhoneFormat()
                                     : companyContact.MainPhone.PhoneFormat(),
                             ExemptSalaries = w2.Data.Law324.ToString(MoneyFormat),
                             ExemptSalaryCode = w2.Data.ExemptSalaryCode,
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
                             Withholding = w2.Data.Withholding.ToString(MoneyFormat),
                             ForceWatermark = forceWatermark
                         };

            return result;
        }

        /// <summary>
        /// Builds the W2C PDF model. The employee and amount fields come from the configured
        /// AutoMapper W2C-to-W2CPdf map, and the employer block always comes from the company's
        /// current annual W2 info.
        /// </summary>
        public static W2CPdf MapW2CToPdf(W2C w2C, Company company, bool forceWatermark)
        {
            var companyContact = company.GetW2Contact(false);

            // Uses AutoMapper's static Mapper, so a W2C-to-W2CPdf map must be configured before
            // this runs. The assignments that follow run after the map, so they replace anything
            // it set for those fields.
            var result = Mapper.Map<W2C, W2CPdf>(w2C);
            result.ForceWatermark = forceWatermark;
            result.EmployerAddress1 = company.AnnualInformation.W2CompanyInfo.Address.Street;
            result.EmployerAddress2 = company.AnnualInformation.W2CompanyInfo.Address.Urbanization;
            result.EmployerCityStateZip =
                string.Format("{0}, {1} {2}",
                              company.AnnualInformation.W2CompanyInfo.Address.City,
                              company.AnnualInformation.W2CompanyInfo.Address.State,
                              company.AnnualInformation.W2CompanyInfo.Address.Zip.ToZipCode());
            result.EmployerEIN = company.EIN.ToEIN();
            result.EmployerName = company.AnnualInformation.W2CompanyInfo.CompanyName;
            // Same fallback rule as in MapW2ToPdf: the contact's main phone when a contact exists,
            // otherwise the company phone.
            result.EmployerPhone = companyContact == null
                                       ? company.Phone.PhoneFormat()
                                       : companyContact.MainPhone.PhoneFormat();
            // Unlike MapW2ToPdf, the cease date is passed as it stands instead of being split into
            // day, month and year strings.
            result.OperationsCeaseDate = company.AnnualInformation.W2CompanyInfo.OperationsCeaseDate;
            // With no contact, the name and title become empty strings rather than null.
            result.AuthorizedContactName = companyContact != null ? companyContact.CompleteName : string.Empty;
            result.AuthorizedContactTitle = companyContact != null ? companyContact.Title : string.Empty;
            result.PrintSignatureDate = company.AnnualInformation.W2CompanyInfo.PrintSignatureDate;
            return result;
        }

        /// <summary>
        /// Seeds a new correction from a W2. Id is null, so the result counts as a new record.
        /// Amends holds the W2's Id, and the W2's serial number, names, SSN and exempt salary code
        /// go into the Original* fields. Address, location, employee number and inactive flag are
        /// copied as they are.
        /// </summary>
        public static W2C MapW2ToW2C(W2 input)
        {
            var result = new W2C
                         {
                             Id = null,
                             CompanyId = input.CompanyId,
                             Amends = input.Id,
                             OriginalSerialNumber = input.SerialNumber,
                             Data =
                             {
                                 EmployeeId = input.Data.EmployeeId,
                                 OriginalEmployeeFirstName = input.Data.EmployeeFirstName,
                                 OriginalEmployeeLastName = input.Data.EmployeeLastName,
                                 EmployeeNumber = input.Data.EmployeeNumber,
                                 EmployeeLocation = input.Data.EmployeeLocation,
                                 EmployeeAddress = input.Data.EmployeeAddress,
                                 InactiveEmployee = input.Data.InactiveEmployee,
                                 OriginalEmployeeSocialSecurity = input.Data.EmployeeSocialSecurity,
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
                                 OriginalExemptSalaryCode = input.Data.ExemptSalaryCode,
                                 SavingProgram = new W2CAmountInfo(input.Data.SavingProgram),
                                 SocialSecurityWages = new W2CAmountInfo(input.Data.SocialSecurityWages),
                                 SocialSecurity = new W2CAmountInfo(input.Data.SocialSecurity),
                                 MedicareWages = new W2CAmountInfo(input.Data.MedicareWages),
                                 Medicare = new W2CAmountInfo(input.Data.Medicare),
                                 SSTips = new W2CAmountInfo(input.Data.SSTips),
                                 UncollectedMCTaxTips = new W2CAmountInfo(input.Data.UncollectedMCTaxTips),
                                 UncollectedSSTaxTips = new W2CAmountInfo(input.Data.UncollectedSSTaxTips)
                             }
                         };

            return result;
        }

        /// <summary>
        /// Builds a fresh correction from the underlying W2 and then points Amends at the given
        /// W2C. Say W2 A has an existing correction B: the result copies A's data and serial
        /// number, but Amends holds B's Id. None of the input's data is carried over; only its Id
        /// is used.
        /// </summary>
        public static W2C MapW2CToW2C(W2C input, W2 original)
        {
            var result = MapW2ToW2C(original);
            // This overwrites the W2's Id that MapW2ToW2C placed in Amends.
            result.Amends = input.Id;
            return result;
        }
    }
}
