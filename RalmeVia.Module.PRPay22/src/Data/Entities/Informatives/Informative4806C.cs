/*
 * Stored informative record that combines the base return fields with I480_6C form data and two
 * month-based aggregates.
 */
using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay22.Models.I480;

namespace RalmeVia.Module.PRPay22.Data.Entities.Informatives
{
    /// <summary>
    /// Informative4806C Class.
    /// </summary>
    public class Informative4806C : InformativeReturnBase
    {
        /// <summary>
        /// Get/Set Data.
        /// </summary>
        public I480_6C Data { get; set; }

        public I48030MonthlySummary MonthlySummary { get; set; }
        /// <summary>
        /// The generic argument is this class, so the per-month totals are typed to
        /// Informative4806C records.
        /// </summary>
        public InformativeLinesTotalByMonth<Informative4806C> InformativeLinesTotalByMonth { get; set; }
    }
}
