/*
 * Two resolvers supply Company values to the chauffeurs company map. The contact resolver returns
 * the first contact flagged as default, or null when Contacts is null or no contact is flagged.
 * The address resolver returns the company's PostalAddress as it is.
 */
using System.Linq;
using System.Linq.Expressions;
using AutoMapper;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Module.PRPay17.Models;

namespace RalmeVia.Module.PRPay17.Mappings.Resolvers
{
    public class ChauffeursCompanyInformationContactResolver : ValueResolver<Company, CompanyContact>
    {
        protected override CompanyContact ResolveCore(Company source)
        {
            if (source.Contacts != null)
            {
                return source.Contacts.FirstOrDefault(x => x.IsDefaultContact);
            }
            return null;
        }
    }

    public class CompanyInformationPostalAddressResolver : ValueResolver<Company, Address>
    {
        protected override Address ResolveCore(Company source)
        {
            return source.PostalAddress;
        }
    }
}
