/*
 * Caches usage statistics for an application: the handler wraps the stats in a StatsCache document
 * and stores it under Stats/{ApplicationId} in the store carried by the command, not in a store
 * collection.
 */
using BrataLorServer.Models.V1.Entities;
using RalmeVia.Licensing.Data.Entities;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Command;

namespace RalmeVia.Licensing.CQRS.Commands
{
    public class SaveStatisticsCommand : ICommand
    {
        public PrPayStats Stats { get; set; }

        public IDocumentStore DocumentStore { get; set; }
    }

    public class SaveStatisticsCommandHandler : CommandHandler<SaveStatisticsCommand>
    {
        public override void Handle(SaveStatisticsCommand command)
        {
            using (IDocumentSession session = command.DocumentStore.OpenSession())
            {
                var document = new StatsCache { Data = command.Stats };
                // StatsByApplicationQuery builds the same id from its Application value; for
                // example, an ApplicationId of 7 gives Stats/7.
                session.Store(document, string.Format("Stats/{0}", command.Stats.ApplicationId) );
                session.SaveChanges();
            }
        }
    }
}
