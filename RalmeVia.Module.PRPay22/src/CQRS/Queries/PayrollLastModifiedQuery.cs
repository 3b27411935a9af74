/*
 * Finds the most recently modified payroll of a company. The company id is expanded to its string
 * form and Payroll_Search is queried for that company. PayrollLastModifiedTransformer shapes the
 * results, and ordering by LastModified descending with FirstOrDefault returns the newest one, or
 * null when the company has none.
 */
using System.Data;
using System.Linq;
using Raven.Abstractions.Data;
using simplyCQRS;
using simplyCQRS.Query;
using simplyCQRS.Command;
using RalmeVia.Module.PRPay22.Data.Indexes;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Transformers;
using RalmeVia.Module.PRPay22.Data.Entities;
using Raven.Client;
using Raven.Client.Linq;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class PayrollLastModifiedQuery : IQuery
    {
        public string CompanyId { get; set; }
    }

    public class PayrollLastModifiedQueryHandler: QueryHandler<PayrollLastModifiedQuery, Payroll_Search.Result>
    {
        public IDocumentSession _session { get; set; }

        public PayrollLastModifiedQueryHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override Payroll_Search.Result Handle(PayrollLastModifiedQuery query)
        {
            // The id goes straight to GetStringId<Company>, without the numeric check that the
            // payment queries use.
            var companyId = _session.GetStringId<Company>(query.CompanyId);
            
            return _session.Query<Payroll_Search.Result, Payroll_Search>()
                .Customize(c => c.WaitForNonStaleResultsAsOfNow())
                .TransformWith<PayrollLastModifiedTransformer, Payroll_Search.Result>()
                .Where(c => c.CompanyId == companyId)
                .OrderByDescending(x => x.LastModified)
                .FirstOrDefault();
        }
    }
}
