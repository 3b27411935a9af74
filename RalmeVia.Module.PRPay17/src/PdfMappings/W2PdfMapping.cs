/*
 * Maps a W2Pdf onto the form fields one to one, passing each property value through unchanged;
 * unlike the correction mapping, it does no formatting, fallback or conditional inclusion. The
 * watermark rule is the same: a blank confirmation number or a forced watermark adds the sample
 * text. Several field names differ from the property names they receive, so a renamed form field
 * must be changed here rather than by matching property names.
 */
using PdfEngine;
using RalmeVia.Module.PRPay17.PdfMappings.Entities;

namespace RalmeVia.Module.PRPay17.PdfMappings
{
    internal static class W2PdfMapping
    {
        public static MapDefinitions GetMaps(W2Pdf pdf)
        {
            var m = new MapDefinitions();

            if (string.IsNullOrWhiteSpace(pdf.EFileConfirmationNumber) || pdf.ForceWatermark)
            {
                m.Add("_SAMPLE", "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE");
            }

            // The cease-date and birth-date parts come already split into separate properties,
            // while the correction mapping derives them from a nullable date.
            m.Add("ALLOWANCES", pdf.Allowances)
            .Add("LASTDATE_D",  pdf.CeaseOperationsDay)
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
            .Add("_NORRARA", "Vendor Software, Inc (www.vendor.example)")
            .Add("BIRTHDATE_D", pdf.BirthdateDay)
            .Add("BIRTHDATE_M", pdf.BirthdateMonth)
            .Add("BIRTHDATE_Y", pdf.BirthdateYear)
            .Add("SALARIES_2", pdf.ExemptSalariesA)
            .Add("EXEMPTSALARIESCODES_2", pdf.ExemptSalaryCodeA)
            .Add("EMPLOYEE_EMAIL", pdf.EmployeeEmail);

            return m;
        }
    }
}
