/*
 * Turns one IRS943XPdf object into the set of named field values for an IRS 943-X form. The field
 * names are the keys the form expects. A single chained builder call reads the company
 * information, the correction rows, the checkbox answers, the IRS contact and the optional
 * preparer from the pdf argument. Each value becomes text, a checkbox state or a split money
 * amount. The result goes back to the caller. The only state shared between calls is the static
 * IRS943XPdf.Watermark, which is used when the instance has no watermark flag set.
 */
using System;
using PdfEngine;
using RalmeVia.Module.PRPay15.Data.Enums;
using RalmeVia.Module.PRPay15.PdfMappings.Entities;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay15.PdfMappings
{
    /// <summary>
    /// Holds no fields, so every GetMaps call works only from its argument and the static Watermark
    /// value. Two calls with the same data give equal maps, except for the fields that take the
    /// current date and time. These are the signature and preparer dates, which are read when
    /// PrintDateOnForms is set, and the error date when none was recorded.
    /// </summary>
    internal static class IRS943XPdfMapping
    {
        /// <summary>
        /// Needs pdf, pdf.Data, CompanyInformation with its PostalAddress, and IRSContact to be
        /// non-null, because none of them is checked before it is read. Ein must be a string of at
        /// least two characters, or Substring throws. For example, an Ein of "661234567" gives EIN1
        /// "66" and EIN2 "1234567". PAGE2_EIN and PAGE3_EIN instead pass the whole value through
        /// ToEIN. Only Preparer and the correction row objects are allowed to be null. A null
        /// Preparer leaves every preparer text field empty and the self-employed box unchecked,
        /// while PREPARER_DATE still follows PrintDateOnForms.
        /// </summary>
        public static MapDefinitions GetMaps(IRS943XPdf pdf)
        {
            // The address fields work in two exclusive sets chosen by IsForeign. Domestic
            // addresses fill city, state and the ToZipCode-formatted zip. Foreign addresses fill
            // country, city and the raw zip, and leave the domestic fields empty. When
            // DateWhenErrorsDiscovered has no value, the month, day and year fields fall back to
            // today's date. The two process checkboxes compare against different enum values, so
            // at most one is checked. Each correction row maps to four columns: _1 corrected, _2
            // original, _3 difference and _4 tax correction. When a row is null, the ?. operator
            // passes null for all four of its columns. The COBRA individual count has only three
            // columns and is formatted with "0", so it shows no decimal places.
            var mapDefinitions = new MapDefinitions()
                                .Add("_SAMPLE", pdf.HasWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE" : IRS943XPdf.Watermark ?? string.Empty)
                                .Add("EIN1", pdf.Data.CompanyInformation.Ein.Substring(0, 2))
                                .Add("EIN2", pdf.Data.CompanyInformation.Ein.Substring(2))
                                .Add("NAME", pdf.Data.CompanyInformation.Name)
                                .Add("COMMERCIAL_NAME", pdf.Data.CompanyInformation.Name)
                                .Add("ADDRESS_1", pdf.Data.CompanyInformation.PostalAddress.Street + " " + pdf.Data.CompanyInformation.PostalAddress.Urbanization)
                                .Add("ADDRESS_CITY", pdf.Data.CompanyInformation.PostalAddress.IsForeign ? string.Empty : pdf.Data.CompanyInformation.PostalAddress.City)
                                .Add("ADDRESS_STATE", pdf.Data.CompanyInformation.PostalAddress.IsForeign ? string.Empty : pdf.Data.CompanyInformation.PostalAddress.State)
                                .Add("ADDRESS_ZIP", pdf.Data.CompanyInformation.PostalAddress.IsForeign ? string.Empty : pdf.Data.CompanyInformation.PostalAddress.Zip.ToZipCode())
                                .Add("ADDRESS_F_COUNTRY", pdf.Data.CompanyInformation.PostalAddress.IsForeign ? pdf.Data.CompanyInformation.PostalAddress.Country : string.Empty)
                                .Add("ADDRESS_F_CITY", pdf.Data.CompanyInformation.PostalAddress.IsForeign ? pdf.Data.CompanyInformation.PostalAddress.City : string.Empty)
                                .Add("ADDRESS_F_ZIP", pdf.Data.CompanyInformation.PostalAddress.IsForeign ? pdf.Data.CompanyInformation.PostalAddress.Zip : string.Empty)
                                .Add("YEAR", pdf.Data.Year.ToString())
                                .Add("ERROR_MONTH", pdf.Data.DateWhenErrorsDiscovered.GetValueOrDefault(DateTime.Now).Month.ToString())
                                .Add("ERROR_DAY", pdf.Data.DateWhenErrorsDiscovered.GetValueOrDefault(DateTime.Now).Day.ToString())
                                .Add("ERROR_YEAR", pdf.Data.DateWhenErrorsDiscovered.GetValueOrDefault(DateTime.Now).Year.ToString())
                                .AddCheckbox("PROCESS_ADJUSTMENT", pdf.Data.Process == IRS943XProcessType.Adjustment)
                                .AddCheckbox("PROCESS_CLAIM", pdf.Data.Process == IRS943XProcessType.Claim)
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
                                .Add("PAGE2_EIN", pdf.Data.CompanyInformation.Ein.ToEIN())
                                .Add("PAGE3_EIN", pdf.Data.CompanyInformation.Ein.ToEIN())
                                .Add("PAGE2_YEAR", pdf.Data.Year.ToString())
                                .Add("PAGE3_YEAR", pdf.Data.Year.ToString())
                                .AddSplitMoney("TAXABLE_SSWAGES_1", pdf.Data.TaxableSSWages?.CorrectedAmount, MoneyMapOptions.Default, "DEC", 2)
                                .AddSplitMoney("TAXABLE_SSWAGES_2", pdf.Data.TaxableSSWages?.OriginalAmount, MoneyMapOptions.Default, "DEC", 2)
                                .AddSplitMoney("TAXABLE_SSWAGES_3", pdf.Data.TaxableSSWages?.Difference, MoneyMapOptions.Default, "DEC", 2)
                                .AddSplitMoney("TAXABLE_SSWAGES_4", pdf.Data.TaxableSSWages?.TaxCorrection, MoneyMapOptions.Default, "DEC", 2)
                                .AddSplitMoney("TAXABLE_MCWAGES_1", pdf.Data.TaxableMCWages?.CorrectedAmount, MoneyMapOptions.Default, "DEC", 2)
                                .AddSplitMoney("TAXABLE_MCWAGES_2", pdf.Data.TaxableMCWages?.OriginalAmount, MoneyMapOptions.Default, "DEC", 2)
                                .AddSplitMoney("TAXABLE_MCWAGES_3", pdf.Data.TaxableMCWages?.Difference, MoneyMapOptions.Default, "DEC", 2)
                                .AddSplitMoney("TAXABLE_MCWAGES_4", pdf.Data.TaxableMCWages?.TaxCorrection, MoneyMapOptions.Default, "DEC", 2)
                                .AddSplitMoney("TAXABLE_WAGES_SUBJECT_TO_ADDITIONAL_MC_1", pdf.Data.TaxableAdditionalMCWages?.CorrectedAmount, MoneyMapOptions.Default, "DEC", 2)
                                .AddSplitMoney("TAXABLE_WAGES_SUBJECT_TO_ADDITIONAL_MC_2", pdf.Data.TaxableAdditionalMCWages?.OriginalAmount, MoneyMapOptions.Default, "DEC", 2)
                                .AddSplitMoney("TAXABLE_WAGES_SUBJECT_TO_ADDITIONAL_MC_3", pdf.Data.TaxableAdditionalMCWages?.Difference, MoneyMapOptions.Default, "DEC", 2)
                                .AddSplitMoney("TAXABLE_WAGES_SUBJECT_TO_ADDITIONAL_MC_4", pdf.Data.TaxableAdditionalMCWages?.TaxCorrection, MoneyMapOptions.Default, "DEC", 2)
                                .AddSplitMoney("TAX_ADJUSTMENTS_1", pdf.Data.TaxAdjustments?.CorrectedAmount, MoneyMapOptions.Default, "DEC", 2)
                                .AddSplitMoney("TAX_ADJUSTMENTS_2", pdf.Data.TaxAdjustments?.OriginalAmount, MoneyMapOptions.Default, "DEC", 2)
                                .AddSplitMoney("TAX_ADJUSTMENTS_3", pdf.Data.TaxAdjustments?.Difference, MoneyMapOptions.Default, "DEC", 2)
                                .AddSplitMoney("TAX_ADJUSTMENTS_4", pdf.Data.TaxAdjustments?.TaxCorrection, MoneyMapOptions.Default, "DEC", 2)
                                .AddSplitMoney("SPECIAL_ADDITION_WAGES_SSTAX_1", pdf.Data.SpecialAdditionWagesSSTax?.CorrectedAmount, MoneyMapOptions.Default, "DEC", 2)
                                .AddSplitMoney("SPECIAL_ADDITION_WAGES_SSTAX_2", pdf.Data.SpecialAdditionWagesSSTax?.OriginalAmount, MoneyMapOptions.Default, "DEC", 2)
                                .AddSplitMoney("SPECIAL_ADDITION_WAGES_SSTAX_3", pdf.Data.SpecialAdditionWagesSSTax?.Difference, MoneyMapOptions.Default, "DEC", 2)
                                .AddSplitMoney("SPECIAL_ADDITION_WAGES_SSTAX_4", pdf.Data.SpecialAdditionWagesSSTax?.TaxCorrection, MoneyMapOptions.Default, "DEC", 2)
                                .AddSplitMoney("SPECIAL_ADDITION_WAGES_MCTAX_1", pdf.Data.SpecialAdditionWagesMCTax?.CorrectedAmount, MoneyMapOptions.Default, "DEC", 2)
                                .AddSplitMoney("SPECIAL_ADDITION_WAGES_MCTAX_2", pdf.Data.SpecialAdditionWagesMCTax?.OriginalAmount, MoneyMapOptions.Default, "DEC", 2)
                                .AddSplitMoney("SPECIAL_ADDITION_WAGES_MCTAX_3", pdf.Data.SpecialAdditionWagesMCTax?.Difference, MoneyMapOptions.Default, "DEC", 2)
                                .AddSplitMoney("SPECIAL_ADDITION_WAGES_MCTAX_4", pdf.Data.SpecialAdditionWagesMCTax?.TaxCorrection, MoneyMapOptions.Default, "DEC", 2)
                                .AddSplitMoney("SPECIAL_ADDITION_WAGES_ADDITIONAL_MCTAX_1", pdf.Data.SpecialAdditionWagesAdditionalMCTax?.CorrectedAmount, MoneyMapOptions.Default, "DEC", 2)
                                .AddSplitMoney("SPECIAL_ADDITION_WAGES_ADDITIONAL_MCTAX_2", pdf.Data.SpecialAdditionWagesAdditionalMCTax?.OriginalAmount, MoneyMapOptions.Default, "DEC", 2)
                                .AddSplitMoney("SPECIAL_ADDITION_WAGES_ADDITIONAL_MCTAX_3", pdf.Data.SpecialAdditionWagesAdditionalMCTax?.Difference, MoneyMapOptions.Default, "DEC", 2)
                                .AddSplitMoney("SPECIAL_ADDITION_WAGES_ADDITIONAL_MCTAX_4", pdf.Data.SpecialAdditionWagesAdditionalMCTax?.TaxCorrection, MoneyMapOptions.Default, "DEC", 2)
                                .AddSplitMoney("COLUMN4COMBINED_AMOUNTS", pdf.Data.Column4CombinedAmounts, "DEC", 2)
                                .AddSplitMoney("COBRA_PREMIUM_ASSISTANCE_PAYMENTS_1", pdf.Data.CobraPremiumAssistancePayments?.CorrectedAmount, MoneyMapOptions.Default, "DEC", 2)
                                .AddSplitMoney("COBRA_PREMIUM_ASSISTANCE_PAYMENTS_2", pdf.Data.CobraPremiumAssistancePayments?.OriginalAmount, MoneyMapOptions.Default, "DEC", 2)
                                .AddSplitMoney("COBRA_PREMIUM_ASSISTANCE_PAYMENTS_3", pdf.Data.CobraPremiumAssistancePayments?.Difference, MoneyMapOptions.Default, "DEC", 2)
                                .AddSplitMoney("COBRA_PREMIUM_ASSISTANCE_PAYMENTS_4", pdf.Data.CobraPremiumAssistancePayments?.TaxCorrection, MoneyMapOptions.Default, "DEC", 2)
                                .Add("NUMBER_OF_INDIVIDUALS_PROVIDED_COBRA_ASSISTANCE_1", pdf.Data.NumberOfIndividualsProvidedCobraAssistance != null ? pdf.Data.NumberOfIndividualsProvidedCobraAssistance.CorrectedAmount.ToString("0") : string.Empty)
                                .Add("NUMBER_OF_INDIVIDUALS_PROVIDED_COBRA_ASSISTANCE_2", pdf.Data.NumberOfIndividualsProvidedCobraAssistance != null ? pdf.Data.NumberOfIndividualsProvidedCobraAssistance.OriginalAmount.ToString("0") : string.Empty)
                                .Add("NUMBER_OF_INDIVIDUALS_PROVIDED_COBRA_ASSISTANCE_3", pdf.Data.NumberOfIndividualsProvidedCobraAssistance != null ? pdf.Data.NumberOfIndividualsProvidedCobraAssistance.Difference.ToString("0") : string.Empty)
                                .AddSplitMoney("TOTAL", pdf.Data.Total, "DEC", 2)
                                .AddCheckbox("CORRECTING_UNDER_OVER_AMOUNTS", pdf.Data.DoAnyCorrectionsIncludeBothUnderAndOverAmounts)
                                .AddCheckbox("CORRECTIONS_INVOLVE_RECLASSIFIED_WORKERS", pdf.Data.DoAnyCorrectionsInvolveReclassifiedWorkers)
                                .Add("EXPLANATION", pdf.Data.ExplanationForCorrections)
                                .Add("SIGNATURE_DATE", pdf.Data.CompanyInformation.PrintDateOnForms ? DateTime.Now.ToString("MM/dd/yyyy") : string.Empty)

                                .Add("CONTACT_NAME", pdf.IRSContact.CompleteName)
                                .Add("CONTACT_TITLE", pdf.IRSContact.Title)
                                .Add("CONTACT_PHONE", pdf.IRSContact.MainPhone.PhoneFormat())

                                // Preparer Block
                                .Add("PREPARER_NAME", pdf.Preparer != null ? pdf.Preparer.CompleteName : string.Empty)
                                .AddCheckbox("PREPARER_SELF_EMPLOYED", pdf.Preparer != null && pdf.Preparer.PreparerType == RalmeVia.Module.PRPay15.Data.Enums.PreparerType.SelfEmployed)
                                .Add("PREPARER_COMPANY_NAME", pdf.Preparer != null ? (pdf.Preparer.PreparerType == RalmeVia.Module.PRPay15.Data.Enums.PreparerType.SelfEmployed ? pdf.Preparer.CompleteName : pdf.Preparer.CompanyName) : string.Empty)
                                .Add("PREPARER_ADDRESS", pdf.Preparer != null ? pdf.Preparer.PINS.PhysicalAddress.Street : string.Empty)
                                .Add("PREPARER_CITY", pdf.Preparer != null ? pdf.Preparer.PINS.PhysicalAddress.City : string.Empty)
                                .Add("PREPARER_STATE", pdf.Preparer != null ? pdf.Preparer.PINS.PhysicalAddress.State : string.Empty)
                                .Add("PREPARER_ZIP", pdf.Preparer != null ? pdf.Preparer.PINS.PhysicalAddress.Zip.ToZipCode() : string.Empty)
                                .Add("PREPARER_PHONE", pdf.Preparer != null ? pdf.Preparer.Phone.PhoneFormat() : string.Empty)
                                .Add("PREPARER_EIN", pdf.Preparer != null ? pdf.Preparer.SSN.ToEIN() : string.Empty)
                                .Add("PREPARER_DATE", pdf.Data.CompanyInformation.PrintDateOnForms ? DateTime.Now.ToString("MM/dd/yyyy") : string.Empty)
                                .Add("PREPARER_PTIN", pdf.Preparer != null ? pdf.Preparer.PINS.PTIN : string.Empty);
            // Only builds the definitions and hands them back. Column4CombinedAmounts and Total
            // use the AddSplitMoney overload without MoneyMapOptions, while every row column
            // passes MoneyMapOptions.Default. All split amounts share the "DEC" suffix and 2
            // digits. When the preparer is self-employed, PREPARER_COMPANY_NAME repeats the
            // preparer's own CompleteName instead of CompanyName. PREPARER_EIN is built from the
            // preparer's SSN through ToEIN. The signature date and preparer date both use the
            // MM/dd/yyyy pattern and are left empty when PrintDateOnForms is false.
            return mapDefinitions;
        }
    }
}
