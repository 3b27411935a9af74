/*
 * Registers AutoMapper maps that turn an IntermediateInformativeModel into one of four report
 * models. Each method adds one map to the profile expression it is given. Each map reads the
 * model's Informative property, casts it to the view model type that matches the report, and
 * copies amounts across one destination member at a time. The casts run only when a mapping
 * executes, not when the configuration is built, so an Informative of another type passes
 * registration and fails at map time. Nothing is computed here: amounts and totals are copied as
 * the view models hold them.
 */
using RalmeVia.Module.PRPay18.Models;
using AutoMapper;

namespace RalmeVia.Module.PRPay18.Mappings
{
    public static partial class AutoMapperConfig
    {
        #region i480_6AB

        /// <summary>
        /// Adds the map for I480_6ABReportModel. The view model keeps amounts in an AmountPaid
        /// group and an AmountWithheld group. Only two paid values are copied, while the withheld
        /// values are flattened into numbered ItemWitholdingAgent members.
        /// </summary>
        public static void i480_6AB(IProfileExpression cfg)
        {
            // ItemWitholdingAgent1 to 12 are numbered by their order in this chain, not by any
            // number in the source names. For example, ItemWitholdingAgent4 takes
            // DividendsWithhold10 and ItemWitholdingAgent10 takes DividendsAct142017. Total comes
            // from AmountPaid.Total and Total2 from AmountWithheld.Total. Both are copied, not
            // summed from the items, so they match the items only if the view model keeps them so.
            // Destination members not listed here fall back to AutoMapper's name matching against
            // IntermediateInformativeModel itself, not against the cast view model.
            cfg.CreateMap<IntermediateInformativeModel, I480_6ABReportModel>()
                .ForMember(o => o.ResponsibilityPaymentHealthProviders, m => m.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountPaid.ResponsibilityPaymentHealthProviders))
                .ForMember(o => o.Total, m => m.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountPaid.Total))
                .ForMember(o => o.ItemWitholdingAgent1, m => m.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountWithheld.PaymentsIndividual))
                .ForMember(o => o.ItemWitholdingAgent2, m => m.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountWithheld.PaymentsCorporation))
                .ForMember(o => o.ItemWitholdingAgent3, m => m.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountWithheld.PaymentsJudicial))
                .ForMember(o => o.ItemWitholdingAgent4, m => m.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountWithheld.DividendsWithhold10))
                .ForMember(o => o.ItemWitholdingAgent5, m => m.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountWithheld.DividendsWithhold15))
                .ForMember(o => o.ItemWitholdingAgent6, m => m.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountWithheld.DividendsIndustrial))
                .ForMember(o => o.ItemWitholdingAgent7, m => m.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountWithheld.InterestSection04))
                .ForMember(o => o.ItemWitholdingAgent8, m => m.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountWithheld.InterestSection05B))
                .ForMember(o => o.ItemWitholdingAgent9, m => m.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountWithheld.CompensationPaidSport))
                .ForMember(o => o.ItemWitholdingAgent10, m => m.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountWithheld.DividendsAct142017))
                .ForMember(o => o.ItemWitholdingAgent11, m => m.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountWithheld.OtherPayments))
                .ForMember(o => o.ItemWitholdingAgent12, m => m.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountWithheld.SpecialContributionProfessionalAdvisoryAct482013))
                .ForMember(o => o.Total2, m => m.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountWithheld.Total));
        }
        #endregion

        #region i480_6C

        /// <summary>
        /// Adds the map for I480_6CReportModel. The view model's paid and withheld groups share the
        /// same field names, and they land in parallel ItemPaid and ItemWitholdingAgent members.
        /// </summary>
        public static void i480_6C(IProfileExpression cfg)
        {
            // A paid field and its withheld twin usually share a number; for example, Rents goes
            // to ItemPaid8 and ItemWitholdingAgent8. The lettered lines differ: Dividends10 feeds
            // ItemPaid5A and ItemWitholdingAgent5B, Dividends15 feeds ItemPaid5C and
            // ItemWitholdingAgent5D, and RoyaltiesGreater10Pct feeds ItemPaid6A and
            // ItemWitholdingAgent6B. ItemWitholdingAgent11 has no paid counterpart and reads
            // ProfesionalAndAdvisorAct48 from the withheld group only. Keep these pairings when
            // adding a line, because a wrong letter places an amount in another report slot with
            // no error.
            cfg.CreateMap<IntermediateInformativeModel, I480_6CReportModel>()
                .ForMember(o => o.ItemPaid1, m => m.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.SalariesWagesCompensations))
                .ForMember(o => o.ItemPaid2, m => m.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.ServicesRenderedIndependentContractors))
                .ForMember(o => o.ItemPaid3, m => m.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.CompensationPaidByIntlAsscFedSportTeam))
                .ForMember(o => o.ItemPaid4, m => m.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.SaleOfProperty))
                .ForMember(o => o.ItemPaid5, m => m.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.Dividends))
                .ForMember(o => o.ItemPaid5A, m => m.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.Dividends10))
                .ForMember(o => o.ItemPaid5C, m => m.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.Dividends15))
                .ForMember(o => o.ItemPaid6, m => m.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.Royalties))
                .ForMember(o => o.ItemPaid6A, m => m.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.RoyaltiesGreater10Pct))
                .ForMember(o => o.ItemPaid7, m => m.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.Interest))
                .ForMember(o => o.ItemPaid8, m => m.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.Rents))
                .ForMember(o => o.ItemPaid9, m => m.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.PublicShows))
                .ForMember(o => o.ItemPaid10, m => m.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.Others))
                .ForMember(o => o.ItemWitholdingAgent1, m => m.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.SalariesWagesCompensations))
                .ForMember(o => o.ItemWitholdingAgent2, m => m.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.ServicesRenderedIndependentContractors))
                .ForMember(o => o.ItemWitholdingAgent3, m => m.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.CompensationPaidByIntlAsscFedSportTeam))
                .ForMember(o => o.ItemWitholdingAgent4, m => m.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.SaleOfProperty))
                .ForMember(o => o.ItemWitholdingAgent5, m => m.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.Dividends))
                .ForMember(o => o.ItemWitholdingAgent5B, m => m.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.Dividends10))
                .ForMember(o => o.ItemWitholdingAgent5D, m => m.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.Dividends15))
                .ForMember(o => o.ItemWitholdingAgent6, m => m.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.Royalties))
                .ForMember(o => o.ItemWitholdingAgent6B, m => m.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.RoyaltiesGreater10Pct))
                .ForMember(o => o.ItemWitholdingAgent7, m => m.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.Interest))
                .ForMember(o => o.ItemWitholdingAgent8, m => m.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.Rents))
                .ForMember(o => o.ItemWitholdingAgent9, m => m.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.PublicShows))
                .ForMember(o => o.ItemWitholdingAgent10, m => m.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.Others))
                .ForMember(o => o.ItemWitholdingAgent11, m => m.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.ProfesionalAndAdvisorAct48));
        }
        #endregion

        #region i480_6D

        /// <summary>
        /// Adds the map for I480_6DReportModel. Unlike the other view models here, I480_6DViewModel
        /// holds its amounts as direct properties rather than in nested paid, withheld or amount
        /// groups. Each line therefore reads one property straight off the cast Informative.
        /// </summary>
        public static void i480_6D(IProfileExpression cfg)
        {
            // Each destination member has the same name as its source property; for example,
            // InterestMortgage comes from InterestMortgage. AutoMapper's name matching works from
            // the source type, so on its own it would not reach through the Informative cast. That
            // is why every member is listed explicitly, and a property added to both types needs
            // its own ForMember line. The alternative-tax amounts are separate source properties,
            // not derived values: InterestMortgageSubjectAlternativeTax is copied as given and is
            // not computed from InterestMortgage.
            cfg.CreateMap<IntermediateInformativeModel, I480_6DReportModel>()
                .ForMember(o => o.AccumulatedGain, m => m.MapFrom(s => ((I480_6DViewModel)s.Informative).AccumulatedGain))
                .ForMember(o => o.DistributionsAmountsSection1023_06j, m => m.MapFrom(s => ((I480_6DViewModel)s.Informative).DistributionsAmountsSection1023_06j))
                .ForMember(o => o.CompensationInjuriesSection1031_01b, m => m.MapFrom(s => ((I480_6DViewModel)s.Informative).CompensationInjuriesSection1031_01b))
                .ForMember(o => o.DistributionsNonDeductibleRetirementAccts, m => m.MapFrom(s => ((I480_6DViewModel)s.Informative).DistributionsNonDeductibleRetirementAccts))
                .ForMember(o => o.RentResidentialProperty, m => m.MapFrom(s => ((I480_6DViewModel)s.Informative).RentResidentialProperty))
                .ForMember(o => o.InterestObligationsUSA, m => m.MapFrom(s => ((I480_6DViewModel)s.Informative).InterestObligationsUSA))
                .ForMember(o => o.InterestObligationsPR, m => m.MapFrom(s => ((I480_6DViewModel)s.Informative).InterestObligationsPR))
                .ForMember(o => o.InterestMortgage, m => m.MapFrom(s => ((I480_6DViewModel)s.Informative).InterestMortgage))
                .ForMember(o => o.OtherInterest, m => m.MapFrom(s => ((I480_6DViewModel)s.Informative).OtherInterest))
                .ForMember(o => o.DividendsCooperative, m => m.MapFrom(s => ((I480_6DViewModel)s.Informative).DividendsCooperative))
                .ForMember(o => o.DividendsInternationalInsurer, m => m.MapFrom(s => ((I480_6DViewModel)s.Informative).DividendsInternationalInsurer))
                .ForMember(o => o.DebtDischarge, m => m.MapFrom(s => ((I480_6DViewModel)s.Informative).DebtDischarge))
                .ForMember(o => o.OtherPayments, m => m.MapFrom(s => ((I480_6DViewModel)s.Informative).OtherPayments))
                .ForMember(o => o.InterestMortgageSubjectAlternativeTax, m => m.MapFrom(s => ((I480_6DViewModel)s.Informative).InterestMortgageSubjectAlternativeTax))
                .ForMember(o => o.OtherInterestSubjectAlternativeTax, m => m.MapFrom(s => ((I480_6DViewModel)s.Informative).OtherInterestSubjectAlternativeTax))
                .ForMember(o => o.DividendsCooperativeAlternativeTax, m => m.MapFrom(s => ((I480_6DViewModel)s.Informative).DividendsCooperativeAlternativeTax))
                .ForMember(o => o.OtherPaymentsAlternativeTax, m => m.MapFrom(s => ((I480_6DViewModel)s.Informative).OtherPaymentsAlternativeTax))
                .ForMember(o => o.OtherInterestNotSubjectAlternateBasicTax, m => m.MapFrom(s => ((I480_6DViewModel)s.Informative).OtherInterestNotSubjectAlternateBasicTax))
                .ForMember(o => o.DividendsExemptBusinessesNotAlternateBasicTax, m => m.MapFrom(s => ((I480_6DViewModel)s.Informative).DividendsExemptBusinessesNotAlternateBasicTax))
                .ForMember(o => o.DividendsAct142017, m => m.MapFrom(s => ((I480_6DViewModel)s.Informative).DividendsAct142017))
                .ForMember(o => o.OtherDividends, m => m.MapFrom(s => ((I480_6DViewModel)s.Informative).OtherDividends))
                .ForMember(o => o.OtherDividendsAlternateBasicTax, m => m.MapFrom(s => ((I480_6DViewModel)s.Informative).OtherDividendsAlternateBasicTax))
                .ForMember(o => o.OtherDividendsNotAlternateBasicTax, m => m.MapFrom(s => ((I480_6DViewModel)s.Informative).OtherDividendsNotAlternateBasicTax))
                .ForMember(o => o.OtherPaymentsNotAlternativeTax, m => m.MapFrom(s => ((I480_6DViewModel)s.Informative).OtherPaymentsNotAlternativeTax));
        }
        #endregion

        #region i480_7

        /// <summary>
        /// Adds the map for I480_7ReportModel, which takes five balance and contribution figures
        /// from the view model's nested Amount group.
        /// </summary>
        public static void i480_7(IProfileExpression cfg)
        {
            // The five figures are copied as stored. Nothing here checks that the beginning
            // balance, contributions, rollovers and refunds reconcile with one another, so any
            // such relation must already hold in the view model. Every line dereferences Amount on
            // the cast Informative, so the source must carry an I480_7ViewModel for this map to
            // run.
            cfg.CreateMap<IntermediateInformativeModel, I480_7ReportModel>()
                .ForMember(o => o.TotalBalanceBeginningYear, m => m.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.TotalBalanceBeginningYear))
                .ForMember(o => o.ContributionsTaxableYear, m => m.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.ContributionsTaxableYear))
                .ForMember(o => o.RolloverContributions, m => m.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.RolloverContributions))
                .ForMember(o => o.RolloverWithdrawals, m => m.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.RolloverWithdrawals))
                .ForMember(o => o.RefundExcessContributions, m => m.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.RefundExcessContributions));
        }
        #endregion
    }
}
