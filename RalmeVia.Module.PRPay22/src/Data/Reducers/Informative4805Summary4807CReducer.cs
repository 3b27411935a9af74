/*
 * Defines a RavenDB map/reduce index over Informative4807C documents. For each company, contractor
 * and payment it keeps one row with the amounts of the most recently created numbered return. The
 * map turns each return into a row of amounts, and the reduce collapses a group's rows to the one
 * with the greatest CreatedOn. The reduce only picks a row and never adds, so it gives the same
 * answer when Raven runs it again over earlier reduce results.
 */
using System.Linq;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using Raven.Client.Indexes;

namespace RalmeVia.Module.PRPay22.Data.Reducers
{
    /// <summary>
    /// 480.5 summary of the Informative4807C returns: the latest amounts per company, contractor and payment.
    /// </summary>
    public class Informative4805Summary4807CReducer : AbstractIndexCreationTask<Informative4807C, Informative4805For4807SummaryQueryResult>
    {
        /// <summary>
        /// The zeroing test needs both fields non-blank, so a return with a confirmation number but
        /// a blank AmendedBy keeps its full amounts.
        /// </summary>
        public Informative4805Summary4807CReducer()
        {
            // Only numbered returns are indexed; an e-filed return that was amended counts as zero.
            // TotalPaid is the amount distributed, TotalWithheld the tax withheld lines.
            Map = list => from inf in list
                          where inf.SerialNumber > 0
                          select new
                          {
                              // TotalWithheld adds eleven withholding lines from Data.Amount and
                              // the economic emergency line from Data.Distributions, and no
                              // PenaltyWithheld field is emitted here, unlike the 480.7 index.
                              inf.CompanyId,
                              inf.ContractorId,
                              inf.PaymentId,
                              inf.DocumentType,
                              inf.CreatedOn,
                              TotalPaid = !string.IsNullOrWhiteSpace(inf.EFileConfirmationNumber) && !string.IsNullOrWhiteSpace(inf.AmendedBy)
                                  ? 0m
                                  : inf.Data.Distributions.AmountDistributed,
                              TotalWithheld = !string.IsNullOrWhiteSpace(inf.EFileConfirmationNumber) && !string.IsNullOrWhiteSpace(inf.AmendedBy)
                                  ? 0m
                                  : inf.Data.Amount.TaxWithheldAnnuityOrPeriodicPayments +
                                    inf.Data.Amount.TaxWithheldLumpSumDistributions20Pct +
                                    inf.Data.Amount.TaxWithheldLumpSumDistributions10Pct +
                                    inf.Data.Amount.TaxWithheldOtherDistributionsOfQualifiedPlans10Pct +
                                    inf.Data.Amount.TaxWithheldRolloverOfQualifiedPlanToNonDeductibleIRA +
                                    inf.Data.Amount.TaxWithheldDistributionsFromRetirementSavingsAccountProgram10Pct +
                                    inf.Data.Amount.TaxWithheldRolloverRetirementSavingsAccountProgram +
                                    inf.Data.Amount.TaxWithheldNonresidentDistributions +
                                    inf.Data.Amount.TaxWithheldOtherDistributions +
                                    inf.Data.Amount.TaxWithheldPeriodicPaymentsNonQualifiedPlans +
                                    inf.Data.Amount.TaxWithheldAnnuities +
                                    inf.Data.Distributions.TaxWithheldEconomicEmergency
                          };

            // The latest return per company, contractor and payment gives the amounts.
            Reduce = results => from r in results
                                orderby r.CreatedOn
                                group r by new { r.CompanyId, r.ContractorId, r.PaymentId } into g
                                let latest = g.OrderByDescending(x => x.CreatedOn).First()
                                select new
                                {
                                    // Example: an e-filed return created first, with AmendedBy
                                    // set, maps to 0 paid, and its later amendment maps to 600
                                    // distributed, so latest is the amendment and the row reads
                                    // 600.
                                    CompanyId = g.Key.CompanyId,
                                    ContractorId = g.Key.ContractorId,
                                    PaymentId = g.Key.PaymentId,
                                    DocumentType = latest.DocumentType,
                                    CreatedOn = latest.CreatedOn,
                                    TotalPaid = latest.TotalPaid,
                                    TotalWithheld = latest.TotalWithheld
                                };
        }
    }
}
