/*
 * Summarizes one payroll by employee and pay date, with its totals stored as double rather than
 * decimal.
 */
using System;

namespace RalmeVia.Module.PRPay17.Models
{
    public class PayrollModel
    {
        public string Id { get; set; }
        public string EmployeeId { get; set; }
        public DateTime PayDate { get; set; }
        public double TotalTaxable { get; set; }
        public double GrossIncome { get; set; }
        public double TotalDeductions { get; set; }
    }
}
