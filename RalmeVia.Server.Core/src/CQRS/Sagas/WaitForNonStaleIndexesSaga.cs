/*
 * Blocks until the given store's indexes are no longer stale, polling DatabaseStatisticsQuery
 * every half second.
 */
using System;
using System.Threading.Tasks;
using System.Linq;
using Raven.Abstractions.Data;
using Raven.Client;
using RalmeVia.Server.Core.CQRS.Commands;
using RalmeVia.Server.Core.CQRS.Queries;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Server.Core.CQRS.Sagas
{
    public class WaitForNonStaleIndexesSaga : ISaga
    {
        public IDocumentStore DocumentStore { get; set; }
    }

    public class WaitForNonStaleIndexesSagaHandler : SagaHandler<WaitForNonStaleIndexesSaga>
    {
        public override void Handle(WaitForNonStaleIndexesSaga saga)
        {
            // wait for all of the indexes to non-stale, but ignore Auto/ and Raven/ indexes
            while (Bus.Query<DatabaseStatistics>(new DatabaseStatisticsQuery{DocumentStore = saga.DocumentStore}).StaleIndexes.Length > 0)
            {
                // Statistics are fetched again here, so the names checked can differ from the
                // result that kept the loop running.
                var staleIndexesName = Bus.Query<DatabaseStatistics>(new DatabaseStatisticsQuery { DocumentStore = saga.DocumentStore }).StaleIndexes;
                // Leaves the loop once every stale index is an Auto/ or Raven/ one, so only other
                // indexes are waited for, with no time limit.
                if (staleIndexesName.Any(x => !x.StartsWith("Auto/") && !x.StartsWith("Raven/")) == false)
                    break;

                TaskEx.Delay(500).Wait();
            }
        }
    }
}
