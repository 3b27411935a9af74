/*
 * Builds the PDF field map for an I480_7Pdf in two stages. A long fluent chain first copies the
 * amendment, agent, payee, retirement-type and amount fields (LINE_1 to LINE_L). The amounts are
 * then inspected to set exactly one of the Contributions, Distributions or Both checkboxes. The
 * account is left with none of them checked when no amount is positive. The city/state format here
 * ends with a trailing space, and the zip codes go to the ZIP and C_ZIP fields.
 */
using System;

namespace RalmeVia.Module.PRPay21.PdfMappings
{
    using PdfEngine;
    using Entities;
    using RalmeVia.Utils.Extensions;
    using Data.Enums;

    internal static class I480_7PdfMapping
    {
        public static MapDefinitions GetMaps(I480_7Pdf pdf)
        {
            // The three retirement-type checkboxes test one nullable value, so at most one is
            // checked, and none when it is null. BEN1_Y is checked whenever PayeeSSN has any
            // non-whitespace text.
            var retval = new MapDefinitions()
                .Add("_SAMPLE", pdf.PrintWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE" : string.Empty)
                .Add("CYEAR", "2021")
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
                .Add("COMPANYCSZ", string.Format("{0}, {1} ", pdf.WithholdingAgentAddress.City, pdf.WithholdingAgentAddress.State))
                .Add("CompanyPhone", pdf.CompanyPhone)
                .Add("CompanyEmail", pdf.CompanyEmail)
                .Add("ZIP", pdf.WithholdingAgentAddress.Zip.ToZipCode())
                .AddCheckbox("Resident_Y", pdf.RetirementPlansAndAnnuitiesTypeId.HasValue && pdf.RetirementPlansAndAnnuitiesTypeId == RetirementPlansAndAnnuitiesType.Resident)
                .AddCheckbox("NonresidentUSCitizen_Y", pdf.RetirementPlansAndAnnuitiesTypeId.HasValue && pdf.RetirementPlansAndAnnuitiesTypeId == RetirementPlansAndAnnuitiesType.NonresidentUSCitizen)
                .AddCheckbox("NonresidentAlien_Y", pdf.RetirementPlansAndAnnuitiesTypeId.HasValue && pdf.RetirementPlansAndAnnuitiesTypeId == RetirementPlansAndAnnuitiesType.NonresidentAlien)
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

            // The three flags are worked out below and then written as mutually exclusive
            // checkboxes.
            var contributions = false;
            var distributions = false;
            var both = false;

            // Any positive amount among the four contribution or rollover fields marks
            // contributions. Null, zero or negative amounts count as absent.
            if ((pdf.ContributionsTaxableYear != null && Convert.ToDecimal(pdf.ContributionsTaxableYear) > 0) ||
                (pdf.RolloverContributions != null && Convert.ToDecimal(pdf.RolloverContributions) > 0) ||
                (pdf.RolloverWithdrawals != null && Convert.ToDecimal(pdf.RolloverWithdrawals) > 0) ||
                (pdf.RefundExcessContributions != null && Convert.ToDecimal(pdf.RefundExcessContributions) > 0))
            {
                contributions = true;
            }

            // A positive Total overrides the earlier result to distributions only. With
            // ContributionsTaxableYear 0 and Total 200, only Distributions_Y ends up checked.
            if (pdf.Total != null && Convert.ToDecimal(pdf.Total) > 0)
            {
                contributions = false;
                distributions = true;
            }

            // This repeats the first test so that when both sides are positive the result becomes
            // Both alone. For example, RolloverContributions 500 and Total 200 clear the other two
            // flags and check only Both_Y.
            if ((pdf.ContributionsTaxableYear != null && Convert.ToDecimal(pdf.ContributionsTaxableYear) > 0) ||
                (pdf.RolloverContributions != null && Convert.ToDecimal(pdf.RolloverContributions) > 0) ||
                (pdf.RolloverWithdrawals != null && Convert.ToDecimal(pdf.RolloverWithdrawals) > 0) ||
                (pdf.RefundExcessContributions != null && Convert.ToDecimal(pdf.RefundExcessContributions) > 0))
            {
                if (pdf.Total != null && Convert.ToDecimal(pdf.Total) > 0)
                {
                    contributions = false;
                    distributions = false;
                    both = true;
                }
            }

            // The checkboxes are appended after the amount fields, so they go to the same map that
            // is returned.
            retval.AddCheckbox("Contributions_Y", contributions);
            retval.AddCheckbox("Distributions_Y", distributions);
            retval.AddCheckbox("Both_Y", both);
            return retval;
        }
    }
}
