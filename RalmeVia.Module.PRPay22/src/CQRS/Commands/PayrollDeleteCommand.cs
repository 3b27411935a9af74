/*
 * Deletes one Payroll by id directly in the database, after converting the id with
 * GetStringId<Payroll>.
 */
using RalmeVia.Data;
using FluentValidation.Results;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;
using Raven.Client;
using simplyCQRS.Command;

namespace RalmeVia.Module.PRPay22.CQRS.Commands
{
    public class PayrollDeleteCommand : ICommand
    {
        public string Id { get; set; }
    }

    public class PayrollDeleteCommandHandler : CommandHandler<PayrollDeleteCommand>
    {
        private readonly IDocumentSession _session;

        public PayrollDeleteCommandHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override void Handle(PayrollDeleteCommand command)
        {
            var id = _session.GetStringId<Payroll>(command.Id);
            // Deleting this way bypasses the session, and the null etag skips the version check.
            _session.Advanced.DocumentStore.DatabaseCommands.Delete(id, null);
        }
    }

}
