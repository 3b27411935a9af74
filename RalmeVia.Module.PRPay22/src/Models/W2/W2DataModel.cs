/*
 * Employee data for one W-2. It is the single-value counterpart of W2CDataModel: each amount is
 * one string rather than an original, corrected and difference triple. No property is initialised
 * here, so EmployeeAddress and RemunerationPayments are null until set.
 */
using RalmeVia.Module.PRPay22.Data.Entities;

namespace RalmeVia.Module.PRPay22.Models.W2
{
    public class W2DataModel
    {
        #region Employee Information

        public string EmployeeId { get; set; }

        public string EmployeeFirstName { get; set; }

        public string EmployeeMiddleName { get; set; }

        public string EmployeeLastName { get; set; }

        public string EmployeeNumber { get; set; }

        public string EmployeeLocation { get; set; }

        public AddressModel EmployeeAddress { get; set; }

        public string EmployeeSocialSecurity { get; set; }

        public string EmployeeBirthDate { get; set; }

        public bool InactiveEmployee { get; set; }

        #endregion

        #region Amounts

        /// <summary>
        /// Amounts are held as text, so any formatting or parsing happens in the code that fills or
        /// reads them.
        /// </summary>
        public string HealthPlan { get; set; }

        public string CharityContribution { get; set; }

        public string Wages { get; set; }

        public string Commissions { get; set; }

        public string Allowances { get; set; }

        public string Tips { get; set; }

        public string Total { get; set; }

        public string Reimbursement { get; set; }

        public string Withholding { get; set; }

        public string OtherRetirement { get; set; }

        public string CODA401K { get; set; }

        public string Law324 { get; set; }

        /// <summary>
        /// Each exempt salary code follows its Law324 amount: ExemptSalaryCode with Law324, the A
        /// code with Law324A and the B code with Law324B.
        /// </summary>
        public string ExemptSalaryCode { get; set; }

        public string SavingProgram { get; set; }

        public string SocialSecurityWages { get; set; }

        public string SocialSecurity { get; set; }

        public string MedicareWages { get; set; }

        public string Medicare { get; set; }

        public string SSTips { get; set; }

        public string UncollectedSSTaxTips { get; set; }

        public string UncollectedMCTaxTips { get; set; }

        public string Law324A { get; set; }

        public string ExemptSalaryCodeA { get; set; }
        
        public string EmployeeEmail { get; set; }

        public string Law324B { get; set; }

        public string ExemptSalaryCodeB { get; set; }

        /// <summary>
        /// Type W2RemunerationPayments comes from the data entities.
        /// </summary>
        public W2RemunerationPayments RemunerationPayments { get; set; }

        #endregion
    }
}
