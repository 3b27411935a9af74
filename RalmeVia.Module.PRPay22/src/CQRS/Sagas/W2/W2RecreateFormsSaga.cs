/*
 * Rebuilds a stored W-2's data from the current company, employee and yearly payroll totals. The
 * company id is converted to its document key, the employee comes from the W-2's own data, and
 * PayrollYearSummationQuery supplies the summed payroll for the given year. When that query
 * returns null, the W-2 is left unchanged and null is returned. Otherwise the mapped data replaces
 * the old data and is saved, and the handler waits for the indexes before returning.
 */
using simplyCQRS;
using simplyCQRS.Saga;
using Raven.Client;

using RalmeVia.Data;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers.W2;


namespace RalmeVia.Module.PRPay22.CQRS.Sagas.W2
{
	public class W2RecreateFormsSaga:ISaga
	{
		public string CompanyId { get; set; }
		public string W2Id { get; set; }
		public int Year { get; set; }
	}

	public class W2RecreateFormsSagaHandler : SagaHandler<W2RecreateFormsSaga, Data.Entities.W2>
	{
		private readonly IDocumentSession _session;

		public W2RecreateFormsSagaHandler(IDocumentSession session)
		{
			_session = session;
		}

		public override Data.Entities.W2 Handle(W2RecreateFormsSaga saga)
		{
			// 1. Load Company, Employee, W2 and Payrolls data
			var company = _session.Load<Company>(_session.GetStringId<Company>(saga.CompanyId));
			var w2 = _session.Load<Data.Entities.W2>(saga.W2Id);
			var employee = _session.Load<Employee>(w2.Data.EmployeeId);

			var app = Bus.Query<Application>(new ApplicationQuery());
			var payroll = Bus.Query<Payroll>(new PayrollYearSummationQuery
			{
				CompanyId = company.Id,
				EmployeeId = employee.Id,
				Year = saga.Year
			});

			if(payroll == null)
			{
				return null;
			}

			// 2. Create the the updated W2
			w2.Data = PayrollToW2Mapper.Map(app,company, employee, payroll);

			// 3. Save it
			_session.Store(w2);
			_session.SaveChanges();

			// 4. Give breathing room to Raven
			Bus.Execute(new WaitForNonStaleIndexesSaga { DocumentStore = _session.Advanced.DocumentStore });


			return w2;
		}
	}
}
