/*
 * Maps a W2Pdf into a MapDefinitions for the full W2 form in one chained pass. It adds the
 * conditional _SAMPLE entry, then text entries copied straight from W2Pdf properties, then the
 * remuneration checkboxes and their related values. Unlike the correction mapping, nothing here
 * falls back between values, pads them or applies a money format, so whatever text W2Pdf holds is
 * what gets added.
 */
using PdfEngine;
using RalmeVia.Module.PRPay22.PdfMappings.Entities;

namespace RalmeVia.Module.PRPay22.PdfMappings {
    internal static class W2PdfMapping {
        /// <summary>
        /// pdf and pdf.RemunerationPayments are dereferenced without null checks.
        /// </summary>
        public static MapDefinitions GetMaps(W2Pdf pdf) {
            var definitions = new MapDefinitions();

            // _SAMPLE is added when the e-file confirmation number is null, empty or whitespace,
            // or when ForceWatermark is set.
            if (string.IsNullOrWhiteSpace(pdf.EFileConfirmationNumber) || pdf.ForceWatermark) {
                definitions.Add("_SAMPLE", "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE");
            }

            // Keys for the same data differ from those in the correction mapping (SS vs
            // EMPLOYEESSN, EFILECONFIRM vs EFILECONFIRMATION, COMPANY vs COMPANYNAME), so keys
            // can't be copied between the two without checking. Dates arrive already split into
            // day, month and year properties. The A and B exempt salary values go to keys with the
            // _2 and _3 suffixes. The others checkbox is true only when OthersSelection is
            // non-blank and not "0", so a value of "0" leaves it false.
            definitions.Add("ALLOWANCES", pdf.Allowances)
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
                .Add("EMPLOYER_EMAIL", pdf.EmployerEmail)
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
                .Add("_NORRARA", "Example Payroll Software, Inc (www.payroll.example)")
                .Add("BIRTHDATE_D", pdf.BirthdateDay)
                .Add("BIRTHDATE_M", pdf.BirthdateMonth)
                .Add("BIRTHDATE_Y", pdf.BirthdateYear)

                .Add("SALARIES_2", pdf.ExemptSalariesA)
                .Add("SALARIES_3", pdf.ExemptSalariesB)
                .Add("EXEMPTSALARIESCODES_2", pdf.ExemptSalaryCodeA)
                .Add("EXEMPTSALARIESCODES_3", pdf.ExemptSalaryCodeB)
                .AddCheckbox("REMUNERATION_PHYSICIAN", pdf.RemunerationPayments.ServicesRenderedQualifiedPhysicianAct142017)
                .AddCheckbox("REMUNERATION_DOMESTIC_SERVICES", pdf.RemunerationPayments.DomesticServices)
                .AddCheckbox("SERVICES_AGRICULTURAL_LABOR", pdf.RemunerationPayments.ServicesRenderedInAgriculturalLabor)
                .AddCheckbox("SERVICES_MINISTER_CHURCH_OR_MEMBER", pdf.RemunerationPayments.ServicesRenderedByMinisterOrMemberOfReligiousOrder)
                .AddCheckbox("HealthProfessionalsUnderCC2001", pdf.RemunerationPayments.HealthProfessionalsUnderCC2001)
                .AddCheckbox("DirectEmployment", pdf.RemunerationPayments.DirectEmployment)
                .Add("DirectEmploymentEIN", pdf.RemunerationPayments.EIN)
                .Add("DirectEmploymentHours", pdf.RemunerationPayments.HoursWorked)
                .AddCheckbox("REMUNERATION_OTHERS_CHECKBOX", !string.IsNullOrWhiteSpace(pdf.RemunerationPayments.OthersSelection) && pdf.RemunerationPayments.OthersSelection != "0")
                .Add("OthersSelection", pdf.RemunerationPayments.Others)
                .Add("EMPLOYEE_EMAIL", pdf.EmployeeEmail);

            // Returns the same definitions instance that every Add and AddCheckbox was called on.
            return definitions;
        }
    }
}
