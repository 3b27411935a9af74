/*
 * Loads the employee named by a new payroll's EmployeeId from the RavenDB session and supplies
 * that employee's CompanyId for the mapping.
 */
using AutoMapper;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Models.Payroll;
using Raven.Client;

namespace RalmeVia.Module.PRPay22.Mappings.Resolvers
{
    public class PayrollCompanyIdResolver : ValueResolver<PayrollNewModel, string>
    {
        /// <summary>
        /// Supplied by whoever constructs the resolver and used for the lookup on every resolve.
        /// </summary>
        private readonly IDocumentSession _session;
        public PayrollCompanyIdResolver(IDocumentSession session)
        {
            _session = session;
        }

        protected override string ResolveCore(PayrollNewModel source)
        {
            var employee = _session.Load<Employee>(source.EmployeeId);
            if (employee != null)
            {
                return employee.CompanyId;
            }

            // An id with no stored employee gives an empty string rather than null.
            return string.Empty;
        }
    }
}
