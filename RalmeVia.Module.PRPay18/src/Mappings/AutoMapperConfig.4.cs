using AutoMapper;
using RalmeVia.Module.PRPay18.Models;
using RalmeVia.Module.PRPay18.Repository;
using RalmeVia.Module.PRPay18.Services.FormCalculations;
using RalmeVia.Utils.String;
using System.Reflection;

namespace RalmeVia.Module.PRPay18.Mappings
{
    /// <summary>
    /// Static holder for the AutoMapper setup of informative-return amounts. It only registers maps
    /// and keeps no state of its own.
    /// </summary>
    public static class AutoMapperConfig
    {
        #region I480.7 Mappings
        /// <summary>
        /// Registers maps through the static Mapper, so it must run once at startup, before any
        /// code calls Mapper.Map for IntermediateInformativeModel. Each block reads its values from
        /// the Informative property of the source model, downcast to one return's view model.
        /// </summary>
        public static void Initialize()
        {
            // Maps an IntermediateInformativeModel onto itself, lifting the 480.7 amounts out of
            // the nested Informative object into flat fields. Every MapFrom downcasts Informative
            // to I480_7ViewModel, so the source must carry that view model when these values are
            // read. Any other Informative type makes the cast fail instead of yielding zeros.
            Mapper.CreateMap<IntermediateInformativeModel, IntermediateInformativeModel>()
                .ForMember(o => o.PenaltyWithheld, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.PenaltyWithheld))
                .ForMember(o => o.TaxWithheldFromInterest, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.TaxWithheldFromInterest))
                .ForMember(o => o.TaxWithheldIncomeFromSourcesWithinPuertoRico, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.TaxWithheldIncomeFromSourcesWithinPuertoRico))
                .ForMember(o => o.TaxWithheldIncomeFromGovernmentPensioners, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.TaxWithheldIncomeFromGovernmentPensioners))
                .ForMember(o => o.TaxWithheldSourceNonResidents, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.TaxWithheldSourceNonResidents))
                .ForMember(o => o.DistributionContributions, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.Contributions))
                .ForMember(o => o.DistributionVoluntaryContributions, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.VoluntaryContributions))
                .ForMember(o => o.DistributionExemptInterest, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.ExemptInterest))
                .ForMember(o => o.DistributionInterestFinancialInstitution, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.InterestFinancialInstitution))
                .ForMember(o => o.DistributionIncomeWithinPR, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.IncomeWithinPR))
                .ForMember(o => o.DistributionOtherIncome, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.OtherIncome))
                .ForMember(o => o.DistributionPrepaid10PctSection1023_23, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.Prepaid10PctSection1081_06))
                .ForMember(o => o.DistributionPrepaid5PctSection1023_23, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.Prepaid5PctSection1081_06))
                .ForMember(o => o.DistributionPrepaid8PctSection1023_23, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.Prepaid8PctSection1023_23))
                .ForMember(o => o.DistributionTotal, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.Total))

                //overide for govt. pensioners
                .ForMember(o => o.DistributionGovtPensionersContributions, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.GovernmentPensioners.Contributions))
                .ForMember(o => o.DistributionGovtPensionersElegibleInterest, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.GovernmentPensioners.ElegibleInterest))
                .ForMember(o => o.DistributionGovtPensionersOtherIncome, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.GovernmentPensioners.OtherIncome))

                //economic amounts
                .ForMember(o => o.TaxWithheldEconomicEmergency, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.TaxWithheldEconomicEmergency))
                .ForMember(o => o.EconomicTaxableAmount, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.EconomicEmergency.TaxableAmount))
                .ForMember(o => o.EconomicExemptAmount, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.EconomicEmergency.ExemptAmount))
                .ForMember(o => o.EconomicExemptInterest, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.EconomicEmergency.ExemptInterest))
                .ForMember(o => o.EconomicSubtotal, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.EconomicEmergency.Subtotal))
                ;

            // Same self-map shape for the 480.7A mortgage amounts. Informative must be an
            // I480_7AViewModel here. Only the six interest, fee, tax and principal fields are
            // listed, so other destination members follow AutoMapper's default same-name mapping
            // from the source model.
            Mapper.CreateMap<IntermediateInformativeModel, IntermediateInformativeModel>()
                .ForMember(o => o.InterestPaidByBorrower, o => o.MapFrom(s => ((I480_7AViewModel)s.Informative).Amount.InterestPaidByBorrower))
                .ForMember(o => o.LoanOriginationFeesPaid, o => o.MapFrom(s => ((I480_7AViewModel)s.Informative).Amount.LoanOriginationFeesPaid))
                .ForMember(o => o.LoanDiscountFeesPaid, o => o.MapFrom(s => ((I480_7AViewModel)s.Informative).Amount.LoanDiscountFeesPaid))
                .ForMember(o => o.RefundInterest, o => o.MapFrom(s => ((I480_7AViewModel)s.Informative).Amount.RefundInterest))
                .ForMember(o => o.PropertyTaxes, o => o.MapFrom(s => ((I480_7AViewModel)s.Informative).Amount.PropertyTaxes))
                .ForMember(o => o.PrincipalBalance, o => o.MapFrom(s => ((I480_7AViewModel)s.Informative).Amount.PrincipalBalance))
                ;

            // Self-map for the 480.7B retirement-account amounts, with Informative cast to
            // I480_7BViewModel. DistributionContributions and DistributionTotal are also targeted
            // by the 480.7 block. The same flat field therefore carries a different return's value
            // depending on which configuration applies.
            Mapper.CreateMap<IntermediateInformativeModel, IntermediateInformativeModel>()
                .ForMember(o => o.TotalBalanceOfAccount, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.TotalBalanceOfAccount))
                .ForMember(o => o.ContributionsDuringTaxableYear, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.ContributionsDuringTaxableYear))
                .ForMember(o => o.RolloverContributions, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.RolloverContributions))
                .ForMember(o => o.RolloverWithdrawals, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.RolloverWithdrawals))
                .ForMember(o => o.RefundExcessContributions, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.RefundExcessContributions))
                .ForMember(o => o.TaxWithheldInterest, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.TaxWithheldInterest))
                .ForMember(o => o.TaxWithheldDistributions, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.TaxWithheldDistributions))
                .ForMember(o => o.DistributionContributions, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Distributions.Contributions))
                .ForMember(o => o.DistributionIncreaseTaxableInterest, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Distributions.IncreaseTaxableInterest))
                .ForMember(o => o.DistributionIncreaseExemptInterest, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Distributions.IncreaseExemptInterest))
                .ForMember(o => o.DistributionIncreaseIncomeSourcesInPR, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Distributions.IncreaseIncomeSourcesInPR))
                .ForMember(o => o.DistributionIncreaseIncomeSourcesOutPR, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Distributions.IncreaseIncomeSourcesOutPR))
                .ForMember(o => o.DistributionPrepaid, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Distributions.Prepaid))
                .ForMember(o => o.DistributionTotal, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Distributions.Total))
                ;

            // Self-map for the 480.7C pension amounts, with Informative cast to I480_7CViewModel.
            // The economic-emergency values come from Distributions.EconomicEmergency, so that
            // nested object must be populated as well as Distributions itself. Destination names
            // such as DistrubutionAmountDistributed must match the model's members exactly as
            // spelled, or the expression will not compile.
            Mapper.CreateMap<IntermediateInformativeModel, IntermediateInformativeModel>()
                .ForMember(o => o.RolloverContributions, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.RolloverContributions))
                .ForMember(o => o.RolloverDistribution, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.RolloverDistribution))
                .ForMember(o => o.RolloverContributions, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.RolloverContributions))
                .ForMember(o => o.CostOfPensionOrAnnuity, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.CostOfPensionOrAnnuity))
                .ForMember(o => o.GovernmentalRetirementFund, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.GovernmentalRetirementFund))
                .ForMember(o => o.TaxWithheldAnnuityOrPeriodicPayments, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldAnnuityOrPeriodicPayments))
                .ForMember(o => o.TaxWithheldLumpSumDistributions20Pct, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldLumpSumDistributions20Pct))
                .ForMember(o => o.TaxWithheldLumpSumDistributions10Pct, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldLumpSumDistributions10Pct))
                .ForMember(o => o.TaxWithheldPeriodicPaymentsNonQualifiedPlans, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldPeriodicPaymentsNonQualifiedPlans))
                .ForMember(o => o.TaxWithheldOtherDistributionsOfQualifiedPlans10Pct, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldOtherDistributionsOfQualifiedPlans10Pct))
                .ForMember(o => o.TaxWithheldAnnuities, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldAnnuities))
                .ForMember(o => o.TaxWithheldRolloverOfQualifiedPlanToNonDeductibleIRA, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldRolloverOfQualifiedPlanToNonDeductibleIRA))
                .ForMember(o => o.TaxWithheldDistributionsFromRetirementSavingsAccountProgram10Pct, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldDistributionsFromRetirementSavingsAccountProgram10Pct))
                .ForMember(o => o.TaxWithheldRolloverRetirementSavingsAccountProgram, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldRolloverRetirementSavingsAccountProgram))
                .ForMember(o => o.TaxWithheldNonresidentDistributions, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldNonresidentDistributions))
                .ForMember(o => o.TaxWithheldOtherDistributions, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldOtherDistributions))

                .ForMember(o => o.DistrubutionAmountDistributed, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Distributions.AmountDistributed))
                .ForMember(o => o.DistributionTaxableAmount, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Distributions.TaxableAmount))
                .ForMember(o => o.DistributionAmountPrepaidSect108_01b9Or1012Db, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Distributions.AmountPrepaidSect108_01b9Or1012Db))
                .ForMember(o => o.DistributionAfterTaxContributions, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Distributions.AfterTaxContributions))
                .ForMember(o => o.DistributionExemptIncome, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Distributions.ExemptIncome))

                .ForMember(o => o.DistributionTaxWithheldEconomicEmergency, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Distributions.TaxWithheldEconomicEmergency))
                .ForMember(o => o.DistributionEconomicExempt, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Distributions.EconomicEmergency.Exempt))
                .ForMember(o => o.DistributionEconomicTaxable, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Distributions.EconomicEmergency.Taxable))
                .ForMember(o => o.DistributionEconomicPrepayment, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Distributions.EconomicEmergency.Prepayment))
                .ForMember(o => o.DistributionEconomicAfterTaxContributions, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Distributions.EconomicEmergency.AfterTaxContributions))
                .ForMember(o => o.DistributionEconomicSubtotal, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Distributions.EconomicEmergency.Subtotal))
                ;
        }
        #endregion
    }
}
