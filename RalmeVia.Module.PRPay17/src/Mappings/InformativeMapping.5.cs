/*
 * Builds the PDF view models for two informative returns, 480.7 (Map7ToPdf) and 480.7A
 * (Map7AToPdf), from a stored return plus the filing company. Both methods copy the header flags
 * and take the withholding agent's EIN, name and address from the company. They format the payee's
 * or borrower's identity and turn each amount into a string with MoneyFormat. Map7ToPdf first
 * recomputes the distributions total and stores it back on the entity before copying, so calling
 * it changes its input.
 */
using System;
using RalmeVia.Module.PRPay17.Data.Entities.Informatives;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Utils.Extensions;
using RalmeVia.Module.PRPay17.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay17.PdfMappings.Entities;

namespace RalmeVia.Module.PRPay17.Mappings
{
	public static partial class InformativeMapping
	{
		public static I480_7Pdf Map7ToPdf(Informative4807 i4807, Company company, Boolean printWatermark)
		{
			// The local refers to the entity's own Distributions object, so the Total assigned
			// below is written into i4807.Data and stays there after the method returns.
			I480_7Distributions distributions = i4807.Data.Distributions;

			// The total adds the eleven distribution parts, using the stored Subtotal of the
			// government pensioners and economic emergency groups rather than their individual
			// lines. The sum then goes through RoundAway(2). For example, Contributions 1000,
			// ExemptInterest 50.25, a pensioners Subtotal of 200 and all other parts zero give a
			// Total of 1250.25.
			distributions.Total = (distributions.Contributions +
			                       distributions.VoluntaryContributions +
			                       distributions.ExemptInterest +
			                       distributions.InterestFinancialInstitution +
			                       distributions.OtherIncome +
			                       distributions.IncomeWithinPR +
			                       distributions.GovernmentPensioners.Subtotal +
			                       distributions.EconomicEmergency.Subtotal +
			                       distributions.Prepaid5PctSection1081_06 +
			                       distributions.Prepaid10PctSection1081_06 +
			                       distributions.Prepaid8PctSection1023_23).RoundAway(2);


			var report = new I480_7Pdf();

			report.PrintWatermark = printWatermark;
			report.Amended = i4807.Amended;
			report.AmendedDate = i4807.AmendedDate;
			report.AmendedReason = i4807.AmendmentReason;
			// Deleted is set only when the document type is Deleted; every other type prints as
			// not deleted.
			report.Deleted = i4807.DocumentType == DocumentType.Deleted;
			report.ConfirmationNumber = i4807.EFileConfirmationNumber;
			report.WithholdingAgentEin = StringExtensions.ToEIN(company.EIN);
			report.WithholdingAgentName = company.AnnualInformation.InformativeReturns.CompanyName;
			report.WithholdingAgentAddress = company.AnnualInformation.InformativeReturns.Address;
			// The Contractor.SSN field holds the payee's tax id either way: individuals get SSN
			// formatting, and every other contractor type gets EIN formatting.
			report.PayeeSSN = i4807.Contractor.ContractorTypeId == Data.Enums.ContractorType.Individual ?
				StringExtensions.ToSSN(i4807.Contractor.SSN) :
				i4807.Contractor.SSN.ToEIN();
			// For individuals the whole middle name is uppercased and followed by a period and a
			// space. First "Ana", middle "maria", last "Rivera", second last "Soto" gives "Ana
			// MARIA. Rivera Soto". With a blank middle name it gives "Ana Rivera Soto". Other
			// contractor types print CompanyName instead.
			report.PayeeName = i4807.Contractor.ContractorTypeId == Data.Enums.ContractorType.Individual ?
				String.Format("{0} {1}{2}{3} {4}",
				              i4807.Contractor.FirstName,
				              String.IsNullOrWhiteSpace(i4807.Contractor.MiddleName)
					              ? String.Empty
					              : i4807.Contractor.MiddleName.ToUpperInvariant(),
				              String.IsNullOrWhiteSpace(i4807.Contractor.MiddleName) ? String.Empty : ". ",
				              i4807.Contractor.LastName,
				              i4807.Contractor.SecondLastName) :
				i4807.Contractor.CompanyName;
			report.PayeeAddress = i4807.Contractor.PostalAddress;
			report.PayeeBankAccountNo = i4807.Contractor.BankAccountNo;
			report.IRANumber = i4807.Data.IRANumber;

			// When Data.Amount is null, the null-conditional chain yields null and each amount
			// field below becomes an empty string rather than a formatted zero.
			report.TotalBalanceBeginningYear = i4807.Data.Amount?.TotalBalanceBeginningYear.ToString(MoneyFormat) ?? string.Empty;
			report.ContributionsTaxableYear = i4807.Data.Amount?.ContributionsTaxableYear.ToString(MoneyFormat) ?? string.Empty;
			report.RolloverContributions = i4807.Data.Amount?.RolloverContributions.ToString(MoneyFormat) ?? string.Empty;
			report.RolloverWithdrawals = i4807.Data.Amount?.RolloverWithdrawals.ToString(MoneyFormat) ?? string.Empty;
			report.RefundExcessContributions = i4807.Data.Amount?.RefundExcessContributions.ToString(MoneyFormat) ?? string.Empty;
			report.PenaltyWithheld = i4807.Data.Amount?.PenaltyWithheld.ToString(MoneyFormat) ?? string.Empty;
			report.TaxWithheldFromInterest = i4807.Data.Amount?.TaxWithheldFromInterest.ToString(MoneyFormat) ?? string.Empty;
			report.TaxWithheldIncomeFromSourcesWithinPuertoRico =
				i4807.Data.Amount?.TaxWithheldIncomeFromSourcesWithinPuertoRico.ToString(MoneyFormat) ?? string.Empty;
			report.TaxWithheldIncomeFromGovernmentPensioners =
				i4807.Data.Amount?.TaxWithheldIncomeFromGovernmentPensioners.ToString(MoneyFormat) ?? string.Empty;
			report.TaxWithheldSourceNonResidents = i4807.Data.Amount?.TaxWithheldSourceNonResidents.ToString(MoneyFormat) ?? string.Empty;
			report.TaxWithheldEconomicEmergency =
				i4807.Data.Amount?.TaxWithheldEconomicEmergency.ToString(MoneyFormat) ?? string.Empty;

			// These distribution fields follow the same rule: a null Distributions leaves them
			// empty. The pensioner and economic-emergency groups are reached without a null check,
			// so they must be present whenever Distributions is.
			report.GovernmentPensionersContributions = i4807.Data.Distributions?.GovernmentPensioners.Contributions.ToString(MoneyFormat) ?? string.Empty;
			report.GovernmentPensionersElegibleInterest = i4807.Data.Distributions?.GovernmentPensioners.ElegibleInterest.ToString(MoneyFormat) ?? string.Empty;
			report.GovernmentPensionersOtherIncome = i4807.Data.Distributions?.GovernmentPensioners.OtherIncome.ToString(MoneyFormat) ?? string.Empty;
			report.GovernmentPensionersSubtotal = i4807.Data.Distributions?.GovernmentPensioners.Subtotal.ToString(MoneyFormat) ?? string.Empty;
			report.Contributions = i4807.Data.Distributions?.Contributions.ToString(MoneyFormat) ?? string.Empty;
			report.VoluntaryContributions = i4807.Data.Distributions?.VoluntaryContributions.ToString(MoneyFormat) ?? string.Empty;
			report.ExemptInterest = i4807.Data.Distributions?.ExemptInterest.ToString(MoneyFormat) ?? string.Empty;
			report.InterestFinancialInstitution = i4807.Data.Distributions?.InterestFinancialInstitution.ToString(MoneyFormat) ?? string.Empty;
			report.IncomeWithinPR = i4807.Data.Distributions?.IncomeWithinPR.ToString(MoneyFormat) ?? string.Empty;
			report.OtherIncome = i4807.Data.Distributions?.OtherIncome.ToString(MoneyFormat) ?? string.Empty;
			report.Prepaid10PctSection1081_06 = i4807.Data.Distributions?.Prepaid10PctSection1081_06.ToString(MoneyFormat) ?? string.Empty;
			report.Prepaid5PctSection1081_06 = i4807.Data.Distributions?.Prepaid5PctSection1081_06.ToString(MoneyFormat) ?? string.Empty;
			report.Prepaid8PctSection1023_23 = i4807.Data.Distributions?.Prepaid8PctSection1023_23.ToString(MoneyFormat) ?? string.Empty;
			
			report.EconomicEmergencyTaxableAmount = i4807.Data.Distributions?.EconomicEmergency.TaxableAmount.ToString(MoneyFormat) ?? string.Empty;
			report.EconomicEmergencyExemptAmount = i4807.Data.Distributions?.EconomicEmergency.ExemptAmount.ToString(MoneyFormat) ?? string.Empty;
			report.EconomicEmergencyExemptInterest = i4807.Data.Distributions?.EconomicEmergency.ExemptInterest.ToString(MoneyFormat) ?? string.Empty;
			report.EconomicEmergencySubtotal = i4807.Data.Distributions?.EconomicEmergency.Subtotal.ToString(MoneyFormat) ?? string.Empty;

			// This prints the total computed at the top of the method, not a value read from
			// storage. It stays empty when Distributions is null, matching the other distribution
			// fields.
			report.Total = i4807.Data.Distributions != null ? distributions.Total.ToString(MoneyFormat) : string.Empty;
			// Serial numbers are zero-padded to nine digits, so 1234 prints as "000001234". The
			// original serial number gets the same padding for amended returns.
			report.ControlNumber = i4807.SerialNumber.ToString("000000000");
			report.ControlNumberOriginal = i4807.OriginalSerialNumber.ToString("000000000");
			report.PayeeEmail = i4807.Contractor.Email;

			return report;
		}

		/// <summary>
		/// Maps a 480.7A return with the same header, company and borrower formatting as Map7ToPdf,
		/// but it neither computes totals nor changes its input. Data.Amount is dereferenced
		/// directly here, so it must be non-null.
		/// </summary>
		public static I480_7APdf Map7AToPdf(Informative4807A data, Company company, Boolean printWatermark)
		{
			var report = new I480_7APdf();

			report.PrintWatermark = printWatermark;
			report.Amended = data.Amended;
			report.AmendedDate = data.AmendedDate;
			report.AmendedReason = data.AmendmentReason;
			report.Deleted = data.DocumentType == DocumentType.Deleted;
			report.ConfirmationNumber = data.EFileConfirmationNumber;
			report.EmployerEin = StringExtensions.ToEIN(company.EIN);
			report.Name = company.AnnualInformation.InformativeReturns.CompanyName;
			report.Address = company.AnnualInformation.InformativeReturns.Address;
			// The borrower's id gets SSN formatting for individuals and EIN formatting for any
			// other contractor type, as in Map7ToPdf.
			report.BorrowerSSN = data.Contractor.ContractorTypeId == Data.Enums.ContractorType.Individual
				                     ? StringExtensions.ToSSN(data.Contractor.SSN)
				                     : data.Contractor.SSN.ToEIN();
			// This builds the same name format as the payee name in Map7ToPdf: the middle name is
			// uppercased and followed by ". ".
			report.BorrowerName = data.Contractor.ContractorTypeId == Data.Enums.ContractorType.Individual
				? String.Format("{0} {1}{2}{3} {4}",
				                data.Contractor.FirstName,
				                String.IsNullOrWhiteSpace(data.Contractor.MiddleName)
					                ? String.Empty
					                : data.Contractor.MiddleName.ToUpperInvariant(),
				                String.IsNullOrWhiteSpace(data.Contractor.MiddleName) ? String.Empty : ". ",
				                data.Contractor.LastName,
				                data.Contractor.SecondLastName)
				: data.Contractor.CompanyName;
			report.BorrowerAddress = data.Contractor.PostalAddress;
			// A null JointBorrowerSSN stays null on the report instead of becoming an empty
			// string.
			report.JointBorrowerSSN = data.Data.JointBorrowerSSN?.ToSSN();
			// The joint borrower's name uses a different format from the main borrower's. The
			// middle name is kept as entered, with no uppercasing or period, and is simply dropped
			// when blank. First "Luis", middle "A", last "Ortiz", second last "Cruz" gives "Luis A
			// Ortiz Cruz".
			report.JointBorrowerName = String.IsNullOrWhiteSpace(data.Data.JointBorrowerMiddleName)
				                           ? String.Format("{0} {1} {2}",
				                                           data.Data.JointBorrowerFirstName,
				                                           data.Data.JointBorrowerLastName,
				                                           data.Data.JointBorrowerSecondLastName)
				                           : String.Format("{0} {1} {2} {3}",
				                                           data.Data.JointBorrowerFirstName,
				                                           data.Data.JointBorrowerMiddleName,
				                                           data.Data.JointBorrowerLastName,
				                                           data.Data.JointBorrowerSecondLastName);
			report.InterestPaid = data.Data.Amount.InterestPaidByBorrower.ToString(MoneyFormat);
			report.LoanOriginationFees = data.Data.Amount.LoanOriginationFeesPaid.ToString(MoneyFormat);
			// One enum value drives two checkboxes: Paid ticks the first and Financed the second.
			// Any other value leaves both unticked.
			report.LoanFeesPaid = data.Data.Amount.LoanOriginationFeesPaidOrFinanced == Data.Enums.LoanPaidDirectlyByBorrower.Paid;
			report.LoanFeesFinanced = data.Data.Amount.LoanOriginationFeesPaidOrFinanced == Data.Enums.LoanPaidDirectlyByBorrower.Financed;
			report.LoanDiscounts = data.Data.Amount.LoanDiscountFeesPaid.ToString(MoneyFormat);
			// The discount checkboxes are set from LoanDiscountFeesPaidOrFinanced by the same
			// Paid/Financed rule as the origination-fee checkboxes.
			report.LoanDiscountsPaid = data.Data.Amount.LoanDiscountFeesPaidOrFinanced == Data.Enums.LoanPaidDirectlyByBorrower.Paid;
			report.LoanDiscountsFinanced = data.Data.Amount.LoanDiscountFeesPaidOrFinanced == Data.Enums.LoanPaidDirectlyByBorrower.Financed;
			report.RefundOfInterest = data.Data.Amount.RefundInterest.ToString(MoneyFormat);
			report.PropertyTaxes = data.Data.Amount.PropertyTaxes.ToString(MoneyFormat);
			report.PrincipalBalance = data.Data.Amount.PrincipalBalance.ToString(MoneyFormat);
			report.LoanAccontNumber = data.Data.LoanAccountNumber;
			report.LoanTerm = data.Data.LoanTerm;
			// These control numbers use the same nine-digit zero padding as in Map7ToPdf.
			report.ControlNumber = data.SerialNumber.ToString("000000000");
			report.ControlNumberOriginal = data.OriginalSerialNumber.ToString("000000000");
			report.BorrowerEmail = data.Contractor.Email;

			return report;
		}
	}
}
