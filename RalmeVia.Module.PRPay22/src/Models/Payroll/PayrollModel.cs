/*
 * Summary row of one payroll: ids, pay date as DateTime, and taxable, gross and deduction totals
 * as doubles.
 */
using RalmeVia.Config;
using System;

namespace RalmeVia.Module.PRPay22.Models.Payroll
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
