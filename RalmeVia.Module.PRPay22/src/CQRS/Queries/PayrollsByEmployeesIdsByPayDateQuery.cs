/*
 * Query message for a company's payrolls up to PayDateTo, with an optional start date and employee
 * list.
 */
using simplyCQRS.Query;
using System;
using System.Collections.Generic;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class PayrollsByEmployeesIdsByPayDateQuery : IQuery
    {
        public string CompanyId { set; get; }
        /// <summary>
        /// Must not be null; an empty list means all employees.
        /// </summary>
        public List<string> EmployeesIds { set; get; }

        public DateTime? PayDateFrom { set; get; }
        public DateTime PayDateTo { set; get; }
    }
}
