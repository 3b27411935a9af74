/*
 * Builds a single company-wide summary by streaming every Informative48030SummaryReducer result
 * for a company and adding them field by field into one fresh Result. Each income category has an
 * amount and a withheld (Wh) amount, and there are twelve monthly paid and withheld pairs. After
 * the stream ends, the thirteen category amounts and their withholdings are summed into Total and
 * TotalWh. The monthly figures do not feed those totals.
 */
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using RalmeVia.Module.PRPay22.Data.Reducers;
using Raven.Abstractions.Data;
using Raven.Client;
using simplyCQRS.Query;
using System.Linq;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class Informative48030SummaryQuery : IQuery
    {
        public string CompanyId { get; set; }
    }

    public class Informative48030SummaryQueryHandler : QueryHandler<Informative48030SummaryQuery, Informative48030SummaryReducer.Result>
    {
        private readonly IDocumentSession _session;

        public Informative48030SummaryQueryHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override Informative48030SummaryReducer.Result Handle(Informative48030SummaryQuery query)
        {
            // Starts from a new Result so every sum begins at zero. With no matching rows, the
            // method returns all zeros and a TotalCount of 0.
            var result = new Informative48030SummaryReducer.Result();

            // Streaming reads all matches without the query page-size limit, and the streamed
            // results are not tracked by the session. CompanyId is compared exactly as given, with
            // no GetStringId expansion. It must therefore match the form stored in the reducer
            // output.
            using (var stream = _session
                .Advanced
                .Stream(_session.Query<Informative48030SummaryReducer.Result, Informative48030SummaryReducer>()
                    .Where(x => x.CompanyId == query.CompanyId)))
            {
                // One pass per reduced row. Each row holds that row's sums, and they are
                // accumulated here; for example, rows with Dividends 100 and 50 give 150.
                while (stream.MoveNext())
                {
                    // Category amounts and their withholdings are summed in pairs, so a new
                    // category needs both lines here and a term in each total below.
                    result.SalariesWagesCompensations += stream.Current.Document.SalariesWagesCompensations;
                    result.SalariesWagesCompensationsWh += stream.Current.Document.SalariesWagesCompensationsWh;
                    result.ServicesRenderedIndependentContractors += stream.Current.Document.ServicesRenderedIndependentContractors;
                    result.ServicesRenderedIndependentContractorsWh += stream.Current.Document.ServicesRenderedIndependentContractorsWh;
                    result.CompensationPaidByIntlAsscFedSportTeam += stream.Current.Document.CompensationPaidByIntlAsscFedSportTeam;
                    result.CompensationPaidByIntlAsscFedSportTeamWh += stream.Current.Document.CompensationPaidByIntlAsscFedSportTeamWh;
                    result.SaleOfProperty += stream.Current.Document.SaleOfProperty;
                    result.SaleOfPropertyWh += stream.Current.Document.SaleOfPropertyWh;
                    result.Dividends += stream.Current.Document.Dividends;
                    result.DividendsWh += stream.Current.Document.DividendsWh;
                    result.Dividends10 += stream.Current.Document.Dividends10;
                    result.Dividends10Wh += stream.Current.Document.Dividends10Wh;
                    result.Dividends15 += stream.Current.Document.Dividends15;
                    result.Dividends15Wh += stream.Current.Document.Dividends15Wh;
                    result.Royalties += stream.Current.Document.Royalties;
                    result.RoyaltiesWh += stream.Current.Document.RoyaltiesWh;
                    result.RoyaltiesGreater10Pct += stream.Current.Document.RoyaltiesGreater10Pct;
                    result.RoyaltiesGreater10PctWh += stream.Current.Document.RoyaltiesGreater10PctWh;
                    result.Interest += stream.Current.Document.Interest;
                    result.InterestWh += stream.Current.Document.InterestWh;
                    result.Rents += stream.Current.Document.Rents;
                    result.RentsWh += stream.Current.Document.RentsWh;
                    result.PublicShows += stream.Current.Document.PublicShows;
                    result.PublicShowsWh += stream.Current.Document.PublicShowsWh;
                    result.Others += stream.Current.Document.Others;
                    result.OthersWh += stream.Current.Document.OthersWh;
                    // The monthly paid and withheld pairs are accumulated the same way. They are
                    // reported as-is and not added into Total or TotalWh.
                    result.AmountPaidJanuary += stream.Current.Document.AmountPaidJanuary;
                    result.TaxWithheldJanuary += stream.Current.Document.TaxWithheldJanuary;
                    result.AmountPaidFebruary += stream.Current.Document.AmountPaidFebruary;
                    result.TaxWithheldFebruary += stream.Current.Document.TaxWithheldFebruary;
                    result.AmountPaidMarch += stream.Current.Document.AmountPaidMarch;
                    result.TaxWithheldMarch += stream.Current.Document.TaxWithheldMarch;
                    result.AmountPaidApril += stream.Current.Document.AmountPaidApril;
                    result.TaxWithheldApril += stream.Current.Document.TaxWithheldApril;
                    result.AmountPaidMay += stream.Current.Document.AmountPaidMay;
                    result.TaxWithheldMay += stream.Current.Document.TaxWithheldMay;
                    result.AmountPaidJune += stream.Current.Document.AmountPaidJune;
                    result.TaxWithheldJune += stream.Current.Document.TaxWithheldJune;
                    result.AmountPaidJuly += stream.Current.Document.AmountPaidJuly;
                    result.TaxWithheldJuly += stream.Current.Document.TaxWithheldJuly;
                    result.AmountPaidAugust += stream.Current.Document.AmountPaidAugust;
                    result.TaxWithheldAugust += stream.Current.Document.TaxWithheldAugust;
                    result.AmountPaidSeptember += stream.Current.Document.AmountPaidSeptember;
                    result.TaxWithheldSeptember += stream.Current.Document.TaxWithheldSeptember;
                    result.AmountPaidOctober += stream.Current.Document.AmountPaidOctober;
                    result.TaxWithheldOctober += stream.Current.Document.TaxWithheldOctober;
                    result.AmountPaidNovember += stream.Current.Document.AmountPaidNovember;
                    result.TaxWithheldNovember += stream.Current.Document.TaxWithheldNovember;
                    result.AmountPaidDecember += stream.Current.Document.AmountPaidDecember;
                    result.TaxWithheldDecember += stream.Current.Document.TaxWithheldDecember;
                    // Deleted rows still add their amounts above, but they are left out of the
                    // count.
                    if (stream.Current.Document.DocumentType != DocumentType.Deleted)
                    {
                        result.TotalCount++;
                    }
                    // The percents are overwritten on each row rather than summed, so the last row
                    // streamed decides the value. With no rows they keep their defaults.
                    result.DividendsPercent = stream.Current.Document.DividendsPercent;
                    result.RoyaltiesPercent = stream.Current.Document.RoyaltiesPercent;
                }
            }

            // Total is the sum of the thirteen category amounts. Because result was freshly
            // created, += here gives the same value as a plain assignment.
            result.Total += (result.SalariesWagesCompensations +
                             result.ServicesRenderedIndependentContractors +
                             result.CompensationPaidByIntlAsscFedSportTeam +
                             result.SaleOfProperty +
                             result.Dividends +
                             result.Dividends10 +
                             result.Dividends15 +
                             result.Royalties +
                             result.RoyaltiesGreater10Pct +
                             result.Interest +
                             result.Rents +
                             result.PublicShows +
                             result.Others);

            // TotalWh adds up the withholdings of the same thirteen categories, matching Total
            // term for term.
            result.TotalWh += (result.SalariesWagesCompensationsWh +
                               result.ServicesRenderedIndependentContractorsWh +
                               result.CompensationPaidByIntlAsscFedSportTeamWh +
                               result.SaleOfPropertyWh +
                               result.DividendsWh +
                               result.Dividends10Wh +
                               result.Dividends15Wh +
                               result.RoyaltiesWh +
                               result.RoyaltiesGreater10PctWh +
                               result.InterestWh +
                               result.RentsWh +
                               result.PublicShowsWh +
                               result.OthersWh);

            return result;
        }
    }
}
