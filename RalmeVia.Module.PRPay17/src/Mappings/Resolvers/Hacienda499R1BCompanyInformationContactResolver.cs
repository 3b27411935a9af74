/*
 * Picks the first contact flagged IsDefaultContact. It yields null when no contact is flagged and
 * throws if Contacts is null.
 */
using AutoMapper;
using RalmeVia.Module.PRPay17.Data.Entities;
using System.Linq;

namespace RalmeVia.Module.PRPay17.Mappings.Resolvers {
    public class Hacienda499R1BCompanyInformationContactResolver : ValueResolver<Company, CompanyContact> {

        protected override CompanyContact ResolveCore(Company source) {
            var item = source.Contacts.FirstOrDefault(x => x.IsDefaultContact);
            return item;
        }
    }
}
