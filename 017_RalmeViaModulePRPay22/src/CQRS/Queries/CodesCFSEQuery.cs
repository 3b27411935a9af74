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

    /// <summary>
    /// Reads every CFSE code through a session opened on the current module's store rather than the
    /// injected session.
    /// </summary>
    public class CodesCFSEQueryHandler : QueryHandler<CodesCFSEQuery, List<CodesCFSE>>
    {
        private readonly DocumentStoreCollection _documentStoreCollection;

        public CodesCFSEQueryHandler(DocumentStoreCollection documentStoreCollection)
        {
            _documentStoreCollection = documentStoreCollection;
        }

        public override List<CodesCFSE> Handle(CodesCFSEQuery query)
        {
            // The session is disposed once the list is materialized. ToList on a plain query
            // returns only the server's default page size, not necessarily every code.
            using (var session = _documentStoreCollection.GetDocumentStoreConfigByModuleName(ModuleConfig.GetModuleConfigCurrent().Name).Store.OpenSession())
            {
                return session.Query<CodesCFSE, CodesCFSEIndex>().ToList();
            }
        }
    }
}
