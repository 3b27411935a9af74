/*
 * Picks the company's default contact for mapping: the first contact with IsDefaultContact set, or
 * null when Contacts is null or no contact is flagged.
 */
using AutoMapper;
using RalmeVia.Module.PRPay22.Data.Entities;
using System.Linq;

namespace RalmeVia.Module.PRPay22.Mappings.Resolvers
{
    public class ChauffeursCompanyInformationContactResolver : ValueResolver<Company, CompanyContact>
    {
        protected override CompanyContact ResolveCore(Company source)
        {
            return source.Contacts != null
                ? source.Contacts.FirstOrDefault(x => x.IsDefaultContact)
                : null;
        }
    }
}
