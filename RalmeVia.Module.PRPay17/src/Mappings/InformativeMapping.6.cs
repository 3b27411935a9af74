/*
 * Turns stored 480.7B, 480.7C and 480.7D informative return records, together with the filing
 * company, into flat PDF field models. Each map method creates a new PDF object, copies the
 * watermark flag and the amendment, deletion and e-file status, fills the company side from the
 * company's annual informative-returns data, then fills the contractor side and the money boxes.
 * Amounts go through the class's MoneyFormat, and a missing Amount or Distributions section turns
 * those boxes into empty strings instead of throwing. The methods are static and share no state,
 * so they can be called in any order. Serial numbers are written as nine-digit, zero-padded
 * control numbers.
 */
#region Imports
using System;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Entities.Informatives;
using RalmeVia.Module.PRPay17.PdfMappings.Entities;
using RalmeVia.Utils.Extensions;
using Enums = RalmeVia.Module.PRPay17.Data.Enums;
#endregion

namespace RalmeVia.Module.PRPay17.Mappings
{
    public static partial class InformativeMapping
    {
        #region 480.7B
        /// <summary>
        /// Builds the 480.7B PDF model, with the company as withholding agent and the contractor as
        /// beneficiary. Company.AnnualInformation.InformativeReturns, data.Contractor and data.Data
        /// are dereferenced without null checks, so a null there throws a NullReferenceException.
        /// </summary>
        public static I480_7BPdf Map7BToPdf(Informative4807B data, Company company, bool printWatermark)
        {
            var pdf = new I480_7BPdf();

            pdf.PrintWatermark = printWatermark;

            pdf.Amended = data.Amended;
            pdf.AmendedDate = data.AmendedDate;
            pdf.AmendedReason = data.AmendmentReason;
            // Deleted is true only when DocumentType equals Deleted; every other document type
            // leaves it false.
            pdf.Deleted = data.DocumentType == DocumentType.Deleted;
            pdf.ConfirmationNumber = data.EFileConfirmationNumber;

            pdf.WithholdingAgentEin = company.EIN.ToEIN();
            pdf.WithholdingAgentName = company.AnnualInformation.InformativeReturns.CompanyName;
            pdf.WithholdingAgentAddress = company.AnnualInformation.InformativeReturns.Address;

            // The same SSN field is formatted as an SSN for individual contractors and as an EIN
            // for every other contractor type.
            pdf.BeneficiarySSN = data.Contractor.ContractorTypeId == Enums.ContractorType.Individual ? data.Contractor.SSN.ToSSN() : data.Contractor.SSN.ToEIN();
            // The birthday is split into three unpadded strings, so 5 March 1980 gives "1980", "3"
            // and "5", not "03" or "05".
            pdf.BeneficiaryBirthYear = data.Data.Birthday.Year.ToString();
            pdf.BeneficiaryBirthMonth = data.Data.Birthday.Month.ToString();
            pdf.BeneficiaryBirthDay = data.Data.Birthday.Day.ToString();
            // For individuals only the middle name is upper-cased, and it is followed by ". " when
            // present. For example, Ana, b, Ruiz, Soto gives "Ana B. Ruiz Soto", and a blank
            // middle name gives "Ana Ruiz Soto". Any other contractor type uses CompanyName.
            pdf.BeneficiaryName = data.Contractor.ContractorTypeId == Enums.ContractorType.Individual
                         ? $"{data.Contractor.FirstName} {(string.IsNullOrWhiteSpace(data.Contractor.MiddleName) ? string.Empty : data.Contractor.MiddleName.ToUpperInvariant())}{(string.IsNullOrWhiteSpace(data.Contractor.MiddleName) ? string.Empty : ". ")}{data.Contractor.LastName} {data.Contractor.SecondLastName}"
                         : data.Contractor.CompanyName;
            pdf.BeneficiaryAddress = data.Contractor.PostalAddress;
            // The record's own account number wins, then the contractor's, and otherwise the
            // result is empty. Whitespace-only values count as absent, so the result is never
            // null.
            pdf.BeneficiaryBankAccountNo = string.IsNullOrWhiteSpace(data.Data.BankAccountNo)
                ? string.IsNullOrWhiteSpace(data.Contractor.BankAccountNo)
                    ? string.Empty
                    : data.Contractor.BankAccountNo
                : data.Data.BankAccountNo;

            // When ContributorInformation is missing, the three text fields become empty strings,
            // but ContributorAddress is left null.
            pdf.ContributorSSN = data.Data.ContributorInformation?.SSN.ToSSN() ?? string.Empty;
            pdf.ContributorRelationship = data.Data.ContributorInformation?.Relationship ?? string.Empty;
            pdf.ContributorName = data.Data.ContributorInformation?.Name ?? string.Empty;
            pdf.ContributorAddress = data.Data.ContributorInformation?.Address;

            // Each box is formatted only when the Amount section exists. A missing section leaves
            // the box blank rather than showing a zero amount.
            pdf.TotalBalanceOfAccount = data.Data.Amount?.TotalBalanceOfAccount.ToString(MoneyFormat) ?? string.Empty;
            pdf.ContributionsDuringTaxableYear = data.Data.Amount?.ContributionsDuringTaxableYear.ToString(MoneyFormat) ?? string.Empty;
            pdf.RolloverContributions = data.Data.Amount?.RolloverContributions.ToString(MoneyFormat) ?? string.Empty;
            pdf.RolloverWithdrawals = data.Data.Amount?.RolloverWithdrawals.ToString(MoneyFormat) ?? string.Empty;
            pdf.RefundExcessContributions = data.Data.Amount?.RefundExcessContributions.ToString(MoneyFormat) ?? string.Empty;
            pdf.TaxWithheldInterest = data.Data.Amount?.TaxWithheldInterest.ToString(MoneyFormat) ?? string.Empty;
            pdf.TaxWithheldDistributions = data.Data.Amount?.TaxWithheldDistributions.ToString(MoneyFormat) ?? string.Empty;

            // The interest and income-source boxes read the Increase* properties of the
            // Distributions section. A missing section blanks all seven boxes.
            pdf.Contributions = data.Data.Distributions?.Contributions.ToString(MoneyFormat) ?? string.Empty;
            pdf.TaxableInterest = data.Data.Distributions?.IncreaseTaxableInterest.ToString(MoneyFormat) ?? string.Empty;
            pdf.ExemptInterest = data.Data.Distributions?.IncreaseExemptInterest.ToString(MoneyFormat) ?? string.Empty;
            pdf.IncomeSourcesInPR = data.Data.Distributions?.IncreaseIncomeSourcesInPR.ToString(MoneyFormat) ?? string.Empty;
            pdf.IncomeSourcesOutPR = data.Data.Distributions?.IncreaseIncomeSourcesOutPR.ToString(MoneyFormat) ?? string.Empty;
            pdf.Total = data.Data.Distributions?.Total.ToString(MoneyFormat) ?? string.Empty;
            pdf.Prepaid = data.Data.Distributions?.Prepaid.ToString(MoneyFormat) ?? string.Empty;

            // Both serials are zero-padded to nine digits, so 1234 becomes "000001234".
            pdf.ControlNumber = data.SerialNumber.ToString("000000000");
            pdf.ControlNumberOriginal = data.OriginalSerialNumber.ToString("000000000");

            pdf.BeneficiaryEmail = data.Contractor.Email;

            return pdf;
        }
        #endregion

        #region 480.7C
        /// <summary>
        /// Builds the 480.7C PDF model, with the company as payer and the contractor as payee. It
        /// follows the same status, company and name steps as the 480.7B mapping.
        /// </summary>
        public static I480_7CPdf Map7CToPdf(Informative4807C i4807C, Company company, bool printWatermark)
        {
            var pdf = new I480_7CPdf();

            pdf.PrintWatermark = printWatermark;

            pdf.Amended = i4807C.Amended;
            pdf.AmendedDate = i4807C.AmendedDate;
            pdf.DatePensionStarted = i4807C.Data.DatePensionStarted;
            pdf.AmendedReason = i4807C.AmendmentReason;
            pdf.Deleted = i4807C.DocumentType == DocumentType.Deleted;
            pdf.ConfirmationNumber = i4807C.EFileConfirmationNumber;

            pdf.PayerEin = company.EIN.ToEIN();
            pdf.PayerName = company.AnnualInformation.InformativeReturns.CompanyName;
            pdf.PayerAddress = company.AnnualInformation.InformativeReturns.Address;

            pdf.PayeeSSN = i4807C.Contractor.ContractorTypeId == Enums.ContractorType.Individual ? i4807C.Contractor.SSN.ToSSN() : i4807C.Contractor.SSN.ToEIN();
            pdf.PayeeName = i4807C.Contractor.ContractorTypeId == Enums.ContractorType.Individual
                         ? $"{i4807C.Contractor.FirstName} {(string.IsNullOrWhiteSpace(i4807C.Contractor.MiddleName) ? string.Empty : i4807C.Contractor.MiddleName.ToUpperInvariant())}{(string.IsNullOrWhiteSpace(i4807C.Contractor.MiddleName) ? string.Empty : ". ")}{i4807C.Contractor.LastName} {i4807C.Contractor.SecondLastName}"
                         : i4807C.Contractor.CompanyName;
            pdf.PayeeAddress = i4807C.Contractor.PostalAddress;

            // Unlike 480.7B, the account number comes only from the record's AccountNumber, with
            // no fallback to the contractor's bank account.
            pdf.PayeeBankAccountNo = i4807C.Data.AccountNumber;

            // Both ids are passed to the PDF as their ToString text.
            pdf.FormOfDistributionId = i4807C.Data.FormOfDistributionId.ToString();
            pdf.PlanOrAnnuityTypeId = i4807C.Data.PlanOrAnnuityTypeId.ToString();

            pdf.RolloverContributions = i4807C.Data.Amount?.RolloverContributions.ToString(MoneyFormat) ?? string.Empty;
            pdf.RolloverDistribution = i4807C.Data.Amount?.RolloverDistribution.ToString(MoneyFormat) ?? string.Empty;
            pdf.CostOfPensionOrAnnuity = i4807C.Data.Amount?.CostOfPensionOrAnnuity.ToString(MoneyFormat) ?? string.Empty;
            pdf.TaxWithheldLumpSumDistributions20Pct = i4807C.Data.Amount?.TaxWithheldLumpSumDistributions20Pct.ToString(MoneyFormat) ?? string.Empty;
            pdf.TaxWithheldLumpSumDistributions10Pct = i4807C.Data.Amount?.TaxWithheldLumpSumDistributions10Pct.ToString(MoneyFormat) ?? string.Empty;
            pdf.TaxWithheldDistributionsFromRetirementSavingsAccountProgram10Pct = i4807C.Data.Amount?.TaxWithheldDistributionsFromRetirementSavingsAccountProgram10Pct.ToString(MoneyFormat) ?? string.Empty;
            pdf.TaxWithheldRolloverRetirementSavingsAccountProgram = i4807C.Data.Amount?.TaxWithheldRolloverRetirementSavingsAccountProgram.ToString(MoneyFormat) ?? string.Empty;
            pdf.TaxWithheldNonresidentDistributions = i4807C.Data.Amount?.TaxWithheldNonresidentDistributions.ToString(MoneyFormat) ?? string.Empty;

            pdf.AmountDistributed = i4807C.Data.Distributions?.AmountDistributed.ToString(MoneyFormat) ?? string.Empty;
            pdf.AmountPrepaidSect108_01b9Or1012Db = i4807C.Data.Distributions?.AmountPrepaidSect108_01b9Or1012Db.ToString(MoneyFormat) ?? string.Empty;
            pdf.TaxableAmount = i4807C.Data.Distributions?.TaxableAmount.ToString(MoneyFormat) ?? string.Empty;
            pdf.AfterTaxContributions = i4807C.Data.Distributions?.AfterTaxContributions.ToString(MoneyFormat) ?? string.Empty;
            pdf.TaxWithheldEconomicEmergency = i4807C.Data.Distributions?.TaxWithheldEconomicEmergency.ToString(MoneyFormat) ?? string.Empty;
            // When Distributions is null, the null-conditional chain short-circuits before
            // EconomicEmergency, so these boxes become empty strings.
            pdf.EconomicEmergencyExempt = i4807C.Data.Distributions?.EconomicEmergency.Exempt.ToString(MoneyFormat) ?? string.Empty;
            pdf.EconomicEmergencyTaxable = i4807C.Data.Distributions?.EconomicEmergency.Taxable.ToString(MoneyFormat) ?? string.Empty;
            pdf.EconomicEmergencyPrepayment = i4807C.Data.Distributions?.EconomicEmergency.Prepayment.ToString(MoneyFormat) ?? string.Empty;
            pdf.EconomicEmergencyAfterTaxContributions = i4807C.Data.Distributions?.EconomicEmergency.AfterTaxContributions.ToString(MoneyFormat) ?? string.Empty;
            pdf.EconomicEmergencySubtotal = i4807C.Data.Distributions?.EconomicEmergency.Subtotal.ToString(MoneyFormat) ?? string.Empty;
            // Distribution codes are copied as text, and a missing Distributions section yields
            // empty strings.
            pdf.DistributionCode1 = i4807C.Data.Distributions?.DistributionCode1 ?? string.Empty;
            pdf.DistributionCode2 = i4807C.Data.Distributions?.DistributionCode2 ?? string.Empty;

            // These Amount boxes are assigned after the Distributions boxes. Each assignment is
            // independent, so the order has no effect on the result.
            pdf.TaxWithheldRolloverOfQualifiedPlanToNonDeductibleIRA = i4807C.Data.Amount?.TaxWithheldRolloverOfQualifiedPlanToNonDeductibleIRA.ToString(MoneyFormat) ?? string.Empty;
            pdf.TaxWithheldOtherDistributions = i4807C.Data.Amount?.TaxWithheldOtherDistributions.ToString(MoneyFormat) ?? string.Empty;
            pdf.TaxWithheldOtherDistributionsOfQualifiedPlans10Pct = i4807C.Data.Amount?.TaxWithheldOtherDistributionsOfQualifiedPlans10Pct.ToString(MoneyFormat) ?? string.Empty;
            pdf.TaxWithheldPeriodicPaymentsNonQualifiedPlans = i4807C.Data.Amount?.TaxWithheldPeriodicPaymentsNonQualifiedPlans.ToString(MoneyFormat) ?? string.Empty;
            pdf.TaxWithheldAnnuities = i4807C.Data.Amount?.TaxWithheldAnnuities.ToString(MoneyFormat) ?? string.Empty;
            // PlanEid is formatted as an EIN only when it is present; otherwise the box is empty.
            pdf.PlanEid = i4807C.Data.PlanEid?.ToEIN() ?? string.Empty;
            pdf.PlanName = i4807C.Data.PlanName ?? string.Empty;
            pdf.PlanSponsorName = i4807C.Data.PlanSponsorName ?? string.Empty;
            // The raw name parts are copied alongside the composed PayeeName, unchanged and not
            // upper-cased, for company contractors as well.
            pdf.PayeeFirstName = i4807C.Contractor.FirstName;
            pdf.PayeeMiddleName = i4807C.Contractor.MiddleName;
            pdf.PayeeLastName = i4807C.Contractor.LastName;
            pdf.PayeeSecondLastName = i4807C.Contractor.SecondLastName;

            pdf.GovernmentalRetirementFund = i4807C.Data.Amount?.GovernmentalRetirementFund.ToString(MoneyFormat) ?? string.Empty;
            pdf.TaxWithheldAnnuityOrPeriodicPayments = i4807C.Data.Amount?.TaxWithheldAnnuityOrPeriodicPayments.ToString(MoneyFormat) ?? string.Empty;

            // Control numbers use the same nine-digit padding as the 480.7B mapping.
            pdf.ControlNumber = i4807C.SerialNumber.ToString("000000000");
            pdf.ControlNumberOriginal = i4807C.OriginalSerialNumber.ToString("000000000");

            pdf.PayeeEmail = i4807C.Contractor.Email;
            return pdf;
        }
        #endregion

        #region 480.7D
        /// <summary>
        /// Builds the 480.7D PDF model. The contractor here is the payer listed on the form.
        /// </summary>
        public static I480_7DPdf Map7DToPdf(Informative4807D i4807D, Company company, bool printWatermark)
        {
            var pdf = new I480_7DPdf();

            pdf.PrintWatermark = printWatermark;

            pdf.Amended = i4807D.Amended;
            pdf.AmendedDate = i4807D.AmendedDate;
            pdf.AmendedReason = i4807D.AmendmentReason;
            pdf.Deleted = i4807D.DocumentType == DocumentType.Deleted;
            pdf.ConfirmationNumber = i4807D.EFileConfirmationNumber;

            // Roles are reversed compared with 480.7B and 480.7C: the company fills the Payee
            // fields and the contractor fills the Payer fields.
            pdf.PayeeEin = company.EIN.ToEIN();
            pdf.PayeeName = company.AnnualInformation.InformativeReturns.CompanyName;
            pdf.PayeeAddress = company.AnnualInformation.InformativeReturns.Address;

            // The SSN is copied unformatted, unlike the other two mappings. PayerIsCompany
            // separately records whether the contractor type is Company.
            pdf.PayerEinOrSsn = i4807D.Contractor.SSN;
            pdf.PayerIsCompany = i4807D.Contractor.ContractorTypeId == Enums.ContractorType.Company;
            // Each flag compares Data.TypeId with a different entity type, so at most one is true.
            // A TypeId matching none of the four leaves them all false.
            pdf.PayerTypeIndividual = i4807D.Data.TypeId == Enums.EntityType.Individual;
            pdf.PayerTypeCorporation = i4807D.Data.TypeId == Enums.EntityType.Corporation;
            pdf.PayerTypePartnership = i4807D.Data.TypeId == Enums.EntityType.Partnership;
            pdf.PayerTypeOther = i4807D.Data.TypeId == Enums.EntityType.Other;
            pdf.PayerName = i4807D.Contractor.ContractorTypeId == Enums.ContractorType.Individual
                         ? $"{i4807D.Contractor.FirstName} {(string.IsNullOrWhiteSpace(i4807D.Contractor.MiddleName) ? string.Empty : i4807D.Contractor.MiddleName.ToUpperInvariant())}{(string.IsNullOrWhiteSpace(i4807D.Contractor.MiddleName) ? string.Empty : ". ")}{i4807D.Contractor.LastName} {i4807D.Contractor.SecondLastName}"
                         : i4807D.Contractor.CompanyName;
            pdf.PayerAddress = i4807D.Contractor.PostalAddress;

            // A missing customer number becomes an empty string.
            pdf.CustomerNumber = i4807D.Data?.CustomerNumber ?? string.Empty;
            pdf.ControlNumber = i4807D.SerialNumber.ToString("000000000");
            pdf.ControlNumberOriginal = i4807D.OriginalSerialNumber.ToString("000000000");

            // Payment lines are copied one-to-one, with Detail n taken from PaymentReceivedLine n
            // for n from 1 to 10.
            pdf.Detail1 = i4807D.Data.PaymentReceivedLine1;
            pdf.Detail2 = i4807D.Data.PaymentReceivedLine2;
            pdf.Detail3 = i4807D.Data.PaymentReceivedLine3;
            pdf.Detail4 = i4807D.Data.PaymentReceivedLine4;
            pdf.Detail5 = i4807D.Data.PaymentReceivedLine5;
            pdf.Detail6 = i4807D.Data.PaymentReceivedLine6;
            pdf.Detail7 = i4807D.Data.PaymentReceivedLine7;
            pdf.Detail8 = i4807D.Data.PaymentReceivedLine8;
            pdf.Detail9 = i4807D.Data.PaymentReceivedLine9;
            pdf.Detail10 = i4807D.Data.PaymentReceivedLine10;

            // The bank account and email come only from the contractor record.
            pdf.BankAccountNo = i4807D.Contractor.BankAccountNo;
            pdf.PayerEmail = i4807D.Contractor.Email;
            return pdf;
        }
        #endregion
    }
}
