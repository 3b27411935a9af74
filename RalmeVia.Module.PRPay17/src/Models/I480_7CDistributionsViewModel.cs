/*
 * Holds the I480_7C distribution amounts as strings and nests an economic emergency breakdown. The
 * fields marked Obsolete pass false as the error flag, so code that still uses them compiles with
 * a warning only. DistributionCode is one of those obsolete fields, while DistributionCode1 and
 * DistributionCode2 are not marked.
 */
namespace RalmeVia.Module.PRPay17.Models
{
    public class I480_7CDistributionsViewModel
    {
        public string AmountDistributed { get; set; }
        public string TaxableAmount { get; set; }
        public string AmountPrepaidSect108_01b9Or1012Db { get; set; }

        [System.Obsolete("Obsolete for this version", false)]
        public string BreakdownDeferredContributions { get; set; }

        [System.Obsolete("Obsolete for this version", false)]
        public string BreakdownAfterTaxContributions { get; set; }

        [System.Obsolete("Obsolete for this version", false)]
        public string BreakdownIncomeAccretion { get; set; }

        [System.Obsolete("Obsolete for this version", false)]
        public string BreakdownOthers { get; set; }

        [System.Obsolete("Obsolete for this version", false)]
        public string BreakdownTotal { get; set; }
        public string AfterTaxContributions { get; set; }

        /// <summary>
        /// This model is not created here, so it stays null until a caller or the deserializer sets
        /// it.
        /// </summary>
        public I480_7CEconomicEmergencyModel EconomicEmergency { get; set; }
        public string TaxWithheldEconomicEmergency { get; set; }

        [System.Obsolete("Obsolete for this version", false)]
        public string DistributionCode { get; set; }
        public string DistributionCode1 { get; set; }
        public string DistributionCode2 { get; set; }
    }
}
