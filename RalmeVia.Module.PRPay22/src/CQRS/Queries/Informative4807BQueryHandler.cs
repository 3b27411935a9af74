/*
 * Declares the search options for Informative4807B forms and a handler that totals, by payment
 * month, the tax withheld on one company's Informative4807B forms. The handler follows the same
 * path as the Informative4807 summary. It starts from the company's stored
 * Informative4807B17BSummaryReducer result, then pages through the company's active forms from
 * I4807BIndex 1024 at a time. It fetches each form's payment over the simplyCQRS bus and adds the
 * form's withheld amounts to the month of that payment's PayDate. Only interest and distribution
 * withholding are summed for these forms.
 */
using System;
using System.Linq;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Indexes;
using System.Linq.Expressions;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers.Informatives;
using simplyCQRS;
using simplyCQRS.Query;
using RalmeVia.Module.PRPay22.Data.Reducers;
using Raven.Client;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class Informative4807B_SearchQuery : IQuery
    {
        public string ContractorId { get; set; }
        public string CompanyId { get; set; }

        public bool OnlyFormsWithSerialNumber { get; set; }

        public bool OnlyFormsWithoutEFileConfirmationlNumber { get; set; }

        public bool FilterByEFileConfirmationId { get; set; }

        public bool FilterByDocumentType { get; set; }

        public bool UntrackedCollection { get; set; }

        /// <summary>
        /// This is the same paging model type that the summary handler below builds for each page,
        /// with currentPage, status and pageSize.
        /// </summary>
        public Models.I480.InformativePagingModel PagingModel { get; set; }

        public string EFileConfirmationNumber { get; set; }

        public DocumentType DocumentType { get; set; }
    }

    /// <summary>
    /// Only the query's CompanyId is read; the totals come back in the reducer's Result type.
    /// </summary>
    public class Informative4807B17BSummaryQueryHandler : QueryHandler<Informative4807B17BSummaryQuery, Informative4807B17BSummaryReducer.Result>
    {
        /// <summary>
        /// A single injected session serves both the reducer lookup and each page query.
        /// </summary>
        private readonly IDocumentSession _session;

        public Informative4807B17BSummaryQueryHandler(IDocumentSession session)
        {
            _session = session;
            // Removes RavenDB's default per-session request cap. Handle sends a query per page of
            // forms, and a large company could otherwise exceed the cap and make the session
            // throw.
            _session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;

        }

        public override Informative4807B17BSummaryReducer.Result Handle(Informative4807B17BSummaryQuery query)
        {
            // Starting totals come from the company's reducer row, or from a new Result when none
            // exists, and later sums are added to them.
            var result = _session.Query<Informative4807B17BSummaryReducer.Result, Informative4807B17BSummaryReducer>().Where(x => x.CompanyId == query.CompanyId).FirstOrDefault() ?? new Informative4807B17BSummaryReducer.Result();

            Informative4807B_SearchQueryResult informative4807_SearchQueryResult;

            var currentPage = 1;


            do
            {
                // A null or empty CompanyId throws on the first pass; the reducer lookup above has
                // already run by then.
                if (string.IsNullOrEmpty(query.CompanyId))
                    throw new ArgumentNullException("CompanyId");

                RavenQueryStatistics stats;

                // Waits until I4807BIndex includes writes made before the query, so recently saved
                // forms are counted.
                var informatives = _session.Query<Informative4807B, I4807BIndex>()
                    .Customize(c => c.WaitForNonStaleResultsAsOfNow());

                // Keeps this company's forms with SerialNumber above 0, a DocumentType other than
                // Deleted, and AmendedBy null or "". stats receives the query statistics that the
                // helper is given.
                var filedReturns = Raven.Client.Linq.RavenQueryableExtensions.Statistics(Raven.Client.Linq.RavenQueryableExtensions.Where(informatives, i480 => i480.CompanyId == query.CompanyId &&
                                 i480.SerialNumber > 0 &&
                                 (i480.DocumentType != DocumentType.Deleted) && (i480.AmendedBy == null ||
                                                                                  i480.AmendedBy == "")), out stats);

                // Requests page currentPage of 1024 forms. This size goes with the 1024 in the
                // loop condition, because a page shorter than that ends the loop.
                informative4807_SearchQueryResult = InformativeUntrackedCollectionHelper.GetCollection<Informative4807B>(
                    _session,
                    true,
                    new Models.I480.InformativePagingModel
                    {
                        currentPage = currentPage,
                        status = "All",
                        pageSize = 1024
                    }, filedReturns, stats, new Informative4807B_SearchQueryResult()) as Informative4807B_SearchQueryResult;


                // When no forms match, a new empty Result is returned instead of the
                // reducer-seeded one.
                if (informative4807_SearchQueryResult.Total == 0)
                    return new Informative4807B17BSummaryReducer.Result();

                foreach (var i4807 in informative4807_SearchQueryResult.Informative480)
                {
                    // The form's first PaymentId selects the payment, and that payment's PayDate
                    // month picks the monthly field to add to.
                    var payment = simplyCQRS.Bus.Query<Payment>(new PaymentQuery
                    {
                        Id = i4807.PaymentId.FirstOrDefault()
                    });
                    // Each case adds the form's total and continues to the next form; a month that
                    // matches no case adds nothing.
                    switch (payment.PayDate.Month)
                    {
                        case 1:
                            // Example: a form with 12.00 of interest withholding and 8.00 of
                            // distribution withholding, paid in January, adds 20.00 to
                            // TaxWithheldJanuary.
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
                // Only a page of exactly 1024 forms triggers another pass; for example, 2100 forms
                // are read as pages of 1024, 1024 and 52.
                currentPage++;
            } while (informative4807_SearchQueryResult.Informative480.Count == 1024);

            return result;
        }

        /// <summary>
        /// Sums just TaxWithheldInterest and TaxWithheldDistributions for a 4807B form; no other
        /// Amount field is read.
        /// </summary>
        public decimal SumWithheldLines(Informative4807B informative)
        {
            return informative.Data.Amount.TaxWithheldInterest +
                   informative.Data.Amount.TaxWithheldDistributions;
        }
    }
}
