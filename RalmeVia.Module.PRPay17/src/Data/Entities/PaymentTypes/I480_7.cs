/*
 * Models a record with an IRANumber, yearly balances and withholdings, and a distributions
 * breakdown. The constructors build the nested graph of Amount, Distributions,
 * GovernmentPensioners and EconomicEmergency, so a new I480_7 can be written at any depth unless a
 * setter later replaces a part with null. The two nested groups compute their subtotals on every
 * read. Distributions.Total is stored as given.
 */
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.Data.Enums;

namespace RalmeVia.Module.PRPay17.Data.Entities.PaymentTypes
{
    public class I480_7
    {
        /// <summary>
        /// Creates both top-level groups, and the Distributions constructor in turn creates its two
        /// nested groups.
        /// </summary>
        public I480_7()
        {
            Amount = new I480_7Amount();
            Distributions = new I480_7Distributions();
        }

        public string IRANumber { get; set; }
        public I480_7Amount Amount { get; set; }
        public I480_7Distributions Distributions { get; set; }
    }

    public class I480_7Amount
    {
        public decimal TotalBalanceBeginningYear { get; set; }
        public decimal ContributionsTaxableYear { get; set; }
        public decimal RolloverContributions { get; set; }
        public decimal RolloverWithdrawals { get; set; }
        public decimal RefundExcessContributions { get; set; }
        public decimal PenaltyWithheld { get; set; }
        public decimal TaxWithheldFromInterest { get; set; }
        public decimal TaxWithheldIncomeFromSourcesWithinPuertoRico { get; set; }
        public decimal TaxWithheldIncomeFromGovernmentPensioners { get; set; }
        public decimal TaxWithheldSourceNonResidents { get; set; }
        public decimal TaxWithheldEconomicEmergency { get; set; }
    }

    public class I480_7GovernmentPensioners
    {
        public decimal Contributions { get; set; }
        public decimal ElegibleInterest { get; set; }
        public decimal OtherIncome { get; set; }
        /// <summary>
        /// Recomputed on every read and never stored. For example, 1,000 + 25 + 75 gives 1,100.
        /// </summary>
        public decimal Subtotal => Contributions + ElegibleInterest + OtherIncome;
    }

    public class I480_7Distributions
    {
        public I480_7Distributions()
        {
            GovernmentPensioners = new I480_7GovernmentPensioners();
            EconomicEmergency = new I480_7EconomicEmergency();
        }

        public decimal Contributions { get; set; }
        public decimal VoluntaryContributions { get; set; }
        public decimal ExemptInterest { get; set; }
        public decimal InterestFinancialInstitution { get; set; }
        public decimal IncomeWithinPR { get; set; }
        public decimal OtherIncome { get; set; }
        public I480_7GovernmentPensioners GovernmentPensioners { get; set; }
        public decimal Prepaid10PctSection1081_06 { get; set; }
        public decimal Prepaid5PctSection1081_06 { get; set; }
        public decimal Prepaid8PctSection1023_23 { get; set; }
        public I480_7EconomicEmergency EconomicEmergency { get; set; }
        /// <summary>
        /// Stored, unlike the two nested Subtotal values. Nothing here adds the lines or those
        /// subtotals into it.
        /// </summary>
        public decimal Total { get; set; }
    }

    public class I480_7EconomicEmergency
    {
        public decimal TaxableAmount { get; set; }
        public decimal ExemptAmount { get; set; }
        public decimal ExemptInterest { get; set; }
        /// <summary>
        /// A read-only sum. For example, TaxableAmount 500, ExemptAmount 200 and ExemptInterest 10
        /// give 710.
        /// </summary>
        public decimal Subtotal => TaxableAmount + ExemptAmount + ExemptInterest;
    }
}
