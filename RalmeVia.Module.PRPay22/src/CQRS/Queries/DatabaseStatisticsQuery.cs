/*
 * Query carrying the document store whose database statistics are wanted.
 */
using Raven.Client;
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class DatabaseStatisticsQuery:IQuery
    {
        public IDocumentStore DocumentStore { get; set; }
    }
}
