/*
 * Registers AutoMapper maps from the shared IntermediateInformativeModel to five informative view
 * models: I480_6SP, I480_7, I480_7A, I480_7B and I480_7C. Each map reads its values from the
 * model's Informative property, cast to the same view-model type that the map builds. It then
 * copies every listed amount from a nested path on that object to the identical path on the
 * destination. The wrapper therefore carries an already-typed view model, and these maps lift its
 * named amounts back onto the destination object. The maps are registered on the static Mapper, so
 * I480 must run before any of these mappings is requested.
 */
using AutoMapper;
using RalmeVia.Module.PRPay23.Models.I480;

namespace RalmeVia.Module.PRPay23.Mappings
{
    public static partial class AutoMapperConfig
    {
        /// <summary>
        /// Holds only registrations and maps nothing itself. Each CreateMap below pairs the wrapper
        /// with a different destination type, so the blocks do not depend on one another and their
        /// order does not matter. A new form type needs its own block that casts Informative to
        /// that same type.
        /// </summary>
        public static void I480()
        {
            // AmountPaid and AmountWithheld are separate sub-objects, and both contain the two
            // withholding-named members. Each value is read from the sub-object of the same name
            // on the source, so a figure stored under AmountPaid never feeds AmountWithheld. The
            // MapFrom lambdas run only when a mapping is performed. If Informative holds some
            // other form type, the cast fails at mapping time, not when the map is registered.
            Mapper.CreateMap<IntermediateInformativeModel, I480_6SPViewModel>()
                .ForMember(p => p.AmountPaid.PaymentsServicesCorporationsPartnerships, o => o.MapFrom(s => ((I480_6SPViewModel)s.Informative).AmountPaid.PaymentsServicesCorporationsPartnerships))
                .ForMember(p => p.AmountPaid.PaymentsServicesIndividualsWithholding, o => o.MapFrom(s => ((I480_6SPViewModel)s.Informative).AmountPaid.PaymentsServicesIndividualsWithholding))
                .ForMember(p => p.AmountPaid.PaymentsServicesCorporationsPartnershipsWithholding, o => o.MapFrom(s => ((I480_6SPViewModel)s.Informative).AmountPaid.PaymentsServicesCorporationsPartnershipsWithholding))
                .ForMember(p => p.AmountPaid.ReimbursedExpenses, o => o.MapFrom(s => ((I480_6SPViewModel)s.Informative).AmountPaid.ReimbursedExpenses))
                .ForMember(p => p.AmountPaid.ResponsibilityPaymentHealthProviders, o => o.MapFrom(s => ((I480_6SPViewModel)s.Informative).AmountPaid.ResponsibilityPaymentHealthProviders))

                // Amount Withheld
                .ForMember(p => p.AmountWithheld.PaymentsServicesIndividualsWithholding, o => o.MapFrom(s => ((I480_6SPViewModel)s.Informative).AmountWithheld.PaymentsServicesIndividualsWithholding))
                .ForMember(p => p.AmountWithheld.PaymentsServicesCorporationsPartnershipsWithholding, o => o.MapFrom(s => ((I480_6SPViewModel)s.Informative).AmountWithheld.PaymentsServicesCorporationsPartnershipsWithholding))
                .ForMember(p => p.AmountWithheld.SpecialContributionProfessionalAdvisoryAct482013, o => o.MapFrom(s => ((I480_6SPViewModel)s.Informative).AmountWithheld.SpecialContributionProfessionalAdvisoryAct482013))
                ;

            // This is the widest map. It reaches three levels deep, into
            // Distributions.GovernmentPensioners and Distributions.EconomicEmergency, and also
            // copies the top-level FirstPrincipalResidence. Totals such as Distributions.Total and
            // EconomicEmergency.Subtotal are copied as stored and are not recomputed from their
            // parts. For example, if the source lines sum to 90 but its Total holds 100, the
            // destination also gets 100. The comments inside the chain only group lines for
            // reading and have no effect on the map.
            Mapper.CreateMap<IntermediateInformativeModel, I480_7ViewModel>()
                .ForMember(p => p.Amount.TotalBalanceBeginningYear, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.TotalBalanceBeginningYear))
                .ForMember(p => p.Amount.ContributionsTaxableYear, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.ContributionsTaxableYear))
                .ForMember(p => p.Amount.RolloverContributions, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.RolloverContributions))
                .ForMember(p => p.Amount.RolloverWithdrawals, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.RolloverWithdrawals))
                .ForMember(p => p.Amount.RefundExcessContributions, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.RefundExcessContributions))
                .ForMember(p => p.Amount.PenaltyWithheld, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.PenaltyWithheld))
                .ForMember(p => p.Amount.TaxWithheldFromInterest, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.TaxWithheldFromInterest))
                .ForMember(p => p.Amount.TaxWithheldIncomeFromSourcesWithinPuertoRico, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.TaxWithheldIncomeFromSourcesWithinPuertoRico))
                .ForMember(p => p.Amount.TaxWithheldIncomeFromGovernmentPensioners, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.TaxWithheldIncomeFromGovernmentPensioners))
                .ForMember(p => p.Amount.TaxWithheldSourceNonResidents, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.TaxWithheldSourceNonResidents))
                .ForMember(p => p.FirstPrincipalResidence, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).FirstPrincipalResidence))
                .ForMember(p => p.Distributions.Contributions, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.Contributions))
                .ForMember(p => p.Distributions.VoluntaryContributions, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.VoluntaryContributions))
                .ForMember(p => p.Distributions.ExemptInterest, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.ExemptInterest))
                .ForMember(p => p.Distributions.InterestFinancialInstitution, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.InterestFinancialInstitution))
                .ForMember(p => p.Distributions.IncomeWithinPR, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.IncomeWithinPR))
                .ForMember(p => p.Distributions.OtherIncome, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.OtherIncome))
                .ForMember(p => p.Distributions.Prepaid10PctSection1081_06, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.Prepaid10PctSection1081_06))
                .ForMember(p => p.Distributions.Prepaid5PctSection1081_06, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.Prepaid5PctSection1081_06))
                .ForMember(p => p.Distributions.Prepaid8PctSection1023_23, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.Prepaid8PctSection1023_23))
                .ForMember(p => p.Distributions.Total, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.Total))

                // Government Pensioners
                .ForMember(p => p.Distributions.GovernmentPensioners.Contributions, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.GovernmentPensioners.Contributions))
                .ForMember(p => p.Distributions.GovernmentPensioners.ElegibleInterest, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.GovernmentPensioners.ElegibleInterest))
                .ForMember(p => p.Distributions.GovernmentPensioners.OtherIncome, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.GovernmentPensioners.OtherIncome))
                .ForMember(p => p.Amount.TaxWithheldEconomicEmergency, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.TaxWithheldEconomicEmergency))

                // Economic Emergency
                .ForMember(p => p.Distributions.EconomicEmergency.TaxableAmount, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.EconomicEmergency.TaxableAmount))
                .ForMember(p => p.Distributions.EconomicEmergency.ExemptAmount, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.EconomicEmergency.ExemptAmount))
                .ForMember(p => p.Distributions.EconomicEmergency.ExemptInterest, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.EconomicEmergency.ExemptInterest))
                .ForMember(p => p.Distributions.EconomicEmergency.Subtotal, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.EconomicEmergency.Subtotal))
                ;

            // Only the six Amount members are pulled from Informative here. Any other property of
            // I480_7AViewModel is not read from the cast object by this map. It is left to
            // AutoMapper's name matching against IntermediateInformativeModel itself. Adding a
            // field to this form therefore means adding a matching ForMember line, or its value
            // will not be carried through Informative.
            Mapper.CreateMap<IntermediateInformativeModel, I480_7AViewModel>()
                .ForMember(p => p.Amount.InterestPaidByBorrower, o => o.MapFrom(s => ((I480_7AViewModel)s.Informative).Amount.InterestPaidByBorrower))
                .ForMember(p => p.Amount.LoanOriginationFeesPaid, o => o.MapFrom(s => ((I480_7AViewModel)s.Informative).Amount.LoanOriginationFeesPaid))
                .ForMember(p => p.Amount.LoanDiscountFeesPaid, o => o.MapFrom(s => ((I480_7AViewModel)s.Informative).Amount.LoanDiscountFeesPaid))
                .ForMember(p => p.Amount.RefundInterest, o => o.MapFrom(s => ((I480_7AViewModel)s.Informative).Amount.RefundInterest))
                .ForMember(p => p.Amount.PropertyTaxes, o => o.MapFrom(s => ((I480_7AViewModel)s.Informative).Amount.PropertyTaxes))
                .ForMember(p => p.Amount.PrincipalBalance, o => o.MapFrom(s => ((I480_7AViewModel)s.Informative).Amount.PrincipalBalance))
                ;

            // Source and destination are the same type, so each pair of lambdas names the same
            // property twice. Renaming a member through the type updates both sides together. The
            // Amount group has seven members and the Distributions group has seven.
            // Distributions.Total is copied as stored, so a source whose Total is 0 while its
            // other distribution lines hold values yields a destination Total of 0.
            Mapper.CreateMap<IntermediateInformativeModel, I480_7BViewModel>()
                .ForMember(p => p.Amount.TotalBalanceOfAccount, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.TotalBalanceOfAccount))
                .ForMember(p => p.Amount.ContributionsDuringTaxableYear, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.ContributionsDuringTaxableYear))
                .ForMember(p => p.Amount.RolloverContributions, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.RolloverContributions))
                .ForMember(p => p.Amount.RolloverWithdrawals, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.RolloverWithdrawals))
                .ForMember(p => p.Amount.RefundExcessContributions, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.RefundExcessContributions))
                .ForMember(p => p.Amount.TaxWithheldInterest, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.TaxWithheldInterest))
                .ForMember(p => p.Amount.TaxWithheldDistributions, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.TaxWithheldDistributions))

                .ForMember(p => p.Distributions.Contributions, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Distributions.Contributions))
                .ForMember(p => p.Distributions.IncreaseTaxableInterest, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Distributions.IncreaseTaxableInterest))
                .ForMember(p => p.Distributions.IncreaseExemptInterest, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Distributions.IncreaseExemptInterest))
                .ForMember(p => p.Distributions.IncreaseIncomeSourcesInPR, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Distributions.IncreaseIncomeSourcesInPR))
                .ForMember(p => p.Distributions.IncreaseIncomeSourcesOutPR, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Distributions.IncreaseIncomeSourcesOutPR))
                .ForMember(p => p.Distributions.Prepaid, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Distributions.Prepaid))
                .ForMember(p => p.Distributions.Total, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Distributions.Total))
                ;

            // The withholding figures are kept in separate members for annuity or periodic
            // payments, 20% lump sums, 10% lump sums, non-qualified periodic payments and other
            // qualified-plan distributions. Each is copied on its own, and nothing here combines
            // or checks them. For example, a source with TaxWithheldLumpSumDistributions20Pct of
            // 200 and TaxWithheldLumpSumDistributions10Pct of 0 yields the same 200 and 0.
            Mapper.CreateMap<IntermediateInformativeModel, I480_7CViewModel>()
                .ForMember(p => p.Amount.RolloverContributions, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.RolloverContributions))
                .ForMember(p => p.Amount.RolloverDistribution, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.RolloverDistribution))
                .ForMember(p => p.Amount.RolloverContributions, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.RolloverContributions))
                .ForMember(p => p.Amount.CostOfPensionOrAnnuity, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.CostOfPensionOrAnnuity))
                .ForMember(p => p.Amount.GovernmentalRetirementFund, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.GovernmentalRetirementFund))
                .ForMember(p => p.Amount.TaxWithheldAnnuityOrPeriodicPayments, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldAnnuityOrPeriodicPayments))
                .ForMember(p => p.Amount.TaxWithheldLumpSumDistributions20Pct, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldLumpSumDistributions20Pct))
                .ForMember(p => p.Amount.TaxWithheldLumpSumDistributions10Pct, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldLumpSumDistributions10Pct))
                .ForMember(p => p.Amount.TaxWithheldPeriodicPaymentsNonQualifiedPlans, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldPeriodicPaymentsNonQualifiedPlans))
                .ForMember(p => p.Amount.TaxWithheldOtherDistributionsOfQualifiedPlans10Pct, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldOtherDistributionsOfQualifiedPlans10Pct))
                ;
        }
    }
}
