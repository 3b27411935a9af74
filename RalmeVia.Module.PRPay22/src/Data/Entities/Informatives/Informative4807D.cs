using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;

namespace RalmeVia.Module.PRPay22.Data.Entities.Informatives
{
    /// <summary>
    /// Informative 480.7D Class.
    /// </summary>
    public class Informative4807D : InformativeReturnBase
    {
        /// <summary>
        /// Get/Set Data.
        /// </summary>
        public I480_7D Data { get; set; }
    }
}
