/*
 * Report row in the 7B layout: shared header fields, then account balance, contribution, rollover,
 * refund and withholding amounts, followed by distribution amounts by category.
 */
using System;

namespace RalmeVia.Module.PRPay22.Models.Reports.Contractor
{
    public class Payment_I480_7B_ReportModel : IPaymentI480Report
    {
        public string CompanyName { get; set; }
        public string EIN { get; set; }
        public string ContractorSSN { get; set; }
        public string ContractorName { get; set; }
        public string ContractorCompany { get; set; }
        public string ContractorTypeId    { get; set; }
        public DateTime? PayDate { get; set; }
        public string InformativeTypeId { get; set; }

        #region Fields from I480_7B Report

        /// <summary>
        /// All amounts default to 0, so an unreported item and a real zero read the same.
        /// </summary>
        public decimal I480_7BAmountTotalBalanceOfAccount { get; set; }
        public decimal I480_7BAmountContributionsDuringTaxableYear { get; set; }
        public decimal I480_7BAmountRolloverContributions { get; set; }
        public decimal I480_7BAmountRolloverWithdrawals { get; set; }
        public decimal I480_7BAmountRefundExcessContributions { get; set; }
        public decimal I480_7BAmountTaxWithheldInterest { get; set; }
        public decimal I480_7BAmountTaxWithheldDistributions { get; set; }
        public decimal I480_7BDistributionsContributions { get; set; }
        public decimal I480_7BDistributionsIncreaseTaxableInterest { get; set; }
        public decimal I480_7BDistributionsIncreaseExemptInterest { get; set; }
        public decimal I480_7BDistributionsIncreaseIncomeSourcesInPR { get; set; }
        public decimal I480_7BDistributionsIncreaseIncomeSourcesOutPR { get; set; }
        public decimal I480_7BDistributionsPrepaid { get; set; }
        /// <summary>
        /// A settable value, not computed from the Distributions fields above, so the code filling
        /// the row must keep it consistent; unset, it stays 0. For example, Contributions 100 and
        /// Prepaid 20 still leave this at 0 until it is assigned.
        /// </summary>
        public decimal I480_7BDistributionsTotal { get; set; }
        #endregion
    }
}
