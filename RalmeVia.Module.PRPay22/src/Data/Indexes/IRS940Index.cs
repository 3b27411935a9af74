/*
 * Defines a RavenDB map index over IRS940 documents, so queries can filter them by company, by
 * year and by whether a response is still pending.
 */
using System.Linq;
using RalmeVia.Module.PRPay22.Data.Entities;
using Raven.Client.Indexes;

namespace RalmeVia.Module.PRPay22.Data.Indexes
{
    public class IRS940Index : AbstractIndexCreationTask<IRS940>
    {
        public IRS940Index()
        {
            Map = irs940 => irs940.Select(p => new
            {
                p.CompanyId,
                p.Year,
                p.WaitingForResponse
            }
            );
        }
    }
}
