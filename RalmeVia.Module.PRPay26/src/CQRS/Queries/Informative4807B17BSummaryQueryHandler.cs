/*
 * Answers an Informative4807B17BSummaryQuery by building a per-month total of withheld tax for one
 * company. It starts from the company's stored Informative4807B17BSummaryReducer result and loads
 * every current Informative4807B through I4807BIndex. InformativeUntrackedCollectionHelper brings
 * those forms back in one page. For each form, a Bus query fetches its first payment, and the pay
 * date's month chooses which monthly field receives SumWithheldLines.
 */
using System;
using System.Linq;
using RalmeVia.Module.PRPay26.Data.Entities;
using RalmeVia.Module.PRPay26.Data.Entities.Informatives;
using RalmeVia.Module.PRPay26.Data.Indexes;
using RalmeVia.Module.PRPay26.Data.Reducers;
using RalmeVia.Module.PRPay26.Infrastructure.Helpers.Informatives;
using simplyCQRS;
using simplyCQRS.Query;
using Raven.Abstractions.Data;
using Raven.Client;
using Raven.Client.Linq;

namespace RalmeVia.Module.PRPay26.CQRS.Queries
{
    public class Informative4807B17BSummaryQueryHandler : QueryHandler<Informative4807B17BSummaryQuery, Informative4807B17BSummaryReducer.Result>
    {
        private readonly IDocumentSession _session;

        public Informative4807B17BSummaryQueryHandler(IDocumentSession session)
        {
            _session = session;
            // Each form triggers its own payment lookup and the helper also loads data, so a large
            // company can exceed the session's request limit; lifting the cap stops the session
            // from throwing partway through.
            _session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
        }

        public override Informative4807B17BSummaryReducer.Result Handle(Informative4807B17BSummaryQuery query)
        {
            // Monthly totals are added onto this stored result. If the company has none, a new
            // Result is used instead. This lookup runs before CompanyId is checked.
            var summary = _session.Query<Informative4807B17BSummaryReducer.Result, Informative4807B17BSummaryReducer>().Where(x => x.CompanyId == query.CompanyId).FirstOrDefault() ?? new Informative4807B17BSummaryReducer.Result();

            if (string.IsNullOrEmpty(query.CompanyId))
                throw new ArgumentNullException("CompanyId");

            // Waiting for non-stale results as of now ensures that forms saved just before this
            // call are included in the totals.
            var ravenQueryable = _session.Query<Informative4807B, I4807BIndex>().Customize(c => c.WaitForNonStaleResultsAsOfNow());

            RavenQueryStatistics stats;

            // Only current forms count: the serial number is above zero, the form is not marked
            // Deleted, and no amendment has replaced it (AmendedBy is null or empty). stats
            // receives the query statistics the helper needs.
            var informativeQuery = ravenQueryable.Where(i480 =>
           i480.CompanyId == query.CompanyId &&
           i480.SerialNumber > 0 &&
           i480.DocumentType != DocumentType.Deleted &&
           (i480.AmendedBy == null ||
           i480.AmendedBy == "")).Statistics(out stats);



            // Page 1 with a page size of int.MaxValue asks for every matching form at once. The
            // cast gives access to the Informative480 list.
            var results = InformativeUntrackedCollectionHelper.GetCollection<Informative4807B>(_session, true,
                 new RalmeVia.Module.PRPay26.Models.I480.InformativePagingModel() { currentPage = 1, status = "All", pageSize = int.MaxValue }, informativeQuery, stats, new Informative4807B_SearchQueryResult()) as Informative4807B_SearchQueryResult;


            // With no forms, a new empty Result is returned rather than the stored summary loaded
            // above.
            if (results.Total == 0)
                return new Informative4807B17BSummaryReducer.Result();

            foreach (var informative in results.Informative480)
            {
                // Only the first PaymentId on the form is used, so its pay date alone decides the
                // month.
                var payment = Bus.Query<Payment>(new  PaymentQuery{ Id = informative.PaymentId.FirstOrDefault() });

                int month = payment.PayDate.Month;
                // There is no default branch, so a month outside 1 to 12 adds nothing. Example: a
                // form with 40 interest and 10 distribution tax whose payment falls in March adds
                // 50 to TaxWithheldMarch.
                switch (month)
                {

                    case 1:

                        summary.TaxWithheldJanuary += SumWithheldLines(informative);
                        break;
                    case 2:

                        summary.TaxWithheldFebruary += SumWithheldLines(informative);
                        break;
                    case 3:

                        summary.TaxWithheldMarch += SumWithheldLines(informative);
                        break;
                    case 4:

                        summary.TaxWithheldApril += SumWithheldLines(informative);
                        break;
                    case 5:

                        summary.TaxWithheldMay += SumWithheldLines(informative);
                        break;
                    case 6:

                        summary.TaxWithheldJune += SumWithheldLines(informative);
                        break;
                    case 7:

                        summary.TaxWithheldJuly += SumWithheldLines(informative);
                        break;
                    case 8:

                        summary.TaxWithheldAugust += SumWithheldLines(informative);
                        break;
                    case 9:

                        summary.TaxWithheldSeptember += SumWithheldLines(informative);
                        break;
                    case 10:

                        summary.TaxWithheldOctober += SumWithheldLines(informative);
                        break;
                    case 11:

                        summary.TaxWithheldNovember += SumWithheldLines(informative);
                        break;
                    case 12:

                        summary.TaxWithheldDecember += SumWithheldLines(informative);
                        break;
                }
            }

            return summary;
        }

        /// <summary>
        /// Adds withheld tax on interest to withheld tax on distributions. No other amount on the
        /// form counts toward the monthly totals.
        /// </summary>
        public decimal SumWithheldLines(Informative4807B informative)
        {            
            return informative.Data.Amount.TaxWithheldInterest + informative.Data.Amount.TaxWithheldDistributions;
        }
    }
}
