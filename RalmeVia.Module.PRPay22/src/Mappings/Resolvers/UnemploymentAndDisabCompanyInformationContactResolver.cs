/*
 * Supplies the company's default contact for the unemployment and disability mapping.
 */
using AutoMapper;
using RalmeVia.Module.PRPay22.Data.Entities;
using System.Linq;

namespace RalmeVia.Module.PRPay22.Mappings.Resolvers
{
    public class UnemploymentAndDisabCompanyInformationContactResolver : ValueResolver<Company, CompanyContact>
    {
        protected override CompanyContact ResolveCore(Company source)
        {
            // When no contact is flagged as default, an empty CompanyContact is returned instead,
            // so this resolver does not hand null to the mapping.
            return source.Contacts.FirstOrDefault(x => x.IsDefaultContact) ?? new CompanyContact();
        }
    }
}
