/*
 * Holds the company id, informative type and amended flag that select which informatives the query
 * covers.
 */
using simplyCQRS.Query;
using RalmeVia.Module.PRPay17.Data.Enums;

namespace RalmeVia.Module.PRPay17.CQRS.Queries
{
    public class InformativesSerialNumbersInUseQuery : IQuery
    {
        public string CompanyId { get; set; }
        public InformativeType InformativeType { get; set; }
        public bool Amended { get; set; }
    }
}
