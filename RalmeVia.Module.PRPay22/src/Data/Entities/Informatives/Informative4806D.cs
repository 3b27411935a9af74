using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;

namespace RalmeVia.Module.PRPay22.Data.Entities.Informatives
{
    /// <summary>
    /// Informative4806D Class.
    /// </summary>
    public class Informative4806D : InformativeReturnBase
    {
        /// <summary>
        /// Get/Set Data
        /// </summary>
        public I480_6D Data { get; set; }
    }
}
