/*
 * Registers an AutoMapper map that flattens an IntermediateInformativeModel into the flat
 * I480Model. Two sources feed it: field descriptors under Set.Informatives.Fields, each cast to
 * FieldI480Model and turned into a view model, and the informative data in Informative, read
 * through the I480_7C, 7D, 7E, 7F and 7G view model types. The map is stored in AutoMapper's
 * static Mapper configuration, which is shared state. RegisterMappings must therefore run before
 * any Mapper.Map call between these two types.
 */
#region

using System.Diagnostics.CodeAnalysis;
using AutoMapper;
using RalmeVia.Data.Utils;
using RalmeVia.Models.Batches;
using RalmeVia.Models.Return.Basic;
using RalmeVia.Models.Return.Federal;
using RalmeVia.Models.Return.State;
using RalmeVia.Models.Return.State.MW213;
using RalmeVia.Models.Return.State.MW740;
using RalmeVia.Models.Return.State.MW990;
using RalmeVia.Models.Return.State.MW143NRP;
using RalmeVia.Module.PRPay22.Mappings;
using RalmeVia.Module.PRPay22.Models.B200;
using RalmeVia.Module.PRPay22.Models.I480;
using RalmeVia.Module.PRPay22.Models.R24GP;
using RalmeVia.Module.PRPay22.Models.MW143NRP;
using RalmeVia.Module.PRPay22.Models.I1099NR;
using RalmeVia.Module.PRPay22.Models.I1099Z;
using RalmeVia.Module.PRPay22.Models.I940;
using RalmeVia.Module.PRPay22.Models.MW213;
using RalmeVia.Module.PRPay22.Models.MW740;
using RalmeVia.Module.PRPay22.Models.MW740.Form6;
using RalmeVia.Module.PRPay22.Models.MW990;
using RalmeVia.Module.PRPay22.Models.FormM;

using RalmeVia.Module.PRPay22.Models.MW130;
using RalmeVia.Module.PRPay22.Models.MW131;
using RalmeVia.Module.PRPay22.Models.MW140;
using RalmeVia.Module.PRPay22.Models.I1096;
using RalmeVia.Module.PRPay22.Models.I1099R;
using RalmeVia.Module.PRPay22.Models.I1099G;
using RalmeVia.Module.PRPay22.Models.I1099MISC;
using RalmeVia.Module.PRPay22.Models.I1099Nec;
using RalmeVia.Module.PRPay22.Models.I127N;
using RalmeVia.Module.PRPay22.Models.I1098;
using RalmeVia.Module.PRPay22.Models.I1095B;
using RalmeVia.Module.PRPay22.Models.I1094B;
using RalmeVia.Module.PRPay22.Models.I1095C;
using RalmeVia.Module.PRPay22.Models.I1094C;
using RalmeVia.Module.PRPay22.Models.S123;
using RalmeVia.Module.PRPay22.Models.I1099C;
using RalmeVia.Module.PRPay22.Models.I1096C;

#endregion

namespace RalmeVia.Module.PRPay22.Mappings
{
    public static partial class AutoMapperConfig
    {
		#region Methods: Public

		/// <summary>
		/// The attribute only silences the code analysis complexity rule for this method and
		/// changes nothing at run time. The method puts one map into the global static Mapper, so
		/// any code that maps IntermediateInformativeModel to I480Model depends on this call having
		/// run first.
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Reviewed")]
		public static void RegisterMappings()
		{
			#region 480

			// Destination names are shifted against their sources, so adding a line means
			// extending both series carefully. Amount through Amount3 come from fields I480_7C1
			// through I480_7C4. AccountNumber, TotalPaymentReceived and AmountConstituteInterest
			// with no suffix come from PaymentReceivedLine1, and suffixes 1 through 9 come from
			// PaymentReceivedLine2 through 10. From the 7F model, Line1 through Line6 go to
			// Line11, Line21 and so on up to Line61, while Line7 goes to Line62. The 7E model
			// keeps its names, Line1 to Line6. DistributionCode joins DistributionCode1 and
			// DistributionCode2 with no separator: "7" and "A" give "7A", and a null part formats
			// as empty, so null and "A" give "A".
			Mapper.CreateMap<IntermediateInformativeModel, I480Model>()
				.ForMember(
					d => d.FileFulfillingObligation,
					o => o.MapFrom(s => ((FieldI480Model)s.Set.Informatives.Fields.I480_FulfillingObligation).ToViewModel()))
				.ForMember(
					d => d.RecipientFulfillingObligation,
					o => o.MapFrom(s => ((FieldI480Model)s.Set.Informatives.Fields.I480_FulfillingObligation2).ToViewModel()))
				.ForMember(
					d => d.PayerInformation,
					o => o.MapFrom(s => ((FieldI480Model)s.Set.Informatives.Fields.I480_SendersTIN_A_SenderRecipientNameAndContactInformation).ToViewModel()))
				.ForMember(
					d => d.RecipientInformation,
					o => o.MapFrom(s => ((FieldI480Model)s.Set.Informatives.Fields.I480_RecipientsName_RecipientAddress).ToViewModel()))
				.ForMember(
					d => d.LumpSumInformation,
					o => o.MapFrom(s => ((FieldI480Model)s.Set.Informatives.Fields.I480_LumpsumInformation).ToViewModel()))
				.ForMember(
					d => d.Amount,
					o => o.MapFrom(s => ((FieldI480Model)s.Set.Informatives.Fields.I480_7C1).ToViewModel()))
				.ForMember(
					d => d.Amount1,
					o => o.MapFrom(s => ((FieldI480Model)s.Set.Informatives.Fields.I480_7C2).ToViewModel()))
				.ForMember(
					d => d.Amount2,
					o => o.MapFrom(s => ((FieldI480Model)s.Set.Informatives.Fields.I480_7C3).ToViewModel()))
				.ForMember(
					d => d.Amount3,
					o => o.MapFrom(s => ((FieldI480Model)s.Set.Informatives.Fields.I480_7C4).ToViewModel()))
				.ForMember(
					d => d.TaxWithheldAnnuities,
					o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldAnnuities))
				.ForMember(
					d => d.TaxWithheldRolloverOfQualifiedPlanToNonDeductibleIRA,
					o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldRolloverOfQualifiedPlanToNonDeductibleIRA))
				.ForMember(
					d => d.TaxWithheldDistributionsFromRetirementSavingsAccountProgram10Pct,
					o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldDistributionsFromRetirementSavingsAccountProgram10Pct))
				.ForMember(
					d => d.TaxWithheldRolloverRetirementSavingsAccountProgram,
					o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldRolloverRetirementSavingsAccountProgram))
				.ForMember(
					d => d.TaxWithheldNonresidentDistributions,
					o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldNonresidentDistributions))
				.ForMember(
					d => d.TaxWithheldOtherDistributions,
					o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldOtherDistributions))
				.ForMember(
					d => d.KeoghPlan,
					o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).KeoghPlan))
				.ForMember(
					d => d.AmountDistributed,
					o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Distributions.AmountDistributed))
				.ForMember(
					d => d.TaxableAmount,
					o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Distributions.TaxableAmount))
				.ForMember(
					d => d.AmountPrepaidSect108_01b9Or1012Db,
					o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Distributions.AmountPrepaidSect108_01b9Or1012Db))
				.ForMember(
					d => d.AfterTaxContributions,
					o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Distributions.AfterTaxContributions))
				.ForMember(
					d => d.ExemptIncome,
					o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Distributions.ExemptIncome))
				.ForMember(
					d => d.TaxWithheldEconomicEmergency,
					o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Distributions.TaxWithheldEconomicEmergency))
				.ForMember(
					d => d.ExemptIncomeEmergency,
					o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Distributions.EconomicEmergency.Exempt))
				.ForMember(
					d => d.TaxableAmountEmergency,
					o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Distributions.EconomicEmergency.Taxable))
				.ForMember(
					d => d.AmountPrepaymentEmergency,
					o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Distributions.EconomicEmergency.Prepayment))
				.ForMember(
					d => d.AfterTaxContributionPayments,
					o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Distributions.EconomicEmergency.AfterTaxContributions))
				.ForMember(
					d => d.Subtotal,
					o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Distributions.EconomicEmergency.Subtotal))
				.ForMember(
					d => d.DistributionCode,
					o => o.MapFrom(s => string.Format("{0}{1}", ((I480_7CViewModel)s.Informative).Distributions.DistributionCode1, ((I480_7CViewModel)s.Informative).Distributions.DistributionCode2)))
				.ForMember(
					d => d.TypeId,
					o => o.MapFrom(s => ((I480_7DViewModel)s.Informative).TypeId))
				.ForMember(
					d => d.CustomerNumber,
					o => o.MapFrom(s => ((I480_7DViewModel)s.Informative).CustomerNumber))
				.ForMember(
					d => d.AccountNumber,
					o => o.MapFrom(s => ((I480_7DViewModel)s.Informative).PaymentReceivedLine1.AccountNumber))
				.ForMember(
					d => d.TotalPaymentReceived,
					o => o.MapFrom(s => ((I480_7DViewModel)s.Informative).PaymentReceivedLine1.TotalPaymentReceived))
				.ForMember(
					d => d.AmountConstituteInterest,
					o => o.MapFrom(s => ((I480_7DViewModel)s.Informative).PaymentReceivedLine1.AmountConstituteInterest))
				.ForMember(
					d => d.AccountNumber1,
					o => o.MapFrom(s => ((I480_7DViewModel)s.Informative).PaymentReceivedLine2.AccountNumber))
				.ForMember(
					d => d.TotalPaymentReceived1,
					o => o.MapFrom(s => ((I480_7DViewModel)s.Informative).PaymentReceivedLine2.TotalPaymentReceived))
				.ForMember(
					d => d.AmountConstituteInterest1,
					o => o.MapFrom(s => ((I480_7DViewModel)s.Informative).PaymentReceivedLine2.AmountConstituteInterest))
				.ForMember(
					d => d.AccountNumber2,
					o => o.MapFrom(s => ((I480_7DViewModel)s.Informative).PaymentReceivedLine3.AccountNumber))
				.ForMember(
					d => d.TotalPaymentReceived2,
					o => o.MapFrom(s => ((I480_7DViewModel)s.Informative).PaymentReceivedLine3.TotalPaymentReceived))
				.ForMember(
					d => d.AmountConstituteInterest2,
					o => o.MapFrom(s => ((I480_7DViewModel)s.Informative).PaymentReceivedLine3.AmountConstituteInterest))
				.ForMember(
					d => d.AccountNumber3,
					o => o.MapFrom(s => ((I480_7DViewModel)s.Informative).PaymentReceivedLine4.AccountNumber))
				.ForMember(
					d => d.TotalPaymentReceived3,
					o => o.MapFrom(s => ((I480_7DViewModel)s.Informative).PaymentReceivedLine4.TotalPaymentReceived))
				.ForMember(
					d => d.AmountConstituteInterest3,
					o => o.MapFrom(s => ((I480_7DViewModel)s.Informative).PaymentReceivedLine4.AmountConstituteInterest))
				.ForMember(
					d => d.AccountNumber4,
					o => o.MapFrom(s => ((I480_7DViewModel)s.Informative).PaymentReceivedLine5.AccountNumber))
				.ForMember(
					d => d.TotalPaymentReceived4,
					o => o.MapFrom(s => ((I480_7DViewModel)s.Informative).PaymentReceivedLine5.TotalPaymentReceived))
				.ForMember(
					d => d.AmountConstituteInterest4,
					o => o.MapFrom(s => ((I480_7DViewModel)s.Informative).PaymentReceivedLine5.AmountConstituteInterest))
				.ForMember(
					d => d.AccountNumber5,
					o => o.MapFrom(s => ((I480_7DViewModel)s.Informative).PaymentReceivedLine6.AccountNumber))
				.ForMember(
					d => d.TotalPaymentReceived5,
					o => o.MapFrom(s => ((I480_7DViewModel)s.Informative).PaymentReceivedLine6.TotalPaymentReceived))
				.ForMember(
					d => d.AmountConstituteInterest5,
					o => o.MapFrom(s => ((I480_7DViewModel)s.Informative).PaymentReceivedLine6.AmountConstituteInterest))
				.ForMember(
					d => d.AccountNumber6,
					o => o.MapFrom(s => ((I480_7DViewModel)s.Informative).PaymentReceivedLine7.AccountNumber))
				.ForMember(
					d => d.TotalPaymentReceived6,
					o => o.MapFrom(s => ((I480_7DViewModel)s.Informative).PaymentReceivedLine7.TotalPaymentReceived))
				.ForMember(
					d => d.AmountConstituteInterest6,
					o => o.MapFrom(s => ((I480_7DViewModel)s.Informative).PaymentReceivedLine7.AmountConstituteInterest))
				.ForMember(
					d => d.AccountNumber7,
					o => o.MapFrom(s => ((I480_7DViewModel)s.Informative).PaymentReceivedLine8.AccountNumber))
				.ForMember(
					d => d.TotalPaymentReceived7,
					o => o.MapFrom(s => ((I480_7DViewModel)s.Informative).PaymentReceivedLine8.TotalPaymentReceived))
				.ForMember(
					d => d.AmountConstituteInterest7,
					o => o.MapFrom(s => ((I480_7DViewModel)s.Informative).PaymentReceivedLine8.AmountConstituteInterest))
				.ForMember(
					d => d.AccountNumber8,
					o => o.MapFrom(s => ((I480_7DViewModel)s.Informative).PaymentReceivedLine9.AccountNumber))
				.ForMember(
					d => d.TotalPaymentReceived8,
					o => o.MapFrom(s => ((I480_7DViewModel)s.Informative).PaymentReceivedLine9.TotalPaymentReceived))
				.ForMember(
					d => d.AmountConstituteInterest8,
					o => o.MapFrom(s => ((I480_7DViewModel)s.Informative).PaymentReceivedLine9.AmountConstituteInterest))
				.ForMember(
					d => d.AccountNumber9,
					o => o.MapFrom(s => ((I480_7DViewModel)s.Informative).PaymentReceivedLine10.AccountNumber))
				.ForMember(
					d => d.TotalPaymentReceived9,
					o => o.MapFrom(s => ((I480_7DViewModel)s.Informative).PaymentReceivedLine10.TotalPaymentReceived))
				.ForMember(
					d => d.AmountConstituteInterest9,
					o => o.MapFrom(s => ((I480_7DViewModel)s.Informative).PaymentReceivedLine10.AmountConstituteInterest))
				.ForMember(
					d => d.Line1,
					o => o.MapFrom(s => ((I480_7EViewModel)s.Informative).AmountPaid.Line1))
				.ForMember(
					d => d.Line2,
					o => o.MapFrom(s => ((I480_7EViewModel)s.Informative).AmountPaid.Line2))
				.ForMember(
					d => d.Line3,
					o => o.MapFrom(s => ((I480_7EViewModel)s.Informative).AmountPaid.Line3))
				.ForMember(
					d => d.Line4,
					o => o.MapFrom(s => ((I480_7EViewModel)s.Informative).AmountPaid.Line4))
				.ForMember(
					d => d.Line5,
					o => o.MapFrom(s => ((I480_7EViewModel)s.Informative).AmountPaid.Line5))
				.ForMember(
					d => d.Line6,
					o => o.MapFrom(s => ((I480_7EViewModel)s.Informative).AmountPaid.Line6))
				.ForMember(
					d => d.Line11,
					o => o.MapFrom(s => ((I480_7FViewModel)s.Informative).AmountPaid.Line1))
				.ForMember(
					d => d.Line21,
					o => o.MapFrom(s => ((I480_7FViewModel)s.Informative).AmountPaid.Line2))
				.ForMember(
					d => d.Line31,
					o => o.MapFrom(s => ((I480_7FViewModel)s.Informative).AmountPaid.Line3))
				.ForMember(
					d => d.Line41,
					o => o.MapFrom(s => ((I480_7FViewModel)s.Informative).AmountPaid.Line4))
				.ForMember(
					d => d.Line51,
					o => o.MapFrom(s => ((I480_7FViewModel)s.Informative).AmountPaid.Line5))
				.ForMember(
					d => d.Line61,
					o => o.MapFrom(s => ((I480_7FViewModel)s.Informative).AmountPaid.Line6))
				.ForMember(
					d => d.Line62,
					o => o.MapFrom(s => ((I480_7FViewModel)s.Informative).AmountPaid.Line7))
				.ForMember(
					d => d.Line1LumpSumInformation,
					o => o.MapFrom(s => ((I480_7GViewModel)s.Informative).Line1))
				.ForMember(
					d => d.Line2LumpSumInformation,
					o => o.MapFrom(s => ((I480_7GViewModel)s.Informative).Line2))
				.ForMember(
					d => d.Line3LumpSumInformation,
					o => o.MapFrom(s => ((I480_7GViewModel)s.Informative).Line3))
				;
			#endregion
		}


		#endregion
	}
}
