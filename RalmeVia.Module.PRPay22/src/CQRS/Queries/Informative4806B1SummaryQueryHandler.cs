/*
 * Adds up all non-deleted 4806B informatives of one company into a single totals Result. Handle
 * pages through the I4806BIndex 1024 documents at a time using
 * InformativeUntrackedCollectionHelper.GetCollection. For each document it reads the twelve
 * monthly amount-paid and amount-withheld objects. SumAmountPaidLines and SumWithheldLines reduce
 * one month's nine payment categories to one figure, which feeds the grand totals and the
 * per-month fields. SumTotalForEachLine adds the same month's categories into per-category totals.
 * All three write into one Result instance that keeps accumulating across pages until the loop
 * ends.
 */
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using RalmeVia.Module.PRPay22.Data.Indexes;
using RalmeVia.Module.PRPay22.Data.Reducers;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers.Informatives;
using RalmeVia.Module.PRPay22.Models.I480;
using Raven.Client;
using Raven.Client.Linq;
using simplyCQRS.Query;
using System;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class Informative4806B1SummaryQueryHandler : QueryHandler<Informative4806B1SummaryQuery, Informative4806B1SummaryReducer.Result>
    {
        private readonly IDocumentSession _session;
        public Informative4806B1SummaryQueryHandler(IDocumentSession session)
        {
            _session = session;
            // RavenDB sessions limit how many requests they may send and throw once the limit is
            // passed. Handle sends one request per page in this same session, so the limit is
            // raised to int.MaxValue and a company with many pages is not cut off partway.
            _session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
        }

        public override Informative4806B1SummaryReducer.Result Handle(Informative4806B1SummaryQuery query)
        {
            IRavenQueryable<Informative4806B> informativesQueryable;
            RavenQueryStatistics stats;
            Informative4806B_SearchQueryResult informativesReturnCollection;
            // The accumulator shared by every page and every helper call below. It is returned
            // only after the last page; the zero-total path returns a fresh Result instead.
            Informative4806B1SummaryReducer.Result summaryResult = new Informative4806B1SummaryReducer.Result();
            // Pages are counted from 1 here. The value goes into the helper's paging model and is
            // increased after each page is processed.
            int currentPage = 1;

            do
            {
                // The check sits inside the loop, so it fires on the first pass before any query
                // is sent. It rejects an empty string as well as null.
                if (string.IsNullOrEmpty(query.CompanyId))
                    throw new ArgumentNullException("CompanyId");

                // Keeps only this company's forms with a SerialNumber above zero and a
                // DocumentType other than Deleted, whose AmendedBy is null or empty. The query
                // statistics are captured for the paging helper.
                informativesQueryable = _session.Query<Informative4806B, I4806BIndex>()
                    .Customize(x =>
                        {
                            // Waits until the index reflects writes made before this call, so
                            // forms saved or deleted just before the summary are counted
                            // correctly.
                            x.WaitForNonStaleResultsAsOfNow();
                        })
                    .Where(i480 => i480.CompanyId == query.CompanyId
                                             && (i480.SerialNumber > 0
                                             && (int)i480.DocumentType != (int)DocumentType.Deleted)
                                             && (i480.AmendedBy == null
                                             || i480.AmendedBy == ""))
                    .Statistics(out stats);

                // The helper receives the query, its statistics and a paging model (page
                // currentPage, status "All", 1024 per page), and fills the supplied
                // Informative4806B_SearchQueryResult. The as-cast yields null if a different type
                // comes back.
                informativesReturnCollection = InformativeUntrackedCollectionHelper.
                                                    GetCollection<Informative4806B>(_session, true, new InformativePagingModel
                                                    {
                                                        currentPage = currentPage,
                                                        status = "All",
                                                        pageSize = 1024
                                                    }, informativesQueryable, stats, new Informative4806B_SearchQueryResult())
                                                    as Informative4806B_SearchQueryResult;
                // A zero Total returns a new default Result rather than summaryResult, so a
                // company with no matching forms gets all-zero counts and sums.
                if (informativesReturnCollection.Total == 0)
                {
                    return new Informative4806B1SummaryReducer.Result();
                }

                foreach (var i480 in informativesReturnCollection.Informative480)
                {
                    // TotalCount counts documents, not months or categories.
                    summaryResult.TotalCount++;

                    // Each month's Data must be non-null. Reading AmountPaid or AmountWithheld
                    // from a missing month throws NullReferenceException.
                    InformativeLinesTotalByMonth<Informative4806B> lines = i480.InformativeLinesTotalByMonth;

                    var AmountPaidJan = lines.January.Data.AmountPaid;
                    var AmountPaidFeb = lines.February.Data.AmountPaid;
                    var AmountPaidMarch = lines.March.Data.AmountPaid;
                    var AmountPaidApril = lines.April.Data.AmountPaid;
                    var AmountPaidMay = lines.May.Data.AmountPaid;
                    var AmountPaidJune = lines.June.Data.AmountPaid;
                    var AmountPaidJuly = lines.July.Data.AmountPaid;
                    var AmountPaidAug = lines.August.Data.AmountPaid;
                    var AmountPaidSep = lines.September.Data.AmountPaid;
                    var AmountPaidOct = lines.October.Data.AmountPaid;
                    var AmountPaidNov = lines.November.Data.AmountPaid;
                    var AmountPaidDec = lines.December.Data.AmountPaid;

                    var WithheldJan = lines.January.Data.AmountWithheld;
                    var WithheldFeb = lines.February.Data.AmountWithheld;
                    var WithheldMarch = lines.March.Data.AmountWithheld;
                    var WithheldApril = lines.April.Data.AmountWithheld;
                    var WithheldMay = lines.May.Data.AmountWithheld;
                    var WithheldJune = lines.June.Data.AmountWithheld;
                    var WithheldJuly = lines.July.Data.AmountWithheld;
                    var WithheldAug = lines.August.Data.AmountWithheld;
                    var WithheldSep = lines.September.Data.AmountWithheld;
                    var WithheldOct = lines.October.Data.AmountWithheld;
                    var WithheldNov = lines.November.Data.AmountWithheld;
                    var WithheldDec = lines.December.Data.AmountWithheld;

                    // Grand totals add all twelve monthly sums. For example, a form paying 150 in
                    // January and 200 in June, and nothing else, adds 350 to Total.
                    summaryResult.Total += SumAmountPaidLines(AmountPaidJan)
                                             + SumAmountPaidLines(AmountPaidFeb)
                                             + SumAmountPaidLines(AmountPaidMarch)
                                             + SumAmountPaidLines(AmountPaidApril)
                                             + SumAmountPaidLines(AmountPaidMay)
                                             + SumAmountPaidLines(AmountPaidJune)
                                             + SumAmountPaidLines(AmountPaidJuly)
                                             + SumAmountPaidLines(AmountPaidAug)
                                             + SumAmountPaidLines(AmountPaidSep)
                                             + SumAmountPaidLines(AmountPaidOct)
                                             + SumAmountPaidLines(AmountPaidNov)
                                             + SumAmountPaidLines(AmountPaidDec);

                    summaryResult.TotalWh += SumWithheldLines(WithheldJan)
                                           + SumWithheldLines(WithheldFeb)
                                           + SumWithheldLines(WithheldMarch)
                                           + SumWithheldLines(WithheldApril)
                                           + SumWithheldLines(WithheldMay)
                                           + SumWithheldLines(WithheldJune)
                                           + SumWithheldLines(WithheldJuly)
                                           + SumWithheldLines(WithheldAug)
                                           + SumWithheldLines(WithheldSep)
                                           + SumWithheldLines(WithheldOct)
                                           + SumWithheldLines(WithheldNov)
                                           + SumWithheldLines(WithheldDec);

                    // The per-month fields receive the same monthly sums, so across all documents
                    // the twelve AmountPaid months add up to Total and the twelve TaxWithheld
                    // months add up to TotalWh.
                    summaryResult.AmountPaidJanuary += SumAmountPaidLines(AmountPaidJan);
                    summaryResult.TaxWithheldJanuary += SumWithheldLines(WithheldJan);
                    summaryResult.AmountPaidFebruary += SumAmountPaidLines(AmountPaidFeb);
                    summaryResult.TaxWithheldFebruary += SumWithheldLines(WithheldFeb);
                    summaryResult.AmountPaidMarch += SumAmountPaidLines(AmountPaidMarch);
                    summaryResult.TaxWithheldMarch += SumWithheldLines(WithheldMarch);
                    summaryResult.AmountPaidApril += SumAmountPaidLines(AmountPaidApril);
                    summaryResult.TaxWithheldApril += SumWithheldLines(WithheldApril);
                    summaryResult.AmountPaidMay += SumAmountPaidLines(AmountPaidMay);
                    summaryResult.TaxWithheldMay += SumWithheldLines(WithheldMay);
                    summaryResult.AmountPaidJune += SumAmountPaidLines(AmountPaidJune);
                    summaryResult.TaxWithheldJune += SumWithheldLines(WithheldJune);
                    summaryResult.AmountPaidJuly += SumAmountPaidLines(AmountPaidJuly);
                    summaryResult.TaxWithheldJuly += SumWithheldLines(WithheldJuly);
                    summaryResult.AmountPaidAugust += SumAmountPaidLines(AmountPaidAug);
                    summaryResult.TaxWithheldAugust += SumWithheldLines(WithheldAug);
                    summaryResult.AmountPaidSeptember += SumAmountPaidLines(AmountPaidSep);
                    summaryResult.TaxWithheldSeptember += SumWithheldLines(WithheldSep);
                    summaryResult.AmountPaidOctober += SumAmountPaidLines(AmountPaidOct);
                    summaryResult.TaxWithheldOctober += SumWithheldLines(WithheldOct);
                    summaryResult.AmountPaidNovember += SumAmountPaidLines(AmountPaidNov);
                    summaryResult.TaxWithheldNovember += SumWithheldLines(WithheldNov);
                    summaryResult.AmountPaidDecember += SumAmountPaidLines(AmountPaidDec);
                    summaryResult.TaxWithheldDecember += SumWithheldLines(WithheldDec);

                    // Per-category totals run over every month, so the nine paid categories also
                    // add up to Total. For example, January PaymentsJudicial 100 and OtherPayments
                    // 50 add 150 to AmountPaidJanuary and Total, 100 to PaymentsJudicial and 50 to
                    // OtherPayments.
                    SumTotalForEachLine(summaryResult, AmountPaidJan, WithheldJan);
                    SumTotalForEachLine(summaryResult, AmountPaidFeb, WithheldFeb);
                    SumTotalForEachLine(summaryResult, AmountPaidMarch, WithheldMarch);
                    SumTotalForEachLine(summaryResult, AmountPaidApril, WithheldApril);
                    SumTotalForEachLine(summaryResult, AmountPaidMay, WithheldMay);
                    SumTotalForEachLine(summaryResult, AmountPaidJune, WithheldJune);
                    SumTotalForEachLine(summaryResult, AmountPaidJuly, WithheldJuly);
                    SumTotalForEachLine(summaryResult, AmountPaidAug, WithheldAug);
                    SumTotalForEachLine(summaryResult, AmountPaidSep, WithheldSep);
                    SumTotalForEachLine(summaryResult, AmountPaidOct, WithheldOct);
                    SumTotalForEachLine(summaryResult, AmountPaidNov, WithheldNov);
                    SumTotalForEachLine(summaryResult, AmountPaidDec, WithheldDec);
                }
                // Paging stops once a page returns fewer than 1024 forms. With 2500 matches the
                // loop reads pages 1, 2 and 3 (1024, 1024 and 452 forms) and then exits.
                currentPage++;
            } while (informativesReturnCollection.Informative480.Count == 1024);
            return summaryResult;
        }

        /// <summary>
        /// Returns one month's paid amount as the sum of its nine payment categories. Decimal
        /// arithmetic keeps cents exact and throws OverflowException if the result exceeds the
        /// decimal range.
        /// </summary>
        public decimal SumAmountPaidLines(Data.Entities.PaymentTypes.I480_6BAmountPaid amountPaid)
        {
            return amountPaid.PaymentsJudicial
                + amountPaid.DividendsWithhold15
                + amountPaid.DividendsSubjectPreferentialRateSpecialAct
                + amountPaid.CompensationPaidSport
                + amountPaid.InterestSection04
                + amountPaid.InterestSection05B
                + amountPaid.DividendsIndustrial
                + amountPaid.DividendsAct142017
                + amountPaid.OtherPayments;
        }

        /// <summary>
        /// The withheld counterpart of SumAmountPaidLines. It sums the same nine categories, so
        /// each month's paid and withheld figures match category for category.
        /// </summary>
        public decimal SumWithheldLines(Data.Entities.PaymentTypes.I480_6BAmountWithheld amountWithheld)
        {
            return amountWithheld.PaymentsJudicial
                + amountWithheld.DividendsWithhold15
                + amountWithheld.DividendsSubjectPreferentialRateSpecialAct
                + amountWithheld.CompensationPaidSport
                + amountWithheld.InterestSection04
                + amountWithheld.InterestSection05B
                + amountWithheld.DividendsIndustrial
                + amountWithheld.DividendsAct142017
                + amountWithheld.OtherPayments;
        }

        /// <summary>
        /// Adds one month's paid categories to the plain-named summary fields and its withheld
        /// categories to the Withheld-prefixed fields. Handle calls it once per month per document,
        /// so each field ends up as that category's total over all months and forms.
        /// </summary>
        public void SumTotalForEachLine(Informative4806B1SummaryReducer.Result summary, Data.Entities.PaymentTypes.I480_6BAmountPaid amountPaid,
                                            Data.Entities.PaymentTypes.I480_6BAmountWithheld amountWithheld)
        {
            summary.PaymentsJudicial += amountPaid.PaymentsJudicial;
            summary.DividendsWithhold15 += amountPaid.DividendsWithhold15;
            summary.DividendsSubjectPreferentialRateSpecialAct += amountPaid.DividendsSubjectPreferentialRateSpecialAct;
            summary.CompensationPaidSport += amountPaid.CompensationPaidSport;
            summary.InterestSection04 += amountPaid.InterestSection04;
            summary.InterestSection05B += amountPaid.InterestSection05B;
            summary.DividendsIndustrial += amountPaid.DividendsIndustrial;
            summary.DividendsAct142017 += amountPaid.DividendsAct142017;
            summary.OtherPayments += amountPaid.OtherPayments;

            summary.WithheldPaymentsJudicial += amountWithheld.PaymentsJudicial;
            summary.WithheldDividendsWithhold15 += amountWithheld.DividendsWithhold15;
            summary.WithheldDividendsSubjectPreferentialRateSpecialAct += amountWithheld.DividendsSubjectPreferentialRateSpecialAct;
            summary.WithheldCompensationPaidSport += amountWithheld.CompensationPaidSport;
            summary.WithheldInterestSection04 += amountWithheld.InterestSection04;
            summary.WithheldInterestSection05B += amountWithheld.InterestSection05B;
            summary.WithheldDividendsIndustrial += amountWithheld.DividendsIndustrial;
            summary.WithheldDividendsAct142017 += amountWithheld.DividendsAct142017;
            summary.WithheldOtherPayments += amountWithheld.OtherPayments;
        }
    }
}
