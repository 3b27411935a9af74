/*
 * Finds the first Company whose EIN equals the given value through the Company_Search index, and
 * can wait for the index to catch up first.
 */
using System;
using System.Linq;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Indexes;
using Raven.Client;
using Raven.Client.Linq;
using simplyCQRS.Query;
using simplyCQRS;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class CompanyByEinQuery : IQuery
    {
        public string Ein { get; set; }
        public bool WaitForNonStaleResults { get; set; }
        /// <summary>
        /// Used only together with WaitForNonStaleResults; when it is null the wait limit is twenty
        /// seconds.
        /// </summary>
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
            // The wait is requested through If, with WaitForNonStaleResults as its condition. EIN
            // is compared exactly, and null comes back when no company matches.
            return
                _session.Query<Company, Company_Search>()
                    .If(query.WaitForNonStaleResults,
                        x => x.Customize(c => c.WaitForNonStaleResults(query.WaitTimeout ?? TimeSpan.FromSeconds(20))))
                    .FirstOrDefault(x => x.EIN == query.Ein);
        }
    }
}
