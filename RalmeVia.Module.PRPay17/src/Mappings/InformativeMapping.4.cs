/*
 * Turns a stored 480.6D informative return and its issuing company into the flat model that fills
 * the PDF form. Debt discharge checkboxes on the return's data become letter codes. The company
 * supplies the withholding agent block, and the contractor supplies the payee's identity, address,
 * email and fallback bank account. Every amount is written as text through the shared MoneyFormat,
 * and serial numbers become zero-padded control numbers. Each call builds and returns a new
 * object.
 */
namespace RalmeVia.Module.PRPay17.Mappings {
    using System.Collections.Generic;

    using RalmeVia.Module.PRPay17.Data.Entities;
    using RalmeVia.Module.PRPay17.Data.Entities.Informatives;
    using RalmeVia.Module.PRPay17.PdfMappings.Entities;
    using RalmeVia.Utils.Extensions;

    public static partial class InformativeMapping {

        /// <summary>
        /// printWatermark is passed straight through, so the caller decides whether the form is
        /// marked. i4806D.Data and i4806D.Contractor are dereferenced without null checks both here
        /// and in the initializer, so both must be set before the call.
        /// </summary>
        public static I480_6DPdf Map6DToPdf(Informative4806D i4806D, Company company, bool printWatermark) {
            // Holds one letter for each debt discharge reason that is checked. An empty list means
            // no reason was marked.
            List<string> debtDischargeReasons = new List<string>();
            // The checks run in the fixed order A, B, C, D, so the letters always come out sorted.
            // For example, bankruptcy and mortgage loan both set give ["A", "D"].
            if (i4806D.Data.Bankruptcy) {
                debtDischargeReasons.Add("A");
            }
            // The flags are independent, not exclusive, so insolvency adds B whether or not A was
            // added.
            if (i4806D.Data.Insolvence) {
                debtDischargeReasons.Add("B");
            }
            // A student loan adds C.
            if (i4806D.Data.StudentLoan) {
                debtDischargeReasons.Add("C");
            }
            // A mortgage loan adds D, which is always the last letter when present.
            if (i4806D.Data.MortgageLoan) {
                debtDischargeReasons.Add("D");
            }

            // The payee tax ID comes from the contractor's SSN field in both branches: individuals
            // get SSN formatting and everyone else gets EIN formatting. An individual's name is
            // built from "{0} {1}{2}{3} {4}". A middle name "m" with first "Ana", last "Rivera"
            // and second last "Cruz" gives "Ana M. Rivera Cruz". Without a middle name both middle
            // slots are empty, giving "Ana Rivera Cruz". The bank account on the return wins over
            // the contractor's, and an empty string is used when neither is filled. Control
            // numbers are padded to nine digits, so 1234 becomes "000001234".
            return new I480_6DPdf {
                PrintWatermark = printWatermark, 
                Amended = i4806D.Amended,
                AmendedDate = i4806D.AmendedDate,
                AmendedReason = i4806D.AmendmentReason,
                Deleted = i4806D.DocumentType == DocumentType.Deleted,
                ConfirmationNumber = i4806D.EFileConfirmationNumber,
                WithholdingAgentEin = company.EIN.ToEIN(),
                WithholdingAgentName = company.AnnualInformation.InformativeReturns.CompanyName,
                WithholdingAgentAddress = company.AnnualInformation.InformativeReturns.Address,
                PayeeSSN = i4806D.Contractor.ContractorTypeId == Data.Enums.ContractorType.Individual
                            ? i4806D.Contractor.SSN.ToSSN()
                            : i4806D.Contractor.SSN.ToEIN(),
                PayeeName = i4806D.Contractor.ContractorTypeId == Data.Enums.ContractorType.Individual
                            ? string.Format(
                                    "{0} {1}{2}{3} {4}",
                                    i4806D.Contractor.FirstName,
                                    string.IsNullOrWhiteSpace(i4806D.Contractor.MiddleName) ? string.Empty : i4806D.Contractor.MiddleName.ToUpperInvariant(),
                                    string.IsNullOrWhiteSpace(i4806D.Contractor.MiddleName) ? string.Empty : ". ",
                                    i4806D.Contractor.LastName,
                                    i4806D.Contractor.SecondLastName)
                            : i4806D.Contractor.CompanyName,
                PayeeAddress = i4806D.Contractor.PostalAddress,
                PayeeBankAccountNo = string.IsNullOrWhiteSpace(i4806D.Data.BankAccountNo) ? (string.IsNullOrWhiteSpace(i4806D.Contractor.BankAccountNo) ? string.Empty : i4806D.Contractor.BankAccountNo) : i4806D.Data.BankAccountNo,
                AccumulatedGain = i4806D.Data?.AccumulatedGain.ToString(MoneyFormat) ?? string.Empty,
                DistributionsAmountsSection1023_06j = i4806D.Data?.DistributionsAmountsSection1023_06j.ToString(MoneyFormat) ?? string.Empty,
                CompensationInjuriesSection1031_01b = i4806D.Data?.CompensationInjuriesSection1031_01b.ToString(MoneyFormat) ?? string.Empty,
                DistributionsNonDeductibleRetirementAccts = i4806D.Data?.DistributionsNonDeductibleRetirementAccts.ToString(MoneyFormat) ?? string.Empty,
                CompensationLiquidationCloseBusinessAct80_May30_1976 = i4806D.Data?.CompensationLiquidationCloseBusinessAct80_May30_1976.ToString(MoneyFormat) ?? string.Empty,
                CompensationLiquidationCloseBusinessAct80_May30_1976SubjectAlternativeTax = i4806D.Data?.CompensationLiquidationCloseBusinessAct80_May30_1976SubjectAlternativeTax.ToString(MoneyFormat) ?? string.Empty,
                RentResidentialProperty = i4806D.Data?.RentResidentialProperty.ToString(MoneyFormat) ?? string.Empty,
                InterestObligationsUSA = i4806D.Data?.InterestObligationsUSA.ToString(MoneyFormat) ?? string.Empty,
                InterestObligationsPR = i4806D.Data?.InterestObligationsPR.ToString(MoneyFormat) ?? string.Empty,
                InterestMortgage = i4806D.Data?.InterestMortgage.ToString(MoneyFormat) ?? string.Empty,
                InterestMortgageSubjectAlternativeTax = i4806D.Data?.InterestMortgageSubjectAlternativeTax.ToString(MoneyFormat) ?? string.Empty,
                OtherInterest = i4806D.Data?.OtherInterest.ToString(MoneyFormat) ?? string.Empty,
                OtherInterestSubjectAlternativeTax = i4806D.Data?.OtherInterestSubjectAlternativeTax.ToString(MoneyFormat) ?? string.Empty,
                DividendsCooperative = i4806D.Data?.DividendsCooperative.ToString(MoneyFormat) ?? string.Empty,
                DividendsCooperativeAlternativeTax = i4806D.Data?.DividendsCooperativeAlternativeTax.ToString(MoneyFormat) ?? string.Empty,
                DividendsInternationalInsurer = i4806D.Data?.DividendsInternationalInsurer.ToString(MoneyFormat) ?? string.Empty,
                DebtDischarge = i4806D.Data?.DebtDischarge.ToString(MoneyFormat) ?? string.Empty,
                OtherPayments = i4806D.Data?.OtherPayments.ToString(MoneyFormat) ?? string.Empty,
                OtherPaymentsAlternativeTax = i4806D.Data?.OtherPaymentsAlternativeTax.ToString(MoneyFormat) ?? string.Empty,
                Total = i4806D.Data?.Total.ToString(MoneyFormat) ?? string.Empty,
                TotalAlternativeTax = i4806D.Data?.TotalAlternativeTax.ToString(MoneyFormat) ?? string.Empty,
                ControlNumber = i4806D.SerialNumber.ToString("000000000"),
                ControlNumberOriginal = i4806D.OriginalSerialNumber.ToString("000000000"),
                OtherInterestNotSubjectAlternateBasicTax = i4806D.Data?.OtherInterestNotSubjectAlternateBasicTax.ToString(MoneyFormat) ?? string.Empty,
                DividendsExemptBusinessesNotAlternateBasicTax = i4806D.Data?.DividendsExemptBusinessesNotAlternateBasicTax.ToString(MoneyFormat) ?? string.Empty,
                DividendsAct142017 = i4806D.Data?.DividendsAct142017.ToString(MoneyFormat) ?? string.Empty,
                OtherDividends = i4806D.Data?.OtherDividends.ToString(MoneyFormat) ?? string.Empty,
                OtherDividendsAlternateBasicTax = i4806D.Data?.OtherDividendsAlternateBasicTax.ToString(MoneyFormat) ?? string.Empty,
                OtherDividendsNotAlternateBasicTax = i4806D.Data?.OtherDividendsNotAlternateBasicTax.ToString(MoneyFormat) ?? string.Empty,
                OtherPaymentsNotAlternativeTax = i4806D.Data?.OtherPaymentsNotAlternativeTax.ToString(MoneyFormat) ?? string.Empty,
                DebtDischargeReasons = debtDischargeReasons,
                PayeeEmail = i4806D.Contractor.Email
            };
        }
    }
}
