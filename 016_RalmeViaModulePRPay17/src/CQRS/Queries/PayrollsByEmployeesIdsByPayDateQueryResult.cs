using RalmeVia.Module.PRPay17.Data.Entities;
using System.Collections.Generic;

namespace RalmeVia.Module.PRPay17.CQRS.Queries
{
    /// <summary>
    /// Payrolls starts as an empty list so the property is never null.
    /// </summary>
    public class PayrollsByEmployeesIdsByPayDateQueryResult
    {
        public List<Payroll> Payrolls { set; get; }
        public PayrollsByEmployeesIdsByPayDateQueryResult() { Payrolls = new List<Payroll>(); }
    }
}
