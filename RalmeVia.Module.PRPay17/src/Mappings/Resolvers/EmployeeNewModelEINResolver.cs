/*
 * Looks up the company named by a new-employee model's CompanyId in the RavenDB session and
 * returns its EIN.
 */
using AutoMapper;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Models;
using Raven.Client;

namespace RalmeVia.Module.PRPay17.Mappings.Resolvers {

    public class EmployeeNewModelEINResolver : ValueResolver<EmployeeNewModel, string> {
        IDocumentSession _session;
        public EmployeeNewModelEINResolver(IDocumentSession session) {
            _session = session;
        }
        protected override string ResolveCore(EmployeeNewModel source) {
            var company = _session.Load<Company>(source.CompanyId);
            // A missing company gives an empty string instead of null.
            return (company != null) ? company.EIN : string.Empty;
        }
    }
}
