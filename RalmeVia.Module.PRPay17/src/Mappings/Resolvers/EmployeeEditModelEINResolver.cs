/*
 * Supplies an employee edit model's EIN by loading the company named by its CompanyId from the
 * RavenDB session and reading that company's EIN.
 */
using AutoMapper;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Models;
using Raven.Client;

namespace RalmeVia.Module.PRPay17.Mappings.Resolvers {

    public class EmployeeEditModelEINResolver : ValueResolver<EmployeeEditModel, string> {
        IDocumentSession _session;
        public EmployeeEditModelEINResolver(IDocumentSession session) {
            _session = session;
        }
        protected override string ResolveCore(EmployeeEditModel source) {
            // If no company has that id, the result is an empty string rather than null, so the
            // mapped EIN is never null.
            var company = _session.Load<Company>(source.CompanyId);
            return (company != null) ? company.EIN : string.Empty;
        }
    }
}
