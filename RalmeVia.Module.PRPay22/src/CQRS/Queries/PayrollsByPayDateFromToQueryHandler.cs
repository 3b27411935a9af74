/*
 * Collects the payrolls of one company within a pay-date window. The handler takes the current
 * module's document store once, at construction, and opens its own session for each call. It
 * queries the Payroll_Search index, projects the matches as Payroll and streams them into the
 * result list.
 */
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Config;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Indexes;
using Raven.Client;
using Raven.Client.Linq;
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    /// <summary>
    /// Streams the company's payrolls in the pay-date window from the current module's store.
    /// </summary>
    public class PayrollsByPayDateFromToQueryHandler : QueryHandler<PayrollsByPayDateFromToQuery, PayrollsByPayDateFromToQueryResult>
    {
        private readonly IDocumentStore _store;

        public PayrollsByPayDateFromToQueryHandler(DocumentStoreCollection storeCollection)
        {
            // The store is resolved by the current module's name, so the handler reads that
            // module's database.
            _store = storeCollection.GetDocumentStoreConfigByModuleName(ModuleConfig.GetModuleConfigCurrent().Name).Store;
        }

        public override PayrollsByPayDateFromToQueryResult Handle(PayrollsByPayDateFromToQuery query)
        {
            var result = new PayrollsByPayDateFromToQueryResult();
            using (var session = _store.OpenSession())
            {
                var companyId = session.GetStringId<Company>(query.CompanyId);
                // WaitForNonStaleResultsAsOfNow makes the index include payrolls saved just before
                // the call.
                var q = session.Query<Payroll_Search.Result, Payroll_Search>()
                    .Customize(c => c.WaitForNonStaleResultsAsOfNow())
                    .Where(p => p.CompanyId == companyId && p.PayDate >= query.PayDateFrom && p.PayDate <= query.PayDateTo)
                    .As<Payroll>();

                // Streaming reads every match, not just one page, and the enumerator is disposed
                // before the session closes.
                using (var enumerator = session.Advanced.Stream(q))
                {
                    while (enumerator.MoveNext())
                        result.Payrolls.Add(enumerator.Current.Document);
                }
            }
            return result;
        }
    }
}
