/*
 * Holds one page of payrolls together with the total match count used for paging.
 */
using RalmeVia.Module.PRPay22.Data.Entities;
using System.Collections.Generic;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class PayrollSearchQueryResult
    {
        public IList<Payroll> Payrolls { get; set; }
        public int Total { set; get; }
    }
}
