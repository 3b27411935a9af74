/*
 * Converts the summary results of several reducers into informative-return entities, with one
 * static method per form. Each method reads one reducer result, copies its company id, count and
 * figures, and builds a new entity. The 6B1 and 30 forms are split into a part of income-type rows
 * and a part of twelve monthly amounts. The methods share no state and can be called in any order.
 * Nothing is summed or recomputed here: every total on an entity is whatever the reducer already
 * produced.
 */
using AutoMapper;
using RalmeVia.Module.PRPay18.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay18.Data.Entities.Informatives;
using RalmeVia.Module.PRPay18.Data.Reducers;

namespace RalmeVia.Module.PRPay18.Mappings
{
    /// <summary>
    /// Holds stateless mapping functions. Callers pass a reducer result and get back a new entity
    /// whose only link to the input is the copied values.
    /// </summary>
    public static class InformativeMapping
    {
        /// <summary>
        /// Custom numeric format with group separators and exactly two decimals, so 1234567.5
        /// renders as "1,234,567.50" and 0 as "0.00". It is a static field rather than a constant,
        /// so an assignment to it is seen by every caller in the process.
        /// </summary>
        public static string MoneyFormat = "###,###,##0.00";

        /// <summary>
        /// Builds the 6B1 entity from its reducer summary. The argument is not checked for null, so
        /// a missing result fails at the first member read instead of producing an empty entity.
        /// </summary>
        public static I480_6B1 Map6B1FromReducer(Informative4806B1SummaryReducer.Result reducerResult)
        {
            // Each TypeOfIncome gets the reducer's amount, withheld (Wh) and expense values in
            // that argument order. Only the individual and corporation service rows carry
            // expenses; the other rows pass 0m. Reimbursed expenses and health-provider payments
            // have amounts but 0m withheld. The special contribution row is the reverse: its
            // reducer value goes into the second slot and the amount is 0m. Part2 pairs each
            // month's amount paid with its tax withheld, from twelve separate reducer fields
            // rather than from Part1.
            return new I480_6B1()
            {
                CompanyId = reducerResult.CompanyId,
                TotalCount = reducerResult.TotalCount.ToString(),
                Part1 = new I480_6B1Part1()
                {
                    ServicesRenderedByIndividuals = new TypeOfIncome(reducerResult.PaymentsIndividual, reducerResult.PaymentsIndividualWh, reducerResult.IndividualExpenses),
                    ServicesRenderedByCorporationsAndPartnership = new TypeOfIncome(reducerResult.PaymentsCorporation, reducerResult.PaymentsCorporationWh, reducerResult.CorporationExpenses),
                    JudicialOrExtrajudicialIndemnification = new TypeOfIncome(reducerResult.PaymentsJudicial, reducerResult.PaymentsJudicialWh, 0m),
                    DividendsPreferentialRateSpecialAct = new TypeOfIncome(reducerResult.Dividends5, reducerResult.Dividends5Wh, 0m),
                    DividendsWithhold15 = new TypeOfIncome(reducerResult.Dividends15, reducerResult.Dividends15Wh, 0m),
                    CompensationPaidSport = new TypeOfIncome(reducerResult.CompensationSports, reducerResult.CompensationSportsWh, 0m),
                    InterestUnderSection1023_04 = new TypeOfIncome(reducerResult.Interest102304, reducerResult.Interest102304Wh, 0m),
                    InterestUnderSection1023_05b = new TypeOfIncome(reducerResult.Interest102305, reducerResult.Interest102305Wh, 0m),
                    DividendsFromIndustrialDevelopmentIncome = new TypeOfIncome(reducerResult.DividendsIndustrial, reducerResult.DividendsIndustrialWh, 0m),
                    OtherPayments = new TypeOfIncome(reducerResult.OtherPayments, reducerResult.OtherPaymentsWh, 0m),
                    DividendsAct142017 = new TypeOfIncome(reducerResult.DividendsAct142017, reducerResult.DividendsAct142017Wh, 0m),
                    ReimbursedExpenses = new TypeOfIncome(reducerResult.ReimbursedExpenses, 0m, 0m),
                    ResponsibilityPaymentHealthProviders = new TypeOfIncome(reducerResult.ResponsibilityPaymentHealthProviders, 0m, 0m),
                    SpecialContributionProfessionalAdvisoryAct482013 = new TypeOfIncome(0m, reducerResult.SpecialContributionProfessionalAdvisoryAct482013, 0m)
                },
                Part2 = new I480_6B1Part2()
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
        }

        /// <summary>
        /// Builds the 30 entity. Like the 6B1 mapping, it reads the reducer result without a null
        /// check.
        /// </summary>
        public static I480_30 Map30FromReducer(Informative48030SummaryReducer.Result reducerResult)
        {
            // The dividend and royalty percentages and the professional advisory field are copied
            // unchanged at the top level, next to the count. All thirteen Part1 rows pass 0m as
            // the third argument, so each row differs only in its first two values. For example, a
            // Dividends10 of 500 with 50 withheld becomes a row of 500, 50, 0. Part2 uses the same
            // month-by-month pairing as the 6B1 mapping.
            return new I480_30()
            {
                CompanyId = reducerResult.CompanyId,
                DividendsPercent = reducerResult.DividendsPercent,
                RoyaltiesPercent = reducerResult.RoyaltiesPercent,
                ProfesionalAndAdvisorAct48 = reducerResult.ProfesionalAndAdvisorAct48,
                TotalCount = reducerResult.TotalCount.ToString(),
                Part1 = new I480_30Part1()
                {
                    SalariesWagesCompensations = new TypeOfIncome(reducerResult.SalariesWagesCompensations, reducerResult.SalariesWagesCompensationsWh, 0m),
                    ServicesRenderedIndependentContractors = new TypeOfIncome(reducerResult.ServicesRenderedIndependentContractors, reducerResult.ServicesRenderedIndependentContractorsWh, 0m),
                    CompensationPaidByIntlAsscFedSportTeam = new TypeOfIncome(reducerResult.CompensationPaidByIntlAsscFedSportTeam, reducerResult.CompensationPaidByIntlAsscFedSportTeamWh, 0m),
                    SaleOfProperty = new TypeOfIncome(reducerResult.SaleOfProperty, reducerResult.SaleOfPropertyWh, 0m),
                    Dividends = new TypeOfIncome(reducerResult.Dividends, reducerResult.DividendsWh, 0m),
                    Dividends10 = new TypeOfIncome(reducerResult.Dividends10, reducerResult.Dividends10Wh, 0m),
                    Dividends15 = new TypeOfIncome(reducerResult.Dividends15, reducerResult.Dividends15Wh, 0m),
                    Royalties = new TypeOfIncome(reducerResult.Royalties, reducerResult.RoyaltiesWh, 0m),
                    RoyaltiesGreater10Pct = new TypeOfIncome(reducerResult.RoyaltiesGreater10Pct, reducerResult.RoyaltiesGreater10PctWh, 0m),
                    Interest = new TypeOfIncome(reducerResult.Interest, reducerResult.InterestWh, 0m),
                    Rents = new TypeOfIncome(reducerResult.Rents, reducerResult.RentsWh, 0m),
                    PublicShows = new TypeOfIncome(reducerResult.PublicShows, reducerResult.PublicShowsWh, 0m),
                    Others = new TypeOfIncome(reducerResult.Others, reducerResult.OthersWh, 0m)
                },
                Part2 = new I480_30Part2()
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
        }

        /// <summary>
        /// Builds the 7C1 entity, which has no parts and no monthly breakdown; it is a flat set of
        /// withheld amounts.
        /// </summary>
        public static I480_7C1 Map7C1FromReducer(Informative4807C1SummaryReducer.Result reducerResult)
        {
            // Each withheld field is copied one-to-one from the reducer. TotalTaxWithheld is also
            // copied rather than summed from the lines above it, so it matches those lines only if
            // the reducer keeps it so. TotalCount becomes text through its default ToString, as in
            // the other mappings.
            return new I480_7C1()
            {
                CompanyId = reducerResult.CompanyId,
                TotalCount = reducerResult.TotalCount.ToString(),
                TaxWithheldPeriodicPaymentsQualifiedGovernmentalPlans = reducerResult.TaxWithheldPeriodicPaymentsQualifiedGovernmentalPlans,
                TaxWithheldFromLumpSumDistributions20 = reducerResult.TaxWithheldFromLumpSumDistributions20,
                TaxWithheldFromLumpSumDistributions10 = reducerResult.TaxWithheldFromLumpSumDistributions10,
                TaxWithheldDistributionsNonQualifiedPlans = reducerResult.TaxWithheldDistributionsNonQualifiedPlans,
                TaxWithheldOtherDistributionsQualifiedPlans10 = reducerResult.TaxWithheldOtherDistributionsQualifiedPlans10,
                TaxWithheldAnnuities = reducerResult.TaxWithheldAnnuities,
                TaxWithheldRolloverQualifiedPlanNonDeductibleIndividualRetirementAccount =
                    reducerResult.TaxWithheldRolloverQualifiedPlanNonDeductibleIndividualRetirementAccount,
                TaxWithheldDistributionsRetirementSavingsAccountProgram10 =
                    reducerResult.TaxWithheldDistributionsRetirementSavingsAccountProgram10,
                TaxWithheldRolloverRetirementSavingsAccountProgramNonDeductibleIndividualRetirementAccount10 =
                    reducerResult.TaxWithheldRolloverRetirementSavingsAccountProgramNonDeductibleIndividualRetirementAccount10,
                TaxWithheldNonresidentsDistributions = reducerResult.TaxWithheldNonresidentsDistributions,
                TaxWithheldOtherDistributions = reducerResult.TaxWithheldOtherDistributions,
                IncomeTaxWithheldEligibleDistributionsReasonExtremeEconomicEmergencyDueHurricane =
                    reducerResult.IncomeTaxWithheldEligibleDistributionsReasonExtremeEconomicEmergencyDueHurricane,
                TotalTaxWithheld = reducerResult.TotalTaxWithheld
            };
        }

        /// <summary>
        /// Builds the flat 7B17 entity from its reducer summary.
        /// </summary>
        public static I480_7B17 Map7B17FromReducer(Informative4807B17SummaryReducer.Result reducerResult)
        {
            // Each income figure, the penalty withheld and Total are copied unchanged. Total is
            // the reducer's value, not a sum formed here.
            return new I480_7B17()
            {
                CompanyId = reducerResult.CompanyId,
                TotalCount = reducerResult.TotalCount.ToString(),
                Interests17Prc = reducerResult.Interests17Prc,
                IncomeFromSourcesWithingPr17Prc = reducerResult.IncomeFromSourcesWithingPr17Prc,
                IncomeFromGovermentPensioners = reducerResult.IncomeFromGovermentPensioners,
                IncomeFromEligibleDistributionsReasonExtremeEconomicEmergency =
                    reducerResult.IncomeFromEligibleDistributionsReasonExtremeEconomicEmergency,
                Nonresidents = reducerResult.Nonresidents,
                PenaltyWithheld = reducerResult.PenaltyWithheld,
                Total = reducerResult.Total
            };
        }

        /// <summary>
        /// Builds the flat 7B17B entity. It shares the two 17 percent income fields with 7B17, but
        /// carries the educational contribution subtotal instead of the pensioner, emergency,
        /// nonresident and penalty fields.
        /// </summary>
        public static I480_7B17B Map7B17BFromReducer(Informative4807B17BSummaryReducer.Result reducerResult)
        {
            // Uses the same one-to-one copy as the 7B17 mapping. TotalTaxWithheld comes straight
            // from the reducer, and the count becomes a string, so a count of 42 is stored as
            // "42".
            return new I480_7B17B()
            {
                CompanyId = reducerResult.CompanyId,
                TotalCount = reducerResult.TotalCount.ToString(),
                Interests17Prc = reducerResult.Interests17Prc,
                IncomeFromSourcesWithingPr17Prc = reducerResult.IncomeFromSourcesWithingPr17Prc,
                SubtotalTaxWithheldEducationalContributionAccounts =
                    reducerResult.SubtotalTaxWithheldEducationalContributionAccounts,
                TotalTaxWithheld = reducerResult.TotalTaxWithheld
            };
        }
    }
}
