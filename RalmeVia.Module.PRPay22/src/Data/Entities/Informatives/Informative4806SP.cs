/*
 * Stored informative record that combines the base return fields with I480_6SP data and two
 * creation-option flags.
 */
using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;

namespace RalmeVia.Module.PRPay22.Data.Entities.Informatives
{
    /// <summary>
    /// Informative 480.6SP Class. 
    /// </summary>
    public class Informative4806SP : InformativeReturnBase
    {
        /// <summary>
        /// Get/Set Data.
        /// </summary>
        public I480_6SP Data { get; set; }

        /// <summary>
        /// These are two independent bools, so nothing here stops both from being true at once.
        /// </summary>
        public bool CreatedWithAllowLessThan500Option { get; set; }
        public bool CreatedWithAllowMoreThan500Option { get; set; }
    }
}
