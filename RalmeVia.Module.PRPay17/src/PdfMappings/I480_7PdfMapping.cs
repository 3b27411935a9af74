/*
 * Builds the PdfEngine field map for the I480_7 form from an I480_7Pdf entity in one static call,
 * returning a new MapDefinitions each time. The withholding agent fills the company block and the
 * payee fills the NAME and C_ block. BEN1_Y is checked whenever PayeeSSN has non-whitespace text.
 * Amounts for LINE_1 through LINE_L, including subtotals such as LINE_GTotal, LINE_K and LINE_L,
 * are copied as stored, and nothing is summed here.
 */
using PdfEngine;
using RalmeVia.Module.PRPay17.PdfMappings.Entities;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay17.PdfMappings
{
    /// <summary>
    /// Stateless holder for GetMaps.
    /// </summary>
    internal static class I480_7PdfMapping
    {
        /// <summary>
        /// WithholdingAgentAddress and PayeeAddress are read without null checks and must be set
        /// before the call.
        /// </summary>
        public static MapDefinitions GetMaps(I480_7Pdf pdf)
        {
            // The fluent chain below drops its return value and this instance is returned, so
            // entries must be recorded into it.
            var maps = new MapDefinitions();

                // Amended date parts are blank unless Amended is true and AmendedDate has a value;
                // 9 January 2017 gives "09", "01", "17". ORIG_SERIALNUMBER is filled for amended
                // or deleted forms, and REASON_DESC only for amended ones. City/state text ends in
                // a space, e.g. "Ponce, PR ", and the ToZipCode result goes in ZIP or C_ZIP.
                maps
                    .Add("_SAMPLE", pdf.PrintWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE" : string.Empty)
                    .Add("CYEAR", "2017")
                    .AddCheckbox("AMENDED1_Y", pdf.Amended)
                    .Add("AmendedDay", pdf.Amended && pdf.AmendedDate.HasValue ? pdf.AmendedDate.Value.Day.ToString("00") : string.Empty)
                    .Add("AmendedMonth", pdf.Amended && pdf.AmendedDate.HasValue ? pdf.AmendedDate.Value.Month.ToString("00") : string.Empty)
                    .Add("AmendedYear", pdf.Amended && pdf.AmendedDate.HasValue ? pdf.AmendedDate.Value.ToString("yy") : string.Empty)
                    .Add("EFILECONF", pdf.ConfirmationNumber)
                    .Add("SERIALNUMBER", pdf.ControlNumber)
                    .Add("ORIG_SERIALNUMBER", (pdf.Amended || pdf.Deleted) ? pdf.ControlNumberOriginal : string.Empty)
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
                    .Add("LINE_10", pdf.TaxWithheldEconomicEmergency)
                    .Add("LINE_11", pdf.TaxWithheldSourceNonResidents)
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
                    .Add("LINE_K1", pdf.EconomicEmergencyTaxableAmount)
                    .Add("LINE_K2", pdf.EconomicEmergencyExemptAmount)
                    .Add("LINE_K3", pdf.EconomicEmergencyExemptInterest)
                    .Add("LINE_K", pdf.EconomicEmergencySubtotal)
                    .Add("LINE_L", pdf.Total)
                    .Add("CONTRACTOR_EMAIL", pdf.PayeeEmail);

            // Conditional fields get string.Empty rather than being left out, so the same field
            // names are sent on every call.
            return maps;
        }
    }
}
