/*
 * Flat report row for an I480_7B payment. It repeats the company, contractor and pay date columns
 * of the I480_7A row, then lists the I480_7B amount and distribution values. Each prefixed name
 * joins a nested I480_7BViewModel path, so I480_7BAmountTotalBalanceOfAccount stands for
 * Amount.TotalBalanceOfAccount, and each value is held as a decimal instead of a string. Birthday,
 * contributor details and bank account number from that view model have no column here.
 */
using System;

namespace RalmeVia.Module.PRPay17.Models
{
    public class Payment_I480_7B_ReportModel
    {
        public string CompanyName { get; set; }
        public string EIN { get; set; }
        public string ContractorSSN { get; set; }
        public string ContractorName { get; set; }
        public string ContractorCompany { get; set; }
        public string ContractorTypeId { get; set; }
        public DateTime? PayDate { get; set; }
        public string InformativeTypeId { get; set; }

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
        /// Total is stored as its own column, and nothing here checks it against the other
        /// distribution values.
        /// </summary>
        public decimal I480_7BDistributionsTotal { get; set; }
    }
}
