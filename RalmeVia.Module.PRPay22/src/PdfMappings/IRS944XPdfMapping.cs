/*
 * Builds the field map used to fill a 944-X correction form PDF from one IRS944XPdf object: a
 * watermark field, company identity and address, the quarter and year, the process and
 * certification checkboxes, many amount rows, closing checkboxes and text, and a signature and
 * preparer block. It reads pdf.Data, pdf.IRSContact and pdf.Preparer, and writes to a new
 * MapDefinitions created on each call, so no state is shared between calls. Amount rows go through
 * AddSplitMoney, head counts are written as whole-number text, and flags go through AddCheckbox.
 * The preparer fields are added only when a preparer is set.
 */
using System;
using System.Linq;
using PdfEngine;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.PdfMappings.Entities;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay22.PdfMappings
{
    /// <summary>
    /// Mapping for IRS 944X Form
    /// </summary>
    internal static class IRS944XPdfMapping
    {
        /// <summary>
        /// Returns a mapped definition for this pdf
        /// </summary>
        /// <param name="pdf">The pdf.</param>
        /// <returns></returns>
        public static MapDefinitions GetMaps(IRS944XPdf pdf)
        {
            // A fresh map is built on every call and entries are added in the order below; nothing
            // is cached, so callers can call GetMaps once per document.
            var map = new MapDefinitions();

            // With the watermark flag set, the field gets the repeated SAMPLE text; otherwise it
            // gets IRS944XPdf.Watermark through string interpolation, which turns a null value
            // into an empty string instead of passing null.
            map.Add("_SAMPLE", pdf.HasWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE" : $"{IRS944XPdf.Watermark}");

            // The EIN is cut after its second character: "123456789" gives "12" here and "3456789"
            // on the next line. Ein must be non-null and at least two characters long, or
            // Substring throws; separators are not removed, so "12-3456789" would give "-3456789"
            // for the second part.
            map.Add("EIN1", pdf.Data.CompanyInformation.Ein.Substring(0, 2));
            map.Add("EIN2", pdf.Data.CompanyInformation.Ein.Substring(2));

            // Both the name field and the commercial-name field receive the same company Name.
            map.Add("NAME", pdf.Data.CompanyInformation.Name);
            map.Add("COMMERCIAL_NAME", pdf.Data.CompanyInformation.Name);

            // Street and urbanization are joined with one space; string concatenation treats a
            // null part as empty, so a missing urbanization leaves a trailing space rather than
            // failing.
            map.Add("ADDRESS_1", pdf.Data.CompanyInformation.PostalAddress.Street + " " + pdf.Data.CompanyInformation.PostalAddress.Urbanization);

            // The domestic and foreign address fields exclude each other: a domestic address fills
            // city, state and ZIP and blanks the three foreign fields below; a foreign address
            // does the reverse.
            map.Add("ADDRESS_CITY", !pdf.Data.CompanyInformation.PostalAddress.IsForeign ? pdf.Data.CompanyInformation.PostalAddress.City : string.Empty);
            map.Add("ADDRESS_STATE", !pdf.Data.CompanyInformation.PostalAddress.IsForeign ? pdf.Data.CompanyInformation.PostalAddress.State : string.Empty);
            map.Add("ADDRESS_ZIP", !pdf.Data.CompanyInformation.PostalAddress.IsForeign ? pdf.Data.CompanyInformation.PostalAddress.Zip : string.Empty);

            // The foreign set has a country field but no state field, so a foreign address never
            // shows State anywhere on the form.
            map.Add("ADDRESS_F_COUNTRY", pdf.Data.CompanyInformation.PostalAddress.IsForeign ? pdf.Data.CompanyInformation.PostalAddress.Country : string.Empty);
            map.Add("ADDRESS_F_CITY", pdf.Data.CompanyInformation.PostalAddress.IsForeign ? pdf.Data.CompanyInformation.PostalAddress.City : string.Empty);
            map.Add("ADDRESS_F_ZIP", pdf.Data.CompanyInformation.PostalAddress.IsForeign ? pdf.Data.CompanyInformation.PostalAddress.Zip : string.Empty);

            // Exactly one quarter box is checked when Quarter is 1 to 4; any other value leaves
            // all four unchecked without an error.
            map.AddCheckbox("QUARTER_1", pdf.Data.Quarter == 1);
            map.AddCheckbox("QUARTER_2", pdf.Data.Quarter == 2);
            map.AddCheckbox("QUARTER_3", pdf.Data.Quarter == 3);
            map.AddCheckbox("QUARTER_4", pdf.Data.Quarter == 4);

            map.Add("YEAR", pdf.Data.Year.ToString());

            // When no discovery date is recorded, the current local date is used instead. Parts
            // are written without padding, so 5 March gives month "3", day "5".
            map.Add("ERROR_MONTH", (pdf.Data.DateWhenErrorsDiscovered ?? DateTime.Now).Month.ToString());
            map.Add("ERROR_DAY", (pdf.Data.DateWhenErrorsDiscovered ?? DateTime.Now).Day.ToString());
            map.Add("ERROR_YEAR", (pdf.Data.DateWhenErrorsDiscovered ?? DateTime.Now).Year.ToString());

            // Each process box is checked only for its own enum value, so at most one is set; any
            // other value leaves both unchecked.
            map.AddCheckbox("PROCESS_ADJUSTMENT", pdf.Data.Process == IRS944XProcessType.Adjustment);
            map.AddCheckbox("PROCESS_CLAIM", pdf.Data.Process == IRS944XProcessType.Claim);
            // The remaining certification boxes copy their boolean flags directly, with no check
            // that they agree with the chosen process.
            map.AddCheckbox("FILING_AS_REQUIRED", pdf.Data.CertifyFilingAsRequired);
            map.AddCheckbox("DID_RETURN_TAX_AMOUNTS", pdf.Data.HaveReturnedTaxAmountsToEmployees);
            map.AddCheckbox("ADJ_APPLY_TO_EMPLOYER_PORTION", pdf.Data.AdjustmentsOnlyApplyToEmployerPortion);
            map.AddCheckbox("ADJ_FOR_UNRET_SS_MC", pdf.Data.AdjustmentIsForUnretainedSSOrMC);
            map.AddCheckbox("DID_RETURN_EXCESS", pdf.Data.HasReturnedExcess);
            map.AddCheckbox("HAS_WRITTEN_PERMISSION", pdf.Data.HasWrittenPermissionFromAffectedEmployees);
            map.AddCheckbox("CLAIM_FOR_EMPLOYER_PORTION", pdf.Data.ClaimCorrespondsToEmployerPortion);
            map.AddCheckbox("CLAIM_FOR_UNRETAINED_SS_MC", pdf.Data.ClaimIsForUnretainedSSorMC);

            // Pages 2 and 3 repeat the header. Unlike page 1, the EIN here is written whole and
            // unsplit, and the quarter is plain text rather than a checkbox.
            map.Add("PAGE2_COMPANY_NAME", pdf.Data.CompanyInformation.Name);
            map.Add("PAGE3_COMPANY_NAME", pdf.Data.CompanyInformation.Name);
            map.Add("PAGE2_EIN", pdf.Data.CompanyInformation.Ein);
            map.Add("PAGE3_EIN", pdf.Data.CompanyInformation.Ein);
            map.Add("PAGE2_QUARTER", pdf.Data.Quarter.ToString());
            map.Add("PAGE3_QUARTER", pdf.Data.Quarter.ToString());
            map.Add("PAGE2_YEAR", pdf.Data.Year.ToString());
            map.Add("PAGE3_YEAR", pdf.Data.Year.ToString());

            // Each correction row fills four columns, suffix _1 to _4: corrected amount, original
            // amount, difference and tax correction. The null-conditional operator passes null to
            // AddSplitMoney when the whole row object is missing instead of throwing.
            map.AddSplitMoney("WAGESTIPSANDOTHER_1", pdf.Data.WagesTipsAndOtherComp?.CorrectedAmount);
            map.AddSplitMoney("WAGESTIPSANDOTHER_2", pdf.Data.WagesTipsAndOtherComp?.OriginalAmount);
            map.AddSplitMoney("WAGESTIPSANDOTHER_3", pdf.Data.WagesTipsAndOtherComp?.Difference);
            map.AddSplitMoney("WAGESTIPSANDOTHER_4", pdf.Data.WagesTipsAndOtherComp?.TaxCorrection);

            map.AddSplitMoney("FEDERALINCOMETAXWITH_1", pdf.Data.FederalIncomeTaxWithheld?.CorrectedAmount);
            map.AddSplitMoney("FEDERALINCOMETAXWITH_2", pdf.Data.FederalIncomeTaxWithheld?.OriginalAmount);
            map.AddSplitMoney("FEDERALINCOMETAXWITH_3", pdf.Data.FederalIncomeTaxWithheld?.Difference);
            map.AddSplitMoney("FEDERALINCOMETAXWITH_4", pdf.Data.FederalIncomeTaxWithheld?.TaxCorrection);

            map.AddSplitMoney("TAXABLE_SSWAGES_1", pdf.Data.TaxableSSWages?.CorrectedAmount);
            map.AddSplitMoney("TAXABLE_SSWAGES_2", pdf.Data.TaxableSSWages?.OriginalAmount);
            map.AddSplitMoney("TAXABLE_SSWAGES_3", pdf.Data.TaxableSSWages?.Difference);
            map.AddSplitMoney("TAXABLE_SSWAGES_4", pdf.Data.TaxableSSWages?.TaxCorrection);

            // Rows named by form line number follow the same four-column pattern as the named rows
            // above.
            map.AddSplitMoney("Line9_1", pdf.Data.Line9?.CorrectedAmount);
            map.AddSplitMoney("Line9_2", pdf.Data.Line9?.OriginalAmount);
            map.AddSplitMoney("Line9_3", pdf.Data.Line9?.Difference);
            map.AddSplitMoney("Line9_4", pdf.Data.Line9?.TaxCorrection);

            map.AddSplitMoney("Line10_1", pdf.Data.Line10?.CorrectedAmount);
            map.AddSplitMoney("Line10_2", pdf.Data.Line10?.OriginalAmount);
            map.AddSplitMoney("Line10_3", pdf.Data.Line10?.Difference);
            map.AddSplitMoney("Line10_4", pdf.Data.Line10?.TaxCorrection);

            map.AddSplitMoney("TAXABLE_SSTIPS_1", pdf.Data.TaxableSSTips?.CorrectedAmount);
            map.AddSplitMoney("TAXABLE_SSTIPS_2", pdf.Data.TaxableSSTips?.OriginalAmount);
            map.AddSplitMoney("TAXABLE_SSTIPS_3", pdf.Data.TaxableSSTips?.Difference);
            map.AddSplitMoney("TAXABLE_SSTIPS_4", pdf.Data.TaxableSSTips?.TaxCorrection);

            map.AddSplitMoney("TAXABLE_MCWAGES_1", pdf.Data.TaxableMCWages?.CorrectedAmount);
            map.AddSplitMoney("TAXABLE_MCWAGES_2", pdf.Data.TaxableMCWages?.OriginalAmount);
            map.AddSplitMoney("TAXABLE_MCWAGES_3", pdf.Data.TaxableMCWages?.Difference);
            map.AddSplitMoney("TAXABLE_MCWAGES_4", pdf.Data.TaxableMCWages?.TaxCorrection);

            map.AddSplitMoney("TAXABLE_WAGES_TIPS_SUBJECT_TO_ADDITIONAL_MC_1", pdf.Data.TaxableWagesTipsSubjectToAdditionalMC?.CorrectedAmount);
            map.AddSplitMoney("TAXABLE_WAGES_TIPS_SUBJECT_TO_ADDITIONAL_MC_2", pdf.Data.TaxableWagesTipsSubjectToAdditionalMC?.OriginalAmount);
            map.AddSplitMoney("TAXABLE_WAGES_TIPS_SUBJECT_TO_ADDITIONAL_MC_3", pdf.Data.TaxableWagesTipsSubjectToAdditionalMC?.Difference);
            map.AddSplitMoney("TAXABLE_WAGES_TIPS_SUBJECT_TO_ADDITIONAL_MC_4", pdf.Data.TaxableWagesTipsSubjectToAdditionalMC?.TaxCorrection);

            map.AddSplitMoney("TAX_ADJUSTMENTS_1", pdf.Data.TaxAdjustments?.CorrectedAmount);
            map.AddSplitMoney("TAX_ADJUSTMENTS_2", pdf.Data.TaxAdjustments?.OriginalAmount);
            map.AddSplitMoney("TAX_ADJUSTMENTS_3", pdf.Data.TaxAdjustments?.Difference);
            map.AddSplitMoney("TAX_ADJUSTMENTS_4", pdf.Data.TaxAdjustments?.TaxCorrection);

            map.AddSplitMoney("QUALBUSINTAXCREDIT_1", pdf.Data.QualifiedSmallBusinessTaxCredit?.CorrectedAmount);
            map.AddSplitMoney("QUALBUSINTAXCREDIT_2", pdf.Data.QualifiedSmallBusinessTaxCredit?.OriginalAmount);
            map.AddSplitMoney("QUALBUSINTAXCREDIT_3", pdf.Data.QualifiedSmallBusinessTaxCredit?.Difference);
            map.AddSplitMoney("QUALBUSINTAXCREDIT_4", pdf.Data.QualifiedSmallBusinessTaxCredit?.TaxCorrection);

            map.AddSplitMoney("Line16_1", pdf.Data.Line16?.CorrectedAmount);
            map.AddSplitMoney("Line16_2", pdf.Data.Line16?.OriginalAmount);
            map.AddSplitMoney("Line16_3", pdf.Data.Line16?.Difference);
            map.AddSplitMoney("Line16_4", pdf.Data.Line16?.TaxCorrection);

            map.AddSplitMoney("Line17_1", pdf.Data.Line17?.CorrectedAmount);
            map.AddSplitMoney("Line17_2", pdf.Data.Line17?.OriginalAmount);
            map.AddSplitMoney("Line17_3", pdf.Data.Line17?.Difference);
            map.AddSplitMoney("Line17_4", pdf.Data.Line17?.TaxCorrection);

            map.AddSplitMoney("Line17b_1", pdf.Data.Line17b?.CorrectedAmount);
            map.AddSplitMoney("Line17b_2", pdf.Data.Line17b?.OriginalAmount);
            map.AddSplitMoney("Line17b_3", pdf.Data.Line17b?.Difference);
            map.AddSplitMoney("Line17b_4", pdf.Data.Line17b?.TaxCorrection);

            map.AddSplitMoney("Line17c_1", pdf.Data.Line17c?.CorrectedAmount);
            map.AddSplitMoney("Line17c_2", pdf.Data.Line17c?.OriginalAmount);
            map.AddSplitMoney("Line17c_3", pdf.Data.Line17c?.Difference);
            map.AddSplitMoney("Line17c_4", pdf.Data.Line17c?.TaxCorrection);

            map.Add("Line17d_1", pdf.Data.Line17d?.CorrectedAmount.ToString("0"));
            map.Add("Line17d_2", pdf.Data.Line17d?.OriginalAmount.ToString("0"));
            map.Add("Line17d_3", pdf.Data.Line17d?.Difference.ToString("0"));

            // The four special-addition rows keep the same four-column layout.
            map.AddSplitMoney("SPECIAL_ADDITION_WAGES_FEDINCTAX_1", pdf.Data.SpecialAdditionWagesFederalIncomeTax?.CorrectedAmount);
            map.AddSplitMoney("SPECIAL_ADDITION_WAGES_FEDINCTAX_2", pdf.Data.SpecialAdditionWagesFederalIncomeTax?.OriginalAmount);
            map.AddSplitMoney("SPECIAL_ADDITION_WAGES_FEDINCTAX_3", pdf.Data.SpecialAdditionWagesFederalIncomeTax?.Difference);
            map.AddSplitMoney("SPECIAL_ADDITION_WAGES_FEDINCTAX_4", pdf.Data.SpecialAdditionWagesFederalIncomeTax?.TaxCorrection);

            map.AddSplitMoney("SPECIAL_ADDITION_WAGES_SSTAX_1", pdf.Data.SpecialAdditionWagesSSTax?.CorrectedAmount);
            map.AddSplitMoney("SPECIAL_ADDITION_WAGES_SSTAX_2", pdf.Data.SpecialAdditionWagesSSTax?.OriginalAmount);
            map.AddSplitMoney("SPECIAL_ADDITION_WAGES_SSTAX_3", pdf.Data.SpecialAdditionWagesSSTax?.Difference);
            map.AddSplitMoney("SPECIAL_ADDITION_WAGES_SSTAX_4", pdf.Data.SpecialAdditionWagesSSTax?.TaxCorrection);

            map.AddSplitMoney("SPECIAL_ADDITION_WAGES_MCTAX_1", pdf.Data.SpecialAdditionWagesMCTax?.CorrectedAmount);
            map.AddSplitMoney("SPECIAL_ADDITION_WAGES_MCTAX_2", pdf.Data.SpecialAdditionWagesMCTax?.OriginalAmount);
            map.AddSplitMoney("SPECIAL_ADDITION_WAGES_MCTAX_3", pdf.Data.SpecialAdditionWagesMCTax?.Difference);
            map.AddSplitMoney("SPECIAL_ADDITION_WAGES_MCTAX_4", pdf.Data.SpecialAdditionWagesMCTax?.TaxCorrection);

            map.AddSplitMoney("SPECIAL_ADDITION_WAGES_ADDITIONAL_MCTAX_1", pdf.Data.SpecialAdditionWagesAdditionalMCTax?.CorrectedAmount);
            map.AddSplitMoney("SPECIAL_ADDITION_WAGES_ADDITIONAL_MCTAX_2", pdf.Data.SpecialAdditionWagesAdditionalMCTax?.OriginalAmount);
            map.AddSplitMoney("SPECIAL_ADDITION_WAGES_ADDITIONAL_MCTAX_3", pdf.Data.SpecialAdditionWagesAdditionalMCTax?.Difference);
            map.AddSplitMoney("SPECIAL_ADDITION_WAGES_ADDITIONAL_MCTAX_4", pdf.Data.SpecialAdditionWagesAdditionalMCTax?.TaxCorrection);

            // This is a single value for the whole form, not a row, so there is no column suffix.
            map.AddSplitMoney("COLUMN4COMBINED_AMOUNTS", pdf.Data.Column4CombinedAmounts);

            map.AddSplitMoney("Line23_1", pdf.Data.Line23?.CorrectedAmount);
            map.AddSplitMoney("Line23_2", pdf.Data.Line23?.OriginalAmount);
            map.AddSplitMoney("Line23_3", pdf.Data.Line23?.Difference);
            map.AddSplitMoney("Line23_4", pdf.Data.Line23?.TaxCorrection);

            map.AddSplitMoney("Line24_1", pdf.Data.Line24?.CorrectedAmount);
            map.AddSplitMoney("Line24_2", pdf.Data.Line24?.OriginalAmount);
            map.AddSplitMoney("Line24_3", pdf.Data.Line24?.Difference);
            map.AddSplitMoney("Line24_4", pdf.Data.Line24?.TaxCorrection);

            map.AddSplitMoney("Line25_1", pdf.Data.Line25?.CorrectedAmount);
            map.AddSplitMoney("Line25_2", pdf.Data.Line25?.OriginalAmount);
            map.AddSplitMoney("Line25_3", pdf.Data.Line25?.Difference);
            map.AddSplitMoney("Line25_4", pdf.Data.Line25?.TaxCorrection);

            map.AddSplitMoney("Line26_1", pdf.Data.Line26?.CorrectedAmount);
            map.AddSplitMoney("Line26_2", pdf.Data.Line26?.OriginalAmount);
            map.AddSplitMoney("Line26_3", pdf.Data.Line26?.Difference);
            map.AddSplitMoney("Line26_4", pdf.Data.Line26?.TaxCorrection);

            map.AddSplitMoney("Line26b_1", pdf.Data.Line26b?.CorrectedAmount);
            map.AddSplitMoney("Line26b_2", pdf.Data.Line26b?.OriginalAmount);
            map.AddSplitMoney("Line26b_3", pdf.Data.Line26b?.Difference);
            map.AddSplitMoney("Line26b_4", pdf.Data.Line26b?.TaxCorrection);

            map.AddSplitMoney("Line26c_1", pdf.Data.Line26c?.CorrectedAmount);
            map.AddSplitMoney("Line26c_2", pdf.Data.Line26c?.OriginalAmount);
            map.AddSplitMoney("Line26c_3", pdf.Data.Line26c?.Difference);
            map.AddSplitMoney("Line26c_4", pdf.Data.Line26c?.TaxCorrection);

            map.AddSplitMoney("COBRA_PREMIUM_ASSISTANCE_PAYMENTS_1", pdf.Data.CobraPremiumAssistancePayments?.CorrectedAmount);
            map.AddSplitMoney("COBRA_PREMIUM_ASSISTANCE_PAYMENTS_2", pdf.Data.CobraPremiumAssistancePayments?.OriginalAmount);
            map.AddSplitMoney("COBRA_PREMIUM_ASSISTANCE_PAYMENTS_3", pdf.Data.CobraPremiumAssistancePayments?.Difference);
            map.AddSplitMoney("COBRA_PREMIUM_ASSISTANCE_PAYMENTS_4", pdf.Data.CobraPremiumAssistancePayments?.TaxCorrection);

            // The number of individuals is a count, so it is formatted with "0" instead of
            // AddSplitMoney and has no tax-correction column; a missing row gives null text for
            // all three.
            map.Add("NUMBER_OF_INDIVIDUALS_PROVIDED_COBRA_ASSISTANCE_1", pdf.Data.NumberOfIndividualsProvidedCobraAssistance?.CorrectedAmount.ToString("0"));
            map.Add("NUMBER_OF_INDIVIDUALS_PROVIDED_COBRA_ASSISTANCE_2", pdf.Data.NumberOfIndividualsProvidedCobraAssistance?.OriginalAmount.ToString("0"));
            map.Add("NUMBER_OF_INDIVIDUALS_PROVIDED_COBRA_ASSISTANCE_3", pdf.Data.NumberOfIndividualsProvidedCobraAssistance?.Difference.ToString("0"));

            map.AddSplitMoney("Line27_4", pdf.Data.Total);

            map.AddSplitMoney("Line28_1", pdf.Data.Line28?.CorrectedAmount);
            map.AddSplitMoney("Line28_2", pdf.Data.Line28?.OriginalAmount);
            map.AddSplitMoney("Line28_3", pdf.Data.Line28?.Difference);

            map.AddSplitMoney("Line29_1", pdf.Data.Line29?.CorrectedAmount);
            map.AddSplitMoney("Line29_2", pdf.Data.Line29?.OriginalAmount);
            map.AddSplitMoney("Line29_3", pdf.Data.Line29?.Difference);

            map.AddSplitMoney("Line30_1", pdf.Data.Line30?.CorrectedAmount);
            map.AddSplitMoney("Line30_2", pdf.Data.Line30?.OriginalAmount);
            map.AddSplitMoney("Line30_3", pdf.Data.Line30?.Difference);

            map.AddSplitMoney("Line31_1", pdf.Data.Line31?.CorrectedAmount);
            map.AddSplitMoney("Line31_2", pdf.Data.Line31?.OriginalAmount);
            map.AddSplitMoney("Line31_3", pdf.Data.Line31?.Difference);

            map.AddSplitMoney("Line32_1", pdf.Data.Line32?.CorrectedAmount);
            map.AddSplitMoney("Line32_2", pdf.Data.Line32?.OriginalAmount);
            map.AddSplitMoney("Line32_3", pdf.Data.Line32?.Difference);

            map.AddSplitMoney("Line33_1", pdf.Data.Line33?.CorrectedAmount);
            map.AddSplitMoney("Line33_2", pdf.Data.Line33?.OriginalAmount);
            map.AddSplitMoney("Line33_3", pdf.Data.Line33?.Difference);

            map.AddSplitMoney("Line34_1", pdf.Data.Line34?.CorrectedAmount);
            map.AddSplitMoney("Line34_2", pdf.Data.Line34?.OriginalAmount);
            map.AddSplitMoney("Line34_3", pdf.Data.Line34?.Difference);

            map.AddSplitMoney("Line35_1", pdf.Data.Line35?.CorrectedAmount);
            map.AddSplitMoney("Line35_2", pdf.Data.Line35?.OriginalAmount);
            map.AddSplitMoney("Line35_3", pdf.Data.Line35?.Difference);

            map.AddSplitMoney("Line36_1", pdf.Data.Line36?.CorrectedAmount);
            map.AddSplitMoney("Line36_2", pdf.Data.Line36?.OriginalAmount);
            map.AddSplitMoney("Line36_3", pdf.Data.Line36?.Difference);

            map.AddSplitMoney("Line37_1", pdf.Data.Line37?.CorrectedAmount);
            map.AddSplitMoney("Line37_2", pdf.Data.Line37?.OriginalAmount);
            map.AddSplitMoney("Line37_3", pdf.Data.Line37?.Difference);

            map.AddSplitMoney("Line38_1", pdf.Data.Line38?.CorrectedAmount);
            map.AddSplitMoney("Line38_2", pdf.Data.Line38?.OriginalAmount);
            map.AddSplitMoney("Line38_3", pdf.Data.Line38?.Difference);

            map.AddSplitMoney("Line39_1", pdf.Data.Line39?.CorrectedAmount);
            map.AddSplitMoney("Line39_2", pdf.Data.Line39?.OriginalAmount);
            map.AddSplitMoney("Line39_3", pdf.Data.Line39?.Difference);

            map.AddSplitMoney("Line40_1", pdf.Data.Line40?.CorrectedAmount);
            map.AddSplitMoney("Line40_2", pdf.Data.Line40?.OriginalAmount);
            map.AddSplitMoney("Line40_3", pdf.Data.Line40?.Difference);

            // The closing questions copy two boolean flags, and the free-text explanation is
            // written unchanged.
            map.AddCheckbox("CORRECTING_UNDER_OVER_AMOUNTS", pdf.Data.DoAnyCorrectionsIncludeBothUnderAndOverAmounts);
            map.AddCheckbox("CORRECTIONS_INVOLVE_RECLASSIFIED_WORKERS", pdf.Data.DoAnyCorrectionsInvolveReclassifiedWorkers);
            map.Add("EXPLANATION", pdf.Data.ExplanationForCorrections);

            // The signature date and the preparer date below both use the current date, only when
            // PrintDateOnForms is set, and are otherwise blank. In a .NET custom format the "/" is
            // replaced by the current culture's date separator.
            map.Add("SIGNATURE_DATE", pdf.Data.CompanyInformation.PrintDateOnForms ? DateTime.Now.ToString("MM/dd/yyyy") : string.Empty);
            // IRSContact is read without a null check, so it must be set before GetMaps is called.
            map.Add("CONTACT_NAME", pdf.IRSContact.CompleteName);
            map.Add("CONTACT_TITLE", pdf.IRSContact.Title);
            map.Add("CONTACT_PHONE", pdf.IRSContact.MainPhone);
            map.Add("PREPARER_DATE", pdf.Data.CompanyInformation.PrintDateOnForms ? DateTime.Now.ToString("MM/dd/yyyy") : string.Empty);

            // With no preparer, none of the preparer fields are added at all, so they stay at the
            // form's defaults rather than being blanked.
            if (pdf.Preparer != null)
            {
                // Add returns the map, which lets the self-employed checkbox be chained onto the
                // same statement.
                map.Add("PREPARER_NAME", pdf.Preparer.CompleteName).AddCheckbox("PREPARER_SELF_EMPLOYED", pdf.Preparer.PreparerType == PreparerType.SelfEmployed);
                // A self-employed preparer has no firm, so the company field shows the preparer's
                // own name; every other preparer type shows CompanyName.
                map.Add("PREPARER_COMPANY_NAME", pdf.Preparer.PreparerType != PreparerType.SelfEmployed ? pdf.Preparer.CompanyName : pdf.Preparer.CompleteName);
                // PINS and its PhysicalAddress are dereferenced directly for the address fields,
                // so they must be present whenever a preparer is set.
                map.Add("PREPARER_ADDRESS", pdf.Preparer.PINS.PhysicalAddress.Street);
                map.Add("PREPARER_CITY", pdf.Preparer.PINS.PhysicalAddress.City);
                map.Add("PREPARER_STATE", pdf.Preparer.PINS.PhysicalAddress.State);
                map.Add("PREPARER_ZIP", pdf.Preparer.PINS.PhysicalAddress.Zip);
                map.Add("PREPARER_PHONE", pdf.Preparer.Phone);
                // The preparer's SSN field goes through the ToEIN extension before it is written
                // to the EIN field.
                map.Add("PREPARER_EIN", pdf.Preparer.SSN.ToEIN());
                map.Add("PREPARER_PTIN", pdf.Preparer.PINS?.PTIN);
            }

            // The caller receives the filled map.
            return map;
        }
    }
}
