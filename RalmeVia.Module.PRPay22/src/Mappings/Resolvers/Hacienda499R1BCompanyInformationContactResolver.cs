/*
 * Supplies the company's default contact for the 499R-1B mapping.
 */
using AutoMapper;
using RalmeVia.Module.PRPay22.Data.Entities;
using System.Linq;

namespace RalmeVia.Module.PRPay22.Mappings.Resolvers
{
    public class Hacienda499R1BCompanyInformationContactResolver : ValueResolver<Company, CompanyContact>
    {
        protected override CompanyContact ResolveCore(Company source)
        {
            // The first contact flagged as default wins if several are; with none flagged the
            // result is null, unlike the unemployment resolver, which substitutes an empty
            // contact.
            return source.Contacts.FirstOrDefault(x => x.IsDefaultContact);
        }
    }
}
