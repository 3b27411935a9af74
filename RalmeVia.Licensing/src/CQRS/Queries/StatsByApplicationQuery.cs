/*
 * Reads the cached statistics of one application: the handler loads the StatsCache document stored
 * under Stats/{Application} in the default store and returns its Data, the same id
 * SaveStatisticsCommand writes.
 */
using BrataLorServer.Models.V1.Entities;
using RalmeVia.Data;
using RalmeVia.Licensing.Data.Entities;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Query;

namespace RalmeVia.Licensing.CQRS.Queries
{
    public class StatsByApplicationQuery : IQuery
    {
        public string Application { get; set; }
    }

    public class StatsByApplicationQueryHandler : QueryHandler<StatsByApplicationQuery, PrPayStats>
    {
        private readonly DocumentStoreCollection _documentStoreCollection;

        public StatsByApplicationQueryHandler(DocumentStoreCollection documentStoreCollection)
        {
            _documentStoreCollection = documentStoreCollection;
        }

        public override PrPayStats Handle(StatsByApplicationQuery query)
        {
            using (IDocumentSession session = _documentStoreCollection.GetDefaultStore().OpenSession())
            {
                var doc = session.Load<StatsCache>(string.Format("Stats/{0}", query.Application));
                // A missing document gives null stats rather than an exception, and
                // ValidateLicense then sends its request with no stats attached.
                return doc?.Data;
            }
        }
    }
}
