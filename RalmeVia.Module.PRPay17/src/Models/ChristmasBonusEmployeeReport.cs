/*
 * Flat row of one employee's bonus figures for a report: company and employee identity, pay date,
 * a taxable amount plus quarterly taxable amounts, the bonus, deductions, net bonus and status
 * flags.
 */
using System;

namespace RalmeVia.Module.PRPay17.Models
{
    public class ChristmasBonusEmployeeReport
    {
        public string EIN { get; set; }

        public string CompanyName { get; set; }

        public string EmployeeNo { get; set; }

        public string SSN { get; set; }

        public string EmployeeName { get; set; }

        public DateTime PayDate { get; set; }

        public string ExemptCode { get; set; }

        public decimal Taxable { get; set; }

        /// <summary>
        /// Per-quarter taxable amounts; nothing here checks that they add up to Taxable.
        /// </summary>
        public decimal TaxableQ1 { get; set; }

        public decimal TaxableQ2 { get; set; }

        public decimal TaxableQ3 { get; set; }

        public decimal TaxableQ4 { get; set; }

        public decimal Bonus { get; set; }

        public decimal FICA { get; set; }

        public decimal Dis { get; set; }

        public decimal IncTax { get; set; }

        public decimal NetBonus { get; set; }

        public int AppYear { get; set; }

        public bool HasWorkedLessThan { get; set; }

        public bool IsInactive { get; set; }

        public bool NewEmployeeAct4 { get; set; }
    }
}
