using RalmeVia.Module.PRPay22.Data.Enums;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas.Informative.SerialNumber
{
    /// <summary>
    /// Request for per-range usage counts of a company's serial numbers for one informative type
    /// and amended flag. With AutomaticAssign, a range too small for TotalNewCreatedInformative new
    /// forms is widened.
    /// </summary>
    public class InformativesGetSerialNumberStatsSaga : ISaga
    {
        public string CompanyId { get; set; }
        public InformativeType InformativeType { get; set; }
        public bool Amended { get; set; }
        public bool AutomaticAssign { get; set; }
        public int TotalNewCreatedInformative { get; set; }
    }
}
