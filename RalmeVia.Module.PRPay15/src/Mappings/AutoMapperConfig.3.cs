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
    public static class AutoMapperConfig
    {
        /// <summary>
        /// Map Object.
        /// </summary>
        public static void Map()
        {
            // Each mapping casts Informative to one statement view model type, so a member only
            // gets a real value when the record's Informative object is of that type. A record
            // holds one statement, so for any row most of these casts point at the wrong type.
            // Nothing here checks the type before casting. What ends up in the other types'
            // columns depends on how AutoMapper handles a failed expression. It does not depend on
            // anything in this configuration.
            Mapper.CreateMap<IntermediateInformativeModel, InformativeExportModel>()
                .ForMember(o => o.Informative_6D_DividendsInternationalInsurer, m => m.MapFrom(s => ((I480_6DViewModel)s.Informative).DividendsInternationalInsurer))
                .ForMember(o => o.Informative_6D_DividendsPrepayment, m => m.MapFrom(s => ((I480_6DViewModel)s.Informative).DividendsPrepayment))
                .ForMember(o => o.Informative_6D_DebtDischarge, m => m.MapFrom(s => ((I480_6DViewModel)s.Informative).DebtDischarge))
                .ForMember(o => o.Informative_6D_OtherPayments, m => m.MapFrom(s => ((I480_6DViewModel)s.Informative).OtherPayments))
                .ForMember(o => o.Informative_6D_CompensationLiquidationCloseBusinessAct80_May30_1976SubjectAlternativeTax, m => m.MapFrom(s => ((I480_6DViewModel)s.Informative).CompensationLiquidationCloseBusinessAct80_May30_1976SubjectAlternativeTax))
                .ForMember(o => o.Informative_6D_InterestMortgageSubjectAlternativeTax, m => m.MapFrom(s => ((I480_6DViewModel)s.Informative).InterestMortgageSubjectAlternativeTax))
                .ForMember(o => o.Informative_6D_OtherInterestSubjectAlternativeTax, m => m.MapFrom(s => ((I480_6DViewModel)s.Informative).OtherInterestSubjectAlternativeTax))
                .ForMember(o => o.Informative_6D_DividendsLimitedDividendsAlternativeTax, m => m.MapFrom(s => ((I480_6DViewModel)s.Informative).DividendsLimitedDividendsAlternativeTax))
                .ForMember(o => o.Informative_6D_DividendsCooperativeAlternativeTax, m => m.MapFrom(s => ((I480_6DViewModel)s.Informative).DividendsCooperativeAlternativeTax))
                .ForMember(o => o.Informative_6D_OtherPaymentsAlternativeTax, m => m.MapFrom(s => ((I480_6DViewModel)s.Informative).OtherPaymentsAlternativeTax))
                .ForMember(o => o.Informative_7_TotalBalanceBeginningYear, m => m.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.TotalBalanceBeginningYear))
                .ForMember(o => o.Informative_7_ContributionsTaxableYear, m => m.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.ContributionsTaxableYear))
                .ForMember(o => o.Informative_7_RolloverContributions, m => m.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.RolloverContributions))
                .ForMember(o => o.Informative_7_RolloverWithdrawals, m => m.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.RolloverWithdrawals))
                .ForMember(o => o.Informative_7_RefundExcessContributions, m => m.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.RefundExcessContributions))
                .ForMember(o => o.Informative_7_PenaltyWithheld, m => m.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.PenaltyWithheld))
                .ForMember(o => o.Informative_7_TaxWithheldFromInterest, m => m.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.TaxWithheldFromInterest))
                .ForMember(o => o.Informative_7_TaxWithheldIncomeFromSourcesWithinPuertoRico, m => m.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.TaxWithheldIncomeFromSourcesWithinPuertoRico))
                .ForMember(o => o.Informative_7_TaxWithheldIncomeFromGovernmentPensioners, m => m.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.TaxWithheldIncomeFromGovernmentPensioners))
                .ForMember(o => o.Informative_7_TaxWithheldSourceNonResidents, m => m.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.TaxWithheldSourceNonResidents))
                .ForMember(o => o.Informative_7_Distributions_Contributions, m => m.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.Contributions))
                .ForMember(o => o.Informative_7_Distributions_VoluntaryContributions, m => m.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.VoluntaryContributions))
                .ForMember(o => o.Informative_7_Distributions_ExemptInterest, m => m.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.ExemptInterest))
                .ForMember(o => o.Informative_7_Distributions_InterestFinancialInstitution, m => m.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.InterestFinancialInstitution))
                .ForMember(o => o.Informative_7_Distributions_IncomeWithinPR, m => m.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.IncomeWithinPR))
                .ForMember(o => o.Informative_7_Distributions_OtherIncome, m => m.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.OtherIncome))
                .ForMember(o => o.Informative_7_Distributions_Prepaid10Pct_Section1081_06, m => m.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.Prepaid10PctSection1081_06))
                .ForMember(o => o.Informative_7_Distributions_Prepaid5Pct_Section1081_06, m => m.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.Prepaid5PctSection1081_06))
                .ForMember(o => o.Informative_7_Distributions_Prepaid8Pct_Section1023_23, m => m.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.Prepaid8PctSection1023_23))
                .ForMember(o => o.Informative_7_Distributions_Total, m => m.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.Total))
                .ForMember(o => o.Informative_7_Distributions_GovernmentPensioners_Contributions, m => m.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.GovernmentPensioners.Contributions))
                .ForMember(o => o.Informative_7_Distributions_GovernmentPensioners_ElegibleInterest, m => m.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.GovernmentPensioners.ElegibleInterest))
                .ForMember(o => o.Informative_7_Distributions_GovernmentPensioners_OtherIncome, m => m.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.GovernmentPensioners.OtherIncome))
                .ForMember(o => o.Informative_7A_InterestPaidByBorrower, m => m.MapFrom(s => ((I480_7AViewModel)s.Informative).Amount.InterestPaidByBorrower))
                .ForMember(o => o.Informative_7A_LoanOriginationFeesPaid, m => m.MapFrom(s => ((I480_7AViewModel)s.Informative).Amount.LoanOriginationFeesPaid))
                .ForMember(o => o.Informative_7A_LoanDiscountFeesPaid, m => m.MapFrom(s => ((I480_7AViewModel)s.Informative).Amount.LoanDiscountFeesPaid))
                .ForMember(o => o.Informative_7A_RefundInterest, m => m.MapFrom(s => ((I480_7AViewModel)s.Informative).Amount.RefundInterest))
                .ForMember(o => o.Informative_7A_PropertyTaxes, m => m.MapFrom(s => ((I480_7AViewModel)s.Informative).Amount.PropertyTaxes))
                .ForMember(o => o.Informative_7A_PrincipalBalance, m => m.MapFrom(s => ((I480_7AViewModel)s.Informative).Amount.PrincipalBalance))
                .ForMember(o => o.Informative_7B_TotalBalanceOfAccount, m => m.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.TotalBalanceOfAccount))
                .ForMember(o => o.Informative_7B_ContributionsDuringTaxableYear, m => m.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.ContributionsDuringTaxableYear))
                .ForMember(o => o.Informative_7B_RolloverContributions, m => m.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.RolloverContributions))
                .ForMember(o => o.Informative_7B_RolloverWithdrawals, m => m.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.RolloverWithdrawals))
                .ForMember(o => o.Informative_7B_RefundExcessContributions, m => m.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.RefundExcessContributions))
                .ForMember(o => o.Informative_7B_TaxWithheldInterest, m => m.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.TaxWithheldInterest))
                .ForMember(o => o.Informative_7B_TaxWithheldDistributions, m => m.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.TaxWithheldDistributions))
                .ForMember(o => o.Informative_7B_Distributions_Contributions, m => m.MapFrom(s => ((I480_7BViewModel)s.Informative).Distributions.Contributions))
                .ForMember(o => o.Informative_7B_Distributions_IncreaseTaxableInterest, m => m.MapFrom(s => ((I480_7BViewModel)s.Informative).Distributions.IncreaseTaxableInterest))
                .ForMember(o => o.Informative_7B_Distributions_IncreaseExemptInterest, m => m.MapFrom(s => ((I480_7BViewModel)s.Informative).Distributions.IncreaseExemptInterest))
                .ForMember(o => o.Informative_7B_Distributions_IncreaseIncomeSourcesInPR, m => m.MapFrom(s => ((I480_7BViewModel)s.Informative).Distributions.IncreaseIncomeSourcesInPR))
                .ForMember(o => o.Informative_7B_Distributions_IncreaseIncomeSourcesOutPR, m => m.MapFrom(s => ((I480_7BViewModel)s.Informative).Distributions.IncreaseIncomeSourcesOutPR))
                .ForMember(o => o.Informative_7B_Distributions_Prepaid, m => m.MapFrom(s => ((I480_7BViewModel)s.Informative).Distributions.Prepaid))
                .ForMember(o => o.Informative_7B_Distributions_Total, m => m.MapFrom(s => ((I480_7BViewModel)s.Informative).Distributions.Total))
                .ForMember(o => o.Informative_7C_RolloverContributions, m => m.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.RolloverContributions))
                .ForMember(o => o.Informative_7C_RolloverDistribution, m => m.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.RolloverDistribution))
                .ForMember(o => o.Informative_7C_RolloverContributions, m => m.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.RolloverContributions))
                .ForMember(o => o.Informative_7C_CostOfPensionOrAnnuity, m => m.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.CostOfPensionOrAnnuity))
                .ForMember(o => o.Informative_7C_GovernmentalRetirementFund, m => m.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.GovernmentalRetirementFund))
                .ForMember(o => o.Informative_7C_TaxWithheldAnnuityOrPeriodicPayments, m => m.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldAnnuityOrPeriodicPayments))
                .ForMember(o => o.Informative_7C_TaxWithheldLumpSumDistributions20Pct, m => m.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldLumpSumDistributions20Pct))
                .ForMember(o => o.Informative_7C_TaxWithheldLumpSumDistributions10Pct, m => m.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldLumpSumDistributions10Pct))
                .ForMember(o => o.Informative_7C_TaxWithheldLumpSumDistributions8Pct, m => m.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldLumpSumDistributions8Pct))
                .ForMember(o => o.Informative_7C_TaxWithheldOtherDistributionsOfQualifiedPlans10Pct, m => m.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldOtherDistributionsOfQualifiedPlans10Pct))
                .ForMember(o => o.Informative_7C_TaxWithheldOtherDistributionsOfNonQualifiedPlans, m => m.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldOtherDistributionsOfNonQualifiedPlans))
                .ForMember(o => o.Informative_7C_TaxWithheldRolloverOfQualifiedPlanToNonDeductibleIRA, m => m.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldRolloverOfQualifiedPlanToNonDeductibleIRA))
                .ForMember(o => o.Informative_7C_TaxWithheldDistributionsFromRetirementSavingsAccountProgram10Pct, m => m.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldDistributionsFromRetirementSavingsAccountProgram10Pct))
                .ForMember(o => o.Informative_7C_TaxWithheldRolloverRetirementSavingsAccountProgram, m => m.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldRolloverRetirementSavingsAccountProgram))
                .ForMember(o => o.Informative_7C_TaxWithheldNonresidentDistributions, m => m.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldNonresidentDistributions))
                .ForMember(o => o.Informative_7C_TaxWithheldOtherDistributions, m => m.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldOtherDistributions))
                .ForMember(o => o.Informative_7C_Distributions_AmountDistributed, m => m.MapFrom(s => ((I480_7CViewModel)s.Informative).Distributions.AmountDistributed))
                .ForMember(o => o.Informative_7C_Distributions_TaxableAmount, m => m.MapFrom(s => ((I480_7CViewModel)s.Informative).Distributions.TaxableAmount))
            ;
        }
    }
    #endregion
}
