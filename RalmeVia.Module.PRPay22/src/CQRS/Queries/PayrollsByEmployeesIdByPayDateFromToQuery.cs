/*
 * Query message for a company's payrolls paid up to PayDateTo, with an optional lower date and
 * employee list.
 */
using simplyCQRS.Query;
using System;
using System.Collections.Generic;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class PayrollsByEmployeesIdByPayDateFromToQuery : IQuery
    {
        public int Year { set; get; }
        public string CompanyId { set; get; }
        /// <summary>
        /// Must not be null, since the handler reads Count. An empty list means all employees.
        /// </summary>
        public List<string> EmployeesId { set; get; }

        public DateTime? PayDateFrom { set; get; }
        public DateTime PayDateTo { set; get; }
    }
}
