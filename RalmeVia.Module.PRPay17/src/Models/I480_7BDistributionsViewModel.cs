/*
 * Holds the I480_7B distribution breakdown as strings, with Total stored beside the parts. Nothing
 * here computes Total or checks that it equals their sum.
 */
namespace RalmeVia.Module.PRPay17.Models
{
    public class I480_7BDistributionsViewModel
    {
        public string Contributions { get; set; }
        public string IncreaseTaxableInterest { get; set; }
        public string IncreaseExemptInterest { get; set; }
        public string IncreaseIncomeSourcesInPR { get; set; }
        public string IncreaseIncomeSourcesOutPR { get; set; }
        public string Prepaid { get; set; }
        public string Total { get; set; }
    }
}
