/*
 * Returns every W2C of one company by paging through W2CIndex, 1024 results at a time, and
 * collecting the pages into a single list. CompanyId is checked and converted with
 * GetStringId<Company> before the first query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Indexes;
using Raven.Client;
using Raven.Client.Linq;
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class W2CAllForCompanyQuery : IQuery
    {
        public string CompanyId { get; set; }
    }

    public class W2CAllForCompanyQueryHandler : QueryHandler<W2CAllForCompanyQuery, List<W2C>>
    {
        private readonly IDocumentSession _session;

        public W2CAllForCompanyQueryHandler(IDocumentSession session)
        {
            this._session = session;
        }

        public override List<W2C> Handle(W2CAllForCompanyQuery query)
        {
            // An empty or null company id is rejected here, before any query runs.
            if (string.IsNullOrEmpty(query.CompanyId))
            {
                throw new ArgumentNullException("CompanyId");
            }

            var companyId = this._session.GetStringId<Company>(query.CompanyId);

            RavenQueryStatistics stats;
            var list = new List<W2C>();
            List<W2C> partial;

            const int pageSize = 1024;
            var page = 0;
            var start = 0;

            // The loop ends at the first page with fewer than 1024 results. A company with exactly
            // 2048 W2Cs therefore costs a third query that returns an empty page.
            do
            {
                // WaitForNonStaleResults makes each page wait until the index has caught up, so
                // recently saved W2Cs are included.
                partial = this._session.Query<W2C, W2CIndex>()
                    .Customize(x => x.WaitForNonStaleResults())
                    .Where(x => x.CompanyId == companyId)
                    .Statistics(out stats)
                    .Skip(page*pageSize + start)
                    .Take(pageSize)
                    .ToList();

                list.AddRange(partial);
                page++;
                // SkippedResults from the statistics accumulates into start, so the next offset
                // moves past entries the server skipped. For example, page 1 after 3 skipped
                // results uses Skip(1024 + 3).
                start += stats.SkippedResults;
            }
            while (partial.Count == pageSize);

            return list;
        }
    }
}
