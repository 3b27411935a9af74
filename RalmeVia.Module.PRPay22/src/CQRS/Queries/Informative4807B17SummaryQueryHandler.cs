/*
 * Computes month-by-month withheld tax totals for one company's Informative4807 forms. The handler
 * starts from the stored Informative4807B17SummaryReducer result for the company, or a new one if
 * none exists. It then pages through the company's active forms 1024 at a time through
 * InformativeUntrackedCollectionHelper. For each form it fetches the payment over the simplyCQRS
 * bus and adds the SumWithheldLines figure to the month of that payment's PayDate. All paging runs
 * on the one injected RavenDB session, so the constructor lifts that session's request limit.
 */
using System;
using System.Linq;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Indexes;
using simplyCQRS.Query;
using RalmeVia.Module.PRPay22.Data.Reducers;
using Raven.Client;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers.Informatives;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class Informative4807B17SummaryQuery : IQuery
    {
        public string CompanyId { get; set; }
    }

    public class Informative4807B17SummaryQueryHandler : QueryHandler<Informative4807B17SummaryQuery, Informative4807B17SummaryReducer.Result>
    {
        /// <summary>
        /// RavenDB session shared by the reducer lookup and every page query in Handle; the handler
        /// does not dispose it.
        /// </summary>
        private readonly IDocumentSession _session;

        public Informative4807B17SummaryQueryHandler(IDocumentSession session)
        {
            _session = session;
            // Each pass of the paging loop in Handle sends at least one request on this session,
            // and RavenDB caps requests per session by default. Raising the cap lets a company
            // with many pages of forms finish without the session throwing.
            _session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
        }

        public override Informative4807B17SummaryReducer.Result Handle(Informative4807B17SummaryQuery query)
        {
            // The stored reducer row for the company, if any, is the starting point; the monthly
            // sums below are added on top of its values rather than replacing them.
            var result = _session.Query<Informative4807B17SummaryReducer.Result, Informative4807B17SummaryReducer>().Where(x => x.CompanyId == query.CompanyId).FirstOrDefault() ?? new Informative4807B17SummaryReducer.Result();

            Informative4807_SearchQueryResult informative4807_SearchQueryResult;

            // Page numbers start at 1 and reach the helper through the paging model.
            var currentPage = 1;

            do
            {
                // This is checked on every pass, but only the first pass can fail, since CompanyId
                // never changes; both null and "" throw.
                if (string.IsNullOrEmpty(query.CompanyId))
                    throw new ArgumentNullException("CompanyId");

                RavenQueryStatistics stats;

                // WaitForNonStaleResultsAsOfNow makes the query wait until I4807Index has indexed
                // writes made before this point, so forms saved just before the summary are
                // counted.
                var informatives = _session.Query<Informative4807, I4807Index>()
                    .Customize(c => c.WaitForNonStaleResultsAsOfNow());

                // Keeps only the company's forms that have a serial number above zero, are not of
                // type Deleted and have no AmendedBy value (null or ""). Statistics fills stats,
                // which the helper receives alongside the query.
                var filedReturns = Raven.Client.Linq.RavenQueryableExtensions.Statistics(Raven.Client.Linq.RavenQueryableExtensions.Where<Informative4807>(informatives, i480 => i480.CompanyId == query.CompanyId &&
                                 i480.SerialNumber > 0 &&
                                 (i480.DocumentType != DocumentType.Deleted) && (i480.AmendedBy == null ||
                                                                                  i480.AmendedBy == "")), out stats);

                // Each pass asks for page currentPage of size 1024. This pageSize and the 1024 in
                // the loop condition must match for paging to continue past a full page.
                informative4807_SearchQueryResult = InformativeUntrackedCollectionHelper.GetCollection<Informative4807>(
                    _session,
                    true,
                    new Models.I480.InformativePagingModel
                    {
                        currentPage = currentPage,
                        status = "All",
                        pageSize = 1024
                    }, filedReturns, stats, new Informative4807_SearchQueryResult()) as Informative4807_SearchQueryResult;
                // With no matching forms, a fresh empty Result is returned, so the reducer values
                // loaded above are not returned in that case.
                if (informative4807_SearchQueryResult.Total == 0)
                    return new Informative4807B17SummaryReducer.Result();

                foreach (var i4807 in informative4807_SearchQueryResult.Informative480)
                {
                    // Only the form's first PaymentId is looked up, and its PayDate month decides
                    // which monthly total receives the form's amounts.
                    var payment = simplyCQRS.Bus.Query<Payment>(new PaymentQuery
                    {
                        Id = i4807.PaymentId.FirstOrDefault()
                    });
                    // The continue in each case moves to the next form. A month outside 1 to 12
                    // matches no case, so the form adds nothing.
                    switch (payment.PayDate.Month)
                    {
                        case 1:
                            // Example: a form with 40.00 of interest withholding and a 5.00
                            // penalty, paid in January, adds 45.00 to TaxWithheldJanuary.
                            result.TaxWithheldJanuary += SumWithheldLines(i4807);
                            continue;
                        case 2:
                            result.TaxWithheldFebruary += SumWithheldLines(i4807);
                            continue;
                        case 3:
                            result.TaxWithheldMarch += SumWithheldLines(i4807);
                            continue;
                        case 4:
                            result.TaxWithheldApril += SumWithheldLines(i4807);
                            continue;
                        case 5:
                            result.TaxWithheldMay += SumWithheldLines(i4807);
                            continue;
                        case 6:
                            result.TaxWithheldJune += SumWithheldLines(i4807);
                            continue;
                        case 7:
                            result.TaxWithheldJuly += SumWithheldLines(i4807);
                            continue;
                        case 8:
                            result.TaxWithheldAugust += SumWithheldLines(i4807);
                            continue;
                        case 9:
                            result.TaxWithheldSeptember += SumWithheldLines(i4807);
                            continue;
                        case 10:
                            result.TaxWithheldOctober += SumWithheldLines(i4807);
                            continue;
                        case 11:
                            result.TaxWithheldNovember += SumWithheldLines(i4807);
                            continue;
                        case 12:
                            result.TaxWithheldDecember += SumWithheldLines(i4807);
                            continue;
                    }
                }

                // Example: 1500 matching forms give a full page 1 of 1024 and a page 2 of 476, and
                // the count of 476 ends the loop after page 2.
                currentPage++;
            } while (informative4807_SearchQueryResult.Informative480.Count == 1024);

            return result;
        }

        /// <summary>
        /// Adds the form's five withholding amounts and its penalty from Data.Amount into one
        /// figure, all with equal weight; no other field is read.
        /// </summary>
        public decimal SumWithheldLines(Informative4807 informative)
        {
            return informative.Data.Amount.TaxWithheldFromInterest +
                   informative.Data.Amount.TaxWithheldIncomeFromSourcesWithinPuertoRico +
                   informative.Data.Amount.TaxWithheldIncomeFromGovernmentPensioners +
                   informative.Data.Amount.TaxWithheldEconomicEmergency +
                   informative.Data.Amount.TaxWithheldSourceNonResidents +
                   informative.Data.Amount.PenaltyWithheld;
        }
    }
}
