/*
 * Holds the seven account-level amounts of an I480_7B record as strings. The I480_7BViewModel
 * constructor creates an instance, so a new view model never starts with it null.
 */
namespace RalmeVia.Module.PRPay17.Models
{
    public class I480_7BAmountViewModel
    {
        public string TotalBalanceOfAccount { get; set; }
        public string ContributionsDuringTaxableYear { get; set; }
        public string RolloverContributions { get; set; }
        public string RolloverWithdrawals { get; set; }
        public string RefundExcessContributions { get; set; }
        public string TaxWithheldInterest { get; set; }
        public string TaxWithheldDistributions { get; set; }
    }
}
