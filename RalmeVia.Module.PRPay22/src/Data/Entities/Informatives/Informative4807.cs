using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay22.Models.I480;

namespace RalmeVia.Module.PRPay22.Data.Entities.Informatives
{
    /// <summary>
    /// Informative,  Informative 480.7 Class.
    /// </summary>
    public class Informative4807 : InformativeReturnBase
    {
        /// <summary>
        /// Get/Set Data.
        /// </summary>
        public I480_7 Data { get; set; }

        /// <summary>
        /// Get/Set MonthlySummary Instance.
        /// </summary>
        public MonthlySummary MonthlySummary { get; set; }
    }
}
