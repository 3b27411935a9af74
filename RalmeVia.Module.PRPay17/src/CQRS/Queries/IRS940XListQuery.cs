/*
 * Carries the company whose IRS940X list entries are wanted.
 */
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay17.CQRS.Queries
{
    public class IRS940XListQuery : IQuery
    {
        public string CompanyId { get; set; }
    }
}
