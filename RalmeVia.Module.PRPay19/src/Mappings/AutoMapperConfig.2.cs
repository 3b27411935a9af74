/*
 * Builds one AutoMapper configuration that pairs IntermediateInformativeModel with five
 * informative-return view models (480P.6S, 480P.7, 480P.7A, 480P.7B and 480P.7C). Each pair is
 * registered in both directions with CreateMap followed by ReverseMap. The ForMember calls that
 * follow ReverseMap configure only the reverse direction, from the view model back to
 * IntermediateInformativeModel. In that direction each flat destination member is filled from a
 * nested amount on the source's Informative object, cast to the matching view model type. The
 * returned configuration is the only output, and nothing else in the class holds state.
 */
using System.Linq.Expressions;
using AutoMapper;
using RalmeVia.Module.PRPay19.Models.I480;
using RalmeVia.Module.PRPay19.Models;

namespace RalmeVia.Module.PRPay19.Mappings
{
    /// <summary>
    /// A static class with no fields, so the class keeps nothing between calls and every call to
    /// RegisterProfiles starts from nothing.
    /// </summary>
    public static class AutoMapperConfig
    {
        /// <summary>
        /// Creates a new MapperConfiguration on each call rather than caching one. A caller that
        /// calls it repeatedly pays the full setup cost each time and receives separate, unrelated
        /// configurations.
        /// </summary>
        public static MapperConfiguration RegisterProfiles()
        {
            // All maps are registered inside this lambda, which receives the configuration
            // expression o. Within each region the order matters:
            // CreateMap<IntermediateInformativeModel, TView> sets up the forward map, and
            // ReverseMap returns the expression for TView to IntermediateInformativeModel, so
            // every ForMember after it applies to that reverse map only. The forward direction
            // keeps AutoMapper's name-based conventions. Destination members are named by string,
            // so the compiler cannot check them, and renaming a property on
            // IntermediateInformativeModel leaves these strings pointing at a name that no longer
            // exists. Each MapFrom casts s.Informative to the view model type of its own region,
            // and that cast throws InvalidCastException if Informative holds any other type.
            var mappingConfig = new MapperConfiguration(o =>
            {
                //GENERAL
                #region 480P.6S
                o.CreateMap<IntermediateInformativeModel, I480_6SPViewModel>()
                    .ReverseMap()
                    .ForMember("AmountPaidPaymentsServicesIndividualWithholdingTaxPaid", dest => dest.MapFrom(s => ((I480_6SPViewModel)s.Informative).AmountPaid.PaymentsServicesIndividualsWithholding))
                    .ForMember("AmountPaidPaymentsServicesCorporationsPartnershipWithholdingTaxPaid", dest => dest.MapFrom(s => ((I480_6SPViewModel)s.Informative).AmountPaid.PaymentsServicesCorporationsPartnershipsWithholding))
                    .ForMember("AmountPaidReimbursedExpenses", dest => dest.MapFrom(s => ((I480_6SPViewModel)s.Informative).AmountPaid.ReimbursedExpenses))
                    .ForMember("AmountPaidResponsibilityPaymentHealthProviders", dest => dest.MapFrom(s => ((I480_6SPViewModel)s.Informative).AmountPaid.ResponsibilityPaymentHealthProviders))
                    .ForMember("AmountWithheldPaymentsServicesIndividualWithholdingTaxPaid", dest => dest.MapFrom(s => ((I480_6SPViewModel)s.Informative).AmountWithheld.PaymentsServicesIndividualsWithholding))
                    .ForMember("AmountWithheldPaymentsServicesCorporationsPartnershipWithholdingTaxPaid", dest => dest.MapFrom(s => ((I480_6SPViewModel)s.Informative).AmountWithheld.PaymentsServicesCorporationsPartnershipsWithholding))
                    .ForMember("AmountWithheldSpecialContributionProfessionalAdvisoryAct48", dest => dest.MapFrom(s => ((I480_6SPViewModel)s.Informative).AmountWithheld.SpecialContributionProfessionalAdvisoryAct482013));
                #endregion

                //REGULAR RETIREMENT PLANS
                #region 480P.7
                o.CreateMap<IntermediateInformativeModel, I480_7ViewModel>()
                    .ReverseMap()
                    .ForMember("AmountTotalBalanceBeginningYear", dest => dest.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.TotalBalanceBeginningYear))
                    .ForMember("AmountContributionsTaxableYear", dest => dest.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.ContributionsTaxableYear))
                    .ForMember("AmountRolloverContributions", dest => dest.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.RolloverContributions))
                    .ForMember("AmountRolloverWithdrawals", dest => dest.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.RolloverWithdrawals))
                    .ForMember("AmountRefundExcessContributions", dest => dest.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.RefundExcessContributions))
                    .ForMember("AmountPenaltyWithheld", dest => dest.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.PenaltyWithheld))
                    .ForMember("AmountTaxWithheldInterest", dest => dest.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.TaxWithheldFromInterest))
                    .ForMember("AmountTaxWithheldIncomeFromSourcesWithinPuertoRico", dest => dest.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.TaxWithheldIncomeFromSourcesWithinPuertoRico))
                    .ForMember("AmountTaxWithheldIncomeFromGovernmentPensioners", dest => dest.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.TaxWithheldIncomeFromGovernmentPensioners))
                    .ForMember("AmountTaxWithheldSourceIncomeNonResidents", dest => dest.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.TaxWithheldSourceNonResidents))
                    .ForMember("AmountTaxWithheldEconomicEmergency", dest => dest.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.TaxWithheldEconomicEmergency))
                    .ForMember("DistributionsContributions", dest => dest.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.Contributions))
                    .ForMember("DistributionsVoluntaryContributions", dest => dest.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.VoluntaryContributions))
                    .ForMember("DistributionsExemptInterest", dest => dest.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.ExemptInterest))
                    .ForMember("DistributionsInterestFinancialInstitution", dest => dest.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.InterestFinancialInstitution))
                    .ForMember("DistributionsIncomeWithinPR", dest => dest.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.IncomeWithinPR))
                    .ForMember("DistributionsOtherIncome", dest => dest.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.OtherIncome))
                    .ForMember("DistributionsPrepaid10PctSection1081_06", dest => dest.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.Prepaid10PctSection1081_06))
                    .ForMember("DistributionsPrepaid5PctSection1081_06", dest => dest.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.Prepaid5PctSection1081_06))
                    .ForMember("DistributionsPrepaid8PctSection1023_23", dest => dest.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.Prepaid8PctSection1023_23))
                    .ForMember("DistributionsTotal", dest => dest.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.Total))
                    .ForMember("DistributionsGovernmentPensionersContributions", dest => dest.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.GovernmentPensioners.Contributions))
                    .ForMember("DistributionsGovernmentPensionersElegibleInterest", dest => dest.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.GovernmentPensioners.ElegibleInterest))
                    .ForMember("DistributionsGovernmentPensionersOtherIncome", dest => dest.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.GovernmentPensioners.OtherIncome))
                    .ForMember("AmountEconomicEmergencyTaxableAmountEconomicEmergency", dest => dest.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.EconomicEmergency.TaxableAmount))
                    .ForMember("AmountEconomicEmergencyExemptAmountEconomicEmergency", dest => dest.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.EconomicEmergency.ExemptAmount))
                    .ForMember("AmountEconomicEmergencyExemptInterestEconomicEmergency", dest => dest.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.EconomicEmergency.ExemptInterest))
                    .ForMember("AmountEconomicEmergencySubtotalEconomicEmergency", dest => dest.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.EconomicEmergency.Subtotal));
                #endregion

                #region 480P.7A
                // 480P.7A reverse map. Here the string and the source path differ by more than
                // nesting. For example, "AmountInterestPaidBorrower" reads
                // Informative.Amount.InterestPaidByBorrower, which contains an extra "By". Joining
                // Amount and InterestPaidByBorrower gives "AmountInterestPaidByBorrower", which
                // does not equal the destination name. The explicit ForMember therefore supplies a
                // link that name matching alone would not make. The other five members follow the
                // same pattern of Amount.X feeding a destination named "Amount" followed by X.
                o.CreateMap<IntermediateInformativeModel, I480_7AViewModel>()
                    .ReverseMap()
                    .ForMember("AmountInterestPaidBorrower", dest => dest.MapFrom(s => ((I480_7AViewModel)s.Informative).Amount.InterestPaidByBorrower))
                    .ForMember("AmountLoanOriginationFeesPaid", dest => dest.MapFrom(s => ((I480_7AViewModel)s.Informative).Amount.LoanOriginationFeesPaid))
                    .ForMember("AmountLoanDiscountFeesPaid", dest => dest.MapFrom(s => ((I480_7AViewModel)s.Informative).Amount.LoanDiscountFeesPaid))
                    .ForMember("AmountRefundInterest", dest => dest.MapFrom(s => ((I480_7AViewModel)s.Informative).Amount.RefundInterest))
                    .ForMember("AmountPropertyTaxes", dest => dest.MapFrom(s => ((I480_7AViewModel)s.Informative).Amount.PropertyTaxes))
                    .ForMember("AmountPrincipalBalance", dest => dest.MapFrom(s => ((I480_7AViewModel)s.Informative).Amount.PrincipalBalance));
                #endregion

                #region 480P.7B
                // 480P.7B reverse map. Some destination names here also appear in the 480P.7
                // region, such as "AmountContributionsTaxableYear" and "DistributionsTotal". They
                // do not conflict, because each ForMember belongs to its own type pair. Their
                // sources also differ: for 7B, AmountContributionsTaxableYear reads
                // Amount.ContributionsDuringTaxableYear, while for 7 it reads
                // Amount.ContributionsTaxableYear. Changing one region therefore never affects the
                // other. Amounts are read from two groups on the view model, Amount and
                // Distributions, and the destination name keeps that group as its prefix.
                o.CreateMap<IntermediateInformativeModel, I480_7BViewModel>()
                    .ReverseMap()
                    .ForMember("AmountTotalBalanceAccount", dest => dest.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.TotalBalanceOfAccount))
                    .ForMember("AmountContributionsTaxableYear", dest => dest.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.ContributionsDuringTaxableYear))
                    .ForMember("AmountRolloverContributions", dest => dest.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.RolloverContributions))
                    .ForMember("AmountRolloverWithdrawals", dest => dest.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.RolloverWithdrawals))
                    .ForMember("AmountRefundExcessContributions", dest => dest.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.RefundExcessContributions))
                    .ForMember("AmountTaxWithheldInterest", dest => dest.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.TaxWithheldInterest))
                    .ForMember("AmountTaxWithheldDistributions", dest => dest.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.TaxWithheldDistributions))
                    .ForMember("DistributionsContributions", dest => dest.MapFrom(s => ((I480_7BViewModel)s.Informative).Distributions.Contributions))
                    .ForMember("DistributionsIncreaseTaxableInterest", dest => dest.MapFrom(s => ((I480_7BViewModel)s.Informative).Distributions.IncreaseTaxableInterest))
                    .ForMember("DistributionsIncreaseExemptInterest", dest => dest.MapFrom(s => ((I480_7BViewModel)s.Informative).Distributions.IncreaseExemptInterest))
                    .ForMember("DistributionsIncreaseIncomeSourcesInPR", dest => dest.MapFrom(s => ((I480_7BViewModel)s.Informative).Distributions.IncreaseIncomeSourcesInPR))
                    .ForMember("DistributionsIncreaseIncomeSourcesOutPR", dest => dest.MapFrom(s => ((I480_7BViewModel)s.Informative).Distributions.IncreaseIncomeSourcesOutPR))
                    .ForMember("DistributionsPrepaid", dest => dest.MapFrom(s => ((I480_7BViewModel)s.Informative).Distributions.Prepaid))
                    .ForMember("DistributionsTotal", dest => dest.MapFrom(s => ((I480_7BViewModel)s.Informative).Distributions.Total));
                #endregion

                //RETIREMENT ANNUITY PLANS
                #region 480P.7C
                o.CreateMap<IntermediateInformativeModel, I480_7CViewModel>()
                    .ReverseMap()
                    .ForMember("AmountRolloverContributions", dest => dest.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.RolloverContributions))
                    .ForMember("AmountRolloverDistribution", dest => dest.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.RolloverDistribution))
                    .ForMember("AmountRolloverContributionMaintainedPersons", dest => dest.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.RolloverContributions))
                    .ForMember("AmountCostOfPensionAnnuity", dest => dest.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.CostOfPensionOrAnnuity))
                    .ForMember("AmountGovernmentalRetirementFund", dest => dest.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.GovernmentalRetirementFund))
                    .ForMember("AmountTaxWithheldAnnuityPeriodicPayments", dest => dest.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldAnnuityOrPeriodicPayments))
                    .ForMember("AmountTaxWithheldLumpSumDistributions20Pct", dest => dest.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldLumpSumDistributions20Pct))
                    .ForMember("AmountTaxWithheldLumpSumDistributions10Pct", dest => dest.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldLumpSumDistributions10Pct))
                    .ForMember("AmountTaxWithheldPeriodicPaymentsNonQualifiedPlans", dest => dest.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldPeriodicPaymentsNonQualifiedPlans))
                    .ForMember("AmountTaxWithheldOtherDistributionsQualifiedPlans10Pct", dest => dest.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldOtherDistributionsOfQualifiedPlans10Pct))
                    .ForMember("AmountTaxWithheldAnnuities", dest => dest.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldAnnuities))
                    .ForMember("AmountTaxWithheldRolloverQualifiedPlanToNonDeductibleIRA", dest => dest.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldRolloverOfQualifiedPlanToNonDeductibleIRA));
                #endregion
            });
            // Returns the configuration itself rather than a mapper, so an IMapper has to be
            // created from it, for example with CreateMapper, before any of the maps above can be
            // used. Only the type pairs registered in the lambda can be mapped through that
            // mapper. Mapping any other pair that has no convention-based match fails when it is
            // attempted.
            return mappingConfig;
        }
    }
}
