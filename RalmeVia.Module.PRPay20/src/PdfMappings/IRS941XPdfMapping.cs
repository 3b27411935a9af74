/*
 * Turns one correction-return record into named field values for a multi-page fillable PDF. It
 * covers company identity, quarter and year, the error discovery date, process and certification
 * checkboxes, four-column money lines, the explanation, signatures and an optional preparer.
 * GetMaps creates a fresh MapDefinitions and fills it through one long fluent chain of text,
 * checkbox and split-money entries. When a preparer is present, a second chain adds the preparer
 * fields before the same object is returned. Nothing is kept between calls. The only shared piece
 * is the money options constant that most amount fields pass.
 */
using System;
using RalmeVia.Module.PRPay20.PdfMappings.Entities;
using PdfEngine;
using RalmeVia.Module.PRPay20.Data.Enums;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay20.PdfMappings
{
    /// <summary>
    /// Has no fields except one constant, so GetMaps can be called from any number of places
    /// without setup or call order. Every key is a string literal written here, so a renamed or
    /// mistyped key simply yields an entry under that new name.
    /// </summary>
    internal static class IRS941XPdfMapping
    {
        /// <summary>
        /// Options value passed by every per-column money field, those ending _1 to _4, and is
        /// written as a raw numeric cast. Those suffixes take CorrectedAmount, OriginalAmount,
        /// Difference and TaxCorrection in that order. The Line28 to Line34 groups map only the
        /// first three. COLUMN4COMBINED_AMOUNTS and TOTAL are single values cast to decimal? and
        /// use the overload without options. Changing this one constant changes how all column
        /// amounts are mapped at once.
        /// </summary>
        private const MoneyMapOptions SplitMoneyOptions = (MoneyMapOptions)2;

        /// <summary>
        /// Dereferences pdf, pdf.Data, its CompanyInformation and PostalAddress, and pdf.IRSContact
        /// directly, so each must be non-null. Ein must be non-null with at least two characters,
        /// or Substring throws. Only Preparer and the individual money line objects are
        /// null-checked. _SAMPLE gets a repeated watermark string when HasWatermark is true and an
        /// empty string otherwise. SIGNATURE_DATE and PREPARER_DATE are today's date in MM/dd/yyyy
        /// only when PrintDateOnForms is true, and empty otherwise. In that format the slash is the
        /// current culture's date separator.
        /// </summary>
        public static MapDefinitions GetMaps(IRS941XPdf pdf)
        {
            // A new collection per call, so maps built for different forms never share entries.
            var maps = new MapDefinitions();
            // Ein is split after two characters, so "123456789" gives EIN1 "12" and EIN2
            // "3456789", while PAGE2_EIN and PAGE3_EIN get it whole. ADDRESS_1 joins Street and
            // Urbanization with one space, leaving a trailing space when Urbanization is empty.
            // Only the domestic CITY/STATE/ZIP or the foreign F_ group is filled, and the other
            // gets empty strings. A Quarter outside 1 to 4 checks no quarter box. A null
            // DateWhenErrorsDiscovered gives today's month, day and year. QUALIFIEDSMALLBUS_*
            // reads TaxCreditsResearchActivities.
            maps
                .Add("_SAMPLE", pdf.HasWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE" : string.Empty)
                .Add("EIN1", pdf.Data.CompanyInformation.Ein.Substring(0, 2))
                .Add("EIN2", pdf.Data.CompanyInformation.Ein.Substring(2))
                .Add("NAME", pdf.Data.CompanyInformation.Name)
                .Add("COMMERCIAL_NAME", pdf.Data.CompanyInformation.Name)
                .Add("ADDRESS_1", pdf.Data.CompanyInformation.PostalAddress.Street + " " + pdf.Data.CompanyInformation.PostalAddress.Urbanization)
                .Add("ADDRESS_CITY", pdf.Data.CompanyInformation.PostalAddress.IsForeign ? string.Empty : pdf.Data.CompanyInformation.PostalAddress.City)
                .Add("ADDRESS_STATE", pdf.Data.CompanyInformation.PostalAddress.IsForeign ? string.Empty : pdf.Data.CompanyInformation.PostalAddress.State)
                .Add("ADDRESS_ZIP", pdf.Data.CompanyInformation.PostalAddress.IsForeign ? string.Empty : pdf.Data.CompanyInformation.PostalAddress.Zip)
                .Add("ADDRESS_F_COUNTRY", pdf.Data.CompanyInformation.PostalAddress.IsForeign ? pdf.Data.CompanyInformation.PostalAddress.Country : string.Empty)
                .Add("ADDRESS_F_CITY", pdf.Data.CompanyInformation.PostalAddress.IsForeign ? pdf.Data.CompanyInformation.PostalAddress.City : string.Empty)
                .Add("ADDRESS_F_ZIP", pdf.Data.CompanyInformation.PostalAddress.IsForeign ? pdf.Data.CompanyInformation.PostalAddress.Zip : string.Empty)
                .AddCheckbox("QUARTER_1", pdf.Data.Quarter == 1)
                .AddCheckbox("QUARTER_2", pdf.Data.Quarter == 2)
                .AddCheckbox("QUARTER_3", pdf.Data.Quarter == 3)
                .AddCheckbox("QUARTER_4", pdf.Data.Quarter == 4)
                .Add("YEAR", pdf.Data.Year.ToString())
                .Add("ERROR_MONTH", (pdf.Data.DateWhenErrorsDiscovered ?? DateTime.Now).Month.ToString())
                .Add("ERROR_DAY", (pdf.Data.DateWhenErrorsDiscovered ?? DateTime.Now).Day.ToString())
                .Add("ERROR_YEAR", (pdf.Data.DateWhenErrorsDiscovered ?? DateTime.Now).Year.ToString())
                .AddCheckbox("PROCESS_ADJUSTMENT", pdf.Data.Process == IRS941XProcessType.Adjustment)
                .AddCheckbox("PROCESS_CLAIM", pdf.Data.Process == IRS941XProcessType.Claim)
                .AddCheckbox("FILING_AS_REQUIRED", pdf.Data.CertifyFilingAsRequired)
                .AddCheckbox("DID_RETURN_TAX_AMOUNTS", pdf.Data.HaveReturnedTaxAmountsToEmployees)
                .AddCheckbox("ADJ_APPLY_TO_EMPLOYER_PORTION", pdf.Data.AdjustmentsOnlyApplyToEmployerPortion)
                .AddCheckbox("ADJ_FOR_UNRET_SS_MC", pdf.Data.AdjustmentIsForUnretainedSSOrMC)
                .AddCheckbox("DID_RETURN_EXCESS", pdf.Data.HasReturnedExcess)
                .AddCheckbox("HAS_WRITTEN_PERMISSION", pdf.Data.HasWrittenPermissionFromAffectedEmployees)
                .AddCheckbox("CLAIM_FOR_EMPLOYER_PORTION", pdf.Data.ClaimCorrespondsToEmployerPortion)
                .AddCheckbox("CLAIM_FOR_UNRETAINED_SS_MC", pdf.Data.ClaimIsForUnretainedSSorMC)
                .Add("PAGE2_COMPANY_NAME", pdf.Data.CompanyInformation.Name)
                .Add("PAGE3_COMPANY_NAME", pdf.Data.CompanyInformation.Name)
                .Add("PAGE2_EIN", pdf.Data.CompanyInformation.Ein)
                .Add("PAGE3_EIN", pdf.Data.CompanyInformation.Ein)
                .Add("PAGE2_QUARTER", pdf.Data.Quarter.ToString())
                .Add("PAGE3_QUARTER", pdf.Data.Quarter.ToString())
                .Add("PAGE2_YEAR", pdf.Data.Year.ToString())
                .Add("PAGE3_YEAR", pdf.Data.Year.ToString())
                .AddSplitMoney("TAXABLE_SSWAGES_1", pdf.Data.TaxableSSWages?.CorrectedAmount, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("TAXABLE_SSWAGES_2", pdf.Data.TaxableSSWages?.OriginalAmount, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("TAXABLE_SSWAGES_3", pdf.Data.TaxableSSWages?.Difference, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("TAXABLE_SSWAGES_4", pdf.Data.TaxableSSWages?.TaxCorrection, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("Line9_1", pdf.Data.Line9?.CorrectedAmount, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("Line9_2", pdf.Data.Line9?.OriginalAmount, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("Line9_3", pdf.Data.Line9?.Difference, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("Line9_4", pdf.Data.Line9?.TaxCorrection, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("Line10_1", pdf.Data.Line10?.CorrectedAmount, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("Line10_2", pdf.Data.Line10?.OriginalAmount, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("Line10_3", pdf.Data.Line10?.Difference, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("Line10_4", pdf.Data.Line10?.TaxCorrection, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("TAXABLE_SSTIPS_1", pdf.Data.TaxableSSTips?.CorrectedAmount, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("TAXABLE_SSTIPS_2", pdf.Data.TaxableSSTips?.OriginalAmount, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("TAXABLE_SSTIPS_3", pdf.Data.TaxableSSTips?.Difference, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("TAXABLE_SSTIPS_4", pdf.Data.TaxableSSTips?.TaxCorrection, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("TAXABLE_MCWAGES_1", pdf.Data.TaxableMCWages?.CorrectedAmount, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("TAXABLE_MCWAGES_2", pdf.Data.TaxableMCWages?.OriginalAmount, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("TAXABLE_MCWAGES_3", pdf.Data.TaxableMCWages?.Difference, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("TAXABLE_MCWAGES_4", pdf.Data.TaxableMCWages?.TaxCorrection, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("TAXABLE_WAGES_TIPS_SUBJECT_TO_ADDITIONAL_MC_1", pdf.Data.TaxableWagesTipsSubjectToAdditionalMC?.CorrectedAmount, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("TAXABLE_WAGES_TIPS_SUBJECT_TO_ADDITIONAL_MC_2", pdf.Data.TaxableWagesTipsSubjectToAdditionalMC?.OriginalAmount, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("TAXABLE_WAGES_TIPS_SUBJECT_TO_ADDITIONAL_MC_3", pdf.Data.TaxableWagesTipsSubjectToAdditionalMC?.Difference, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("TAXABLE_WAGES_TIPS_SUBJECT_TO_ADDITIONAL_MC_4", pdf.Data.TaxableWagesTipsSubjectToAdditionalMC?.TaxCorrection, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("TAX_ON_UNREPORTED_TIPS_1", pdf.Data.TaxOnUnreportedTips?.CorrectedAmount, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("TAX_ON_UNREPORTED_TIPS_2", pdf.Data.TaxOnUnreportedTips?.OriginalAmount, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("TAX_ON_UNREPORTED_TIPS_3", pdf.Data.TaxOnUnreportedTips?.Difference, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("TAX_ON_UNREPORTED_TIPS_4", pdf.Data.TaxOnUnreportedTips?.TaxCorrection, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("TAX_ADJUSTMENTS_1", pdf.Data.TaxAdjustments?.CorrectedAmount, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("TAX_ADJUSTMENTS_2", pdf.Data.TaxAdjustments?.OriginalAmount, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("TAX_ADJUSTMENTS_3", pdf.Data.TaxAdjustments?.Difference, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("TAX_ADJUSTMENTS_4", pdf.Data.TaxAdjustments?.TaxCorrection, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("QUALIFIEDSMALLBUS_1", pdf.Data.TaxCreditsResearchActivities?.CorrectedAmount, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("QUALIFIEDSMALLBUS_2", pdf.Data.TaxCreditsResearchActivities?.OriginalAmount, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("QUALIFIEDSMALLBUS_3", pdf.Data.TaxCreditsResearchActivities?.Difference, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("QUALIFIEDSMALLBUS_4", pdf.Data.TaxCreditsResearchActivities?.TaxCorrection, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("Line17_1", pdf.Data.Line17?.CorrectedAmount, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("Line17_2", pdf.Data.Line17?.OriginalAmount, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("Line17_3", pdf.Data.Line17?.Difference, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("Line17_4", pdf.Data.Line17?.TaxCorrection, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("Line18_1", pdf.Data.Line18?.CorrectedAmount, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("Line18_2", pdf.Data.Line18?.OriginalAmount, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("Line18_3", pdf.Data.Line18?.Difference, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("Line18_4", pdf.Data.Line18?.TaxCorrection, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("SPECIAL_ADDITION_WAGES_SSTAX_1", pdf.Data.SpecialAdditionWagesSSTax?.CorrectedAmount, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("SPECIAL_ADDITION_WAGES_SSTAX_2", pdf.Data.SpecialAdditionWagesSSTax?.OriginalAmount, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("SPECIAL_ADDITION_WAGES_SSTAX_3", pdf.Data.SpecialAdditionWagesSSTax?.Difference, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("SPECIAL_ADDITION_WAGES_SSTAX_4", pdf.Data.SpecialAdditionWagesSSTax?.TaxCorrection, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("SPECIAL_ADDITION_WAGES_MCTAX_1", pdf.Data.SpecialAdditionWagesMCTax?.CorrectedAmount, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("SPECIAL_ADDITION_WAGES_MCTAX_2", pdf.Data.SpecialAdditionWagesMCTax?.OriginalAmount, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("SPECIAL_ADDITION_WAGES_MCTAX_3", pdf.Data.SpecialAdditionWagesMCTax?.Difference, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("SPECIAL_ADDITION_WAGES_MCTAX_4", pdf.Data.SpecialAdditionWagesMCTax?.TaxCorrection, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("SPECIAL_ADDITION_WAGES_ADDITIONAL_MCTAX_1", pdf.Data.SpecialAdditionWagesAdditionalMCTax?.CorrectedAmount, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("SPECIAL_ADDITION_WAGES_ADDITIONAL_MCTAX_2", pdf.Data.SpecialAdditionWagesAdditionalMCTax?.OriginalAmount, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("SPECIAL_ADDITION_WAGES_ADDITIONAL_MCTAX_3", pdf.Data.SpecialAdditionWagesAdditionalMCTax?.Difference, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("SPECIAL_ADDITION_WAGES_ADDITIONAL_MCTAX_4", pdf.Data.SpecialAdditionWagesAdditionalMCTax?.TaxCorrection, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("COLUMN4COMBINED_AMOUNTS", (decimal?)pdf.Data.Column4CombinedAmounts, "DEC", 2)
                .AddSplitMoney("Line24_1", pdf.Data.Line24?.CorrectedAmount, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("Line24_2", pdf.Data.Line24?.OriginalAmount, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("Line24_3", pdf.Data.Line24?.Difference, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("Line24_4", pdf.Data.Line24?.TaxCorrection, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("Line25_1", pdf.Data.Line25?.CorrectedAmount, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("Line25_2", pdf.Data.Line25?.OriginalAmount, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("Line25_3", pdf.Data.Line25?.Difference, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("Line25_4", pdf.Data.Line25?.TaxCorrection, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("Line26_1", pdf.Data.Line26?.CorrectedAmount, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("Line26_2", pdf.Data.Line26?.OriginalAmount, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("Line26_3", pdf.Data.Line26?.Difference, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("Line26_4", pdf.Data.Line26?.TaxCorrection, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("TOTAL", (decimal?)pdf.Data.Total, "DEC", 2)
                .AddSplitMoney("Line28_1", pdf.Data.Line28?.CorrectedAmount, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("Line28_2", pdf.Data.Line28?.OriginalAmount, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("Line28_3", pdf.Data.Line28?.Difference, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("Line29_1", pdf.Data.Line29?.CorrectedAmount, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("Line29_2", pdf.Data.Line29?.OriginalAmount, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("Line29_3", pdf.Data.Line29?.Difference, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("Line30_1", pdf.Data.Line30?.CorrectedAmount, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("Line30_2", pdf.Data.Line30?.OriginalAmount, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("Line30_3", pdf.Data.Line30?.Difference, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("Line31_1", pdf.Data.Line31?.CorrectedAmount, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("Line31_2", pdf.Data.Line31?.OriginalAmount, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("Line31_3", pdf.Data.Line31?.Difference, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("Line32_1", pdf.Data.Line32?.CorrectedAmount, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("Line32_2", pdf.Data.Line32?.OriginalAmount, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("Line32_3", pdf.Data.Line32?.Difference, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("Line33A_1", pdf.Data.Line33A?.CorrectedAmount, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("Line33A_2", pdf.Data.Line33A?.OriginalAmount, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("Line33A_3", pdf.Data.Line33A?.Difference, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("Line33B_1", pdf.Data.Line33B?.CorrectedAmount, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("Line33B_2", pdf.Data.Line33B?.OriginalAmount, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("Line33B_3", pdf.Data.Line33B?.Difference, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("Line34_1", pdf.Data.Line34?.CorrectedAmount, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("Line34_2", pdf.Data.Line34?.OriginalAmount, SplitMoneyOptions, "DEC", 2)
                .AddSplitMoney("Line34_3", pdf.Data.Line34?.Difference, SplitMoneyOptions, "DEC", 2)
                .AddCheckbox("CORRECTING_UNDER_OVER_AMOUNTS", pdf.Data.DoAnyCorrectionsIncludeBothUnderAndOverAmounts)
                .AddCheckbox("CORRECTIONS_INVOLVE_RECLASSIFIED_WORKERS", pdf.Data.DoAnyCorrectionsInvolveReclassifiedWorkers)
                .Add("EXPLANATION", pdf.Data.ExplanationForCorrections)
                .Add("SIGNATURE_DATE", pdf.Data.CompanyInformation.PrintDateOnForms ? DateTime.Now.ToString("MM/dd/yyyy") : string.Empty)
                .Add("CONTACT_NAME", pdf.IRSContact.CompleteName)
                .Add("CONTACT_TITLE", pdf.IRSContact.Title)
                .Add("CONTACT_PHONE", pdf.IRSContact.MainPhone)
                .Add("PREPARER_DATE", pdf.Data.CompanyInformation.PrintDateOnForms ? DateTime.Now.ToString("MM/dd/yyyy") : string.Empty);

            // Preparer fields are added only when a preparer is set. Without one, no PREPARER_NAME
            // through PREPARER_PTIN entries exist, though PREPARER_DATE from the main chain is
            // still written. Inside the block, Preparer.PINS and its PhysicalAddress are
            // dereferenced directly and must be non-null.
            if (pdf.Preparer != null)
            {
                // PREPARER_COMPANY_NAME takes the preparer's CompleteName when PreparerType equals
                // the enum's default value, and CompanyName for any other type. The self-employed
                // box is checked only for SelfEmployed. PREPARER_EIN comes from the SSN property
                // through the ToEIN extension. The address fields come from the physical address
                // on PINS, not from the company's postal address used on page one.
                maps
                    .Add("PREPARER_NAME", pdf.Preparer.CompleteName)
                    .AddCheckbox("PREPARER_SELF_EMPLOYED", pdf.Preparer.PreparerType == PreparerType.SelfEmployed)
                    .Add("PREPARER_COMPANY_NAME", pdf.Preparer.PreparerType == default(PreparerType) ? pdf.Preparer.CompleteName : pdf.Preparer.CompanyName)
                    .Add("PREPARER_ADDRESS", pdf.Preparer.PINS.PhysicalAddress.Street)
                    .Add("PREPARER_CITY", pdf.Preparer.PINS.PhysicalAddress.City)
                    .Add("PREPARER_STATE", pdf.Preparer.PINS.PhysicalAddress.State)
                    .Add("PREPARER_ZIP", pdf.Preparer.PINS.PhysicalAddress.Zip)
                    .Add("PREPARER_PHONE", pdf.Preparer.Phone)
                    .Add("PREPARER_EIN", pdf.Preparer.SSN.ToEIN())
                    .Add("PREPARER_PTIN", pdf.Preparer.PINS.PTIN);
            }

            // Neither chain's return value is kept, so the entries must live in the instance
            // created at the start. Callers receive that same object.
            return maps;
        }
    }
}
