/*
 * Carries the id of the single IRS941X to load.
 */
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay17.CQRS.Queries
{
    public class IRS941XByIdQuery : IQuery
    {
        public string Id { get; set; }
    }
}
