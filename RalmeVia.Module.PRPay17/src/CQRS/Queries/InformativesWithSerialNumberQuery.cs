/*
 * Selects one company's informative returns of one type and amended state that already carry a
 * nonzero serial number.
 */
using RalmeVia.Module.PRPay17.Data.Enums;
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay17.CQRS.Queries
{
    public class InformativesWithSerialNumberQuery : IQuery
    {
        public string CompanyId { get; set; }
        public InformativeType InformativeType { get; set; }
        public bool Amended { get; set; }
    }
}
