/*
 * Defines a RavenDB map index over IRS943 documents, indexing CompanyId and Year so that queries
 * can look forms up by company and year.
 */
using System.Linq;
using RalmeVia.Module.PRPay22.Data.Entities;
using Raven.Client.Indexes;

namespace RalmeVia.Module.PRPay22.Data.Indexes
{
    public class IRS943Index : AbstractIndexCreationTask<IRS943>
    {
        public IRS943Index()
        {
            Map = irs943 => irs943.Select(p => new
            {
                p.CompanyId,
                p.Year,
            }
            );
        }
    }
}
