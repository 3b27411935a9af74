/*
 * Holds the payrolls streamed for a company.
 */
using RalmeVia.Module.PRPay22.Data.Entities;
using System.Collections.Generic;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class PayrollsByCompanyIdQueryResult
    {
        public List<Payroll> Payrolls { set; get; }
        /// <summary>
        /// Starts with an empty list, so Payrolls is not null unless reassigned.
        /// </summary>
        public PayrollsByCompanyIdQueryResult() { Payrolls = new List<Payroll>(); }
    }
}
