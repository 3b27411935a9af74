/*
 * Registers AutoMapper maps that turn an IntermediateInformativeModel, which carries its form data
 * in an Informative property, into a default view model and into flat per-form view models for
 * forms 480.6C, 480.6D, 480.7, 480.7A and 480.7B. Each per-form map casts Informative to that
 * form's own view model and copies single values, often from a nested group such as Amount or
 * Distributions, into one flat target property. The maps take effect only once the configuration
 * expression passed to CreateMaps is turned into a mapper configuration. After that, a caller
 * picks the target type that matches the form held in Informative.
 */
using AutoMapper;
using RalmeVia.Module.PRPay17.Models;

namespace RalmeVia.Module.PRPay17.Mappings
{
    /// <summary>
    /// Holds no state; CreateMaps writes only into the configuration expression it is given.
    /// </summary>
    public static class AutoMapperConfig
    {
        /// <summary>
        /// Adds every map to the given configuration expression, so it has to run while the
        /// configuration is being built. AutoMapper still fills target members that are not named
        /// in a ForMember by matching member names on the source type. The first map below reads
        /// FirstName from GenericName. It also hands Information the Informative object already
        /// cast to I480_6CViewModel, so AutoMapper treats that member's source as the 480.6C type
        /// and not the declared type of Informative. If the object is another form type, the cast
        /// fails.
        /// </summary>
        public static void CreateMaps(IMapperConfigurationExpression x)
        {
            #region 480.6C Maps
            // Source: Intermediate Model
            // Target: Default View Model
            x.CreateMap<IntermediateInformativeModel, DefaultViewModel>()
                .ForMember(o => o.FirstName, o => o.MapFrom(s => s.GenericName))
                .ForMember(o => o.Information, o => o.MapFrom(s => (I480_6CViewModel)s.Informative));

            // Maps a 480.6C view model straight to the default view model, taking FirstName from
            // the nested Form1 group. All other members of DefaultViewModel are matched by name
            // against I480_6CViewModel.
            x.CreateMap<I480_6CViewModel, DefaultViewModel>()
                .ForMember(o => o.FirstName, o => o.MapFrom(s => s.Form1.FirstName));

            // Flattens the three withheld amounts of a 480.6C form into balance fields. The source
            // is the intermediate model, so name matching would look on
            // IntermediateInformativeModel and not inside Informative. Each value therefore needs
            // its own MapFrom through the cast. OtherBalance reads AmountWithheld.Others, whose
            // name would not match anyway.
            x.CreateMap<IntermediateInformativeModel, I480_6CIntemediateViewModel>()
                .ForMember(o => o.RentsBalance, o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.Rents))
                .ForMember(o => o.PublicShowsBalance, o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.PublicShows))
                .ForMember(o => o.OtherBalance, o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.Others));
            
            // Copies the 480.6D amounts, which sit directly on I480_6DViewModel with no nested
            // group. Several target names differ from their source names. For example,
            // AmountCorrection takes DistributionsAmountsSection1023_06j,
            // InterestObligationsPublicCorporation takes InterestObligationsPR, and the
            // AlternativeTax and NotSubjectToAlternativeTax fields read source members named
            // AlternateBasicTax or SubjectAlternativeTax. Members whose names are the same on both
            // sides, such as RentResidentialProperty, still need an explicit MapFrom because the
            // value lives on the cast Informative object. Renaming a source member means editing
            // the matching expression here.
            x.CreateMap<IntermediateInformativeModel, I480_6DIntemediateViewModel>()
                .ForMember(o => o.AccumulatedGains, o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).AccumulatedGain))
                .ForMember(o => o.AmountCorrection, o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).DistributionsAmountsSection1023_06j))
                .ForMember(o => o.CompensationInjuries, o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).CompensationInjuriesSection1031_01b))
                .ForMember(o => o.NonDeductibleRetirementAccounts, o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).DistributionsNonDeductibleRetirementAccts))
                .ForMember(o => o.CompensationLiquidationCloseBusinessAct80, o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).CompensationLiquidationCloseBusinessAct80_May30_1976))
                .ForMember(o => o.RentResidentialProperty, o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).RentResidentialProperty))
                .ForMember(o => o.InterestObligationsUSA, o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).InterestObligationsUSA))
                .ForMember(o => o.InterestObligationsPublicCorporation, o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).InterestObligationsPR))
                .ForMember(o => o.InterestMortgage, o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).InterestMortgage))
                .ForMember(o => o.OtherInterest, o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).OtherInterest))
                .ForMember(o => o.DividendsCooperative, o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).DividendsCooperative))
                .ForMember(o => o.DividendsInternationalInsurer, o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).DividendsInternationalInsurer))
                .ForMember(o => o.DebtDischarge, o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).DebtDischarge))
                .ForMember(o => o.OtherPayments, o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).OtherPayments))
                .ForMember(o => o.CompensationLiquidationCloseBusinessAct80AlternativeTax, o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).CompensationLiquidationCloseBusinessAct80_May30_1976SubjectAlternativeTax))
                .ForMember(o => o.InterestMortgageAlternativeTax, o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).InterestMortgageSubjectAlternativeTax))
                .ForMember(o => o.OtherInterestAlternativeTax, o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).OtherInterestSubjectAlternativeTax))
                .ForMember(o => o.DividendsCooperativeAlternativeTax, o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).DividendsCooperativeAlternativeTax))
                .ForMember(o => o.OtherPaymentsAlternativeTax, o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).OtherPaymentsAlternativeTax))
                .ForMember(o => o.OtherInterestNotSubjetToAlternativeTax, o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).OtherInterestNotSubjectAlternateBasicTax))
                .ForMember(o => o.DividendsExemptBusinessesNotSubjetToAlternativeTax, o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).DividendsExemptBusinessesNotAlternateBasicTax))
                .ForMember(o => o.DividendsAct14_2017, o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).DividendsAct142017))
                .ForMember(o => o.OtherDividends, o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).OtherDividends))
                .ForMember(o => o.OtherDividendsAlternativeTax, o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).OtherDividendsAlternateBasicTax))
                .ForMember(o => o.OtherDividendsNotSubjectToAlternativeTax, o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).OtherDividendsNotAlternateBasicTax))
                .ForMember(o => o.OtherPaymentsNotSubjectToAlternativeTax, o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).OtherPaymentsNotAlternativeTax));
            #endregion

            #region 480.7 Maps
            // Flattens a 480.7 form from two nested groups. Amount supplies the beginning balance,
            // contributions, rollovers, refunds and withholdings. Distributions supplies the
            // distribution lines and its own nested GovernmentPensioners and EconomicEmergency
            // groups. TaxWithheldEconomicEmergency comes from Amount, while the other
            // EmergencyEconomic fields come from Distributions.EconomicEmergency.
            // TotalDistributions and EmergencyEconomicSubTotal copy the stored Total and Subtotal
            // values; they are not summed here, so they only agree with their lines if the source
            // already keeps them in step.
            x.CreateMap<IntermediateInformativeModel, I480_7IntermediateViewModel>()
               .ForMember(o => o.TotalInitialBalance, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.TotalBalanceBeginningYear))
               .ForMember(o => o.TaxableContributionsDuringTheYear, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.ContributionsTaxableYear))
               .ForMember(o => o.RolloverContributions, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.RolloverContributions))
               .ForMember(o => o.RolloverWithdrawals, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.RolloverWithdrawals))
               .ForMember(o => o.RefundsOfExcessContributions, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.RefundExcessContributions))
               .ForMember(o => o.PenaltyWithheld, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.PenaltyWithheld))
               .ForMember(o => o.TaxWithheldInterest, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.TaxWithheldFromInterest))
               .ForMember(o => o.TaxWithheldIncomeFromSourcesWithinPuertoRico, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.TaxWithheldIncomeFromSourcesWithinPuertoRico))
               .ForMember(o => o.TaxWithheldIncomeFromGovernmentPensioners, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.TaxWithheldIncomeFromGovernmentPensioners))
               .ForMember(o => o.TaxWithheldSourceNonResidents, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.TaxWithheldSourceNonResidents))
               .ForMember(o => o.Contributions, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.Contributions))
               .ForMember(o => o.VoluntaryContributions, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.VoluntaryContributions))
               .ForMember(o => o.ExemptInterest, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.ExemptInterest))
               .ForMember(o => o.InterestFinancialInstitution, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.InterestFinancialInstitution))
               .ForMember(o => o.IncomeWithinPR, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.IncomeWithinPR))
               .ForMember(o => o.OtherIncome, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.OtherIncome))
               .ForMember(o => o.Prepaid10PctSection1081_06, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.Prepaid10PctSection1081_06))
               .ForMember(o => o.Prepaid5PctSection1081_06, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.Prepaid5PctSection1081_06))
               .ForMember(o => o.Prepaid8PctSection1023_23, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.Prepaid8PctSection1023_23))
               .ForMember(o => o.TotalDistributions, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.Total))
               .ForMember(o => o.GovernmentPensionersContributions, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.GovernmentPensioners.Contributions))
               .ForMember(o => o.GovernmentPensionersElegibleInterest, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.GovernmentPensioners.ElegibleInterest))
               .ForMember(o => o.GovernmentPensionersOtherIncome, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.GovernmentPensioners.OtherIncome))
               .ForMember(o => o.TaxWithheldEconomicEmergency, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.TaxWithheldEconomicEmergency))
               .ForMember(o => o.EmergencyEconomicTaxableAmount, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.EconomicEmergency.TaxableAmount))
               .ForMember(o => o.EmergencyEconomicExemptAmount, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.EconomicEmergency.ExemptAmount))
               .ForMember(o => o.EmergencyEconomicExemptInterest, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.EconomicEmergency.ExemptInterest))
               .ForMember(o => o.EmergencyEconomicSubTotal, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.EconomicEmergency.Subtotal));
            #endregion

            #region 480.7A Maps
            // Flattens a 480.7A form. All six values come from its Amount group, and every target
            // property keeps the source member's name.
            x.CreateMap<IntermediateInformativeModel, I480_7AIntermediateViewModel>()
               .ForMember(o => o.InterestPaidByBorrower, o => o.MapFrom(s => ((I480_7AViewModel)s.Informative).Amount.InterestPaidByBorrower))
               .ForMember(o => o.LoanOriginationFeesPaid, o => o.MapFrom(s => ((I480_7AViewModel)s.Informative).Amount.LoanOriginationFeesPaid))
               .ForMember(o => o.LoanDiscountFeesPaid, o => o.MapFrom(s => ((I480_7AViewModel)s.Informative).Amount.LoanDiscountFeesPaid))
               .ForMember(o => o.RefundInterest, o => o.MapFrom(s => ((I480_7AViewModel)s.Informative).Amount.RefundInterest))
               .ForMember(o => o.PropertyTaxes, o => o.MapFrom(s => ((I480_7AViewModel)s.Informative).Amount.PropertyTaxes))
               .ForMember(o => o.PrincipalBalance, o => o.MapFrom(s => ((I480_7AViewModel)s.Informative).Amount.PrincipalBalance));
            #endregion

            #region 480.7B Maps
            // Flattens a 480.7B form, mostly from its Amount group. ContributionsDistributions is
            // the one value taken from Distributions. TaxableWithheldInterest and
            // TaxableWithheldDistributions read TaxWithheldInterest and TaxWithheldDistributions.
            // RefundsOfExcessContributions reads RefundExcessContributions, as the 480.7 map does
            // for its own form.
            x.CreateMap<IntermediateInformativeModel, I480_7BIntermediateViewModel>()
               .ForMember(o => o.TotalBalanceOfAccount, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.TotalBalanceOfAccount))
               .ForMember(o => o.ContributionsDuringTaxableYear, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.ContributionsDuringTaxableYear))
               .ForMember(o => o.RolloverContributions, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.RolloverContributions))
               .ForMember(o => o.RolloverWithdrawals, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.RolloverWithdrawals))
               .ForMember(o => o.RefundsOfExcessContributions, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.RefundExcessContributions))
               .ForMember(o => o.TaxableWithheldInterest, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.TaxWithheldInterest))
               .ForMember(o => o.TaxableWithheldDistributions, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.TaxWithheldDistributions))
               .ForMember(o => o.ContributionsDistributions, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Distributions.Contributions));
            #endregion
        }
    }
}
