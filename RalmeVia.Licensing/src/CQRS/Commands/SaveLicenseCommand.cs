/*
 * Stores a license as one document per application: the handler saves the command's license in a
 * fresh session on the default store, with the application name as the document id, and commits at
 * once.
 */
using RalmeVia.Data;
using RalmeVia.Licensing.Data.Entities;
using Raven.Client;
using Raven.Client.Document;
using simplyCQRS;
using simplyCQRS.Command;

namespace RalmeVia.Licensing.CQRS.Commands
{
    public class SaveLicenseCommand : ICommand
    {
        public License License { get; set; }
    }

    public class SaveLicenseCommandHandler : CommandHandler<SaveLicenseCommand>
    {
        private readonly DocumentStoreCollection _documentStoreCollection;

        public SaveLicenseCommandHandler(DocumentStoreCollection documentStoreCollection)
        {
            _documentStoreCollection = documentStoreCollection;
        }

        public override void Handle(SaveLicenseCommand command)
        {
            using (IDocumentSession session = _documentStoreCollection.GetDefaultStore().OpenSession())
            {
                // LicenseByApplicationQuery and DeleteLicenseCommand use the same id, so a later
                // save for that application writes over the same document.
                session.Store(command.License, command.License.ApplicationData.Application);
                session.SaveChanges();
            }
        }
    }
}
