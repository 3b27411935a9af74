/*
 * Turns one I480_7BPdf entity into the MapDefinitions that fill the I480.7B PDF, in one chained
 * statement whose map GetMaps returns. It covers the withholding agent, a beneficiary, an optional
 * contributor and the BLINE amount lines, which are passed through unchanged.
 * WithholdingAgentAddress is dereferenced directly and must be non-null. BeneficiaryAddress and
 * ContributorAddress go through ?., so a null address yields null street, urbanization and zip
 * values and a city-state line made only of spaces.
 */
using System;

using PdfEngine;

using RalmeVia.Module.PRPay15.Data.Enums;
using RalmeVia.Module.PRPay15.PdfMappings.Entities;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay15.PdfMappings
{
    internal static class I480_7BPdfMapping
    {
        public static MapDefinitions GetMaps(I480_7BPdf pdf)
        {
            MapDefinitions maps = new MapDefinitions();
            // Unlike the 7A and 7D mappings, the amended day, month and year here are filled
            // whenever AmendedDate has a value, even when Amended is false. ORIG_SERIALNUMBER and
            // Reason are still gated on Amended. The agent's city and state share COMPANYCSZ with
            // a trailing space, and the zip gets its own ZIP field. BEN1_Y and CONT1_Y are ticked
            // only when the matching SSN holds a non-whitespace character. BIRTHDAY joins the
            // three birth parts with slashes in month/day/year order, so month 4 and day 9 print
            // as "4/9/" followed by the year when they are plain numbers.
            maps.Add("_SAMPLE", pdf.PrintWatermark ? @"SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE" : string.Empty)
                .Add("CYEAR", "2015")
                .AddCheckbox("AMENDED1_Y", pdf.Amended)
                .Add("AmendedDay", pdf.AmendedDate.HasValue ? pdf.AmendedDate.Value.Day.ToString("00") : string.Empty)
                .Add("AmendedMonth", pdf.AmendedDate.HasValue ? pdf.AmendedDate.Value.Month.ToString("00") : string.Empty)
                .Add("AmendedYear", pdf.AmendedDate.HasValue ? pdf.AmendedDate.Value.ToString("yy") : string.Empty)
                .Add("EFILECONF", pdf.ConfirmationNumber)
                .Add("SERIALNUMBER", pdf.ControlNumber)
                .Add("ORIG_SERIALNUMBER", pdf.Amended ? pdf.ControlNumberOriginal : string.Empty)
                .Add("Reason", pdf.Amended ? pdf.AmendedReason : string.Empty)
                .Add("EID", pdf.WithholdingAgentEin)
                .Add("COMPANY", pdf.WithholdingAgentName)
                .Add("ADDRESS", pdf.WithholdingAgentAddress.Street)
                .Add("ADDRESS2", pdf.WithholdingAgentAddress.Urbanization)
                .Add("COMPANYCSZ", String.Format("{0}, {1} ", pdf.WithholdingAgentAddress.City, pdf.WithholdingAgentAddress.State))
                .Add("ZIP", pdf.WithholdingAgentAddress.Zip.ToZipCode())
                .AddCheckbox("BEN1_Y", !string.IsNullOrWhiteSpace(pdf.BeneficiarySSN))
                .Add("NAME", pdf.BeneficiaryName)
                .Add("SS", pdf.BeneficiarySSN)
                .Add("BIRTHDAY", string.Format("{0}/{1}/{2}", pdf.BeneficiaryBirthMonth, pdf.BeneficiaryBirthDay, pdf.BeneficiaryBirthYear))
                .Add("C_ADDRESS", pdf.BeneficiaryAddress?.Street)
                .Add("C_ADDRESS2", pdf.BeneficiaryAddress?.Urbanization)
                .Add("C_CSZ", string.Format("{0} {1} ", pdf.BeneficiaryAddress?.City, pdf.BeneficiaryAddress?.State))
                .Add("C_ZIP", pdf.BeneficiaryAddress?.Zip.ToZipCode())
                .Add("BANKACCOUNT", pdf.BeneficiaryBankAccountNo)
                .AddCheckbox("CONT1_Y",!string.IsNullOrWhiteSpace(pdf.ContributorSSN))
                .Add("SS2",pdf.ContributorSSN)
                .Add("RELATION",pdf.ContributorRelationship)
                .Add("NAME2",pdf.ContributorName)
                .Add("C_ADD2", pdf.ContributorAddress?.Street)
                .Add("C_ADD22", pdf.ContributorAddress?.Urbanization)
                .Add("C_CSZ2", String.Format("{0} {1} ", pdf.ContributorAddress?.City, pdf.ContributorAddress?.State))
                .Add("B_ZIP", pdf.ContributorAddress?.Zip.ToZipCode())
                .Add("BLINE_1", pdf.TotalBalanceOfAccount)
                .Add("BLINE_2", pdf.ContributionsDuringTaxableYear)
                .Add("BLINE_3", pdf.RolloverContributions)
                .Add("BLINE_4", pdf.RolloverWithdrawals)
                .Add("BLINE_5", pdf.RefundExcessContributions)
                .Add("BLINE_6", pdf.TaxWithheldInterest)
                .Add("BLINE_7", pdf.TaxWithheldDistributions)
                .Add("BLINE_A", pdf.Contributions)
                .Add("BLINE_B", pdf.TaxableInterest)
                .Add("BLINE_C", pdf.ExemptInterest)
                .Add("BLINE_D", pdf.IncomeSourcesInPR)
                .Add("BLINE_E", pdf.IncomeSourcesOutPR)
                .Add("BLINE_F", pdf.Prepaid)
                .Add("BLINE_G", pdf.Total);

            return maps;
        }

    }
}
