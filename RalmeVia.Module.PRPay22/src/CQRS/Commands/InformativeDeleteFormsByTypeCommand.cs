/*
 * Deletes a company's informative forms of one type that have no e-file confirmation number. The
 * delete runs by index on "Informatives/InformativeReturnsIndex" and blocks until it completes.
 * The index that QueryHelper maps to the form type is waited on both before and after, so the
 * delete sees recent writes and later reads no longer see the removed forms.
 */
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers.W2;
using Raven.Abstractions.Data;
using Raven.Client;
using simplyCQRS.Command;

namespace RalmeVia.Module.PRPay22.CQRS.Commands
{
    public class InformativeDeleteFormsByTypeCommand : ICommand
    {
        public string CompanyId { get; set; }
        public InformativeType InformativeType { get; set; }
    }

    public class InformativeDeleteFormsByTypeCommandHandler : CommandHandler<InformativeDeleteFormsByTypeCommand>
    {
        private readonly IDocumentSession _session;

        public InformativeDeleteFormsByTypeCommandHandler(IDocumentSession session)
        {
            _session = session;
            // Lifting the session's request cap keeps the repeated index waits from exceeding the
            // default per-session limit.
            _session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
        }

        public override void Handle(InformativeDeleteFormsByTypeCommand command)
        {
            var companyId = _session.GetStringId<Company>(command.CompanyId);
            // The loaded company's own Id is what goes into the query. If the company is missing,
            // building the query throws a NullReferenceException.
            var company = _session.Load<Company>(companyId);

            _session.WaitForNonStaleIndex(QueryHelper.GetCorrespondingInformativeIndex(command.InformativeType));

            _session.Advanced.DocumentStore.DatabaseCommands.DeleteByIndex("Informatives_InformativeReturnsIndex".Replace('_', '/'), new IndexQuery
            {
                Query = string.Format("CompanyId:{0} AND EFileConfirmationNumber:[[EMPTY_STRING]] AND InformativeType:{1}", company.Id, command.InformativeType),
                DefaultOperator = QueryOperator.And

            }, false).WaitForCompletion();

            _session.WaitForNonStaleIndex(QueryHelper.GetCorrespondingInformativeIndex(command.InformativeType));
        }

    }
}
