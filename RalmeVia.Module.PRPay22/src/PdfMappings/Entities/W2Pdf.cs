/*
 * Holds the values for a W2 PDF, with an AddressPdf class for one person's name, address, location
 * and social security number. W2Pdf keeps every amount, code and date part as a string, so
 * formatting and totals are settled before assignment. Employer and employee details sit on the
 * same object as the wage figures. Only RemunerationPayments is a structured type.
 */
using RalmeVia.Module.PRPay22.Data.Entities;

namespace RalmeVia.Module.PRPay22.PdfMappings.Entities
{
    /// <summary>
    /// Has the same name, address, location and social security fields as W2Pdf's Employee group,
    /// but without the prefix, plus its own watermark flag and confirmation number.
    /// </summary>
    public class AddressPdf
    {
        public string EFileConfirmationNumber { get; set; }
        public bool ForceWatermark { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string CityStateZip { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        /// <summary>
        /// FullName is stored next to the separate name parts and is not built from them here.
        /// </summary>
        public string FullName { get; set; }
        public string LastName { get; set; }
        public string Location { get; set; }
        public string SocialSecurity { get; set; }
    }

    public class W2Pdf
    {
        public bool ForceWatermark { get; set; }
        /// <summary>
        /// Amounts such as this are strings, for example "1,234.56" or empty, exactly as they were
        /// assigned.
        /// </summary>
        public string Allowances { get; set; }

        /// <summary>
        /// Dates are split into day, month and year strings so each part can be placed on its own,
        /// and none of them is checked as a real date.
        /// </summary>
        public string CeaseOperationsDay { get; set; }
        public string CeaseOperationsMonth { get; set; }
        public string CeaseOperationsYear { get; set; }
        public string FirstDateOfOperationsDay { get; set; }
        public string FirstDateOfOperationsMonth { get; set; }
        public string FirstDateOfOperationsYear { get; set; }

        public string CharityContributions { get; set; }

        /// <summary>
        /// Like the other W2 amounts, this is text and is not added into Total here.
        /// </summary>
        public string CODA { get; set; }
        public string Commissions { get; set; }
        public string EFileConfirmationNumber { get; set; }

        public string EmployeeAddress1 { get; set; }
        public string EmployeeAddress2 { get; set; }
        public string EmployeeCityStateZip { get; set; }
        public string EmployeeFirstName { get; set; }
        public string EmployeeMiddleName { get; set; }
        public string EmployeeFullName { get; set; }
        public string EmployeeLastName { get; set; }
        public string EmployeeLocation { get; set; }
        public string EmployeeSocialSecurity { get; set; }

        public string EmployerAddress1 { get; set; }
        public string EmployerAddress2 { get; set; }
        public string EmployerCityStateZip { get; set; }
        public string EmployerEIN { get; set; }
        public string EmployerName { get; set; }
        public string EmployerEmail { get; set; }
        public string EmployerPhone { get; set; }

        /// <summary>
        /// Exempt salaries come in three amount and code pairs: this unlettered one, B, and A
        /// further down. Each amount travels with its own code.
        /// </summary>
        public string ExemptSalaries { get; set; }
        public string ExemptSalaryCode { get; set; }
        public string ExemptSalariesB { get; set; }
        public string ExemptSalaryCodeB { get; set; }
        /// <summary>
        /// The one structured member, so any rows it holds are not flattened into strings here.
        /// </summary>
        public W2RemunerationPayments RemunerationPayments { get; set; }
        public string HealthCoverage { get; set; }
        public string MCWithheld { get; set; }
        public string MedicareWages { get; set; }
        public string Reimbursement { get; set; }
        public string Retirement { get; set; }

        public string SavingsProgram { get; set; }
        /// <summary>
        /// A string, so any leading zeros or letters are kept as given.
        /// </summary>
        public string SerialNumber { get; set; }
        public string SocialSecurityTips { get; set; }
        public string SocialSecurityWages { get; set; }
        public string SSWithholding { get; set; }
        public string Tips { get; set; }

        /// <summary>
        /// Set directly; nothing in the class sums wages, commissions, allowances and tips to check
        /// it.
        /// </summary>
        public string Total { get; set; }
        public string UncollectedMCTips { get; set; }
        public string UncollectedSSTips { get; set; }
        public string Wages { get; set; }
        public string Withholding { get; set; }
        /// <summary>
        /// The birthdate follows the same split into day, month and year strings as the operation
        /// dates.
        /// </summary>
        public string BirthdateDay { get; set; }
        public string BirthdateMonth { get; set; }
        public string BirthdateYear { get; set; }

        /// <summary>
        /// The third exempt salary pair, lettered A, which sits apart from the other two.
        /// </summary>
        public string ExemptSalariesA { get; set; }
        public string ExemptSalaryCodeA { get; set; }
        public string EmployeeEmail { get; set; }
    }
}
