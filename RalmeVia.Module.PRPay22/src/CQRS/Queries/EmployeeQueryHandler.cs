/*
 * Loads one employee by id through the injected session. Load returns null when no document has
 * that id, and the loaded entity is tracked by that session.
 */
using RalmeVia.Module.PRPay22.Data.Entities;
using simplyCQRS.Query;
using Raven.Client;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class EmployeeQueryHandler : QueryHandler<EmployeeQuery, Employee>
    {
        private IDocumentSession _session;

        public EmployeeQueryHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override Employee Handle(EmployeeQuery query)
        {
            return _session.Load<Employee>(query.EmployeeId);
        }
    }
}
