/*
 * Adds up the informative summary figures for one company. Handle picks a map-reduce index by the
 * requested informative type and filters its reduced rows by CompanyId. It then passes the
 * queryable to GetGrandTotals, which streams every matching row and sums the paid and withheld
 * amounts. It also counts the rows not marked Deleted. A type with no case returns a newly
 * constructed result with nothing added. Both methods use the injected document session.
 */
using System.Linq;
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Entities.Informatives;
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Module.PRPay17.Data.Indexes;
using RalmeVia.Module.PRPay17.Data.Reducers;
using Raven.Client;
using Raven.Client.Linq;
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay17.CQRS.Queries
{
    public class Informative4805SummaryQueryHandler : QueryHandler<Informative4805SummaryQuery, Informative4805SummaryQueryResult>
    {
        private readonly IDocumentSession _session;

        public Informative4805SummaryQueryHandler(IDocumentSession session)
        {
            _session = session;
        }


        public override Informative4805SummaryQueryResult Handle(Informative4805SummaryQuery query)
        {

            // The cases differ only in the reducer index queried. Each projects into
            // Informative4805SummaryQueryResult, so the same GetGrandTotals can total any of them.
            // A new informative type needs its own case here.
            switch (query.InformativeType)
            {
                case InformativeType.I480_6A:
                    return GetGrandTotals(_session.Query<Informative4805SummaryQueryResult, Informative4805Summary4806AReducer>()
                        .Where(x => x.CompanyId == query.CompanyId));

                case InformativeType.I480_6B:
                    return GetGrandTotals(_session.Query<Informative4805SummaryQueryResult, Informative4805Summary4806BReducer>()
                        .Where(x => x.CompanyId == query.CompanyId));

                case InformativeType.I480_6C:
                    return GetGrandTotals(_session.Query<Informative4805SummaryQueryResult, Informative4805Summary4806CReducer>()
                        .Where(x => x.CompanyId == query.CompanyId));

                case InformativeType.I480_6D:
                    return GetGrandTotals(_session.Query<Informative4805SummaryQueryResult, Informative4805Summary4806DReducer>()
                        .Where(x => x.CompanyId == query.CompanyId));

                case InformativeType.I480_7:
                    return GetGrandTotals(_session.Query<Informative4805SummaryQueryResult, Informative4805Summary4807Reducer>()
                        .Where(x => x.CompanyId == query.CompanyId));

                case InformativeType.I480_7A:
                    return GetGrandTotals(_session.Query<Informative4805SummaryQueryResult, Informative4805Summary4807AReducer>()
                        .Where(x => x.CompanyId == query.CompanyId));

                case InformativeType.I480_7B:
                    return GetGrandTotals(_session.Query<Informative4805SummaryQueryResult, Informative4805Summary4807BReducer>()
                        .Where(x => x.CompanyId == query.CompanyId));

                case InformativeType.I480_7C:
                    return GetGrandTotals(_session.Query<Informative4805SummaryQueryResult, Informative4805Summary4807CReducer>()
                        .Where(x => x.CompanyId == query.CompanyId));

                case InformativeType.I480_7D:
                    return GetGrandTotals(_session.Query<Informative4805SummaryQueryResult, Informative4805Summary4807DReducer>()
                        .Where(x => x.CompanyId == query.CompanyId));

                // Types without a reducer case get an empty result instead of an exception.
                default:
                    return new Informative4805SummaryQueryResult();
            }
        }

        private Informative4805SummaryQueryResult GetGrandTotals(IQueryable<Informative4805SummaryQueryResult> query)
        {
          
            var result = new Informative4805SummaryQueryResult();

            // Streaming reads every matching row rather than one page of query results. The using
            // block disposes the stream once the totals are built.
            using (var stream = _session.Advanced.Stream(query))
            {
                while (stream.MoveNext())
                {
                    // Amounts are added for every streamed row, Deleted ones included; only the
                    // count below leaves them out.
                    result.TotalPaid += stream.Current.Document.TotalPaid;
                    result.TotalWithheld += stream.Current.Document.TotalWithheld;

                    if (stream.Current.Document.DocumentType != DocumentType.Deleted)
                    {
                        // Example: three rows, one of them Deleted, give TotalCount 2, while
                        // TotalPaid still adds all three rows.
                        result.TotalCount++;
                    }
                }
            }

            return result;
        }
    }
}
