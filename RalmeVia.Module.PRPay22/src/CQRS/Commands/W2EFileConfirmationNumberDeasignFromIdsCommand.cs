/*
 * Clears the e-file confirmation number on selected W-2 or W-2c forms of a company. The Form
 * string picks the document type. Each id is loaded on its own, and forms of other companies are
 * skipped. The number is set to an empty string, and one SaveChanges writes the batch. Unknown
 * Form values return without saving.
 */
using Raven.Client;
using simplyCQRS.Command;
using System.Collections.Generic;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Data;

namespace RalmeVia.Module.PRPay22.CQRS.Commands
{
    public class W2EFileConfirmationNumberDeassignFromIdsCommand : ICommand
    {
        public string CompanyId { get; set; }
        public string Form { get; set; }
        public List<string> Ids { get; set; }
    }

    public class W2EFileConfirmationNumberDeassignFromIdsCommandHandler : CommandHandler<W2EFileConfirmationNumberDeassignFromIdsCommand>
    {
        readonly IDocumentSession _session;
        public W2EFileConfirmationNumberDeassignFromIdsCommandHandler(IDocumentSession session)
        {
            _session = session;
            // Each id costs its own Load request, so the per-session request cap is lifted to
            // allow long lists.
            _session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
        }
        public override void Handle(W2EFileConfirmationNumberDeassignFromIdsCommand command)
        {
            var companyId = _session.GetStringId<Company>(command.CompanyId);
            var w2s = new List<W2>(command.Ids.Count);
            var w2cs = new List<W2C>(command.Ids.Count);
            switch (command.Form)
            {
                case "W-2PR":
                    foreach (var w2 in command.Ids)
                    {
                        W2 doc = _session.Load<W2>(w2);
                        if (doc.CompanyId != companyId)
                            continue;

                        // An empty string is written rather than null. That is the value the mass
                        // assign query selects when it looks for forms without a number.
                        doc.EFileConfirmationNumber = "";

                        _session.Store(doc);
                        w2s.Add(doc);
                    }
                    break;
                case "W-2cPR":
                    foreach (var w2 in command.Ids)
                    {
                        W2C doc = _session.Load<W2C>(w2);
                        if (doc.CompanyId != companyId)
                            continue;

                        doc.EFileConfirmationNumber = "";

                        _session.Store(doc);
                        w2cs.Add(doc);
                    }
                    break;
                default:
                    return;
            }
            // Reached only from the two known branches, so a single save covers every form changed
            // above.
            _session.SaveChanges();
        }
    }
}
