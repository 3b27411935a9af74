/*
 * Rebuilds a stored W2's data from the employee's payroll summation for a given year. The handler
 * loads the company, the W2 and the W2's employee from the session. It fetches the application and
 * the year summation, maps them into new W2 data, then saves and waits for indexes.
 */
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Infrastructure.Helpers.W2;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    public class W2RecreateFormsSaga : ISaga
    {
        public string CompanyId { get; set; }

        public string W2Id { get; set; }

        public int Year { get; set; }
    }

    public class W2RecreateFormsSagaHandler : SagaHandler<W2RecreateFormsSaga, W2>
    {
        private readonly IDocumentSession _session;

        public W2RecreateFormsSagaHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override W2 Handle(W2RecreateFormsSaga saga)
        {
            // The saga's company id goes through GetStringId before Load, while the W2 id is
            // loaded as given.
            var company = _session.Load<Company>(_session.GetStringId<Company>(saga.CompanyId));
            var w2 = _session.Load<W2>(saga.W2Id);
            // The employee comes from the W2's existing data, so the W2 must already exist.
            var employee = _session.Load<Employee>(w2.Data.EmployeeId);

            var application = Bus.Query<Application>(new ApplicationQuery());

            var summation = Bus.Query<Payroll>(new PayrollYearSummationQuery
                {
                    CompanyId = company.Id,
                    EmployeeId = employee.Id,
                    Year = saga.Year
                });

            // Without a summation the handler returns null and leaves the W2 unmodified and
            // unsaved.
            if (summation == null)
            {
                return null;
            }

            w2.Data = PayrollToW2Mapper.Map(application, company, employee, summation);

            _session.Store(w2);
            _session.SaveChanges();

            // The wait runs after SaveChanges, so it covers the rewritten form.
            Bus.Execute(new WaitForNonStaleIndexesSaga { DocumentStore = _session.Advanced.DocumentStore });

            return w2;
        }
    }
}
