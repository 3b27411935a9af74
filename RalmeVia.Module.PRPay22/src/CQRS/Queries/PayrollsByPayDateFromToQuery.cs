using System;
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    /// <summary>
    /// A company's payrolls paid from PayDateFrom through PayDateTo (both inclusive).
    /// </summary>
    public class PayrollsByPayDateFromToQuery : IQuery
    {
        public string CompanyId { set; get; }
        public DateTime PayDateFrom { set; get; }
        public DateTime PayDateTo { set; get; }
    }
}
