using RalmeVia.Config;
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Indexes;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Query;
using System.Collections.Generic;
using System.Linq;

namespace RalmeVia.Module.PRPay17.CQRS.Queries
{
    public class CodesCFSEQuery : IQuery
    {
    }

    public class CodesCFSEQueryHandler : QueryHandler<CodesCFSEQuery, List<CodesCFSE>>
    {
        private readonly DocumentStoreCollection _documentStoreCollection;

        public CodesCFSEQueryHandler(DocumentStoreCollection documentStoreCollection)
        {
            _documentStoreCollection = documentStoreCollection;
        }
            
        public override List<CodesCFSE> Handle(CodesCFSEQuery query)
        {
            // Reads the codes through a session opened on the current module's store rather than
            // the injected session; the session is disposed once the list is built.
            using (var adminSession = _documentStoreCollection.GetDocumentStoreConfigByModuleName(ModuleConfig.GetModuleConfigCurrent().Name).Store.OpenSession())
            {
                var results = new List<CodesCFSE>();
                using (var enumerator = adminSession.Advanced.Stream(adminSession.Query<CodesCFSE, CodesCFSEIndex>()))
                {
                    while (enumerator.MoveNext())
                        results.Add(enumerator.Current.Document);
                }
                return results;
            }
        }
    }
}
