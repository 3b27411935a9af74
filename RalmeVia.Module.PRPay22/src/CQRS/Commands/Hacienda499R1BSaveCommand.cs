/*
 * Prepares a Hacienda499R1B for storing by passing its company id, and its own id when one is
 * present, through GetStringId. It then queues the form in the session without saving.
 */
using FluentValidation.Results;
using simplyCQRS.Command;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Indexes;
using Raven.Client;
using RalmeVia.Data;

namespace RalmeVia.Module.PRPay22.CQRS.Commands
{
    public class Hacienda499R1BSaveCommand : ICommand
    {
        public Hacienda499R1B Hacienda499R1B { get; set; }
    }

    public class Hacienda499R1BSaveCommandHandler : CommandHandler<Hacienda499R1BSaveCommand>
    {
        private readonly IDocumentSession _session;

        public Hacienda499R1BSaveCommandHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override void Handle(Hacienda499R1BSaveCommand command)
        {
            // CompanyId always goes through GetStringId<Company>, even when it is null or empty.
            command.Hacienda499R1B.CompanyId = _session.GetStringId<Company>(command.Hacienda499R1B.CompanyId);

            // A null or empty Id skips the conversion and reaches Store unchanged.
            if (!string.IsNullOrEmpty(command.Hacienda499R1B.Id))
            {
                command.Hacienda499R1B.Id = _session.GetStringId<Hacienda499R1B>(command.Hacienda499R1B.Id);
            }

            _session.Store(command.Hacienda499R1B);
        }
    }

}
