/*
 * Builds the table of named PDF form fields and values used to fill the 944-X correction form,
 * reading everything from the given IRS944XPdf in one pass through the static GetMaps method.
 * Company identity, address, quarter, error-discovery date and process choices fill page one;
 * name, EIN, quarter and year are repeated for the later page headers. Each correction line adds
 * four money fields, for corrected, original, difference and tax correction. The explanation,
 * signature, IRS contact and, only when a preparer is set, preparer fields come last. No state is
 * kept between calls; each call builds a new MapDefinitions.
 */
namespace RalmeVia.Module.PRPay17.PdfMappings
{
    using PdfEngine;

    using RalmeVia.Module.PRPay17.Data.Enums;
    using RalmeVia.Module.PRPay17.PdfMappings.Entities;
    using RalmeVia.Utils.Extensions;

    using Utils;

    /// <summary>
    ///   Form 944-X PDF Mappings Class
    /// </summary>
    internal static class IRS944XPdfMapping
    {
        /// <summary>
        /// Reads pdf.Data, pdf.Data.CompanyInformation and its PostalAddress, and pdf.IRSContact
        /// without null checks, so all of them must be set before calling. Only pdf.Preparer and
        /// the per-line amount objects may be null.
        /// </summary>
        public static MapDefinitions GetMaps(IRS944XPdf pdf)
        {
            var maps = new MapDefinitions();

            // When HasWatermark is false, the field gets the static IRS944XPdf.Watermark text, or
            // an empty string if that is null. When HasWatermark is true, it gets the fixed
            // repeated SAMPLE text instead.
            maps.Add("_SAMPLE", !pdf.HasWatermark ? IRS944XPdf.Watermark ?? string.Empty : "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE");

            // Page one
            maps.Add("EIN1", pdf.Data.CompanyInformation.Ein.Substring(0, 2));
            // The EIN is split after its first two characters, so "123456789" becomes "12" in EIN1
            // and "3456789" here. A null EIN, or one shorter than two characters, makes Substring
            // throw.
            maps.Add("EIN2", pdf.Data.CompanyInformation.Ein.Substring(2));
            // NAME and COMMERCIAL_NAME both receive the same company name.
            maps.Add("NAME", pdf.Data.CompanyInformation.Name);
            maps.Add("COMMERCIAL_NAME", pdf.Data.CompanyInformation.Name);
            // String concatenation turns a null Street or Urbanization into an empty string, so
            // the field is never null, but a missing part leaves a stray leading or trailing
            // space.
            maps.Add("ADDRESS_1", pdf.Data.CompanyInformation.PostalAddress.Street + " " + pdf.Data.CompanyInformation.PostalAddress.Urbanization);

            // The domestic city, state and zip fields are blanked for a foreign address, and the
            // foreign fields below are blanked for a domestic one. One of the two groups is always
            // empty.
            maps.Add("ADDRESS_CITY", pdf.Data.CompanyInformation.PostalAddress.IsForeign ? string.Empty : pdf.Data.CompanyInformation.PostalAddress.City);
            maps.Add("ADDRESS_STATE", pdf.Data.CompanyInformation.PostalAddress.IsForeign ? string.Empty : pdf.Data.CompanyInformation.PostalAddress.State);
            maps.Add("ADDRESS_ZIP", pdf.Data.CompanyInformation.PostalAddress.IsForeign ? string.Empty : pdf.Data.CompanyInformation.PostalAddress.Zip);

            // Foreign addresses also fill a country field. The domestic group has no country
            // field.
            maps.Add("ADDRESS_F_COUNTRY", pdf.Data.CompanyInformation.PostalAddress.IsForeign ? pdf.Data.CompanyInformation.PostalAddress.Country : string.Empty);
            maps.Add("ADDRESS_F_CITY", pdf.Data.CompanyInformation.PostalAddress.IsForeign ? pdf.Data.CompanyInformation.PostalAddress.City : string.Empty);
            maps.Add("ADDRESS_F_ZIP", pdf.Data.CompanyInformation.PostalAddress.IsForeign ? pdf.Data.CompanyInformation.PostalAddress.Zip : string.Empty);

            // Exactly one quarter box is checked when Quarter is 1 to 4; any other value leaves
            // all four unchecked.
            maps.AddCheckbox("QUARTER_1", pdf.Data.Quarter == 1);
            maps.AddCheckbox("QUARTER_2", pdf.Data.Quarter == 2);
            maps.AddCheckbox("QUARTER_3", pdf.Data.Quarter == 3);
            maps.AddCheckbox("QUARTER_4", pdf.Data.Quarter == 4);

            // Year is printed with plain ToString, so it is written without padding or grouping.
            maps.Add("YEAR", pdf.Data.Year.ToString());
            // A missing discovery date falls back to the current local time. Each of the three
            // fields reads the clock on its own. Month and day are written without leading zeros,
            // so the fifth day of March gives "3" and "5".
            maps.Add("ERROR_MONTH", pdf.Data.DateWhenErrorsDiscovered.GetValueOrDefault(System.DateTime.Now).Month.ToString());
            maps.Add("ERROR_DAY", pdf.Data.DateWhenErrorsDiscovered.GetValueOrDefault(System.DateTime.Now).Day.ToString());
            maps.Add("ERROR_YEAR", pdf.Data.DateWhenErrorsDiscovered.GetValueOrDefault(System.DateTime.Now).Year.ToString());

            // At most one process box is checked. An IRS944XProcessType value other than
            // Adjustment or Claim leaves both boxes clear.
            maps.AddCheckbox("PROCESS_ADJUSTMENT", pdf.Data.Process == IRS944XProcessType.Adjustment);
            maps.AddCheckbox("PROCESS_CLAIM", pdf.Data.Process == IRS944XProcessType.Claim);

            // Each of these checkboxes copies one boolean answer from the data object directly,
            // with no cross-checks between them.
            maps.AddCheckbox("FILING_AS_REQUIRED", pdf.Data.CertifyFilingAsRequired);
            maps.AddCheckbox("DID_RETURN_TAX_AMOUNTS", pdf.Data.HaveReturnedTaxAmountsToEmployees);
            maps.AddCheckbox("ADJ_APPLY_TO_EMPLOYER_PORTION", pdf.Data.AdjustmentsOnlyApplyToEmployerPortion);
            maps.AddCheckbox("ADJ_FOR_UNRET_SS_MC", pdf.Data.AdjustmentIsForUnretainedSSOrMC);
            maps.AddCheckbox("DID_RETURN_EXCESS", pdf.Data.HasReturnedExcess);
            maps.AddCheckbox("HAS_WRITTEN_PERMISSION", pdf.Data.HasWrittenPermissionFromAffectedEmployees);
            maps.AddCheckbox("CLAIM_FOR_EMPLOYER_PORTION", pdf.Data.ClaimCorrespondsToEmployerPortion);
            maps.AddCheckbox("CLAIM_FOR_UNRETAINED_SS_MC", pdf.Data.ClaimIsForUnretainedSSorMC);

            // Page two and three
            maps.Add("PAGE2_COMPANY_NAME", pdf.Data.CompanyInformation.Name);
            // Unlike page one, these header fields take the whole EIN unsplit and the quarter as a
            // plain number rather than a checkbox.
            maps.Add("PAGE3_COMPANY_NAME", pdf.Data.CompanyInformation.Name);
            maps.Add("PAGE2_EIN", pdf.Data.CompanyInformation.Ein);
            maps.Add("PAGE3_EIN", pdf.Data.CompanyInformation.Ein);
            maps.Add("PAGE2_QUARTER", pdf.Data.Quarter.ToString());
            maps.Add("PAGE3_QUARTER", pdf.Data.Quarter.ToString());
            maps.Add("PAGE2_YEAR", pdf.Data.Year.ToString());
            maps.Add("PAGE3_YEAR", pdf.Data.Year.ToString());

            // Fill money amount positions
            maps.AddSplitMoney("WAGESTIPSANDOTHER_1", pdf.Data.WagesTipsAndOtherComp?.CorrectedAmount, MoneyMapOptions.AllowNegative, "DEC", 2);
            // Each correction line writes four fields with suffixes _1 to _4: corrected amount,
            // original amount, difference and tax correction. If the line's object is null, the
            // null-conditional passes null for all four, and AddSplitMoney decides what to print.
            // AllowNegative is passed because a difference or correction can be below zero.
            maps.AddSplitMoney("WAGESTIPSANDOTHER_2", pdf.Data.WagesTipsAndOtherComp?.OriginalAmount, MoneyMapOptions.AllowNegative, "DEC", 2);
            maps.AddSplitMoney("WAGESTIPSANDOTHER_3", pdf.Data.WagesTipsAndOtherComp?.Difference, MoneyMapOptions.AllowNegative, "DEC", 2);
            maps.AddSplitMoney("WAGESTIPSANDOTHER_4", pdf.Data.WagesTipsAndOtherComp?.TaxCorrection, MoneyMapOptions.AllowNegative, "DEC", 2);

            // Same four-column pattern for federal income tax withheld.
            maps.AddSplitMoney("FEDERALINCOMETAXWITH_1", pdf.Data.FederalIncomeTaxWithheld?.CorrectedAmount, MoneyMapOptions.AllowNegative, "DEC", 2);
            maps.AddSplitMoney("FEDERALINCOMETAXWITH_2", pdf.Data.FederalIncomeTaxWithheld?.OriginalAmount, MoneyMapOptions.AllowNegative, "DEC", 2);
            maps.AddSplitMoney("FEDERALINCOMETAXWITH_3", pdf.Data.FederalIncomeTaxWithheld?.Difference, MoneyMapOptions.AllowNegative, "DEC", 2);
            maps.AddSplitMoney("FEDERALINCOMETAXWITH_4", pdf.Data.FederalIncomeTaxWithheld?.TaxCorrection, MoneyMapOptions.AllowNegative, "DEC", 2);

            // The social security and Medicare wage and tip lines that follow repeat the same
            // four-column pattern.
            maps.AddSplitMoney("TAXABLE_SSWAGES_1", pdf.Data.TaxableSSWages?.CorrectedAmount, MoneyMapOptions.AllowNegative, "DEC", 2);
            maps.AddSplitMoney("TAXABLE_SSWAGES_2", pdf.Data.TaxableSSWages?.OriginalAmount, MoneyMapOptions.AllowNegative, "DEC", 2);
            maps.AddSplitMoney("TAXABLE_SSWAGES_3", pdf.Data.TaxableSSWages?.Difference, MoneyMapOptions.AllowNegative, "DEC", 2);
            maps.AddSplitMoney("TAXABLE_SSWAGES_4", pdf.Data.TaxableSSWages?.TaxCorrection, MoneyMapOptions.AllowNegative, "DEC", 2);

            maps.AddSplitMoney("TAXABLE_SSTIPS_1", pdf.Data.TaxableSSTips?.CorrectedAmount, MoneyMapOptions.AllowNegative, "DEC", 2);
            maps.AddSplitMoney("TAXABLE_SSTIPS_2", pdf.Data.TaxableSSTips?.OriginalAmount, MoneyMapOptions.AllowNegative, "DEC", 2);
            maps.AddSplitMoney("TAXABLE_SSTIPS_3", pdf.Data.TaxableSSTips?.Difference, MoneyMapOptions.AllowNegative, "DEC", 2);
            maps.AddSplitMoney("TAXABLE_SSTIPS_4", pdf.Data.TaxableSSTips?.TaxCorrection, MoneyMapOptions.AllowNegative, "DEC", 2);

            maps.AddSplitMoney("TAXABLE_MCWAGES_1", pdf.Data.TaxableMCWages?.CorrectedAmount, MoneyMapOptions.AllowNegative, "DEC", 2);
            maps.AddSplitMoney("TAXABLE_MCWAGES_2", pdf.Data.TaxableMCWages?.OriginalAmount, MoneyMapOptions.AllowNegative, "DEC", 2);
            maps.AddSplitMoney("TAXABLE_MCWAGES_3", pdf.Data.TaxableMCWages?.Difference, MoneyMapOptions.AllowNegative, "DEC", 2);
            maps.AddSplitMoney("TAXABLE_MCWAGES_4", pdf.Data.TaxableMCWages?.TaxCorrection, MoneyMapOptions.AllowNegative, "DEC", 2);

            // Same pattern for wages and tips subject to additional Medicare tax.
            maps.AddSplitMoney("TAXABLE_WAGES_TIPS_SUBJECT_TO_ADDITIONAL_MC_1", pdf.Data.TaxableWagesTipsSubjectToAdditionalMC?.CorrectedAmount, MoneyMapOptions.AllowNegative, "DEC", 2);
            maps.AddSplitMoney("TAXABLE_WAGES_TIPS_SUBJECT_TO_ADDITIONAL_MC_2", pdf.Data.TaxableWagesTipsSubjectToAdditionalMC?.OriginalAmount, MoneyMapOptions.AllowNegative, "DEC", 2);
            maps.AddSplitMoney("TAXABLE_WAGES_TIPS_SUBJECT_TO_ADDITIONAL_MC_3", pdf.Data.TaxableWagesTipsSubjectToAdditionalMC?.Difference, MoneyMapOptions.AllowNegative, "DEC", 2);
            maps.AddSplitMoney("TAXABLE_WAGES_TIPS_SUBJECT_TO_ADDITIONAL_MC_4", pdf.Data.TaxableWagesTipsSubjectToAdditionalMC?.TaxCorrection, MoneyMapOptions.AllowNegative, "DEC", 2);

            // Same pattern for tax adjustments.
            maps.AddSplitMoney("TAX_ADJUSTMENTS_1", pdf.Data.TaxAdjustments?.CorrectedAmount, MoneyMapOptions.AllowNegative, "DEC", 2);
            maps.AddSplitMoney("TAX_ADJUSTMENTS_2", pdf.Data.TaxAdjustments?.OriginalAmount, MoneyMapOptions.AllowNegative, "DEC", 2);
            maps.AddSplitMoney("TAX_ADJUSTMENTS_3", pdf.Data.TaxAdjustments?.Difference, MoneyMapOptions.AllowNegative, "DEC", 2);
            maps.AddSplitMoney("TAX_ADJUSTMENTS_4", pdf.Data.TaxAdjustments?.TaxCorrection, MoneyMapOptions.AllowNegative, "DEC", 2);

            // Same pattern for the qualified small business tax credit.
            maps.AddSplitMoney("QUALBUSINTAXCREDIT_1", pdf.Data.QualifiedSmallBusinessTaxCredit?.CorrectedAmount, MoneyMapOptions.AllowNegative, "DEC", 2);
            maps.AddSplitMoney("QUALBUSINTAXCREDIT_2", pdf.Data.QualifiedSmallBusinessTaxCredit?.OriginalAmount, MoneyMapOptions.AllowNegative, "DEC", 2);
            maps.AddSplitMoney("QUALBUSINTAXCREDIT_3", pdf.Data.QualifiedSmallBusinessTaxCredit?.Difference, MoneyMapOptions.AllowNegative, "DEC", 2);
            maps.AddSplitMoney("QUALBUSINTAXCREDIT_4", pdf.Data.QualifiedSmallBusinessTaxCredit?.TaxCorrection, MoneyMapOptions.AllowNegative, "DEC", 2);

            // The special addition lines for federal income tax, social security tax, Medicare tax
            // and additional Medicare tax each map four columns the same way.
            maps.AddSplitMoney("SPECIAL_ADDITION_WAGES_FEDINCTAX_1", pdf.Data.SpecialAdditionWagesFederalIncomeTax?.CorrectedAmount, MoneyMapOptions.AllowNegative, "DEC", 2);
            maps.AddSplitMoney("SPECIAL_ADDITION_WAGES_FEDINCTAX_2", pdf.Data.SpecialAdditionWagesFederalIncomeTax?.OriginalAmount, MoneyMapOptions.AllowNegative, "DEC", 2);
            maps.AddSplitMoney("SPECIAL_ADDITION_WAGES_FEDINCTAX_3", pdf.Data.SpecialAdditionWagesFederalIncomeTax?.Difference, MoneyMapOptions.AllowNegative, "DEC", 2);
            maps.AddSplitMoney("SPECIAL_ADDITION_WAGES_FEDINCTAX_4", pdf.Data.SpecialAdditionWagesFederalIncomeTax?.TaxCorrection, MoneyMapOptions.AllowNegative, "DEC", 2);
            
            maps.AddSplitMoney("SPECIAL_ADDITION_WAGES_SSTAX_1", pdf.Data.SpecialAdditionWagesSSTax?.CorrectedAmount, MoneyMapOptions.AllowNegative, "DEC", 2);
            maps.AddSplitMoney("SPECIAL_ADDITION_WAGES_SSTAX_2", pdf.Data.SpecialAdditionWagesSSTax?.OriginalAmount, MoneyMapOptions.AllowNegative, "DEC", 2);
            maps.AddSplitMoney("SPECIAL_ADDITION_WAGES_SSTAX_3", pdf.Data.SpecialAdditionWagesSSTax?.Difference, MoneyMapOptions.AllowNegative, "DEC", 2);
            maps.AddSplitMoney("SPECIAL_ADDITION_WAGES_SSTAX_4", pdf.Data.SpecialAdditionWagesSSTax?.TaxCorrection, MoneyMapOptions.AllowNegative, "DEC", 2);

            maps.AddSplitMoney("SPECIAL_ADDITION_WAGES_MCTAX_1", pdf.Data.SpecialAdditionWagesMCTax?.CorrectedAmount, MoneyMapOptions.AllowNegative, "DEC", 2);
            maps.AddSplitMoney("SPECIAL_ADDITION_WAGES_MCTAX_2", pdf.Data.SpecialAdditionWagesMCTax?.OriginalAmount, MoneyMapOptions.AllowNegative, "DEC", 2);
            maps.AddSplitMoney("SPECIAL_ADDITION_WAGES_MCTAX_3", pdf.Data.SpecialAdditionWagesMCTax?.Difference, MoneyMapOptions.AllowNegative, "DEC", 2);
            maps.AddSplitMoney("SPECIAL_ADDITION_WAGES_MCTAX_4", pdf.Data.SpecialAdditionWagesMCTax?.TaxCorrection, MoneyMapOptions.AllowNegative, "DEC", 2);

            maps.AddSplitMoney("SPECIAL_ADDITION_WAGES_ADDITIONAL_MCTAX_1", pdf.Data.SpecialAdditionWagesAdditionalMCTax?.CorrectedAmount, MoneyMapOptions.AllowNegative, "DEC", 2);
            maps.AddSplitMoney("SPECIAL_ADDITION_WAGES_ADDITIONAL_MCTAX_2", pdf.Data.SpecialAdditionWagesAdditionalMCTax?.OriginalAmount, MoneyMapOptions.AllowNegative, "DEC", 2);
            maps.AddSplitMoney("SPECIAL_ADDITION_WAGES_ADDITIONAL_MCTAX_3", pdf.Data.SpecialAdditionWagesAdditionalMCTax?.Difference, MoneyMapOptions.AllowNegative, "DEC", 2);
            maps.AddSplitMoney("SPECIAL_ADDITION_WAGES_ADDITIONAL_MCTAX_4", pdf.Data.SpecialAdditionWagesAdditionalMCTax?.TaxCorrection, MoneyMapOptions.AllowNegative, "DEC", 2);

            // The combined column-4 amount uses the AddSplitMoney overload without
            // MoneyMapOptions, so it does not pass AllowNegative like the per-line columns do.
            maps.AddSplitMoney("COLUMN4COMBINED_AMOUNTS", pdf.Data.Column4CombinedAmounts, "DEC", 2);
            // Same four-column pattern for COBRA premium assistance payments.
            maps.AddSplitMoney("COBRA_PREMIUM_ASSISTANCE_PAYMENTS_1", pdf.Data.CobraPremiumAssistancePayments?.CorrectedAmount, MoneyMapOptions.AllowNegative, "DEC", 2);
            maps.AddSplitMoney("COBRA_PREMIUM_ASSISTANCE_PAYMENTS_2", pdf.Data.CobraPremiumAssistancePayments?.OriginalAmount, MoneyMapOptions.AllowNegative, "DEC", 2);
            maps.AddSplitMoney("COBRA_PREMIUM_ASSISTANCE_PAYMENTS_3", pdf.Data.CobraPremiumAssistancePayments?.Difference, MoneyMapOptions.AllowNegative, "DEC", 2);
            maps.AddSplitMoney("COBRA_PREMIUM_ASSISTANCE_PAYMENTS_4", pdf.Data.CobraPremiumAssistancePayments?.TaxCorrection, MoneyMapOptions.AllowNegative, "DEC", 2);

            // The head count has only three columns, with no tax correction. It is formatted with
            // "0", which prints a whole number with no decimals, so 12 prints as "12". A null
            // NumberOfIndividualsProvidedCobraAssistance gives a null field value rather than "0".
            maps.Add("NUMBER_OF_INDIVIDUALS_PROVIDED_COBRA_ASSISTANCE_1", pdf.Data.NumberOfIndividualsProvidedCobraAssistance?.CorrectedAmount.ToString("0"));
            maps.Add("NUMBER_OF_INDIVIDUALS_PROVIDED_COBRA_ASSISTANCE_2", pdf.Data.NumberOfIndividualsProvidedCobraAssistance?.OriginalAmount.ToString("0"));
            maps.Add("NUMBER_OF_INDIVIDUALS_PROVIDED_COBRA_ASSISTANCE_3", pdf.Data.NumberOfIndividualsProvidedCobraAssistance?.Difference.ToString("0"));

            // The total, like the combined column-4 amount, is mapped without AllowNegative.
            maps.AddSplitMoney("TOTAL", pdf.Data.Total, "DEC", 2);

            // Explanation of corrections
            maps.AddCheckbox("CORRECTING_UNDER_OVER_AMOUNTS", pdf.Data.DoAnyCorrectionsIncludeBothUnderAndOverAmounts);
            // These two checkboxes copy the data flags directly and do not depend on the process
            // type chosen above.
            maps.AddCheckbox("CORRECTIONS_INVOLVE_RECLASSIFIED_WORKERS", pdf.Data.DoAnyCorrectionsInvolveReclassifiedWorkers);
            // The explanation text is passed through as-is, with no trimming or length limit
            // applied here.
            maps.Add("EXPLANATION", pdf.Data.ExplanationForCorrections);
            // When PrintDateOnForms is set, the current date is written with month and day padded
            // to two digits. The "/" in the custom format is replaced by the current culture's
            // date separator. When it is not set, the field is left empty.
            maps.Add("SIGNATURE_DATE", pdf.Data.CompanyInformation.PrintDateOnForms ? System.DateTime.Now.ToString("MM/dd/yyyy") : string.Empty);
            // IRSContact is used without a null check, so a missing contact throws here.
            maps.Add("CONTACT_NAME", pdf.IRSContact.CompleteName);
            maps.Add("CONTACT_TITLE", pdf.IRSContact.Title);
            maps.Add("CONTACT_PHONE", pdf.IRSContact.MainPhone);
            // The preparer date follows the same PrintDateOnForms rule and clock read as the
            // signature date, and is written even when no preparer is set.
            maps.Add("PREPARER_DATE", pdf.Data.CompanyInformation.PrintDateOnForms ? System.DateTime.Now.ToString("MM/dd/yyyy") : string.Empty);

            // Preparer data
            if (pdf.Preparer != null)
            {
                // This block runs only when a preparer is set. Otherwise none of the preparer
                // fields are added to the map.
                maps.Add("PREPARER_NAME", pdf.Preparer.CompleteName);
                // The self-employed box is checked only for PreparerType.SelfEmployed.
                maps.AddCheckbox("PREPARER_SELF_EMPLOYED", pdf.Preparer.PreparerType == PreparerType.SelfEmployed);
                // A Self preparer prints their own name as the firm name. Every other type prints
                // CompanyName.
                maps.Add("PREPARER_COMPANY_NAME", pdf.Preparer.PreparerType == PreparerType.Self ? pdf.Preparer.CompleteName : pdf.Preparer.CompanyName);
                // The address lines dereference PINS and PhysicalAddress directly, so both must be
                // non-null once a preparer is set.
                maps.Add("PREPARER_ADDRESS", pdf.Preparer.PINS.PhysicalAddress.Street);
                maps.Add("PREPARER_CITY", pdf.Preparer.PINS.PhysicalAddress.City);
                maps.Add("PREPARER_STATE", pdf.Preparer.PINS.PhysicalAddress.State);
                maps.Add("PREPARER_ZIP", pdf.Preparer.PINS.PhysicalAddress.Zip);
                maps.Add("PREPARER_PHONE", pdf.Preparer.Phone);
                // The preparer's SSN value is formatted through the ToEIN extension before being
                // written to the EIN field.
                maps.Add("PREPARER_EIN", pdf.Preparer.SSN.ToEIN());
                // The PTIN uses a null-conditional on PINS, so it would map to null if PINS were
                // null. The address lines above would already have thrown in that case.
                maps.Add("PREPARER_PTIN", pdf.Preparer.PINS?.PTIN);
            }

            // The caller receives the complete map.
            return maps;
        }
    }
}
