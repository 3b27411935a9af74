/*
 * Registers AutoMapper maps that turn one shared intermediate model into four view models whose
 * regions are labelled 480.6D, 480.6E, 480.6G and 480.6SP. Each map reads its values from the
 * object held in the intermediate model's Informative property and casts that object to the view
 * model type being produced. Some maps copy flat properties; others flatten a nested per-month
 * object into twelve month-suffixed members, or reach one level down through AmountPaid. All maps
 * are built in one Mapper.Initialize call, so Config must run before any Mapper.Map call that
 * needs them. A small private helper applies a sign enum to a decimal amount.
 */
using AutoMapper;
using RalmeVia.Module.PRPay22.Models.I480;
using CommonHelper = RalmeVia.Model.Common.CommonHelper;

namespace RalmeVia.Module.PRPay22.Mappings
{
    /// <summary>
    /// Static holder for the global mapping setup; it keeps no fields, so everything it sets up
    /// lives in AutoMapper's static configuration rather than in this class.
    /// </summary>
    public static class AutoMapperConfig
    {
        /// <summary>
        /// Builds every map in this file in one pass; call it once at start-up, before any code
        /// maps an IntermediateInformativeModel to one of these view models, or those calls have no
        /// configuration to use.
        /// </summary>
        public static void Config()
        {
            // The whole configuration is given to the static Mapper in a single lambda, so the
            // four CreateMap calls below end up in the same configuration object and the order of
            // the regions inside it does not affect the result.
            Mapper.Initialize(cfg =>
            {
                #region 480.6D

                // Copies flat values for the 6D view model. Each ForMember uses the string
                // overload, and nameof yields only the bare property name, so the member is
                // matched by that string on I480_6DViewModel. For example,
                // nameof(IntermediateInformativeModel.Line20) gives "Line20", so the destination's
                // Line20 receives Informative's Line20. Every lambda casts Informative to
                // I480_6DViewModel, so mapping a source whose Informative holds another type makes
                // that cast throw. Destination members not listed here fall back to AutoMapper's
                // usual match by name against the intermediate model.
                cfg.CreateMap<IntermediateInformativeModel, I480_6DViewModel>()
                    .ForMember(nameof(IntermediateInformativeModel.OtherInterest),
                        o => o.MapFrom(s => ((I480_6DViewModel) s.Informative).OtherInterest))
                    .ForMember(nameof(IntermediateInformativeModel.DividendsCooperative),
                        o => o.MapFrom(s => ((I480_6DViewModel) s.Informative).DividendsCooperative))
                    .ForMember(nameof(IntermediateInformativeModel.DividendsInternationalInsurer),
                        o => o.MapFrom(s => ((I480_6DViewModel) s.Informative).DividendsInternationalInsurer))
                    .ForMember(nameof(IntermediateInformativeModel.DebtDischarge),
                        o => o.MapFrom(s => ((I480_6DViewModel) s.Informative).DebtDischarge))
                    .ForMember(nameof(IntermediateInformativeModel.Line20),
                        o => o.MapFrom(s => ((I480_6DViewModel) s.Informative).Line20))
                    .ForMember(nameof(IntermediateInformativeModel.Line21),
                        o => o.MapFrom(s => ((I480_6DViewModel) s.Informative).Line21))
                    .ForMember(nameof(IntermediateInformativeModel.OtherPayments),
                        o => o.MapFrom(s => ((I480_6DViewModel) s.Informative).OtherPayments))
                    .ForMember(nameof(IntermediateInformativeModel.InterestMortgageSubjectAlternativeTax),
                        o => o.MapFrom(s => ((I480_6DViewModel) s.Informative).InterestMortgageSubjectAlternativeTax))
                    .ForMember(
                        nameof(IntermediateInformativeModel.InterestOnBondsNotesOrOtherSection607056H),
                        o => o.MapFrom(
                            s => ((I480_6DViewModel) s.Informative).InterestOnBondsNotesOrOtherSection607056H))
                    .ForMember(nameof(IntermediateInformativeModel.OtherInterestSubjectAlternativeTax),
                        o => o.MapFrom(s => ((I480_6DViewModel) s.Informative).OtherInterestSubjectAlternativeTax))
                    .ForMember(nameof(IntermediateInformativeModel.DividendsCooperativeAlternativeTax),
                        o => o.MapFrom(s => ((I480_6DViewModel) s.Informative).DividendsCooperativeAlternativeTax))
                    .ForMember(nameof(IntermediateInformativeModel.OtherPaymentsAlternativeTax),
                        o => o.MapFrom(s => ((I480_6DViewModel) s.Informative).OtherPaymentsAlternativeTax))
                    .ForMember(nameof(IntermediateInformativeModel.OtherInterestNotSubjectAlternateBasicTax),
                        o => o.MapFrom(
                            s => ((I480_6DViewModel) s.Informative).OtherInterestNotSubjectAlternateBasicTax))
                    .ForMember(
                        nameof(IntermediateInformativeModel.DividendsExemptBusinessesNotAlternateBasicTax),
                        o => o.MapFrom(
                            s =>
                                ((I480_6DViewModel) s.Informative).DividendsExemptBusinessesNotAlternateBasicTax))
                    .ForMember(nameof(IntermediateInformativeModel.DividendsAct142017),
                        o => o.MapFrom(s => ((I480_6DViewModel) s.Informative).DividendsAct142017))
                    .ForMember(
                        nameof(
                            IntermediateInformativeModel.DividendsFromExemptBusinessUnderSection607056E),
                        o => o.MapFrom(
                            s =>
                                ((I480_6DViewModel) s.Informative)
                                .DividendsFromExemptBusinessUnderSection607056E))
                    .ForMember(nameof(IntermediateInformativeModel.OtherDividends),
                        o => o.MapFrom(s => ((I480_6DViewModel) s.Informative).OtherDividends))
                    .ForMember(nameof(IntermediateInformativeModel.OtherDividendsAlternateBasicTax),
                        o => o.MapFrom(s => ((I480_6DViewModel) s.Informative).OtherDividendsAlternateBasicTax))
                    .ForMember(nameof(IntermediateInformativeModel.OtherDividendsNotAlternateBasicTax),
                        o => o.MapFrom(s => ((I480_6DViewModel) s.Informative).OtherDividendsNotAlternateBasicTax))
                    .ForMember(nameof(IntermediateInformativeModel.OtherPaymentsNotAlternativeTax),
                        o => o.MapFrom(s => ((I480_6DViewModel) s.Informative).OtherPaymentsNotAlternativeTax));

                #endregion

                #region 480.6E

                // Flattens two nested month objects on the 6E view model, TotalPurchases and
                // TotalShippingFee, into twenty-four member names that join the group name and the
                // month. For example, a TotalPurchases.March of 1200.00 on Informative is written
                // to the member named "TotalPurchasesMarch". The twelve months are listed one by
                // one, so a month left out here is not copied by these expressions. Like the 6D
                // map, each line casts Informative to the view model type, so that property must
                // already hold an I480_6EViewModel.
                cfg.CreateMap<IntermediateInformativeModel, I480_6EViewModel>()
                    .ForMember(nameof(IntermediateInformativeModel.TotalPurchasesJanuary),
                        o => o.MapFrom(s => ((I480_6EViewModel) s.Informative).TotalPurchases.January))
                    .ForMember(nameof(IntermediateInformativeModel.TotalPurchasesFebruary),
                        o => o.MapFrom(s => ((I480_6EViewModel) s.Informative).TotalPurchases.February))
                    .ForMember(nameof(IntermediateInformativeModel.TotalPurchasesMarch),
                        o => o.MapFrom(s => ((I480_6EViewModel) s.Informative).TotalPurchases.March))
                    .ForMember(nameof(IntermediateInformativeModel.TotalPurchasesApril),
                        o => o.MapFrom(s => ((I480_6EViewModel) s.Informative).TotalPurchases.April))
                    .ForMember(nameof(IntermediateInformativeModel.TotalPurchasesMay),
                        o => o.MapFrom(s => ((I480_6EViewModel) s.Informative).TotalPurchases.May))
                    .ForMember(nameof(IntermediateInformativeModel.TotalPurchasesJune),
                        o => o.MapFrom(s => ((I480_6EViewModel) s.Informative).TotalPurchases.June))
                    .ForMember(nameof(IntermediateInformativeModel.TotalPurchasesJuly),
                        o => o.MapFrom(s => ((I480_6EViewModel) s.Informative).TotalPurchases.July))
                    .ForMember(nameof(IntermediateInformativeModel.TotalPurchasesAugust),
                        o => o.MapFrom(s => ((I480_6EViewModel) s.Informative).TotalPurchases.August))
                    .ForMember(nameof(IntermediateInformativeModel.TotalPurchasesSeptember),
                        o => o.MapFrom(s => ((I480_6EViewModel) s.Informative).TotalPurchases.September))
                    .ForMember(nameof(IntermediateInformativeModel.TotalPurchasesOctober),
                        o => o.MapFrom(s => ((I480_6EViewModel) s.Informative).TotalPurchases.October))
                    .ForMember(nameof(IntermediateInformativeModel.TotalPurchasesNovember),
                        o => o.MapFrom(s => ((I480_6EViewModel) s.Informative).TotalPurchases.November))
                    .ForMember(nameof(IntermediateInformativeModel.TotalPurchasesDecember),
                        o => o.MapFrom(s => ((I480_6EViewModel) s.Informative).TotalPurchases.December))
                    .ForMember(nameof(IntermediateInformativeModel.TotalShippingFeeJanuary),
                        o => o.MapFrom(s => ((I480_6EViewModel) s.Informative).TotalShippingFee.January))
                    .ForMember(nameof(IntermediateInformativeModel.TotalShippingFeeFebruary),
                        o => o.MapFrom(s => ((I480_6EViewModel) s.Informative).TotalShippingFee.February))
                    .ForMember(nameof(IntermediateInformativeModel.TotalShippingFeeMarch),
                        o => o.MapFrom(s => ((I480_6EViewModel) s.Informative).TotalShippingFee.March))
                    .ForMember(nameof(IntermediateInformativeModel.TotalShippingFeeApril),
                        o => o.MapFrom(s => ((I480_6EViewModel) s.Informative).TotalShippingFee.April))
                    .ForMember(nameof(IntermediateInformativeModel.TotalShippingFeeMay),
                        o => o.MapFrom(s => ((I480_6EViewModel) s.Informative).TotalShippingFee.May))
                    .ForMember(nameof(IntermediateInformativeModel.TotalShippingFeeJune),
                        o => o.MapFrom(s => ((I480_6EViewModel) s.Informative).TotalShippingFee.June))
                    .ForMember(nameof(IntermediateInformativeModel.TotalShippingFeeJuly),
                        o => o.MapFrom(s => ((I480_6EViewModel) s.Informative).TotalShippingFee.July))
                    .ForMember(nameof(IntermediateInformativeModel.TotalShippingFeeAugust),
                        o => o.MapFrom(s => ((I480_6EViewModel) s.Informative).TotalShippingFee.August))
                    .ForMember(nameof(IntermediateInformativeModel.TotalShippingFeeSeptember),
                        o => o.MapFrom(s => ((I480_6EViewModel) s.Informative).TotalShippingFee.September))
                    .ForMember(nameof(IntermediateInformativeModel.TotalShippingFeeOctober),
                        o => o.MapFrom(s => ((I480_6EViewModel) s.Informative).TotalShippingFee.October))
                    .ForMember(nameof(IntermediateInformativeModel.TotalShippingFeeNovember),
                        o => o.MapFrom(s => ((I480_6EViewModel) s.Informative).TotalShippingFee.November))
                    .ForMember(nameof(IntermediateInformativeModel.TotalShippingFeeDecember),
                        o => o.MapFrom(s => ((I480_6EViewModel) s.Informative).TotalShippingFee.December));

                #endregion

                #region 480.6G

                // Follows the same month-by-month flattening as the 6E map, here for the
                // CreditOrDebitCards and OtherTransactions groups of the 6G view model, again
                // producing names such as "OtherTransactionsJuly" from OtherTransactions.July. The
                // cast of Informative to I480_6GViewModel is repeated in each of the twenty-four
                // lambdas.
                cfg.CreateMap<IntermediateInformativeModel, I480_6GViewModel>()
                    .ForMember(nameof(IntermediateInformativeModel.CreditOrDebitCardsJanuary),
                        o => o.MapFrom(s => ((I480_6GViewModel) s.Informative).CreditOrDebitCards.January))
                    .ForMember(nameof(IntermediateInformativeModel.CreditOrDebitCardsFebruary),
                        o => o.MapFrom(s => ((I480_6GViewModel) s.Informative).CreditOrDebitCards.February))
                    .ForMember(nameof(IntermediateInformativeModel.CreditOrDebitCardsMarch),
                        o => o.MapFrom(s => ((I480_6GViewModel) s.Informative).CreditOrDebitCards.March))
                    .ForMember(nameof(IntermediateInformativeModel.CreditOrDebitCardsApril),
                        o => o.MapFrom(s => ((I480_6GViewModel) s.Informative).CreditOrDebitCards.April))
                    .ForMember(nameof(IntermediateInformativeModel.CreditOrDebitCardsMay),
                        o => o.MapFrom(s => ((I480_6GViewModel) s.Informative).CreditOrDebitCards.May))
                    .ForMember(nameof(IntermediateInformativeModel.CreditOrDebitCardsJune),
                        o => o.MapFrom(s => ((I480_6GViewModel) s.Informative).CreditOrDebitCards.June))
                    .ForMember(nameof(IntermediateInformativeModel.CreditOrDebitCardsJuly),
                        o => o.MapFrom(s => ((I480_6GViewModel) s.Informative).CreditOrDebitCards.July))
                    .ForMember(nameof(IntermediateInformativeModel.CreditOrDebitCardsAugust),
                        o => o.MapFrom(s => ((I480_6GViewModel) s.Informative).CreditOrDebitCards.August))
                    .ForMember(nameof(IntermediateInformativeModel.CreditOrDebitCardsSeptember),
                        o => o.MapFrom(s => ((I480_6GViewModel) s.Informative).CreditOrDebitCards.September))
                    .ForMember(nameof(IntermediateInformativeModel.CreditOrDebitCardsOctober),
                        o => o.MapFrom(s => ((I480_6GViewModel) s.Informative).CreditOrDebitCards.October))
                    .ForMember(nameof(IntermediateInformativeModel.CreditOrDebitCardsNovember),
                        o => o.MapFrom(s => ((I480_6GViewModel) s.Informative).CreditOrDebitCards.November))
                    .ForMember(nameof(IntermediateInformativeModel.CreditOrDebitCardsDecember),
                        o => o.MapFrom(s => ((I480_6GViewModel) s.Informative).CreditOrDebitCards.December))
                    .ForMember(nameof(IntermediateInformativeModel.OtherTransactionsJanuary),
                        o => o.MapFrom(s => ((I480_6GViewModel) s.Informative).OtherTransactions.January))
                    .ForMember(nameof(IntermediateInformativeModel.OtherTransactionsFebruary),
                        o => o.MapFrom(s => ((I480_6GViewModel) s.Informative).OtherTransactions.February))
                    .ForMember(nameof(IntermediateInformativeModel.OtherTransactionsMarch),
                        o => o.MapFrom(s => ((I480_6GViewModel) s.Informative).OtherTransactions.March))
                    .ForMember(nameof(IntermediateInformativeModel.OtherTransactionsApril),
                        o => o.MapFrom(s => ((I480_6GViewModel) s.Informative).OtherTransactions.April))
                    .ForMember(nameof(IntermediateInformativeModel.OtherTransactionsMay),
                        o => o.MapFrom(s => ((I480_6GViewModel) s.Informative).OtherTransactions.May))
                    .ForMember(nameof(IntermediateInformativeModel.OtherTransactionsJune),
                        o => o.MapFrom(s => ((I480_6GViewModel) s.Informative).OtherTransactions.June))
                    .ForMember(nameof(IntermediateInformativeModel.OtherTransactionsJuly),
                        o => o.MapFrom(s => ((I480_6GViewModel) s.Informative).OtherTransactions.July))
                    .ForMember(nameof(IntermediateInformativeModel.OtherTransactionsAugust),
                        o => o.MapFrom(s => ((I480_6GViewModel) s.Informative).OtherTransactions.August))
                    .ForMember(nameof(IntermediateInformativeModel.OtherTransactionsSeptember),
                        o => o.MapFrom(s => ((I480_6GViewModel) s.Informative).OtherTransactions.September))
                    .ForMember(nameof(IntermediateInformativeModel.OtherTransactionsOctober),
                        o => o.MapFrom(s => ((I480_6GViewModel) s.Informative).OtherTransactions.October))
                    .ForMember(nameof(IntermediateInformativeModel.OtherTransactionsNovember),
                        o => o.MapFrom(s => ((I480_6GViewModel) s.Informative).OtherTransactions.November))
                    .ForMember(nameof(IntermediateInformativeModel.OtherTransactionsDecember),
                        o => o.MapFrom(s => ((I480_6GViewModel) s.Informative).OtherTransactions.December));

                #endregion

                #region 480.6SP

                // Maps a single member for the 6SP view model, reading it one level further down,
                // from Informative's AmountPaid object. The destination member name comes from
                // nameof on the intermediate model, so the value lands in the flat member
                // PaymentsServicesIndividualsNotWithholding, not inside an AmountPaid object. Any
                // other 6SP member relies on AutoMapper's default name matching.
                cfg.CreateMap<IntermediateInformativeModel, I480_6SPViewModel>()
                    .ForMember(
                        nameof(IntermediateInformativeModel.PaymentsServicesIndividualsNotWithholding),
                        o => o.MapFrom(
                            s => ((I480_6SPViewModel) s.Informative).AmountPaid.PaymentsServicesIndividualsNotWithholding));

                #endregion
            });
        }

        /// <summary>
        /// Returns the amount scaled by the sign enum's underlying integer, so the result depends
        /// only on the numeric value given to each CommonHelper.Sign member: a member whose value
        /// is -1 turns 25.50 into -25.50, and one whose value is 1 leaves 25.50 unchanged.
        /// </summary>
        private static decimal Reverse(decimal value, CommonHelper.Sign sign)
        {
            // The enum must be cast to int before it can multiply a decimal; the int is then
            // widened to decimal, so the product keeps the decimal scale of the input (for
            // example, -1 times 25.50 gives -25.50).
            return value * (int) sign;
        }
    }
}
