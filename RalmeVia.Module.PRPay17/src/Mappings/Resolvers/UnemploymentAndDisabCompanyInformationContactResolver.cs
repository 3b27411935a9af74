/*
 * Returns the company's first contact flagged IsDefaultContact, or a new empty CompanyContact when
 * none is flagged; a null Contacts list throws.
 */
using AutoMapper;
using RalmeVia.Module.PRPay17.Data.Entities;
using System.Linq;

namespace RalmeVia.Module.PRPay17.Mappings.Resolvers {
    public class UnemploymentAndDisabCompanyInformationContactResolver : ValueResolver<Company, CompanyContact> {

        protected override CompanyContact ResolveCore(Company source) {
            var item = source.Contacts.FirstOrDefault(x => x.IsDefaultContact);
            return (item != null) ? item : new CompanyContact();
        }
    }
}
