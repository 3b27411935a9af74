using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;

namespace RalmeVia.Module.PRPay22.Data.Entities.Informatives
{
    /// <summary>
    /// Informative4807E Class.
    /// </summary>
    public class Informative4807E : InformativeReturnBase
    {
        /// <summary>
        /// Get/Set Data
        /// </summary>
        public I480_7E Data { get; set; }
    }
}
