/*
 * Stores twenty-four monthly decimals, a paid amount and a withheld amount for each calendar
 * month, with the same names as the other monthly summaries. It is a distinct type with no shared
 * base, so its values cannot be passed where another summary is expected and have to be copied
 * property by property. Unset months read as zero, not null.
 */
using RalmeVia.Utils;

namespace RalmeVia.Module.PRPay22.Models.I480
{
    public class I4806B1MonthlySummary
    {
        /// <summary>
        /// January comes first and December last, and each month's paid value sits directly before
        /// its withheld value.
        /// </summary>
        public decimal AmountPaidJanuary { get; set; }
        public decimal TaxWithheldJanuary { get; set; }
        public decimal AmountPaidFebruary { get; set; }
        public decimal TaxWithheldFebruary { get; set; }
        public decimal AmountPaidMarch { get; set; }
        public decimal TaxWithheldMarch { get; set; }
        public decimal AmountPaidApril { get; set; }
        public decimal TaxWithheldApril { get; set; }
        public decimal AmountPaidMay { get; set; }
        public decimal TaxWithheldMay { get; set; }
        public decimal AmountPaidJune { get; set; }
        public decimal TaxWithheldJune { get; set; }
        public decimal AmountPaidJuly { get; set; }
        public decimal TaxWithheldJuly { get; set; }
        public decimal AmountPaidAugust { get; set; }
        public decimal TaxWithheldAugust { get; set; }
        public decimal AmountPaidSeptember { get; set; }
        public decimal TaxWithheldSeptember { get; set; }
        public decimal AmountPaidOctober { get; set; }
        public decimal TaxWithheldOctober { get; set; }
        public decimal AmountPaidNovember { get; set; }
        public decimal TaxWithheldNovember { get; set; }
        public decimal AmountPaidDecember { get; set; }
        public decimal TaxWithheldDecember { get; set; }
    }
}
