 /*
  * Builds PDF field models for three informative-return variants (7A, 7B and 7C) from a stored
  * return entity and the filing company. Each method creates a fresh model, copies the watermark
  * flag and the amendment and e-file confirmation data, and fills the filer block from the company
  * EIN and its annual informative-returns name and address. It then fills the recipient block from
  * the return's Contractor and formats amounts with the class's shared MoneyFormat pattern. Last,
  * it pads serial numbers to nine digits. The methods share no state, so they can be called in any
  * order and any number of times.
  */
 using System;
using RalmeVia.Utils.Extensions;
 using RalmeVia.Module.PRPay15.Data.Entities;
 using RalmeVia.Module.PRPay15.Data.Entities.Informatives;
 using RalmeVia.Module.PRPay15.PdfMappings.Entities;
using Enums = RalmeVia.Module.PRPay15.Data.Enums;

namespace RalmeVia.Module.PRPay15.Mappings
{
    public static partial class InformativeMapping
    {
        #region 7A

        /// <summary>
        /// Maps a 7A return, with borrower, joint borrower and loan amounts. data.Data.Amount is
        /// dereferenced directly, unlike the null-conditional reads in 7B and 7C, so data,
        /// Contractor, Data and Amount must all be non-null or a NullReferenceException is thrown.
        /// </summary>
        public static I480_7APdf Map7AToPdf(Informative4807A data, Company company, bool printWatermark)
        {
            var pdf = new I480_7APdf();
            pdf.PrintWatermark = printWatermark;

            pdf.Amended = data.Amended;
            pdf.AmendedDate = data.AmendedDate;
            pdf.AmendedReason = data.AmendmentReason;
            pdf.ConfirmationNumber = data.EFileConfirmationNumber;

            // Employer
            pdf.EmployerEin = company.EIN.ToEIN();
            pdf.Name = company.AnnualInformation.InformativeReturns.CompanyName;
            pdf.Address = company.AnnualInformation.InformativeReturns.Address;

            // Borrower
            pdf.BorrowerSSN = data.Contractor.ContractorTypeId == Enums.ContractorType.Individual ? data.Contractor.SSN.ToSSN() : data.Contractor.SSN.ToEIN();
            // Individuals get a composed name and other contractor types get CompanyName. The
            // whole middle name is upper-cased and followed by ". ". For example, "First", "m",
            // "Last", "Second" gives "First M. Last Second". With a blank middle name, both middle
            // slots are empty, giving "First Last Second". A missing SecondLastName leaves a
            // trailing space.
            pdf.BorrowerName = data.Contractor.ContractorTypeId == Enums.ContractorType.Individual ? string.Format("{0} {1}{2}{3} {4}", data.Contractor.FirstName, string.IsNullOrWhiteSpace(data.Contractor.MiddleName) ? string.Empty : data.Contractor.MiddleName.ToUpperInvariant(), string.IsNullOrWhiteSpace(data.Contractor.MiddleName) ? string.Empty : ". ", data.Contractor.LastName, data.Contractor.SecondLastName) : data.Contractor.CompanyName;
            pdf.BorrowerAddress = data.Contractor.PostalAddress;

            // Joint Borrower
            pdf.JointBorrowerSSN = data.Data.JointBorrowerSSN?.ToSSN();
            // Copied as stored, with no formatting. The SSN above is only formatted when present,
            // so it stays null when there is no joint borrower.
            pdf.JointBorrowerName = data.Data.JointBorrowerName;

            // Section to complete
            pdf.InterestPaid = data.Data.Amount.InterestPaidByBorrower.ToString(MoneyFormat);
            pdf.LoanOriginationFees = data.Data.Amount.LoanOriginationFeesPaid.ToString(MoneyFormat);
            // The Paid and Financed checkboxes come from one enum. At most one is true, and both
            // stay false when the value is neither Paid nor Financed.
            pdf.LoanFeesPaid = data.Data.Amount.LoanOriginationFeesPaidOrFinanced == Enums.LoanPaidDirectlyByBorrower.Paid;
            pdf.LoanFeesFinanced = data.Data.Amount.LoanOriginationFeesPaidOrFinanced == Enums.LoanPaidDirectlyByBorrower.Financed;
            pdf.LoanDiscounts = data.Data.Amount.LoanDiscountFeesPaid.ToString(MoneyFormat);
            pdf.LoanDiscountsPaid = data.Data.Amount.LoanDiscountFeesPaidOrFinanced == Enums.LoanPaidDirectlyByBorrower.Paid;
            pdf.LoanDiscountsFinanced = data.Data.Amount.LoanDiscountFeesPaidOrFinanced == Enums.LoanPaidDirectlyByBorrower.Financed;
            pdf.RefundOfInterest = data.Data.Amount.RefundInterest.ToString(MoneyFormat);
            pdf.PropertyTaxes = data.Data.Amount.PropertyTaxes.ToString(MoneyFormat);
            pdf.PrincipalBalance = data.Data.Amount.PrincipalBalance.ToString(MoneyFormat);
            pdf.LoanAccontNumber = data.Data.LoanAccountNumber;
            pdf.LoanTerm = data.Data.LoanTerm;

            // The custom format "000000000" left-pads with zeros to nine digits, so 1234 becomes
            // "000001234". Values with more digits are printed in full, not truncated.
            pdf.ControlNumber = data.SerialNumber.ToString("000000000");
            pdf.ControlNumberOriginal = data.OriginalSerialNumber.ToString("000000000");

            return pdf;
        }

        #endregion

        #region 7B

        /// <summary>
        /// Maps a 7B return, with the withholding agent, the beneficiary, an optional contributor,
        /// account amounts and distributions. Contractor and Data must be non-null.
        /// ContributorInformation, Amount and Distributions may each be null, and their fields then
        /// print as blank.
        /// </summary>
        public static I480_7BPdf Map7BToPdf(Informative4807B data, Company company, bool printWatermark)
        {
            var pdf = new I480_7BPdf();
            pdf.PrintWatermark = printWatermark;

            pdf.Amended = data.Amended;
            pdf.AmendedDate = data.AmendedDate;
            pdf.AmendedReason = data.AmendmentReason;
            pdf.ConfirmationNumber = data.EFileConfirmationNumber;

            // Withholding agent
            pdf.WithholdingAgentEin = company.EIN.ToEIN();
            pdf.WithholdingAgentName = company.AnnualInformation.InformativeReturns.CompanyName;
            pdf.WithholdingAgentAddress = company.AnnualInformation.InformativeReturns.Address;

            // Beneficiarie
            pdf.BeneficiarySSN = data.Contractor.ContractorTypeId == Enums.ContractorType.Individual ? data.Contractor.SSN.ToSSN() : data.Contractor.SSN.ToEIN();
            // The birth date is split into separate year, month and day fields without zero
            // padding. For example, March 5 gives month "3" and day "5", not "03" and "05".
            pdf.BeneficiaryBirthYear = data.Data.Birthday.Year.ToString();
            pdf.BeneficiaryBirthMonth = data.Data.Birthday.Month.ToString();
            pdf.BeneficiaryBirthDay = data.Data.Birthday.Day.ToString();
            pdf.BeneficiaryName = data.Contractor.ContractorTypeId == Enums.ContractorType.Individual ? string.Format("{0} {1}{2}{3} {4}", data.Contractor.FirstName, string.IsNullOrWhiteSpace(data.Contractor.MiddleName) ? string.Empty : data.Contractor.MiddleName.ToUpperInvariant(), string.IsNullOrWhiteSpace(data.Contractor.MiddleName) ? string.Empty : ". ", data.Contractor.LastName, data.Contractor.SecondLastName) : data.Contractor.CompanyName;
            pdf.BeneficiaryAddress = data.Contractor.PostalAddress;
            // The bank account number comes from the contractor record, not from the return data.
            pdf.BeneficiaryBankAccountNo = data.Contractor.BankAccountNo;

            // Contributor
            pdf.ContributorSSN = data.Data.ContributorInformation?.SSN.ToSSN() ?? string.Empty;
            pdf.ContributorRelationship = data.Data.ContributorInformation?.Relationship ?? string.Empty;
            pdf.ContributorName = data.Data.ContributorInformation?.Name ?? string.Empty;
            // Unlike the other contributor fields, Address has no ?? fallback. It stays null when
            // ContributorInformation is null.
            pdf.ContributorAddress = data.Data.ContributorInformation?.Address;

            // Account
            pdf.TotalBalanceOfAccount = data.Data.Amount?.TotalBalanceOfAccount.ToString(MoneyFormat) ?? string.Empty;
            pdf.ContributionsDuringTaxableYear = data.Data.Amount?.ContributionsDuringTaxableYear.ToString(MoneyFormat) ?? string.Empty;
            pdf.RolloverContributions = data.Data.Amount?.RolloverContributions.ToString(MoneyFormat) ?? string.Empty;
            pdf.RolloverWithdrawals = data.Data.Amount?.RolloverWithdrawals.ToString(MoneyFormat) ?? string.Empty;
            pdf.RefundExcessContributions = data.Data.Amount?.RefundExcessContributions.ToString(MoneyFormat) ?? string.Empty;
            pdf.TaxWithheldInterest = data.Data.Amount?.TaxWithheldInterest.ToString(MoneyFormat) ?? string.Empty;
            pdf.TaxWithheldDistributions = data.Data.Amount?.TaxWithheldDistributions.ToString(MoneyFormat) ?? string.Empty;

            // Distributions
            pdf.Contributions = data.Data.Distributions?.Contributions.ToString(MoneyFormat) ?? string.Empty;
            // The Increase* source properties feed the shorter-named PDF fields. These
            // distribution fields follow the same null-to-empty rule as the account block.
            pdf.TaxableInterest = data.Data.Distributions?.IncreaseTaxableInterest.ToString(MoneyFormat) ?? string.Empty;
            pdf.ExemptInterest = data.Data.Distributions?.IncreaseExemptInterest.ToString(MoneyFormat) ?? string.Empty;
            pdf.IncomeSourcesInPR = data.Data.Distributions?.IncreaseIncomeSourcesInPR.ToString(MoneyFormat) ?? string.Empty;
            pdf.IncomeSourcesOutPR = data.Data.Distributions?.IncreaseIncomeSourcesOutPR.ToString(MoneyFormat) ?? string.Empty;
            pdf.Total = data.Data.Distributions?.Total.ToString(MoneyFormat) ?? string.Empty;
            pdf.Prepaid = data.Data.Distributions?.Prepaid.ToString(MoneyFormat) ?? string.Empty;

            // Uses the same nine-digit zero padding as 7A, for both the current and the original
            // serial number.
            pdf.ControlNumber = data.SerialNumber.ToString("000000000");
            pdf.ControlNumberOriginal = data.OriginalSerialNumber.ToString("000000000");

            return pdf;
        }

        #endregion

        #region 7C

        /// <summary>
        /// Maps a 7C pension or annuity return. i4807C.Data is read directly here and for the
        /// distribution and plan ids, so it must be non-null. Amount and Distributions are optional
        /// and blank out their fields when null.
        /// </summary>
        public static I480_7CPdf Map7CToPdf(Informative4807C i4807C, Company company, bool printWatermark)
        {
            var pdf = new I480_7CPdf();
            pdf.PrintWatermark = printWatermark;

            pdf.Amended = i4807C.Amended;
            pdf.AmendedDate = i4807C.AmendedDate;
            pdf.DatePensionStarted = i4807C.Data.DatePensionStarted;
            pdf.AmendedReason = i4807C.AmendmentReason;
            pdf.ConfirmationNumber = i4807C.EFileConfirmationNumber;

            // Payer
            pdf.PayerEin = company.EIN.ToEIN();
            pdf.PayerName = company.AnnualInformation.InformativeReturns.CompanyName;
            pdf.PayerAddress = company.AnnualInformation.InformativeReturns.Address;

            // Payee
            pdf.PayeeSSN = i4807C.Contractor.ContractorTypeId == Enums.ContractorType.Individual ? i4807C.Contractor.SSN.ToSSN() : i4807C.Contractor.SSN.ToEIN();
            // Same name composition as 7A and 7B. The individual name parts are also copied
            // separately further down.
            pdf.PayeeName = i4807C.Contractor.ContractorTypeId == Enums.ContractorType.Individual ? string.Format("{0} {1}{2}{3} {4}", i4807C.Contractor.FirstName, string.IsNullOrWhiteSpace(i4807C.Contractor.MiddleName) ? string.Empty : i4807C.Contractor.MiddleName.ToUpperInvariant(), string.IsNullOrWhiteSpace(i4807C.Contractor.MiddleName) ? string.Empty : ". ", i4807C.Contractor.LastName, i4807C.Contractor.SecondLastName) : i4807C.Contractor.CompanyName;
            pdf.PayeeAddress = i4807C.Contractor.PostalAddress;

            pdf.PayeeBankAccountNo = i4807C.Contractor.BankAccountNo;
            // Both ids are passed to the PDF as their string form only, so any code-to-text
            // mapping is left to the PDF model.
            pdf.FormOfDistributionId = i4807C.Data.FormOfDistributionId.ToString();
            pdf.PlanOrAnnuityTypeId = i4807C.Data.PlanOrAnnuityTypeId.ToString();


            // Account
            pdf.RolloverContributions = i4807C.Data.Amount?.RolloverContributions.ToString(MoneyFormat) ?? string.Empty;
            // Each assignment reads its own source property, so the interleaving of Amount and
            // Distributions fields below has no effect on the result.
            pdf.RolloverDistribution = i4807C.Data.Amount?.RolloverDistribution.ToString(MoneyFormat) ?? string.Empty;
            pdf.CostOfPensionOrAnnuity = i4807C.Data.Amount?.CostOfPensionOrAnnuity.ToString(MoneyFormat) ?? string.Empty;
            pdf.TaxWithheldLumpSumDistributions20Pct = i4807C.Data.Amount?.TaxWithheldLumpSumDistributions20Pct.ToString(MoneyFormat) ?? string.Empty;
            pdf.TaxWithheldLumpSumDistributions10Pct = i4807C.Data.Amount?.TaxWithheldLumpSumDistributions10Pct.ToString(MoneyFormat) ?? string.Empty;
            pdf.TaxWithheldDistributionsFromRetirementSavingsAccountProgram10Pct = i4807C.Data.Amount?.TaxWithheldDistributionsFromRetirementSavingsAccountProgram10Pct.ToString(MoneyFormat) ?? string.Empty;
            pdf.TaxWithheldRolloverRetirementSavingsAccountProgram = i4807C.Data.Amount?.TaxWithheldRolloverRetirementSavingsAccountProgram.ToString(MoneyFormat) ?? string.Empty;
            pdf.TaxWithheldNonresidentDistributions = i4807C.Data.Amount?.TaxWithheldNonresidentDistributions.ToString(MoneyFormat) ?? string.Empty;

            // Distributions
            pdf.AmountDistributed = i4807C.Data.Distributions?.AmountDistributed.ToString(MoneyFormat) ?? string.Empty;
            pdf.AmountPrepaidSect108_01b9Or1012Db = i4807C.Data.Distributions?.AmountPrepaidSect108_01b9Or1012Db.ToString(MoneyFormat) ?? string.Empty;
            pdf.TaxableAmount = i4807C.Data.Distributions?.TaxableAmount.ToString(MoneyFormat) ?? string.Empty;

            pdf.BreakdownDeferredContributions = i4807C.Data.Distributions?.BreakdownDeferredContributions.ToString(MoneyFormat) ?? string.Empty;
            pdf.BreakdownAfterTaxContributions = i4807C.Data.Distributions?.BreakdownAfterTaxContributions.ToString(MoneyFormat) ?? string.Empty;
            pdf.BreakdownIncomeAccretion = i4807C.Data.Distributions?.BreakdownIncomeAccretion.ToString(MoneyFormat) ?? string.Empty;
            pdf.BreakdownTotal = i4807C.Data.Distributions?.BreakdownTotal.ToString(MoneyFormat) ?? string.Empty;
            // The distribution code is a string copied unformatted. Only a null Distributions
            // produces the empty default.
            pdf.DistributionCode = i4807C.Data.Distributions?.DistributionCode ?? string.Empty;
            pdf.TaxWithheldRolloverOfQualifiedPlanToNonDeductibleIRA = i4807C.Data.Amount?.TaxWithheldRolloverOfQualifiedPlanToNonDeductibleIRA.ToString(MoneyFormat) ?? string.Empty;
            pdf.TaxWithheldOtherDistributions = i4807C.Data.Amount?.TaxWithheldOtherDistributions.ToString(MoneyFormat) ?? string.Empty;
            pdf.BreakdownOthers = i4807C.Data.Distributions?.BreakdownOthers.ToString(MoneyFormat) ?? string.Empty;
            pdf.TaxWithheldOtherDistributionsOfQualifiedPlans10Pct = i4807C.Data.Amount?.TaxWithheldOtherDistributionsOfQualifiedPlans10Pct.ToString(MoneyFormat) ?? string.Empty;
            pdf.TaxWithheldLumpSumDistributions8Pct = i4807C.Data.Amount?.TaxWithheldLumpSumDistributions8Pct.ToString(MoneyFormat) ?? string.Empty;
            pdf.TaxWithheldOtherDistributionsOfNonQualifiedPlans = i4807C.Data.Amount?.TaxWithheldOtherDistributionsOfNonQualifiedPlans.ToString(MoneyFormat) ?? string.Empty;

            // The raw name parts are set as stored, alongside the composed PayeeName. Here the
            // middle name is not upper-cased and gets no trailing ". ", and these fields are
            // filled even for non-individual contractors.
            pdf.PayeeFirstName = i4807C.Contractor.FirstName;
            pdf.PayeeMiddleName = i4807C.Contractor.MiddleName;
            pdf.PayeeLastName = i4807C.Contractor.LastName;
            pdf.PayeeSecondLastName = i4807C.Contractor.SecondLastName;
            // GovernmentalRetirementFund is read from Amount, not Distributions, and is blanked
            // the same way when Amount is null.
            pdf.GovernmentalRetirementFund = i4807C.Data.Amount?.GovernmentalRetirementFund.ToString(MoneyFormat) ?? string.Empty;
            pdf.TaxWithheldAnnuityOrPeriodicPayments = i4807C.Data.Amount?.TaxWithheldAnnuityOrPeriodicPayments.ToString(MoneyFormat) ?? string.Empty;

            // Nine-digit zero padding, matching the other two mappers.
            pdf.ControlNumber = i4807C.SerialNumber.ToString("000000000");
            pdf.ControlNumberOriginal = i4807C.OriginalSerialNumber.ToString("000000000");



            return pdf;
        }

        #endregion


    }
}
