/*
 * Holds aggregated taxable, non-taxable, deduction and exempt salary totals, with a payroll count,
 * for one employee and pay date.
 */
using System;

namespace RalmeVia.Module.PRPay17.Models
{
    #region Using Directives

    #endregion
    public class PayrollYearSumation
    {
        public string EmployeeId { get; set; }

        public DateTime PayDate { get; set; }

        public decimal TotalExemptSalaries { get; set; }

        public decimal TotalTaxable { get; set; }

        public decimal TotalNonTaxable { get; set; }

        public decimal TotalDeductions { get; set; }

        public int TotalPayrolls { get; set; }
    }
}
