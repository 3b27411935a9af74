/*
 * Defines a RavenDB map index over IRS944 documents, indexing CompanyId and Year so that queries
 * can filter forms by company and year.
 */
using System.Linq;
using RalmeVia.Module.PRPay22.Data.Entities;
using Raven.Client.Indexes;

namespace RalmeVia.Module.PRPay22.Data.Indexes
{
    public class IRS944Index : AbstractIndexCreationTask<IRS944>
    {
        public IRS944Index()
        {
            Map = irs944 => irs944.Select(p => new
            {
                p.CompanyId, p.Year,
            });
        }
    }
}
