/*
 * Converts stored informative-return records into flat, display-ready objects: one
 * Informative4806C record plus its company becomes a PDF model, and lists of return records become
 * report rows. The methods share no state. Each builds a new object for every input and renders
 * identifiers, names and amounts as strings. Contractor identity and names are formatted by
 * similar inline rules repeated in each method, so a change to how they render must be made in
 * every place. Which of the three report overloads runs is decided at compile time by the list's
 * element type.
 */
using System.Collections.Generic;
using RalmeVia.Module.PRPay15.Data.Enums;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay15.Mappings
{
	using Data.Entities;
	using Data.Entities.Informatives;
	using PdfMappings.Entities;

	public static partial class InformativeMapping
	{
		/// <summary>
		/// Contractor, company.AnnualInformation and its InformativeReturns are dereferenced
		/// directly, so they must be non-null; Data and its AmountPaid and AmountWithheld blocks
		/// may be null. The withholding agent's name and address come from the company's annual
		/// informative-return settings, while its EIN is reformatted through ToEIN.
		/// </summary>
		public static I480_6CPdf Map6CToPdf(Informative4806C i4806C, Company company, bool printWatermark)
		{
			// When the stored SSN equals the nine-zero string, PayeeSSN shows AlternateId
			// unchanged; otherwise individuals get ToSSN and other contractor types get ToEIN. An
			// individual's PayeeName joins the first name, the upper-cased middle name followed by
			// ". ", then the last and second last names; for example Ana, luz, Rivera, Cruz gives
			// "Ana LUZ. Rivera Cruz", and a blank middle name drops both middle parts. Each amount
			// uses ?., so a missing Data or amount block yields an empty string rather than zero.
			// Control numbers are zero-padded to nine digits, so 42 becomes "000000042", and
			// longer values are not cut.
			return new I480_6CPdf
			{
				PrintWatermark = printWatermark,
				Amended = i4806C.Amended,
				AmendedDate = i4806C.AmendedDate,
				AmendedReason = i4806C.AmendmentReason,
				ConfirmationNumber = i4806C.EFileConfirmationNumber,
                WithholdingAgentEin = company.EIN.ToEIN(),
				WithholdingAgentName = company.AnnualInformation.InformativeReturns.CompanyName,
				WithholdingAgentAddress = company.AnnualInformation.InformativeReturns.Address,
                PayeeSSN = i4806C.Contractor.SSN == "000000000" ? i4806C.Contractor.AlternateId : 
							i4806C.Contractor.ContractorTypeId == ContractorType.Individual
								? i4806C.Contractor.SSN.ToSSN()
								: i4806C.Contractor.SSN.ToEIN(),
				PayeeName =
					i4806C.Contractor.ContractorTypeId == ContractorType.Individual
						? $"{i4806C.Contractor.FirstName} {(string.IsNullOrWhiteSpace(i4806C.Contractor.MiddleName) ? string.Empty : i4806C.Contractor.MiddleName.ToUpperInvariant())}{(string.IsNullOrWhiteSpace(i4806C.Contractor.MiddleName) ? string.Empty : ". ")}{i4806C.Contractor.LastName} {i4806C.Contractor.SecondLastName}"
						: i4806C.Contractor.CompanyName,
				PayeeAddress = i4806C.Contractor.PostalAddress,
				PayeeBankAccountNo = i4806C.Contractor.BankAccountNo,

				SalariesWagesCompensations = i4806C.Data?.AmountPaid?.SalariesWagesCompensations.ToString(MoneyFormat) ?? string.Empty,
				WithheldSalariesWagesCompensations = i4806C.Data?.AmountWithheld?.SalariesWagesCompensations.ToString(MoneyFormat) ?? string.Empty,

				CompensationPaidByIntlAsscFedSportTeam = i4806C.Data?.AmountPaid?.CompensationPaidByIntlAsscFedSportTeam.ToString(MoneyFormat) ?? string.Empty,
				WithheldCompensationPaidByIntlAsscFedSportTeam = i4806C.Data?.AmountWithheld?.CompensationPaidByIntlAsscFedSportTeam.ToString(MoneyFormat) ?? string.Empty,

				SaleOfProperty = i4806C.Data?.AmountPaid?.SaleOfProperty.ToString(MoneyFormat) ?? string.Empty,
				WithheldSaleOfProperty = i4806C.Data?.AmountWithheld?.SaleOfProperty.ToString(MoneyFormat) ?? string.Empty,

				Dividends = i4806C.Data?.AmountPaid?.Dividends.ToString(MoneyFormat) ?? string.Empty,
				WithheldDividends = i4806C.Data?.AmountWithheld?.Dividends.ToString(MoneyFormat) ?? string.Empty,

				Dividends10 = i4806C.Data?.AmountPaid?.Dividends10.ToString(MoneyFormat) ?? string.Empty,
				WithheldDividends10 = i4806C.Data?.AmountWithheld?.Dividends10.ToString(MoneyFormat) ?? string.Empty,

				Dividends15 = i4806C.Data?.AmountPaid?.Dividends15.ToString(MoneyFormat) ?? string.Empty,
				WithheldDividends15 = i4806C.Data?.AmountWithheld?.Dividends15.ToString(MoneyFormat) ?? string.Empty,

				Royalties = i4806C.Data?.AmountPaid?.Royalties.ToString(MoneyFormat) ?? string.Empty,
				WithheldRoyalties = i4806C.Data?.AmountWithheld?.Royalties.ToString(MoneyFormat) ?? string.Empty,

				RoyaltiesGreater10Pct = i4806C.Data?.AmountPaid?.RoyaltiesGreater10Pct.ToString(MoneyFormat) ?? string.Empty,
				WithheldRoyaltiesGreater10Pct = i4806C.Data?.AmountWithheld?.RoyaltiesGreater10Pct.ToString(MoneyFormat) ?? string.Empty,

				Interest = i4806C.Data?.AmountPaid?.Interest.ToString(MoneyFormat) ?? string.Empty,
				WithheldInterest = i4806C.Data?.AmountWithheld?.Interest.ToString(MoneyFormat) ?? string.Empty,

				Rents = i4806C.Data?.AmountPaid?.Rents.ToString(MoneyFormat) ?? string.Empty,
				WithheldRents = i4806C.Data?.AmountWithheld?.Rents.ToString(MoneyFormat) ?? string.Empty,

				PublicShows = i4806C.Data?.AmountPaid?.PublicShows.ToString(MoneyFormat) ?? string.Empty,
				WithheldPublicShows = i4806C.Data?.AmountWithheld?.PublicShows.ToString(MoneyFormat) ?? string.Empty,

				PartnershipsDistributions = i4806C.Data?.AmountPaid?.PartnershipsDistributions.ToString(MoneyFormat) ?? string.Empty,
				WithheldPartnershipsDistributions = i4806C.Data?.AmountWithheld?.PartnershipsDistributions.ToString(MoneyFormat) ?? string.Empty,

				Others = i4806C.Data?.AmountPaid?.Others.ToString(MoneyFormat) ?? string.Empty,
				WithheldOthers = i4806C.Data?.AmountWithheld?.Others.ToString(MoneyFormat) ?? string.Empty,

				Total = i4806C.Data?.AmountPaid?.Total.ToString(MoneyFormat) ?? string.Empty,
				WithheldTotal = i4806C.Data?.AmountWithheld?.Total.ToString(MoneyFormat) ?? string.Empty,

				ControlNumber = i4806C.SerialNumber.ToString("000000000"),
				ControlNumberOriginal = i4806C.OriginalSerialNumber.ToString("000000000"),
			};
		}

		/// <summary>
		/// List&lt;T&gt; is invariant, so overload resolution picks this version only for a
		/// List&lt;InformativeReturnBase&gt;. Rows built here therefore never carry the
		/// creation-option flags, even when the items are 4806A or 4806B records.
		/// </summary>
		public static List<Models.InformativesReportModel> MapToReportList(List<InformativeReturnBase> datas, Company compan)
		{
			var returnList = new List<Models.InformativesReportModel>();
			// A null list, or an element with a null Contractor, throws here.
			foreach (var element in datas)
			{
				// Only this overload replaces a nine-zero SSN with AlternateId. SerialNumber is
				// left-padded with zeros to nine characters, so 42 becomes "000000042".
				// DocumentType is the enum value's name as text.
				returnList.Add(new Models.InformativesReportModel
				{
					ContractorSocialSecurity = element.Contractor.SSN == "000000000" ? element.Contractor.AlternateId :
							element.Contractor.ContractorTypeId == ContractorType.Individual
								? element.Contractor.SSN.ToSSN()
								: element.Contractor.SSN.ToEIN(),
					ContractorName =
						element.Contractor.ContractorTypeId == ContractorType.Individual
							? $"{element.Contractor.FirstName} {(string.IsNullOrWhiteSpace(element.Contractor.MiddleName) ? string.Empty : element.Contractor.MiddleName.ToUpperInvariant())}{(string.IsNullOrWhiteSpace(element.Contractor.MiddleName) ? string.Empty : ". ")}{element.Contractor.LastName} {element.Contractor.SecondLastName}"
							: element.Contractor.CompanyName,
					SerialNumber = element.SerialNumber.ToString().PadLeft(9, '0'),
					EFileConfirmationNumber = element.EFileConfirmationNumber,
					DocumentType = element.DocumentType.ToString()
				});
			}
			// The result has one row per element, in input order; an empty input gives an empty
			// list.
			return returnList;
		}
		/// <summary>
		/// This overload runs for a List&lt;Informative4806A&gt; and copies both creation-option
		/// flags onto each row.
		/// </summary>
		public static List<Models.InformativesReportModel> MapToReportList(List<Informative4806A> datas, Company compan)
		{
			var returnList = new List<Models.InformativesReportModel>();
			foreach (var element in datas)
			{
				// The SSN is always formatted by contractor type here, with no AlternateId
				// substitution, so a nine-zero SSN still goes through ToSSN or ToEIN.
				returnList.Add(new Models.InformativesReportModel
				{
					ContractorSocialSecurity = element.Contractor.ContractorTypeId == ContractorType.Individual
							? element.Contractor.SSN.ToSSN()
							: element.Contractor.SSN.ToEIN(),
					ContractorName =
						element.Contractor.ContractorTypeId == ContractorType.Individual
							? $"{element.Contractor.FirstName} {(string.IsNullOrWhiteSpace(element.Contractor.MiddleName) ? string.Empty : element.Contractor.MiddleName.ToUpperInvariant())}{(string.IsNullOrWhiteSpace(element.Contractor.MiddleName) ? string.Empty : ". ")}{element.Contractor.LastName} {element.Contractor.SecondLastName}"
							: element.Contractor.CompanyName,
					SerialNumber = element.SerialNumber.ToString().PadLeft(9, '0'),
					EFileConfirmationNumber = element.EFileConfirmationNumber,
					DocumentType = element.DocumentType.ToString(),
					CreatedWithAllowLessThan500Option = element.CreatedWithAllowLessThan500Option,
					CreatedWithAllowMoreThan1500Option = element.CreatedWithAllowMoreThan1500Option
				});
			}
			return returnList;
		}
		/// <summary>
		/// This is the same projection as the 4806A overload, applied to Informative4806B records
		/// and including both creation-option flags.
		/// </summary>
		public static List<Models.InformativesReportModel> MapToReportList(List<Informative4806B> datas, Company compan)
		{
			var returnList = new List<Models.InformativesReportModel>();
			foreach (var element in datas)
			{
				returnList.Add(new Models.InformativesReportModel
				{
					ContractorSocialSecurity = element.Contractor.ContractorTypeId == ContractorType.Individual
							? element.Contractor.SSN.ToSSN()
							: element.Contractor.SSN.ToEIN(),
					ContractorName =
						element.Contractor.ContractorTypeId == ContractorType.Individual
							? $"{element.Contractor.FirstName} {(string.IsNullOrWhiteSpace(element.Contractor.MiddleName) ? string.Empty : element.Contractor.MiddleName.ToUpperInvariant())}{(string.IsNullOrWhiteSpace(element.Contractor.MiddleName) ? string.Empty : ". ")}{element.Contractor.LastName} {element.Contractor.SecondLastName}"
							: element.Contractor.CompanyName,
					SerialNumber = element.SerialNumber.ToString().PadLeft(9, '0'),
					EFileConfirmationNumber = element.EFileConfirmationNumber,
					DocumentType = element.DocumentType.ToString(),
					CreatedWithAllowLessThan500Option = element.CreatedWithAllowLessThan500Option,
					CreatedWithAllowMoreThan1500Option = element.CreatedWithAllowMoreThan1500Option
				});
			}
			// The returned list is newly built and the input list is left unchanged.
			return returnList;
		}
	}
}
