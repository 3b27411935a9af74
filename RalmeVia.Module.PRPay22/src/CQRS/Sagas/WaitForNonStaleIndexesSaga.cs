/*
 * Blocks until the database reports no stale indexes apart from those named with an "Auto/" or
 * "Raven/" prefix. It re-queries statistics every 500 ms, with no limit on the number of attempts.
 */
using System.Linq;
using System.Threading.Tasks;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using Raven.Abstractions.Data;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas
{
    public class WaitForNonStaleIndexesSagaHandler : SagaHandler<WaitForNonStaleIndexesSaga>
    {
        private readonly IDocumentSession _session;

        public WaitForNonStaleIndexesSagaHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override void Handle(WaitForNonStaleIndexesSaga saga)
        {
            do
            {
                // Uses the saga's store when given, otherwise the store behind the injected
                // session.
                var response = Bus.Query<DatabaseStatistics>(new DatabaseStatisticsQuery { DocumentStore = saga.DocumentStore ?? _session.Advanced.DocumentStore });

                // Indexes starting with "Auto/" or "Raven/" are ignored, so only the remaining
                // indexes keep the loop running.
                var stalePersistentIndexes = response.StaleIndexes.Any(x => !x.StartsWith("Auto/") && !x.StartsWith("Raven/"));

                if (!stalePersistentIndexes)
                    break;

                // Blocks the calling thread for 500 ms before polling again.
                TaskEx.Delay(500).Wait();

            } while (true);
        }
    }

	public class WaitForNonStaleIndexesSaga : ISaga
	{
        public Raven.Client.IDocumentStore DocumentStore { get; set; }
	}
}
