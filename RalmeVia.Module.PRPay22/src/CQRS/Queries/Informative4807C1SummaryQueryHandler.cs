/*
 * Builds a company's monthly tax-withheld summary for 4807C forms. Handle starts from the summary
 * stored by the Informative4807C1SummaryReducer index and reads the matching 4807C forms in pages
 * of 1024 through InformativeUntrackedCollectionHelper. For each form it looks up the payment
 * through the bus. It then adds the form's withholding, summed by SumWithheldLines, to the month
 * of that payment's pay date. Paging stops at the first page that is not full.
 */
using RalmeVia.Module.PRPay22.Data.Reducers;
using Raven.Client;
using simplyCQRS.Query;
using System;
using RalmeVia.Module.PRPay22.Data.Indexes;
using Raven.Client.Document;
using Raven.Client.Linq;
using RalmeVia.Module.PRPay22.Models.I480;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers.Informatives;
using System.Linq;
using Raven.Client.Indexes;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using RalmeVia.Module.PRPay22.Data.Entities;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    /// <summary>
    /// Defines Informative4807C1SummaryQueryHandler.
    /// </summary>
    public class Informative4807C1SummaryQueryHandler : QueryHandler<Informative4807C1SummaryQuery, RalmeVia.Module.PRPay22.Data.Reducers.Informative4807C1SummaryReducer.Result>
    {
        private readonly IDocumentSession _session;
        //
        // Initializes a new instance of the handler with the given document session,
        // allowing an unlimited number of requests per session.
        public Informative4807C1SummaryQueryHandler(IDocumentSession session)
        {
            _session = session;
            // Handle issues one query per page of 1024 forms, so a company with many forms makes
            // many requests through this one session.
            _session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
        }


        /// <summary>
        ///  Handles the request to execute a Informative4807C1SummaryQuery <see cref="IQuery{L, R}"/>
        /// </summary>
        /// <param name="query"> The Informative4807C1SummaryQuery query.</param>
        /// <returns>
        ///     The monthly withheld tax summary of the company.
        /// </returns>
        public override Informative4807C1SummaryReducer.Result Handle(Informative4807C1SummaryQuery query)
        {
            // Takes the first reduced summary for the company, or a new Result when none exists;
            // the per-page sums below are added on top of its month values.
            var results = this._session.Query<Informative4807C1SummaryReducer.Result, Informative4807C1SummaryReducer>().Where(x => x.CompanyId == query.CompanyId).FirstOrDefault() ?? new Informative4807C1SummaryReducer.Result();

            // Page number passed to the paging model, starting at the first page.
            int i = 1;
            Informative4807C_SearchQueryResult result;
            do
            {
                if (string.IsNullOrEmpty(query.CompanyId)) { throw new ArgumentNullException(nameof(query.CompanyId)); }

                RavenQueryStatistics stats;
                // Only forms with a serial number above zero, a type other than Deleted and no
                // AmendedBy value are counted; waiting for non-stale results makes newly saved
                // forms visible.
                IRavenQueryable<Informative4807C> longQuery = this._session.Query<Informative4807C, I4807CIndex>()
                    .Customize(c => c.WaitForNonStaleResultsAsOfNow())
                    .Where(i480 => i480.CompanyId == query.CompanyId && i480.SerialNumber > 0 && i480.DocumentType != DocumentType.Deleted && (i480.AmendedBy == null || i480.AmendedBy == ""))
                    .Statistics(out stats);

                // Requests page i of 1024 forms, untracked, with status "All".
                result = InformativeUntrackedCollectionHelper.GetCollection<Informative4807C>(
                    _session, true, new InformativePagingModel { currentPage = i, status = "All", pageSize = 1024 }, longQuery, stats, new Informative4807C_SearchQueryResult())
                    as Informative4807C_SearchQueryResult;

                // A zero total returns a fresh empty Result, dropping both the indexed summary and
                // any sums already added.
                if (result.Total == 0) { return new Informative4807C1SummaryReducer.Result(); }

                foreach (var informative in result.Informative480)
                {
                    // Only the first id in PaymentId is used, so each form's withholding goes to a
                    // single month.
                    var payment = simplyCQRS.Bus.Query<RalmeVia.Module.PRPay22.Data.Entities.Payment>(new RalmeVia.Module.PRPay22.CQRS.Queries.PaymentQuery() { Id = informative.PaymentId.FirstOrDefault() });
                    var payDate = payment.PayDate;
                    // Example: a form whose payment is dated in March and whose lines sum to
                    // 150.00 adds 150.00 to TaxWithheldMarch.
                    switch (payDate.Month)
                    {
                        case 1: results.TaxWithheldJanuary += SumWithheldLines(informative); break;
                        case 2: results.TaxWithheldFebruary += SumWithheldLines(informative); break;
                        case 3: results.TaxWithheldMarch += SumWithheldLines(informative); break;
                        case 4: results.TaxWithheldApril += SumWithheldLines(informative); break;
                        case 5: results.TaxWithheldMay += SumWithheldLines(informative); break;
                        case 6: results.TaxWithheldJune += SumWithheldLines(informative); break;
                        case 7: results.TaxWithheldJuly += SumWithheldLines(informative); break;
                        case 8: results.TaxWithheldAugust += SumWithheldLines(informative); break;
                        case 9: results.TaxWithheldSeptember += SumWithheldLines(informative); break;
                        case 10: results.TaxWithheldOctober += SumWithheldLines(informative); break;
                        case 11: results.TaxWithheldNovember += SumWithheldLines(informative); break;
                        case 12: results.TaxWithheldDecember += SumWithheldLines(informative); break;
                    }
                }

                i++;
            } while (result.Informative480.Count == 1024);

            return results;
        }

        /// <summary>
        /// Adds eleven withholding amounts from Data.Amount and the economic-emergency withholding
        /// from Data.Distributions; decimal addition throws OverflowException instead of wrapping.
        /// </summary>
        public decimal SumWithheldLines(Informative4807C informative)
        {
            return informative.Data.Amount.TaxWithheldAnnuityOrPeriodicPayments +
                   informative.Data.Amount.TaxWithheldLumpSumDistributions20Pct +
                   informative.Data.Amount.TaxWithheldLumpSumDistributions10Pct +
                   informative.Data.Amount.TaxWithheldPeriodicPaymentsNonQualifiedPlans +
                   informative.Data.Amount.TaxWithheldOtherDistributionsOfQualifiedPlans10Pct +
                   informative.Data.Amount.TaxWithheldAnnuities +
                   informative.Data.Amount.TaxWithheldRolloverOfQualifiedPlanToNonDeductibleIRA +
                   informative.Data.Amount.TaxWithheldDistributionsFromRetirementSavingsAccountProgram10Pct +
                   informative.Data.Amount.TaxWithheldRolloverRetirementSavingsAccountProgram +
                   informative.Data.Amount.TaxWithheldNonresidentDistributions +
                   informative.Data.Amount.TaxWithheldOtherDistributions +
                   informative.Data.Distributions.TaxWithheldEconomicEmergency;
        }
    }
}
