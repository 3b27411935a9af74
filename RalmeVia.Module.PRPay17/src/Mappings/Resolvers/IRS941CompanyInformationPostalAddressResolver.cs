/*
 * Passes the company's PostalAddress object straight to AutoMapper, so the result is null when it
 * is unset.
 */
using AutoMapper;
using RalmeVia.Module.PRPay17.Data.Entities;

namespace RalmeVia.Module.PRPay17.Mappings.Resolvers {
    public class IRS941CompanyInformationPostalAddressResolver : ValueResolver<Company, Address> {

        protected override Address ResolveCore(Company source) {
            return source.PostalAddress;
        }
    }
}
