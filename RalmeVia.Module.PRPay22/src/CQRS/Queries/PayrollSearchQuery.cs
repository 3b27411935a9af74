/*
 * Query message for one employee's payrolls in a company, with page, order and a date-range status
 * carried in PagingModel.
 */
using RalmeVia.Module.PRPay22.Models;
using RalmeVia.Module.PRPay22.Models.Paging;
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class PayrollSearchQuery : IQuery
    {
        public string EmployeeId { set; get; }
        public string CompanyId { set; get; }
        public PagingModel PagingModel { set; get; }
    }
}
