/*
 * Deletes the stored license of an application. The handler takes only the application name from
 * the command's license and uses it as the document id in a fresh session on the default store.
 */
using RalmeVia.Data;
using RalmeVia.Licensing.Data.Entities;
using Raven.Client;
using Raven.Client.Document;
using simplyCQRS;
using simplyCQRS.Command;

namespace RalmeVia.Licensing.CQRS.Commands
{
    public class DeleteLicenseCommand : ICommand
    {
        public License License { get; set; }
    }

    public class DeleteLicenseCommandHandler : CommandHandler<DeleteLicenseCommand>
    {
        private readonly DocumentStoreCollection _documentStoreCollection;

        public DeleteLicenseCommandHandler(DocumentStoreCollection documentStoreCollection)
        {
            _documentStoreCollection = documentStoreCollection;
        }

        public override void Handle(DeleteLicenseCommand command)
        {
            using (IDocumentSession session = _documentStoreCollection.GetDefaultStore().OpenSession())
            {
                // RavenDB's Delete works on an entity the session tracks, so the document is
                // loaded by id first rather than passing in the command's own instance.
                var license = session.Load<License>(command.License.ApplicationData.Application);
                session.Delete(license);
                session.SaveChanges();
            }
        }
    }
}
