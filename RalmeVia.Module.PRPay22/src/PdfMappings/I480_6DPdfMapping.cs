/*
 * Builds the field map for a per-payee statement PDF from an I480_6DPdf. It adds the same
 * amendment, agent and payee header as the I480_6C mapping, with separate zip fields. It then adds
 * a flat list of amounts with no withheld counterparts and up to three debt discharge reasons. A
 * _2 suffix marks the alternative-tax variant of a category next to its base field, and Line20
 * through Line23 carry the last payment rows.
 */
using PdfEngine;
using RalmeVia.Module.PRPay22.PdfMappings.Entities;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay22.PdfMappings
{
    static class I480_6DPdfMapping
    {
        /// <summary>
        /// WithholdingAgentAddress, PayeeAddress and DebtDischargeReasons must be non-null, since
        /// each is dereferenced directly. Both zip codes are read through ?. here, so a null zip
        /// yields null instead of calling ToZipCode.
        /// </summary>
        public static MapDefinitions GetMaps(I480_6DPdf pdf)
        {
            var maps = new MapDefinitions();

            // Amended date parts appear only when Amended is set and AmendedDate has a value, so
            // 31 December 2022 gives 31, 12 and 22. OtherPayments fills Line22, its
            // alternative-tax share fills D_PAID19_2, and the non-alternative share fills Line23.
            // D_DEBTDIS fields take the first three reasons in list order. With two reasons,
            // D_DEBTDIS_1 and D_DEBTDIS_2 get them and D_DEBTDIS_3 is ""; with no reasons all
            // three are "", and a fourth or later reason is not mapped.
            maps.Add("_SAMPLE", pdf.PrintWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE" : string.Empty)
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
                .Add("COMPANYCSZ", string.Format("{0}, {1} ", pdf.WithholdingAgentAddress.City, pdf.WithholdingAgentAddress.State))
                .Add("CompanyPhone", pdf.CompanyPhone)
                .Add("CompanyEmail", pdf.CompanyEmail)
                .Add("ZIP", pdf.WithholdingAgentAddress.Zip?.ToZipCode())
                .AddCheckbox("BEN1_Y", !string.IsNullOrWhiteSpace(pdf.PayeeSSN))
                .Add("NAME", pdf.PayeeName)
                .Add("SS", pdf.PayeeSSN)
                .Add("C_ADDRESS", pdf.PayeeAddress.Street)
                .Add("C_ADDRESS2", pdf.PayeeAddress.Urbanization)
                .Add("C_CSZ", string.Format("{0}, {1} ", pdf.PayeeAddress.City, pdf.PayeeAddress.State))
                .Add("C_ZIP", pdf.PayeeAddress.Zip?.ToZipCode())
                .Add("BANKACCOUNT", pdf.PayeeBankAccountNo)
                .Add("D_PAID1", pdf.AccumulatedGain)
                .Add("D_PAID2", pdf.DistributionsAmountsSection1023_06j)
                .Add("D_PAID3", pdf.CompensationInjuriesSection1031_01b)
                .Add("D_PAID4", pdf.DistributionsNonDeductibleRetirementAccts)
                .Add("D_PAID6", pdf.RentResidentialProperty)
                .Add("D_PAID7", pdf.InterestObligationsUSA)
                .Add("D_PAID8", pdf.InterestObligationsPR)
                .Add("D_PAID9", pdf.InterestMortgage)
                .Add("D_PAID21", pdf.InterestOnBondsNotesOrOtherSection607056H)
                .Add("D_PAID9_2", pdf.InterestMortgageSubjectAlternativeTax)
                .Add("D_PAID10", pdf.OtherInterest)
                .Add("D_PAID10_2", pdf.OtherInterestSubjectAlternativeTax)
                .Add("D_PAID11", pdf.OtherInterestNotSubjectAlternateBasicTax)
                .Add("D_PAID12", pdf.DividendsCooperative)
                .Add("D_PAID12_2", pdf.DividendsCooperativeAlternativeTax)
                .Add("D_PAID13", pdf.DividendsInternationalInsurer)
                .Add("D_PAID14", pdf.DividendsExemptBusinessesNotAlternateBasicTax)
                .Add("D_PAID15", pdf.DividendsAct142017)
                .Add("D_PAID22", pdf.DividendsFromExemptBusinessUnderSection607056E)
                .Add("D_PAID16", pdf.OtherDividends)
                .Add("D_PAID16_2", pdf.OtherDividendsAlternateBasicTax)
                .Add("D_PAID17", pdf.OtherDividendsNotAlternateBasicTax)
                .Add("D_PAID18", pdf.DebtDischarge)
                .Add("Line20", pdf.Line20)
                .Add("Line21", pdf.Line21)
                .Add("Line22", pdf.OtherPayments)
                .Add("D_PAID19_2", pdf.OtherPaymentsAlternativeTax)
                .Add("Line23", pdf.OtherPaymentsNotAlternativeTax)
                .Add("D_DEBTDIS_1", pdf.DebtDischargeReasons.Count >= 1 ? pdf.DebtDischargeReasons[0] : "")
                .Add("D_DEBTDIS_2", pdf.DebtDischargeReasons.Count >= 2 ? pdf.DebtDischargeReasons[1] : "")
                .Add("D_DEBTDIS_3", pdf.DebtDischargeReasons.Count >= 3 ? pdf.DebtDischargeReasons[2] : "")
                .Add("CONTRACTOR_EMAIL", pdf.PayeeEmail);

            return maps;
        }
    }
}
