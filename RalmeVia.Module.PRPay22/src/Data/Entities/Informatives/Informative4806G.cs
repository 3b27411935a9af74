using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;

namespace RalmeVia.Module.PRPay22.Data.Entities.Informatives
{
    /// <summary>
    /// Informative4806G Class.
    /// </summary>
    public class Informative4806G : InformativeReturnBase
    {
        /// <summary>
        /// Get/Set Data
        /// </summary>
        public I480_6G Data { get; set; }
    }
}
