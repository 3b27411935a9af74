/*
 * Builds the field map that fills a 2017 form PDF from an I480_6APdf, chaining form-field names
 * and their string or checkbox values onto one MapDefinitions. Several values depend on flags:
 * amendment fields stay blank unless Amended is set, the original serial number appears for
 * amended or deleted forms, and exempt codes appear only beside positive amounts.
 */
namespace RalmeVia.Module.PRPay17.PdfMappings
{
    using PdfEngine;
    using PdfMappings.Entities;
    using RalmeVia.Utils.Extensions;

    internal static class I480_6APdfMapping
    {
        public static MapDefinitions GetMaps(I480_6APdf pdf)
        {
            var maps = new MapDefinitions();
            // An empty string leaves the watermark field blank when PrintWatermark is false.
            maps.Add("_SAMPLE", pdf.PrintWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE" : string.Empty)
                .Add("CYEAR", "2017")
                .AddCheckbox("AMENDED1_Y", pdf.Amended)
                .Add("AmendedDay", pdf.Amended && pdf.AmendedDate.HasValue ? pdf.AmendedDate.Value.Day.ToString("00") : string.Empty)
                .Add("AmendedMonth", pdf.Amended && pdf.AmendedDate.HasValue ? pdf.AmendedDate.Value.Month.ToString("00") : string.Empty)
                .Add("AmendedYear", pdf.Amended && pdf.AmendedDate.HasValue ? pdf.AmendedDate.Value.ToString("yy") : string.Empty)
                .Add("EFILECONF", pdf.ConfirmationNumber)
                .Add("SERIALNUMBER", pdf.ControlNumber)
                .Add("ORIG_SERIALNUMBER", pdf.Amended || pdf.Deleted ? pdf.ControlNumberOriginal : string.Empty)
                .Add("REASON_DESC", pdf.Amended ? pdf.AmendedReason : string.Empty)
                .Add("EID", pdf.WithholdingAgentEin)
                .Add("COMPANY", pdf.WithholdingAgentName)
                .Add("ADDRESS", pdf.WithholdingAgentAddress.Street)
                .Add("ADDRESS2", pdf.WithholdingAgentAddress.Urbanization)
                .Add("COMPANYCSZ", $"{pdf.WithholdingAgentAddress.City}, {pdf.WithholdingAgentAddress.State} {pdf.WithholdingAgentAddress.Zip.ToZipCode()} ")
                .AddCheckbox("BEN1_Y", !string.IsNullOrWhiteSpace(pdf.PayeeSSN))
                .Add("NAME", pdf.PayeeName)
                .Add("SS", pdf.PayeeSSN)
                .Add("C_ADDRESS", pdf.PayeeAddress.Street)
                .Add("C_ADDRESS2", pdf.PayeeAddress.Urbanization)
                .Add("C_CSZ", $"{pdf.PayeeAddress.City}, {pdf.PayeeAddress.State} {pdf.PayeeAddress.Zip?.ToZipCode()} ")
                .Add("BANKACCOUNT", pdf.PayeeBankAccountNo)
                .Add("A_PAID1", pdf.PmtsSvrsRendByIndividuals)
                .Add("A_PAID2", pdf.PmtsSvrsRendByCorporationsAndPartnerships)
                .Add("A_PAID3", pdf.CommissionsAndFees)
                .Add("A_PAID4", pdf.Rents)
                .Add("A_PAID5", pdf.InterestSection04)
                .Add("A_PAID6", pdf.InterestSection05B)
                .Add("A_PAID7", pdf.Dividends)
                .Add("A_PAID8", pdf.CapitalGainDistributions)
                .Add("A_PAID9", pdf.DebtDischarge)
                .Add("A_PAID10", pdf.OtherPayments)
                .Add("A_PAID11", pdf.GrossProceeds)
                .Add("CONTRACTOR_EMAIL", pdf.PayeeEmail)
                .Add("A_PAID1_CODE", decimal.Parse(pdf.PmtsSvrsRendByIndividuals ?? "0") > decimal.Zero ? pdf.ExemptCode?.ToUpper() : "")
                .Add("A_PAID2_CODE", decimal.Parse(pdf.PmtsSvrsRendByCorporationsAndPartnerships ?? "0") > decimal.Zero ? pdf.ExemptCode?.ToUpper() : "");

            return maps;
        }
    }
}
