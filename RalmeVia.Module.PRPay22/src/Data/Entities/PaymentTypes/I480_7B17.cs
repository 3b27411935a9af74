using RalmeVia.Data;

namespace RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes
{
    /// <summary>
    /// I480_7B17 class.
    /// </summary>
    public class I480_7B17 : RavenEntity
    {
        /// <summary>
        /// Creates a new instance of I480_7B17 class.
        /// </summary>
        public I480_7B17()
        {
            // Part3 is created here so a new document always has a Part3 object. A document loaded
            // from storage may still replace it.
            Part3 = new I480_7B17Part3();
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
        /// Get/Set Income from government pensioners
        /// </summary>
        public decimal IncomeFromGovermentPensioners { get; set; }

        /// <summary>
        /// Get/Set Line. 4. A
        /// </summary>
        public decimal IncomeFromEligibleDistributionsReasonExtremeEconomicEmergency { get; set; }

        /// <summary>
        /// Get/Set Nonresidents
        /// </summary>
        public decimal Nonresidents { get; set; }

        /// <summary>
        /// Get/Set Penalty Withheld
        /// </summary>
        public decimal PenaltyWithheld { get; set; }

        /// <summary>
        /// Get/Set Total Withheld
        /// </summary>
        public decimal Total { get; set; }

        /// <summary>
        /// Get/Set Part 3 Data.
        /// </summary>
        public I480_7B17Part3 Part3 { get; set; }
    }
}
