/*
 * Carries the company whose IRS943X list entries are wanted.
 */
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay17.CQRS.Queries
{
    public class IRS943XListQuery : IQuery
    {
        public string CompanyId { get; set; }
    }
}
