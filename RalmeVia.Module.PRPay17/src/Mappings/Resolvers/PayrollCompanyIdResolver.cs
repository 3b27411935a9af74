/*
 * Fills a new payroll's company id by loading its employee from the RavenDB session and taking
 * that employee's CompanyId, or an empty string when no employee matches.
 */
using AutoMapper;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Models;
using Raven.Client;

namespace RalmeVia.Module.PRPay17.Mappings.Resolvers {

    public class PayrollCompanyIdResolver : ValueResolver<PayrollNewModel, string> {
        IDocumentSession _session;
        public PayrollCompanyIdResolver(IDocumentSession session) {
            _session = session;
        }
        protected override string ResolveCore(PayrollNewModel source) {
            var employee = _session.Load<Employee>(source.EmployeeId);
            return (employee != null) ? employee.CompanyId : string.Empty;
        }
    }
}
