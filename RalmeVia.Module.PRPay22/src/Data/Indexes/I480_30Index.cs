/*
 * A RavenDB map index over I480_30 payment-type documents.
 */
using Raven.Client.Indexes;
using System.Linq;
using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;

namespace RalmeVia.Module.PRPay22.Data.Indexes {
    public class I480_30Index : AbstractIndexCreationTask<I480_30> {

        public I480_30Index() {
            // Each document yields one entry holding its id, company id and creation time, letting
            // queries filter by company or order by creation time.
            Map = i48030s => from i in i48030s
                             select new {
                                 Id = i.Id,
                                 CompanyId = i.CompanyId,
                                 CreatedOn = i.CreatedOn
                             };
        }

    }

}
