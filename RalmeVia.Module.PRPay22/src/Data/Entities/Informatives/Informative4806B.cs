/*
 * Stored informative record that combines the base return fields with I480_6B form data and two
 * month-based aggregates.
 */
using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay22.Models.I480;

namespace RalmeVia.Module.PRPay22.Data.Entities.Informatives
{
    /// <summary>
    /// Informative4806B Class.
    /// </summary>
    public class Informative4806B : InformativeReturnBase
    {
        /// <summary>
        /// Get/Set Data
        /// </summary>
        public I480_6B Data { get; set; }

        public I4806B1MonthlySummary MonthlySummary { get; set; }
        /// <summary>
        /// The generic argument is this class, so the per-month totals are typed to
        /// Informative4806B records.
        /// </summary>
        public InformativeLinesTotalByMonth<Informative4806B> InformativeLinesTotalByMonth { get; set; }
    }
}
