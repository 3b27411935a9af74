/*
 * Declares the inputs of a W2C search: the employee and company to match, and the paging settings
 * in W2PagingModel.
 */
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Models.W2;
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class W2CSearchQuery : IQuery
    {
        public string EmployeeId { get; set; }

        public string CompanyId { get; set; }

        public W2PagingModel PagingModel { get; set; }
    }
}
