/*
 * Turns stored 480.6D and 480.7 informative returns into the flat, mostly string-valued objects
 * used to fill their PDF forms. Each method copies the amendment data, the withholding agent's
 * details from the company's annual informative-return settings, and the payee's details from the
 * contractor. It then formats every money amount with the class's MoneyFormat and zero-pads the
 * serial numbers. Map7ToPdf also recomputes the distributions total and writes it back onto the
 * entity it was given before mapping.
 */
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay15.Mappings
{
    using PdfMappings.Entities;
    using Data.Entities.Informatives;
    using Data.Entities.PaymentTypes;

    public static partial class InformativeMapping
    {
        /// <summary>
        /// Builds the 480.6D form model. Contractor must be non-null, but Data may be null, in
        /// which case every income field becomes an empty string instead of a formatted zero.
        /// </summary>
        public static I480_6DPdf Map6DToPdf(Informative4806D i4806D, Data.Entities.Company company, bool printWatermark)
        {
            var result = new I480_6DPdf();

            // The watermark choice comes from the caller and is copied as given.
            result.PrintWatermark = printWatermark;

            result.Amended = i4806D.Amended;
            result.AmendedDate = i4806D.AmendedDate;
            result.AmendedReason = i4806D.AmendmentReason;
            // Amendment fields and the e-file confirmation number are passed through unformatted.
            result.ConfirmationNumber = i4806D.EFileConfirmationNumber;

            // Withholding Agent
            result.WithholdingAgentEin = company.EIN.ToEIN();
            // Name and address come from the company's annual informative-return settings rather
            // than the company record, so those settings must be filled before mapping.
            result.WithholdingAgentName = company.AnnualInformation.InformativeReturns.CompanyName;
            result.WithholdingAgentAddress = company.AnnualInformation.InformativeReturns.Address;

            // Payee
            result.PayeeSSN = i4806D.Contractor.ContractorTypeId == Data.Enums.ContractorType.Individual ? i4806D.Contractor.SSN.ToSSN() : i4806D.Contractor.SSN.ToEIN();
            // For individuals, a middle name is upper-cased and followed by ". ", so "Ana", "m",
            // "Rivera", "Cruz" gives "Ana M. Rivera Cruz". With a blank middle name it gives "Ana
            // Rivera Cruz". Other contractor types print CompanyName.
            result.PayeeName = i4806D.Contractor.ContractorTypeId == Data.Enums.ContractorType.Individual ? $"{i4806D.Contractor.FirstName} {(string.IsNullOrWhiteSpace(i4806D.Contractor.MiddleName) ? string.Empty : i4806D.Contractor.MiddleName.ToUpperInvariant())}{(string.IsNullOrWhiteSpace(i4806D.Contractor.MiddleName) ? string.Empty : ". ")}{i4806D.Contractor.LastName} {i4806D.Contractor.SecondLastName}" : i4806D.Contractor.CompanyName;
            result.PayeeAddress = i4806D.Contractor.PostalAddress;
            // Prefers the account on the return's data, then the contractor's account, and
            // otherwise uses an empty string. A whitespace-only value at either level counts as
            // missing.
            result.PayeeBankAccountNo = string.IsNullOrWhiteSpace(i4806D.Data?.BankAccountNo) ? (string.IsNullOrWhiteSpace(i4806D.Contractor.BankAccountNo) ? string.Empty : i4806D.Contractor.BankAccountNo) : i4806D.Data.BankAccountNo;
            // Income
            result.AccumulatedGain = i4806D.Data?.AccumulatedGain.ToString(MoneyFormat) ?? string.Empty;
            result.DistributionsAmountsSection1023_06j = i4806D.Data?.DistributionsAmountsSection1023_06j.ToString(MoneyFormat) ?? string.Empty;
            result.CompensationInjuriesSection1031_01b = i4806D.Data?.CompensationInjuriesSection1031_01b.ToString(MoneyFormat) ?? string.Empty;
            result.DistributionsNonDeductibleRetirementAccts = i4806D.Data?.DistributionsNonDeductibleRetirementAccts.ToString(MoneyFormat) ?? string.Empty;
            result.CompensationLiquidationCloseBusinessAct80_May30_1976 = i4806D.Data?.CompensationLiquidationCloseBusinessAct80_May30_1976.ToString(MoneyFormat) ?? string.Empty;
            result.CompensationLiquidationCloseBusinessAct80_May30_1976SubjectAlternativeTax = i4806D.Data?.CompensationLiquidationCloseBusinessAct80_May30_1976SubjectAlternativeTax.ToString(MoneyFormat) ?? string.Empty;
            result.RentResidentialProperty = i4806D.Data?.RentResidentialProperty.ToString(MoneyFormat) ?? string.Empty;
            result.InterestObligationsUSA = i4806D.Data?.InterestObligationsUSA.ToString(MoneyFormat) ?? string.Empty;
            result.InterestObligationsPR = i4806D.Data?.InterestObligationsPR.ToString(MoneyFormat) ?? string.Empty;
            result.InterestMortgage = i4806D.Data?.InterestMortgage.ToString(MoneyFormat) ?? string.Empty;
            result.InterestMortgageSubjectAlternativeTax = i4806D.Data?.InterestMortgageSubjectAlternativeTax.ToString(MoneyFormat) ?? string.Empty;
            result.OtherInterest = i4806D.Data?.OtherInterest.ToString(MoneyFormat) ?? string.Empty;
            result.OtherInterestSubjectAlternativeTax = i4806D.Data?.OtherInterestSubjectAlternativeTax.ToString(MoneyFormat) ?? string.Empty;
            result.DividendsLimitedDividends = i4806D.Data?.DividendsLimitedDividends.ToString(MoneyFormat) ?? string.Empty;
            result.DividendsLimitedDividendsAlternativeTax = i4806D.Data?.DividendsLimitedDividendsAlternativeTax.ToString(MoneyFormat) ?? string.Empty;
            result.DividendsCooperative = i4806D.Data?.DividendsCooperative.ToString(MoneyFormat) ?? string.Empty;
            result.DividendsCooperativeAlternativeTax = i4806D.Data?.DividendsCooperativeAlternativeTax.ToString(MoneyFormat) ?? string.Empty;
            result.DividendsInternationalInsurer = i4806D.Data?.DividendsInternationalInsurer.ToString(MoneyFormat) ?? string.Empty;
            result.DividendsPrepayment = i4806D.Data?.DividendsPrepayment.ToString(MoneyFormat) ?? string.Empty;
            result.DebtDischarge = i4806D.Data?.DebtDischarge.ToString(MoneyFormat) ?? string.Empty;
            result.OtherPayments = i4806D.Data?.OtherPayments.ToString(MoneyFormat) ?? string.Empty;
            result.OtherPaymentsAlternativeTax = i4806D.Data?.OtherPaymentsAlternativeTax.ToString(MoneyFormat) ?? string.Empty;
            // Total and TotalAlternativeTax are copied as stored, not summed from the lines above.
            result.Total = i4806D.Data?.Total.ToString(MoneyFormat) ?? string.Empty;
            result.TotalAlternativeTax = i4806D.Data?.TotalAlternativeTax.ToString(MoneyFormat) ?? string.Empty;

            // Control number
            result.ControlNumber = i4806D.SerialNumber.ToString("000000000");
            result.ControlNumberOriginal = i4806D.OriginalSerialNumber.ToString("000000000");

            return result;
        }

        /// <summary>
        /// Builds the 480.7 form model. Data must be non-null because it is dereferenced directly.
        /// Amount and Distributions may be null, but when Distributions is present its
        /// GovernmentPensioners must be too.
        /// </summary>
        public static I480_7Pdf Map7ToPdf(Informative4807 i4807, Data.Entities.Company company, bool printWatermark)
        {
            // This is the entity's own object, so setting Total below changes the caller's data,
            // not a copy.
            var distributions = i4807.Data.Distributions;

            // The unbraced if guards only the Total assignment. The sum adds
            // GovernmentPensioners.Subtotal but not that section's parts, and rounds to two
            // decimals with RoundAway. For example, Contributions 100.10 plus OtherIncome 50.254,
            // with the rest zero, gives 150.35.
            if (distributions != null)
            distributions.Total = (distributions.Contributions
                                    + distributions.VoluntaryContributions 
                                    + distributions.ExemptInterest 
                                    + distributions.InterestFinancialInstitution 
                                    + distributions.OtherIncome 
                                    + distributions.IncomeWithinPR 
                                    + distributions.GovernmentPensioners.Subtotal 
                                    + distributions.Prepaid5PctSection1081_06 
                                    + distributions.Prepaid10PctSection1081_06 
                                    + distributions.Prepaid8PctSection1023_23
                                 ).RoundAway(2);

            // The result is created only after the total is recomputed, so the Total assignment
            // near the end reads the new value.
            var result = new I480_7Pdf();

            result.PrintWatermark = printWatermark;

            // Amendment fields and the confirmation number are copied unchanged, as in the 480.6D
            // mapping.
            result.Amended = i4807.Amended;
            result.AmendedDate = i4807.AmendedDate;
            result.AmendedReason = i4807.AmendmentReason;
            result.ConfirmationNumber = i4807.EFileConfirmationNumber;

            // Withholding Agent
            result.WithholdingAgentEin = company.EIN.ToEIN();
            result.WithholdingAgentName = company.AnnualInformation.InformativeReturns.CompanyName;
            result.WithholdingAgentAddress = company.AnnualInformation.InformativeReturns.Address;

            // Payee
            result.PayeeSSN = i4807.Contractor.ContractorTypeId == Data.Enums.ContractorType.Individual ? i4807.Contractor.SSN.ToSSN() : i4807.Contractor.SSN.ToEIN();
            // Same name rule as the 480.6D mapping: an upper-cased middle name followed by ". "
            // for individuals, and CompanyName otherwise.
            result.PayeeName = i4807.Contractor.ContractorTypeId == Data.Enums.ContractorType.Individual ? $"{i4807.Contractor.FirstName} {(string.IsNullOrWhiteSpace(i4807.Contractor.MiddleName) ? string.Empty : i4807.Contractor.MiddleName.ToUpperInvariant())}{(string.IsNullOrWhiteSpace(i4807.Contractor.MiddleName) ? string.Empty : ". ")}{i4807.Contractor.LastName} {i4807.Contractor.SecondLastName}" : i4807.Contractor.CompanyName;
            result.PayeeAddress = i4807.Contractor.PostalAddress;
            // Unlike the 480.6D mapping, the bank account comes only from the contractor, with no
            // fallback or blank-to-empty handling.
            result.PayeeBankAccountNo = i4807.Contractor.BankAccountNo;
            // IRANumber is read straight from Data, which is why Data cannot be null here.
            result.IRANumber = i4807.Data.IRANumber;

            // Amount
            result.TotalBalanceBeginningYear = i4807.Data.Amount?.TotalBalanceBeginningYear.ToString(MoneyFormat) ?? string.Empty;
            result.ContributionsTaxableYear = i4807.Data.Amount?.ContributionsTaxableYear.ToString(MoneyFormat) ?? string.Empty;
            result.RolloverContributions = i4807.Data.Amount?.RolloverContributions.ToString(MoneyFormat) ?? string.Empty;
            result.RolloverWithdrawals = i4807.Data.Amount?.RolloverWithdrawals.ToString(MoneyFormat) ?? string.Empty;
            result.RefundExcessContributions = i4807.Data.Amount?.RefundExcessContributions.ToString(MoneyFormat) ?? string.Empty;
            result.PenaltyWithheld = i4807.Data.Amount?.PenaltyWithheld.ToString(MoneyFormat) ?? string.Empty;
            result.TaxWithheldFromInterest = i4807.Data.Amount?.TaxWithheldFromInterest.ToString(MoneyFormat) ?? string.Empty;
            result.TaxWithheldIncomeFromSourcesWithinPuertoRico = i4807.Data.Amount?.TaxWithheldIncomeFromSourcesWithinPuertoRico.ToString(MoneyFormat) ?? string.Empty;
            result.TaxWithheldIncomeFromGovernmentPensioners = i4807.Data.Amount?.TaxWithheldIncomeFromGovernmentPensioners.ToString(MoneyFormat) ?? string.Empty;
            result.TaxWithheldSourceNonResidents = i4807.Data.Amount?.TaxWithheldSourceNonResidents.ToString(MoneyFormat) ?? string.Empty;

            // Distributions
            result.GovernmentPensionersContributions = i4807.Data.Distributions?.GovernmentPensioners.Contributions.ToString(MoneyFormat) ?? string.Empty;
            result.GovernmentPensionersElegibleInterest = i4807.Data.Distributions?.GovernmentPensioners.ElegibleInterest.ToString(MoneyFormat) ?? string.Empty;
            result.GovernmentPensionersOtherIncome = i4807.Data.Distributions?.GovernmentPensioners.OtherIncome.ToString(MoneyFormat) ?? string.Empty;
            result.GovernmentPensionersSubtotal = i4807.Data.Distributions?.GovernmentPensioners.Subtotal.ToString(MoneyFormat) ?? string.Empty;

            // These are the same fields summed into Total above, each formatted separately with
            // MoneyFormat.
            result.Contributions = i4807.Data.Distributions?.Contributions.ToString(MoneyFormat) ?? string.Empty;
            result.VoluntaryContributions = i4807.Data.Distributions?.VoluntaryContributions.ToString(MoneyFormat) ?? string.Empty;
            result.ExemptInterest = i4807.Data.Distributions?.ExemptInterest.ToString(MoneyFormat) ?? string.Empty;
            result.InterestFinancialInstitution = i4807.Data.Distributions?.InterestFinancialInstitution.ToString(MoneyFormat) ?? string.Empty;
            result.IncomeWithinPR = i4807.Data.Distributions?.IncomeWithinPR.ToString(MoneyFormat) ?? string.Empty;
            result.OtherIncome = i4807.Data.Distributions?.OtherIncome.ToString(MoneyFormat) ?? string.Empty;
            result.Prepaid10PctSection1081_06 = i4807.Data.Distributions?.Prepaid10PctSection1081_06.ToString(MoneyFormat) ?? string.Empty;
            result.Prepaid5PctSection1081_06 = i4807.Data.Distributions?.Prepaid5PctSection1081_06.ToString(MoneyFormat) ?? string.Empty;
            result.Prepaid8PctSection1023_23 = i4807.Data.Distributions?.Prepaid8PctSection1023_23.ToString(MoneyFormat) ?? string.Empty;
            // Prints the total recomputed at the top of this method using the default ToString
            // rather than MoneyFormat. It is empty when there are no distributions.
            result.Total = i4807.Data.Distributions != null ? distributions.Total.ToString() : string.Empty;

            // Control number
            result.ControlNumber = i4807.SerialNumber.ToString("000000000");
            result.ControlNumberOriginal = i4807.OriginalSerialNumber.ToString("000000000");

            return result;
        }
    }
}
