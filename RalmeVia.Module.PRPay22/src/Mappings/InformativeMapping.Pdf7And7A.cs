/*
 * Turns two kinds of informative-return records, along with the issuing company, into flat PDF
 * models made of preformatted strings and flags. The two methods are independent and share only
 * the MoneyFormat pattern and the same way of building fields. That shared part covers the payer
 * block, the payee tax ID and name, the amendment and deleted flags, and nine-digit control
 * numbers. Map7ToPdf first recomputes the distribution total and then builds its model from it,
 * while Map7AToPdf copies and formats its values in a single pass.
 */
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers;
using RalmeVia.Module.PRPay22.PdfMappings.Entities;
using RalmeVia.Utils.Extensions;
using System;

namespace RalmeVia.Module.PRPay22.Mappings
{
    public static partial class InformativeMapping
    {
        /// <summary>
        /// Builds the PDF model for an Informative4807, recomputing Distributions.Total before any
        /// field is read so that the printed Total matches the printed parts. The Amount and
        /// Distributions sections may be null and then print as blank strings, but Data, Contractor
        /// and company.AnnualInformation.InformativeReturns are dereferenced directly and must be
        /// present.
        /// </summary>
        public static I480_7Pdf Map7ToPdf(Informative4807 i4807, Company company, bool printWatermark)
        {
            // A null Distributions skips the recomputed total; the later "?." checks and the null
            // test on Total then print those fields blank.
            var distributions = i4807.Data.Distributions;

            // Sums the nine flat amounts plus the GovernmentPensioners and EconomicEmergency
            // subtotals, which are taken as stored and not rebuilt from their own parts. The sum
            // is then rounded to two decimals with RoundAway. For example, 1000.00 in
            // Contributions, 250.50 in OtherIncome and a pensioners subtotal of 300.00, with
            // everything else zero, gives a Total of 1550.50.
            if (distributions != null)
            distributions.Total =
                    (distributions.Contributions +
                    distributions.VoluntaryContributions +
                    distributions.ExemptInterest +
                    distributions.InterestFinancialInstitution +
                    distributions.OtherIncome +
                    distributions.IncomeWithinPR +
                    distributions.GovernmentPensioners.Subtotal +
                    distributions.EconomicEmergency.Subtotal +
                    distributions.Prepaid5PctSection1081_06 +
                    distributions.Prepaid10PctSection1081_06 +
                    distributions.Prepaid8PctSection1023_23)
                    .RoundAway(2);

            // The "?." guards only the top-level Amount or Distributions object, so a non-null
            // Distributions with a null GovernmentPensioners or EconomicEmergency would throw
            // here. For an individual payee the name prints as first, upper-cased middle plus ".
            // ", last and second last; Ana / rosa / Diaz / Ruiz becomes "Ana ROSA. Diaz Ruiz".
            // With a blank middle name it becomes "Ana Diaz Ruiz". Non-individuals get
            // CompanyName, and their SSN field is formatted as an EIN. Control numbers are
            // zero-padded to nine digits, so 1234 prints as "000001234".
            var pdf = new I480_7Pdf
            {
                PrintWatermark = printWatermark,
                Amended = i4807.Amended,
                AmendedDate = i4807.AmendedDate,
                AmendedReason = i4807.AmendmentReason,
                Deleted = i4807.DocumentType == DocumentType.Deleted,
                ConfirmationNumber = i4807.EFileConfirmationNumber,

                // withholding agent or payer
                WithholdingAgentEin = company.EIN.ToEIN(),
                WithholdingAgentName = CompanyHelper.GetPayerName(company, company.AnnualInformation.InformativeReturns),
                WithholdingAgentAddress = company.AnnualInformation.InformativeReturns.Address,
                CompanyPhone = company.Phone.PhoneFormat(),
                CompanyEmail = company.Email,

                RetirementPlansAndAnnuitiesTypeId = i4807.Contractor.RetirementPlansAndAnnuitiesTypeId,
                PayeeSSN = i4807.Contractor.ContractorTypeId == ContractorType.Individual ? i4807.Contractor.SSN.ToSSN() : i4807.Contractor.SSN.ToEIN(),
                PayeeName = i4807.Contractor.ContractorTypeId == ContractorType.Individual ? $"{i4807.Contractor.FirstName} {(string.IsNullOrWhiteSpace(i4807.Contractor.MiddleName) ? string.Empty : i4807.Contractor.MiddleName.ToUpperInvariant())}{(string.IsNullOrWhiteSpace(i4807.Contractor.MiddleName) ? string.Empty : ". ")}{i4807.Contractor.LastName} {i4807.Contractor.SecondLastName}" : i4807.Contractor.CompanyName,
                PayeeAddress = i4807.Contractor.PostalAddress,
                PayeeBankAccountNo = i4807.Contractor.BankAccountNo,

                IRANumber = i4807.Data.IRANumber,
                FirstPrincipalResidence = i4807.Data.FirstPrincipalResidence,
                TotalBalanceBeginningYear = i4807.Data.Amount?.TotalBalanceBeginningYear.ToString(MoneyFormat) ?? string.Empty,
                ContributionsTaxableYear = i4807.Data.Amount?.ContributionsTaxableYear.ToString(MoneyFormat) ?? string.Empty,
                RolloverContributions = i4807.Data.Amount?.RolloverContributions.ToString(MoneyFormat) ?? string.Empty,
                RolloverWithdrawals = i4807.Data.Amount?.RolloverWithdrawals.ToString(MoneyFormat) ?? string.Empty,
                RefundExcessContributions = i4807.Data.Amount?.RefundExcessContributions.ToString(MoneyFormat) ?? string.Empty,
                PenaltyWithheld = i4807.Data.Amount?.PenaltyWithheld.ToString(MoneyFormat) ?? string.Empty,
                TaxWithheldFromInterest = i4807.Data.Amount?.TaxWithheldFromInterest.ToString(MoneyFormat) ?? string.Empty,
                TaxWithheldIncomeFromSourcesWithinPuertoRico = i4807.Data.Amount?.TaxWithheldIncomeFromSourcesWithinPuertoRico.ToString(MoneyFormat) ?? string.Empty,
                TaxWithheldIncomeFromGovernmentPensioners = i4807.Data.Amount?.TaxWithheldIncomeFromGovernmentPensioners.ToString(MoneyFormat) ?? string.Empty,
                TaxWithheldSourceNonResidents = i4807.Data.Amount?.TaxWithheldSourceNonResidents.ToString(MoneyFormat) ?? string.Empty,
                TaxWithheldEconomicEmergency = i4807.Data.Amount?.TaxWithheldEconomicEmergency.ToString(MoneyFormat) ?? string.Empty,

                GovernmentPensionersContributions = i4807.Data.Distributions?.GovernmentPensioners.Contributions.ToString(MoneyFormat) ?? string.Empty,
                GovernmentPensionersElegibleInterest = i4807.Data.Distributions?.GovernmentPensioners.ElegibleInterest.ToString(MoneyFormat) ?? string.Empty,
                GovernmentPensionersOtherIncome = i4807.Data.Distributions?.GovernmentPensioners.OtherIncome.ToString(MoneyFormat) ?? string.Empty,
                GovernmentPensionersSubtotal = i4807.Data.Distributions?.GovernmentPensioners.Subtotal.ToString(MoneyFormat) ?? string.Empty,

                Contributions = i4807.Data.Distributions?.Contributions.ToString(MoneyFormat) ?? string.Empty,
                VoluntaryContributions = i4807.Data.Distributions?.VoluntaryContributions.ToString(MoneyFormat) ?? string.Empty,
                ExemptInterest = i4807.Data.Distributions?.ExemptInterest.ToString(MoneyFormat) ?? string.Empty,
                InterestFinancialInstitution = i4807.Data.Distributions?.InterestFinancialInstitution.ToString(MoneyFormat) ?? string.Empty,
                IncomeWithinPR = i4807.Data.Distributions?.IncomeWithinPR.ToString(MoneyFormat) ?? string.Empty,
                OtherIncome = i4807.Data.Distributions?.OtherIncome.ToString(MoneyFormat) ?? string.Empty,
                Prepaid10PctSection1081_06 = i4807.Data.Distributions?.Prepaid10PctSection1081_06.ToString(MoneyFormat) ?? string.Empty,
                Prepaid5PctSection1081_06 = i4807.Data.Distributions?.Prepaid5PctSection1081_06.ToString(MoneyFormat) ?? string.Empty,
                Prepaid8PctSection1023_23 = i4807.Data.Distributions?.Prepaid8PctSection1023_23.ToString(MoneyFormat) ?? string.Empty,

                EconomicEmergencyTaxableAmount = i4807.Data.Distributions?.EconomicEmergency.TaxableAmount.ToString(MoneyFormat) ?? string.Empty,
                EconomicEmergencyExemptAmount = i4807.Data.Distributions?.EconomicEmergency.ExemptAmount.ToString(MoneyFormat) ?? string.Empty,
                EconomicEmergencyExemptInterest = i4807.Data.Distributions?.EconomicEmergency.ExemptInterest.ToString(MoneyFormat) ?? string.Empty,
                EconomicEmergencySubtotal = i4807.Data.Distributions?.EconomicEmergency.Subtotal.ToString(MoneyFormat) ?? string.Empty,
                Total = i4807.Data.Distributions != null ? distributions.Total.ToString(MoneyFormat) : string.Empty,

                ControlNumber = i4807.SerialNumber.ToString("000000000"),
                ControlNumberOriginal = i4807.OriginalSerialNumber.ToString("000000000"),

                PayeeEmail = i4807.Contractor.Email
            };

            // The returned model holds only formatted values, so changing how a field prints means
            // changing the mapping above, not the PDF model.
            return pdf;
        }

        /// <summary>
        /// Builds the PDF model for an Informative4807A loan record, using the same payer block,
        /// borrower tax ID and borrower name formatting as Map7ToPdf. Unlike Map7ToPdf, it reads
        /// data.Data.Amount directly without a null guard and computes no totals.
        /// </summary>
        public static I480_7APdf Map7AToPdf(Informative4807A data, Company company, bool printWatermark)
        {
            // JointBorrowerSSN stays null when it is absent. The joint name keeps its middle name
            // as typed, with no upper-casing or period, and with all parts null it still yields
            // two spaces rather than an empty string. Each fee-choice enum feeds two check-box
            // flags: Paid sets only the first and Financed sets only the second, while any other
            // value leaves both false. Control numbers use the same nine-digit zero padding as
            // Map7ToPdf.
            var pdf = new I480_7APdf
            {
                PrintWatermark = printWatermark,
                Amended = data.Amended,
                AmendedDate = data.AmendedDate,
                AmendedReason = data.AmendmentReason,
                Deleted = data.DocumentType == DocumentType.Deleted,
                ConfirmationNumber = data.EFileConfirmationNumber,

                EmployerEin = company.EIN.ToEIN(),
                Name = CompanyHelper.GetPayerName(company, company.AnnualInformation.InformativeReturns),
                Phone = company.Phone.PhoneFormat(),
                Email = company.Email,
                Address = company.AnnualInformation.InformativeReturns.Address,
                
                BorrowerSSN = data.Contractor.ContractorTypeId == ContractorType.Individual ? data.Contractor.SSN.ToSSN() : data.Contractor.SSN.ToEIN(),
                BorrowerName = data.Contractor.ContractorTypeId == ContractorType.Individual ? $"{data.Contractor.FirstName} {(string.IsNullOrWhiteSpace(data.Contractor.MiddleName) ? string.Empty : data.Contractor.MiddleName.ToUpperInvariant())}{(string.IsNullOrWhiteSpace(data.Contractor.MiddleName) ? string.Empty : ". ")}{data.Contractor.LastName} {data.Contractor.SecondLastName}" : data.Contractor.CompanyName,
                BorrowerAddress = data.Contractor.PostalAddress,
                JointBorrowerSSN = data.Data.JointBorrowerSSN?.ToSSN(),
                JointBorrowerName = string.IsNullOrWhiteSpace(data.Data.JointBorrowerMiddleName)? 
                        string.Format("{0} {1} {2}", data.Data.JointBorrowerFirstName, data.Data.JointBorrowerLastName, data.Data.JointBorrowerSecondLastName) :
                        string.Format("{0} {1} {2} {3}", data.Data.JointBorrowerFirstName, data.Data.JointBorrowerMiddleName, data.Data.JointBorrowerLastName, data.Data.JointBorrowerSecondLastName),
                InterestPaid = data.Data.Amount.InterestPaidByBorrower.ToString(MoneyFormat),
                LoanOriginationFees = data.Data.Amount.LoanOriginationFeesPaid.ToString(MoneyFormat),
                LoanFeesPaid = data.Data.Amount.LoanOriginationFeesPaidOrFinanced == LoanPaidDirectlyByBorrower.Paid,
                LoanFeesFinanced = data.Data.Amount.LoanOriginationFeesPaidOrFinanced == LoanPaidDirectlyByBorrower.Financed,
                LoanDiscounts = data.Data.Amount.LoanDiscountFeesPaid.ToString(MoneyFormat),
                LoanDiscountsPaid = data.Data.Amount.LoanDiscountFeesPaidOrFinanced == LoanPaidDirectlyByBorrower.Paid,
                LoanDiscountsFinanced = data.Data.Amount.LoanDiscountFeesPaidOrFinanced == LoanPaidDirectlyByBorrower.Financed,
                RefundOfInterest = data.Data.Amount.RefundInterest.ToString(MoneyFormat),
                PropertyTaxes = data.Data.Amount.PropertyTaxes.ToString(MoneyFormat),
                PrincipalBalance = data.Data.Amount.PrincipalBalance.ToString(MoneyFormat),
                LoanPropertyAddress = data.Data.Address,
                LoanAccontNumber = data.Data.LoanAccountNumber,
                LoanTerm = data.Data.LoanTerm,
                
                ControlNumber = data.SerialNumber.ToString("000000000"),
                ControlNumberOriginal = data.OriginalSerialNumber.ToString("000000000"),

                BorrowerEmail = data.Contractor.Email
            };

            // Like the other mapping, the result is a ready-to-print model, and nothing in data or
            // company is modified here.
            return pdf;
        }
    }
}
