/*
 * Holds a record with account amounts, a distributions breakdown, a birthday, a PreparedFor choice
 * and contributor details. The constructor creates every nested object, including the
 * contributor's Address. It also sets PreparedForId to Beneficiary, so a new instance reads as
 * prepared for the beneficiary until changed.
 */
using System;
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.Data.Enums;

namespace RalmeVia.Module.PRPay17.Data.Entities.PaymentTypes
{
    public class I480_7B
    {
        public I480_7B()
        {
            Amount = new I480_7BAmount();
            Distributions = new I480_7BDistributions();
            ContributorInformation = new I480_7BContributorInformation();
            PreparedForId = PreparedFor.Beneficiary;
        }

        public I480_7BAmount Amount { get; set; }
        public I480_7BDistributions Distributions { get; set; }
        /// <summary>
        /// A non-nullable DateTime, so an unset birthday reads as DateTime.MinValue.
        /// </summary>
        public DateTime Birthday { get; set; }
        public PreparedFor PreparedForId { get; set; }
        public I480_7BContributorInformation ContributorInformation { get; set; }
        public string BankAccountNo { get; set; }
    }

    public class I480_7BAmount
    {
        public decimal TotalBalanceOfAccount { get; set; }
        public decimal ContributionsDuringTaxableYear { get; set; }
        public decimal RolloverContributions { get; set; }
        public decimal RolloverWithdrawals { get; set; }
        public decimal RefundExcessContributions { get; set; }
        public decimal TaxWithheldInterest { get; set; }
        public decimal TaxWithheldDistributions { get; set; }
    }

    public class I480_7BDistributions
    {
        public decimal Contributions { get; set; }
        public decimal IncreaseTaxableInterest { get; set; }
        public decimal IncreaseExemptInterest { get; set; }
        public decimal IncreaseIncomeSourcesInPR { get; set; }
        public decimal IncreaseIncomeSourcesOutPR { get; set; }
        public decimal Prepaid { get; set; }

        public decimal Total
        {
            // Recomputed from the six distribution fields on every read. For example, 100 + 5 + 0
            // + 20 + 0 + 10 gives 135.
            get { return Contributions + IncreaseTaxableInterest + IncreaseExemptInterest + IncreaseIncomeSourcesInPR + IncreaseIncomeSourcesOutPR + Prepaid; }
            // Assignments are accepted and discarded, so writing Total never changes what it
            // returns.
            set { }
        }
    }

    public class I480_7BContributorInformation
    {
        public I480_7BContributorInformation()
        {
            this.Address = new Address();
        }

        public string SSN { get; set; }
        public string Relationship { get; set; }
        public string Name { get; set; }
        public Address Address { get; set; }
    }
}
