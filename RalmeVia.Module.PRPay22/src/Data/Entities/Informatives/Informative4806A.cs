using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;

namespace RalmeVia.Module.PRPay22.Data.Entities.Informatives
{
    /// <summary>
    /// Informative4806A Class.
    /// </summary>
    public class Informative4806A : InformativeReturnBase
    {
        /// <summary>
        /// Get/Set Data
        /// </summary>
        public I480_6A Data { get; set; }
    }
}
