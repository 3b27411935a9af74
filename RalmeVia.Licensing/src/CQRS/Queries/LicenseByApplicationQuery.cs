/*
 * Loads the license of one application, using the application name as the document id in a fresh
 * session on the default store, and returns null when no such document exists.
 */
using RalmeVia.Data;
using RalmeVia.Licensing.Data.Entities;
using Raven.Client;
using Raven.Client.Document;
using simplyCQRS;
using simplyCQRS.Query;

namespace RalmeVia.Licensing.CQRS.Queries
{
    public class LicenseByApplicationQuery : IQuery
    {
        public string Application { get; set; }
    }

    public class LicenseByApplicationQueryHandler : QueryHandler<LicenseByApplicationQuery, License>
    {
        private readonly DocumentStoreCollection _documentStoreCollection;

        public LicenseByApplicationQueryHandler(DocumentStoreCollection documentStoreCollection)
        {
            _documentStoreCollection = documentStoreCollection;
        }

        public override License Handle(LicenseByApplicationQuery query)
        {
            using (IDocumentSession session = _documentStoreCollection.GetDefaultStore().OpenSession())
            {
                // The returned entity stops being tracked once the session is disposed, so changes
                // to it are stored only by sending a SaveLicenseCommand.
                var result = session.Load<License>(query.Application);
                return result;
            }
        }
    }
}
