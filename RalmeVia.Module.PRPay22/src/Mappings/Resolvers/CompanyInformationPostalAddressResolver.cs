/*
 * Maps a Company to its address by returning its PostalAddress property as is, so a company
 * without one maps to null.
 */
using AutoMapper;
using RalmeVia.Module.PRPay22.Data.Entities;

namespace RalmeVia.Module.PRPay22.Mappings.Resolvers
{
    public class CompanyInformationPostalAddressResolver : ValueResolver<Company, Address>
    {
        protected override Address ResolveCore(Company source)
        {
            return source.PostalAddress;
        }
    }
}
