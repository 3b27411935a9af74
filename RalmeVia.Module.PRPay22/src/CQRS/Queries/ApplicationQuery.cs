/*
 * Finds the PRPay 2022 Application registered for the current machine name through
 * ApplicationByProductIndex; the query takes no parameters because product, year and machine are
 * all fixed in the handler.
 */
using System;
using System.Linq;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Indexes;
using Raven.Client;
using Environment = System.Environment;
using simplyCQRS.Query;
using simplyCQRS;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class ApplicationQuery : IQuery
    {
    }

    public class ApplicationQueryHandler : QueryHandler<ApplicationQuery, Application>
    {
        private readonly IDocumentSession _session;

        public ApplicationQueryHandler(IDocumentSession session)
        {
            _session = session;
            // Lifts RavenDB's per-session request cap for this session.
            _session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;

        }

        public override Application Handle(ApplicationQuery query)
        {
            // Waits up to five minutes for the index to catch up with earlier writes, then returns
            // the first match or null when nothing matches.
            return
                _session.Query<Application, ApplicationByProductIndex>()
                    .Customize(x => x.WaitForNonStaleResultsAsOfNow(TimeSpan.FromMinutes(5)))
                    .FirstOrDefault(
                        x => x.Product == "PRPay" && x.Year == "2022" && x.ComputerId == Environment.MachineName);
        }
    }
}
