/*
 * Builds the 4806B1 summary for one company. The handler streams every row of
 * Informative4806B1SummaryReducer whose CompanyId matches the query unchanged. It sums each
 * payment category with its withheld counterpart, the individual and corporation expenses, and the
 * twelve monthly paid and withheld amounts into one Result. It counts rows not marked Deleted.
 * After the stream it derives Total and TotalWh from eleven categories and fills the two expense
 * totals.
 */
using simplyCQRS.Query;
using RalmeVia.Module.PRPay17.Data.Reducers;
using RalmeVia.Data;
using Raven.Client;
using System.Linq;
using RalmeVia.Module.PRPay17.Data.Entities.Informatives;

namespace RalmeVia.Module.PRPay17.CQRS.Queries
{
    public class Informative4806B1SummaryQuery : IQuery
    {
        public string CompanyId { get; set; }
    }

    public class Informative4806B1SummaryQueryHandler : QueryHandler<Informative4806B1SummaryQuery, Informative4806B1SummaryReducer.Result>
    {
        private readonly IDocumentSession _session;

        public Informative4806B1SummaryQueryHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override Informative4806B1SummaryReducer.Result Handle(Informative4806B1SummaryQuery query)
        {

            // The grand totals below use += onto this fresh Result, so they include whatever
            // values a new Result starts with.
            var result = new Informative4806B1SummaryReducer.Result();

            // Streaming reads all matching reduced rows rather than one page, so the sums cover
            // every row for the company.
            using (var stream = _session.Advanced.Stream(_session
                .Query<Informative4806B1SummaryReducer.Result, Informative4806B1SummaryReducer>()
                .Where(x => x.CompanyId == query.CompanyId)))
            {
                while (stream.MoveNext())
                {
                    // Expenses are kept apart from the payment categories and never enter Total or
                    // TotalWh.
                    result.IndividualExpenses += stream.Current.Document.IndividualExpenses;
                    result.CorporationExpenses += stream.Current.Document.CorporationExpenses;

                    // Each payment category has a withheld field with a Wh suffix. Total sums only
                    // the category amounts, and TotalWh sums only the Wh fields.
                    result.PaymentsIndividual += stream.Current.Document.PaymentsIndividual;
                    result.PaymentsIndividualWh += stream.Current.Document.PaymentsIndividualWh;
                    result.PaymentsCorporation += stream.Current.Document.PaymentsCorporation;
                    result.PaymentsCorporationWh += stream.Current.Document.PaymentsCorporationWh;
                    result.PaymentsJudicial += stream.Current.Document.PaymentsJudicial;
                    result.PaymentsJudicialWh += stream.Current.Document.PaymentsJudicialWh;
                    result.Dividends5 += stream.Current.Document.Dividends5;
                    result.Dividends5Wh += stream.Current.Document.Dividends5Wh;
                    result.Interest102304 += stream.Current.Document.Interest102304;
                    result.Interest102304Wh += stream.Current.Document.Interest102304Wh;
                    result.Dividends15 += stream.Current.Document.Dividends15;
                    result.Dividends15Wh += stream.Current.Document.Dividends15Wh;
                    result.DividendsIndustrial += stream.Current.Document.DividendsIndustrial;
                    result.DividendsIndustrialWh += stream.Current.Document.DividendsIndustrialWh;
                    result.Interest102305 += stream.Current.Document.Interest102305;
                    result.Interest102305Wh += stream.Current.Document.Interest102305Wh;
                    result.CompensationSports += stream.Current.Document.CompensationSports;
                    result.CompensationSportsWh += stream.Current.Document.CompensationSportsWh;
                    result.DividendsAct142017 += stream.Current.Document.DividendsAct142017;
                    result.DividendsAct142017Wh += stream.Current.Document.DividendsAct142017Wh;
                    result.OtherPayments += stream.Current.Document.OtherPayments;
                    result.OtherPaymentsWh += stream.Current.Document.OtherPaymentsWh;

                    // The monthly paid and withheld sums are returned as is; no grand total below
                    // uses them.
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

                    // Deleted rows still add their amounts above, but only other rows add to
                    // TotalCount.
                    if (stream.Current.Document.DocumentType != DocumentType.Deleted)
                    {
                        result.TotalCount++;
                    }
                }
            }

            // Example: PaymentsIndividual 100 and Dividends5 50, with the other nine categories at
            // 0, add 150 to Total. Expenses and monthly figures are not part of this sum.
            result.Total +=
                result.PaymentsIndividual +
                result.PaymentsCorporation +
                result.PaymentsJudicial +
                result.Dividends5 +
                result.Interest102304 +
                result.Dividends15 +
                result.DividendsIndustrial +
                result.Interest102305 +
                result.CompensationSports +
                result.DividendsAct142017 +
                result.OtherPayments;

            // Uses the same eleven categories as Total, in withheld form, so the two totals stay
            // comparable.
            result.TotalWh +=
                result.PaymentsIndividualWh +
                result.PaymentsCorporationWh +
                result.PaymentsJudicialWh +
                result.Dividends5Wh +
                result.Interest102304Wh +
                result.Dividends15Wh +
                result.DividendsIndustrialWh +
                result.Interest102305Wh +
                result.CompensationSportsWh +
                result.DividendsAct142017Wh +
                result.OtherPaymentsWh;

            // These expense totals are the summed expense fields, added onto the starting value of
            // a new Result.
            result.TotalIndividualExpenses +=
                result.IndividualExpenses;

            result.TotalCorporationExpenses +=
                result.CorporationExpenses;

            return result;
        }
    }
}
