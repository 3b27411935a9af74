/*
 * Builds the table of form-field values used to fill an IRS 941-X PDF from an IRS941XPdf object.
 * The single static method reads pdf.Data, pdf.IRSContact and pdf.Preparer and adds each field to
 * a new MapDefinitions. Plain text goes through Add, yes/no boxes go through AddCheckbox, and
 * money cells go through AddSplitMoney. Most optional pieces (company information, address, line
 * objects, contact, preparer details) are null-guarded so that a missing piece becomes an empty
 * string or a null amount. The fallback date and the printed dates come from the local clock at
 * the moment of the call.
 */
using System;
using System.Linq;
using PdfEngine;
using RalmeVia.Module.PRPay26.PdfMappings.Entities;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay26.PdfMappings
{
    /// <summary>
    /// Holds no fields, so each call to GetMaps depends only on its argument and the current time.
    /// </summary>
    static class IRS941XPdfMapping
    {
        /// <summary>
        /// pdf and pdf.Data are dereferenced without checks and must be non-null.
        /// CompanyInformation, PostalAddress, IRSContact, Preparer and each line object may be
        /// null, and the ?. guards absorb that.
        /// </summary>
        public static MapDefinitions GetMaps(IRS941XPdf pdf)
        {
            var maps = new MapDefinitions();

            // Fills the watermark field with repeated text only when HasWatermark is set.
            // Otherwise the field is given an empty string so it prints blank.
            maps.Add("_SAMPLE", pdf.HasWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE" : string.Empty);

            // Employer Information
            maps.Add("EIN1", pdf.Data.CompanyInformation?.Ein == null || pdf.Data.CompanyInformation.Ein.Length < 2 ? 
                string.Empty : pdf.Data.CompanyInformation.Ein.Substring(0, 2));
            // The EIN is split at index 2 into two fields. For example, "123456789" gives EIN1
            // "12" and EIN2 "3456789". Any EIN shorter than two characters leaves both fields
            // empty. A two-character EIN fills EIN1 and leaves EIN2 empty, and the guard also
            // keeps Substring(2) from running on a one-character string, where it would throw.
            maps.Add("EIN2", pdf.Data.CompanyInformation?.Ein == null || pdf.Data.CompanyInformation.Ein.Length <= 2 ? 
                string.Empty : pdf.Data.CompanyInformation.Ein.Substring(2));
            // NAME and COMMERCIAL_NAME on the next line both take the same Name value.
            maps.Add("NAME", pdf.Data.CompanyInformation?.Name ?? string.Empty);
            maps.Add("COMMERCIAL_NAME", pdf.Data.CompanyInformation?.Name ?? string.Empty);
            
            // Address
            maps.Add("ADDRESS_1", pdf.Data.CompanyInformation?.PostalAddress == null ? 
                string.Empty : pdf.Data.CompanyInformation.PostalAddress.Street + " " + pdf.Data.CompanyInformation.PostalAddress.Urbanization);
            // ADDRESS_1, just above, is filled whether or not the address is foreign: it joins
            // Street and Urbanization with a space. A null Urbanization concatenates as empty,
            // leaving "Street " with a trailing space. From here on IsForeign picks one of two
            // field sets. Domestic City, State and Zip are filled only when the address is not
            // foreign.
            maps.Add("ADDRESS_CITY", pdf.Data.CompanyInformation?.PostalAddress == null || pdf.Data.CompanyInformation.PostalAddress.IsForeign ? 
                string.Empty : pdf.Data.CompanyInformation.PostalAddress.City);
            maps.Add("ADDRESS_STATE", pdf.Data.CompanyInformation?.PostalAddress == null || pdf.Data.CompanyInformation.PostalAddress.IsForeign ? 
                string.Empty : pdf.Data.CompanyInformation.PostalAddress.State);
            maps.Add("ADDRESS_ZIP", pdf.Data.CompanyInformation?.PostalAddress == null || pdf.Data.CompanyInformation.PostalAddress.IsForeign ? 
                string.Empty : pdf.Data.CompanyInformation.PostalAddress.Zip);
            // This is the mirror of the block above: Country, City and Zip go to the F_ fields
            // only when IsForeign is true. For any given address, one of the two sets is therefore
            // always blank.
            maps.Add("ADDRESS_F_COUNTRY", pdf.Data.CompanyInformation?.PostalAddress == null || !pdf.Data.CompanyInformation.PostalAddress.IsForeign ? 
                string.Empty : pdf.Data.CompanyInformation.PostalAddress.Country);
            maps.Add("ADDRESS_F_CITY", pdf.Data.CompanyInformation?.PostalAddress == null || !pdf.Data.CompanyInformation.PostalAddress.IsForeign ? 
                string.Empty : pdf.Data.CompanyInformation.PostalAddress.City);
            maps.Add("ADDRESS_F_ZIP", pdf.Data.CompanyInformation?.PostalAddress == null || !pdf.Data.CompanyInformation.PostalAddress.IsForeign ? 
                string.Empty : pdf.Data.CompanyInformation.PostalAddress.Zip);

            // Return Quarter, Year, Date
            maps.AddCheckbox("QUARTER_1", pdf.Data.Quarter == 1);
            // Each quarter box compares Quarter with its own number. A value from 1 to 4 ticks
            // exactly one box, and any other value ticks none.
            maps.AddCheckbox("QUARTER_2", pdf.Data.Quarter == 2);
            maps.AddCheckbox("QUARTER_3", pdf.Data.Quarter == 3);
            maps.AddCheckbox("QUARTER_4", pdf.Data.Quarter == 4);

            // YEAR is the raw number as text, with no padding or range check.
            maps.Add("YEAR", pdf.Data.Year.ToString());
            // When DateWhenErrorsDiscovered is null, the current local date stands in. The month,
            // day and year are each written as unpadded numbers, so March becomes "3", not "03".
            maps.Add("ERROR_MONTH", (pdf.Data.DateWhenErrorsDiscovered ?? DateTime.Now).Month.ToString());
            maps.Add("ERROR_DAY", (pdf.Data.DateWhenErrorsDiscovered ?? DateTime.Now).Day.ToString());
            maps.Add("ERROR_YEAR", (pdf.Data.DateWhenErrorsDiscovered ?? DateTime.Now).Year.ToString());

            // There is one box per process type. A Process value other than Adjustment or Claim
            // leaves both boxes unticked.
            maps.AddCheckbox("PROCESS_ADJUSTMENT", pdf.Data.Process == Data.Enums.IRS941XProcessType.Adjustment);
            maps.AddCheckbox("PROCESS_CLAIM", pdf.Data.Process == Data.Enums.IRS941XProcessType.Claim);

            // The three third-party flags are mapped independently, and nothing here stops more
            // than one being ticked.
            maps.AddCheckbox("SECTION3504AGENT_Y", pdf.Data.IsSection3504Agent);
            maps.AddCheckbox("CPEO_Y", pdf.Data.IsCPEO);
            maps.AddCheckbox("OTHERTHIRDPARTY_Y", pdf.Data.IsOtherThirdParty);

            maps.AddCheckbox("CERTIFYFILINGASREQUIRED_Y", pdf.Data.CertifyFilingAsRequired);

            // These certification boxes are written from their flags whatever Process holds. This
            // mapping does not tie them to the Adjustment box.
            maps.AddCheckbox("DID_RETURN_TAX_AMOUNTS", pdf.Data.HaveReturnedTaxAmountsToEmployees);
            maps.AddCheckbox("ADJ_APPLY_TO_EMPLOYER_PORTION", pdf.Data.AdjustmentsOnlyApplyToEmployerPortion);
            maps.AddCheckbox("ADJ_FOR_UNRET_SS_MC", pdf.Data.AdjustmentIsForUnretainedSSOrMC);

            // The claim-side certification boxes are likewise written from their flags regardless
            // of the Claim box.
            maps.AddCheckbox("DID_RETURN_EXCESS", pdf.Data.HasReturnedExcess);
            maps.AddCheckbox("HAS_WRITTEN_PERMISSION", pdf.Data.HasWrittenPermissionFromAffectedEmployees);
            maps.AddCheckbox("CLAIM_FOR_EMPLOYER_PORTION", pdf.Data.ClaimCorrespondsToEmployerPortion);
            maps.AddCheckbox("CLAIM_FOR_UNRETAINED_SS_MC", pdf.Data.ClaimIsForUnretainedSSorMC);

            // Page 2

            maps.Add("PAGE2_COMPANY_NAME", pdf.Data.CompanyInformation?.Name ?? string.Empty);
            // The page headers repeat the identity fields. Unlike page 1, the EIN is written
            // whole, not split, and Quarter is written as its number, so an out-of-range quarter
            // still prints here.
            maps.Add("PAGE3_COMPANY_NAME", pdf.Data.CompanyInformation?.Name ?? string.Empty);
            maps.Add("PAGE2_EIN", pdf.Data.CompanyInformation?.Ein ?? string.Empty);
            maps.Add("PAGE3_EIN", pdf.Data.CompanyInformation?.Ein ?? string.Empty);
            maps.Add("PAGE2_QUARTER", pdf.Data.Quarter.ToString());
            maps.Add("PAGE3_QUARTER", pdf.Data.Quarter.ToString());
            maps.Add("PAGE2_YEAR", pdf.Data.Year.ToString());
            maps.Add("PAGE3_YEAR", pdf.Data.Year.ToString());
            
            // Each correction line uses four cells, with suffixes _1 to _4 taking CorrectedAmount,
            // OriginalAmount, Difference and TaxCorrection. The ?. passes a null amount when the
            // line object is missing rather than throwing. How a null or a value is split into
            // cells is decided inside AddSplitMoney.
            maps.AddSplitMoney("TAXABLE_SSWAGES_1", pdf.Data.TaxableSSWages?.CorrectedAmount);
            maps.AddSplitMoney("TAXABLE_SSWAGES_2", pdf.Data.TaxableSSWages?.OriginalAmount);
            maps.AddSplitMoney("TAXABLE_SSWAGES_3", pdf.Data.TaxableSSWages?.Difference);
            maps.AddSplitMoney("TAXABLE_SSWAGES_4", pdf.Data.TaxableSSWages?.TaxCorrection);
            maps.AddSplitMoney("Line9_1", pdf.Data.Line9?.CorrectedAmount);
            maps.AddSplitMoney("Line9_2", pdf.Data.Line9?.OriginalAmount);
            maps.AddSplitMoney("Line9_3", pdf.Data.Line9?.Difference);
            maps.AddSplitMoney("Line9_4", pdf.Data.Line9?.TaxCorrection);
            // Line9 and Line10 follow the same four-cell pattern, with field names built from the
            // line number rather than a description.
            maps.AddSplitMoney("Line10_1", pdf.Data.Line10?.CorrectedAmount);
            maps.AddSplitMoney("Line10_2", pdf.Data.Line10?.OriginalAmount);
            maps.AddSplitMoney("Line10_3", pdf.Data.Line10?.Difference);
            maps.AddSplitMoney("Line10_4", pdf.Data.Line10?.TaxCorrection);
            maps.AddSplitMoney("TAXABLE_SSTIPS_1", pdf.Data.TaxableSSTips?.CorrectedAmount);
            maps.AddSplitMoney("TAXABLE_SSTIPS_2", pdf.Data.TaxableSSTips?.OriginalAmount);
            maps.AddSplitMoney("TAXABLE_SSTIPS_3", pdf.Data.TaxableSSTips?.Difference);
            maps.AddSplitMoney("TAXABLE_SSTIPS_4", pdf.Data.TaxableSSTips?.TaxCorrection);
            maps.AddSplitMoney("TAXABLE_MCWAGES_1", pdf.Data.TaxableMCWages?.CorrectedAmount);
            maps.AddSplitMoney("TAXABLE_MCWAGES_2", pdf.Data.TaxableMCWages?.OriginalAmount);
            maps.AddSplitMoney("TAXABLE_MCWAGES_3", pdf.Data.TaxableMCWages?.Difference);
            maps.AddSplitMoney("TAXABLE_MCWAGES_4", pdf.Data.TaxableMCWages?.TaxCorrection);
            maps.AddSplitMoney("TAXABLE_WAGES_TIPS_SUBJECT_TO_ADDITIONAL_MC_1", pdf.Data.TaxableWagesTipsSubjectToAdditionalMC?.CorrectedAmount);
            maps.AddSplitMoney("TAXABLE_WAGES_TIPS_SUBJECT_TO_ADDITIONAL_MC_2", pdf.Data.TaxableWagesTipsSubjectToAdditionalMC?.OriginalAmount);
            maps.AddSplitMoney("TAXABLE_WAGES_TIPS_SUBJECT_TO_ADDITIONAL_MC_3", pdf.Data.TaxableWagesTipsSubjectToAdditionalMC?.Difference);
            maps.AddSplitMoney("TAXABLE_WAGES_TIPS_SUBJECT_TO_ADDITIONAL_MC_4", pdf.Data.TaxableWagesTipsSubjectToAdditionalMC?.TaxCorrection);
            maps.AddSplitMoney("TAX_ON_UNREPORTED_TIPS_1", pdf.Data.TaxOnUnreportedTips?.CorrectedAmount);
            maps.AddSplitMoney("TAX_ON_UNREPORTED_TIPS_2", pdf.Data.TaxOnUnreportedTips?.OriginalAmount);
            maps.AddSplitMoney("TAX_ON_UNREPORTED_TIPS_3", pdf.Data.TaxOnUnreportedTips?.Difference);
            maps.AddSplitMoney("TAX_ON_UNREPORTED_TIPS_4", pdf.Data.TaxOnUnreportedTips?.TaxCorrection);
            maps.AddSplitMoney("TAX_ADJUSTMENTS_1", pdf.Data.TaxAdjustments?.CorrectedAmount);
            maps.AddSplitMoney("TAX_ADJUSTMENTS_2", pdf.Data.TaxAdjustments?.OriginalAmount);
            maps.AddSplitMoney("TAX_ADJUSTMENTS_3", pdf.Data.TaxAdjustments?.Difference);
            maps.AddSplitMoney("TAX_ADJUSTMENTS_4", pdf.Data.TaxAdjustments?.TaxCorrection);
            // The QUALIFIEDSMALLBUS fields draw their amounts from TaxCreditsResearchActivities.
            // The link between a field and its data exists only in these calls.
            maps.AddSplitMoney("QUALIFIEDSMALLBUS_1", pdf.Data.TaxCreditsResearchActivities?.CorrectedAmount);
            maps.AddSplitMoney("QUALIFIEDSMALLBUS_2", pdf.Data.TaxCreditsResearchActivities?.OriginalAmount);
            maps.AddSplitMoney("QUALIFIEDSMALLBUS_3", pdf.Data.TaxCreditsResearchActivities?.Difference);
            maps.AddSplitMoney("QUALIFIEDSMALLBUS_4", pdf.Data.TaxCreditsResearchActivities?.TaxCorrection);
           
            maps.AddSplitMoney("Line17_1", pdf.Data.Line17?.CorrectedAmount);
            maps.AddSplitMoney("Line17_2", pdf.Data.Line17?.OriginalAmount);
            maps.AddSplitMoney("Line17_3", pdf.Data.Line17?.Difference);
            maps.AddSplitMoney("Line17_4", pdf.Data.Line17?.TaxCorrection);
            maps.AddSplitMoney("Line18_1", pdf.Data.Line18?.CorrectedAmount);
            maps.AddSplitMoney("Line18_2", pdf.Data.Line18?.OriginalAmount);
            maps.AddSplitMoney("Line18_3", pdf.Data.Line18?.Difference);
            maps.AddSplitMoney("Line18_4", pdf.Data.Line18?.TaxCorrection);
            maps.AddSplitMoney("Line18B_1", pdf.Data.Line18B?.CorrectedAmount);
            maps.AddSplitMoney("Line18B_2", pdf.Data.Line18B?.OriginalAmount);
            maps.AddSplitMoney("Line18B_3", pdf.Data.Line18B?.Difference);
            maps.AddSplitMoney("Line18B_4", pdf.Data.Line18B?.TaxCorrection);
            maps.AddSplitMoney("Line18C_1", pdf.Data.Line18C?.CorrectedAmount);
            maps.AddSplitMoney("Line18C_2", pdf.Data.Line18C?.OriginalAmount);
            maps.AddSplitMoney("Line18C_3", pdf.Data.Line18C?.Difference);
            maps.AddSplitMoney("Line18C_4", pdf.Data.Line18C?.TaxCorrection);
            maps.AddSplitMoney("Line18D_1", pdf.Data.Line18D?.CorrectedAmount);
            maps.AddSplitMoney("Line18D_2", pdf.Data.Line18D?.OriginalAmount);
            maps.AddSplitMoney("Line18D_3", pdf.Data.Line18D?.Difference);
            maps.AddSplitMoney("Line18D_4", pdf.Data.Line18D?.TaxCorrection);
            // Each of the three special-addition lines is mapped from its own property with the
            // same four columns.
            maps.AddSplitMoney("SPECIAL_ADDITION_WAGES_SSTAX_1", pdf.Data.SpecialAdditionWagesSSTax?.CorrectedAmount);
            maps.AddSplitMoney("SPECIAL_ADDITION_WAGES_SSTAX_2", pdf.Data.SpecialAdditionWagesSSTax?.OriginalAmount);
            maps.AddSplitMoney("SPECIAL_ADDITION_WAGES_SSTAX_3", pdf.Data.SpecialAdditionWagesSSTax?.Difference);
            maps.AddSplitMoney("SPECIAL_ADDITION_WAGES_SSTAX_4", pdf.Data.SpecialAdditionWagesSSTax?.TaxCorrection);
            maps.AddSplitMoney("SPECIAL_ADDITION_WAGES_MCTAX_1", pdf.Data.SpecialAdditionWagesMCTax?.CorrectedAmount);
            maps.AddSplitMoney("SPECIAL_ADDITION_WAGES_MCTAX_2", pdf.Data.SpecialAdditionWagesMCTax?.OriginalAmount);
            maps.AddSplitMoney("SPECIAL_ADDITION_WAGES_MCTAX_3", pdf.Data.SpecialAdditionWagesMCTax?.Difference);
            maps.AddSplitMoney("SPECIAL_ADDITION_WAGES_MCTAX_4", pdf.Data.SpecialAdditionWagesMCTax?.TaxCorrection);
            maps.AddSplitMoney("SPECIAL_ADDITION_WAGES_ADDITIONAL_MCTAX_1", pdf.Data.SpecialAdditionWagesAdditionalMCTax?.CorrectedAmount);
            maps.AddSplitMoney("SPECIAL_ADDITION_WAGES_ADDITIONAL_MCTAX_2", pdf.Data.SpecialAdditionWagesAdditionalMCTax?.OriginalAmount);
            maps.AddSplitMoney("SPECIAL_ADDITION_WAGES_ADDITIONAL_MCTAX_3", pdf.Data.SpecialAdditionWagesAdditionalMCTax?.Difference);
            maps.AddSplitMoney("SPECIAL_ADDITION_WAGES_ADDITIONAL_MCTAX_4", pdf.Data.SpecialAdditionWagesAdditionalMCTax?.TaxCorrection);
            // This field takes a single value, not a line object, and is the first call to pass
            // the extra arguments "DEC" and 2, which the four-cell calls omit. Their effect lives
            // in AddSplitMoney.
            maps.AddSplitMoney("COLUMN4COMBINED_AMOUNTS", pdf.Data.Column4CombinedAmounts, "DEC", 2);

            maps.AddSplitMoney("Line24_1", pdf.Data.Line24?.CorrectedAmount);
            maps.AddSplitMoney("Line24_2", pdf.Data.Line24?.OriginalAmount);
            maps.AddSplitMoney("Line24_3", pdf.Data.Line24?.Difference);
            maps.AddSplitMoney("Line24_4", pdf.Data.Line24?.TaxCorrection);
            maps.AddSplitMoney("Line25_1", pdf.Data.Line25?.CorrectedAmount);
            maps.AddSplitMoney("Line25_2", pdf.Data.Line25?.OriginalAmount);
            maps.AddSplitMoney("Line25_3", pdf.Data.Line25?.Difference);
            maps.AddSplitMoney("Line25_4", pdf.Data.Line25?.TaxCorrection);
            maps.AddSplitMoney("Line26_1", pdf.Data.Line26?.CorrectedAmount);
            maps.AddSplitMoney("Line26_2", pdf.Data.Line26?.OriginalAmount);
            maps.AddSplitMoney("Line26_3", pdf.Data.Line26?.Difference);
            maps.AddSplitMoney("Line26_4", pdf.Data.Line26?.TaxCorrection);
            maps.AddSplitMoney("Line26B_1", pdf.Data.Line26B?.CorrectedAmount);
            maps.AddSplitMoney("Line26B_2", pdf.Data.Line26B?.OriginalAmount);
            maps.AddSplitMoney("Line26B_3", pdf.Data.Line26B?.Difference);
            maps.AddSplitMoney("Line26B_4", pdf.Data.Line26B?.TaxCorrection);
            maps.AddSplitMoney("Line26C_1", pdf.Data.Line26C?.CorrectedAmount);
            maps.AddSplitMoney("Line26C_2", pdf.Data.Line26C?.OriginalAmount);
            maps.AddSplitMoney("Line26C_3", pdf.Data.Line26C?.Difference);
            maps.AddSplitMoney("Line26C_4", pdf.Data.Line26C?.TaxCorrection);
            // TOTAL is written the same way as COLUMN4COMBINED_AMOUNTS: one value plus the same
            // two extra arguments.
            maps.AddSplitMoney("TOTAL", pdf.Data.Total, "DEC", 2);

            // From Line28 onward each line maps only three cells (corrected, original,
            // difference), and TaxCorrection is not read for these lines.
            maps.AddSplitMoney("Line28_1", pdf.Data.Line28?.CorrectedAmount);
            maps.AddSplitMoney("Line28_2", pdf.Data.Line28?.OriginalAmount);
            maps.AddSplitMoney("Line28_3", pdf.Data.Line28?.Difference);

            maps.AddSplitMoney("Line29_1", pdf.Data.Line29?.CorrectedAmount);
            maps.AddSplitMoney("Line29_2", pdf.Data.Line29?.OriginalAmount);
            maps.AddSplitMoney("Line29_3", pdf.Data.Line29?.Difference);

            maps.AddSplitMoney("Line30_1", pdf.Data.Line30?.CorrectedAmount);
            maps.AddSplitMoney("Line30_2", pdf.Data.Line30?.OriginalAmount);
            maps.AddSplitMoney("Line30_3", pdf.Data.Line30?.Difference);

            maps.AddSplitMoney("Line31_1", pdf.Data.Line31?.CorrectedAmount);
            maps.AddSplitMoney("Line31_2", pdf.Data.Line31?.OriginalAmount);
            maps.AddSplitMoney("Line31_3", pdf.Data.Line31?.Difference);
            // Line 31B

            maps.AddCheckbox("Line31B", pdf.Data.Line31B);

            // Line31B, just above, is a checkbox fed by a flag, not a money line. The three-cell
            // pattern resumes with Line32.
            maps.AddSplitMoney("Line32_1", pdf.Data.Line32?.CorrectedAmount);
            maps.AddSplitMoney("Line32_2", pdf.Data.Line32?.OriginalAmount);
            maps.AddSplitMoney("Line32_3", pdf.Data.Line32?.Difference);

            maps.AddSplitMoney("Line33A_1", pdf.Data.Line33A?.CorrectedAmount);
            maps.AddSplitMoney("Line33A_2", pdf.Data.Line33A?.OriginalAmount);
            maps.AddSplitMoney("Line33A_3", pdf.Data.Line33A?.Difference);

            maps.AddSplitMoney("Line33B_1", pdf.Data.Line33B?.CorrectedAmount);
            maps.AddSplitMoney("Line33B_2", pdf.Data.Line33B?.OriginalAmount);
            maps.AddSplitMoney("Line33B_3", pdf.Data.Line33B?.Difference);

            maps.AddSplitMoney("Line34_1", pdf.Data.Line34?.CorrectedAmount);
            maps.AddSplitMoney("Line34_2", pdf.Data.Line34?.OriginalAmount);
            maps.AddSplitMoney("Line34_3", pdf.Data.Line34?.Difference);

            maps.AddSplitMoney("Line35_1", pdf.Data.Line35?.CorrectedAmount);
            maps.AddSplitMoney("Line35_2", pdf.Data.Line35?.OriginalAmount);
            maps.AddSplitMoney("Line35_3", pdf.Data.Line35?.Difference);

            maps.AddSplitMoney("Line36_1", pdf.Data.Line36?.CorrectedAmount);
            maps.AddSplitMoney("Line36_2", pdf.Data.Line36?.OriginalAmount);
            maps.AddSplitMoney("Line36_3", pdf.Data.Line36?.Difference);

            maps.AddSplitMoney("Line37_1", pdf.Data.Line37?.CorrectedAmount);
            maps.AddSplitMoney("Line37_2", pdf.Data.Line37?.OriginalAmount);
            maps.AddSplitMoney("Line37_3", pdf.Data.Line37?.Difference);

            maps.AddSplitMoney("Line38_1", pdf.Data.Line38?.CorrectedAmount);
            maps.AddSplitMoney("Line38_2", pdf.Data.Line38?.OriginalAmount);
            maps.AddSplitMoney("Line38_3", pdf.Data.Line38?.Difference);

            maps.AddSplitMoney("Line39_1", pdf.Data.Line39?.CorrectedAmount);
            maps.AddSplitMoney("Line39_2", pdf.Data.Line39?.OriginalAmount);
            maps.AddSplitMoney("Line39_3", pdf.Data.Line39?.Difference);

            maps.AddSplitMoney("Line40_1", pdf.Data.Line40?.CorrectedAmount);
            maps.AddSplitMoney("Line40_2", pdf.Data.Line40?.OriginalAmount);
            maps.AddSplitMoney("Line40_3", pdf.Data.Line40?.Difference);

            // Line 41 checkboxes
            maps.AddCheckbox("CORRECTING_UNDER_OVER_AMOUNTS", pdf.Data.DoAnyCorrectionsIncludeBothUnderAndOverAmounts);
            maps.AddCheckbox("CORRECTIONS_INVOLVE_RECLASSIFIED_WORKERS", pdf.Data.DoAnyCorrectionsInvolveReclassifiedWorkers);
            // ExplanationForCorrections is passed without a ?? fallback, unlike the other text
            // fields, so any null value reaches Add unchanged.
            maps.Add("EXPLANATION", pdf.Data.ExplanationForCorrections);

            // Date
            maps.Add("SIGNATURE_DATE", pdf.Data.CompanyInformation?.PrintDateOnForms == true ? DateTime.Now.ToString("MM/dd/yyyy") : string.Empty);

            // IRS Contact Information

            maps.Add("CONTACT_NAME", pdf.IRSContact == null ? string.Empty : pdf.IRSContact.CompleteName);
            // A null IRSContact sets all three contact fields to empty strings. When the contact
            // exists, CompleteName, Title and MainPhone are passed as they are, without a
            // fallback.
            maps.Add("CONTACT_TITLE", pdf.IRSContact == null ? string.Empty : pdf.IRSContact.Title);
            maps.Add("CONTACT_PHONE", pdf.IRSContact == null ? string.Empty : pdf.IRSContact.MainPhone);

            // PREPARER_DATE uses the same rule as SIGNATURE_DATE above: the date prints only when
            // PrintDateOnForms is true. The == true comparison is needed because ?. yields a
            // bool?, and it treats a missing CompanyInformation as false. In the "MM/dd/yyyy"
            // format, month and day are zero-padded, and "/" is replaced by the current culture's
            // date separator.
            maps.Add("PREPARER_DATE", pdf.Data.CompanyInformation?.PrintDateOnForms == true ? DateTime.Now.ToString("MM/dd/yyyy") : string.Empty);

            // With no Preparer, none of the preparer fields are added at all, not even as empty
            // strings. This differs from the contact block, which always adds its three fields.
            if (pdf.Preparer != null)
            {
                maps.Add("PREPARER_NAME", pdf.Preparer.CompleteName ?? string.Empty);
                // The self-employed box is ticked only for PreparerType.SelfEmployed, and any
                // other type leaves it unticked.
                maps.AddCheckbox("PREPARER_SELF_EMPLOYED", pdf.Preparer.PreparerType == Data.Enums.PreparerType.SelfEmployed);
                // A self-employed preparer's own CompleteName doubles as the company name.
                // Otherwise CompanyName is used as stored, with no empty-string fallback.
                maps.Add("PREPARER_COMPANY_NAME", pdf.Preparer.PreparerType != Data.Enums.PreparerType.SelfEmployed ? pdf.Preparer.CompanyName : pdf.Preparer.CompleteName);
                // The preparer's address comes from PINS.PhysicalAddress. Each level is
                // null-guarded, so a missing PINS or address blanks street, city, state and zip
                // together.
                maps.Add("PREPARER_ADDRESS", pdf.Preparer.PINS?.PhysicalAddress?.Street ?? string.Empty);
                maps.Add("PREPARER_CITY", pdf.Preparer.PINS?.PhysicalAddress?.City ?? string.Empty);
                maps.Add("PREPARER_STATE", pdf.Preparer.PINS?.PhysicalAddress?.State ?? string.Empty);
                maps.Add("PREPARER_ZIP", pdf.Preparer.PINS?.PhysicalAddress?.Zip ?? string.Empty);
                maps.Add("PREPARER_PHONE", pdf.Preparer.Phone ?? string.Empty);
                // The preparer's EIN field is produced from the SSN by the ToEIN extension. A null
                // SSN, or a null result from ToEIN, gives an empty string.
                maps.Add("PREPARER_EIN", pdf.Preparer.SSN?.ToEIN() ?? string.Empty);
                // The PTIN also comes from PINS, so a null PINS blanks both the address and the
                // PTIN.
                maps.Add("PREPARER_PTIN", pdf.Preparer.PINS?.PTIN ?? string.Empty);
            }

            // A new map is built on every call and handed to the caller, and this class keeps no
            // reference to it.
            return maps;
        }
    }
}
