/*
 * Carries the company and informative type that a 480.5 summary is requested for.
 */
using RalmeVia.Module.PRPay22.Data.Enums;
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class Informative4805SummaryQuery : IQuery
    {
        public string CompanyId { get; set; }

        public InformativeType InformativeType { get; set; }
    }
}
