/*
 * Turns a W2CPdf into the field-name and value map for a wage-statement correction form. GetMaps
 * builds one MapDefinitions from a single chained expression of Add calls, and no state is shared
 * between calls. Header values such as employer details, dates, serial numbers and signer come
 * straight off the W2CPdf. Employee and amount data come from its Data object, where each amount
 * group supplies an original, a corrected and a difference value. Money goes through the class's
 * NumberFormat, and identifiers go through the ToSSN, ToEIN and ToZipCode extensions.
 */
using PdfEngine;
using RalmeVia.Module.PRPay15.PdfMappings.Entities;
using RalmeVia.Utils.Extensions;
using System;

namespace RalmeVia.Module.PRPay15.PdfMappings
{
    /// <summary>
    /// Static and stateless, so every call to GetMaps builds a fresh map and concurrent callers
    /// share nothing but the constant format string.
    /// </summary>
    internal static class W2CPdfMapping
    {
        #region Constants/Declarations

        /// <summary>
        /// This is a two-section custom numeric format: the first section covers positive numbers
        /// and zero, and the second covers negatives, which print in parentheses with no minus
        /// sign. For example, 1234.5 gives "1,234.50", -1234.5 gives "(1,234.50)", and 0 gives
        /// "0.00" because the 0 placeholder before the decimal point forces a leading digit. Group
        /// and decimal symbols come from the current culture, since ToString is called without a
        /// format provider.
        /// </summary>
        private const string NumberFormat = "###,###,##0.00;(###,###,##0.00)";

        #endregion Constants/Declarations

        #region Methods

        /// <summary>
        /// pdf, pdf.Data, Data.EmployeeAddress and every amount group must be non-null, because the
        /// chain dereferences them without checks and a null throws NullReferenceException. A
        /// corrected personal value wins when it is not blank. EMPLOYEESSN falls back to the
        /// original SSN, and EMPLOYEENAME falls back per part, so a corrected last name alone
        /// prints the original first name followed by the new last name. BAD_SS and BAD_NAME show
        /// the original value only when a correction exists, and BAD_SS prints it without ToSSN.
        /// SIGN_DATE is today's local date as dd-MM-yyyy, printed only when PrintSignatureDate is
        /// set.
        /// </summary>
        public static MapDefinitions GetMaps(W2CPdf pdf)
        {
            // Because || binds tighter than ?:, either a blank e-file confirmation number or
            // ForceWatermark alone turns on the watermark. Cease-date parts are unpadded, so day 5
            // of month 3 prints "5" and "3", and all three parts are empty without a date. Serial
            // numbers are left-padded with zeros to nine characters, so 1234 becomes "000001234",
            // and longer values are not cut. Both exempt salary codes print only when a corrected
            // code exists. Corrected and difference amounts are nullable and print "0.00" when
            // missing. Some keys differ from their sources: EXEMPTSALARY reads Law324, CODA reads
            // CODA401K, and RETIREMENT reads OtherRetirement.
            return new MapDefinitions()
                //General Information
                .Add("_SAMPLE", string.IsNullOrWhiteSpace(pdf.EFileConfirmationNumber) || pdf.ForceWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE" : string.Empty)
                .Add("_NORRARA", "Sample Payroll Vendor, Inc (www.payroll-vendor.example)")
                .Add("LASTDATE_D", pdf.OperationsCeaseDate.HasValue ? pdf.OperationsCeaseDate.Value.Day.ToString() : string.Empty)
                .Add("LASTDATE_M", pdf.OperationsCeaseDate.HasValue ? pdf.OperationsCeaseDate.Value.Month.ToString() : string.Empty)
                .Add("LASTDATE_Y", pdf.OperationsCeaseDate.HasValue ? pdf.OperationsCeaseDate.Value.Year.ToString() : string.Empty)

                //Employee Information
                .Add("EMPLOYEESSN", string.IsNullOrWhiteSpace(pdf.Data.CorrectEmployeeSocialSecurity) ? pdf.Data.OriginalEmployeeSocialSecurity.ToSSN() : pdf.Data.CorrectEmployeeSocialSecurity.ToSSN())
                .Add("EMPLOYEREIN", pdf.EmployerEIN.ToEIN())
                .Add("EMPLOYEENAME", (string.IsNullOrWhiteSpace(pdf.Data.CorrectEmployeeFirstName) ? pdf.Data.OriginalEmployeeFirstName : pdf.Data.CorrectEmployeeFirstName) + " " + (string.IsNullOrWhiteSpace(pdf.Data.CorrectEmployeeLastName) ? pdf.Data.OriginalEmployeeLastName : pdf.Data.CorrectEmployeeLastName))
                .Add("EMPLOYEEADDRESS1", pdf.Data.EmployeeAddress.Street)
                .Add("EMPLOYEEADDRESS2", pdf.Data.EmployeeAddress.Urbanization ?? string.Empty)
                .Add("EMPLOYEECSZ", pdf.Data.EmployeeAddress.City + ", " + pdf.Data.EmployeeAddress.State + " " + pdf.Data.EmployeeAddress.Zip.ToZipCode())

                //Employer Information
                .Add("COMPANYNAME", pdf.EmployerName)
                .Add("EMPLOYERADDRESS1", pdf.EmployerAddress1)
                .Add("EMPLOYERADDRESS2", pdf.EmployerAddress2 ?? string.Empty)
                .Add("EMPLOYERCSZ", pdf.EmployerCityStateZip)
                .Add("EMPLOYERPHONE", pdf.EmployerPhone)

                //Other
                .Add("BAD_SS", string.IsNullOrWhiteSpace(pdf.Data.CorrectEmployeeSocialSecurity) ? string.Empty : pdf.Data.OriginalEmployeeSocialSecurity)
                .Add("BAD_NAME", (!string.IsNullOrWhiteSpace(pdf.Data.CorrectEmployeeLastName) || !string.IsNullOrWhiteSpace(pdf.Data.CorrectEmployeeFirstName)) ? pdf.Data.OriginalEmployeeFirstName + " " + pdf.Data.OriginalEmployeeLastName : string.Empty)
                .Add("REASON", pdf.ReasonForChange)
                .Add("SIGNATURE", pdf.AuthorizedContactName)
                .Add("TITLE", pdf.AuthorizedContactTitle)
                .Add("SIGN_DATE", pdf.PrintSignatureDate ? DateTime.Now.ToString("dd-MM-yyyy") : string.Empty)
                .Add("EFILECONFIRMATION", pdf.EFileConfirmationNumber)
                .Add("SERIALNUMBER", pdf.SerialNumber.ToString().PadLeft(9, '0'))
                .Add("ORIGINALSERIALNUMBER", pdf.OriginalSerialNumber.ToString().PadLeft(9, '0'))

                //Withholding Corrections
                .Add("EXEMPTSALARYCODE_O", string.IsNullOrWhiteSpace(pdf.Data.CorrectExemptSalaryCode) ? string.Empty : pdf.Data.OriginalExemptSalaryCode)
                .Add("EXEMPTSALARYCODE_C", string.IsNullOrWhiteSpace(pdf.Data.CorrectExemptSalaryCode) ? string.Empty : pdf.Data.CorrectExemptSalaryCode)
                .Add("HEALTH_O", pdf.Data.HealthPlan.OriginalAmount.ToString(NumberFormat))
                .Add("HEALTH_C", pdf.Data.HealthPlan.CorrectAmount.GetValueOrDefault(0).ToString(NumberFormat))
                .Add("HEALTH_D", pdf.Data.HealthPlan.Difference.GetValueOrDefault(0).ToString(NumberFormat))
                .Add("CHARITY_O", pdf.Data.CharityContribution.OriginalAmount.ToString(NumberFormat))
                .Add("CHARITY_C", pdf.Data.CharityContribution.CorrectAmount.GetValueOrDefault(0).ToString(NumberFormat))
                .Add("CHARITY_D", pdf.Data.CharityContribution.Difference.GetValueOrDefault(0).ToString(NumberFormat))
                .Add("WAGES_O", pdf.Data.Wages.OriginalAmount.ToString(NumberFormat))
                .Add("WAGES_C", pdf.Data.Wages.CorrectAmount.GetValueOrDefault(0).ToString(NumberFormat))
                .Add("WAGES_D", pdf.Data.Wages.Difference.GetValueOrDefault(0).ToString(NumberFormat))
                .Add("COMMISSIONS_O", pdf.Data.Commissions.OriginalAmount.ToString(NumberFormat))
                .Add("COMMISSIONS_C", pdf.Data.Commissions.CorrectAmount.GetValueOrDefault(0).ToString(NumberFormat))
                .Add("COMMISSIONS_D", pdf.Data.Commissions.Difference.GetValueOrDefault(0).ToString(NumberFormat))
                .Add("ALLOWANCES_O", pdf.Data.Allowances.OriginalAmount.ToString(NumberFormat))
                .Add("ALLOWANCES_C", pdf.Data.Allowances.CorrectAmount.GetValueOrDefault(0).ToString(NumberFormat))
                .Add("ALLOWANCES_D", pdf.Data.Allowances.Difference.GetValueOrDefault(0).ToString(NumberFormat))
                .Add("TIPS_O", pdf.Data.Tips.OriginalAmount.ToString(NumberFormat))
                .Add("TIPS_C", pdf.Data.Tips.CorrectAmount.GetValueOrDefault(0).ToString(NumberFormat))
                .Add("TIPS_D", pdf.Data.Tips.Difference.GetValueOrDefault(0).ToString(NumberFormat))
                .Add("TOTAL_O", pdf.Data.Total.OriginalAmount.ToString(NumberFormat))
                .Add("TOTAL_C", pdf.Data.Total.CorrectAmount.GetValueOrDefault(0).ToString(NumberFormat))
                .Add("TOTAL_D", pdf.Data.Total.Difference.GetValueOrDefault(0).ToString(NumberFormat))
                .Add("REIMBURSEMENT_O", pdf.Data.Reimbursement.OriginalAmount.ToString(NumberFormat))
                .Add("REIMBURSEMENT_C", pdf.Data.Reimbursement.CorrectAmount.GetValueOrDefault(0).ToString(NumberFormat))
                .Add("REIMBURSEMENT_D", pdf.Data.Reimbursement.Difference.GetValueOrDefault(0).ToString(NumberFormat))
                .Add("WITHHOLDING_O", pdf.Data.Withholding.OriginalAmount.ToString(NumberFormat))
                .Add("WITHHOLDING_C", pdf.Data.Withholding.CorrectAmount.GetValueOrDefault(0).ToString(NumberFormat))
                .Add("WITHHOLDING_D", pdf.Data.Withholding.Difference.GetValueOrDefault(0).ToString(NumberFormat))
                .Add("RETIREMENT_O", pdf.Data.OtherRetirement.OriginalAmount.ToString(NumberFormat))
                .Add("RETIREMENT_C", pdf.Data.OtherRetirement.CorrectAmount.GetValueOrDefault(0).ToString(NumberFormat))
                .Add("RETIREMENT_D", pdf.Data.OtherRetirement.Difference.GetValueOrDefault(0).ToString(NumberFormat))
                .Add("CODA_O", pdf.Data.CODA401K.OriginalAmount.ToString(NumberFormat))
                .Add("CODA_C", pdf.Data.CODA401K.CorrectAmount.GetValueOrDefault(0).ToString(NumberFormat))
                .Add("CODA_D", pdf.Data.CODA401K.Difference.GetValueOrDefault(0).ToString(NumberFormat))
                .Add("EXEMPTSALARY_O", pdf.Data.Law324.OriginalAmount.ToString(NumberFormat))
                .Add("EXEMPTSALARY_C", pdf.Data.Law324.CorrectAmount.GetValueOrDefault(0).ToString(NumberFormat))
                .Add("EXEMPTSALARY_D", pdf.Data.Law324.Difference.GetValueOrDefault(0).ToString(NumberFormat))
                .Add("SAVINGS_O", pdf.Data.SavingProgram.OriginalAmount.ToString(NumberFormat))
                .Add("SAVINGS_C", pdf.Data.SavingProgram.CorrectAmount.GetValueOrDefault(0).ToString(NumberFormat))
                .Add("SAVINGS_D", pdf.Data.SavingProgram.Difference.GetValueOrDefault(0).ToString(NumberFormat))
                .Add("SSWAGES_O", pdf.Data.SocialSecurityWages.OriginalAmount.ToString(NumberFormat))
                .Add("SSWAGES_C", pdf.Data.SocialSecurityWages.CorrectAmount.GetValueOrDefault(0).ToString(NumberFormat))
                .Add("SSWAGES_D", pdf.Data.SocialSecurityWages.Difference.GetValueOrDefault(0).ToString(NumberFormat))
                .Add("SSTAX_O", pdf.Data.SocialSecurity.OriginalAmount.ToString(NumberFormat))
                .Add("SSTAX_C", pdf.Data.SocialSecurity.CorrectAmount.GetValueOrDefault(0).ToString(NumberFormat))
                .Add("SSTAX_D", pdf.Data.SocialSecurity.Difference.GetValueOrDefault(0).ToString(NumberFormat))
                .Add("MCWAGES_O", pdf.Data.MedicareWages.OriginalAmount.ToString(NumberFormat))
                .Add("MCWAGES_C", pdf.Data.MedicareWages.CorrectAmount.GetValueOrDefault(0).ToString(NumberFormat))
                .Add("MCWAGES_D", pdf.Data.MedicareWages.Difference.GetValueOrDefault(0).ToString(NumberFormat))
                .Add("MCTAX_O", pdf.Data.Medicare.OriginalAmount.ToString(NumberFormat))
                .Add("MCTAX_C", pdf.Data.Medicare.CorrectAmount.GetValueOrDefault(0).ToString(NumberFormat))
                .Add("MCTAX_D", pdf.Data.Medicare.Difference.GetValueOrDefault(0).ToString(NumberFormat))
                .Add("SSTIPS_O", pdf.Data.SSTips.OriginalAmount.ToString(NumberFormat))
                .Add("SSTIPS_C", pdf.Data.SSTips.CorrectAmount.GetValueOrDefault(0).ToString(NumberFormat))
                .Add("SSTIPS_D", pdf.Data.SSTips.Difference.GetValueOrDefault(0).ToString(NumberFormat))
                .Add("UNCOLLECTEDSSTIPS_O", pdf.Data.UncollectedSSTaxTips.OriginalAmount.ToString(NumberFormat))
                .Add("UNCOLLECTEDSSTIPS_C", pdf.Data.UncollectedSSTaxTips.CorrectAmount.GetValueOrDefault(0).ToString(NumberFormat))
                .Add("UNCOLLECTEDSSTIPS_D", pdf.Data.UncollectedSSTaxTips.Difference.GetValueOrDefault(0).ToString(NumberFormat))
                .Add("UNCOLLECTEDMCTIPS_O", pdf.Data.UncollectedMCTaxTips.OriginalAmount.ToString(NumberFormat))
                .Add("UNCOLLECTEDMCTIPS_C", pdf.Data.UncollectedMCTaxTips.CorrectAmount.GetValueOrDefault(0).ToString(NumberFormat))
                .Add("UNCOLLECTEDMCTIPS_D", pdf.Data.UncollectedMCTaxTips.Difference.GetValueOrDefault(0).ToString(NumberFormat));
        }

        #endregion Methods
    }
}
