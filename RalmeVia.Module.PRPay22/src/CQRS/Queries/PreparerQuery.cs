/*
 * Query carrying the document id of a single preparer to load.
 */
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class PreparerQuery : IQuery
    {
        public string Id { get; set; }
    }
}
