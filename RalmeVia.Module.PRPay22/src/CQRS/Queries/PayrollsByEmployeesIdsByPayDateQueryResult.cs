/*
 * Holds the payrolls streamed for the listed employees.
 */
using RalmeVia.Module.PRPay22.Data.Entities;
using System.Collections.Generic;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class PayrollsByEmployeesIdsByPayDateQueryResult
    {
        public List<Payroll> Payrolls { set; get; }
        /// <summary>
        /// Starts with an empty list, so Payrolls is not null unless reassigned.
        /// </summary>
        public PayrollsByEmployeesIdsByPayDateQueryResult() { Payrolls = new List<Payroll>(); }
    }
}
