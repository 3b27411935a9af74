/*
 * Carries the inputs for a W-2c search: employee and company filters, a W-2 paging model, and a
 * flag that skips saving paging preferences.
 */
using simplyCQRS.Saga;

using RalmeVia.Module.PRPay22.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Models.W2;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas.W2
{
	public class W2CSearchSaga:ISaga
	{
		public string EmployeeId { get; set; }
		public string CompanyId { get; set; }
		public W2PagingModel PagingModel { get; set; }
		public bool BypassSavingParameters { get; set; }
	}
}
