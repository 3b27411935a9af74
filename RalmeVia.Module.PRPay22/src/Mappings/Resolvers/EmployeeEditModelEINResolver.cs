/*
 * Looks up the employer EIN for an edit model by loading its Company through the Raven session
 * passed to the constructor.
 */
using AutoMapper;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Models.Employee;
using Raven.Client;

namespace RalmeVia.Module.PRPay22.Mappings.Resolvers
{
    public class EmployeeEditModelEINResolver : ValueResolver<EmployeeEditModel, string>
    {
        private readonly IDocumentSession _session;

        public EmployeeEditModelEINResolver(IDocumentSession session)
        {
            _session = session;
        }

        protected override string ResolveCore(EmployeeEditModel source)
        {
            // Load gives null when no document has that id, so an unknown company yields an empty
            // string.
            var company = _session.Load<Company>(source.CompanyId);
            return company != null ? company.EIN : string.Empty;
        }
    }
}
