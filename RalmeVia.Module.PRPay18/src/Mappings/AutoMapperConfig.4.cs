/*
 * Registers AutoMapper maps, through the static Mapper API, that copy an
 * IntermediateInformativeModel onto another of the same type. While copying, each map lifts
 * amounts out of the model's nested Informative object into the model's own flat fields, for the
 * 480.7, 480.7A, 480.7B and 480.7C returns. Every source lambda downcasts Informative to one
 * concrete view model. A few shared members (DistributionContributions, DistributionTotal,
 * RolloverContributions) test the runtime type with 'is' to pick between two view models.
 * Initialize has to run before any Mapper.Map call for this type pair, because these maps are only
 * registered when it runs.
 */
using AutoMapper;
using RalmeVia.Module.PRPay18.Models;
using RalmeVia.Module.PRPay18.Repository;
using RalmeVia.Module.PRPay18.Services.FormCalculations;
using RalmeVia.Utils.String;
using System.Reflection;

namespace RalmeVia.Module.PRPay18.Mappings
{
    /// <summary>
    /// The class has no fields of its own. Everything Initialize sets up is stored in AutoMapper's
    /// static Mapper configuration, so any code in the process that maps
    /// IntermediateInformativeModel to itself uses these member rules.
    /// </summary>
    public static class AutoMapperConfig
    {
        #region I480.7 Mappings
        /// <summary>
        /// Takes no input and returns nothing; its only effect is the four CreateMap registrations
        /// on the same source and destination pair. Some destination members are configured more
        /// than once, either across blocks or twice within the 480.7C block, so the order of the
        /// ForMember calls decides which expression a member ends up with. For example,
        /// RolloverContributions is last set by the conditional in the 480.7C block. For an
        /// I480_7BViewModel, the 'is' test there is false, so the else branch reads
        /// Amount.RolloverContributions from the 480.7B model. Reordering the blocks or those calls
        /// changes which view model such shared members read.
        /// </summary>
        public static void Initialize()
        {
            // Maps an IntermediateInformativeModel onto itself, lifting the 480.7 amounts out of
            // the nested Informative object into flat fields. Every MapFrom downcasts Informative
            // to I480_7ViewModel with 'as', so any other Informative type leaves these values at
            // zero instead of failing the mapping.
            Mapper.CreateMap<IntermediateInformativeModel, IntermediateInformativeModel>()
                .ForMember(o => o.PenaltyWithheld, o => o.MapFrom(s => (s.Informative as I480_7ViewModel).Amount.PenaltyWithheld))
                .ForMember(o => o.TaxWithheldFromInterest, o => o.MapFrom(s => (s.Informative as I480_7ViewModel).Amount.TaxWithheldFromInterest))
                .ForMember(o => o.TaxWithheldIncomeFromSourcesWithinPuertoRico, o => o.MapFrom(s => (s.Informative as I480_7ViewModel).Amount.TaxWithheldIncomeFromSourcesWithinPuertoRico))
                .ForMember(o => o.TaxWithheldIncomeFromGovernmentPensioners, o => o.MapFrom(s => (s.Informative as I480_7ViewModel).Amount.TaxWithheldIncomeFromGovernmentPensioners))
                .ForMember(o => o.TaxWithheldSourceNonResidents, o => o.MapFrom(s => (s.Informative as I480_7ViewModel).Amount.TaxWithheldSourceNonResidents))
                .ForMember(o => o.DistributionContributions, o => o.MapFrom(s => (s.Informative as I480_7ViewModel).Distributions.Contributions))
                .ForMember(o => o.DistributionVoluntaryContributions, o => o.MapFrom(s => (s.Informative as I480_7ViewModel).Distributions.VoluntaryContributions))
                .ForMember(o => o.DistributionExemptInterest, o => o.MapFrom(s => (s.Informative as I480_7ViewModel).Distributions.ExemptInterest))
                .ForMember(o => o.DistributionInterestFinancialInstitution, o => o.MapFrom(s => (s.Informative as I480_7ViewModel).Distributions.InterestFinancialInstitution))
                .ForMember(o => o.DistributionIncomeWithinPR, o => o.MapFrom(s => (s.Informative as I480_7ViewModel).Distributions.IncomeWithinPR))
                .ForMember(o => o.DistributionOtherIncome, o => o.MapFrom(s => (s.Informative as I480_7ViewModel).Distributions.OtherIncome))
                .ForMember(o => o.DistributionPrepaid10PctSection1023_23, o => o.MapFrom(s => (s.Informative as I480_7ViewModel).Distributions.Prepaid10PctSection1081_06))
                .ForMember(o => o.DistributionPrepaid5PctSection1023_23, o => o.MapFrom(s => (s.Informative as I480_7ViewModel).Distributions.Prepaid5PctSection1081_06))
                .ForMember(o => o.DistributionPrepaid8PctSection1023_23, o => o.MapFrom(s => (s.Informative as I480_7ViewModel).Distributions.Prepaid8PctSection1023_23))
                .ForMember(o => o.DistributionTotal, o => o.MapFrom(s => (s.Informative as I480_7ViewModel).Distributions.Total))

                //overide for govt. pensioners
                .ForMember(o => o.DistributionGovtPensionersContributions, o => o.MapFrom(s => (s.Informative as I480_7ViewModel).Distributions.GovernmentPensioners.Contributions))
                .ForMember(o => o.DistributionGovtPensionersElegibleInterest, o => o.MapFrom(s => (s.Informative as I480_7ViewModel).Distributions.GovernmentPensioners.ElegibleInterest))
                .ForMember(o => o.DistributionGovtPensionersOtherIncome, o => o.MapFrom(s => (s.Informative as I480_7ViewModel).Distributions.GovernmentPensioners.OtherIncome))

                //economic amounts
                .ForMember(o => o.TaxWithheldEconomicEmergency, o => o.MapFrom(s => (s.Informative as I480_7ViewModel).Amount.TaxWithheldEconomicEmergency))
                .ForMember(o => o.EconomicTaxableAmount, o => o.MapFrom(s => (s.Informative as I480_7ViewModel).Distributions.EconomicEmergency.TaxableAmount))
                .ForMember(o => o.EconomicExemptAmount, o => o.MapFrom(s => (s.Informative as I480_7ViewModel).Distributions.EconomicEmergency.ExemptAmount))
                .ForMember(o => o.EconomicExemptInterest, o => o.MapFrom(s => (s.Informative as I480_7ViewModel).Distributions.EconomicEmergency.ExemptInterest))
                .ForMember(o => o.EconomicSubtotal, o => o.MapFrom(s => (s.Informative as I480_7ViewModel).Distributions.EconomicEmergency.Subtotal))
                ;

            // Same self-map shape for the 480.7A mortgage amounts. Informative is read as an
            // I480_7AViewModel here. Only the six interest, fee, tax and principal fields are
            // listed, so other destination members follow AutoMapper's default same-name mapping
            // from the source model.
            Mapper.CreateMap<IntermediateInformativeModel, IntermediateInformativeModel>()
                .ForMember(o => o.InterestPaidByBorrower, o => o.MapFrom(s => (s.Informative as I480_7AViewModel).Amount.InterestPaidByBorrower))
                .ForMember(o => o.LoanOriginationFeesPaid, o => o.MapFrom(s => (s.Informative as I480_7AViewModel).Amount.LoanOriginationFeesPaid))
                .ForMember(o => o.LoanDiscountFeesPaid, o => o.MapFrom(s => (s.Informative as I480_7AViewModel).Amount.LoanDiscountFeesPaid))
                .ForMember(o => o.RefundInterest, o => o.MapFrom(s => (s.Informative as I480_7AViewModel).Amount.RefundInterest))
                .ForMember(o => o.PropertyTaxes, o => o.MapFrom(s => (s.Informative as I480_7AViewModel).Amount.PropertyTaxes))
                .ForMember(o => o.PrincipalBalance, o => o.MapFrom(s => (s.Informative as I480_7AViewModel).Amount.PrincipalBalance))
                ;

            // Self-map for the 480.7B retirement-account amounts, with Informative read as
            // I480_7BViewModel. DistributionContributions and DistributionTotal are also targeted
            // by the 480.7 block, so for any other Informative they take the 480.7 values.
            Mapper.CreateMap<IntermediateInformativeModel, IntermediateInformativeModel>()
                .ForMember(o => o.TotalBalanceOfAccount, o => o.MapFrom(s => (s.Informative as I480_7BViewModel).Amount.TotalBalanceOfAccount))
                .ForMember(o => o.ContributionsDuringTaxableYear, o => o.MapFrom(s => (s.Informative as I480_7BViewModel).Amount.ContributionsDuringTaxableYear))
                .ForMember(o => o.RolloverContributions, o => o.MapFrom(s => (s.Informative as I480_7BViewModel).Amount.RolloverContributions))
                .ForMember(o => o.RolloverWithdrawals, o => o.MapFrom(s => (s.Informative as I480_7BViewModel).Amount.RolloverWithdrawals))
                .ForMember(o => o.RefundExcessContributions, o => o.MapFrom(s => (s.Informative as I480_7BViewModel).Amount.RefundExcessContributions))
                .ForMember(o => o.TaxWithheldInterest, o => o.MapFrom(s => (s.Informative as I480_7BViewModel).Amount.TaxWithheldInterest))
                .ForMember(o => o.TaxWithheldDistributions, o => o.MapFrom(s => (s.Informative as I480_7BViewModel).Amount.TaxWithheldDistributions))
                .ForMember(o => o.DistributionContributions, o => o.MapFrom(s => s.Informative is I480_7BViewModel ? (s.Informative as I480_7BViewModel).Distributions.Contributions : (s.Informative as I480_7ViewModel).Distributions.Contributions))
                .ForMember(o => o.DistributionIncreaseTaxableInterest, o => o.MapFrom(s => (s.Informative as I480_7BViewModel).Distributions.IncreaseTaxableInterest))
                .ForMember(o => o.DistributionIncreaseExemptInterest, o => o.MapFrom(s => (s.Informative as I480_7BViewModel).Distributions.IncreaseExemptInterest))
                .ForMember(o => o.DistributionIncreaseIncomeSourcesInPR, o => o.MapFrom(s => (s.Informative as I480_7BViewModel).Distributions.IncreaseIncomeSourcesInPR))
                .ForMember(o => o.DistributionIncreaseIncomeSourcesOutPR, o => o.MapFrom(s => (s.Informative as I480_7BViewModel).Distributions.IncreaseIncomeSourcesOutPR))
                .ForMember(o => o.DistributionPrepaid, o => o.MapFrom(s => (s.Informative as I480_7BViewModel).Distributions.Prepaid))
                .ForMember(o => o.DistributionTotal, o => o.MapFrom(s => s.Informative is I480_7BViewModel ? (s.Informative as I480_7BViewModel).Distributions.Total : (s.Informative as I480_7ViewModel).Distributions.Total))
                ;

            // Self-map for the 480.7C pension amounts, with Informative read as I480_7CViewModel;
            // RolloverContributions, also in the 480.7B block, keeps the 480.7B value for any other.
            // The economic-emergency values come from Distributions.EconomicEmergency, so that
            // nested object must be populated as well as Distributions itself. Destination names
            // such as DistrubutionAmountDistributed must match the model's members exactly as
            // spelled, or the expression will not compile.
            Mapper.CreateMap<IntermediateInformativeModel, IntermediateInformativeModel>()
                .ForMember(o => o.RolloverContributions, o => o.MapFrom(s => (s.Informative as I480_7CViewModel).Amount.RolloverContributions))
                .ForMember(o => o.RolloverDistribution, o => o.MapFrom(s => (s.Informative as I480_7CViewModel).Amount.RolloverDistribution))
                .ForMember(o => o.RolloverContributions, o => o.MapFrom(s => s.Informative is I480_7CViewModel ? (s.Informative as I480_7CViewModel).Amount.RolloverContributions : (s.Informative as I480_7BViewModel).Amount.RolloverContributions))
                .ForMember(o => o.CostOfPensionOrAnnuity, o => o.MapFrom(s => (s.Informative as I480_7CViewModel).Amount.CostOfPensionOrAnnuity))
                .ForMember(o => o.GovernmentalRetirementFund, o => o.MapFrom(s => (s.Informative as I480_7CViewModel).Amount.GovernmentalRetirementFund))
                .ForMember(o => o.TaxWithheldAnnuityOrPeriodicPayments, o => o.MapFrom(s => (s.Informative as I480_7CViewModel).Amount.TaxWithheldAnnuityOrPeriodicPayments))
                .ForMember(o => o.TaxWithheldLumpSumDistributions20Pct, o => o.MapFrom(s => (s.Informative as I480_7CViewModel).Amount.TaxWithheldLumpSumDistributions20Pct))
                .ForMember(o => o.TaxWithheldLumpSumDistributions10Pct, o => o.MapFrom(s => (s.Informative as I480_7CViewModel).Amount.TaxWithheldLumpSumDistributions10Pct))
                .ForMember(o => o.TaxWithheldPeriodicPaymentsNonQualifiedPlans, o => o.MapFrom(s => (s.Informative as I480_7CViewModel).Amount.TaxWithheldPeriodicPaymentsNonQualifiedPlans))
                .ForMember(o => o.TaxWithheldOtherDistributionsOfQualifiedPlans10Pct, o => o.MapFrom(s => (s.Informative as I480_7CViewModel).Amount.TaxWithheldOtherDistributionsOfQualifiedPlans10Pct))
                .ForMember(o => o.TaxWithheldAnnuities, o => o.MapFrom(s => (s.Informative as I480_7CViewModel).Amount.TaxWithheldAnnuities))
                .ForMember(o => o.TaxWithheldRolloverOfQualifiedPlanToNonDeductibleIRA, o => o.MapFrom(s => (s.Informative as I480_7CViewModel).Amount.TaxWithheldRolloverOfQualifiedPlanToNonDeductibleIRA))
                .ForMember(o => o.TaxWithheldDistributionsFromRetirementSavingsAccountProgram10Pct, o => o.MapFrom(s => (s.Informative as I480_7CViewModel).Amount.TaxWithheldDistributionsFromRetirementSavingsAccountProgram10Pct))
                .ForMember(o => o.TaxWithheldRolloverRetirementSavingsAccountProgram, o => o.MapFrom(s => (s.Informative as I480_7CViewModel).Amount.TaxWithheldRolloverRetirementSavingsAccountProgram))
                .ForMember(o => o.TaxWithheldNonresidentDistributions, o => o.MapFrom(s => (s.Informative as I480_7CViewModel).Amount.TaxWithheldNonresidentDistributions))
                .ForMember(o => o.TaxWithheldOtherDistributions, o => o.MapFrom(s => (s.Informative as I480_7CViewModel).Amount.TaxWithheldOtherDistributions))

                .ForMember(o => o.DistrubutionAmountDistributed, o => o.MapFrom(s => (s.Informative as I480_7CViewModel).Distributions.AmountDistributed))
                .ForMember(o => o.DistributionTaxableAmount, o => o.MapFrom(s => (s.Informative as I480_7CViewModel).Distributions.TaxableAmount))
                .ForMember(o => o.DistributionAmountPrepaidSect108_01b9Or1012Db, o => o.MapFrom(s => (s.Informative as I480_7CViewModel).Distributions.AmountPrepaidSect108_01b9Or1012Db))
                .ForMember(o => o.DistributionAfterTaxContributions, o => o.MapFrom(s => (s.Informative as I480_7CViewModel).Distributions.AfterTaxContributions))
                .ForMember(o => o.DistributionExemptIncome, o => o.MapFrom(s => (s.Informative as I480_7CViewModel).Distributions.ExemptIncome))

                .ForMember(o => o.DistributionTaxWithheldEconomicEmergency, o => o.MapFrom(s => (s.Informative as I480_7CViewModel).Distributions.TaxWithheldEconomicEmergency))
                .ForMember(o => o.DistributionEconomicExempt, o => o.MapFrom(s => (s.Informative as I480_7CViewModel).Distributions.EconomicEmergency.Exempt))
                .ForMember(o => o.DistributionEconomicTaxable, o => o.MapFrom(s => (s.Informative as I480_7CViewModel).Distributions.EconomicEmergency.Taxable))
                .ForMember(o => o.DistributionEconomicPrepayment, o => o.MapFrom(s => (s.Informative as I480_7CViewModel).Distributions.EconomicEmergency.Prepayment))
                .ForMember(o => o.DistributionEconomicAfterTaxContributions, o => o.MapFrom(s => (s.Informative as I480_7CViewModel).Distributions.EconomicEmergency.AfterTaxContributions))
                .ForMember(o => o.DistributionEconomicSubtotal, o => o.MapFrom(s => (s.Informative as I480_7CViewModel).Distributions.EconomicEmergency.Subtotal))
                ;
        }
        #endregion
    }
}
