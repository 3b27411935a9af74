/*
 * Computes company-wide grand totals of paid, withheld and penalty amounts, plus a form count, for
 * one informative type. Handle uses the query's InformativeType to pick the map-reduce index for
 * that type, filters its reduced rows to the company, and passes that query to GetGrandTotals.
 * GetGrandTotals streams every row and sums it by DocumentType. Non-deleted rows add their
 * amounts, and only non-amended ones add to the count. Deleted rows are summed apart and
 * subtracted at the end. A type with no case gets an empty result.
 */
using Raven.Abstractions.Data;
using Raven.Client;
using System.Linq;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Data.Reducers;
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class Informative4805SummaryQueryHandler : QueryHandler<Informative4805SummaryQuery, Informative4805SummaryQueryResult>
    {
        /// <summary>
        /// Session shared by every index query in Handle and by the streaming call in
        /// GetGrandTotals.
        /// </summary>
        private readonly IDocumentSession _session;

        public Informative4805SummaryQueryHandler(IDocumentSession session)
        {
            _session = session;
        }

        /// <summary>
        /// Each case differs only in the reducer index type. All of them project into
        /// Informative4805SummaryQueryResult, so GetGrandTotals handles them alike. The LINQ query
        /// is only built here and runs when it is streamed.
        /// </summary>
        public override Informative4805SummaryQueryResult Handle(Informative4805SummaryQuery query)
        {
            switch (query.InformativeType)
            {
                case InformativeType.I480_6A:
                    // The CompanyId filter applies to the reduced rows, so only that company's
                    // aggregates reach the stream.
                    var query4806A = _session.Query<Informative4805SummaryQueryResult, Informative4805Summary4806AReducer>().Where(x => x.CompanyId == query.CompanyId);
                    return GetGrandTotals(query4806A);

                case InformativeType.I480_6B:
                    var query4806B = _session.Query<Informative4805SummaryQueryResult, Informative4805Summary4806BReducer>().Where(x => x.CompanyId == query.CompanyId);
                    return GetGrandTotals(query4806B);

                case InformativeType.I480_6C:
                    var query4806C = _session.Query<Informative4805SummaryQueryResult, Informative4805Summary4806CReducer>().Where(x => x.CompanyId == query.CompanyId);
                    return GetGrandTotals(query4806C);

                case InformativeType.I480_6D:
                    var query4806D = _session.Query<Informative4805SummaryQueryResult, Informative4805Summary4806DReducer>().Where(x => x.CompanyId == query.CompanyId);
                    return GetGrandTotals(query4806D);

                case InformativeType.I480_6G:
                    var query4806G = _session.Query<Informative4805SummaryQueryResult, Informative4805Summary4806GReducer>().Where(x => x.CompanyId == query.CompanyId);
                    return GetGrandTotals(query4806G);

                case InformativeType.I480_6SP:
                    var query4806SP = _session.Query<Informative4805SummaryQueryResult, Informative4805Summary4806SPReducer>().Where(x => x.CompanyId == query.CompanyId);
                    return GetGrandTotals(query4806SP);

                case InformativeType.I480_7:
                    var query4807 = _session.Query<Informative4805SummaryQueryResult, Informative4805Summary4807Reducer>().Where(x => x.CompanyId == query.CompanyId);
                    return GetGrandTotals(query4807);

                case InformativeType.I480_7A:
                    var query4807A = _session.Query<Informative4805SummaryQueryResult, Informative4805Summary4807AReducer>().Where(x => x.CompanyId == query.CompanyId);
                    return GetGrandTotals(query4807A);

                case InformativeType.I480_7B:
                    var query4807B = _session.Query<Informative4805SummaryQueryResult, Informative4805Summary4807BReducer>().Where(x => x.CompanyId == query.CompanyId);
                    return GetGrandTotals(query4807B);

                case InformativeType.I480_7C:
                    var query4807C = _session.Query<Informative4805SummaryQueryResult, Informative4805Summary4807CReducer>().Where(x => x.CompanyId == query.CompanyId);
                    return GetGrandTotals(query4807C);

                case InformativeType.I480_7D:
                    var query4807D = _session.Query<Informative4805SummaryQueryResult, Informative4805Summary4807DReducer>().Where(x => x.CompanyId == query.CompanyId);
                    return GetGrandTotals(query4807D);

                case InformativeType.I480_7E:
                    var query4807E = _session.Query<Informative4805SummaryQueryResult, Informative4805Summary4807EReducer>().Where(x => x.CompanyId == query.CompanyId);
                    return GetGrandTotals(query4807E);

                case InformativeType.I480_7F:
                    var query4807F = _session.Query<Informative4805SummaryQueryResult, Informative4805Summary4807FReducer>().Where(x => x.CompanyId == query.CompanyId);
                    return GetGrandTotals(query4807F);

                case InformativeType.I480_7G:
                    var query4807G = _session.Query<Informative4805SummaryQueryResult, Informative4805Summary4807GReducer>().Where(x => x.CompanyId == query.CompanyId);
                    return GetGrandTotals(query4807G);

                // Any InformativeType without a case returns a new result with nothing summed
                // instead of throwing.
                default:
                    return new Informative4805SummaryQueryResult();
            }
        }

        /// <summary>
        /// Example: streamed rows Original paid 100, Amended paid 20 and Deleted paid 30 give
        /// TotalPaid 100 + 20 - 30 = 90 and TotalCount 1 - 1 = 0. The amended row adds its amount
        /// but no count, and the deleted row is kept out of the sums and then subtracted.
        /// </summary>
        private Informative4805SummaryQueryResult GetGrandTotals(IQueryable<Informative4805SummaryQueryResult> query)
        {
            var result = new Informative4805SummaryQueryResult();
            // Deleted sums stay apart until the stream ends, so they are subtracted from the final
            // totals in one step.
            decimal deletedTotalPaid = 0;
            decimal deletedTotalWithheld = 0;
            decimal deletedPenaltyWithheld = 0;
            int deletedCount = 0;

            // Streaming reads every matching row without the session's page-size limit and without
            // tracking the documents. The using disposes the stream even when an exception is
            // thrown.
            using (var enumerator = _session.Advanced.Stream(query))
            {
                while (enumerator.MoveNext())
                {
                    // This part will calculate the sum of original deleted 
                    // amounts to avoid picking the reducer latest added
                    // deleted document

                    if (enumerator.Current is StreamResult<Informative4805SummaryQueryResult> &&
                        enumerator.Current.Document.DocumentType == DocumentType.Deleted)
                    {
                        // Summed, so every deleted row streamed is subtracted, matching
                        // deletedCount, which counts every deleted row.
                        deletedTotalPaid += enumerator.Current.Document.TotalPaid;
                        deletedTotalWithheld += enumerator.Current.Document.TotalWithheld;
                        deletedPenaltyWithheld += enumerator.Current.Document.PenaltyWithheld;
                        deletedCount++;
                    }

                    // This test is the exact opposite of the deleted branch above, so each
                    // streamed row goes into one of the two sums and never both.
                    if (enumerator.Current is StreamResult<Informative4805SummaryQueryResult> && enumerator.Current.Document.DocumentType != DocumentType.Deleted)
                    {
                        result.TotalPaid += enumerator.Current.Document.TotalPaid;
                        result.TotalWithheld += enumerator.Current.Document.TotalWithheld;
                        result.PenaltyWithheld += enumerator.Current.Document.PenaltyWithheld;

                        // Amended rows add amounts but not a count, so TotalCount holds only rows
                        // that are neither amended nor deleted before the deleted adjustment.
                        if (enumerator.Current.Document.DocumentType != DocumentType.Amended)
                        {
                            result.TotalCount++;
                        }
                    }
                }

                // Paid, withheld, penalty and count are reduced by the deleted rows.
                // TotalCount can go below zero if there are more deleted rows than
                // counted ones.
                result.TotalPaid -= deletedTotalPaid;
                result.TotalWithheld -= deletedTotalWithheld;
                result.PenaltyWithheld -= deletedPenaltyWithheld;
                result.TotalCount -= deletedCount;

                // The return sits inside the using, so the stream is disposed only after the
                // totals are final.
                return result;
            }
        }
    }
}
