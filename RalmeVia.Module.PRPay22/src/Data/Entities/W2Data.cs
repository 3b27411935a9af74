/*
 * Holds one employee's W2 figures: identity and address, income and deduction amounts, social
 * security and Medicare wages and taxes, exempt salary codes and remuneration-payment details. No
 * member computes a value, so Total and the other sums hold whatever was set.
 */
using System;
using RalmeVia.Data;

namespace RalmeVia.Module.PRPay22.Data.Entities
{
    public class W2Data
    {
        public string EmployeeId { get; set; }
        public string EmployeeFirstName { get; set; }
        public string EmployeeMiddleName { get; set; }
        public string EmployeeLastName { get; set; }
        public string EmployeeNumber { get; set; }
        public string EmployeeLocation { get; set; }
        public Address EmployeeAddress { get; set; }
        public string EmployeeSocialSecurity { get; set; }
        public bool InactiveEmployee { get; set; }

        /// <summary>
        /// The Obsolete attribute gives a compiler warning on any use. Its message points to
        /// CODA401K here and to CC2001, which appears as a flag on W2RemunerationPayments.
        /// </summary>
        [Obsolete("HealthPlan no longer used, new values CC2001, CODA401K.")]
        public decimal HealthPlan { get; set; }
        public decimal CharityContribution { get; set; }
        public decimal Wages { get; set; }
        public decimal Commissions { get; set; }
        public decimal Allowances { get; set; }
        public decimal Tips { get; set; }
        /// <summary>
        /// Total is not summed from Wages, Commissions, Allowances and Tips here.
        /// </summary>
        public decimal Total { get; set; }
        public decimal Reimbursement { get; set; }
        public decimal Withholding { get; set; }
        public decimal OtherRetirement { get; set; }
        public decimal CODA401K { get; set; }
        public decimal Law324 { get; set; }
        public decimal SavingProgram { get; set; }
        public string ExemptSalaryCode { get; set; }

        public decimal SocialSecurityWages { get; set; }
        public decimal SocialSecurity { get; set; }
        public decimal MedicareWages { get; set; }
        public decimal Medicare { get; set; }

        public decimal SSTips { get; set; }

        public decimal UncollectedSSTaxTips { get; set; }
        public decimal UncollectedMCTaxTips { get; set; }

        /// <summary>
        /// Law324A and Law324B, with ExemptSalaryCodeA and B, extend the Law324 and
        /// ExemptSalaryCode pair, matching ExemptCode, A and B on PayrollReport.
        /// </summary>
        public decimal Law324A { get; set; }
        public string ExemptSalaryCodeA { get; set; }

        public DateTime? EmployeeBirthDate { get; set; }
        public string EmployeeEmail { get; set; }

        public decimal Law324B { get; set; }
        public string ExemptSalaryCodeB { get; set; }

        public W2RemunerationPayments RemunerationPayments { get; set; }
    }
}
