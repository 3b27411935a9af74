/*
 * Turns an I480_7Pdf entity into the field map that PdfEngine uses to fill the PDF. GetMaps builds
 * a new MapDefinitions on each call with one Add and AddCheckbox chain and keeps no state. The
 * shared header, amendment, agent and payee block is followed by the IRA number, ten numbered
 * lines, and lettered lines A to K.
 */
using PdfEngine;
using RalmeVia.Utils.Extensions;
using RalmeVia.Module.PRPay15.PdfMappings.Entities;

namespace RalmeVia.Module.PRPay15.PdfMappings
{
    internal static class I480_7PdfMapping
    {
        /// <summary>
        /// The entity's two address objects must be non-null, since their members are read
        /// directly.
        /// </summary>
        public static MapDefinitions GetMaps(I480_7Pdf pdf)
        { 
			// The lettered lines run A to F, then G1 to G3 with LINE_GTotal, then H to K.
			// LINE_GTotal reads GovernmentPensionersSubtotal and LINE_K reads Total as stored, and
			// nothing here sums G1 to G3 or any other lines, so the entity must supply those
			// totals already computed. BEN1_Y is ticked only when PayeeSSN has a non-whitespace
			// character, so a blank SSN leaves the box clear.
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
				.Add("COMPANYCSZ", string.Format("{0}, {1} ", pdf.WithholdingAgentAddress.City, pdf.WithholdingAgentAddress.State))
				.Add("ZIP", pdf.WithholdingAgentAddress.Zip.ToZipCode())
				.AddCheckbox("BEN1_Y", !string.IsNullOrWhiteSpace(pdf.PayeeSSN))
				.Add("NAME", pdf.PayeeName)
				.Add("SS", pdf.PayeeSSN)
				.Add("C_ADDRESS", pdf.PayeeAddress.Street)
				.Add("C_ADDRESS2", pdf.PayeeAddress.Urbanization)
				.Add("C_CSZ", string.Format("{0}, {1} ", pdf.PayeeAddress.City, pdf.PayeeAddress.State))
				.Add("C_ZIP", pdf.PayeeAddress.Zip.ToZipCode())
				.Add("BANKACCOUNT", pdf.PayeeBankAccountNo)
				.Add("IRA_NO", pdf.IRANumber)
				.Add("LINE_1", pdf.TotalBalanceBeginningYear)
				.Add("LINE_2", pdf.ContributionsTaxableYear)
				.Add("LINE_3", pdf.RolloverContributions)
				.Add("LINE_4", pdf.RolloverWithdrawals)
				.Add("LINE_5", pdf.RefundExcessContributions)
				.Add("LINE_6", pdf.PenaltyWithheld)
				.Add("LINE_7", pdf.TaxWithheldFromInterest)
				.Add("LINE_8", pdf.TaxWithheldIncomeFromSourcesWithinPuertoRico)
				.Add("LINE_9", pdf.TaxWithheldIncomeFromGovernmentPensioners)
				.Add("LINE_10", pdf.TaxWithheldSourceNonResidents)
				.Add("LINE_A", pdf.Contributions)
				.Add("LINE_B", pdf.VoluntaryContributions)
				.Add("LINE_C", pdf.ExemptInterest)
				.Add("LINE_D", pdf.InterestFinancialInstitution)
				.Add("LINE_E", pdf.IncomeWithinPR)
				.Add("LINE_F", pdf.OtherIncome)
				.Add("LINE_G1", pdf.GovernmentPensionersContributions)
				.Add("LINE_G2", pdf.GovernmentPensionersElegibleInterest)
				.Add("LINE_G3", pdf.GovernmentPensionersOtherIncome)
				.Add("LINE_GTotal", pdf.GovernmentPensionersSubtotal)
				.Add("LINE_H", pdf.Prepaid10PctSection1081_06)
				.Add("LINE_I", pdf.Prepaid5PctSection1081_06)
				.Add("LINE_J", pdf.Prepaid8PctSection1023_23)
				.Add("LINE_K", pdf.Total);

            return m;
        }
    }
}
