/*
 * Holds one payroll calculation's non-taxable amounts as strings, one per category plus Other and
 * totals for the period, year to date and year; String and string are the same type.
 */
using System;

namespace RalmeVia.Module.PRPay17.Models
{
    public class PayrollCalculationNonTaxableModel
    {
        public string N401Income { get; set; }
        public string OtherRetirement { get; set; }
        public string Reimbursement { get; set; }
        public string Cafeteria { get; set; }
        public string HealthPlan { get; set; }
        public string CharityContribution { get; set; }
        public string SavingProgram { get; set; }
        public String Other { get; set; }
        public string Total { get; set; }
        public string SubTotalYearToDate { get; set; }
        public string TotalYearToDate { get; set; }
        public string SubTotalYear { get; set; }
        public string TotalYear { get; set; }
    }
}
