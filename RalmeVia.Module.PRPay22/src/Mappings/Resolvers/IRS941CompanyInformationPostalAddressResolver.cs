/*
 * Returns the company's postal address as the source for an AutoMapper member; a null address is
 * passed on as null.
 */
using AutoMapper;
using RalmeVia.Module.PRPay22.Data.Entities;

namespace RalmeVia.Module.PRPay22.Mappings.Resolvers
{
    public class IRS941CompanyInformationPostalAddressResolver : ValueResolver<Company, Address>
    {
        protected override Address ResolveCore(Company source)
        {
            return source.PostalAddress;
        }
    }
}
