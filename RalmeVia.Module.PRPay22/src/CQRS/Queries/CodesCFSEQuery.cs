/*
 * Reads every CodesCFSE document through CodesCFSEIndex, using a session opened on the document
 * store configured for the currently running module rather than an injected session.
 */
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Config;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Indexes;
using simplyCQRS.Query;
using simplyCQRS;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class CodesCFSEQuery : IQuery
    {
    }

    public class CodesCFSEQueryHandler : QueryHandler<CodesCFSEQuery, List<CodesCFSE>>
    {
        private readonly DocumentStoreCollection _documentStoreCollection;

        public CodesCFSEQueryHandler(DocumentStoreCollection documentStoreCollection)
        {
            // Holds stores for several modules; the handler picks one by the current module name
            // on each call.
            _documentStoreCollection = documentStoreCollection;
        }

        public override List<CodesCFSE> Handle(CodesCFSEQuery query)
        {
            // The session is disposed once the list is materialized. The codes are streamed
            // so that every code is read, not only the server's default page size.
            using (var session = _documentStoreCollection.GetDocumentStoreConfigByModuleName(ModuleConfig.GetModuleConfigCurrent().Name).Store.OpenSession())
            {
                var results = new List<CodesCFSE>();
                // The stream enumerator is disposed before the session, and each streamed item's
                // Document is added in the order the stream yields it.
                using (var enumerator = session.Advanced.Stream(session.Query<CodesCFSE, CodesCFSEIndex>()))
                {
                    while (enumerator.MoveNext())
                        results.Add(enumerator.Current.Document);
                }
                // The list is empty when the index holds no documents.
                return results;
            }
        }
    }
}
