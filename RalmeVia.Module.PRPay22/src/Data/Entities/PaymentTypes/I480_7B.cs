using RalmeVia.Module.PRPay22.Data.Enums;
using System;

namespace RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes
{
    /// <summary>
    /// I480_7B class.
    /// </summary>
    public class I480_7B
    {
        /// <summary>
        /// Creates a new instance of I480_7B class.
        /// </summary>
        public I480_7B()
        {
            // The data groups are created up front, so code that reads Amount, Distributions or
            // ContributorInformation on a new instance gets no null reference.
            Amount = new I480_7BAmount();
            Distributions = new I480_7BDistributions();
            ContributorInformation = new I480_7BContributorInformation();
            // New records default to Beneficiary, which is the case where Birthday applies.
            PreparedForId = Enums.PreparedFor.Beneficiary;
        }

        /// <summary>
        /// Amount Data Group.
        /// </summary>
        public I480_7BAmount Amount { get; set; }

        /// <summary>
        /// Distributions Data Group.
        /// </summary>
        public I480_7BDistributions Distributions { get; set; }

        /// <summary>
        /// Get/Set Beneficiary Birthday. Used if Prepared For Beneficiary
        /// </summary>
        public DateTime Birthday { get; set; }

        /// <summary>
        /// Get/Set Prepared For Id.
        /// </summary>
        public PreparedFor PreparedForId { get; set; }

        /// <summary>
        /// Contributor Information Data Group.
        /// </summary>
        public I480_7BContributorInformation ContributorInformation { get; set; }

        /// <summary>
        /// Get/Set Bank Account Number, only used if Indicate Purpose is Exempt Interest Distribution
        /// </summary>
        public string BankAccountNo { get; set; }

        /// <summary>
        /// Get/Set Indicate Purpose, only used if Indicate Purpose is Exempt Interest Distribution
        /// </summary>
        public IndicatePurpose IndicatePurpose { get; set; }
    }

    /// <summary>
    /// I480_7BAmount class
    /// </summary>
    public class I480_7BAmount
    {
        /// <summary>
        /// Balances, rollovers and the two withholding amounts are kept apart. Interest withholding
        /// and distribution withholding are separate fields, and the class never sums them.
        /// </summary>
        public decimal TotalBalanceOfAccount { get; set; }
        public decimal ContributionsDuringTaxableYear { get; set; }
        public decimal RolloverContributions { get; set; }
        public decimal RolloverWithdrawals { get; set; }
        public decimal RefundExcessContributions { get; set; }
        public decimal TaxWithheldInterest { get; set; }
        public decimal TaxWithheldDistributions { get; set; }
    }

    /// <summary>
    /// I480_7BDistributions class.
    /// </summary>
    public class I480_7BDistributions
    {
        /// <summary>
        /// Contributions
        /// </summary>
        public decimal Contributions { get; set; }

        /// <summary>
        /// Increase in Taxable Interest
        /// </summary>
        public decimal IncreaseTaxableInterest { get; set; }

        /// <summary>
        /// Increase in Exempt Interest
        /// </summary>
        public decimal IncreaseExemptInterest { get; set; }

        /// <summary>
        /// Increase in Income from Sources within PR
        /// </summary>
        public decimal IncreaseIncomeSourcesInPR { get; set; }

        /// <summary>
        /// Increase in Income from Sources outside PR
        /// </summary>
        public decimal IncreaseIncomeSourcesOutPR { get; set; }

        /// <summary>
        /// Prepaid
        /// </summary>
        public decimal Prepaid { get; set; }

        /// <summary>
        /// Total
        /// </summary>
        public decimal Total
        {
            // Total is always derived from the six parts. For example, 100 contributions, 20
            // taxable interest and 5 prepaid give 125.
            get
            {
                return Contributions + IncreaseTaxableInterest + IncreaseExemptInterest +
                       IncreaseIncomeSourcesInPR + IncreaseIncomeSourcesOutPR + Prepaid;
            }
            // The empty setter lets a serializer write a stored Total back without error. The
            // value is thrown away, so the sum is always recomputed from the parts.
            set { }
        }
    }

    /// <summary>
    /// I480_7BContributorInformation class. 
    /// </summary>
    public class I480_7BContributorInformation
    {
        /// <summary>
        /// Contributor Information Constructor
        /// </summary>
        public I480_7BContributorInformation()
        {
            // The contributor Address starts non-null, unlike the Address on I480_7A, which stays
            // null until it is set.
            this.Address = new Address();
        }

        /// <summary>
        /// Get/Set Social Security
        /// </summary>
        public string SSN { get; set; }

        /// <summary>
        /// Get/Set Relationship
        /// </summary>
        public string Relationship { get; set; }

        /// <summary>
        /// Get/Set Name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Get/Set Address
        /// </summary>
        public Address Address { get; set; }
    }
}
