/*
 * Turns an I480_7Pdf into a MapDefinitions of named fields and values with one chained series of
 * Add and AddCheckbox calls. The header, control-number and agent fields come first, then the
 * purpose and residency checkboxes, the payee identity, and the numbered and lettered amount lines
 * down to the total. Several field names differ from the sibling mappings, such as AMENDED1_Y,
 * ZIP, C_ZIP and BANKACCOUNT, so the same data lands in differently named fields. No amount is
 * computed here: the subtotals and Total are copied from pdf as given.
 */
using PdfEngine;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.PdfMappings.Entities;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay22.PdfMappings
{
    internal static class I480_7PdfMapping
    {
        public static MapDefinitions GetMaps(I480_7Pdf pdf)
        {
            var mapping = new MapDefinitions();
            // The amended date parts need both Amended and AmendedDate; 7 March 2022 gives "07",
            // "03" and "22". ORIG_SERIALNUMBER is filled for amended or deleted forms and
            // REASON_DESC only for amended ones. The three purpose boxes and the three residency
            // boxes each compare against one enum value, so at most one box per group is ticked,
            // and a null RetirementPlansAndAnnuitiesTypeId ticks none. BEN1_Y is ticked whenever
            // PayeeSSN holds any non-whitespace text. Both city-state strings end with a trailing
            // space, as in "San Juan, PR ".
            mapping
                .Add("_SAMPLE", pdf.PrintWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE" : string.Empty)
                .Add("CYEAR", "2022")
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
                .Add("COMPANYCSZ", $"{pdf.WithholdingAgentAddress.City}, {pdf.WithholdingAgentAddress.State} ")
                .Add("CompanyPhone", pdf.CompanyPhone)
                .Add("CompanyEmail", pdf.CompanyEmail)
                .Add("ZIP", pdf.WithholdingAgentAddress.Zip.ToZipCode())
                .AddCheckbox("Contributions_Y", pdf.IndicatePurpose == IndicatePurpose.Contributions)
                .AddCheckbox("Distributions_Y", pdf.IndicatePurpose == IndicatePurpose.Distributions)
                .AddCheckbox("Both_Y", pdf.IndicatePurpose == IndicatePurpose.Both)
                .AddCheckbox("FirstPrincipalResidence", pdf.FirstPrincipalResidence)
                .AddCheckbox("Resident_Y", pdf.RetirementPlansAndAnnuitiesTypeId.HasValue && pdf.RetirementPlansAndAnnuitiesTypeId == RetirementPlansAndAnnuitiesType.Resident)
                .AddCheckbox("NonresidentUSCitizen_Y", pdf.RetirementPlansAndAnnuitiesTypeId.HasValue && pdf.RetirementPlansAndAnnuitiesTypeId == RetirementPlansAndAnnuitiesType.NonresidentUSCitizen)
                .AddCheckbox("NonresidentAlien_Y", pdf.RetirementPlansAndAnnuitiesTypeId.HasValue && pdf.RetirementPlansAndAnnuitiesTypeId == RetirementPlansAndAnnuitiesType.NonresidentAlien)
                .AddCheckbox("BEN1_Y", !string.IsNullOrWhiteSpace(pdf.PayeeSSN))
                .Add("NAME", pdf.PayeeName)
                .Add("SS", pdf.PayeeSSN)
                .Add("C_ADDRESS", pdf.PayeeAddress.Street)
                .Add("C_ADDRESS2", pdf.PayeeAddress.Urbanization)
                .Add("C_CSZ", $"{pdf.PayeeAddress.City}, {pdf.PayeeAddress.State} ")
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

            return mapping;
        }
    }
}
