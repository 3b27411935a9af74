using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;

namespace RalmeVia.Module.PRPay22.Data.Entities.Informatives
{
    /// <summary>
    /// Informative4807F Class.
    /// </summary>
    public class Informative4807F : InformativeReturnBase
    {
        /// <summary>
        /// Get/Set Data
        /// </summary>
        public I480_7F Data { get; set; }
    }
}
