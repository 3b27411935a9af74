/*
 * Returns the company's first contact marked IsIRSAuthorizedSigner, or null when none is marked or
 * the Contacts list is null.
 */
using AutoMapper;
using RalmeVia.Module.PRPay17.Data.Entities;
using System.Linq;

namespace RalmeVia.Module.PRPay17.Mappings.Resolvers {
    public class IRS941CompanyInformationContactResolver : ValueResolver<Company, CompanyContact> {

        protected override CompanyContact ResolveCore(Company source) {
            if (source.Contacts != null) {
                // When several contacts carry the flag, list order decides which one is used.
                var item = source.Contacts.FirstOrDefault(x => x.IsIRSAuthorizedSigner);
                return item;
            } else {
                return null;
            }

        }
    }
}
