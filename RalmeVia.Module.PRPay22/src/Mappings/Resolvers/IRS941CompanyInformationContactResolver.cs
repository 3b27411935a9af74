/*
 * Picks the company's IRS-authorized signer for mapping: the first contact with
 * IsIRSAuthorizedSigner set, or null when Contacts is null or no contact is flagged.
 */
using AutoMapper;
using RalmeVia.Module.PRPay22.Data.Entities;
using System.Linq;

namespace RalmeVia.Module.PRPay22.Mappings.Resolvers
{
    public class IRS941CompanyInformationContactResolver : ValueResolver<Company, CompanyContact>
    {
        protected override CompanyContact ResolveCore(Company source)
        {
            return source.Contacts != null
                ? source.Contacts.FirstOrDefault(x => x.IsIRSAuthorizedSigner)
                : null;
        }
    }
}
