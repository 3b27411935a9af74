/*
 * Loads a single Payroll document by its id. A null Id returns null without touching the session,
 * and an id with no stored document also gives null from Load.
 */
using simplyCQRS;
using simplyCQRS.Query;
using simplyCQRS.Command;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using Raven.Client;
namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class PayrollQuery: IQuery
    {
        public string Id { get; set; }
    }

    public class PayrollQueryHandler: QueryHandler<PayrollQuery, Payroll>
    {
        readonly IDocumentSession _session;

        public PayrollQueryHandler(IDocumentSession session)
        {
            _session = session;
        }
        public override Payroll Handle(PayrollQuery query)
        {
            if (query.Id != null)
            {
                return _session.Load<Payroll>(query.Id);
            }
            return null;
        }
    }
}
