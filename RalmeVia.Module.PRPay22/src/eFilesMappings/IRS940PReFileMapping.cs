/*
 * Builds the IRS 940-PR e-file object graph from an IRS940eFileModel using AutoMapper's static
 * Mapper. Config registers four maps: the return header, the 940-PR form body, the return data,
 * and the whole Return. The Return and ReturnData maps fill some members through
 * IRS940PartResolver, parameterised with the target types the other maps produce. Private helpers
 * build the optional groups and return null when a section does not apply. Two AfterMap hooks then
 * link the multi-state indicator to the Schedule A document id and set the document count, so
 * Config must run before any mapping.
 */
using AutoMapper;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.eFiles;
using RalmeVia.Module.PRPay22.eFiles._940;
using RalmeVia.Module.PRPay22.Models.IRS94X.IRS940;
using RalmeVia.Utils;
using RalmeVia.Utils.Extensions;
using RalmeVia.Utils.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using IPAddressType = RalmeVia.Module.PRPay22.eFiles.IPAddressType;
using ItemChoiceType = RalmeVia.Module.PRPay22.eFiles.ItemChoiceType;
using TimezoneType = RalmeVia.Module.PRPay22.eFiles.TimezoneType;
using USAddressType = RalmeVia.Module.PRPay22.eFiles.USAddressType;
using IRS940ScheduleA = RalmeVia.Module.PRPay22.eFiles._940.IRS940ScheduleA;

namespace RalmeVia.Module.PRPay22.eFilesMappings
{
	public class IRS940PReFileMapping
	{
		/// <summary>
		/// Registers the maps on the static Mapper, so calling it twice re-registers the same
		/// source and target pairs.
		/// </summary>
		public static void Config()
		{
			// Header fields with fixed values use UseValue; per-return values use MapFrom.
			// ReturnTs is the UTC time in the sortable "s" pattern (yyyy-MM-ddTHH:mm:ss) with "Z"
			// appended. SoftwareVersionNum is the version of this mapping class's own assembly.
			Mapper.CreateMap<IRS940eFileModel, ReturnHeaderType>()
				.ForMember(t => t.ReturnTypeCd, o => o.UseValue(ReturnHeaderTypeReturnTypeCd.Item940))
				.ForMember(t => t.ReturnTs, o => { o.MapFrom(s => DateTime.UtcNow.ToString("s") + "Z"); })
				.ForMember(t => t.DisasterReliefTxt, o => { o.Ignore(); })
				.ForMember(t => t.ISPNum, o => { o.Ignore(); })
				.ForMember(t => t.SoftwareId, o => o.UseValue("00000000"))
				.ForMember(t => t.SoftwareVersionNum,
					o => o.MapFrom(s => typeof(IRS940PReFileMapping).Assembly.GetName().Version.ToString()))
				.ForMember(t => t.MultSoftwarePackagesUsedInd, o => o.UseValue(false))

				// the year
				.ForMember(t => t.Item, o => o.MapFrom(s => s.IRS940.Year.ToString()))
				.ForMember(t => t.ItemElementName, o => o.UseValue(ItemChoiceType1.TaxYr))

				.ForMember(t => t.Filer, o => o.MapFrom(s => MapFiler(s)))
				.ForMember(t => t.Item1, o => o.MapFrom(s => MapPinGroup(s)))
				.ForMember(t => t.Item2, o => o.MapFrom(s => MapDiscussWithThirdParty(s)))
				.ForMember(t => t.PaidPreparerInformationGrp, o => o.MapFrom(s => MapPaidPreparer(s)))
				.ForMember(t => t.binaryAttachmentCnt, o => o.MapFrom(s => "0"))
				.ForMember(t => t.OriginatorGrp, o => o.MapFrom(s => MapOriginator(s)))
				.ForMember(t => t.ReportingAgent94XFilerGrp, o => o.MapFrom(s => MapReportingAgentFiler(s)))
				.ForMember(t => t.FilingSecurityInformation, o => o.MapFrom(s => MapFilingSecurityInformation(s)))
				;

			// documentId takes the first 29 characters of a 36-character hyphenated Guid string,
			// so each mapping produces a new id. Every money field is paired with a Specified
			// flag, and most flags are forced true so the amount is sent even when it is zero.
			Mapper.CreateMap<IRS940eFileModel, IRS940_940PR>()
				.ForMember(t => t.documentId, o => o.MapFrom(s => Guid.NewGuid().ToString().Substring(0, 29)))

				.ForMember(t => t.SuccessorEmployerInd,
					o => o.MapFrom(s => s.IRS940.HasSuccessorEmployer ? CheckboxType.X : CheckboxType.X))
				.ForMember(t => t.SuccessorEmployerIndSpecified, o => o.MapFrom(s => s.IRS940.HasSuccessorEmployer))

				.ForMember(t => t.NoPaymentsToEmployeesInd,
					o => o.MapFrom(s => s.IRS940.HasNoPaymentsThisYear ? CheckboxType.X : CheckboxType.X))

				.ForMember(t => t.NoPaymentsToEmployeesIndSpecified, o => o.MapFrom(s => s.IRS940.HasNoPaymentsThisYear))

				// dependent care
				.ForMember(t => t.DependentCareIndSpecified, o => o.MapFrom(s => s.IRS940.Form.HasDependentCare))

				// fringe benefits
				.ForMember(t => t.FringeBenefitsIndSpecified, o => o.MapFrom(s => s.IRS940.Form.HasFringeBenefits))

				// group life
				.ForMember(t => t.GroupTermLifeInsuranceIndSpecified,
					o => o.MapFrom(s => s.IRS940.Form.HasGroupTermLifeInsurance))

				// other
				.ForMember(t => t.OtherIndSpecified, o => o.MapFrom(s => s.IRS940.Form.HasOther))

				// retirement 
				.ForMember(t => t.RetirementPensionIndSpecified, o => o.MapFrom(s => s.IRS940.Form.HasRetirement))

				// total payments
				.ForMember(t => t.WagesAmt, o => o.MapFrom(s => s.IRS940.Form.TotalPayments))
				.ForMember(t => t.WagesAmtSpecified, o => o.UseValue(true))

				// exempt payments
				.ForMember(t => t.ExemptWagesAmt, o => o.MapFrom(s => s.IRS940.Form.PaymentsExemptFromFUTA))
				.ForMember(t => t.ExemptWagesAmtSpecified, o => o.UseValue(true))

				// payments excess
				.ForMember(t => t.WagesOverLimitAmt, o => o.MapFrom(s => s.IRS940.Form.PaymentsInExcessOf7000))
				.ForMember(t => t.WagesOverLimitAmtSpecified,
					o => o.UseValue(true))
				// subtotal
				.ForMember(t => t.TotalExemptWagesAmt, o => o.MapFrom(s => s.IRS940.Form.Subtotal))
				.ForMember(t => t.TotalExemptWagesAmtSpecified, o => o.UseValue(true))
				// Total taxable
				.ForMember(t => t.TotalTaxableWagesAmt, o => o.MapFrom(s => s.IRS940.Form.TotalTaxableFUTAWages))
				.ForMember(t => t.TotalTaxableWagesAmtSpecified, o => o.UseValue(true))
				// Tax before
				.ForMember(t => t.FUTATaxBeforeAdjustmentAmt,
					o => o.MapFrom(s => s.IRS940.Form.FUTATaxBeforeAdjustments))
				.ForMember(t => t.FUTATaxBeforeAdjustmentAmtSpecified, o => o.UseValue(true))
				// Maximun credit
				.ForMember(t => t.MaximumCreditAmt,
					o => o.MapFrom(s => s.IRS940.Form.WagesExcludedFromStateUnempTax == WagesExcludedFromStateUnempTax.None
						? 0
						: s.IRS940.Form.WagesExcludedFromStateUnempTax ==
						  WagesExcludedFromStateUnempTax.All
							? s.IRS940.Form.AllWagesExcludedFromStateUnempTax
							: s.IRS940.Form.WagesExcludedFromStateUnempTax == WagesExcludedFromStateUnempTax.Some
								? s.IRS940.Form.AllWagesExcludedFromStateUnempTax
								: 0))
				.ForMember(t => t.MaximumCreditAmtSpecified,
					o => o.MapFrom(s => s.IRS940.Form.WagesExcludedFromStateUnempTax == WagesExcludedFromStateUnempTax.All))
				// Credit state
				.ForMember(t => t.FUTAAdjustmentAmt, o => o.MapFrom(s => s.IRS940.Form.Worksheet.Adjustment))
				.ForMember(t => t.FUTAAdjustmentAmtSpecified,
					o => o.MapFrom(s => s.IRS940.Form.WagesExcludedFromStateUnempTax == WagesExcludedFromStateUnempTax.Some))
				// total tax after
				.ForMember(t => t.FUTATaxAfterAdjustmentAmt,
					o => o.MapFrom(s => s.IRS940.Form.TotalTaxAfterAdjustments))
				.ForMember(t => t.FUTATaxAfterAdjustmentAmtSpecified, o => o.UseValue(true))

				// Tax paid
				.ForMember(t => t.TotalTaxDepositAmt, o => o.MapFrom(s => s.IRS940.Form.TaxDepositedForTheYear))
				.ForMember(t => t.TotalTaxDepositAmtSpecified, o => o.UseValue(true))

				.ForMember(t => t.Item, o => o.MapFrom(s => MapMultiState(s)))
				.ForMember(t => t.Item1, o => o.MapFrom(s => MapTypeOverpayment(s)))


				// taxes
				.ForMember(t => t.FirstQuarterTaxLiabilityAmtSpecified,
					o => o.MapFrom(s => s.IRS940.Form.TaxLiability != null))
				.ForMember(t => t.SecondQuarterTaxLiabilityAmtSpecified,
					o => o.MapFrom(s => s.IRS940.Form.TaxLiability != null))
				.ForMember(t => t.ThirdQuarterTaxLiabilityAmtSpecified,
					o => o.MapFrom(s => s.IRS940.Form.TaxLiability != null))
				.ForMember(t => t.FourthQuarterTaxLiabilityAmtSpecified,
					o => o.MapFrom(s => s.IRS940.Form.TaxLiability != null))
				.ForMember(t => t.TotalTaxLiabilityAmtSpecified, o => o.MapFrom(s => s.IRS940.Form.TaxLiability != null))
				.ForMember(t => t.FirstQuarterTaxLiabilityAmt,
					o => o.MapFrom(s => s.IRS940.Form.TaxLiability == null ? 0 : s.IRS940.Form.TaxLiability.FirsQuarter))
				.ForMember(t => t.SecondQuarterTaxLiabilityAmt,
					o => o.MapFrom(s => s.IRS940.Form.TaxLiability == null ? 0 : s.IRS940.Form.TaxLiability.SecondQuarter))
				.ForMember(t => t.ThirdQuarterTaxLiabilityAmt,
					o => o.MapFrom(s => s.IRS940.Form.TaxLiability == null ? 0 : s.IRS940.Form.TaxLiability.ThirdQuarter))
				.ForMember(t => t.FourthQuarterTaxLiabilityAmt,
					o => o.MapFrom(s => s.IRS940.Form.TaxLiability == null ? 0 : s.IRS940.Form.TaxLiability.FourthQuarter))
				.ForMember(t => t.TotalTaxLiabilityAmt,
					o => o.MapFrom(s => s.IRS940.Form.TaxLiability == null ? 0 : s.IRS940.Form.TaxLiability.Total))
				;

			// Schedule A and the payment come from helpers that may return null, while Schedule R
			// is never mapped.
			Mapper.CreateMap<IRS940eFileModel, ReturnData>()
				.ForMember(t => t.IRS940_940PR, o => o.ResolveUsing<IRS940PartResolver<IRS940_940PR>>())
				.ForMember(t => t.IRS940ScheduleA, o => o.MapFrom(s => MapScheduleA(s)))
				.ForMember(t => t.IRS940ScheduleR, o => o.Ignore())
				.ForMember(t => t.IRSPayment2, o => o.MapFrom(s => MapPayment(s)))
				.AfterMap((m, r) =>
				{
					// MapMultiState fills referenceDocumentId with the Schedule A state codes.
					// When a Schedule A document was produced, this replaces them with that
					// document's generated id, so the reference points at a document in the same
					// return.
					var multiState = r.IRS940_940PR != null ? r.IRS940_940PR.Item as IRS940TypeMultiStateInd : null;
					if (multiState != null && r.IRS940ScheduleA != null)
						multiState.referenceDocumentId = new[] { r.IRS940ScheduleA.documentId };
				});

			Mapper.CreateMap<IRS940eFileModel, Return>()
				.ForMember(t => t.ReturnHeader, o => o.ResolveUsing<IRS940PartResolver<ReturnHeaderType>>())
				.ForMember(t => t.ReturnData, o => o.ResolveUsing<IRS940PartResolver<ReturnData>>())
				.AfterMap((m, r) =>
				{
					// Starts at 1 for the 940-PR form itself and adds one for each optional
					// document present. For example, with a Schedule A and a payment, the count is
					// "3", and with neither it is "1".
					var cnt = 1;
					if (r.ReturnData.IRS940ScheduleA != null) cnt++;

					if (r.ReturnData.IRSPayment2 != null) cnt++;

					// Stored as a string because that is the member's type.
					r.ReturnData.documentCnt = cnt.ToString();
				})
				;
		}

		/// <summary>
		/// Stamps the submission with the external IP reported by ExternalIPResolver and the local
		/// date and time taken separately from DateTime.Now. The two device ids come from two
		/// separate IrsDeviceId.Get calls.
		/// </summary>
		private static ReturnHeaderTypeFilingSecurityInformation MapFilingSecurityInformation(
			IRS940eFileModel model)
		{
			var sec = new ReturnHeaderTypeFilingSecurityInformation
			{
				IPAddress = new IPAddressType
				{
					ItemElementName = ItemChoiceType.IPv4AddressTxt,
					Item = ExternalIPResolver.GetExternalIP()
				},
				IPDt = DateTime.Now.Date,
				IPDtSpecified = true,
				IPTm = DateTime.Now.ToString("HH:mm:ss"),
				IPTmSpecified = true,
				IPTimezoneCd = TimezoneType.AS,
				IPTimezoneCdSpecified = true,
				AtSubmissionFilingDeviceId = IrsDeviceId.Get(),
				AtSubmissionCreationDeviceId = IrsDeviceId.Get()
			};

			return sec;
		}

		private static ReturnHeaderTypeReportingAgent94XFilerGrp MapReportingAgentFiler(
			IRS940eFileModel model)
		{
			// Online filers get no reporting-agent group, matching MapOriginator and MapPinGroup,
			// which also branch on this category.
			if (model.efilerCategory == eFilerCategory.OnlineFiler)
				return null;

			var info = new ReturnHeaderTypeReportingAgent94XFilerGrp
			{
				EIN = model.Preparer.EIN,
				BusinessName = new BusinessNameType()
			};

			// Urbanization goes to the second address line only when it holds non-whitespace text.
			// Enum.Parse is case-sensitive here and throws for a state string that names no
			// StateType member.
			info.Item = new USAddressType
			{
				AddressLine1Txt = model.Preparer.Address.Street.ToEfileStreetAddressLine(),
				AddressLine2Txt = string.IsNullOrWhiteSpace(model.Preparer.Address.Urbanization)
					? null
					: model.Preparer.Address.Urbanization.ToEfileStreetAddressLine(),
				CityNm = model.Preparer.Address.City.ReplaceSpecialCharacters(),
				StateAbbreviationCd =
					(StateType) Enum.Parse(typeof(StateType), model.Preparer.Address.State),
				ZIPCd = model.Preparer.Address.Zip
			};

			// Uses the company name when it is present and otherwise falls back to the preparer's
			// personal name.
			var name = string.IsNullOrWhiteSpace(model.Preparer.CompanyName)
				? model.Preparer.Name.ToEfileBusinessNameType()
				: model.Preparer.CompanyName.ToEfileBusinessNameType();

			info.BusinessName.BusinessNameLine1Txt = name;
			info.BusinessNameControlTxt = string.IsNullOrWhiteSpace(model.Preparer.NameControl)
				? name.ToEFileNameControl()
				: model.Preparer.NameControl;
			return info;
		}

		/// <summary>
		/// Returns null when the form has no Schedule A, which also makes ReturnData omit it and
		/// keeps it out of the document count.
		/// </summary>
		private static IRS940ScheduleA MapScheduleA(IRS940eFileModel model)
		{
			if (model.IRS940.Form.ScheduleA == null)
				return null;

			// The wage total is summed here from the items, while the reduction total is taken as
			// stored on the model rather than recomputed.
			var schA = new IRS940ScheduleA
			{
				documentId = Guid.NewGuid().ToString().Substring(0, 29),
				TotalCreditReductionWagesAmt = model.IRS940.Form.ScheduleA.Items.Sum(x => x.Wages),
				TotalCreditReductionAmt = model.IRS940.Form.ScheduleA.Total,
				CreditReductionGrp = MapCreditReduction(model)
			};

			return schA;
		}

		private static ReturnHeaderTypeOriginatorGrp MapOriginator(IRS940eFileModel model)
		{
			// Both fields depend on the filer category: online filers get the fixed EFIN and the
			// Online type, and all other categories use the preparer's EFIN with the ERO type.
			var originator = new ReturnHeaderTypeOriginatorGrp
			{
				EFIN = model.efilerCategory == eFilerCategory.OnlineFiler ? "000000" : model.Preparer.PINs.EFIN,
				OriginatorTypeCd =
					model.efilerCategory == eFilerCategory.OnlineFiler
						? OriginatorType.Online
						: OriginatorType.ERO
			};
			return originator;
		}

		/// <summary>
		/// Identifies the employer from CompanyInformation and its IRS address. Unlike the
		/// reporting-agent address, it has no second address line, and the name control is
		/// upper-cased as given.
		/// </summary>
		private static ReturnHeaderTypeFiler MapFiler(IRS940eFileModel model)
		{
			var filer = new ReturnHeaderTypeFiler
			{
				BusinessName =
					new BusinessNameType {BusinessNameLine1Txt = model.CompanyInformation.CompanyName.ToEfileBusinessNameType()},
				BusinessNameControlTxt = model.CompanyInformation.ControlName.ToUpper(),
				EIN = model.CompanyInformation.EIN,
				Item = new USAddressType
				{
					AddressLine1Txt = model.CompanyInformation.IRSAddress.Street.ToEfileStreetAddressLine(),
					CityNm = model.CompanyInformation.IRSAddress.City.ReplaceSpecialCharacters(),
					StateAbbreviationCd =
						(StateType) Enum.Parse(typeof(StateType), model.CompanyInformation.IRSAddress.State),
					ZIPCd = model.CompanyInformation.IRSAddress.Zip
				}
			};

			return filer;
		}

		/// <summary>
		/// Returns object so it can feed the IRSPayment2 member through MapFrom.
		/// </summary>
		private static object MapPayment(IRS940eFileModel model)
		{
			// No payment document is produced if either the 940-PR amount or the bank payment
			// amount is zero.
			if (model._940PRAmount == 0 || model.BankInfo.PaymentAmount == 0)
				return null;

			// An unparsable or missing payment date falls back to the current local time instead
			// of failing the mapping.
			if (!DateTime.TryParse(model.BankInfo.PaymentDate, out DateTime paymentDate))
			{
				paymentDate = DateTime.Now;
			}

			// Any account type other than Checking maps to Item2.
			var payment = new IRSPayment2
			{
				documentId = Guid.NewGuid().ToString().Substring(0, 29),
				RoutingTransitNum = model.BankInfo.RoutingNumber,
				BankAccountNum = model.BankInfo.AccountNumber,
				BankAccountTypeCd =
					model.BankInfo.AccountType == AccountType.Checking
						? RalmeVia.Module.PRPay22.eFiles.BankAccountType.Item1
						: RalmeVia.Module.PRPay22.eFiles.BankAccountType.Item2,
				PaymentAmt = model.BankInfo.PaymentAmount,
				RequestedPaymentDt = paymentDate,
				TaxpayerDaytimePhoneNum = model.BankInfo.TaxpayerDayTimePhone
			};

			return payment;
		}

		/// <summary>
		/// Returns one of three kinds of value for the form's Item1 member: the balance due as a
		/// number, null when there is neither a balance nor an overpayment, or an overpayment
		/// group.
		/// </summary>
		private static object MapTypeOverpayment(IRS940eFileModel model)
		{
			if (model.IRS940.Form.BalanceDue > 0)
				return model.IRS940.Form.BalanceDue;

			// Reached only when BalanceDue is not positive. For example, tax 500 with deposits 500
			// gives null, while tax 420 with deposits 500 falls through to build an overpayment
			// group.
			if (model.IRS940.Form.TotalTaxAfterAdjustments >= model.IRS940.Form.TaxDepositedForTheYear)
				return null;

			// Reimburse is chosen only when explicitly selected; any other selection, including
			// none, is sent as apply-to-next-return.
			var typeRequest =
				model.IRS940.Form.ApplyToNextReturnOrReimburse == ApplyToNextReturnOrReimburse.ApplyToNextReturn
					? ItemChoiceType6.ApplyToNextReturnInd
					: model.IRS940.Form.ApplyToNextReturnOrReimburse == ApplyToNextReturnOrReimburse.Reimburse
						? ItemChoiceType6.ReimburseInd
						: ItemChoiceType6.ApplyToNextReturnInd;

			// The overpaid amount is flagged as specified only when the user picked one of the two
			// options, even though the element choice above defaults to apply-to-next-return.
			var applyIn = model.IRS940.Form.ApplyToNextReturnOrReimburse == ApplyToNextReturnOrReimburse.ApplyToNextReturn
			              || model.IRS940.Form.ApplyToNextReturnOrReimburse == ApplyToNextReturnOrReimburse.Reimburse;

			var overpayment = new IRS940TypeOverpaymentGrp
			{
				Item = CheckboxType.X,
				ItemElementName = typeRequest,
				OverpaidAmt = model.IRS940.Form.Overpayment,
				OverpaidAmtSpecified = applyIn
			};

			return overpayment;
		}

		/// <summary>
		/// Fills the form's state choice: a single PR state code, null, or a multi-state indicator.
		/// </summary>
		private static object MapMultiState(IRS940eFileModel model)
		{
			// A Puerto Rico-only employer is reported by the state code alone and never references
			// Schedule A.
			if (model.IRS940.Form.WhereYouRequiredToPay == WhereYouRequiredToPay.PROnly)
			{
				return FUTAStateCdType.PR;
			}

			if (model.IRS940.Form.ScheduleA == null)
				return null;

			// The state codes placed here are temporary. When Schedule A is mapped, which it is
			// whenever this branch runs, the ReturnData AfterMap overwrites them with the Schedule
			// A document id.
			var multiState = new IRS940TypeMultiStateInd
			{
				Value = CheckboxType.X,
				referenceDocumentId = model.IRS940.Form.ScheduleA.Items.Select(x => x.State).ToArray()
			};
			return multiState;
		}

		/// <summary>
		/// Builds one credit-reduction group per Schedule A item, in item order.
		/// </summary>
		private static IRS940ScheduleATypeCreditReductionGrp[] MapCreditReduction(IRS940eFileModel model)
		{
			// A null or empty item list both yield null rather than an empty array.
			if (model.IRS940.Form.ScheduleA?.Items == null)
				return null;

			if (model.IRS940.Form.ScheduleA.Items.Count == 0)
				return null;

			var list = new List<IRS940ScheduleATypeCreditReductionGrp>();

			foreach (var reduction in model.IRS940.Form.ScheduleA.Items)
			{
				// Parsing ignores case here, unlike the StateType parses, but still throws when
				// the string names no FUTAStateCdType member.
				var futaStateCode = (FUTAStateCdType) Enum.Parse(typeof(FUTAStateCdType), reduction.State, true);

				var item = new IRS940ScheduleATypeCreditReductionGrp
				{
					CreditReductionAmt = reduction.Reduction,
					CreditReductionRt = reduction.Rate,
					FUTAStateCd = futaStateCode
				};

				list.Add(item);
			}

			return list.ToArray();
		}

		/// <summary>
		/// Sent only when the preparer opted in. The signature date is the mapping time, and the
		/// firm name uses the same company-or-personal-name fallback as the reporting-agent group.
		/// </summary>
		private static object MapPaidPreparer(IRS940eFileModel model)
		{
			if (!model.Preparer.IncludePreparerInfo)
				return null;

			var info = new ReturnHeaderTypePaidPreparerInformationGrp
			{
				PreparerPersonNm = model.Preparer.Name.ToEfilePersonNameType(),
				SignatureDt = DateTime.Now,

				Item = model.Preparer.PINs.PTIN,
				ItemElementName = ItemChoiceType5.PTIN,

				PreparerFirmName = new BusinessNameType
				{
					BusinessNameLine1Txt = string.IsNullOrWhiteSpace(model.Preparer.CompanyName)
						? model.Preparer.Name.ToEfileBusinessNameType()
						: model.Preparer.CompanyName.ToEfileBusinessNameType()
				},
				Item2 = new USAddressType
				{
					AddressLine1Txt = model.Preparer.Address.Street.ToEfileStreetAddressLine(),
					CityNm = model.Preparer.Address.City.ReplaceSpecialCharacters(),
					StateAbbreviationCd =
						(StateType) Enum.Parse(typeof(StateType), model.Preparer.Address.State),
					ZIPCd = model.Preparer.Address.Zip
				},
				Item3 = model.Preparer.Phone,
				Item3ElementName = Item3ChoiceType.PhoneNum,
				EmailAddressTxt = model.Preparer.Email,
				Item1 = model.Preparer.EIN,
			};

			return info;
		}

		private static object MapDiscussWithThirdParty(IRS940eFileModel model)
		{
			// Without permission to discuss the return with a third party, the designee group is
			// left null.
			if (!model.BankInfo.PermitThirdPartyDiscuss)
				return null;

			// The paired ItemElementName records that Item holds the designee's phone number.
			ReturnHeaderTypeDiscussWithThirdPartyYesGrp info = new ReturnHeaderTypeDiscussWithThirdPartyYesGrp
			{
				DiscussWithThirdPartyYesInd = CheckboxType.X,
				ThirdPartyDesigneeNm = model.BankInfo.ThirdPartyName.ReplaceSpecialCharacters(),
				ThirdPartyDesigneePIN = model.BankInfo.ThirdPartyPIN,
				Item = model.BankInfo.ThirdPartyPhone,
				ItemElementName = ItemChoiceType4.ThirdPartyDesigneePhoneNum
			};
			return info;
		}
		/// <summary>
		/// Online filers sign with the authorized contact's online filer PIN and the company phone.
		/// All other categories sign with the preparer's 94x reporting-agent PIN, so Preparer must
		/// be populated for them.
		/// </summary>
		private static object MapPinGroup(IRS940eFileModel model)
		{
			if (model.efilerCategory == eFilerCategory.OnlineFiler)
			{
				// The signature date is the local time of mapping, not a date taken from the
				// model.
				var pinGroup = new ReturnHeaderTypeOnlineFilerPINGrp
				{
					PersonNm = model.CompanyInformation.IRSAuthorized.ContactName.ToEfilePersonNameType(),
					PersonTitleTxt = model.CompanyInformation.IRSAuthorized.Title.ReplaceSpecialCharacters(),
					Item = model.CompanyInformation.Phone,
					ItemElementName = ItemChoiceType3.DaytimePhoneNum,
					OnlineFilerPIN = model.CompanyInformation.IRSAuthorized.PIN,
					SignatureDt = DateTime.Now,
					JuratDisclosureCd = ReturnHeaderTypeOnlineFilerPINGrpJuratDisclosureCd.ONLINEFILERPIN
				};

				return pinGroup;
			}
			else
			{
				var pinGroup = new ReturnHeaderTypeReportingAgentPINGrp
				{
					JuratDisclosureCd = ReturnHeaderTypeReportingAgentPINGrpJuratDisclosureCd.REPORTINGAGENTPIN,
					PIN = model.Preparer.PINs._94xPIN,
					RAPINEnteredByCd = ReturnHeaderTypeReportingAgentPINGrpRAPINEnteredByCd.REPORTINGAGENT
				};
				return pinGroup;
			}
		}
	}
}
