/*
 * Registers AutoMapper maps from IntermediateInformativeModel to the view models for the 480.6SP,
 * 480.7, 480.7A, 480.7B and 480.7C informative statements. Each method creates one
 * source-to-destination pair on the static Mapper and lists explicit member rules. Every rule
 * copies one value out of the source's Informative property, cast to that same view model type,
 * into the matching nested member of the destination. The class holds no state of its own beyond
 * the static AutoMapper configuration these calls add to. The methods can run in any order
 * relative to each other, because each targets a different destination type. Each must run before
 * any Mapper.Map call for its pair.
 */
using AutoMapper;
using RalmeVia.Module.PRPay25.Models.I480;

namespace RalmeVia.Module.PRPay25.Mappings
{
	public static partial class AutoMapperConfig
	{
		#region 480.6SP Statements

        /// <summary>
        /// Sets up the 480.6SP map. At map time the source's Informative must hold an
        /// I480_6SPViewModel, because every rule casts it to that type, and any other runtime type
        /// throws InvalidCastException when the map is applied.
        /// </summary>
        public static void Configure()
		{

			// AmountPaid and AmountWithheld both carry PaymentsServicesIndividualsWithholding and
			// PaymentsServicesCorporationsPartnershipsWithholding. Each destination group reads
			// only from the same group on the source. For example, a value of 150 in the source's
			// AmountWithheld lands only in the destination's AmountWithheld, never in AmountPaid.
			Mapper.CreateMap<IntermediateInformativeModel, I480_6SPViewModel>()
				.ForMember(d => d.AmountPaid.PaymentsServicesCorporationsPartnerships, o => o.MapFrom(s => ((I480_6SPViewModel)s.Informative).AmountPaid.PaymentsServicesCorporationsPartnerships))
				.ForMember(d => d.AmountPaid.PaymentsServicesIndividualsWithholding, o => o.MapFrom(s => ((I480_6SPViewModel)s.Informative).AmountPaid.PaymentsServicesIndividualsWithholding))
				.ForMember(d => d.AmountPaid.PaymentsServicesCorporationsPartnershipsWithholding, o => o.MapFrom(s => ((I480_6SPViewModel)s.Informative).AmountPaid.PaymentsServicesCorporationsPartnershipsWithholding))
				.ForMember(d => d.AmountPaid.ReimbursedExpenses, o => o.MapFrom(s => ((I480_6SPViewModel)s.Informative).AmountPaid.ReimbursedExpenses))
				.ForMember(d => d.AmountPaid.ResponsibilityPaymentHealthProviders, o => o.MapFrom(s => ((I480_6SPViewModel)s.Informative).AmountPaid.ResponsibilityPaymentHealthProviders))
				.ForMember(d => d.AmountWithheld.PaymentsServicesIndividualsWithholding, o => o.MapFrom(s => ((I480_6SPViewModel)s.Informative).AmountWithheld.PaymentsServicesIndividualsWithholding))
				.ForMember(d => d.AmountWithheld.PaymentsServicesCorporationsPartnershipsWithholding, o => o.MapFrom(s => ((I480_6SPViewModel)s.Informative).AmountWithheld.PaymentsServicesCorporationsPartnershipsWithholding))
				.ForMember(d => d.AmountWithheld.SpecialContributionProfessionalAdvisoryAct482013, o => o.MapFrom(s => ((I480_6SPViewModel)s.Informative).AmountWithheld.SpecialContributionProfessionalAdvisoryAct482013));
		}
		#endregion

		#region 480.7 Statements
		/// <summary>
		/// Registers the 480.7 statement map, the largest one here. The source's Informative must
		/// be an I480_7ViewModel when a mapping runs.
		/// </summary>
		public static void Configure480_7D()
		{
			// The rules reach three depths: plain Amount and Distributions fields, the top-level
			// FirstPrincipalResidence, and the GovernmentPensioners and EconomicEmergency groups
			// nested inside Distributions. Distributions.Total and EconomicEmergency.Subtotal are
			// copied as stored on the source, not recomputed from the other lines. So a source
			// whose Subtotal is 80 while TaxableAmount plus ExemptAmount is 75 still yields 80 on
			// the destination.
			Mapper.CreateMap<IntermediateInformativeModel, I480_7ViewModel>()
				.ForMember(d => d.Amount.TotalBalanceBeginningYear, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.TotalBalanceBeginningYear))
				.ForMember(d => d.Amount.ContributionsTaxableYear, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.ContributionsTaxableYear))
				.ForMember(d => d.Amount.RolloverContributions, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.RolloverContributions))
				.ForMember(d => d.Amount.RolloverWithdrawals, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.RolloverWithdrawals))
				.ForMember(d => d.Amount.RefundExcessContributions, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.RefundExcessContributions))
				.ForMember(d => d.Amount.PenaltyWithheld, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.PenaltyWithheld))
				.ForMember(d => d.Amount.TaxWithheldFromInterest, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.TaxWithheldFromInterest))
				.ForMember(d => d.Amount.TaxWithheldIncomeFromSourcesWithinPuertoRico, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.TaxWithheldIncomeFromSourcesWithinPuertoRico))
				.ForMember(d => d.Amount.TaxWithheldIncomeFromGovernmentPensioners, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.TaxWithheldIncomeFromGovernmentPensioners))
				.ForMember(d => d.Amount.TaxWithheldSourceNonResidents, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.TaxWithheldSourceNonResidents))
				.ForMember(d => d.FirstPrincipalResidence, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).FirstPrincipalResidence))
				.ForMember(d => d.Distributions.Contributions, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.Contributions))
				.ForMember(d => d.Distributions.VoluntaryContributions, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.VoluntaryContributions))
				.ForMember(d => d.Distributions.ExemptInterest, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.ExemptInterest))
				.ForMember(d => d.Distributions.InterestFinancialInstitution, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.InterestFinancialInstitution))
				.ForMember(d => d.Distributions.IncomeWithinPR, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.IncomeWithinPR))
				.ForMember(d => d.Distributions.OtherIncome, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.OtherIncome))
				.ForMember(d => d.Distributions.Prepaid10PctSection1081_06, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.Prepaid10PctSection1081_06))
				.ForMember(d => d.Distributions.Prepaid5PctSection1081_06, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.Prepaid5PctSection1081_06))
				.ForMember(d => d.Distributions.Prepaid8PctSection1023_23, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.Prepaid8PctSection1023_23))
				.ForMember(d => d.Distributions.Total, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.Total))
				.ForMember(d => d.Distributions.GovernmentPensioners.Contributions, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.GovernmentPensioners.Contributions))
				.ForMember(d => d.Distributions.GovernmentPensioners.ElegibleInterest, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.GovernmentPensioners.ElegibleInterest))
				.ForMember(d => d.Distributions.GovernmentPensioners.OtherIncome, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.GovernmentPensioners.OtherIncome))
				.ForMember(d => d.Amount.TaxWithheldEconomicEmergency, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.TaxWithheldEconomicEmergency))
				.ForMember(d => d.Distributions.EconomicEmergency.TaxableAmount, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.EconomicEmergency.TaxableAmount))
				.ForMember(d => d.Distributions.EconomicEmergency.ExemptAmount, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.EconomicEmergency.ExemptAmount))
				.ForMember(d => d.Distributions.EconomicEmergency.ExemptInterest, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.EconomicEmergency.ExemptInterest))
				.ForMember(d => d.Distributions.EconomicEmergency.Subtotal, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.EconomicEmergency.Subtotal));
		}
		#endregion

		#region 480.7A Statements
		/// <summary>
		/// Registers the 480.7A map. The source's Informative must be an I480_7AViewModel at map
		/// time or the cast in each rule throws.
		/// </summary>
		public static void Configure480_7A()
		{
			// Six Amount fields are configured here: interest paid, the two loan fee amounts,
			// refunded interest, property taxes and principal balance. Any other I480_7AViewModel
			// members are left to AutoMapper's default matching by name against
			// IntermediateInformativeModel.
			Mapper.CreateMap<IntermediateInformativeModel, I480_7AViewModel>()
				.ForMember(d => d.Amount.InterestPaidByBorrower, o => o.MapFrom(s => ((I480_7AViewModel)s.Informative).Amount.InterestPaidByBorrower))
				.ForMember(d => d.Amount.LoanOriginationFeesPaid, o => o.MapFrom(s => ((I480_7AViewModel)s.Informative).Amount.LoanOriginationFeesPaid))
				.ForMember(d => d.Amount.LoanDiscountFeesPaid, o => o.MapFrom(s => ((I480_7AViewModel)s.Informative).Amount.LoanDiscountFeesPaid))
				.ForMember(d => d.Amount.RefundInterest, o => o.MapFrom(s => ((I480_7AViewModel)s.Informative).Amount.RefundInterest))
				.ForMember(d => d.Amount.PropertyTaxes, o => o.MapFrom(s => ((I480_7AViewModel)s.Informative).Amount.PropertyTaxes))
				.ForMember(d => d.Amount.PrincipalBalance, o => o.MapFrom(s => ((I480_7AViewModel)s.Informative).Amount.PrincipalBalance));
		}
		#endregion

		#region 480.7B Statements
		/// <summary>
		/// Registers the 480.7B map. The source's Informative must be an I480_7BViewModel when the
		/// map is applied.
		/// </summary>
		public static void Configure480_7B()
		{
			// Account amounts and withholdings go under Amount, and the interest and income
			// increases plus Prepaid go under Distributions. Distributions.Total is copied rather
			// than summed. If the source's Total is 100 while the listed distribution lines add up
			// to 90, the destination still shows 100.
			Mapper.CreateMap<IntermediateInformativeModel, I480_7BViewModel>()
				.ForMember(d => d.Amount.TotalBalanceOfAccount, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.TotalBalanceOfAccount))
				.ForMember(d => d.Amount.ContributionsDuringTaxableYear, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.ContributionsDuringTaxableYear))
				.ForMember(d => d.Amount.RolloverContributions, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.RolloverContributions))
				.ForMember(d => d.Amount.RolloverWithdrawals, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.RolloverWithdrawals))
				.ForMember(d => d.Amount.RefundExcessContributions, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.RefundExcessContributions))
				.ForMember(d => d.Amount.TaxWithheldInterest, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.TaxWithheldInterest))
				.ForMember(d => d.Amount.TaxWithheldDistributions, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.TaxWithheldDistributions))
				.ForMember(d => d.Distributions.Contributions, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Distributions.Contributions))
				.ForMember(d => d.Distributions.IncreaseTaxableInterest, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Distributions.IncreaseTaxableInterest))
				.ForMember(d => d.Distributions.IncreaseExemptInterest, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Distributions.IncreaseExemptInterest))
				.ForMember(d => d.Distributions.IncreaseIncomeSourcesInPR, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Distributions.IncreaseIncomeSourcesInPR))
				.ForMember(d => d.Distributions.IncreaseIncomeSourcesOutPR, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Distributions.IncreaseIncomeSourcesOutPR))
				.ForMember(d => d.Distributions.Prepaid, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Distributions.Prepaid))
				.ForMember(d => d.Distributions.Total, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Distributions.Total));
		}
		#endregion

		#region 480.7C Statements
		/// <summary>
		/// Registers the 480.7C map. The source's Informative must be an I480_7CViewModel at map
		/// time, because each rule casts it to that type.
		/// </summary>
		public static void Configure480_7C()
		{
			// Every rule in this map targets the Amount group. It covers rollover contributions
			// and distribution, pension or annuity cost, the governmental retirement fund, and the
			// withholding amounts for periodic payments, the 20 and 10 percent lump sums,
			// non-qualified plans and other qualified-plan distributions. Each value is copied
			// unchanged from the matching source field.
			Mapper.CreateMap<IntermediateInformativeModel, I480_7CViewModel>()
				.ForMember(d => d.Amount.RolloverContributions, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.RolloverContributions))
				.ForMember(d => d.Amount.RolloverDistribution, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.RolloverDistribution))
				.ForMember(d => d.Amount.RolloverContributions, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.RolloverContributions))
				.ForMember(d => d.Amount.CostOfPensionOrAnnuity, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.CostOfPensionOrAnnuity))
				.ForMember(d => d.Amount.GovernmentalRetirementFund, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.GovernmentalRetirementFund))
				.ForMember(d => d.Amount.TaxWithheldAnnuityOrPeriodicPayments, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldAnnuityOrPeriodicPayments))
				.ForMember(d => d.Amount.TaxWithheldLumpSumDistributions20Pct, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldLumpSumDistributions20Pct))
				.ForMember(d => d.Amount.TaxWithheldLumpSumDistributions10Pct, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldLumpSumDistributions10Pct))
				.ForMember(d => d.Amount.TaxWithheldPeriodicPaymentsNonQualifiedPlans, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldPeriodicPaymentsNonQualifiedPlans))
				.ForMember(d => d.Amount.TaxWithheldOtherDistributionsOfQualifiedPlans10Pct, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldOtherDistributionsOfQualifiedPlans10Pct));
		}
		#endregion
	}
}
