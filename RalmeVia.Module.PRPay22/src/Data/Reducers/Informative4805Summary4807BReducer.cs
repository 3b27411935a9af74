/*
 * Defines a RavenDB map-reduce index over Informative4807B documents. The map step turns each
 * document with a positive serial number into a row of totals. The reduce step groups rows by
 * company, contractor and payment and keeps only the newest one. Deleted documents still produce
 * rows, with zero totals.
 */
using System.Linq;
using Raven.Client.Indexes;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;

namespace RalmeVia.Module.PRPay22.Data.Reducers
{
    /// <summary>
    /// Map-Reduce index over Informative4807B documents that keeps the latest
    /// withheld and paid totals per company, contractor and payment.
    /// </summary>
    public class Informative4805Summary4807BReducer : 
    AbstractIndexCreationTask<Informative4807B, Informative4805For4807SummaryQueryResult>
    {
        public Informative4805Summary4807BReducer()
        {
            // Deleted documents are mapped rather than filtered out, so a later deletion overrides
            // the amounts of an earlier filing. A null Distributions block counts as 0 paid.
            Map = list => 
                from inf in list
                where inf.SerialNumber > 0
                select new
                {
                    CompanyId = inf.CompanyId,
                    ContractorId = inf.ContractorId,
                    PaymentId = inf.PaymentId,
                    DocumentType = inf.DocumentType,
                    CreatedOn = inf.CreatedOn,
                    // 480.7B Interest (Withheld) + Distributions (Withheld)
                    TotalWithheld = inf.DocumentType == DocumentType.Deleted
                                  ? 0m
                                  : inf.Data.Amount.TaxWithheldInterest + inf.Data.Amount.TaxWithheldDistributions,
                    // 480.7B Distributions (Total)
                    TotalPaid = inf.DocumentType == DocumentType.Deleted
                              ? 0m
                              : (inf.Data.Distributions == null ? 0m : inf.Data.Distributions.Total)
                };

            // The reduce output has the same shape as the map output, because RavenDB may feed
            // reduced rows back into Reduce. Picking the newest CreatedOn gives the same answer on
            // re-reduce. For example, a row of 100 withheld at t1 and a Deleted row at t2 reduce
            // to Deleted with 0 withheld.
            Reduce = results => from r in results
                                orderby r.CreatedOn
                                group r by new
                                {
                                    r.CompanyId,
                                    r.ContractorId,
                                    r.PaymentId
                                } into g
                                let latest = g.OrderByDescending(x => x.CreatedOn).First()
                                select new
                                {
                                    // DocumentType and CreatedOn come from the newest row, so
                                    // queries can tell a deleted latest state from a real zero
                                    // total.
                                    CompanyId = g.Key.CompanyId,
                                    ContractorId = g.Key.ContractorId,
                                    PaymentId = g.Key.PaymentId,
                                    DocumentType = latest.DocumentType,
                                    CreatedOn = latest.CreatedOn,
                                    TotalWithheld = latest.TotalWithheld,
                                    TotalPaid = latest.TotalPaid
                                };
        }
    }
}
