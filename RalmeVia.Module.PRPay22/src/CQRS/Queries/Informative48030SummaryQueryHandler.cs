/*
 * Builds one yearly summary of a company's I480.6C documents: totals for each month, paid and
 * withheld, a total for each income line, grand totals and a document count. Handle queries
 * I4806CIndex for the company's documents and passes the query to
 * InformativeUntrackedCollectionHelper one page of 1024 at a time. It adds every document on every
 * page into a single Result. For each of a document's twelve months, SumAmountPaidLines and
 * SumWithheldLines give that month's totals, and SumTotalForEachLine adds each line into its own
 * running field. All pages go through the one injected session, so the constructor lifts its
 * request cap first.
 */
using RalmeVia.Module.PRPay22.CQRS.Queries.Searches;
using RalmeVia.Module.PRPay22.CQRS.Queries.Stats;
using RalmeVia.Module.PRPay22.CQRS.Queries.Stats.Queries;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay22.Data.Indexes;
using RalmeVia.Module.PRPay22.Data.Reducers;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers.Informatives;
using RalmeVia.Module.PRPay22.Models.I480;
using Raven.Client;
using Raven.Client.Linq;
using simplyCQRS.Query;
using System;
using System.Linq;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class Informative48030SummaryQueryHandler
        : QueryHandler<Informative48030SummaryQuery, Informative48030SummaryReducer.Result>
    {
        /// <summary>
        /// Shared by every page query in Handle.
        /// </summary>
        private readonly IDocumentSession _session;

        public Informative48030SummaryQueryHandler(IDocumentSession session)
        {
            _session = session;

            // Handle sends a new query for each page, so a large company makes many requests in
            // one session. Lifting the cap lets that many requests run.
            _session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
        }

        /// <summary>
        /// Pages through the matching documents starting at page 1, adding each one into
        /// informativeValue. The loop runs again only while a page comes back with exactly 1024
        /// documents. For example, 2500 documents give pages of 1024, 1024 and 452, so there are
        /// three passes.
        /// </summary>
        public override Informative48030SummaryReducer.Result Handle(Informative48030SummaryQuery query)
        {
            Informative4806C_SearchQueryResult informative4806cs;

            // One-based page number handed to the paging helper as currentPage.
            int i = 1;
            // Running totals across all pages. Only this object is returned once the paging ends.
            Informative48030SummaryReducer.Result informativeValue = new Informative48030SummaryReducer.Result();
            do
            {

                // The CompanyId check runs before any query is built, so a missing company never
                // reaches the database.
                if (string.IsNullOrEmpty(query.CompanyId))
                    throw new ArgumentNullException("CompanyId");

                // Getting the active I480.6C documents of the company
                var informativesToSearch = _session.Query<Informative4806C, I4806CIndex>()
                .Customize(c => c.WaitForNonStaleResultsAsOfNow())
                    .Where(i480 => (i480.CompanyId == query.CompanyId && i480.SerialNumber > 0
                            && ((int)i480.DocumentType != (int)DocumentType.Deleted)
                                && (i480.AmendedBy == null || i480.AmendedBy == "")));

                // The statistics captured here are passed to the helper together with the query
                // that carries them.
                RavenQueryStatistics stats;
                var readStats = informativesToSearch.Statistics(out stats);

                // Asks for page i with status "All" and a page size of 1024. The loop condition
                // compares against the same 1024, so the two values must stay equal.
                informative4806cs = InformativeUntrackedCollectionHelper.GetCollection(_session, true, new InformativePagingModel()
                {
                    currentPage = i,
                    status = "All",
                    pageSize = 1024
                }, readStats, stats, new Informative4806C_SearchQueryResult()) as Informative4806C_SearchQueryResult;

                // When the helper reports no documents at all, the result is a fresh, all-zero
                // Result.
                if (informative4806cs.Total == 0)
                {
                    return new Informative48030SummaryReducer.Result();
                }
                else
                {
                    int j = 1;
                    foreach (var informative4806c in informative4806cs.Informative480)
                    {
                        // Counts documents across all pages, not per page.
                        informativeValue.TotalCount++;

                        // I480_6C data
                        var informativeData = informative4806c.InformativeLinesTotalByMonth;

                        // Create Months for I480_6C
                        I480_6CAmountPaid amountPaidJanuary = informativeData.January.Data.AmountPaid;
                        I480_6CAmountPaid amountPaidFebruary = informativeData.February.Data.AmountPaid;
                        I480_6CAmountPaid amountPaidMarch = informativeData.March.Data.AmountPaid;
                        I480_6CAmountPaid amountPaidApril = informativeData.April.Data.AmountPaid;
                        I480_6CAmountPaid amountPaidMay = informativeData.May.Data.AmountPaid;
                        I480_6CAmountPaid amountPaidJune = informativeData.June.Data.AmountPaid;
                        I480_6CAmountPaid amountPaidJuly = informativeData.July.Data.AmountPaid;
                        I480_6CAmountPaid amountPaidAugust = informativeData.August.Data.AmountPaid;
                        I480_6CAmountPaid amountPaidSeptember = informativeData.September.Data.AmountPaid;
                        I480_6CAmountPaid amountPaidOctober = informativeData.October.Data.AmountPaid;
                        I480_6CAmountPaid amountPaidNovember = informativeData.November.Data.AmountPaid;
                        I480_6CAmountPaid amountPaidDecember = informativeData.December.Data.AmountPaid;

                        I480_6CAmountWithheld taxWithheldJanuary = informativeData.January.Data.AmountWithheld;
                        I480_6CAmountWithheld taxWithheldFebruary = informativeData.February.Data.AmountWithheld;
                        I480_6CAmountWithheld taxWithheldMarch = informativeData.March.Data.AmountWithheld;
                        I480_6CAmountWithheld taxWithheldApril = informativeData.April.Data.AmountWithheld;
                        I480_6CAmountWithheld taxWithheldMay = informativeData.May.Data.AmountWithheld;
                        I480_6CAmountWithheld taxWithheldJune = informativeData.June.Data.AmountWithheld;
                        I480_6CAmountWithheld taxWithheldJuly = informativeData.July.Data.AmountWithheld;
                        I480_6CAmountWithheld taxWithheldAugust = informativeData.August.Data.AmountWithheld;
                        I480_6CAmountWithheld taxWithheldSeptember = informativeData.September.Data.AmountWithheld;
                        I480_6CAmountWithheld taxWithheldOctober = informativeData.October.Data.AmountWithheld;
                        I480_6CAmountWithheld taxWithheldNovember = informativeData.November.Data.AmountWithheld;
                        I480_6CAmountWithheld taxWithheldDecember = informativeData.December.Data.AmountWithheld;

                        // Sum of the total
                        informativeValue.Total += this.SumAmountPaidLines(amountPaidJanuary) +
                                    this.SumAmountPaidLines(amountPaidFebruary) +
                                    this.SumAmountPaidLines(amountPaidMarch) +
                                    this.SumAmountPaidLines(amountPaidApril) +
                                    this.SumAmountPaidLines(amountPaidMay) +
                                    this.SumAmountPaidLines(amountPaidJune) +
                                    this.SumAmountPaidLines(amountPaidJuly) +
                                    this.SumAmountPaidLines(amountPaidAugust) +
                                    this.SumAmountPaidLines(amountPaidSeptember) +
                                    this.SumAmountPaidLines(amountPaidOctober) +
                                    this.SumAmountPaidLines(amountPaidNovember) +
                                    this.SumAmountPaidLines(amountPaidDecember);

                        informativeValue.TotalWh += this.SumWithheldLines(taxWithheldJanuary) +
                                    this.SumWithheldLines(taxWithheldFebruary) +
                                    this.SumWithheldLines(taxWithheldMarch) +
                                    this.SumWithheldLines(taxWithheldApril) +
                                    this.SumWithheldLines(taxWithheldMay) +
                                    this.SumWithheldLines(taxWithheldJune) +
                                    this.SumWithheldLines(taxWithheldJuly) +
                                    this.SumWithheldLines(taxWithheldAugust) +
                                    this.SumWithheldLines(taxWithheldSeptember) +
                                    this.SumWithheldLines(taxWithheldOctober) +
                                    this.SumWithheldLines(taxWithheldNovember) +
                                    this.SumWithheldLines(taxWithheldDecember);

                        // Sum of the totals by month
                        informativeValue.AmountPaidJanuary += this.SumAmountPaidLines(amountPaidJanuary);
                        // Each month's paid and withheld fields get the same amounts that were
                        // just added to Total and TotalWh. So Total always equals the sum of the
                        // twelve AmountPaid months, and TotalWh equals the sum of the twelve
                        // TaxWithheld months. Example: if document A's January lines sum to 100
                        // and document B's to 50, AmountPaidJanuary ends at 150, and Total
                        // includes that 150.
                        informativeValue.TaxWithheldJanuary += this.SumWithheldLines(taxWithheldJanuary);

                        informativeValue.AmountPaidFebruary += this.SumAmountPaidLines(amountPaidFebruary);
                        informativeValue.TaxWithheldFebruary += this.SumWithheldLines(taxWithheldFebruary);

                        informativeValue.AmountPaidMarch += this.SumAmountPaidLines(amountPaidMarch);
                        informativeValue.TaxWithheldMarch += this.SumWithheldLines(taxWithheldMarch);

                        informativeValue.AmountPaidApril += this.SumAmountPaidLines(amountPaidApril);
                        informativeValue.TaxWithheldApril += this.SumWithheldLines(taxWithheldApril);

                        informativeValue.AmountPaidMay += this.SumAmountPaidLines(amountPaidMay);
                        informativeValue.TaxWithheldMay += this.SumWithheldLines(taxWithheldMay);

                        informativeValue.AmountPaidJune += this.SumAmountPaidLines(amountPaidJune);
                        informativeValue.TaxWithheldJune += this.SumWithheldLines(taxWithheldJune);

                        informativeValue.AmountPaidJuly += this.SumAmountPaidLines(amountPaidJuly);
                        informativeValue.TaxWithheldJuly += this.SumWithheldLines(taxWithheldJuly);

                        informativeValue.AmountPaidAugust += this.SumAmountPaidLines(amountPaidAugust);
                        informativeValue.TaxWithheldAugust += this.SumWithheldLines(taxWithheldAugust);

                        informativeValue.AmountPaidSeptember += this.SumAmountPaidLines(amountPaidSeptember);
                        informativeValue.TaxWithheldSeptember += this.SumWithheldLines(taxWithheldSeptember);

                        informativeValue.AmountPaidOctober += this.SumAmountPaidLines(amountPaidOctober);
                        informativeValue.TaxWithheldOctober += this.SumWithheldLines(taxWithheldOctober);

                        informativeValue.AmountPaidNovember += this.SumAmountPaidLines(amountPaidNovember);
                        informativeValue.TaxWithheldNovember += this.SumWithheldLines(taxWithheldNovember);

                        informativeValue.AmountPaidDecember += this.SumAmountPaidLines(amountPaidDecember);
                        informativeValue.TaxWithheldDecember += this.SumWithheldLines(taxWithheldDecember);

                        // Sum of the totals by line
                        this.SumTotalForEachLine(informativeValue, amountPaidJanuary, taxWithheldJanuary);
                        // Each month is passed separately, so every per-line field in the result
                        // ends as that line's sum over all twelve months of every document.
                        this.SumTotalForEachLine(informativeValue, amountPaidFebruary, taxWithheldFebruary);
                        this.SumTotalForEachLine(informativeValue, amountPaidMarch, taxWithheldMarch);
                        this.SumTotalForEachLine(informativeValue, amountPaidApril, taxWithheldApril);
                        this.SumTotalForEachLine(informativeValue, amountPaidMay, taxWithheldMay);
                        this.SumTotalForEachLine(informativeValue, amountPaidJune, taxWithheldJune);
                        this.SumTotalForEachLine(informativeValue, amountPaidJuly, taxWithheldJuly);
                        this.SumTotalForEachLine(informativeValue, amountPaidAugust, taxWithheldAugust);
                        this.SumTotalForEachLine(informativeValue, amountPaidSeptember, taxWithheldSeptember);
                        this.SumTotalForEachLine(informativeValue, amountPaidOctober, taxWithheldOctober);
                        this.SumTotalForEachLine(informativeValue, amountPaidNovember, taxWithheldNovember);
                        this.SumTotalForEachLine(informativeValue, amountPaidDecember, taxWithheldDecember);

                        // These two values are assigned rather than summed, so the result keeps
                        // the percents of the last document processed.
                        informativeValue.DividendsPercent = informative4806c.Data.DividendsPercent;
                        informativeValue.RoyaltiesPercent = informative4806c.Data.RoyaltiesPercent;

                        j++;
                    }
                }

                // Moves to the next page. The loop then stops as soon as a page holds fewer than
                // 1024 documents.
                i++;
            } while (informative4806cs.Informative480.Count == 1024);


            return informativeValue;
        }

        /// <summary>
        /// Adds all fifteen paid lines of one month. This includes
        /// PaymentsForServicesRenderedOutsideOfPuertoRico and OtherPaymentsNotSubjectWithholding,
        /// which have no matching terms in SumWithheldLines. Handle calls this twice for each month
        /// of each document, once for Total and once for the monthly field. The method only reads
        /// its argument, so both calls give the same amount.
        /// </summary>
        public decimal SumAmountPaidLines(I480_6CAmountPaid amountPaid)
        {
            return amountPaid.SalariesWagesCompensations +
                    amountPaid.ServicesRenderedIndependentContractors +
                    amountPaid.CompensationPaidByIntlAsscFedSportTeam +
                    amountPaid.SaleOfProperty +
                    amountPaid.Dividends +
                    amountPaid.Dividends10 +
                    amountPaid.Dividends15 +
                    amountPaid.Royalties +
                    amountPaid.RoyaltiesGreater10Pct +
                    amountPaid.Interest +
                    amountPaid.Rents +
                    amountPaid.PublicShows +
                    amountPaid.Others +
                    amountPaid.PaymentsForServicesRenderedOutsideOfPuertoRico +
                    amountPaid.OtherPaymentsNotSubjectWithholding;
        }

        /// <summary>
        /// Adds thirteen withheld lines of one month. ProfesionalAndAdvisorAct48 is not among them,
        /// so it never reaches TotalWh or the monthly TaxWithheld fields.
        /// </summary>
        public decimal SumWithheldLines(I480_6CAmountWithheld amountWithheld)
        {
            return amountWithheld.SalariesWagesCompensations +
                    amountWithheld.ServicesRenderedIndependentContractors +
                    amountWithheld.CompensationPaidByIntlAsscFedSportTeam +
                    amountWithheld.SaleOfProperty +
                    amountWithheld.Dividends +
                    amountWithheld.Dividends10 +
                    amountWithheld.Dividends15 +
                    amountWithheld.Royalties +
                    amountWithheld.RoyaltiesGreater10Pct +
                    amountWithheld.Interest +
                    amountWithheld.Rents +
                    amountWithheld.PublicShows +
                    amountWithheld.Others;
        }

        /// <summary>
        /// Changes summary in place. Each paid line goes into the summary field with the same name,
        /// and each withheld line goes into that name with a Wh suffix. Handle calls it once per
        /// month per document, so a paid Rents of 10 in every month of two documents gives Rents
        /// 240.
        /// </summary>
        public void SumTotalForEachLine(Informative48030SummaryReducer.Result summary, I480_6CAmountPaid amountPaid, I480_6CAmountWithheld amountWithheld)
        {
            summary.SalariesWagesCompensations += amountPaid.SalariesWagesCompensations;
            summary.ServicesRenderedIndependentContractors += amountPaid.ServicesRenderedIndependentContractors;
            summary.CompensationPaidByIntlAsscFedSportTeam += amountPaid.CompensationPaidByIntlAsscFedSportTeam;
            summary.SaleOfProperty += amountPaid.SaleOfProperty;
            summary.Dividends += amountPaid.Dividends;
            summary.Dividends10 += amountPaid.Dividends10;
            summary.Dividends15 += amountPaid.Dividends15;
            summary.Royalties += amountPaid.Royalties;
            summary.RoyaltiesGreater10Pct += amountPaid.RoyaltiesGreater10Pct;
            summary.Interest += amountPaid.Interest;
            summary.Rents += amountPaid.Rents;
            summary.PublicShows += amountPaid.PublicShows;
            summary.Others += amountPaid.Others;
            summary.PaymentsForServicesRenderedOutsideOfPuertoRico +=
                    amountPaid.PaymentsForServicesRenderedOutsideOfPuertoRico;
            summary.OtherPaymentsNotSubjectWithholding += amountPaid.OtherPaymentsNotSubjectWithholding;

            summary.SalariesWagesCompensationsWh += amountWithheld.SalariesWagesCompensations;
            summary.ServicesRenderedIndependentContractorsWh += amountWithheld.ServicesRenderedIndependentContractors;
            summary.CompensationPaidByIntlAsscFedSportTeamWh +=
                    amountWithheld.CompensationPaidByIntlAsscFedSportTeam;
            summary.SaleOfPropertyWh += amountWithheld.SaleOfProperty;
            summary.DividendsWh += amountWithheld.Dividends;
            summary.Dividends10Wh += amountWithheld.Dividends10;
            summary.Dividends15Wh += amountWithheld.Dividends15;
            summary.RoyaltiesWh += amountWithheld.Royalties;
            summary.RoyaltiesGreater10PctWh += amountWithheld.RoyaltiesGreater10Pct;
            summary.InterestWh += amountWithheld.Interest;
            summary.RentsWh += amountWithheld.Rents;
            summary.PublicShowsWh += amountWithheld.PublicShows;
            summary.OthersWh += amountWithheld.Others;
            // This is the only place ProfesionalAndAdvisorAct48 is added up. It has no paid
            // counterpart and no Wh suffix on the summary side.
            summary.ProfesionalAndAdvisorAct48 += amountWithheld.ProfesionalAndAdvisorAct48;
        }
    }
}
