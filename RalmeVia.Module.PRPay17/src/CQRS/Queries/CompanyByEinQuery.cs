/*
 * Finds the company with a given EIN through the Company_Search index, optionally waiting for that
 * index to catch up first.
 */
using System;
using simplyCQRS;
using simplyCQRS.Query;
using System.Linq;
using Raven.Client;
using Raven.Client.Linq;
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Indexes;

namespace RalmeVia.Module.PRPay17.CQRS.Queries
{
    public class CompanyByEinQuery : IQuery
    {
        /// <summary>
        /// Compared by plain equality with the stored EIN. No trimming or reformatting is applied
        /// here.
        /// </summary>
        public string Ein { get; set; }

        /// <summary>
        /// When false, the index is read as it stands, so a company saved just before may not be
        /// found. WaitTimeout is read only when this is true.
        /// </summary>
        public bool WaitForNonStaleResults { get; set; }
        public TimeSpan? WaitTimeout { get; set; }
    }

    public class CompanyByEinQueryHandler : QueryHandler<CompanyByEinQuery, Company>
    {
        private readonly IDocumentSession _session;

        public CompanyByEinQueryHandler(IDocumentSession session)
        {
			_session = session;
        }

        public override Company Handle(CompanyByEinQuery query)
        {
            // Waits for the index only on request, using 20 seconds when no timeout is given.
            // Returns the first company with that EIN, or null.
            return _session.Query<Company, Company_Search>()
                            .If(query.WaitForNonStaleResults, x => x.Customize(c => c.WaitForNonStaleResults(query.WaitTimeout ?? TimeSpan.FromSeconds(20))))
                            .Where(x => x.EIN == query.Ein)
                            .FirstOrDefault();
        }
    }
}
