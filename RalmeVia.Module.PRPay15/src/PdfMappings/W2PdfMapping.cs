/*
 * Builds the field map for an annual wage statement by copying each W2Pdf value onto its named
 * field in one chained expression. Nothing is formatted, parsed or null-checked here, so W2Pdf has
 * to hold display-ready values. _NORRARA always receives the same fixed caption.
 */
using PdfEngine;
using RalmeVia.Module.PRPay15.PdfMappings.Entities;

namespace RalmeVia.Module.PRPay15.PdfMappings
{
    internal static class W2PdfMapping
    {
        #region Methods

        /// <summary>
        /// The watermark rule matches the correction mapping: the sample text appears when
        /// EFileConfirmationNumber is null, empty or whitespace, or when ForceWatermark is set. A
        /// statement with a confirmation number and no force flag prints no watermark.
        /// </summary>
        public static MapDefinitions GetMaps(W2Pdf pdf)
        {
            // Several keys do not echo their source names. SS comes from EmployeeSocialSecurity,
            // SALARIES from ExemptSalaries, MONEYPROGRAM from SavingsProgram, ADDRESS from
            // EmployerAddress1 and LOCATION from EmployeeLocation, so a rename has to be matched
            // on both sides.
            return new MapDefinitions()

                .Add("_SAMPLE", string.IsNullOrWhiteSpace(pdf.EFileConfirmationNumber) || pdf.ForceWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE" : string.Empty)
                .Add("ALLOWANCES", pdf.Allowances)
                .Add("LASTDATE_D", pdf.CeaseOperationsDay)
                .Add("LASTDATE_M", pdf.CeaseOperationsMonth)
                .Add("LASTDATE_Y", pdf.CeaseOperationsYear)
                .Add("CHARITABLECONT", pdf.CharityContributions)
                .Add("CODA", pdf.CODA)
                .Add("COMMISSIONS", pdf.Commissions)
                .Add("EFILECONFIRM", pdf.EFileConfirmationNumber)
                .Add("EMPLOYEEADDRESS1", pdf.EmployeeAddress1)
                .Add("EMPLOYEEADDRESS2", pdf.EmployeeAddress2)
                .Add("EMPLOYEECSZ", pdf.EmployeeCityStateZip)
                .Add("EMPLOYEEFIRSTNAME", pdf.EmployeeFirstName)
                .Add("EMPLOYEENAME", pdf.EmployeeFullName)
                .Add("EMPLOYEELASTNAME", pdf.EmployeeLastName)
                .Add("LOCATION", pdf.EmployeeLocation)
                .Add("SS", pdf.EmployeeSocialSecurity)
                .Add("ADDRESS", pdf.EmployerAddress1)
                .Add("ADDRESS2", pdf.EmployerAddress2)
                .Add("COMPANYCSZ", pdf.EmployerCityStateZip)
                .Add("EIN", pdf.EmployerEIN)
                .Add("COMPANY", pdf.EmployerName)
                .Add("PHONE", pdf.EmployerPhone)
                .Add("SALARIES", pdf.ExemptSalaries)
                .Add("EXEMPTSALARIESCODES", pdf.ExemptSalaryCode)
                .Add("HEALTHCOVERAGE", pdf.HealthCoverage)
                .Add("MCWHELD", pdf.MCWithheld)
                .Add("MCWAGES", pdf.MedicareWages)
                .Add("REIMBURSEMENT", pdf.Reimbursement)
                .Add("RETIREMENT", pdf.Retirement)
                .Add("MONEYPROGRAM", pdf.SavingsProgram)
                .Add("SERIALNUMBER", pdf.SerialNumber)
                .Add("SOCSECTIPS", pdf.SocialSecurityTips)
                .Add("SSWAGES", pdf.SocialSecurityWages)
                .Add("SOCSECWITHHELD", pdf.SSWithholding)
                .Add("TIPS", pdf.Tips)
                .Add("TOTAL", pdf.Total)
                .Add("UNCOLLECTEDMEDTIPS", pdf.UncollectedMCTips)
                .Add("UNCOLLECTEDSSTIPS", pdf.UncollectedSSTips)
                .Add("WAGES", pdf.Wages)
                .Add("WITHHOLDING", pdf.Withholding)
                .Add("_NORRARA", "Sample Payroll Vendor, Inc (www.payroll-vendor.example)");
        }

        #endregion Methods
    }
}
