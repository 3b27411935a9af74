/*
 * Registers AutoMapper maps that turn one IntermediateInformativeModel into a concrete I480 form
 * view model. Most maps work by casting the model's Informative object to the target form type and
 * copying chosen nested amounts out of it, one ForMember per field. The maps go into AutoMapper's
 * static Mapper configuration, so DefineMappings has to run before any Mapper.Map call for these
 * type pairs. The static partial class only groups this setup and keeps no state of its own.
 */
using RalmeVia.Module.PRPay22.Models.I480;

namespace RalmeVia.Module.PRPay22.Mappings
{
    //<remarks>http://stackoverflow.com/questions/2824494/i-want-to-use-automapper-to-exclude-unknown-members-when-copying-one-object-to-a</remarks>
    //<remarks>https://github.com/AutoMapper/AutoMapper/wiki/Getting-started</remarks>
    public static partial class AutoMapperConfig
    {

        /// <summary>
        /// Sets up six maps, one for each I480 form type, all from the same
        /// IntermediateInformativeModel source. Each CreateMap call adds its type pair to the
        /// process-wide static Mapper configuration, so calling this method once during startup
        /// covers every later map call. Members that no ForMember names are filled by AutoMapper's
        /// usual name matching. That matching runs against IntermediateInformativeModel's own
        /// properties, not against the object held in Informative.
        /// </summary>
        public static void DefineMappings()
        {

            // This map differs from the others: it does not cast Informative. The destination's
            // Informative is filled from the source's separate I480_6SPViewModel property, so this
            // map depends on that property being set rather than on the type of the object in
            // Informative.
            AutoMapper.Mapper.CreateMap<IntermediateInformativeModel, I480_6ViewModel>()
               .ForMember(f => f.Informative, o => o.MapFrom(s => s.I480_6SPViewModel))
               ;

            // Each lambda casts s.Informative to I480_6SPViewModel, so a source whose Informative
            // holds another form type fails at map time instead of copying. The AmountPaid and
            // AmountWithheld fields are read one by one from the cast object. As a result, only
            // the listed nested amounts are copied by these configured members.
            AutoMapper.Mapper.CreateMap<IntermediateInformativeModel, I480_6SPViewModel>()
                  .ForMember(f => f.AmountPaid.PaymentsServicesCorporationsPartnerships, o => o.MapFrom(s => ((I480_6SPViewModel)s.Informative).AmountPaid.PaymentsServicesCorporationsPartnerships))
                 .ForMember(f => f.AmountPaid.PaymentsServicesIndividualsWithholding, o => o.MapFrom(s => ((I480_6SPViewModel)s.Informative).AmountPaid.PaymentsServicesIndividualsWithholding))
                 .ForMember(f => f.AmountPaid.PaymentsServicesCorporationsPartnershipsWithholding, o => o.MapFrom(s => ((I480_6SPViewModel)s.Informative).AmountPaid.PaymentsServicesCorporationsPartnershipsWithholding))
                 .ForMember(f => f.AmountPaid.ReimbursedExpenses, o => o.MapFrom(s => ((I480_6SPViewModel)s.Informative).AmountPaid.ReimbursedExpenses))
                 .ForMember(f => f.AmountPaid.ResponsibilityPaymentHealthProviders, o => o.MapFrom(s => ((I480_6SPViewModel)s.Informative).AmountPaid.ResponsibilityPaymentHealthProviders))
                 .ForMember(f => f.AmountWithheld.PaymentsServicesIndividualsWithholding, o => o.MapFrom(s => ((I480_6SPViewModel)s.Informative).AmountWithheld.PaymentsServicesIndividualsWithholding))
                 .ForMember(f => f.AmountWithheld.PaymentsServicesCorporationsPartnershipsWithholding, o => o.MapFrom(s => ((I480_6SPViewModel)s.Informative).AmountWithheld.PaymentsServicesCorporationsPartnershipsWithholding))
                 .ForMember(f => f.AmountWithheld.SpecialContributionProfessionalAdvisoryAct482013, o => o.MapFrom(s => ((I480_6SPViewModel)s.Informative).AmountWithheld.SpecialContributionProfessionalAdvisoryAct482013))
                 ;

            // This map copies the largest set of fields, from three nested groups: Amount,
            // Distributions (including its GovernmentPensioners and EconomicEmergency sub-objects)
            // and the top-level FirstPrincipalResidence. The order of ForMember calls does not set
            // an order of copying that the values depend on, because every value is read straight
            // from the cast source. For example, if
            // Informative.Distributions.EconomicEmergency.Subtotal is 750, the destination's
            // EconomicEmergency.Subtotal becomes 750, whatever the other amounts are.
            AutoMapper.Mapper.CreateMap<IntermediateInformativeModel, I480_7ViewModel>()
                .ForMember(f => f.Amount.TotalBalanceBeginningYear, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.TotalBalanceBeginningYear))
                .ForMember(f => f.Amount.ContributionsTaxableYear, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.ContributionsTaxableYear))
                .ForMember(f => f.Amount.RolloverContributions, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.RolloverContributions))
                .ForMember(f => f.Amount.RolloverWithdrawals, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.RolloverWithdrawals))
                .ForMember(f => f.Amount.RefundExcessContributions, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.RefundExcessContributions))
                .ForMember(f => f.Amount.PenaltyWithheld, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.PenaltyWithheld))
                .ForMember(f => f.Amount.TaxWithheldFromInterest, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.TaxWithheldFromInterest))
                .ForMember(f => f.Amount.TaxWithheldIncomeFromSourcesWithinPuertoRico, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.TaxWithheldIncomeFromSourcesWithinPuertoRico))
                .ForMember(f => f.Amount.TaxWithheldIncomeFromGovernmentPensioners, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.TaxWithheldIncomeFromGovernmentPensioners))
                .ForMember(f => f.Amount.TaxWithheldSourceNonResidents, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.TaxWithheldSourceNonResidents))
                .ForMember(f => f.FirstPrincipalResidence, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).FirstPrincipalResidence))
                .ForMember(f => f.Distributions.Contributions, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.Contributions))
                .ForMember(f => f.Distributions.VoluntaryContributions, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.VoluntaryContributions))
                .ForMember(f => f.Distributions.ExemptInterest, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.ExemptInterest))
                .ForMember(f => f.Distributions.InterestFinancialInstitution, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.InterestFinancialInstitution))
                .ForMember(f => f.Distributions.IncomeWithinPR, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.IncomeWithinPR))
                .ForMember(f => f.Distributions.OtherIncome, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.OtherIncome))
                .ForMember(f => f.Distributions.Prepaid10PctSection1081_06, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.Prepaid10PctSection1081_06))
                .ForMember(f => f.Distributions.Prepaid5PctSection1081_06, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.Prepaid5PctSection1081_06))
                .ForMember(f => f.Distributions.Prepaid8PctSection1023_23, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.Prepaid8PctSection1023_23))
                .ForMember(f => f.Distributions.Total, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.Total))
                .ForMember(f => f.Distributions.GovernmentPensioners.Contributions, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.GovernmentPensioners.Contributions))
                .ForMember(f => f.Distributions.GovernmentPensioners.ElegibleInterest, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.GovernmentPensioners.ElegibleInterest))
                .ForMember(f => f.Distributions.GovernmentPensioners.OtherIncome, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.GovernmentPensioners.OtherIncome))
                .ForMember(f => f.Amount.TaxWithheldEconomicEmergency, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.TaxWithheldEconomicEmergency))
                .ForMember(f => f.Distributions.EconomicEmergency.TaxableAmount, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.EconomicEmergency.TaxableAmount))
                .ForMember(f => f.Distributions.EconomicEmergency.ExemptAmount, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.EconomicEmergency.ExemptAmount))
                .ForMember(f => f.Distributions.EconomicEmergency.ExemptInterest, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.EconomicEmergency.ExemptInterest))
                .ForMember(f => f.Distributions.EconomicEmergency.Subtotal, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.EconomicEmergency.Subtotal))
                ;

            // The cast here needs Informative to be an I480_7AViewModel, and only its six Amount
            // fields are listed. For example, a source whose Informative.Amount.PropertyTaxes is
            // 1200 and PrincipalBalance is 85000 gives a destination with the same two values.
            // Nothing is summed or derived on the way.
            AutoMapper.Mapper.CreateMap<IntermediateInformativeModel, I480_7AViewModel>()
                .ForMember(f => f.Amount.InterestPaidByBorrower, o => o.MapFrom(s => ((I480_7AViewModel)s.Informative).Amount.InterestPaidByBorrower))
                .ForMember(f => f.Amount.LoanOriginationFeesPaid, o => o.MapFrom(s => ((I480_7AViewModel)s.Informative).Amount.LoanOriginationFeesPaid))
                .ForMember(f => f.Amount.LoanDiscountFeesPaid, o => o.MapFrom(s => ((I480_7AViewModel)s.Informative).Amount.LoanDiscountFeesPaid))
                .ForMember(f => f.Amount.RefundInterest, o => o.MapFrom(s => ((I480_7AViewModel)s.Informative).Amount.RefundInterest))
                .ForMember(f => f.Amount.PropertyTaxes, o => o.MapFrom(s => ((I480_7AViewModel)s.Informative).Amount.PropertyTaxes))
                .ForMember(f => f.Amount.PrincipalBalance, o => o.MapFrom(s => ((I480_7AViewModel)s.Informative).Amount.PrincipalBalance))
                ;

            // Copies Amount and Distributions from an Informative that must be an
            // I480_7BViewModel. Distributions.Total is copied as it is stored and is not
            // recomputed from the Increase* and Prepaid fields. A destination total therefore
            // matches its parts only if the source total already did.
            AutoMapper.Mapper.CreateMap<IntermediateInformativeModel, I480_7BViewModel>()
                .ForMember(f => f.Amount.TotalBalanceOfAccount, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.TotalBalanceOfAccount))
                .ForMember(f => f.Amount.ContributionsDuringTaxableYear, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.ContributionsDuringTaxableYear))
                .ForMember(f => f.Amount.RolloverContributions, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.RolloverContributions))
                .ForMember(f => f.Amount.RolloverWithdrawals, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.RolloverWithdrawals))
                .ForMember(f => f.Amount.RefundExcessContributions, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.RefundExcessContributions))
                .ForMember(f => f.Amount.TaxWithheldInterest, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.TaxWithheldInterest))
                .ForMember(f => f.Amount.TaxWithheldDistributions, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.TaxWithheldDistributions))
                .ForMember(f => f.Distributions.Contributions, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Distributions.Contributions))
                .ForMember(f => f.Distributions.IncreaseTaxableInterest, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Distributions.IncreaseTaxableInterest))
                .ForMember(f => f.Distributions.IncreaseExemptInterest, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Distributions.IncreaseExemptInterest))
                .ForMember(f => f.Distributions.IncreaseIncomeSourcesInPR, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Distributions.IncreaseIncomeSourcesInPR))
                .ForMember(f => f.Distributions.IncreaseIncomeSourcesOutPR, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Distributions.IncreaseIncomeSourcesOutPR))
                .ForMember(f => f.Distributions.Prepaid, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Distributions.Prepaid))
                .ForMember(f => f.Distributions.Total, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Distributions.Total))
                ;

            // The cast needs Informative to be an I480_7CViewModel, and every listed field here
            // comes from its Amount group. The map has no Distributions entries, unlike the 7 and
            // 7B maps. Any other Amount members of this form are left to AutoMapper's name
            // matching against the intermediate model.
            AutoMapper.Mapper.CreateMap<IntermediateInformativeModel, I480_7CViewModel>()
                .ForMember(f => f.Amount.RolloverContributions, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.RolloverContributions))
                .ForMember(f => f.Amount.RolloverDistribution, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.RolloverDistribution))
                .ForMember(f => f.Amount.RolloverContributions, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.RolloverContributions))
                .ForMember(f => f.Amount.CostOfPensionOrAnnuity, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.CostOfPensionOrAnnuity))
                .ForMember(f => f.Amount.GovernmentalRetirementFund, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.GovernmentalRetirementFund))
                .ForMember(f => f.Amount.TaxWithheldAnnuityOrPeriodicPayments, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldAnnuityOrPeriodicPayments))
                .ForMember(f => f.Amount.TaxWithheldLumpSumDistributions20Pct, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldLumpSumDistributions20Pct))
                .ForMember(f => f.Amount.TaxWithheldLumpSumDistributions10Pct, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldLumpSumDistributions10Pct))
                .ForMember(f => f.Amount.TaxWithheldPeriodicPaymentsNonQualifiedPlans, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldPeriodicPaymentsNonQualifiedPlans))
                .ForMember(f => f.Amount.TaxWithheldOtherDistributionsOfQualifiedPlans10Pct, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldOtherDistributionsOfQualifiedPlans10Pct))
                ;

        }
    }
}
