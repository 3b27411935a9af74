/*
 * Text mirror of PayrollNonTaxableModel, holding each non-taxable amount, Total and the
 * year-to-date and year subtotals as strings. No conversion happens here, so whatever fills it
 * decides the number format.
 */
using RalmeVia.Config;

namespace RalmeVia.Module.PRPay22.Models.Payroll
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
        public string Other { get; set; }
        public string Total { get; set; }

        public string SubTotalYearToDate { get; set; }
        public string TotalYearToDate { get; set; }

        public string SubTotalYear { get; set; }
        public string TotalYear { get; set; }

    }
}
