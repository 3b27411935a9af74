/*
 * Builds a RavenDB map-reduce index over Informative4807A documents that yields one row per
 * company, contractor and payment. The map emits a row shaped like the query result, and the
 * reduce collapses rows sharing those three keys into the newest one. Both must produce the same
 * fields, because Raven may feed reduce output back into reduce.
 */
using System.Linq;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using Raven.Client.Indexes;

namespace RalmeVia.Module.PRPay22.Data.Reducers
{
    /// <summary>
    /// 4805 Summary4807A Index
    /// </summary>
    public class Informative4805Summary4807AReducer
        : AbstractIndexCreationTask<Informative4807A, Informative4805For4807SummaryQueryResult>
    {
        public Informative4805Summary4807AReducer()
        {
            // Documents with a SerialNumber of zero or less are left out of the index entirely.
            Map = informatives => from inf in informatives
                                  where inf.SerialNumber > 0
                                  select new
                                  {
                                      inf.CompanyId,
                                      inf.ContractorId,
                                      inf.PaymentId,
                                      inf.DocumentType,
                                      inf.CreatedOn,

                                      // ReSharper disable once RedundantAnonymousTypePropertyName
                                      TotalWithheld = 0, // empty value placeholder
                                      TotalPaid = 0      // empty value placeholder
                                  };


            // For a key with rows created on two dates, the later row's DocumentType and CreatedOn
            // win. The totals stay 0, since every mapped row carries 0.
            Reduce = results => from r in results.OrderBy(x => x.CreatedOn)
                                group r by new { r.CompanyId, r.ContractorId, r.PaymentId } into g
                                let latest = g.OrderByDescending(x => x.CreatedOn).First()
                                select new
                                {
                                    // Key fields come from the group rather than the latest row.
                                    g.Key.CompanyId,
                                    g.Key.ContractorId,
                                    g.Key.PaymentId,
                                    latest.DocumentType,
                                    latest.CreatedOn,
                                    latest.TotalWithheld,
                                    latest.TotalPaid
                                };
        }
    }
}
