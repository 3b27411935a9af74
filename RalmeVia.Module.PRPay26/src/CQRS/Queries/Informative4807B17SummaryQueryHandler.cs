/*
 * Declares Informative4807B17SummaryQuery and answers it with monthly totals of withheld tax for
 * one company's Informative4807 forms. The handler begins with the company's stored
 * Informative4807B17SummaryReducer result, or a new one. It then reads non-deleted, numbered,
 * unamended forms through I4807Index in a single unbounded page. Each form's first payment is
 * fetched over the Bus, and its pay-date month decides which field receives that form's
 * SumWithheldLines total.
 */
using System;
using RalmeVia.Module.PRPay26.Data.Entities.Informatives;
using RalmeVia.Module.PRPay26.Data.Reducers;
using RalmeVia.Module.PRPay26.Models.I480;
using simplyCQRS;
using simplyCQRS.Query;
using Raven.Client;
using Raven.Client.Linq;
using RalmeVia.Module.PRPay26.Data.Indexes;
using RalmeVia.Module.PRPay26.Infrastructure.Helpers.Informatives;
using System.Linq;
using RalmeVia.Module.PRPay26.Data;
using RalmeVia.Module.PRPay26.CQRS.Queries;
using Raven.Abstractions.Data;
using Raven.Client.Linq.Indexing;
using RalmeVia.Module.PRPay26.Data.Entities;

namespace RalmeVia.Module.PRPay26.CQRS.Queries
{
    /// <summary>
    /// The only input is the company whose forms are summed.
    /// </summary>
    public class Informative4807B17SummaryQuery : IQuery
    {
        /// <summary>
        /// Must be non-empty, or Handle throws ArgumentNullException after its reducer lookup.
        /// </summary>
        public string CompanyId { get; set; }
    }

    public class Informative4807B17SummaryQueryHandler : QueryHandler<Informative4807B17SummaryQuery, Informative4807B17SummaryReducer.Result>
    {
        private readonly IDocumentSession _session;

        public Informative4807B17SummaryQueryHandler(IDocumentSession session)
        {
            _session = session;
            // Without this, the per-form payment queries could exceed the session's default
            // request limit for a company with many forms.
            _session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
        }

        public override Informative4807B17SummaryReducer.Result Handle(Informative4807B17SummaryQuery query)
        {
            // The monthly sums accumulate onto this stored result, so the returned values are the
            // stored figures plus what this call adds.
            var summary = _session.Query<Informative4807B17SummaryReducer.Result, Informative4807B17SummaryReducer>().Where(x => x.CompanyId == query.CompanyId).FirstOrDefault() ?? new Informative4807B17SummaryReducer.Result();

            if (string.IsNullOrEmpty(query.CompanyId))
                throw new ArgumentNullException("CompanyId");

            // The index read waits until the index reflects all writes made up to this moment.
            var ravenQueryable = _session.Query<Informative4807, I4807Index>().Customize(c => c.WaitForNonStaleResultsAsOfNow());

            RavenQueryStatistics stats;

            // Excludes unnumbered forms (serial number 0 or less), deleted forms and any form
            // superseded by an amendment. The statistics go on to the collection helper.
            var informativeQuery = ravenQueryable.Where(i480 =>
           i480.CompanyId == query.CompanyId &&
           i480.SerialNumber > 0 &&
           i480.DocumentType != DocumentType.Deleted &&
           (i480.AmendedBy == null ||
           i480.AmendedBy == "")).Statistics(out stats);



            // pageSize int.MaxValue places every match on page 1. The status "All" is passed to
            // the helper with the query.
            var results = InformativeUntrackedCollectionHelper.GetCollection<Informative4807>(_session, true,
                 new InformativePagingModel() { currentPage = 1, status = "All", pageSize = int.MaxValue }, informativeQuery, stats, new Informative4807_SearchQueryResult()) as Informative4807_SearchQueryResult;


            // An empty match set returns a fresh Result, not the stored summary.
            if (results.Total == 0)
                return new Informative4807B17SummaryReducer.Result();

            foreach (var informative in results.Informative480)
            {
                // The payment named by the form's first PaymentId supplies the pay date.
                var payment = Bus.Query<Payment>(new  PaymentQuery{ Id = informative.PaymentId.FirstOrDefault() });

                int month = payment.PayDate.Month;
                // Each month number 1 to 12 maps to one TaxWithheld field. Any other value falls
                // through without adding.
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
        /// Adds six amounts: tax withheld from interest, from income from sources within Puerto
        /// Rico, from government pensioners, for the economic emergency, from non-residents, and
        /// the penalty withheld. Example: 100, 20, 0, 5, 0 and 3 give 128.
        /// </summary>
        public decimal SumWithheldLines(Informative4807 informative)
        {
            
            return informative.Data.Amount.TaxWithheldFromInterest + informative.Data.Amount.TaxWithheldIncomeFromSourcesWithinPuertoRico + informative.Data.Amount.TaxWithheldIncomeFromGovernmentPensioners + informative.Data.Amount.TaxWithheldEconomicEmergency + informative.Data.Amount.TaxWithheldSourceNonResidents + informative.Data.Amount.PenaltyWithheld;
        }
    }
}
