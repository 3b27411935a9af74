/*
 * Registers AutoMapper maps that turn an IntermediateInformativeModel into three flat informative
 * entity types, and a module Company into the PRPay16 payload Company. Each informative map reads
 * the model's Informative property and casts it to the view model type that matches the target. It
 * then copies values out of nested groups (Distributions, Amount, EconomicEmergency or the
 * numbered PaymentReceivedLine objects) into flat destination columns. Destination members not
 * named in a ForMember call are left to AutoMapper's name-matching conventions. All maps go into
 * the static Mapper configuration, so Configure has to run before any Mapper.Map call for these
 * type pairs.
 */
using AutoMapper;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Mappings.Resolvers;
using RalmeVia.Module.PRPay17.Models;

namespace RalmeVia.Module.PRPay17.Mappings
{
	/// <summary>
	/// Holds no state of its own; its only job is to fill AutoMapper's global static configuration,
	/// which every later static Mapper.Map call in the process reads.
	/// </summary>
	public static class AutoMapperConfig
	{
		/// <summary>
		/// Each CreateMap call registers one source/destination pair, and the ForMember calls
		/// chained on it override the convention for single destination members. The regions are
		/// independent of each other, so their order does not matter. Any new informative type
		/// needs its own CreateMap here, with the cast changed to its own view model type, or
		/// Mapper.Map will have no map for it.
		/// </summary>
		public static void Configure()
		{
			#region 480.7B

			// The source's Informative member is typed more generally than the view model, so
			// every expression casts it to I480_7BViewModel. This map therefore only fits models
			// whose Informative holds that type, and a model built for another form fails the
			// cast. All six values come from the nested Distributions object, and some destination
			// names differ from the source names (IncreaseIncomeInPr reads
			// IncreaseIncomeSourcesInPR), which is why they are spelled out explicitly.
			Mapper.CreateMap<IntermediateInformativeModel, Informative480_7B>()
				.ForMember(o => o.IncreaseTaxableInterest, s => s.MapFrom(m => ((I480_7BViewModel)m.Informative).Distributions.IncreaseTaxableInterest))
				.ForMember(o => o.IncreaseExemptInterest, s => s.MapFrom(m => ((I480_7BViewModel)m.Informative).Distributions.IncreaseExemptInterest))
				.ForMember(o => o.IncreaseIncomeInPr, s => s.MapFrom(m => ((I480_7BViewModel)m.Informative).Distributions.IncreaseIncomeSourcesInPR))
				.ForMember(o => o.IncreaseIncomeOutPr, s => s.MapFrom(m => ((I480_7BViewModel)m.Informative).Distributions.IncreaseIncomeSourcesOutPR))
				.ForMember(o => o.Prepaid, s => s.MapFrom(m => ((I480_7BViewModel)m.Informative).Distributions.Prepaid))
				.ForMember(o => o.Total, s => s.MapFrom(m => ((I480_7BViewModel)m.Informative).Distributions.Total));

			#endregion

			#region 480.7C

			// Flattens two nested groups of I480_7CViewModel. The Amount values go to members
			// without a prefix, and the Distributions values go to TaxableDistribution-prefixed
			// members, with the deeper EconomicEmergency sub-object adding a further
			// EconomicEmergency prefix. Many source and destination names do not line up, so each
			// one is mapped by hand. IncomeDistributionCodes joins the two code values with
			// string.Format and no separator. For example, "A" and "B" give "AB", and because
			// string.Format writes a null argument as nothing, "A" and null give "A".
			Mapper.CreateMap<IntermediateInformativeModel, Informative480_7C>()
				.ForMember(o => o.RolloverContributions,
					s => s.MapFrom(m => ((I480_7CViewModel)m.Informative).Amount.RolloverContributions))
				.ForMember(o => o.RolloverDistribution,
					s => s.MapFrom(m => ((I480_7CViewModel)m.Informative).Amount.RolloverDistribution))
				.ForMember(o => o.CostOfPensionOrAnnuity,
					s => s.MapFrom(m => ((I480_7CViewModel)m.Informative).Amount.RolloverContributions))
				.ForMember(o => o.CostOfPensionOrAnnuity,
					s => s.MapFrom(m => ((I480_7CViewModel)m.Informative).Amount.CostOfPensionOrAnnuity))
				.ForMember(o => o.PrGovernmentalRetirementFund,
					s => s.MapFrom(m => ((I480_7CViewModel)m.Informative).Amount.GovernmentalRetirementFund))
				.ForMember(o => o.TaxWithheldOnPensionsAnnuities,
					s => s.MapFrom(m => ((I480_7CViewModel)m.Informative).Amount.TaxWithheldAnnuityOrPeriodicPayments))
				.ForMember(o => o.TaxWithheldOnLumpSum20,
					s => s.MapFrom(m => ((I480_7CViewModel)m.Informative).Amount.TaxWithheldLumpSumDistributions20Pct))
				.ForMember(o => o.TaxWithheldOnLumpSum10,
					s => s.MapFrom(m => ((I480_7CViewModel)m.Informative).Amount.TaxWithheldLumpSumDistributions10Pct))
				.ForMember(o => o.TaxWithheldPeriodicPayments,
					s => s.MapFrom(m => ((I480_7CViewModel)m.Informative).Amount.TaxWithheldPeriodicPaymentsNonQualifiedPlans))
				.ForMember(o => o.TaxWithheldOnQualifiedPlans10Pct,
					s => s.MapFrom(m => ((I480_7CViewModel)m.Informative).Amount.TaxWithheldOtherDistributionsOfQualifiedPlans10Pct))
				.ForMember(o => o.TaxWithheldPensionOrAnnuity,
					s => s.MapFrom(m => ((I480_7CViewModel)m.Informative).Amount.TaxWithheldAnnuities))
				.ForMember(o => o.TaxWithheldRolloverOfQualifiedPlan,
					s => s.MapFrom(m => ((I480_7CViewModel)m.Informative).Amount.TaxWithheldRolloverOfQualifiedPlanToNonDeductibleIRA))
				.ForMember(o => o.TaxWithheldDistributionRetirementSavingsAccProgram10Pct,
					s => s.MapFrom(m => ((I480_7CViewModel)m.Informative).Amount.TaxWithheldDistributionsFromRetirementSavingsAccountProgram10Pct))
				.ForMember(o => o.TaxWithheldRolloverRetirementSavingsAccProgram,
					s => s.MapFrom(m => ((I480_7CViewModel)m.Informative).Amount.TaxWithheldRolloverRetirementSavingsAccountProgram))
				.ForMember(o => o.TaxWithheldOnNonResidentDistributions,
					s => s.MapFrom(m => ((I480_7CViewModel)m.Informative).Amount.TaxWithheldNonresidentDistributions))
				.ForMember(o => o.TaxWithheldOnOtherDistributions,
					s => s.MapFrom(m => ((I480_7CViewModel)m.Informative).Amount.TaxWithheldOtherDistributions))
				.ForMember(o => o.TaxableDistributionAmount,
					s => s.MapFrom(m => ((I480_7CViewModel)m.Informative).Distributions.AmountDistributed))
				.ForMember(o => o.TaxableDistributionTaxableAmount,
					s => s.MapFrom(m => ((I480_7CViewModel)m.Informative).Distributions.TaxableAmount))
				.ForMember(o => o.TaxableDistributionPrePaidSec10101Or101B,
					s => s.MapFrom(m => ((I480_7CViewModel)m.Informative).Distributions.AmountPrepaidSect108_01b9Or1012Db))
				.ForMember(o => o.TaxableDistributionAfterTaxContributions,
					s => s.MapFrom(m => ((I480_7CViewModel)m.Informative).Distributions.AfterTaxContributions))
				.ForMember(o => o.TaxableDistributionTaxWithheldEconomicEmergency,
					s => s.MapFrom(m => ((I480_7CViewModel)m.Informative).Distributions.TaxWithheldEconomicEmergency))
				.ForMember(o => o.TaxableDistributionEconomicEmergencyExempt,
					s => s.MapFrom(m => ((I480_7CViewModel)m.Informative).Distributions.EconomicEmergency.Exempt))
				.ForMember(o => o.TaxableDistributionEconomicEmergencyTaxable,
					s => s.MapFrom(m => ((I480_7CViewModel)m.Informative).Distributions.EconomicEmergency.Taxable))
				.ForMember(o => o.TaxableDistributionEconomicEmergencyPrepayment,
					s => s.MapFrom(m => ((I480_7CViewModel)m.Informative).Distributions.EconomicEmergency.Prepayment))
				.ForMember(o => o.TaxableDistributionEconomicEmergencyAfterTax,
					s => s.MapFrom(m => ((I480_7CViewModel)m.Informative).Distributions.EconomicEmergency.AfterTaxContributions))
				.ForMember(o => o.TaxableDistributionEconomicEmergencySubtotal,
					s => s.MapFrom(m => ((I480_7CViewModel)m.Informative).Distributions.EconomicEmergency.Subtotal))
				.ForMember(o => o.IncomeDistributionCodes,
					s => s.MapFrom(m => string.Format("{0}{1}",
						((I480_7CViewModel)m.Informative).Distributions.DistributionCode1,
						((I480_7CViewModel)m.Informative).Distributions.DistributionCode2)));

			#endregion

			#region 480.7D

			// Flattens I480_7DViewModel, whose payments sit in ten separate PaymentReceivedLine
			// objects numbered 1 to 10. Each object's AccountNumber, TotalPaymentReceived and
			// AmountConstituteInterest land in destination columns carrying the same line number,
			// giving thirty columns plus Type, which is read from TypeId, and CustomerNumber.
			// Adding an eleventh line would need both the view model property and three more
			// ForMember entries following the same pattern. Reordering or renumbering a line here
			// would silently move amounts into another row's columns.
			Mapper.CreateMap<IntermediateInformativeModel, Informative480_7D>()
				.ForMember(o => o.Type,
					s => s.MapFrom(m => ((I480_7DViewModel)m.Informative).TypeId))
				.ForMember(o => o.CustomerNumber,
					s => s.MapFrom(m => ((I480_7DViewModel)m.Informative).CustomerNumber))
				.ForMember(o => o.PaymentReceivedLine1AccountNumber,
					s => s.MapFrom(m => ((I480_7DViewModel)m.Informative).PaymentReceivedLine1.AccountNumber))
				.ForMember(o => o.PaymentReceivedLine1TotalPaymentReceived,
					s => s.MapFrom(m => ((I480_7DViewModel)m.Informative).PaymentReceivedLine1.TotalPaymentReceived))
				.ForMember(o => o.PaymentReceivedLine1AmountConstituteInterest,
					s => s.MapFrom(m => ((I480_7DViewModel)m.Informative).PaymentReceivedLine1.AmountConstituteInterest))
				.ForMember(o => o.PaymentReceivedLine2AccountNumber,
					s => s.MapFrom(m => ((I480_7DViewModel)m.Informative).PaymentReceivedLine2.AccountNumber))
				.ForMember(o => o.PaymentReceivedLine2TotalPaymentReceived,
					s => s.MapFrom(m => ((I480_7DViewModel)m.Informative).PaymentReceivedLine2.TotalPaymentReceived))
				.ForMember(o => o.PaymentReceivedLine2AmountConstituteInterest,
					s => s.MapFrom(m => ((I480_7DViewModel)m.Informative).PaymentReceivedLine2.AmountConstituteInterest))
				.ForMember(o => o.PaymentReceivedLine3AccountNumber,
					s => s.MapFrom(m => ((I480_7DViewModel)m.Informative).PaymentReceivedLine3.AccountNumber))
				.ForMember(o => o.PaymentReceivedLine3TotalPaymentReceived,
					s => s.MapFrom(m => ((I480_7DViewModel)m.Informative).PaymentReceivedLine3.TotalPaymentReceived))
				.ForMember(o => o.PaymentReceivedLine3AmountConstituteInterest,
					s => s.MapFrom(m => ((I480_7DViewModel)m.Informative).PaymentReceivedLine3.AmountConstituteInterest))
				.ForMember(o => o.PaymentReceivedLine4AccountNumber,
					s => s.MapFrom(m => ((I480_7DViewModel)m.Informative).PaymentReceivedLine4.AccountNumber))
				.ForMember(o => o.PaymentReceivedLine4TotalPaymentReceived,
					s => s.MapFrom(m => ((I480_7DViewModel)m.Informative).PaymentReceivedLine4.TotalPaymentReceived))
				.ForMember(o => o.PaymentReceivedLine4AmountConstituteInterest,
					s => s.MapFrom(m => ((I480_7DViewModel)m.Informative).PaymentReceivedLine4.AmountConstituteInterest))
				.ForMember(o => o.PaymentReceivedLine5AccountNumber,
					s => s.MapFrom(m => ((I480_7DViewModel)m.Informative).PaymentReceivedLine5.AccountNumber))
				.ForMember(o => o.PaymentReceivedLine5TotalPaymentReceived,
					s => s.MapFrom(m => ((I480_7DViewModel)m.Informative).PaymentReceivedLine5.TotalPaymentReceived))
				.ForMember(o => o.PaymentReceivedLine5AmountConstituteInterest,
					s => s.MapFrom(m => ((I480_7DViewModel)m.Informative).PaymentReceivedLine5.AmountConstituteInterest))
				.ForMember(o => o.PaymentReceivedLine6AccountNumber,
					s => s.MapFrom(m => ((I480_7DViewModel)m.Informative).PaymentReceivedLine6.AccountNumber))
				.ForMember(o => o.PaymentReceivedLine6TotalPaymentReceived,
					s => s.MapFrom(m => ((I480_7DViewModel)m.Informative).PaymentReceivedLine6.TotalPaymentReceived))
				.ForMember(o => o.PaymentReceivedLine6AmountConstituteInterest,
					s => s.MapFrom(m => ((I480_7DViewModel)m.Informative).PaymentReceivedLine6.AmountConstituteInterest))
				.ForMember(o => o.PaymentReceivedLine7AccountNumber,
					s => s.MapFrom(m => ((I480_7DViewModel)m.Informative).PaymentReceivedLine7.AccountNumber))
				.ForMember(o => o.PaymentReceivedLine7TotalPaymentReceived,
					s => s.MapFrom(m => ((I480_7DViewModel)m.Informative).PaymentReceivedLine7.TotalPaymentReceived))
				.ForMember(o => o.PaymentReceivedLine7AmountConstituteInterest,
					s => s.MapFrom(m => ((I480_7DViewModel)m.Informative).PaymentReceivedLine7.AmountConstituteInterest))
				.ForMember(o => o.PaymentReceivedLine8AccountNumber,
					s => s.MapFrom(m => ((I480_7DViewModel)m.Informative).PaymentReceivedLine8.AccountNumber))
				.ForMember(o => o.PaymentReceivedLine8TotalPaymentReceived,
					s => s.MapFrom(m => ((I480_7DViewModel)m.Informative).PaymentReceivedLine8.TotalPaymentReceived))
				.ForMember(o => o.PaymentReceivedLine8AmountConstituteInterest,
					s => s.MapFrom(m => ((I480_7DViewModel)m.Informative).PaymentReceivedLine8.AmountConstituteInterest))
				.ForMember(o => o.PaymentReceivedLine9AccountNumber,
					s => s.MapFrom(m => ((I480_7DViewModel)m.Informative).PaymentReceivedLine9.AccountNumber))
				.ForMember(o => o.PaymentReceivedLine9TotalPaymentReceived,
					s => s.MapFrom(m => ((I480_7DViewModel)m.Informative).PaymentReceivedLine9.TotalPaymentReceived))
				.ForMember(o => o.PaymentReceivedLine9AmountConstituteInterest,
					s => s.MapFrom(m => ((I480_7DViewModel)m.Informative).PaymentReceivedLine9.AmountConstituteInterest))
				.ForMember(o => o.PaymentReceivedLine10AccountNumber,
					s => s.MapFrom(m => ((I480_7DViewModel)m.Informative).PaymentReceivedLine10.AccountNumber))
				.ForMember(o => o.PaymentReceivedLine10TotalPaymentReceived,
					s => s.MapFrom(m => ((I480_7DViewModel)m.Informative).PaymentReceivedLine10.TotalPaymentReceived))
				.ForMember(o => o.PaymentReceivedLine10AmountConstituteInterest,
					s => s.MapFrom(m => ((I480_7DViewModel)m.Informative).PaymentReceivedLine10.AmountConstituteInterest));

			#endregion

			#region PRIntegration Models to PayEngine Models

			// Maps the module Company onto the PRPay16 payload Company. The destination's
			// CompanyName is taken from the source's Name. IsQuarter1, IsQuarter2 and IsQuarter3
			// are set to the constant false whatever the source holds. Address and IsQuarter4 are
			// not copied but handed to resolver types, which AutoMapper creates and calls with the
			// source during mapping, so their values depend entirely on those resolvers.
			Mapper.CreateMap<Company, PRPay16.Payload.Entities.Company>()
				.ForMember(o => o.CompanyName,
					s => s.MapFrom(m => m.Name))
				.ForMember(o => o.IsQuarter1, s => s.MapFrom(m => false))
				.ForMember(o => o.IsQuarter2, s => s.MapFrom(m => false))
				.ForMember(o => o.IsQuarter3, s => s.MapFrom(m => false))
				.ForMember(o => o.Address, s => s.ResolveUsing<CompanyInformationPostalAddressResolver>())
				.ForMember(o => o.IsQuarter4, s => s.ResolveUsing<ChauffeursCompanyInformationQuarterChauffeurInsuranceResolver>());

			#endregion
		}
	}
}
