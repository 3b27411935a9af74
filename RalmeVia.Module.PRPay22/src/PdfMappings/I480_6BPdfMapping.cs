/*
 * Builds the field map for a per-payee withholding statement PDF from an I480_6BPdf in a single
 * chain of Add and AddCheckbox calls. The chain covers a fixed tax year, amendment data,
 * withholding agent, payee, nine paid and withheld amount pairs, a waiver number and the payee
 * email. Fields that apply only to amended or deleted statements are set to empty text otherwise.
 */
using RalmeVia.Module.PRPay22.PdfMappings.Entities;
using RalmeVia.Utils.Extensions;
using PdfEngine;

namespace RalmeVia.Module.PRPay22.PdfMappings
{
    static class I480_6BPdfMapping
    {
        /// <summary>
        /// WithholdingAgentAddress and PayeeAddress are dereferenced directly and must be non-null.
        /// No DefaultMoneyFormat is set, and amounts go through plain Add.
        /// </summary>
        public static MapDefinitions GetMaps(I480_6BPdf pdf)
        {
            var maps = new MapDefinitions();

            // The amended date fills three fields only when Amended is set and AmendedDate has a
            // value: 7 March 2022 gives AmendedDay 07, AmendedMonth 03 and AmendedYear 22.
            // ORIG_SERIALNUMBER is filled for amended or deleted statements, and REASON_DESC only
            // for amended ones. BEN1_Y is checked whenever PayeeSSN has non-whitespace text.
            // COMPANYCSZ and C_CSZ join city, state and formatted zip with a trailing space; only
            // the agent zip is read through ?..
            maps.Add("_SAMPLE", pdf.PrintWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE" : string.Empty)
                .Add("CYEAR", "2022")
                .AddCheckbox("AMENDED1_Y", pdf.Amended)
                .Add("AmendedDay", (pdf.Amended && (pdf.AmendedDate != null)) ? pdf.AmendedDate.Value.Day.ToString("00") : string.Empty)
                .Add("AmendedMonth", (pdf.Amended && (pdf.AmendedDate != null)) ? pdf.AmendedDate.Value.Month.ToString("00") : string.Empty)
                .Add("AmendedYear", (pdf.Amended && (pdf.AmendedDate != null)) ? pdf.AmendedDate.Value.ToString("yy") : string.Empty)
                .Add("EFILECONF", pdf.ConfirmationNumber)
                .Add("SERIALNUMBER", pdf.ControlNumber)
                .Add("ORIG_SERIALNUMBER", pdf.Amended || pdf.Deleted ? pdf.ControlNumberOriginal : string.Empty)
                .Add("REASON_DESC", pdf.Amended ? pdf.AmendedReason : string.Empty)
                .Add("EID", pdf.WithholdingAgentEin)
                .Add("COMPANY", pdf.WithholdingAgentName)
                .Add("ADDRESS", pdf.WithholdingAgentAddress.Street)
                .Add("ADDRESS2", pdf.WithholdingAgentAddress.Urbanization)
                .Add("COMPANYCSZ", string.Format("{0}, {1} {2} ", pdf.WithholdingAgentAddress.City, pdf.WithholdingAgentAddress.State, pdf.WithholdingAgentAddress.Zip?.ToZipCode()))
                .Add("CompanyPhone", pdf.CompanyPhone)
                .Add("CompanyEmail", pdf.CompanyEmail)
                .AddCheckbox("BEN1_Y", !string.IsNullOrWhiteSpace(pdf.PayeeSSN))
                .Add("NAME", pdf.PayeeName)
                .Add("SS", pdf.PayeeSSN)
                .Add("C_ADDRESS", pdf.PayeeAddress.Street)
                .Add("C_ADDRESS2", pdf.PayeeAddress.Urbanization)
                .Add("C_CSZ", string.Format("{0}, {1} {2} ", pdf.PayeeAddress.City, pdf.PayeeAddress.State, pdf.PayeeAddress.Zip.ToZipCode()))
                .Add("BANKACCOUNT", pdf.PayeeBankAccountNo)
                .AddCheckbox("CapitalAsset", pdf.CapitalAsset)
                .Add("B_PERCENT", pdf.DividendsPercent)
                .Add("B_PAID1", pdf.PaymentsJudicial)
                .Add("B_WITHHELD1", pdf.WithheldPaymentsJudicial)
                .Add("B_PAID2", pdf.DividendsWithhold15)
                .Add("B_WITHHELD2", pdf.WithheldDividendsWithhold15)
                .Add("B_PAID3", pdf.DividendsSubjectPreferentialRateSpecialAct)
                .Add("B_WITHHELD3", pdf.WithheldDividendsSubjectPreferentialRateSpecialAct)
                .Add("B_PAID4", pdf.CompensationPaidSport)
                .Add("B_WITHHELD4", pdf.WithheldCompensationPaidSport)
                .Add("B_PAID5", pdf.InterestSection04)
                .Add("B_WITHHELD5", pdf.WithheldInterestSection04)
                .Add("B_PAID6", pdf.InterestSection05B)
                .Add("B_WITHHELD6", pdf.WithheldInterestSection05B)
                .Add("B_PAID7", pdf.DividendsIndustrial)
                .Add("B_WITHHELD7", pdf.WithheldDividendsIndustrial)
                .Add("B_PAID8", pdf.DividendsAct142017)
                .Add("B_WITHHELD8", pdf.WithheldDividendsAct142017)
                .Add("B_PAID9", pdf.OtherPayments)
                .Add("B_WITHHELD9", pdf.WithheldOtherPayments)
                .Add("WAIVER", pdf.WaiverNumber)
                .Add("CONTRACTOR_EMAIL", pdf.PayeeEmail);

            return maps;
        }
    }
}
