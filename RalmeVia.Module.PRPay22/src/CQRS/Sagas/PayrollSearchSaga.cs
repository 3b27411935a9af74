/*
 * Carries the inputs for a paginated payroll search: employee and company filters, the paging
 * model, and a flag that skips saving paging preferences.
 */
using simplyCQRS.Saga;

using RalmeVia.Module.PRPay22.Models.Paging;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.CQRS.Queries;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas
{
	public class PayrollSearchSaga : ISaga
	{
		public string EmployeeId { get; set; }
		public string CompanyId { get; set; }
		public PagingModel PagingModel { get; set; }
		public bool BypassSavingParameters { get; set; }
	}
}
