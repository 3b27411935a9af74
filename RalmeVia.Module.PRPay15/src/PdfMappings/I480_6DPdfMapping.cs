/*
 * Turns an I480_6DPdf entity into the field map that PdfEngine uses to fill the PDF. GetMaps
 * builds a new MapDefinitions on each call through one Add and AddCheckbox chain and keeps no
 * state. The header, amendment, agent and payee fields, including the separate ZIP and C_ZIP
 * entries, are filled the same way as in the 6C mapping. The body lists sixteen amount lines with
 * no withheld column.
 */
using PdfEngine;
using RalmeVia.Utils.Extensions;
using RalmeVia.Module.PRPay15.PdfMappings.Entities;

namespace RalmeVia.Module.PRPay15.PdfMappings
{
    internal static class I480_6DPdfMapping
    {
        public static MapDefinitions GetMaps(I480_6DPdf pdf)
        { 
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
				.Add("D_PAID1", pdf.AccumulatedGain)
				.Add("D_PAID2", pdf.DistributionsAmountsSection1023_06j)
				.Add("D_PAID3", pdf.CompensationInjuriesSection1031_01b)
				.Add("D_PAID4", pdf.DistributionsNonDeductibleRetirementAccts)
				.Add("D_PAID5", pdf.CompensationLiquidationCloseBusinessAct80_May30_1976)
				.Add("D_PAID5_2", pdf.CompensationLiquidationCloseBusinessAct80_May30_1976SubjectAlternativeTax)
				.Add("D_PAID6", pdf.RentResidentialProperty)
				.Add("D_PAID7", pdf.InterestObligationsUSA)
				.Add("D_PAID8", pdf.InterestObligationsPR)
				.Add("D_PAID9", pdf.InterestMortgage)
				.Add("D_PAID9_2", pdf.InterestMortgageSubjectAlternativeTax)
				.Add("D_PAID10", pdf.OtherInterest)
				.Add("D_PAID10_2", pdf.OtherInterestSubjectAlternativeTax)
				.Add("D_PAID11", pdf.DividendsLimitedDividends)
				.Add("D_PAID11_2", pdf.DividendsLimitedDividendsAlternativeTax)
				.Add("D_PAID12", pdf.DividendsCooperative)
				.Add("D_PAID12_2", pdf.DividendsCooperativeAlternativeTax)
				.Add("D_PAID13", pdf.DividendsInternationalInsurer)
				.Add("D_PAID14", pdf.DividendsPrepayment)
				.Add("D_PAID15", pdf.DebtDischarge)
				.Add("D_PAID16", pdf.OtherPayments)
				.Add("D_PAID16_2", pdf.OtherPaymentsAlternativeTax);

            return m;
        }
    }
}
