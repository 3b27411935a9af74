/*
 * Turns an I480_6BPdf entity into the field-name-to-value map that PdfEngine uses to fill the PDF.
 * GetMaps creates a new MapDefinitions on each call and fills it through one Add and AddCheckbox
 * chain, keeping no state between calls. The header, amendment, agent and payee entries are built
 * the same way as in the I480_6A mapping, and the body pairs each amount paid with the amount
 * withheld.
 */
using PdfEngine;
using RalmeVia.Utils.Extensions;
using RalmeVia.Module.PRPay15.PdfMappings.Entities;

namespace RalmeVia.Module.PRPay15.PdfMappings
{
    internal static class I480_6BPdfMapping
    {
        public static MapDefinitions GetMaps(I480_6BPdf pdf)
        { 
			// The watermark field holds the repeated SAMPLE text only when PrintWatermark is set
			// and is blank otherwise. ORIG_SERIALNUMBER and REASON_DESC are blanked for
			// non-amended forms even when the entity holds values. BEN1_Y is ticked when PayeeSSN
			// has any non-whitespace character. B_PAIDn and B_WITHHELDn run as eleven pairs, n
			// from 1 to 11, each taking the paid property and the Withheld property of the same
			// payment type, and no totals are computed here.
			var m = new MapDefinitions()
				.Add("_SAMPLE", pdf.PrintWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE" : string.Empty)
				.Add("CYEAR", "2015")
				.AddCheckbox("AMENDED1_Y", pdf.Amended)
				.Add("AmendedDay", pdf.Amended && pdf.AmendedDate.HasValue ? pdf.AmendedDate.Value.Day.ToString("00") : string.Empty)
				.Add("AmendedMonth", pdf.Amended && pdf.AmendedDate.HasValue ? pdf.AmendedDate.Value.Month.ToString("00") : string.Empty)
				.Add("AmendedYear", pdf.Amended && pdf.AmendedDate.HasValue ? pdf.AmendedDate.Value.ToString("yy") : string.Empty)
				.Add("EFILECONF", pdf.ConfirmationNumber)
				.Add("SERIALNUMBER", pdf.ControlNumber)
				.Add("ORIG_SERIALNUMBER", pdf.Amended ? pdf.ControlNumberOriginal : string.Empty)
				.Add("REASON_DESC", pdf.Amended ? pdf.AmendedReason : string.Empty)
				.Add("EID", pdf.WithholdingAgentEin)
				.Add("COMPANY", pdf.WithholdingAgentName)
				.Add("ADDRESS", pdf.WithholdingAgentAddress.Street)
				.Add("ADDRESS2", pdf.WithholdingAgentAddress.Urbanization)
				.Add("COMPANYCSZ", string.Format("{0}, {1} {2} ", pdf.WithholdingAgentAddress.City, pdf.WithholdingAgentAddress.State, pdf.WithholdingAgentAddress.Zip.ToZipCode()))
				.AddCheckbox("BEN1_Y", !string.IsNullOrWhiteSpace(pdf.PayeeSSN))
				.Add("NAME", pdf.PayeeName)
				.Add("SS", pdf.PayeeSSN)
				.Add("C_ADDRESS", pdf.PayeeAddress.Street)
				.Add("C_ADDRESS2", pdf.PayeeAddress.Urbanization)
				.Add("C_CSZ", string.Format("{0}, {1} {2} ", pdf.PayeeAddress.City, pdf.PayeeAddress.State, pdf.PayeeAddress.Zip.ToZipCode()))
				.Add("BANKACCOUNT", pdf.PayeeBankAccountNo)
				.Add("B_PAID1", pdf.PmtsSvrsRendByIndividuals)
				.Add("B_WITHHELD1", pdf.WithheldPmtsSvrsRendByIndividuals)
				.Add("B_PAID2", pdf.PmtsSvrsRendByCorporationsAndPartnerships)
				.Add("B_WITHHELD2", pdf.WithheldPmtsSvrsRendByCorporationsAndPartnerships)
				.Add("B_PAID3", pdf.PmtsJudicialOrExtraJudicialIndemn)
				.Add("B_WITHHELD3", pdf.WithheldPmtsJudicialOrExtraJudicialIndemn)
				.Add("B_PAID4", pdf.Dividends5)
				.Add("B_WITHHELD4", pdf.WithheldDividends5)
				.Add("B_PAID5", pdf.Dividends15)
				.Add("B_WITHHELD5", pdf.WithheldDividends15)
				.Add("B_PAID6", pdf.CompensationPaidByIntlAsscFedSportTeam)
				.Add("B_WITHHELD6", pdf.WithheldCompensationPaidByIntlAsscFedSportTeam)
				.Add("B_PAID7", pdf.InterestUnderSection1023_04)
				.Add("B_WITHHELD7", pdf.WithheldInterestUnderSection1023_04)
				.Add("B_PAID8", pdf.InterestUnderSection1023_05b)
				.Add("B_WITHHELD8", pdf.WithheldInterestUnderSection1023_05b)
				.Add("B_PAID9", pdf.DividendsIndustrialDevelopIncome)
				.Add("B_WITHHELD9", pdf.WithheldDividendsIndustrialDevelopIncome)
				.Add("B_PAID10", pdf.PartnershipsDistributions)
				.Add("B_WITHHELD10", pdf.WithheldPartnershipsDistributions)
				.Add("B_PAID11", pdf.OtherPayments)
				.Add("B_WITHHELD11", pdf.WithheldOtherPayments);

            return m;
        }
    }
}
