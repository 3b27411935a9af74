using System.Collections.Generic;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Config;
using RalmeVia.Module.PRPay17.Data.Indexes;
using simplyCQRS.Query;
using RalmeVia.Data;
using Raven.Client;
using Raven.Client.Linq;

namespace RalmeVia.Module.PRPay17.CQRS.Queries
{
    /// <summary>
    /// Carries a list of SSNs and a flag that asks whether to wait for stale indexes to catch up.
    /// </summary>
    public class EmployeeAllFromSSNQuery : IQuery
    {
        public List<string> SSNs { get; set; }
        public bool WaitForNonStaleResults { get; set; }
    }

    public class CompanyAllFromEINQueryHandler : QueryHandler<CompanyAllFromEINQuery, List<Company>>
    {
        private readonly IDocumentStore _store;

        /// <summary>
        /// Both handlers resolve their store by the current module's name, which makes them depend
        /// on the active module configuration.
        /// </summary>
        public CompanyAllFromEINQueryHandler(DocumentStoreCollection storeCollection)
        {
            _store = storeCollection.GetDocumentStoreConfigByModuleName(ModuleConfig.GetModuleConfigCurrent().Name).Store;
        }
    }

    public class EmployeeAllFromSSNQueryHandler : QueryHandler<EmployeeAllFromSSNQuery, List<Employee>>
    {
        private IDocumentStore _store;

        /// <summary>
        /// Uses a store instead of a session, which allows separate sessions or streaming.
        /// </summary>
        public EmployeeAllFromSSNQueryHandler(DocumentStoreCollection storeCollection)
        {
            _store = storeCollection.GetDocumentStoreConfigByModuleName(ModuleConfig.GetModuleConfigCurrent().Name).Store;
        }
    }
}
