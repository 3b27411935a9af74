using RalmeVia.Data;

namespace RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes
{
    /// <summary>
    /// I480_7B17B class.
    /// </summary>
    public class I480_7B17B : RavenEntity
    {
        /// <summary>
        /// Creates a new instance of I480_7B17B class.
        /// </summary>
        public I480_7B17B()
        {
            // Part3 starts non-null for a new instance, in the same way as I480_7B17.
            Part3 = new I480_7B17BPart3();
        }

        /// <summary>
        /// Get/Set Related CompanyId
        /// </summary>
        public string CompanyId { get; set; }

        /// <summary>
        /// Get/Set Total Count
        /// </summary>
        public string TotalCount { get; set; }

        /// <summary>
        /// Get/Set Interests at 17%.
        /// </summary>
        public decimal Interests17Prc { get; set; }

        /// <summary>
        /// Get/Set Income from sources within Puerto Rico at 17%.
        /// </summary>
        public decimal IncomeFromSourcesWithingPr17Prc { get; set; }

        /// <summary>
        /// Get/Set Subtotal of Tax Withheld on Educational Contribution Accounts
        /// </summary>
        public decimal SubtotalTaxWithheldEducationalContributionAccounts { get; set; }

        /// <summary>
        /// Get/Set Total Tax Withheld
        /// </summary>
        public decimal TotalTaxWithheld { get; set; }

        /// <summary>
        /// Gets/Set Part 3 Data.
        /// </summary>
        public I480_7B17BPart3 Part3 { get; set; }

    }
}
