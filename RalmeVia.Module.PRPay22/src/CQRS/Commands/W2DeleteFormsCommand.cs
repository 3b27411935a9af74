/*
 * Deletes the W-2 forms in a given list that belong to one company and have no e-file confirmation
 * number. The forms are batch-loaded and filtered in memory. Each match is then removed through a
 * direct database delete command, which does not wait for SaveChanges.
 */
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using Raven.Client;
using simplyCQRS.Command;
using Raven.Abstractions.Data;

namespace RalmeVia.Module.PRPay22.CQRS.Commands
{
    public class W2DeleteFormsCommand : ICommand
    {
        public string CompanyId { get; set; }
        public List<string> W2Ids { get; set; }
    }

    public class W2DeleteFormsCommandHandler : CommandHandler<W2DeleteFormsCommand>
    {
        readonly IDocumentSession _session;

        public W2DeleteFormsCommandHandler(IDocumentSession session)
        {
            _session = session;
            _session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
        }

        public override void Handle(W2DeleteFormsCommand command)
        {
            var companyId = _session.GetStringId<Company>(command.CompanyId);
            // The W-2 ids are passed to Load as given. Only the company id goes through
            // GetStringId.
            var w2s = _session.Load<W2>(command.W2Ids);

            // A form is kept if its confirmation number has any non-blank text. A number that is
            // null, empty or only whitespace counts as blank, so that form is deleted.
            foreach (var w2 in w2s.Where(w2 => w2.CompanyId == companyId && string.IsNullOrWhiteSpace(w2.EFileConfirmationNumber)))
            {
                _session.Advanced.DocumentStore.DatabaseCommands.Delete(w2.Id, null);
            }
        }
    }
}
