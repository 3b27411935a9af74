/*
 * Payrolls found by the pay-date query, in a list that starts empty, so no matches give an empty
 * list.
 */
using System.Collections.Generic;
using RalmeVia.Module.PRPay22.Data.Entities;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class PayrollsByPayDateFromToQueryResult
    {
        public List<Payroll> Payrolls { set; get; }
        public PayrollsByPayDateFromToQueryResult() { Payrolls = new List<Payroll>(); }
    }
}
