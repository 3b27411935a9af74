/*
 * Fetches every contractor whose SSN appears in a given list. The handler opens its own
 * short-lived session on the module's document store instead of using an injected session. The
 * store is picked once, in the constructor, by the name of the current module config, and each
 * Handle call opens and disposes a fresh session.
 */
using System.Linq;
using System.Collections.Generic;
using simplyCQRS.Query;
using Raven.Client.Linq;
using RalmeVia.Config;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using Indexes = RalmeVia.Module.PRPay22.Data.Indexes.Contractor_Search;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class ContractorsAllBySSNListQuery : IQuery
    {
        public List<string> ContractorSSNs { get; set; }
    }

    public class ContractorsAllBySSNListQueryHandler : QueryHandler<ContractorsAllBySSNListQuery, ContractorsAllBySSNListQueryResult>
    {
        private Raven.Client.IDocumentStore _store = null;

        public ContractorsAllBySSNListQueryHandler(DocumentStoreCollection storeCollection)
        {
            _store = storeCollection.GetDocumentStoreConfigByModuleName(ModuleConfig.GetModuleConfigCurrent().Name).Store;
        }

        public override ContractorsAllBySSNListQueryResult Handle(ContractorsAllBySSNListQuery query)
        {
            using (var session = _store.OpenSession())
            {
                var result = new ContractorsAllBySSNListQueryResult();
                // In matches any of the listed SSNs. The query does not wait for indexing, so
                // contractors saved moments earlier may not appear.
                result.Contractors.AddRange(session.Query<Contractor>().Where(x => x.SSN.In(query.ContractorSSNs)));
                return result;
            }
        }
    }

    /// <summary>
    /// The result both derives from List&lt;Contractor&gt; and exposes a separate Contractors list.
    /// Handle fills only Contractors, and Total counts that list.
    /// </summary>
    public class ContractorsAllBySSNListQueryResult : List<Contractor>
    {
        public List<Contractor> Contractors { get; set; }
        public int Total
        {
            get { return Contractors.Count; }
        }

        public ContractorsAllBySSNListQueryResult() 
        {
            Contractors = new List<Contractor>();
        }
    }
}
