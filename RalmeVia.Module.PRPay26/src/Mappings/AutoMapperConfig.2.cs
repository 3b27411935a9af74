/*
 * Registers AutoMapper maps that turn one shared IntermediateInformativeModel into any of five
 * informative-return report models: 480.6SP, 480.7, 480.7A, 480.7B and 480.7C. Each mapped member
 * reads its value from the Informative property after casting it to the view model that matches
 * the target report. The caller must therefore request the report type that agrees with the
 * runtime type of Informative. Register only declares the maps and converts nothing. A later
 * Mapper.Map call uses them, so Register has to run before any such call for these types.
 * Destination members not named in a ForMember are left to AutoMapper's usual name-matching
 * against IntermediateInformativeModel itself, not against the cast view model.
 */
using AutoMapper;
using RalmeVia.Module.PRPay26.Models.I480;

namespace RalmeVia.Module.PRPay26.Mappings
{
    public static partial class AutoMapperConfig
    {
        /// <summary>
        /// The maps go into the process-wide static Mapper configuration, so every caller shares
        /// them once registered. Maps for these source and destination pairs exist only after this
        /// runs, so it belongs in startup code ahead of the first mapping of any report model.
        /// </summary>
        public static void Register()
        {
            // The 480.6SP report takes its paid totals from the AmountPaid group and its withheld
            // totals from the AmountWithheld group of I480_6SPViewModel. The lambdas are stored as
            // expressions and evaluated only when an object is mapped, so the cast happens per
            // object at map time, not here. For example, mapping to I480_6SPReportModel a model
            // whose Informative holds an I480_7ViewModel fails on the first member that performs
            // the cast.
            Mapper.CreateMap<IntermediateInformativeModel, I480_6SPReportModel>()
                .ForMember(s => s.TotalAmountPaidPaymentForTheServicesCorporationAndPartnerships, o => o.MapFrom(s => ((I480_6SPViewModel)s.Informative).AmountPaid.PaymentsServicesCorporationsPartnerships))
                .ForMember(s => s.TotalAmountPaidPaymentForTheServicesIndividuals, o => o.MapFrom(s => ((I480_6SPViewModel)s.Informative).AmountPaid.PaymentsServicesIndividualsWithholding))
                .ForMember(s => s.TotalAmountPaidPaymentForTheServicesCorporationAndPartnershipsWithholding, o => o.MapFrom(s => ((I480_6SPViewModel)s.Informative).AmountPaid.PaymentsServicesCorporationsPartnershipsWithholding))
                .ForMember(s => s.TotalAmountPaidPaymentExpenseReimbursements, o => o.MapFrom(s => ((I480_6SPViewModel)s.Informative).AmountPaid.ReimbursedExpenses))
                .ForMember(s => s.TotalAmountPaidResponsibleAgentHealthProfessionalPayment, o => o.MapFrom(s => ((I480_6SPViewModel)s.Informative).AmountPaid.ResponsibilityPaymentHealthProviders))
                .ForMember(s => s.TotalPIPaymentWithholding, o => o.MapFrom(s => ((I480_6SPViewModel)s.Informative).AmountWithheld.PaymentsServicesIndividualsWithholding))
                .ForMember(s => s.TotalPSCPPaymentWithholding, o => o.MapFrom(s => ((I480_6SPViewModel)s.Informative).AmountWithheld.PaymentsServicesCorporationsPartnershipsWithholding))
                .ForMember(s => s.TotalSpecialContribution482013ProfessionalNotMayorIncome, o => o.MapFrom(s => ((I480_6SPViewModel)s.Informative).AmountWithheld.SpecialContributionProfessionalAdvisoryAct482013));
            // The 480.7 report draws from three places on I480_7ViewModel: the Amount group for
            // balances, contributions, penalty and withholdings; the top-level
            // FirstPrincipalResidence; and the Distributions group. The Distributions group
            // includes the nested GovernmentPensioners and EconomicEmergency groups, read through
            // two-level member chains. The economic-emergency withholding comes from Amount, while
            // its taxable, exempt, exempt-interest and subtotal breakdown comes from
            // Distributions.EconomicEmergency. TotalDistributions and the economic-emergency
            // Subtotal are copied as stored on the view model; no sum is computed in this map.
            Mapper.CreateMap<IntermediateInformativeModel, I480_7ReportModel>()
                .ForMember(s => s.TotalBalanceBeginningYear, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.TotalBalanceBeginningYear))
                .ForMember(s => s.ContributionsTaxableYear, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.ContributionsTaxableYear))
                .ForMember(s => s.RcollectorsRolloverContributionToRetirementPlansInTaxableYear, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.RolloverContributions))
                .ForMember(s => s.RolloverWithdrawals, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.RolloverWithdrawals))
                .ForMember(s => s.ReturnOfExcessContributionsAllocatedToTaxableYear, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.RefundExcessContributions))
                .ForMember(s => s.Penalty, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.PenaltyWithheld))
                .ForMember(s => s.TaxWithheldOnInterestIncome, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.TaxWithheldFromInterest))
                .ForMember(s => s.TaxWithheldOnIncomeFromSourcesWithinPuertoRico, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.TaxWithheldIncomeFromSourcesWithinPuertoRico))
                .ForMember(s => s.TaxWithheldOnIncomeFromGovernmentPensioners, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.TaxWithheldIncomeFromGovernmentPensioners))
                .ForMember(s => s.TaxWithheldOnNonresidentsSource, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.TaxWithheldSourceNonResidents))
                .ForMember(s => s.FirstPrincipalResidence, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).FirstPrincipalResidence))
                .ForMember(s => s.Contributions, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.Contributions))
                .ForMember(s => s.VoluntaryContributions, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.VoluntaryContributions))
                .ForMember(s => s.ExemptInterest, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.ExemptInterest))
                .ForMember(s => s.Interest, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.InterestFinancialInstitution))
                .ForMember(s => s.IncomeWithinPR, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.IncomeWithinPR))
                .ForMember(s => s.OtherIncome, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.OtherIncome))
                .ForMember(s => s.Prepaid10PctSection1081_06, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.Prepaid10PctSection1081_06))
                .ForMember(s => s.Prepaid5PctSection1081_06, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.Prepaid5PctSection1081_06))
                .ForMember(s => s.Prepaid8PctSection1023_23, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.Prepaid8PctSection1023_23))
                .ForMember(s => s.TotalDistributions, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.Total))
                .ForMember(s => s.Distributions_GovernmentPensioners_Contributions, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.GovernmentPensioners.Contributions))
                .ForMember(s => s.Distributions_GovernmentPensioners_ElegibleInterest, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.GovernmentPensioners.ElegibleInterest))
                .ForMember(s => s.Distributions_GovernmentPensioners_Interest, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.GovernmentPensioners.OtherIncome))
                .ForMember(s => s.TaxWitheldOnEconomicEmergencyWithDrawal, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.TaxWithheldEconomicEmergency))
                .ForMember(s => s.Distributions_EconomicEmergencyWithDrawal_TaxableAmount, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.EconomicEmergency.TaxableAmount))
                .ForMember(s => s.Distributions_EconomicEmergencyWithDrawal_ExemptAmount, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.EconomicEmergency.ExemptAmount))
                .ForMember(s => s.Distributions_EconomicEmergencyWithDrawal_ExemptInterest, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.EconomicEmergency.ExemptInterest))
                .ForMember(s => s.Distributions_EconomicEmergencyWithDrawal_Subtotal, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.EconomicEmergency.Subtotal));
            // The 480.7A report copies six loan amounts, all from the Amount group of
            // I480_7AViewModel. Destination and source names differ for most of them, for example
            // InterestPaidByBorrower to AmountPaidByBorrower and PropertyTaxes to
            // PropertyTaxesPaid. Each therefore needs an explicit ForMember, since name-matching
            // would not pair them.
            Mapper.CreateMap<IntermediateInformativeModel, I480_7AReportModel>()
                .ForMember(s => s.AmountPaidByBorrower, o => o.MapFrom(s => ((I480_7AViewModel)s.Informative).Amount.InterestPaidByBorrower))
                .ForMember(s => s.LoanOriginationFeesPaid, o => o.MapFrom(s => ((I480_7AViewModel)s.Informative).Amount.LoanOriginationFeesPaid))
                .ForMember(s => s.LoginDiscountFees, o => o.MapFrom(s => ((I480_7AViewModel)s.Informative).Amount.LoanDiscountFeesPaid))
                .ForMember(s => s.InterestRefund, o => o.MapFrom(s => ((I480_7AViewModel)s.Informative).Amount.RefundInterest))
                .ForMember(s => s.PropertyTaxesPaid, o => o.MapFrom(s => ((I480_7AViewModel)s.Informative).Amount.PropertyTaxes))
                .ForMember(s => s.PrincipalBalance, o => o.MapFrom(s => ((I480_7AViewModel)s.Informative).Amount.PrincipalBalance));
            // The 480.7B report reuses destination names seen on the 480.7 report, such as
            // TotalBalanceBeginningYear and ContributionsTaxableYear. Here they are fed from
            // differently named members of I480_7BViewModel, namely TotalBalanceOfAccount and
            // ContributionsDuringTaxableYear, so the two reports cannot share one map. The
            // increase fields and TotalDistributions come from the Distributions group.
            // Withholdings on interest and on distributions come from Amount.
            Mapper.CreateMap<IntermediateInformativeModel, I480_7BReportModel>()
                .ForMember(s => s.TotalBalanceBeginningYear, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.TotalBalanceOfAccount))
                .ForMember(s => s.ContributionsTaxableYear, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.ContributionsDuringTaxableYear))
                .ForMember(s => s.RollOverContributionsPlans, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.RolloverContributions))
                .ForMember(s => s.RollOverPlans, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.RolloverWithdrawals))
                .ForMember(s => s.ReturnOfExcessContribution, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.RefundExcessContributions))
                .ForMember(s => s.TaxWithheldOnInterest, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.TaxWithheldInterest))
                .ForMember(s => s.TaxWithheldOnContributions, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.TaxWithheldDistributions))
                .ForMember(s => s.Contributions, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Distributions.Contributions))
                .ForMember(s => s.IncreaseTaxableInterest, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Distributions.IncreaseTaxableInterest))
                .ForMember(s => s.IncreaseExemptInterest, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Distributions.IncreaseExemptInterest))
                .ForMember(s => s.IncreaseIncomeSourcesInPR, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Distributions.IncreaseIncomeSourcesInPR))
                .ForMember(s => s.IncreaseIncomeSourcesOutPR, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Distributions.IncreaseIncomeSourcesOutPR))
                .ForMember(s => s.OtherIncrease, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Distributions.Prepaid))
                .ForMember(s => s.TotalDistributions, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Distributions.Total));
            // The 480.7C report reads only the Amount group of I480_7CViewModel. Its withholding
            // is split by payment kind and rate into four destinations: annuity or periodic
            // payments, lump-sum distributions at 20 and 10 percent, periodic payments from
            // non-qualified plans, and other qualified-plan distributions at 10 percent. As with
            // the other maps, the cast to I480_7CViewModel runs separately inside each member's
            // expression when the mapping executes.
            Mapper.CreateMap<IntermediateInformativeModel, I480_7CReportModel>()
                .ForMember(s => s.RolloverWithdrawalsInTaxableYear, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.RolloverContributions))
                .ForMember(s => s.RolloverWithdrawalsPlan, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.RolloverDistribution))
                .ForMember(s => s.RolloverContributions, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.RolloverContributions))
                .ForMember(s => s.TotalBalanceBeginningYear, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.CostOfPensionOrAnnuity))
                .ForMember(s => s.TotalBalanceBeginningYear, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.GovernmentalRetirementFund))
                .ForMember(s => s.TaxWithheldAnnuityPeriodicPayments, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldAnnuityOrPeriodicPayments))
                .ForMember(s => s.TaxWithheldTotalPayments20Pct, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldLumpSumDistributions20Pct))
                .ForMember(s => s.TaxWithheldTotalPayments10Pct, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldLumpSumDistributions10Pct))
                .ForMember(s => s.TaxWithheldPeriodicPayments20Pct, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldPeriodicPaymentsNonQualifiedPlans))
                .ForMember(s => s.TaxWithheldPeriodicPayments10Pct, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldOtherDistributionsOfQualifiedPlans10Pct));
        }
    }
}
