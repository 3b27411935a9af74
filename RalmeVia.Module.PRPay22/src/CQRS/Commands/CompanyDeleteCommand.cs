/*
 * Marks a Company for deletion in the session. It saves right away only when the command asks for
 * it, and otherwise leaves the save to the caller.
 */
using FluentValidation.Results;
using simplyCQRS.Command;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Indexes;
using Raven.Client;

namespace RalmeVia.Module.PRPay22.CQRS.Commands
{
    public class CompanyDeleteCommand : ICommand
    {
        public Company Company { get; set; }
        /// <summary>
        /// When false, the delete only stays pending in the session and takes effect at the
        /// caller's next SaveChanges.
        /// </summary>
        public bool ShouldDeleteInSession { get; set; }
    }

    public class CompanyDeleteCommandHandler : CommandHandler<CompanyDeleteCommand>
    {
        private IDocumentSession _session;

        public CompanyDeleteCommandHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override void Handle(CompanyDeleteCommand command)
        {
            _session.Delete<Company>(command.Company);
            if (command.ShouldDeleteInSession)
            {
                // This commits every pending change in the session, not only this delete.
                _session.SaveChanges();
            }
        }
    }
}
