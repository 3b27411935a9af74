/*
 * Turns stored informative-return records into the objects that the reporting and PDF layers use.
 * One method builds summary rows for Informative4806B records, and two fill form models for
 * Informative4806D and Informative4806G records. Each method only reads its inputs and copies or
 * formats fields into a new object, so calls share no state and can run in any order. A contractor
 * whose ContractorTypeId is Individual gets an SSN-formatted number and a name built from its
 * parts; any other type gets an EIN-formatted number and CompanyName. The form mappers fill the
 * withholding-agent block from the company's EIN, phone, email and
 * AnnualInformation.InformativeReturns, so those must be present.
 */
using System;
using System.Collections.Generic;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers;
using RalmeVia.Module.PRPay22.Models.Reports.Contractor;
using RalmeVia.Module.PRPay22.PdfMappings.Entities;
using RalmeVia.Utils.Extensions;
using Informative4806B = RalmeVia.Module.PRPay22.Data.Entities.Informatives.Informative4806B;
using Informative4806D = RalmeVia.Module.PRPay22.Data.Entities.Informatives.Informative4806D;
using Informative4806G = RalmeVia.Module.PRPay22.Data.Entities.Informatives.Informative4806G;

namespace RalmeVia.Module.PRPay22.Mappings
{
    public static partial class InformativeMapping
    {
        /// <summary>
        /// Builds one row per record, in input order. datas must not be null, and an empty list
        /// gives an empty list. Name example: FirstName "Ana", MiddleName "luz", LastName "Rivera"
        /// and SecondLastName "Soto" give "Ana LUZ. Rivera Soto". A blank middle name drops both it
        /// and the ". ", giving "Ana Rivera Soto". A null SecondLastName leaves a trailing space.
        /// The whole middle name is upper-cased; it is not cut to an initial.
        /// </summary>
        public static List<InformativesReportModel> MapToReportList(List<Informative4806B> datas, Company compan)
        {
            var model = new List<InformativesReportModel>();

            // Every record needs a non-null Contractor, because each row field below dereferences
            // it.
            foreach (var data in datas)
            {
                // SerialNumber is padded to nine characters, so 1234 becomes "000001234"; PadLeft
                // never truncates, so a ten-digit number stays ten digits.
                // CreatedWithAllowMoreThan500Option is true only when HasExemptCode is false and
                // ExemptCode is null or empty. Setting either one makes it false.
                model.Add(new InformativesReportModel
                              {
                                  ContractorSocialSecurity = data.Contractor.ContractorTypeId == RalmeVia.Module.PRPay22.Data.Enums.ContractorType.Individual ? data.Contractor.SSN.ToSSN() : data.Contractor.SSN.ToEIN(),
                                  ContractorName = data.Contractor.ContractorTypeId == RalmeVia.Module.PRPay22.Data.Enums.ContractorType.Individual ? string.Format("{0} {1}{2}{3} {4}", data.Contractor.FirstName, string.IsNullOrWhiteSpace(data.Contractor.MiddleName) ? string.Empty : data.Contractor.MiddleName.ToUpperInvariant(), string.IsNullOrWhiteSpace(data.Contractor.MiddleName) ? string.Empty : ". ", data.Contractor.LastName, data.Contractor.SecondLastName) : data.Contractor.CompanyName,
                                  SerialNumber = data.SerialNumber.ToString().PadLeft(9, '0'),
                                  EFileConfirmationNumber = data.EFileConfirmationNumber,
                                  DocumentType = data.DocumentType.ToString(),
                                  CreatedWithAllowMoreThan500Option = !data.Contractor.HasExemptCode && string.IsNullOrEmpty(data.Contractor.ExemptCode)
                              });
            }

            return model;
        }

        /// <summary>
        /// Contractor, company, and company.AnnualInformation.InformativeReturns must be non-null,
        /// but Data may be null. printWatermark and the amendment fields are copied as given.
        /// Deleted is true only when DocumentType equals DocumentType.Deleted; any other type,
        /// including an amended one, leaves it false. PayeeName and PayeeSSN follow the same
        /// Individual-or-company rule as the report rows.
        /// </summary>
        public static I480_6DPdf Map6DToPdf(Informative4806D i4806D, Company company, bool printWatermark)
        {
            // Holds the debt-discharge reason codes that end up in DebtDischargeReasons on the
            // form model.
            var limitationCodesList = new List<string>();

            // Codes are always added in A, B, C, D order. A null Data makes every "== true" test
            // false, so the list stays empty rather than throwing. For example, Bankruptcy and
            // MortgageLoan set to true give ["A", "D"], and all four set give ["A", "B", "C",
            // "D"].
            if (i4806D.Data?.Bankruptcy == true) limitationCodesList.Add("A");
            if (i4806D.Data?.Insolvence == true) limitationCodesList.Add("B");
            if (i4806D.Data?.StudentLoan == true) limitationCodesList.Add("C");
            if (i4806D.Data?.MortgageLoan == true) limitationCodesList.Add("D");

            // Amounts use MoneyFormat and fall back to an empty string only when Data is null, so
            // a zero amount still prints as a formatted zero. A null Data sets no debt-discharge
            // flag and falls back to the contractor's bank account. Two values are taken from the
            // same source with different formats. ControlNumber comes from SerialNumber and
            // ControlNumberOriginal from OriginalSerialNumber. Both are zero-padded to nine
            // digits, so 1234 becomes "000001234", and longer numbers are not truncated.
            var pdf = new I480_6DPdf()
                          {
                              PrintWatermark = printWatermark,
                              Amended = i4806D.Amended,
                              AmendedDate = i4806D.AmendedDate,
                              AmendedReason = i4806D.AmendmentReason,
                              Deleted = i4806D.DocumentType == RalmeVia.Module.PRPay22.Data.Entities.Informatives.DocumentType.Deleted,
                              ConfirmationNumber = i4806D.EFileConfirmationNumber,
                              // To
                              WithholdingAgentEin = company.EIN.ToEIN(),
                              WithholdingAgentName = CompanyHelper.GetPayerName(company, company.AnnualInformation.InformativeReturns),
                              WithholdingAgentAddress = company.AnnualInformation.InformativeReturns.Address,
                              // From
                              CompanyPhone = company.Phone.PhoneFormat(),
                              CompanyEmail = company.Email,
                              PayeeSSN = i4806D.Contractor.ContractorTypeId == RalmeVia.Module.PRPay22.Data.Enums.ContractorType.Individual ? i4806D.Contractor.SSN.ToSSN() : i4806D.Contractor.SSN.ToEIN(),
                              PayeeName = i4806D.Contractor.ContractorTypeId == RalmeVia.Module.PRPay22.Data.Enums.ContractorType.Individual ? string.Format("{0} {1}{2}{3} {4}", i4806D.Contractor.FirstName, string.IsNullOrWhiteSpace(i4806D.Contractor.MiddleName) ? string.Empty : i4806D.Contractor.MiddleName.ToUpperInvariant(), string.IsNullOrWhiteSpace(i4806D.Contractor.MiddleName) ? string.Empty : ". ", i4806D.Contractor.LastName, i4806D.Contractor.SecondLastName) : i4806D.Contractor.CompanyName,
                              PayeeAddress = i4806D.Contractor.PostalAddress,
                              PayeeBankAccountNo = string.IsNullOrWhiteSpace(i4806D.Data?.BankAccountNo) ? string.IsNullOrWhiteSpace(i4806D.Contractor.BankAccountNo) ? string.Empty : i4806D.Contractor.BankAccountNo : i4806D.Data.BankAccountNo,
                              // Balances
                              AccumulatedGain = i4806D.Data?.AccumulatedGain.ToString(MoneyFormat) ?? string.Empty,
                              DistributionsAmountsSection1023_06j = i4806D.Data?.DistributionsAmountsSection1023_06j.ToString(MoneyFormat) ?? string.Empty,
                              CompensationInjuriesSection1031_01b = i4806D.Data?.CompensationInjuriesSection1031_01b.ToString(MoneyFormat) ?? string.Empty,
                              DistributionsNonDeductibleRetirementAccts = i4806D.Data?.DistributionsNonDeductibleRetirementAccts.ToString(MoneyFormat) ?? string.Empty,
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
                              Line20 = i4806D.Data?.Line20.ToString(MoneyFormat) ?? string.Empty,
                              Line21 = i4806D.Data?.Line21.ToString(MoneyFormat) ?? string.Empty,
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
                              DebtDischargeReasons= limitationCodesList,
                              InterestOnBondsNotesOrOtherSection607056H = i4806D.Data?.InterestOnBondsNotesOrOtherSection607056H.ToString(MoneyFormat) ?? string.Empty,
                              DividendsFromExemptBusinessUnderSection607056E = i4806D.Data?.DividendsFromExemptBusinessUnderSection607056E.ToString(MoneyFormat) ?? string.Empty,
                              PayeeEmail = i4806D.Contractor.Email
                          };

            // In the bank account choice above, whitespace-only text counts as missing. Data's
            // account wins when it has text, then the contractor's, then an empty string. So Data
            // " " with a contractor account of "123" gives "123", and both blank give "".
            return pdf;
        }

        /// <summary>
        /// Unlike Map6DToPdf, this method reads informative.Data, Data.CreditOrDebitCards and
        /// Data.OtherTransactions without null checks, so all three must be present. The form has
        /// no payee SSN, bank account or debt-discharge codes. The name, control numbers, deleted
        /// flag and withholding-agent block follow the same rules as in Map6DToPdf, so 1234 still
        /// prints as "000001234".
        /// </summary>
        public static I480_6GPdf Map6GToPdf(Informative4806G informative, Company company, bool printWatermark)
        {
            // The monthly and total values use plain ToString() instead of MoneyFormat, so they
            // print in the default form for their type and the current culture. IdentificationNo
            // through MerchantAccount are assigned without any conversion.
            var pdf = new I480_6GPdf()
            {
                PrintWatermark = printWatermark,
                Amended = informative.Amended,
                AmendedDate = informative.AmendedDate,
                AmendedReason = informative.AmendmentReason,
                Deleted = informative.DocumentType == RalmeVia.Module.PRPay22.Data.Entities.Informatives.DocumentType.Deleted,
                ConfirmationNumber = informative.EFileConfirmationNumber,
                // To
                WithholdingAgentEin = company.EIN.ToEIN(),
                WithholdingAgentName = CompanyHelper.GetPayerName(company, company.AnnualInformation.InformativeReturns),
                WithholdingAgentAddress = company.AnnualInformation.InformativeReturns.Address,
                // From
                PayeeName = informative.Contractor.ContractorTypeId == RalmeVia.Module.PRPay22.Data.Enums.ContractorType.Individual ? string.Format("{0} {1}{2}{3} {4}", informative.Contractor.FirstName, string.IsNullOrWhiteSpace(informative.Contractor.MiddleName) ? string.Empty : informative.Contractor.MiddleName.ToUpperInvariant(), string.IsNullOrWhiteSpace(informative.Contractor.MiddleName) ? string.Empty : ". ", informative.Contractor.LastName, informative.Contractor.SecondLastName) : informative.Contractor.CompanyName,
                PayeeAddress = informative.Contractor.PostalAddress,
                // Hidden
                CompanyPhone = company.Phone.PhoneFormat(),
                CompanyEmail = company.Email,
                PayeeEmail = informative.Contractor.Email,

                ControlNumber = informative.SerialNumber.ToString("000000000"),
                ControlNumberOriginal = informative.OriginalSerialNumber.ToString("000000000"),

                IdentificationNo = informative.Data.IdentificationNo,
                ReceiverAccountNumber = informative.Data.ReceiverAccountNumber,
                MerchantCategoryCode = informative.Data.MerchantCategoryCode,
                PaymentsProcessingFee = informative.Data.PaymentsProcessingFee,
                NumberOfPaymentTransactions = informative.Data.NumberOfPaymentTransactions,
                MerchantAccount = informative.Data.MerchantAccount,
                CreditOrDebitCardsJanuary = informative.Data.CreditOrDebitCards.January.ToString(),
                CreditOrDebitCardsFebruary = informative.Data.CreditOrDebitCards.February.ToString(),
                CreditOrDebitCardsMarch = informative.Data.CreditOrDebitCards.March.ToString(),
                CreditOrDebitCardsApril = informative.Data.CreditOrDebitCards.April.ToString(),
                CreditOrDebitCardsMay = informative.Data.CreditOrDebitCards.May.ToString(),
                CreditOrDebitCardsJune = informative.Data.CreditOrDebitCards.June.ToString(),
                CreditOrDebitCardsJuly = informative.Data.CreditOrDebitCards.July.ToString(),
                CreditOrDebitCardsAugust = informative.Data.CreditOrDebitCards.August.ToString(),
                CreditOrDebitCardsSeptember = informative.Data.CreditOrDebitCards.September.ToString(),
                CreditOrDebitCardsOctober = informative.Data.CreditOrDebitCards.October.ToString(),
                CreditOrDebitCardsNovember = informative.Data.CreditOrDebitCards.November.ToString(),
                CreditOrDebitCardsDecember = informative.Data.CreditOrDebitCards.December.ToString(),
                CreditOrDebitCardsTotal = informative.Data.CreditOrDebitCards.Total.ToString(),
                OtherTransactionsJanuary = informative.Data.OtherTransactions.January.ToString(),
                OtherTransactionsFebruary = informative.Data.OtherTransactions.February.ToString(),
                OtherTransactionsMarch = informative.Data.OtherTransactions.March.ToString(),
                OtherTransactionsApril = informative.Data.OtherTransactions.April.ToString(),
                OtherTransactionsMay = informative.Data.OtherTransactions.May.ToString(),
                OtherTransactionsJune = informative.Data.OtherTransactions.June.ToString(),
                OtherTransactionsJuly = informative.Data.OtherTransactions.July.ToString(),
                OtherTransactionsAugust = informative.Data.OtherTransactions.August.ToString(),
                OtherTransactionsSeptember = informative.Data.OtherTransactions.September.ToString(),
                OtherTransactionsOctober = informative.Data.OtherTransactions.October.ToString(),
                OtherTransactionsNovember = informative.Data.OtherTransactions.November.ToString(),
                OtherTransactionsDecember = informative.Data.OtherTransactions.December.ToString(),
                OtherTransactionsTotal = informative.Data.OtherTransactions.Total.ToString(),
            };

            // CreditOrDebitCardsTotal and OtherTransactionsTotal come straight from the stored
            // Total values. Nothing here adds up the twelve months, so a stored total that differs
            // from their sum prints exactly as stored.
            return pdf;
        }
    }
}
