/*
 * Per-employee aggregate for a pay date: exempt, taxable, non-taxable and deduction totals as
 * decimals, plus an integer payroll count.
 */
using System;

namespace RalmeVia.Module.PRPay22.Models.Payroll
{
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
