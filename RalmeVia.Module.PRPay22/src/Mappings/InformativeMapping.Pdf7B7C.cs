/*
 * Builds the printable models for the Informative4807B and Informative4807C returns from a stored
 * return entity and the issuing company. Each method takes the return's amendment, deletion and
 * e-file state, the company's payer details and the contractor's identity, and flattens them into
 * one PDF object. Amounts become preformatted strings using the class's MoneyFormat pattern. Both
 * methods apply the same rules for names, tax ids and control numbers, so a change to one usually
 * needs the same change in the other. Neither method keeps state between calls; the caller chooses
 * the watermark flag and supplies the company whose AnnualInformation.InformativeReturns gives the
 * payer name and address.
 */
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers;
using RalmeVia.Module.PRPay22.PdfMappings;
using RalmeVia.Module.PRPay22.PdfMappings.Entities;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay22.Mappings
{
    public static partial class InformativeMapping
    {
        /// <summary>
        /// Maps a 4807B return to its PDF model. data.Contractor, data.Data and
        /// company.AnnualInformation.InformativeReturns are dereferenced without null checks, so
        /// they must be present. data.Data.Amount, data.Data.Distributions and
        /// data.Data.ContributorInformation may be null; each amount or text field read through
        /// them then becomes an empty string. ContributorAddress has no fallback and stays null in
        /// that case. Deleted is true only when DocumentType equals DocumentType.Deleted; any other
        /// type prints as a live return.
        /// </summary>
        public static I480_7BPdf Map7BToPdf(Informative4807B data, Company company, bool printWatermark)
        {
            I480_7BPdf result;
            // For an individual, the same stored SSN field is formatted with ToSSN; for any other
            // contractor type it is formatted with ToEIN. The display name inserts the middle name
            // uppercased and followed by ". " only when it is not blank. For example, "Ana", "m",
            // "Rivera", "Soto" gives "Ana M. Rivera Soto", and a blank middle name gives "Ana
            // Rivera Soto". Birth year, month and day are written without padding, so March 5
            // yields "3" and "5". The bank account prefers the return's own number, then the
            // contractor's, then an empty string.
            result = new I480_7BPdf
            {
                PrintWatermark = printWatermark,
                Amended = data.Amended,
                AmendedDate = data.AmendedDate,
                AmendedReason = data.AmendmentReason,
                Deleted = data.DocumentType == DocumentType.Deleted,
                ConfirmationNumber = data.EFileConfirmationNumber,
                WithholdingAgentEin = company.EIN.ToEIN(),
                WithholdingAgentName = CompanyHelper.GetPayerName(company, company.AnnualInformation.InformativeReturns),
                WithholdingAgentAddress = company.AnnualInformation.InformativeReturns.Address,
                CompanyPhone = company.Phone.PhoneFormat(),
                CompanyEmail = company.Email,
                BeneficiarySSN = data.Contractor.ContractorTypeId == ContractorType.Individual ? data.Contractor.SSN.ToSSN() : data.Contractor.SSN.ToEIN(),
                BeneficiaryBirthYear = data.Data.Birthday.Year.ToString(),
                BeneficiaryBirthMonth = data.Data.Birthday.Month.ToString(),
                BeneficiaryBirthDay = data.Data.Birthday.Day.ToString(),
                IndicatePurpose = data.Data.IndicatePurpose.ToString(),
                BeneficiaryName = data.Contractor.ContractorTypeId == ContractorType.Individual ? $"{data.Contractor.FirstName} {(string.IsNullOrWhiteSpace(data.Contractor.MiddleName) ? string.Empty : data.Contractor.MiddleName.ToUpperInvariant())}{(string.IsNullOrWhiteSpace(data.Contractor.MiddleName) ? string.Empty : ". ")}{data.Contractor.LastName} {data.Contractor.SecondLastName}" : data.Contractor.CompanyName,
                BeneficiaryAddress = data.Contractor.PostalAddress,
                BeneficiaryBankAccountNo = string.IsNullOrWhiteSpace(data.Data.BankAccountNo) ? string.IsNullOrWhiteSpace(data.Contractor.BankAccountNo) ? string.Empty : data.Contractor.BankAccountNo : data.Data.BankAccountNo,
                ContributorSSN = data.Data.ContributorInformation?.SSN.ToSSN() ?? string.Empty,
                ContributorRelationship = data.Data.ContributorInformation?.Relationship ?? string.Empty,
                ContributorName = data.Data.ContributorInformation?.Name ?? string.Empty,
                ContributorAddress = data.Data.ContributorInformation?.Address,
                TotalBalanceOfAccount = data.Data.Amount?.TotalBalanceOfAccount.ToString(MoneyFormat) ?? string.Empty,
                ContributionsDuringTaxableYear = data.Data.Amount?.ContributionsDuringTaxableYear.ToString(MoneyFormat) ?? string.Empty,
                RolloverContributions = data.Data.Amount?.RolloverContributions.ToString(MoneyFormat) ?? string.Empty,
                RolloverWithdrawals = data.Data.Amount?.RolloverWithdrawals.ToString(MoneyFormat) ?? string.Empty,
                RefundExcessContributions = data.Data.Amount?.RefundExcessContributions.ToString(MoneyFormat) ?? string.Empty,
                TaxWithheldInterest = data.Data.Amount?.TaxWithheldInterest.ToString(MoneyFormat) ?? string.Empty,
                TaxWithheldDistributions = data.Data.Amount?.TaxWithheldDistributions.ToString(MoneyFormat) ?? string.Empty,
                Contributions = data.Data.Distributions?.Contributions.ToString(MoneyFormat) ?? string.Empty,
                TaxableInterest = data.Data.Distributions?.IncreaseTaxableInterest.ToString(MoneyFormat) ?? string.Empty,
                ExemptInterest = data.Data.Distributions?.IncreaseExemptInterest.ToString(MoneyFormat) ?? string.Empty,
                IncomeSourcesInPR = data.Data.Distributions?.IncreaseIncomeSourcesInPR.ToString(MoneyFormat) ?? string.Empty,
                IncomeSourcesOutPR = data.Data.Distributions?.IncreaseIncomeSourcesOutPR.ToString(MoneyFormat) ?? string.Empty,
                Total = data.Data.Distributions?.Total.ToString(MoneyFormat) ?? string.Empty,
                Prepaid = data.Data.Distributions?.Prepaid.ToString(MoneyFormat) ?? string.Empty,
                ControlNumber = data.SerialNumber.ToString("000000000"),
                ControlNumberOriginal = data.OriginalSerialNumber.ToString("000000000"),
                BeneficiaryEmail = data.Contractor.Email
            };
            // The method assigns nothing back to data or company; each call returns a new model.
            // ControlNumber and ControlNumberOriginal use the "000000000" pattern, which left-pads
            // with zeros to nine digits, so serial 1234 prints as "000001234".
            return result;
        }

        /// <summary>
        /// Maps a 4807C return to its PDF model with the same null expectations as Map7BToPdf:
        /// i4807C.Contractor, i4807C.Data and the company's InformativeReturns must be set. Unlike
        /// the 4807B mapping, the payee account comes only from i4807C.Data.AccountNumber, with no
        /// fallback to the contractor's account. IndicatePurpose, KeoghPlan, DatePensionStarted and
        /// the contractor's RetirementPlansAndAnnuitiesTypeId are copied unchanged.
        /// FormOfDistributionId and PlanOrAnnuityTypeId are converted with ToString.
        /// </summary>
        public static I480_7CPdf Map7CToPdf(Informative4807C i4807C, Company company, bool printWatermark)
        {
            I480_7CPdf result;
            // The payee tax id and combined display name follow the same individual-versus-company
            // rule and middle-name formatting as Map7BToPdf. The raw first, middle, last and
            // second last names are also copied separately and unformatted, so the model carries
            // both the built string and its parts. The economic-emergency amounts are read through
            // Distributions, so a null Distributions gives empty strings for them.
            // DistributionCode1, DistributionCode2, PlanName and PlanSponsorName fall back to
            // empty strings when null. PlanEid is formatted with ToEIN only when it is present.
            result = new I480_7CPdf
            {
                PrintWatermark = printWatermark,
                Amended = i4807C.Amended,
                AmendedDate = i4807C.AmendedDate,
                DatePensionStarted = i4807C.Data.DatePensionStarted,
                AmendedReason = i4807C.AmendmentReason,
                Deleted = i4807C.DocumentType == DocumentType.Deleted,
                ConfirmationNumber = i4807C.EFileConfirmationNumber,
                PayerEin = company.EIN.ToEIN(),
                PayerName = CompanyHelper.GetPayerName(company, company.AnnualInformation.InformativeReturns),
                PayerAddress = company.AnnualInformation.InformativeReturns.Address,
                CompanyPhone = company.Phone.PhoneFormat(),
                CompanyEmail = company.Email,
                RetirementPlansAndAnnuitiesTypeId = i4807C.Contractor.RetirementPlansAndAnnuitiesTypeId,
                PayeeSSN = i4807C.Contractor.ContractorTypeId == ContractorType.Individual ? i4807C.Contractor.SSN.ToSSN() : i4807C.Contractor.SSN.ToEIN(),
                PayeeName = i4807C.Contractor.ContractorTypeId == ContractorType.Individual ? $"{i4807C.Contractor.FirstName} {(string.IsNullOrWhiteSpace(i4807C.Contractor.MiddleName) ? string.Empty : i4807C.Contractor.MiddleName.ToUpperInvariant())}{(string.IsNullOrWhiteSpace(i4807C.Contractor.MiddleName) ? string.Empty : ". ")}{i4807C.Contractor.LastName} {i4807C.Contractor.SecondLastName}" : i4807C.Contractor.CompanyName,
                PayeeAddress = i4807C.Contractor.PostalAddress,
                PayeeBankAccountNo = i4807C.Data.AccountNumber,
                FormOfDistributionId = i4807C.Data.FormOfDistributionId.ToString(),
                PlanOrAnnuityTypeId = i4807C.Data.PlanOrAnnuityTypeId.ToString(),
                IndicatePurpose = i4807C.Data.IndicatePurpose,
                KeoghPlan = i4807C.Data.KeoghPlan,
                RolloverContributions = i4807C.Data.Amount?.RolloverContributions.ToString(MoneyFormat) ?? string.Empty,
                RolloverDistribution = i4807C.Data.Amount?.RolloverDistribution.ToString(MoneyFormat) ?? string.Empty,
                CostOfPensionOrAnnuity = i4807C.Data.Amount?.CostOfPensionOrAnnuity.ToString(MoneyFormat) ?? string.Empty,
                TaxWithheldLumpSumDistributions20Pct = i4807C.Data.Amount?.TaxWithheldLumpSumDistributions20Pct.ToString(MoneyFormat) ?? string.Empty,
                TaxWithheldLumpSumDistributions10Pct = i4807C.Data.Amount?.TaxWithheldLumpSumDistributions10Pct.ToString(MoneyFormat) ?? string.Empty,
                TaxWithheldDistributionsFromRetirementSavingsAccountProgram10Pct = i4807C.Data.Amount?.TaxWithheldDistributionsFromRetirementSavingsAccountProgram10Pct.ToString(MoneyFormat) ?? string.Empty,
                TaxWithheldRolloverRetirementSavingsAccountProgram = i4807C.Data.Amount?.TaxWithheldRolloverRetirementSavingsAccountProgram.ToString(MoneyFormat) ?? string.Empty,
                TaxWithheldNonresidentDistributions = i4807C.Data.Amount?.TaxWithheldNonresidentDistributions.ToString(MoneyFormat) ?? string.Empty,
                AmountDistributed = i4807C.Data.Distributions?.AmountDistributed.ToString(MoneyFormat) ?? string.Empty,
                AmountPrepaidSect108_01b9Or1012Db = i4807C.Data.Distributions?.AmountPrepaidSect108_01b9Or1012Db.ToString(MoneyFormat) ?? string.Empty,
                TaxableAmount = i4807C.Data.Distributions?.TaxableAmount.ToString(MoneyFormat) ?? string.Empty,
                AfterTaxContributions = i4807C.Data.Distributions?.AfterTaxContributions.ToString(MoneyFormat) ?? string.Empty,
                ExemptIncome = i4807C.Data.Distributions?.ExemptIncome.ToString(MoneyFormat) ?? string.Empty,
                TaxWithheldEconomicEmergency = i4807C.Data.Distributions?.TaxWithheldEconomicEmergency.ToString(MoneyFormat) ?? string.Empty,
                EconomicEmergencyExempt = i4807C.Data.Distributions?.EconomicEmergency.Exempt.ToString(MoneyFormat) ?? string.Empty,
                EconomicEmergencyTaxable = i4807C.Data.Distributions?.EconomicEmergency.Taxable.ToString(MoneyFormat) ?? string.Empty,
                EconomicEmergencyPrepayment = i4807C.Data.Distributions?.EconomicEmergency.Prepayment.ToString(MoneyFormat) ?? string.Empty,
                EconomicEmergencyAfterTaxContributions = i4807C.Data.Distributions?.EconomicEmergency.AfterTaxContributions.ToString(MoneyFormat) ?? string.Empty,
                EconomicEmergencySubtotal = i4807C.Data.Distributions?.EconomicEmergency.Subtotal.ToString(MoneyFormat) ?? string.Empty,
                DistributionCode1 = i4807C.Data.Distributions?.DistributionCode1 ?? string.Empty,
                DistributionCode2 = i4807C.Data.Distributions?.DistributionCode2 ?? string.Empty,
                TaxWithheldRolloverOfQualifiedPlanToNonDeductibleIRA = i4807C.Data.Amount?.TaxWithheldRolloverOfQualifiedPlanToNonDeductibleIRA.ToString(MoneyFormat) ?? string.Empty,
                TaxWithheldOtherDistributions = i4807C.Data.Amount?.TaxWithheldOtherDistributions.ToString(MoneyFormat) ?? string.Empty,
                TaxWithheldOtherDistributionsOfQualifiedPlans10Pct = i4807C.Data.Amount?.TaxWithheldOtherDistributionsOfQualifiedPlans10Pct.ToString(MoneyFormat) ?? string.Empty,
                TaxWithheldPeriodicPaymentsNonQualifiedPlans = i4807C.Data.Amount?.TaxWithheldPeriodicPaymentsNonQualifiedPlans.ToString(MoneyFormat) ?? string.Empty,
                TaxWithheldAnnuities = i4807C.Data.Amount?.TaxWithheldAnnuities.ToString(MoneyFormat) ?? string.Empty,
                PlanEid = i4807C.Data.PlanEid?.ToEIN() ?? string.Empty,
                PlanName = i4807C.Data.PlanName ?? string.Empty,
                PlanSponsorName = i4807C.Data.PlanSponsorName ?? string.Empty,
                PayeeFirstName = i4807C.Contractor.FirstName,
                PayeeMiddleName = i4807C.Contractor.MiddleName,
                PayeeLastName = i4807C.Contractor.LastName,
                PayeeSecondLastName = i4807C.Contractor.SecondLastName,
                GovernmentalRetirementFund = i4807C.Data.Amount?.GovernmentalRetirementFund.ToString(MoneyFormat) ?? string.Empty,
                TaxWithheldAnnuityOrPeriodicPayments = i4807C.Data.Amount?.TaxWithheldAnnuityOrPeriodicPayments.ToString(MoneyFormat) ?? string.Empty,
                ControlNumber = i4807C.SerialNumber.ToString("000000000"),
                ControlNumberOriginal = i4807C.OriginalSerialNumber.ToString("000000000"),
                PayeeEmail = i4807C.Contractor.Email
            };
            // Control numbers are zero-padded to nine digits exactly as in the 4807B mapping, so a
            // serial of 42 prints as "000000042". The original serial is padded the same way,
            // whether or not the return is amended.
            return result;
        }
    }
}
