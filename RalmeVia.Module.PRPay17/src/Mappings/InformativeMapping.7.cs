/*
 * Builds informative return entities from summary reducer results by copying each reducer total
 * into the matching entity field. Each mapper creates one entity with three pieces: the company
 * id; a first part of income-type lines, each a TypeOfIncome built from an amount and its Wh
 * value; and a second part of twelve MonthAmount entries pairing amount paid with tax withheld per
 * month. No totals or checks are computed here, so any sum or validation has to come from the
 * reducer result or the entity types. The shared MoneyFormat string is the only state the class
 * holds.
 */
namespace RalmeVia.Module.PRPay17.Mappings
{
    using System.Linq.Expressions;
    using System.Reflection;

    using RalmeVia.Module.PRPay17.Data.Entities;
    using RalmeVia.Module.PRPay17.Data.Entities.Informatives;
    using RalmeVia.Module.PRPay17.Data.Reducers;
    using RalmeVia.Module.PRPay17.Data.Entities.PaymentTypes;
    using RalmeVia.Module.PRPay17.Data.Enums;
    using RalmeVia.Module.PRPay17.Resources;
    using RalmeVia.Utils.Extensions;

    public static partial class InformativeMapping
    {
        /// <summary>
        /// Custom .NET numeric format: each # is an optional digit, the 0 before the decimal point
        /// forces at least one integer digit, and the two trailing 0s force exactly two decimals.
        /// So 1234.5 formats as "1,234.50" and 0 as "0.00". The comma and point are rendered with
        /// the separators of the culture in use when formatting. As a public static field that is
        /// not readonly, any assignment to it changes the format for every caller.
        /// </summary>
        public static string MoneyFormat = "###,###,##0.00";

        #region Reducers

        /// <summary>
        /// Produces an I480_6B1 from an Informative4806B1SummaryReducer result as a straight copy
        /// with no arithmetic. Calling it twice on the same result yields two separate entities
        /// holding equal values.
        /// </summary>
        public static I480_6B1 Map6B1FromReducer(Informative4806B1SummaryReducer.Result reducerResult)
        {
            // Part1 has ten income lines. Only the individual and corporation lines pass a third
            // argument, the expense totals; the other eight use the two-argument TypeOfIncome
            // constructor. Part2 is filled month by month from paired reducer fields, so a field
            // wired to the wrong month would not be caught here.
            var informative = new I480_6B1
            {
                CompanyId = reducerResult.CompanyId,
                Part1 =
                    new I480_6B1Part1
                    {
                        ServicesRenderedByIndividuals = new TypeOfIncome(reducerResult.PaymentsIndividual, reducerResult.PaymentsIndividualWh, reducerResult.IndividualExpenses),
                        ServicesRenderedByCorporationsAndPartnership = new TypeOfIncome(reducerResult.PaymentsCorporation, reducerResult.PaymentsCorporationWh, reducerResult.CorporationExpenses),
                        JudicialOrExtrajudicialIndemnification = new TypeOfIncome(reducerResult.PaymentsJudicial, reducerResult.PaymentsJudicialWh),
                        DividendsPreferentialRateSpecialAct = new TypeOfIncome(reducerResult.Dividends5, reducerResult.Dividends5Wh),
                        DividendsWithhold15 = new TypeOfIncome(reducerResult.Dividends15, reducerResult.Dividends15Wh),
                        CompensationPaidSport = new TypeOfIncome(reducerResult.CompensationSports, reducerResult.CompensationSportsWh),
                        InterestUnderSection1023_04 = new TypeOfIncome(reducerResult.Interest102304, reducerResult.Interest102304Wh),
                        InterestUnderSection1023_05b = new TypeOfIncome(reducerResult.Interest102305, reducerResult.Interest102305Wh),
                        DividendsFromIndustrialDevelopmentIncome = new TypeOfIncome(reducerResult.DividendsIndustrial, reducerResult.DividendsIndustrialWh),
                        OtherPayments = new TypeOfIncome(reducerResult.OtherPayments, reducerResult.OtherPaymentsWh),
                    },
                Part2 =
                    new I480_6B1Part2
                    {
                        January = new MonthAmount(reducerResult.AmountPaidJanuary, reducerResult.TaxWithheldJanuary),
                        February = new MonthAmount(reducerResult.AmountPaidFebruary, reducerResult.TaxWithheldFebruary),
                        March = new MonthAmount(reducerResult.AmountPaidMarch, reducerResult.TaxWithheldMarch),
                        April = new MonthAmount(reducerResult.AmountPaidApril, reducerResult.TaxWithheldApril),
                        May = new MonthAmount(reducerResult.AmountPaidMay, reducerResult.TaxWithheldMay),
                        June = new MonthAmount(reducerResult.AmountPaidJune, reducerResult.TaxWithheldJune),
                        July = new MonthAmount(reducerResult.AmountPaidJuly, reducerResult.TaxWithheldJuly),
                        August = new MonthAmount(reducerResult.AmountPaidAugust, reducerResult.TaxWithheldAugust),
                        September = new MonthAmount(reducerResult.AmountPaidSeptember, reducerResult.TaxWithheldSeptember),
                        October = new MonthAmount(reducerResult.AmountPaidOctober, reducerResult.TaxWithheldOctober),
                        November = new MonthAmount(reducerResult.AmountPaidNovember, reducerResult.TaxWithheldNovember),
                        December = new MonthAmount(reducerResult.AmountPaidDecember, reducerResult.TaxWithheldDecember)
                    }
            };

            // The entity is only built and returned, not saved; persisting or attaching it is left
            // to the caller.
            return informative;
        }

        /// <summary>
        /// Same shape as Map6B1FromReducer but for I480_30, with thirteen Part1 lines and two
        /// percentage fields copied at the top level.
        /// </summary>
        public static I480_30 Map30FromReducer(Informative48030SummaryReducer.Result reducerResult)
        {
            // DividendsPercent and RoyaltiesPercent are copied as given rather than derived from
            // the Dividends or Royalties lines, so nothing here keeps them consistent with those
            // amounts. Every Part1 line uses the two-argument TypeOfIncome constructor. Dividends,
            // Dividends10 and Dividends15 stay separate lines and are not combined.
            var informative = new I480_30
            {
                CompanyId = reducerResult.CompanyId,
                DividendsPercent = reducerResult.DividendsPercent,
                RoyaltiesPercent = reducerResult.RoyaltiesPercent,
                Part1 =
                    new I480_30Part1
                    {
                        SalariesWagesCompensations = new TypeOfIncome(reducerResult.SalariesWagesCompensations, reducerResult.SalariesWagesCompensationsWh),
                        ServicesRenderedIndependentContractors = new TypeOfIncome(reducerResult.ServicesRenderedIndependentContractors, reducerResult.ServicesRenderedIndependentContractorsWh),
                        CompensationPaidByIntlAsscFedSportTeam = new TypeOfIncome(reducerResult.CompensationPaidByIntlAsscFedSportTeam, reducerResult.CompensationPaidByIntlAsscFedSportTeamWh),
                        SaleOfProperty = new TypeOfIncome(reducerResult.SaleOfProperty, reducerResult.SaleOfPropertyWh),
                        Dividends = new TypeOfIncome(reducerResult.Dividends, reducerResult.DividendsWh),
                        Dividends10 = new TypeOfIncome(reducerResult.Dividends10, reducerResult.Dividends10Wh),
                        Dividends15 = new TypeOfIncome(reducerResult.Dividends15, reducerResult.Dividends15Wh),
                        Royalties = new TypeOfIncome(reducerResult.Royalties, reducerResult.RoyaltiesWh),
                        RoyaltiesGreater10Pct = new TypeOfIncome(reducerResult.RoyaltiesGreater10Pct, reducerResult.RoyaltiesGreater10PctWh),
                        Interest = new TypeOfIncome(reducerResult.Interest, reducerResult.InterestWh),
                        Rents = new TypeOfIncome(reducerResult.Rents, reducerResult.RentsWh),
                        PublicShows = new TypeOfIncome(reducerResult.PublicShows, reducerResult.PublicShowsWh),
                        Others = new TypeOfIncome(reducerResult.Others, reducerResult.OthersWh)
                    },
                Part2 =
                    new I480_30Part2
                    {
                        January = new MonthAmount(reducerResult.AmountPaidJanuary, reducerResult.TaxWithheldJanuary),
                        February = new MonthAmount(reducerResult.AmountPaidFebruary, reducerResult.TaxWithheldFebruary),
                        March = new MonthAmount(reducerResult.AmountPaidMarch, reducerResult.TaxWithheldMarch),
                        April = new MonthAmount(reducerResult.AmountPaidApril, reducerResult.TaxWithheldApril),
                        May = new MonthAmount(reducerResult.AmountPaidMay, reducerResult.TaxWithheldMay),
                        June = new MonthAmount(reducerResult.AmountPaidJune, reducerResult.TaxWithheldJune),
                        July = new MonthAmount(reducerResult.AmountPaidJuly, reducerResult.TaxWithheldJuly),
                        August = new MonthAmount(reducerResult.AmountPaidAugust, reducerResult.TaxWithheldAugust),
                        September = new MonthAmount(reducerResult.AmountPaidSeptember, reducerResult.TaxWithheldSeptember),
                        October = new MonthAmount(reducerResult.AmountPaidOctober, reducerResult.TaxWithheldOctober),
                        November = new MonthAmount(reducerResult.AmountPaidNovember, reducerResult.TaxWithheldNovember),
                        December = new MonthAmount(reducerResult.AmountPaidDecember, reducerResult.TaxWithheldDecember)
                    }
            };

            // As with the 6B1 mapper, each call returns a new, unsaved entity.
            return informative;
        }

        #endregion



    }
}
