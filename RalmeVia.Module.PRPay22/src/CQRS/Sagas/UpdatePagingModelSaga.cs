/*
 * Normalizes a paging model for one list entity and stores the choices as application preferences.
 * It reads the Application settings, fills page, page size and status where they are zero, and
 * defaults the order key where it is empty. It then copies page size and status back into the
 * settings and sends them with ApplicationUpdateCommand. The same PagingModel instance is changed
 * and returned, so callers see the changes whether or not they use the return value.
 */
using simplyCQRS.Saga;

using simplyCQRS;
using RalmeVia.Module.PRPay22.CQRS.Commands;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Models.Paging;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas
{
	public class UpdatePagingModelSaga : ISaga
	{
		public PagingModel PagingModel { get; set; }
		public PagingEntity Entity { get; set; }
	}

	public class UpdatePagingModelSagaHandler : SagaHandler<UpdatePagingModelSaga, PagingModel>
	{
		public override PagingModel Handle(UpdatePagingModelSaga query)
		{
			// Step 1: Fetch running settings
			var app = Bus.Query<Application>(new ApplicationQuery());

			// Step 2: Update the pagination parameters
			if (query.PagingModel.currentPage == 0) query.PagingModel.currentPage = 1;
			// Example: a pageSize of 0 with a stored PageSize of 0 gives 4, and 4 is then saved,
			// so the next request falls back to 4 from settings.
			if (query.PagingModel.pageSize == 0) query.PagingModel.pageSize = app.PageSize == 0 ? 4 : app.PageSize;
			// A zero status takes the entity's saved value, or 9 for payrolls and payments and 3
			// for the rest when nothing is saved; an entity outside these cases keeps 0.
			if (query.PagingModel.status == 0)
			{
				switch (query.Entity)
				{
					case PagingEntity.Company:
						query.PagingModel.status = app.CompaniesToShow == 0 ? 3 : app.CompaniesToShow;
						break;
					case PagingEntity.Employee:
						query.PagingModel.status = app.EmployeesToShow == 0 ? 3 : app.EmployeesToShow;
						break;
					case PagingEntity.Payroll:
						query.PagingModel.status = app.PayrollsToShow == 0 ? 9 : app.PayrollsToShow;
						break;
					case PagingEntity.Contractor:
						query.PagingModel.status = app.ContractorsToShow == 0 ? 3 : app.ContractorsToShow;
						break;
					case PagingEntity.Payment:
						query.PagingModel.status = app.PaymentsToShow == 0 ? 9 : app.PaymentsToShow;
						break;
					case PagingEntity.Preparer:
						query.PagingModel.status = app.PreparersToShow == 0 ? 3 : app.PreparersToShow;
						break;
				}
			}

			// update preferences later to be saved depending on the ordering key
			app.PageSize = query.PagingModel.pageSize;
			// The order key is defaulted only when empty, and the status is saved per entity, so a
			// later request with zero status reuses it.
			switch (query.Entity)
			{
				case PagingEntity.Company:
					if (string.IsNullOrEmpty(query.PagingModel.orderBy))
						query.PagingModel.orderBy = "Name";
					app.CompaniesToShow = query.PagingModel.status;
					break;
				case PagingEntity.Employee:
					if (string.IsNullOrEmpty(query.PagingModel.orderBy))
						query.PagingModel.orderBy = "SSN";
					app.EmployeesToShow = query.PagingModel.status;
					break;
				case PagingEntity.Payroll:
					if (string.IsNullOrEmpty(query.PagingModel.orderBy))
						query.PagingModel.orderBy = "PayDate";
					app.PayrollsToShow = query.PagingModel.status;
					break;
				case PagingEntity.Contractor:
					if (string.IsNullOrEmpty(query.PagingModel.orderBy))
						query.PagingModel.orderBy = "SSN";
					app.ContractorsToShow = query.PagingModel.status;
					break;
				case PagingEntity.Payment:
					if (string.IsNullOrEmpty(query.PagingModel.orderBy))
						query.PagingModel.orderBy = "PayDate";
					app.PaymentsToShow = query.PagingModel.status;
					break;
				case PagingEntity.Preparer:
					if (string.IsNullOrEmpty(query.PagingModel.orderBy))
						query.PagingModel.orderBy = "SSN";
					app.PreparersToShow = query.PagingModel.status;
					break;
			}

			// Step 3: Save the parameters
			Bus.Send(new ApplicationUpdateCommand { Application = app });

			return query.PagingModel;
		}
	}
}
