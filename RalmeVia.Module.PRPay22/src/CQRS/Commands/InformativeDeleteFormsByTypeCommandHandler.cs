/*
 * Bulk-deletes one company's informative returns of one type through an index query. It waits for
 * that type's index to catch up before and after the delete.
 */
using Raven.Abstractions.Data;
using Raven.Client;
using Raven.Client.Connection;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers.W2;
using simplyCQRS.Command;

namespace RalmeVia.Module.PRPay22.CQRS.Commands
{
    public class InformativeDeleteFormsByTypeCommandHandler : CommandHandler<InformativeDeleteFormsByTypeCommand>
    {
        private readonly IDocumentSession _session;

        public InformativeDeleteFormsByTypeCommandHandler(IDocumentSession session)
        {
            _session = session;
            // Lifts the session's request cap so the index waits and the store calls in Handle are
            // not cut off by the per-session limit.
            this._session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
        }

        public override void Handle(InformativeDeleteFormsByTypeCommand command)
        {
            // Turns the command's company id into a full document id. Load then finds the company,
            // whose Id feeds the query.
            var companyId = _session.GetStringId<Company>(command.CompanyId);
            var company = _session.Load<Company>(companyId);
            // Waits until the index that QueryHelper picks for this informative type has no stale
            // results, so the delete sees recently stored forms.
            _session.WaitForNonStaleIndex(QueryHelper.GetCorrespondingInformativeIndex(command.InformativeType));

            // The underscore becomes a slash to form the index name. The query keeps this
            // company's returns of the given type whose EFileConfirmationNumber matches the value
            // written there. WaitForCompletion blocks until the server-side delete ends.
            _session.Advanced.DocumentStore.DatabaseCommands.DeleteByIndex("Informatives_InformativeReturnsIndex".Replace('_', '/')
                , new IndexQuery
                {
                    Query = string.Format("CompanyId:{0} AND EFileConfirmationNumber:[[EMPTY_STRING]] AND InformativeType:{1}", company.Id, command.InformativeType),
                    DefaultOperator = QueryOperator.And
                }, false).WaitForCompletion();
            // Waiting again lets later queries see the deletions reflected in the index.
            _session.WaitForNonStaleIndex(QueryHelper.GetCorrespondingInformativeIndex(command.InformativeType));
        }
    }
}
