using AutoMapper;
using BrataLorServer.AutoMapperProfiles;
using RalmeVia.Module.PRPay15.Models;
using System;
namespace RalmeVia.Module.PRPay15.Mappings
{
    #region AutoMaooerConfig
    /// <summary>
    /// Mapping Configurations file.
    /// </summary>
    public static partial class AutoMapperConfig
    {
        /// <summary>
        /// Map Object.
        /// </summary>
        public static void Map()
        {
            // Each mapping reads Informative as one statement view model type with 'as', so a
            // member only gets a real value when the record's Informative object is of that type.
            // A record holds one statement; for the other types the null reference leaves their
            // columns at the default instead of failing the row.
            Mapper.CreateMap<IntermediateInformativeModel, InformativeExportModel>()
                .ForMember(o => o.Informative_6D_DividendsInternationalInsurer, m => m.MapFrom(s => (s.Informative as I480_6DViewModel).DividendsInternationalInsurer))
                .ForMember(o => o.Informative_6D_DividendsPrepayment, m => m.MapFrom(s => (s.Informative as I480_6DViewModel).DividendsPrepayment))
                .ForMember(o => o.Informative_6D_DebtDischarge, m => m.MapFrom(s => (s.Informative as I480_6DViewModel).DebtDischarge))
                .ForMember(o => o.Informative_6D_OtherPayments, m => m.MapFrom(s => (s.Informative as I480_6DViewModel).OtherPayments))
                .ForMember(o => o.Informative_6D_CompensationLiquidationCloseBusinessAct80_May30_1976SubjectAlternativeTax, m => m.MapFrom(s => (s.Informative as I480_6DViewModel).CompensationLiquidationCloseBusinessAct80_May30_1976SubjectAlternativeTax))
                .ForMember(o => o.Informative_6D_InterestMortgageSubjectAlternativeTax, m => m.MapFrom(s => (s.Informative as I480_6DViewModel).InterestMortgageSubjectAlternativeTax))
                .ForMember(o => o.Informative_6D_OtherInterestSubjectAlternativeTax, m => m.MapFrom(s => (s.Informative as I480_6DViewModel).OtherInterestSubjectAlternativeTax))
                .ForMember(o => o.Informative_6D_DividendsLimitedDividendsAlternativeTax, m => m.MapFrom(s => (s.Informative as I480_6DViewModel).DividendsLimitedDividendsAlternativeTax))
                .ForMember(o => o.Informative_6D_DividendsCooperativeAlternativeTax, m => m.MapFrom(s => (s.Informative as I480_6DViewModel).DividendsCooperativeAlternativeTax))
                .ForMember(o => o.Informative_6D_OtherPaymentsAlternativeTax, m => m.MapFrom(s => (s.Informative as I480_6DViewModel).OtherPaymentsAlternativeTax))
                .ForMember(o => o.Informative_7_TotalBalanceBeginningYear, m => m.MapFrom(s => (s.Informative as I480_7ViewModel).Amount.TotalBalanceBeginningYear))
                .ForMember(o => o.Informative_7_ContributionsTaxableYear, m => m.MapFrom(s => (s.Informative as I480_7ViewModel).Amount.ContributionsTaxableYear))
                .ForMember(o => o.Informative_7_RolloverContributions, m => m.MapFrom(s => (s.Informative as I480_7ViewModel).Amount.RolloverContributions))
                .ForMember(o => o.Informative_7_RolloverWithdrawals, m => m.MapFrom(s => (s.Informative as I480_7ViewModel).Amount.RolloverWithdrawals))
                .ForMember(o => o.Informative_7_RefundExcessContributions, m => m.MapFrom(s => (s.Informative as I480_7ViewModel).Amount.RefundExcessContributions))
                .ForMember(o => o.Informative_7_PenaltyWithheld, m => m.MapFrom(s => (s.Informative as I480_7ViewModel).Amount.PenaltyWithheld))
                .ForMember(o => o.Informative_7_TaxWithheldFromInterest, m => m.MapFrom(s => (s.Informative as I480_7ViewModel).Amount.TaxWithheldFromInterest))
                .ForMember(o => o.Informative_7_TaxWithheldIncomeFromSourcesWithinPuertoRico, m => m.MapFrom(s => (s.Informative as I480_7ViewModel).Amount.TaxWithheldIncomeFromSourcesWithinPuertoRico))
                .ForMember(o => o.Informative_7_TaxWithheldIncomeFromGovernmentPensioners, m => m.MapFrom(s => (s.Informative as I480_7ViewModel).Amount.TaxWithheldIncomeFromGovernmentPensioners))
                .ForMember(o => o.Informative_7_TaxWithheldSourceNonResidents, m => m.MapFrom(s => (s.Informative as I480_7ViewModel).Amount.TaxWithheldSourceNonResidents))
                .ForMember(o => o.Informative_7_Distributions_Contributions, m => m.MapFrom(s => (s.Informative as I480_7ViewModel).Distributions.Contributions))
                .ForMember(o => o.Informative_7_Distributions_VoluntaryContributions, m => m.MapFrom(s => (s.Informative as I480_7ViewModel).Distributions.VoluntaryContributions))
                .ForMember(o => o.Informative_7_Distributions_ExemptInterest, m => m.MapFrom(s => (s.Informative as I480_7ViewModel).Distributions.ExemptInterest))
                .ForMember(o => o.Informative_7_Distributions_InterestFinancialInstitution, m => m.MapFrom(s => (s.Informative as I480_7ViewModel).Distributions.InterestFinancialInstitution))
                .ForMember(o => o.Informative_7_Distributions_IncomeWithinPR, m => m.MapFrom(s => (s.Informative as I480_7ViewModel).Distributions.IncomeWithinPR))
                .ForMember(o => o.Informative_7_Distributions_OtherIncome, m => m.MapFrom(s => (s.Informative as I480_7ViewModel).Distributions.OtherIncome))
                .ForMember(o => o.Informative_7_Distributions_Prepaid10Pct_Section1081_06, m => m.MapFrom(s => (s.Informative as I480_7ViewModel).Distributions.Prepaid10PctSection1081_06))
                .ForMember(o => o.Informative_7_Distributions_Prepaid5Pct_Section1081_06, m => m.MapFrom(s => (s.Informative as I480_7ViewModel).Distributions.Prepaid5PctSection1081_06))
                .ForMember(o => o.Informative_7_Distributions_Prepaid8Pct_Section1023_23, m => m.MapFrom(s => (s.Informative as I480_7ViewModel).Distributions.Prepaid8PctSection1023_23))
                .ForMember(o => o.Informative_7_Distributions_Total, m => m.MapFrom(s => (s.Informative as I480_7ViewModel).Distributions.Total))
                .ForMember(o => o.Informative_7_Distributions_GovernmentPensioners_Contributions, m => m.MapFrom(s => (s.Informative as I480_7ViewModel).Distributions.GovernmentPensioners.Contributions))
                .ForMember(o => o.Informative_7_Distributions_GovernmentPensioners_ElegibleInterest, m => m.MapFrom(s => (s.Informative as I480_7ViewModel).Distributions.GovernmentPensioners.ElegibleInterest))
                .ForMember(o => o.Informative_7_Distributions_GovernmentPensioners_OtherIncome, m => m.MapFrom(s => (s.Informative as I480_7ViewModel).Distributions.GovernmentPensioners.OtherIncome))
                .ForMember(o => o.Informative_7A_InterestPaidByBorrower, m => m.MapFrom(s => (s.Informative as I480_7AViewModel).Amount.InterestPaidByBorrower))
                .ForMember(o => o.Informative_7A_LoanOriginationFeesPaid, m => m.MapFrom(s => (s.Informative as I480_7AViewModel).Amount.LoanOriginationFeesPaid))
                .ForMember(o => o.Informative_7A_LoanDiscountFeesPaid, m => m.MapFrom(s => (s.Informative as I480_7AViewModel).Amount.LoanDiscountFeesPaid))
                .ForMember(o => o.Informative_7A_RefundInterest, m => m.MapFrom(s => (s.Informative as I480_7AViewModel).Amount.RefundInterest))
                .ForMember(o => o.Informative_7A_PropertyTaxes, m => m.MapFrom(s => (s.Informative as I480_7AViewModel).Amount.PropertyTaxes))
                .ForMember(o => o.Informative_7A_PrincipalBalance, m => m.MapFrom(s => (s.Informative as I480_7AViewModel).Amount.PrincipalBalance))
                .ForMember(o => o.Informative_7B_TotalBalanceOfAccount, m => m.MapFrom(s => (s.Informative as I480_7BViewModel).Amount.TotalBalanceOfAccount))
                .ForMember(o => o.Informative_7B_ContributionsDuringTaxableYear, m => m.MapFrom(s => (s.Informative as I480_7BViewModel).Amount.ContributionsDuringTaxableYear))
                .ForMember(o => o.Informative_7B_RolloverContributions, m => m.MapFrom(s => (s.Informative as I480_7BViewModel).Amount.RolloverContributions))
                .ForMember(o => o.Informative_7B_RolloverWithdrawals, m => m.MapFrom(s => (s.Informative as I480_7BViewModel).Amount.RolloverWithdrawals))
                .ForMember(o => o.Informative_7B_RefundExcessContributions, m => m.MapFrom(s => (s.Informative as I480_7BViewModel).Amount.RefundExcessContributions))
                .ForMember(o => o.Informative_7B_TaxWithheldInterest, m => m.MapFrom(s => (s.Informative as I480_7BViewModel).Amount.TaxWithheldInterest))
                .ForMember(o => o.Informative_7B_TaxWithheldDistributions, m => m.MapFrom(s => (s.Informative as I480_7BViewModel).Amount.TaxWithheldDistributions))
                .ForMember(o => o.Informative_7B_Distributions_Contributions, m => m.MapFrom(s => (s.Informative as I480_7BViewModel).Distributions.Contributions))
                .ForMember(o => o.Informative_7B_Distributions_IncreaseTaxableInterest, m => m.MapFrom(s => (s.Informative as I480_7BViewModel).Distributions.IncreaseTaxableInterest))
                .ForMember(o => o.Informative_7B_Distributions_IncreaseExemptInterest, m => m.MapFrom(s => (s.Informative as I480_7BViewModel).Distributions.IncreaseExemptInterest))
                .ForMember(o => o.Informative_7B_Distributions_IncreaseIncomeSourcesInPR, m => m.MapFrom(s => (s.Informative as I480_7BViewModel).Distributions.IncreaseIncomeSourcesInPR))
                .ForMember(o => o.Informative_7B_Distributions_IncreaseIncomeSourcesOutPR, m => m.MapFrom(s => (s.Informative as I480_7BViewModel).Distributions.IncreaseIncomeSourcesOutPR))
                .ForMember(o => o.Informative_7B_Distributions_Prepaid, m => m.MapFrom(s => (s.Informative as I480_7BViewModel).Distributions.Prepaid))
                .ForMember(o => o.Informative_7B_Distributions_Total, m => m.MapFrom(s => (s.Informative as I480_7BViewModel).Distributions.Total))
                .ForMember(o => o.Informative_7C_RolloverContributions, m => m.MapFrom(s => (s.Informative as I480_7CViewModel).Amount.RolloverContributions))
                .ForMember(o => o.Informative_7C_RolloverDistribution, m => m.MapFrom(s => (s.Informative as I480_7CViewModel).Amount.RolloverDistribution))
                .ForMember(o => o.Informative_7C_RolloverContributions, m => m.MapFrom(s => (s.Informative as I480_7CViewModel).Amount.RolloverContributions))
                .ForMember(o => o.Informative_7C_CostOfPensionOrAnnuity, m => m.MapFrom(s => (s.Informative as I480_7CViewModel).Amount.CostOfPensionOrAnnuity))
                .ForMember(o => o.Informative_7C_GovernmentalRetirementFund, m => m.MapFrom(s => (s.Informative as I480_7CViewModel).Amount.GovernmentalRetirementFund))
                .ForMember(o => o.Informative_7C_TaxWithheldAnnuityOrPeriodicPayments, m => m.MapFrom(s => (s.Informative as I480_7CViewModel).Amount.TaxWithheldAnnuityOrPeriodicPayments))
                .ForMember(o => o.Informative_7C_TaxWithheldLumpSumDistributions20Pct, m => m.MapFrom(s => (s.Informative as I480_7CViewModel).Amount.TaxWithheldLumpSumDistributions20Pct))
                .ForMember(o => o.Informative_7C_TaxWithheldLumpSumDistributions10Pct, m => m.MapFrom(s => (s.Informative as I480_7CViewModel).Amount.TaxWithheldLumpSumDistributions10Pct))
                .ForMember(o => o.Informative_7C_TaxWithheldLumpSumDistributions8Pct, m => m.MapFrom(s => (s.Informative as I480_7CViewModel).Amount.TaxWithheldLumpSumDistributions8Pct))
                .ForMember(o => o.Informative_7C_TaxWithheldOtherDistributionsOfQualifiedPlans10Pct, m => m.MapFrom(s => (s.Informative as I480_7CViewModel).Amount.TaxWithheldOtherDistributionsOfQualifiedPlans10Pct))
                .ForMember(o => o.Informative_7C_TaxWithheldOtherDistributionsOfNonQualifiedPlans, m => m.MapFrom(s => (s.Informative as I480_7CViewModel).Amount.TaxWithheldOtherDistributionsOfNonQualifiedPlans))
                .ForMember(o => o.Informative_7C_TaxWithheldRolloverOfQualifiedPlanToNonDeductibleIRA, m => m.MapFrom(s => (s.Informative as I480_7CViewModel).Amount.TaxWithheldRolloverOfQualifiedPlanToNonDeductibleIRA))
                .ForMember(o => o.Informative_7C_TaxWithheldDistributionsFromRetirementSavingsAccountProgram10Pct, m => m.MapFrom(s => (s.Informative as I480_7CViewModel).Amount.TaxWithheldDistributionsFromRetirementSavingsAccountProgram10Pct))
                .ForMember(o => o.Informative_7C_TaxWithheldRolloverRetirementSavingsAccountProgram, m => m.MapFrom(s => (s.Informative as I480_7CViewModel).Amount.TaxWithheldRolloverRetirementSavingsAccountProgram))
                .ForMember(o => o.Informative_7C_TaxWithheldNonresidentDistributions, m => m.MapFrom(s => (s.Informative as I480_7CViewModel).Amount.TaxWithheldNonresidentDistributions))
                .ForMember(o => o.Informative_7C_TaxWithheldOtherDistributions, m => m.MapFrom(s => (s.Informative as I480_7CViewModel).Amount.TaxWithheldOtherDistributions))
                .ForMember(o => o.Informative_7C_Distributions_AmountDistributed, m => m.MapFrom(s => (s.Informative as I480_7CViewModel).Distributions.AmountDistributed))
                .ForMember(o => o.Informative_7C_Distributions_TaxableAmount, m => m.MapFrom(s => (s.Informative as I480_7CViewModel).Distributions.TaxableAmount))
            ;
        }
    }
    #endregion
}
