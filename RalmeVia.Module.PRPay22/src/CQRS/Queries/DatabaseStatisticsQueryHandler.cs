/*
 * Answers the query by asking the store it carries for its database statistics. The handler keeps
 * no session or state of its own.
 */
using Raven.Abstractions.Data;
using Raven.Abstractions.Extensions;
using Raven.Client;
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class DatabaseStatisticsQueryHandler : QueryHandler<DatabaseStatisticsQuery, DatabaseStatistics>
    {
        public override DatabaseStatistics Handle(DatabaseStatisticsQuery query)
        {
            return query.DocumentStore.DatabaseCommands.GetStatistics();
        }
    }
}
