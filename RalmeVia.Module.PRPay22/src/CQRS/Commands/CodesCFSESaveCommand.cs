/*
 * Bulk-inserts a list of CodesCFSE documents through the document store behind the injected
 * session, not through a store looked up by module name. The session's own tracking and
 * SaveChanges are bypassed.
 */
using System.Collections.Generic;
using RalmeVia.Module.PRPay22.Data.Entities;
using Raven.Client;
using simplyCQRS.Command;

namespace RalmeVia.Module.PRPay22.CQRS.Commands
{
    public class CodesCFSESaveCommand : ICommand
    {
        public CodesCFSESaveCommand()
        {
            // Starting with an empty list means an empty command inserts nothing and does not
            // throw.
            CodesCFSEs = new List<CodesCFSE>();
        }

        public IList<CodesCFSE> CodesCFSEs { get; set; }
    }

    public class CodesCFSESaveCommandHandler : CommandHandler<CodesCFSESaveCommand>
    {
        private readonly IDocumentSession _session;

        public CodesCFSESaveCommandHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override void Handle(CodesCFSESaveCommand command)
        {
            // Documents are written as the bulk insert streams them and are finalized when it is
            // disposed, not on any session SaveChanges.
            using (var bulkInsert = _session.Advanced.DocumentStore.BulkInsert())
            {
                foreach (var codesCFSE in command.CodesCFSEs)
                {
                    bulkInsert.Store(codesCFSE);
                }
            }
        }

    }
}
