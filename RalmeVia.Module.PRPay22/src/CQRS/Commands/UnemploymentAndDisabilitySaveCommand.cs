/*
 * Persists an UnemploymentAndDisability document through a RavenDB session: the handler replaces
 * its CompanyId with the value returned by GetStringId<Company>, then stores the document and
 * commits.
 */
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using Raven.Client;
using simplyCQRS.Command;

namespace RalmeVia.Module.PRPay22.CQRS.Commands
{
    public class UnemploymentAndDisabilitySaveCommand : ICommand
    {
        public UnemploymentAndDisability UnemploymentAndDisability { get; set; }
    }

    public class UnemploymentAndDisabilitySaveCommandHandler : CommandHandler<UnemploymentAndDisabilitySaveCommand>
    {
        readonly IDocumentSession _session;

        public UnemploymentAndDisabilitySaveCommandHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override void Handle(UnemploymentAndDisabilitySaveCommand command)
        {
            // This runs before Store, so the saved document carries the converted CompanyId; a
            // null payload throws here.
            command.UnemploymentAndDisability.CompanyId = _session.GetStringId<Company>(command.UnemploymentAndDisability.CompanyId);
            _session.Store(command.UnemploymentAndDisability);
            // Commits within the handler, so each command is its own write.
            _session.SaveChanges();
        }
    }
}
