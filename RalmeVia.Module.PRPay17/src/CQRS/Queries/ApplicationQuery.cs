/*
 * Fetches the Application settings document for product "PRPay", year "2017" and the current
 * machine through ApplicationByProductIndex, or null when none matches.
 */
using RalmeVia.Data;
using System;
using simplyCQRS;
using simplyCQRS.Query;
using System.Linq;
using Raven.Client;
using RalmeVia.Config;
using RalmeVia.Data.Extensions;
using RalmeVia.Utils.Extensions;
using RalmeVia.Module.PRPay17.Data.Indexes;

namespace RalmeVia.Module.PRPay17.CQRS.Queries
{
    public class ApplicationQuery:IQuery
    {
    }


    public class ApplicationQueryHandler : QueryHandler<ApplicationQuery, Data.Entities.Application>
    {
        private readonly IDocumentSession _session;

		public ApplicationQueryHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override Data.Entities.Application Handle(ApplicationQuery query)
        {
            // The query waits for the index to be non-stale for at most five minutes before it
            // reads.
            return _session.Query<Data.Entities.Application, ApplicationByProductIndex>()
                .Customize(x => x.WaitForNonStaleResultsAsOfNow(TimeSpan.FromMinutes(5)))
                .Where(x => x.Product == "PRPay" && x.Year == "2017" && x.ComputerId == Environment.MachineName)
                .FirstOrDefault();
        }
    }
}
