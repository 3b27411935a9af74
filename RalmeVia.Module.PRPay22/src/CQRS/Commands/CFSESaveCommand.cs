/*
 * Saves a CFSE document and commits it at once. Its company id is converted with GetStringId, and
 * its own id is converted too when one is present. The handler then blocks until CFSEIndex is no
 * longer stale, so a query through that index right after this command sees the saved document.
 */
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Indexes;
using Raven.Client;
using simplyCQRS.Command;

namespace RalmeVia.Module.PRPay22.CQRS.Commands
{
    public class CFSESaveCommand : ICommand
    {
        public CFSE CFSE { get; set; }

    }

    public class CFSESaveCommandHandler : CommandHandler<CFSESaveCommand>
    {
        private readonly IDocumentSession _session;

        public CFSESaveCommandHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override void Handle(CFSESaveCommand command)
        {
            command.CFSE.CompanyId = _session.GetStringId<Company>(command.CFSE.CompanyId);

            // A null or empty Id is passed to Store unchanged instead of being run through
            // GetStringId.
            if (!string.IsNullOrEmpty(command.CFSE.Id))
            {
                command.CFSE.Id = _session.GetStringId<CFSE>(command.CFSE.Id);
            }

            _session.Store(command.CFSE);
            _session.SaveChanges();
            // This wait must come after SaveChanges, because the index can only catch up with data
            // that has already been written.
            _session.WaitForNonStaleIndex(typeof(CFSEIndex));
        }

    }
}
