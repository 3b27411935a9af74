using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;

namespace RalmeVia.Module.PRPay22.Data.Entities.Informatives
{
    /// <summary>
    /// Informative 480.7 A Class.
    /// </summary>
    public class Informative4807A : InformativeReturnBase
    {
        /// <summary>
        /// Get/Set Data.
        /// </summary>
        public I480_7A Data { get; set; }
    }
}
