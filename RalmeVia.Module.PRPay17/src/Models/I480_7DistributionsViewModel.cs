/*
 * Holds the I480_7 distribution breakdown: string amounts, a nested government pensioner group, a
 * nested economic emergency group and a Total. Neither nested model is created here, so either can
 * be null after construction. Nothing here computes Total from the parts.
 */
namespace RalmeVia.Module.PRPay17.Models
{
    public class I480_7DistributionsViewModel
    {
        public string Contributions { get; set; }
        public string VoluntaryContributions { get; set; }
        public string ExemptInterest { get; set; }
        public string InterestFinancialInstitution { get; set; }
        public string IncomeWithinPR { get; set; }
        public string OtherIncome { get; set; }
        public I480_7GovernmentPensionersViewModel GovernmentPensioners { get; set; }
        public string Prepaid10PctSection1081_06 { get; set; }
        public string Prepaid5PctSection1081_06 { get; set; }
        public string Prepaid8PctSection1023_23 { get; set; }
        public I480_7EconomicEmergencyModel EconomicEmergency { get; set; }
        public string Total { get; set; }
    }
}
