/*
 * Finds the precomputed yearly payroll totals for one company, employee and year in a map-reduce
 * index, waiting until the index holds every write made up to now. It then builds a Payroll from
 * that flat result, with its informational, taxable, non-taxable and deductions sections each
 * mapped separately.
 */
using System.Linq;

using AutoMapper;

using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Reducers;

using Raven.Client;

using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class PayrollYearSummationQueryHandler : QueryHandler<PayrollYearSummationQuery, Payroll>
    {
        private readonly IDocumentSession _session;

        public PayrollYearSummationQueryHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override Payroll Handle(PayrollYearSummationQuery query)
        {
            var result = _session.Query<PayrollYearSummationReducer.Result, PayrollYearSummationReducer>()
                .Customize(x =>
                {
                    // Waits until the index includes every write up to this moment, so a payroll
                    // saved just before the query is counted in the totals.
                    x.WaitForNonStaleResultsAsOfNow();
                })
                .FirstOrDefault(x => x.CompanyId == query.CompanyId && x.EmployeeId == query.EmployeeId && x.Year == query.Year);

            // When there is no reduce entry for that company, employee and year, the handler
            // returns null rather than an empty Payroll.
            if (result == null)
            {
                return null;
            }

            var employee = Mapper.Map<PayrollYearSummationReducer.Result, Payroll>(result); 
            // Each section is mapped from the same flat result and assigned after the top-level
            // map, replacing whatever that map put in these properties.
            employee.Informational = Mapper.Map<PayrollYearSummationReducer.Result, PayrollInformational>(result);
            employee.Taxable = Mapper.Map<PayrollYearSummationReducer.Result, PayrollTaxable>(result);
            employee.NonTaxable = Mapper.Map<PayrollYearSummationReducer.Result, PayrollNonTaxable>(result);
            employee.Deductions = Mapper.Map<PayrollYearSummationReducer.Result, PayrollDeductions>(result);

            return employee;
        }
    }
}
