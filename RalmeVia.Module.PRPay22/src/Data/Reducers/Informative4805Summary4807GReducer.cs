/*
 * Builds a RavenDB map-reduce index holding one summary row per company, contractor and payment,
 * taken from the most recently created Informative4807G document in that group. The map step
 * projects each document into the result shape, and the reduce step collapses rows that share
 * those three keys.
 */
using System.Linq;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using Raven.Client.Indexes;

namespace RalmeVia.Module.PRPay22.Data.Reducers
{
    public class Informative4805Summary4807GReducer :
        AbstractIndexCreationTask
        <Informative4807G, Informative4805For4807SummaryQueryResult>
    {
        public Informative4805Summary4807GReducer()
        {
            base.Map = list => list
                .Where(inf => inf.SerialNumber > 0)
                .Select(inf => new
                {
                    CompanyId = inf.CompanyId,
                    ContractorId = inf.ContractorId,
                    PaymentId = inf.PaymentId,
                    DocumentType = inf.DocumentType,
                    CreatedOn = inf.CreatedOn,
                    TotalPaid = !string.IsNullOrWhiteSpace(inf.EFileConfirmationNumber) && !string.IsNullOrWhiteSpace(inf.AmendedBy)
                        ? 0m
                        : inf.Data.AmountPaid.Line4 +
                          inf.Data.AmountPaid.Line5 +
                          inf.Data.AmountPaid.Line6
                });

            // Reduce can run again on its own output, so it emits the same fields as the map.
            base.Reduce = results => from g in results
                                         .OrderBy(r => r.CreatedOn)
                                         .GroupBy(r => new { r.CompanyId, r.ContractorId, r.PaymentId })
                                     let latest = g.OrderByDescending(x => x.CreatedOn).First()
                                     select new
                                     {
                                         CompanyId = g.Key.CompanyId,
                                         ContractorId = g.Key.ContractorId,
                                         PaymentId = g.Key.PaymentId,
                                         DocumentType = latest.DocumentType,
                                         CreatedOn = latest.CreatedOn,
                                         TotalPaid = latest.TotalPaid
                                     };
        }
    }
}
