/*
 * Stores a Payroll after converting its ids with GetStringId, then commits the session.
 */
using FluentValidation.Results;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using Raven.Client;
using simplyCQRS.Command;

namespace RalmeVia.Module.PRPay22.CQRS.Commands
{
    public class PayrollSaveCommand : ICommand
    {
        public Payroll Payroll { get; set; }
    }

    public class PayrollSaveCommandHandler : CommandHandler<PayrollSaveCommand>
    {
        private readonly IDocumentSession _session;

        public PayrollSaveCommandHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override void Handle(PayrollSaveCommand command)
        {
            // Only a non-empty Id is converted, so a new payroll keeps its null or empty Id for
            // Store.
            if (!string.IsNullOrEmpty(command.Payroll.Id))
            {
                command.Payroll.Id = _session.GetStringId<Payroll>(command.Payroll.Id);
            }
            // CompanyId is converted on every save, including when it is null or empty.
            command.Payroll.CompanyId = _session.GetStringId<Company>(command.Payroll.CompanyId);

            _session.Store(command.Payroll);
            _session.SaveChanges();
        }
    }

}
