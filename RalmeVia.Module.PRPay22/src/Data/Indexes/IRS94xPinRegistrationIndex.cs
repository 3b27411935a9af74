/*
 * Defines a RavenDB map index over IRS94xPinRegistration documents, indexing CompanyId,
 * WaitingForResponse and CreatedOn so that queries can find a company's pending registrations and
 * order them by creation time.
 */
using System.Linq;
using RalmeVia.Module.PRPay22.Data.Entities;
using Raven.Client.Indexes;

namespace RalmeVia.Module.PRPay22.Data.Indexes
{
    public class IRS94xPinRegistrationIndex : AbstractIndexCreationTask<IRS94xPinRegistration>
    {
        public IRS94xPinRegistrationIndex()
        {
            Map = all => all.Select(p => new
            {
                p.CompanyId,
                p.WaitingForResponse,
                p.CreatedOn
            }
            );
        }
    }
}
