/*
 * Writes one e-file confirmation number onto an explicit list of informative return documents.
 * Handle turns the command's CompanyId into the full company key, and a switch on Form picks the
 * concrete return class to pass to SaveConfirmationNumber. SaveConfirmationNumber loads every
 * listed id in one batch, sets the number only on documents owned by that company, and commits
 * them with a single SaveChanges. A Form value outside the nine handled cases falls through the
 * switch, so nothing is loaded or saved.
 */
using System.Collections.Generic;
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Entities.Informatives;
using RalmeVia.Module.PRPay17.Data.Entities.Informatives.Mass;
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Module.PRPay17.Data.Indexes.Informatives;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Command;

namespace RalmeVia.Module.PRPay17.CQRS.Commands
{
    public class InformativesEFileConfirmationNumberAssignToIdsCommandHandler : CommandHandler<InformativesEFileConfirmationNumberAssignToIdsCommand>
    {
        private readonly IDocumentSession _session;

        public InformativesEFileConfirmationNumberAssignToIdsCommandHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override void Handle(InformativesEFileConfirmationNumberAssignToIdsCommand command)
        {
            // This full key is compared with each document's CompanyId, so a document is updated
            // only if it holds the company id in this same full form.
            var companyKey = _session.GetStringId<Company>(command.CompanyId);

            switch (command.Form)
            {
                case InformativeType.I480_6A:
                    SaveConfirmationNumber<Informative4806A>(command.Ids, companyKey, command.EFileConfirmationNumber);
                    break;
                case InformativeType.I480_6B:
                    SaveConfirmationNumber<Informative4806B>(command.Ids, companyKey, command.EFileConfirmationNumber);
                    break;
                case InformativeType.I480_6C:
                    SaveConfirmationNumber<Informative4806C>(command.Ids, companyKey, command.EFileConfirmationNumber);
                    break;
                case InformativeType.I480_6D:
                    SaveConfirmationNumber<Informative4806D>(command.Ids, companyKey, command.EFileConfirmationNumber);
                    break;
                case InformativeType.I480_7:
                    SaveConfirmationNumber<Informative4807>(command.Ids, companyKey, command.EFileConfirmationNumber);
                    break;
                case InformativeType.I480_7A:
                    SaveConfirmationNumber<Informative4807A>(command.Ids, companyKey, command.EFileConfirmationNumber);
                    break;
                case InformativeType.I480_7B:
                    SaveConfirmationNumber<Informative4807B>(command.Ids, companyKey, command.EFileConfirmationNumber);
                    break;
                case InformativeType.I480_7C:
                    SaveConfirmationNumber<Informative4807C>(command.Ids, companyKey, command.EFileConfirmationNumber);
                    break;
                case InformativeType.I480_7D:
                    SaveConfirmationNumber<Informative4807D>(command.Ids, companyKey, command.EFileConfirmationNumber);
                    break;
            }
        }

        private void SaveConfirmationNumber<T>(List<string> collection, string companyId, string confirmationNumber)
            where T : InformativeReturnBase
        {
            // Loading a list of ids fetches all of them in one request and returns them in the
            // order of the ids.
            var items = _session.Load<T>(collection);
            foreach (var item in items)
            {
                // Documents of another company are skipped silently. For ids [a, b], where only b
                // belongs to a different company, only a gets the number.
                if (item.CompanyId != companyId)
                {
                    continue;
                }
                item.EFileConfirmationNumber = confirmationNumber;
                _session.Store(item);
            }

            // One SaveChanges after the loop commits every changed document together.
            _session.SaveChanges();
        }
    }
}
