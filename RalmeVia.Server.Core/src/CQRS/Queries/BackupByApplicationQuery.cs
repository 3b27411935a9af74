/*
 * Holds two read-only queries. One finds an application's Backup history document through the
 * session. The other returns a store's server statistics, which WaitForNonStaleIndexesSaga polls
 * for stale indexes.
 */
using System.IO.Compression;
using System.Linq;
using RalmeVia.Server.Core.Data.Entities;
using Raven.Client;
using simplyCQRS.Query;

namespace RalmeVia.Server.Core.CQRS.Queries
{
    public class BackupByApplicationQuery : IQuery
    {
        public string Application { get; set; }
    }

    public class BackupByApplicationQueryHandler : QueryHandler<BackupByApplicationQuery, Backup>
    {
        private readonly IDocumentSession _session;

        public BackupByApplicationQueryHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override Backup Handle(BackupByApplicationQuery query)
        {
            // Returns null when the application has no Backup yet, and the date-recording sagas
            // then create one. Matching uses exact string equality.
            return _session.Query<Backup>().FirstOrDefault(b => b.Application == query.Application);
        }
    }

    public class DatabaseStatisticsQuery : IQuery
    {
        public IDocumentStore DocumentStore { get; set; }
    }

    public class DatabaseStatisticsQueryHandler : QueryHandler<DatabaseStatisticsQuery, Raven.Abstractions.Data.DatabaseStatistics>
    {
        public override Raven.Abstractions.Data.DatabaseStatistics Handle(DatabaseStatisticsQuery query)
        {
            return query.DocumentStore.DatabaseCommands.GetStatistics();
        }
    }
}
