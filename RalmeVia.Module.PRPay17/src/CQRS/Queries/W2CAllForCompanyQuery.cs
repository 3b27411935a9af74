/*
 * Returns every W2C of one company by reading W2CIndex in pages of 1024 until a page comes back
 * short. The handler checks the company id, converts it with GetStringId<Company>, and gathers all
 * pages into one list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Indexes;
using Raven.Client;
using simplyCQRS.Query;
using RalmeVia.Data;

namespace RalmeVia.Module.PRPay17.CQRS.Queries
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
            // A null or empty id fails here, before any database call.
            if (string.IsNullOrEmpty(query.CompanyId))
            {
                throw new ArgumentNullException("CompanyId");
            }
          
            var companyId = this._session.GetStringId<Company>(query.CompanyId);
            RavenQueryStatistics queryStatistics;

            var result = new List<W2C>();

            List<W2C> items;
            var i = 0;
            var skippedResults = 0;

            // The loop stops on the first page under 1024 items, so a total of exactly 1024 costs
            // one more query, which returns empty.
            do
            {
                items = this._session.Query<W2C, W2CIndex>()
                    .Customize(x => x.WaitForNonStaleResults()).Where(
                        x => x.CompanyId == companyId).Statistics(out queryStatistics)
                    .Skip(i*1024 + skippedResults)
                    .Take(1024)
                    .ToList();

                result.AddRange(items);

                i++;
                // Results the server skipped are added to the next offset so later pages do not
                // repeat items: with 3 skipped on the first page, the second page starts at 1024 +
                // 3 = 1027.
                skippedResults += queryStatistics.SkippedResults;
            }
            while (items.Count == 1024);

            return result;
        }
    }
}
