/*
 * Queues a Company for storing in the session without committing it, so the caller must call
 * SaveChanges.
 */
using FluentValidation.Results;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Indexes;
using Raven.Client;
using simplyCQRS.Command;

namespace RalmeVia.Module.PRPay22.CQRS.Commands
{
    public class CompanySaveCommand : ICommand
    {
        public Company Company { get; set; }
    }

    public class CompanySaveCommandHandler : CommandHandler<CompanySaveCommand>
    {
        private readonly IDocumentSession _session;

        public CompanySaveCommandHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override void Handle(CompanySaveCommand command)
        {
            // No SaveChanges call follows, which differs from the contractor and payment save
            // handlers.
            _session.Store(command.Company);
        }
    }
}
