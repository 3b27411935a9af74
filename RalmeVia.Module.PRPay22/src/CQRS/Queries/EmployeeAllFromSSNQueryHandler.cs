/*
 * Looks up companies by a list of EINs and employees by a list of SSNs. Each handler resolves the
 * current module's document store once, when it is constructed. Each call opens its own session
 * and disposes it after the query, so the returned entities are not tracked by any session the
 * caller holds. When the query's flag is set, the index query waits until the index has caught up
 * with earlier writes.
 */
using System.Linq;
using System.Collections.Generic;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Config;
using RalmeVia.Module.PRPay22.Data.Indexes;
using simplyCQRS.Query;
using RalmeVia.Data;
using Raven.Client;
using Raven.Client.Linq;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class EmployeeAllFromSSNQuery : IQuery
    {
        public List<string> SSNs { get; set; }
        public bool WaitForNonStaleResults { get; set; }
    }

    public class CompanyAllFromEINQueryHandler : QueryHandler<CompanyAllFromEINQuery, List<Company>>
    {
        private readonly IDocumentStore _store;

        public CompanyAllFromEINQueryHandler(DocumentStoreCollection storeCollection)
        {
            // The store is looked up by the name of the current module's configuration.
            _store = storeCollection.GetDocumentStoreConfigByModuleName(ModuleConfig.GetModuleConfigCurrent().Name).Store;
        }

        public override List<Company> Handle(CompanyAllFromEINQuery query)
        {
            using (var session = _store.OpenSession())
            {
                var companies = session.Query<Company>();
                if (query.WaitForNonStaleResults)
                {
                    companies = companies.Customize(x => x.WaitForNonStaleResults());
                }

                // In matches companies whose EIN equals any value in the query's EINs list.
                return companies.Where(x => x.EIN.In(query.EINs)).ToList();
            }
        }
    }

    public class EmployeeAllFromSSNQueryHandler : QueryHandler<EmployeeAllFromSSNQuery, List<Employee>>
    {
        private IDocumentStore _store;

        public EmployeeAllFromSSNQueryHandler(DocumentStoreCollection storeCollection)
        {
            _store = storeCollection.GetDocumentStoreConfigByModuleName(ModuleConfig.GetModuleConfigCurrent().Name).Store;
        }

        public override List<Employee> Handle(EmployeeAllFromSSNQuery query)
        {
            using (var session = _store.OpenSession())
            {
                var employees = session.Query<Employee>();
                if (query.WaitForNonStaleResults)
                {
                    employees = employees.Customize(x => x.WaitForNonStaleResults());
                }

                // In matches employees whose SSN equals any value in SSNs.
                return employees.Where(x => x.SSN.In(query.SSNs)).ToList();
            }
        }
    }
}
