/*
 * Defines a RavenDB map-reduce index that collapses Informative4807D documents into one summary
 * row per company, contractor and payment. The map emits an entry per numbered document, and the
 * reduce keeps each key's newest entry.
 */
using System.Linq;

using Raven.Client.Indexes;

using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;

namespace RalmeVia.Module.PRPay22.Data.Reducers {

    public class Informative4805Summary4807DReducer : AbstractIndexCreationTask<Informative4807D, Informative4805For4807SummaryQueryResult> {

        public Informative4805Summary4807DReducer() {

            // Documents with a SerialNumber of zero or less are left out; both totals are emitted
            // as zero so the map output has the same fields the reduce returns.
            Map = list => from inf in list
                          where inf.SerialNumber > 0
                          select new {
                              inf.CompanyId,
                              inf.ContractorId,
                              inf.PaymentId,
                              inf.DocumentType,
                              inf.CreatedOn,
                              TotalWithheld = 0,
                              TotalPaid = 0
                          };

            Reduce = results => from r in results
                                orderby r.CreatedOn
                                group r by new { r.CompanyId, r.ContractorId, r.PaymentId } into g
                                let latest = g.OrderByDescending(x => x.CreatedOn).First()
                                select new {
                                    g.Key.CompanyId,
                                    g.Key.ContractorId,
                                    g.Key.PaymentId,
                                    latest.DocumentType,
                                    latest.CreatedOn,
                                    TotalWithheld = 0,
                                    latest.TotalPaid
                                };

        }

    }

} //ns
