/*
 * Builds the field map for one payee's statement from an I480_6GPdf entity. Each PDF field key is
 * paired with a value read from the entity: watermark, tax year, amendment marks, withholding
 * agent and payee identity, and merchant account type. It also adds twelve monthly amounts plus a
 * total for card payments and for other transactions, and the control numbers. A fresh
 * MapDefinitions is filled in one fluent chain, where each Add or AddCheckbox returns the map for
 * the next call. No DefaultMoneyFormat or AddMoney is used, so every value goes in through Add as
 * given.
 */
using PdfEngine;
using RalmeVia.Utils.Extensions;
using RalmeVia.Module.PRPay22.PdfMappings.Entities;

namespace RalmeVia.Module.PRPay22.PdfMappings
{
    internal static class I480_6GPdfMapping
    {
        /// <summary>
        /// Both WithholdingAgentAddress and PayeeAddress are dereferenced with no null check, so
        /// both must be set. A null Zip is tolerated through ?., and string.Format writes null as
        /// empty text, so city Ponce, state PR and no zip give "Ponce, PR ".
        /// </summary>
        public static MapDefinitions GetMaps(I480_6GPdf pdf)
        {
            // A new map is created on each call, so no state is shared between payees.
            var maps = new MapDefinitions();

            // Amendment date parts stay empty unless Amended is true and AmendedDate has a value.
            // When both hold, day and month are zero-padded and the year is two digits, so day 5
            // of month 3 gives "05" and "03". ORIG_SERIALNUMBER carries the original control
            // number for amended or deleted forms, and REASON_DESC only for amended ones.
            // MerchantAccount "B" checks BusinessAccount and "P" checks PersonalAccount; any other
            // value, null included, passes false to both. CYEAR is the literal "2022", not a value
            // from the entity.
            maps.Add("_SAMPLE", pdf.PrintWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE" : string.Empty)
                .Add("CYEAR", "2022")
                .AddCheckbox("Amended", pdf.Amended)
                .Add("AmendedDay", pdf.Amended && pdf.AmendedDate != null ? pdf.AmendedDate.Value.Day.ToString("00") : string.Empty)
                .Add("AmendedMonth", pdf.Amended && pdf.AmendedDate != null ? pdf.AmendedDate.Value.Month.ToString("00") : string.Empty)
                .Add("AmendedYear", pdf.Amended && pdf.AmendedDate != null ? pdf.AmendedDate.Value.ToString("yy") : string.Empty)
                .Add("EFILECONF", pdf.ConfirmationNumber)
                .Add("EID", pdf.WithholdingAgentEin)
                .Add("COMPANY", pdf.WithholdingAgentName)
                .Add("ADDRESS", pdf.WithholdingAgentAddress.Street)
                .Add("ADDRESS2", pdf.WithholdingAgentAddress.Urbanization)
                .Add("COMPANYCSZ", string.Format("{0}, {1} {2}", pdf.WithholdingAgentAddress.City, pdf.WithholdingAgentAddress.State, pdf.WithholdingAgentAddress.Zip?.ToZipCode()))
                .Add("CompanyPhone", pdf.CompanyPhone)
                .Add("CompanyEmail", pdf.CompanyEmail)

                .Add("NAME", pdf.PayeeName)
                .Add("C_ADDRESS", pdf.PayeeAddress.Street)
                .Add("C_ADDRESS2", pdf.PayeeAddress.Urbanization)
                .Add("C_CSZ", string.Format("{0}, {1} {2}", pdf.PayeeAddress.City, pdf.PayeeAddress.State, pdf.PayeeAddress.Zip?.ToZipCode()))
                .AddCheckbox("BusinessAccount", pdf.MerchantAccount == "B")
                .AddCheckbox("PersonalAccount", pdf.MerchantAccount == "P")
                .Add("IdentificationNo", pdf.IdentificationNo)
                .Add("ReceiverAccountNumber", pdf.ReceiverAccountNumber)
                .Add("MerchantCategoryCode", pdf.MerchantCategoryCode)

                .Add("PaymentsProcessingFee", pdf.PaymentsProcessingFee)
                .Add("NumberOfPaymentTransactions", pdf.NumberOfPaymentTransactions)

                .Add("CD_1", pdf.CreditOrDebitCardsJanuary)
                .Add("CD_2", pdf.CreditOrDebitCardsFebruary)
                .Add("CD_3", pdf.CreditOrDebitCardsMarch)
                .Add("CD_4", pdf.CreditOrDebitCardsApril)
                .Add("CD_5", pdf.CreditOrDebitCardsMay)
                .Add("CD_6", pdf.CreditOrDebitCardsJune)
                .Add("CD_7", pdf.CreditOrDebitCardsJuly)
                .Add("CD_8", pdf.CreditOrDebitCardsAugust)
                .Add("CD_9", pdf.CreditOrDebitCardsSeptember)
                .Add("CD_10", pdf.CreditOrDebitCardsOctober)
                .Add("CD_11", pdf.CreditOrDebitCardsNovember)
                .Add("CD_12", pdf.CreditOrDebitCardsDecember)
                .Add("CD_Total", pdf.CreditOrDebitCardsTotal)

                .Add("OT_1", pdf.OtherTransactionsJanuary)
                .Add("OT_2", pdf.OtherTransactionsFebruary)
                .Add("OT_3", pdf.OtherTransactionsMarch)
                .Add("OT_4", pdf.OtherTransactionsApril)
                .Add("OT_5", pdf.OtherTransactionsMay)
                .Add("OT_6", pdf.OtherTransactionsJune)
                .Add("OT_7", pdf.OtherTransactionsJuly)
                .Add("OT_8", pdf.OtherTransactionsAugust)
                .Add("OT_9", pdf.OtherTransactionsSeptember)
                .Add("OT_10", pdf.OtherTransactionsOctober)
                .Add("OT_11", pdf.OtherTransactionsNovember)
                .Add("OT_12", pdf.OtherTransactionsDecember)
                .Add("OT_Total", pdf.OtherTransactionsTotal)

                .Add("SERIALNUMBER", pdf.ControlNumber)
                .Add("ORIG_SERIALNUMBER", pdf.Amended || pdf.Deleted ? pdf.ControlNumberOriginal : string.Empty)
                .Add("REASON_DESC", pdf.Amended ? pdf.AmendedReason : string.Empty)

                // Do not change this
                .Add("CONTRACTOR_EMAIL", pdf.PayeeEmail);
                // End

            return maps;
        }
    }
}
