/*
 * Builds the field map that fills a correction form's PDF from one IRS943XPdf object: each entry
 * pairs a named form field with text, a checkbox state or a money amount. GetMaps reads the
 * company data, the correction lines, the IRS contact and, if there is one, the preparer, and
 * chains them into a single MapDefinitions. Company, date and checkbox fields come first, then the
 * money grid, then the sign-off fields. Preparer fields are added last and only when a preparer is
 * set. Nothing is kept between calls, so each call works only from the object it is given.
 */
using System;
using RalmeVia.Module.PRPay21.Data.Enums;
using RalmeVia.Module.PRPay21.PdfMappings.Entities;
using PdfEngine;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay21.PdfMappings
{
    /// <summary>
    /// Holds no fields or state, so GetMaps can be called from any number of callers at once. Any
    /// change to a form field name must match the field names in the PDF template, because the
    /// strings here are the only link between the data and the form.
    /// </summary>
    internal static class IRS943XPdfMapping
    {
        /// <summary>
        /// Assumes pdf, pdf.Data, Data.CompanyInformation, its PostalAddress and pdf.IRSContact are
        /// non-null, because they are dereferenced without checks and a null throws
        /// NullReferenceException. The EIN must have at least two characters, or Substring(0, 2)
        /// throws ArgumentOutOfRangeException. Null is allowed for pdf.Preparer, for the per-line
        /// amount objects reached through ?. and for the error-discovery date. The result holds
        /// every field name below and adds the preparer block only when there is a preparer.
        /// </summary>
        public static MapDefinitions GetMaps(IRS943XPdf pdf)
        {
            var map = new MapDefinitions()
                .Add("_SAMPLE", !pdf.HasWatermark ? IRS943XPdf.Watermark ?? string.Empty : "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE")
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
                .Add("ADDRESS_F_ZIP", pdf.Data.CompanyInformation.PostalAddress.IsForeign ? pdf.Data.CompanyInformation.PostalAddress.Zip.ToZipCode() : string.Empty)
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
                .AddSplitMoney("TAXABLE_SSWAGES_1", pdf.Data.TaxableSSWages?.CorrectedAmount, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("TAXABLE_SSWAGES_2", pdf.Data.TaxableSSWages?.OriginalAmount, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("TAXABLE_SSWAGES_3", pdf.Data.TaxableSSWages?.Difference, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("TAXABLE_SSWAGES_4", pdf.Data.TaxableSSWages?.TaxCorrection, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("Line7_1", pdf.Data.Line7?.CorrectedAmount, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("Line7_2", pdf.Data.Line7?.OriginalAmount, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("Line7_3", pdf.Data.Line7?.Difference, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("Line7_4", pdf.Data.Line7?.TaxCorrection, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("Line8_1", pdf.Data.Line8?.CorrectedAmount, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("Line8_2", pdf.Data.Line8?.OriginalAmount, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("Line8_3", pdf.Data.Line8?.Difference, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("Line8_4", pdf.Data.Line8?.TaxCorrection, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("TAXABLE_MCWAGES_1", pdf.Data.TaxableMCWages?.CorrectedAmount, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("TAXABLE_MCWAGES_2", pdf.Data.TaxableMCWages?.OriginalAmount, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("TAXABLE_MCWAGES_3", pdf.Data.TaxableMCWages?.Difference, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("TAXABLE_MCWAGES_4", pdf.Data.TaxableMCWages?.TaxCorrection, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("TAXABLE_WAGES_SUBJECT_TO_ADDITIONAL_MC_1", pdf.Data.TaxableAdditionalMCWages?.CorrectedAmount, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("TAXABLE_WAGES_SUBJECT_TO_ADDITIONAL_MC_2", pdf.Data.TaxableAdditionalMCWages?.OriginalAmount, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("TAXABLE_WAGES_SUBJECT_TO_ADDITIONAL_MC_3", pdf.Data.TaxableAdditionalMCWages?.Difference, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("TAXABLE_WAGES_SUBJECT_TO_ADDITIONAL_MC_4", pdf.Data.TaxableAdditionalMCWages?.TaxCorrection, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("TAX_ADJUSTMENTS_1", pdf.Data.TaxAdjustments?.CorrectedAmount, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("TAX_ADJUSTMENTS_2", pdf.Data.TaxAdjustments?.OriginalAmount, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("TAX_ADJUSTMENTS_3", pdf.Data.TaxAdjustments?.Difference, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("TAX_ADJUSTMENTS_4", pdf.Data.TaxAdjustments?.TaxCorrection, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("QUALBUSINTAXCREDIT_1", pdf.Data.QualifiedSmallBusinessTaxCredit?.CorrectedAmount, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("QUALBUSINTAXCREDIT_2", pdf.Data.QualifiedSmallBusinessTaxCredit?.OriginalAmount, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("QUALBUSINTAXCREDIT_3", pdf.Data.QualifiedSmallBusinessTaxCredit?.Difference, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("QUALBUSINTAXCREDIT_4", pdf.Data.QualifiedSmallBusinessTaxCredit?.TaxCorrection, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("Line14_1", pdf.Data.Line14?.CorrectedAmount, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("Line14_2", pdf.Data.Line14?.OriginalAmount, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("Line14_3", pdf.Data.Line14?.Difference, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("Line14_4", pdf.Data.Line14?.TaxCorrection, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("Line15_1", pdf.Data.Line15?.CorrectedAmount, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("Line15_2", pdf.Data.Line15?.OriginalAmount, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("Line15_3", pdf.Data.Line15?.Difference, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("Line15_4", pdf.Data.Line15?.TaxCorrection, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("SPECIAL_ADDITION_WAGES_SSTAX_1", pdf.Data.SpecialAdditionWagesSSTax?.CorrectedAmount, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("SPECIAL_ADDITION_WAGES_SSTAX_2", pdf.Data.SpecialAdditionWagesSSTax?.OriginalAmount, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("SPECIAL_ADDITION_WAGES_SSTAX_3", pdf.Data.SpecialAdditionWagesSSTax?.Difference, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("SPECIAL_ADDITION_WAGES_SSTAX_4", pdf.Data.SpecialAdditionWagesSSTax?.TaxCorrection, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("SPECIAL_ADDITION_WAGES_MCTAX_1", pdf.Data.SpecialAdditionWagesMCTax?.CorrectedAmount, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("SPECIAL_ADDITION_WAGES_MCTAX_2", pdf.Data.SpecialAdditionWagesMCTax?.OriginalAmount, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("SPECIAL_ADDITION_WAGES_MCTAX_3", pdf.Data.SpecialAdditionWagesMCTax?.Difference, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("SPECIAL_ADDITION_WAGES_MCTAX_4", pdf.Data.SpecialAdditionWagesMCTax?.TaxCorrection, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("SPECIAL_ADDITION_WAGES_ADDITIONAL_MCTAX_1", pdf.Data.SpecialAdditionWagesAdditionalMCTax?.CorrectedAmount, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("SPECIAL_ADDITION_WAGES_ADDITIONAL_MCTAX_2", pdf.Data.SpecialAdditionWagesAdditionalMCTax?.OriginalAmount, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("SPECIAL_ADDITION_WAGES_ADDITIONAL_MCTAX_3", pdf.Data.SpecialAdditionWagesAdditionalMCTax?.Difference, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("SPECIAL_ADDITION_WAGES_ADDITIONAL_MCTAX_4", pdf.Data.SpecialAdditionWagesAdditionalMCTax?.TaxCorrection, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("COLUMN4COMBINED_AMOUNTS", pdf.Data.Column4CombinedAmounts, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("Line21_1", pdf.Data.Line21?.CorrectedAmount, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("Line21_2", pdf.Data.Line21?.OriginalAmount, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("Line21_3", pdf.Data.Line21?.Difference, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("Line21_4", pdf.Data.Line21?.TaxCorrection, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("Line22_1", pdf.Data.Line22?.CorrectedAmount, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("Line22_2", pdf.Data.Line22?.OriginalAmount, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("Line22_3", pdf.Data.Line22?.Difference, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("Line22_4", pdf.Data.Line22?.TaxCorrection, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("Line23_1", pdf.Data.Line23?.CorrectedAmount, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("Line23_2", pdf.Data.Line23?.OriginalAmount, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("Line23_3", pdf.Data.Line23?.Difference, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("Line23_4", pdf.Data.Line23?.TaxCorrection, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("Line24_1", pdf.Data.Line24?.CorrectedAmount, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("Line24_2", pdf.Data.Line24?.OriginalAmount, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("Line24_3", pdf.Data.Line24?.Difference, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("Line24_4", pdf.Data.Line24?.TaxCorrection, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("TOTAL", pdf.Data.Total, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("Line26_1", pdf.Data.Line26?.CorrectedAmount, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("Line26_2", pdf.Data.Line26?.OriginalAmount, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("Line26_3", pdf.Data.Line26?.Difference, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("Line27_1", pdf.Data.Line27?.CorrectedAmount, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("Line27_2", pdf.Data.Line27?.OriginalAmount, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("Line27_3", pdf.Data.Line27?.Difference, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("Line28_1", pdf.Data.Line28?.CorrectedAmount, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("Line28_2", pdf.Data.Line28?.OriginalAmount, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("Line28_3", pdf.Data.Line28?.Difference, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("Line29_1", pdf.Data.Line29?.CorrectedAmount, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("Line29_2", pdf.Data.Line29?.OriginalAmount, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("Line29_3", pdf.Data.Line29?.Difference, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("Line30_1", pdf.Data.Line30?.CorrectedAmount, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("Line30_2", pdf.Data.Line30?.OriginalAmount, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddSplitMoney("Line30_3", pdf.Data.Line30?.Difference, options: MoneyMapOptions.Round, decimalPointField: "DEC", decimalLength: 2)
                .AddCheckbox("CORRECTING_UNDER_OVER_AMOUNTS", pdf.Data.DoAnyCorrectionsIncludeBothUnderAndOverAmounts)
                .AddCheckbox("CORRECTIONS_INVOLVE_RECLASSIFIED_WORKERS", pdf.Data.DoAnyCorrectionsInvolveReclassifiedWorkers)
                .Add("EXPLANATION", pdf.Data.ExplanationForCorrections)
                .Add("SIGNATURE_DATE", pdf.Data.CompanyInformation.PrintDateOnForms ? DateTime.Now.ToString("MM/dd/yyyy") : string.Empty)
                .Add("CONTACT_NAME", pdf.IRSContact.CompleteName)
                .Add("CONTACT_TITLE", pdf.IRSContact.Title)
                .Add("CONTACT_PHONE", pdf.IRSContact.MainPhone.PhoneFormat())
                .Add("PREPARER_DATE", pdf.Data.CompanyInformation.PrintDateOnForms ? DateTime.Now.ToString("MM/dd/yyyy") : string.Empty);

            // Without a preparer, the form is returned with the preparer block empty. Leaving out
            // this check would throw on the first pdf.Preparer dereference below.
            if (pdf.Preparer == null)
                return map;

            // For a self-employed preparer, the self-employed box is ticked and the company-name
            // field shows the preparer's own CompleteName. Otherwise it shows CompanyName. Address
            // fields come from PINS.PhysicalAddress, and only the ZIP goes through ToZipCode.
            // PREPARER_EIN is built by passing the preparer's SSN through ToEIN. PTIN is read with
            // ?., so a null PINS leaves that field null there. These entries are added onto the
            // same map built above.
            map.Add("PREPARER_NAME", pdf.Preparer.CompleteName)
                .AddCheckbox("PREPARER_SELF_EMPLOYED", pdf.Preparer.PreparerType == PreparerType.SelfEmployed)
                .Add("PREPARER_COMPANY_NAME", pdf.Preparer.PreparerType == PreparerType.SelfEmployed ? pdf.Preparer.CompleteName : pdf.Preparer.CompanyName)
                .Add("PREPARER_ADDRESS", pdf.Preparer.PINS.PhysicalAddress.Street)
                .Add("PREPARER_CITY", pdf.Preparer.PINS.PhysicalAddress.City)
                .Add("PREPARER_STATE", pdf.Preparer.PINS.PhysicalAddress.State)
                .Add("PREPARER_ZIP", pdf.Preparer.PINS.PhysicalAddress.Zip.ToZipCode())
                .Add("PREPARER_PHONE", pdf.Preparer.Phone.PhoneFormat())
                .Add("PREPARER_EIN", pdf.Preparer.SSN.ToEIN())
                .Add("PREPARER_PTIN", pdf.Preparer.PINS?.PTIN);

            // Returns the map with both the company fields and the preparer fields. The early
            // return above is the only other exit.
            return map;
        }
    }
}
