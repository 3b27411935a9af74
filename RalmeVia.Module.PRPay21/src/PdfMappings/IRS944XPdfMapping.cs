/*
 * Turns one IRS944XPdf object into a MapDefinitions table that pairs form field names with the
 * text or checkbox state to put in them. A single static method does all the work. One fluent
 * chain covers company identity and address, quarter and year, yes/no answers, per-line amounts in
 * up to four columns, the explanation and the IRS contact. A second chain adds the preparer's
 * details, and only when a preparer is set. Besides its argument, it reads the static
 * IRS944XPdf.Watermark and the system clock, which supplies the fallback error-discovery date and
 * the signature and preparer dates.
 */
using System;
using RalmeVia.Module.PRPay21.PdfMappings.Entities;
using PdfEngine;
using RalmeVia.Module.PRPay21.Data.Entities;
using RalmeVia.Module.PRPay21.Data.Enums;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay21.PdfMappings
{
    /// <summary>
    /// Holds no fields and no state of its own, so GetMaps depends only on its argument, the static
    /// Watermark and the current time. Being internal, it is reachable only from code in the same
    /// assembly.
    /// </summary>
    internal static class IRS944XPdfMapping
    {
        /// <summary>
        /// pdf, pdf.Data, Data.CompanyInformation, its PostalAddress and pdf.IRSContact are all
        /// dereferenced without checks, so a null in any of them throws NullReferenceException. Ein
        /// must hold at least two characters, since Substring(0, 2) throws
        /// ArgumentOutOfRangeException otherwise. Amount-line objects such as Line9 or
        /// TaxAdjustments may be null: the ?. operator then passes null for that amount instead of
        /// throwing. Two calls on the same data can differ in their date fields, because
        /// DateTime.Now is read each time.
        /// </summary>
        public static MapDefinitions GetMaps(IRS944XPdf pdf)
        {
            // Each Add, AddCheckbox and AddSplitMoney below is called on what the previous call
            // returned; the chain's own result is not kept, and the method returns maps. Amount
            // rows share one pattern: a line object's CorrectedAmount, OriginalAmount, Difference
            // and TaxCorrection go to keys ending _1, _2, _3 and _4, all with
            // MoneyMapOptions.Both, "DEC" and 2. Line28 through Line32 fill only _1 to _3, and
            // Column4CombinedAmounts and Total use the overload without MoneyMapOptions. COBRA
            // individual counts use the "0" format pattern, so no decimal places are written.
            var maps = new MapDefinitions();
            // _SAMPLE gets a repeated sample text when HasWatermark is true, otherwise the static
            // Watermark, or an empty string if that is null. The EIN is split after its second
            // character, so "123456789" becomes "12" and "3456789", while the page 2 and 3 headers
            // get it whole. ADDRESS_1 joins street and urbanization with a space, leaving a
            // trailing space when urbanization is empty. IsForeign picks which address group is
            // filled and blanks the other. Only the quarter box equal to Quarter is checked, so a
            // value outside 1 to 4 checks none. Without a discovery date, today's date is used.
            maps.Add("_SAMPLE", pdf.HasWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE" : IRS944XPdf.Watermark ?? string.Empty)
                .Add("EIN1", pdf.Data.CompanyInformation.Ein.Substring(0, 2))
                .Add("EIN2", pdf.Data.CompanyInformation.Ein.Substring(2))
                .Add("NAME", pdf.Data.CompanyInformation.Name)
                .Add("COMMERCIAL_NAME", pdf.Data.CompanyInformation.Name)
                .Add("ADDRESS_1", pdf.Data.CompanyInformation.PostalAddress.Street + " " + pdf.Data.CompanyInformation.PostalAddress.Urbanization)
                .Add("ADDRESS_CITY", !pdf.Data.CompanyInformation.PostalAddress.IsForeign ? pdf.Data.CompanyInformation.PostalAddress.City : string.Empty)
                .Add("ADDRESS_STATE", !pdf.Data.CompanyInformation.PostalAddress.IsForeign ? pdf.Data.CompanyInformation.PostalAddress.State : string.Empty)
                .Add("ADDRESS_ZIP", !pdf.Data.CompanyInformation.PostalAddress.IsForeign ? pdf.Data.CompanyInformation.PostalAddress.Zip : string.Empty)
                .Add("ADDRESS_F_COUNTRY", pdf.Data.CompanyInformation.PostalAddress.IsForeign ? pdf.Data.CompanyInformation.PostalAddress.Country : string.Empty)
                .Add("ADDRESS_F_CITY", pdf.Data.CompanyInformation.PostalAddress.IsForeign ? pdf.Data.CompanyInformation.PostalAddress.City : string.Empty)
                .Add("ADDRESS_F_ZIP", pdf.Data.CompanyInformation.PostalAddress.IsForeign ? pdf.Data.CompanyInformation.PostalAddress.Zip : string.Empty)
                .AddCheckbox("QUARTER_1", pdf.Data.Quarter == 1)
                .AddCheckbox("QUARTER_2", pdf.Data.Quarter == 2)
                .AddCheckbox("QUARTER_3", pdf.Data.Quarter == 3)
                .AddCheckbox("QUARTER_4", pdf.Data.Quarter == 4)
                .Add("YEAR", pdf.Data.Year.ToString())
                .Add("ERROR_MONTH", pdf.Data.DateWhenErrorsDiscovered.GetValueOrDefault(DateTime.Now).Month.ToString())
                .Add("ERROR_DAY", pdf.Data.DateWhenErrorsDiscovered.GetValueOrDefault(DateTime.Now).Day.ToString())
                .Add("ERROR_YEAR", pdf.Data.DateWhenErrorsDiscovered.GetValueOrDefault(DateTime.Now).Year.ToString())
                .AddCheckbox("PROCESS_ADJUSTMENT", pdf.Data.Process == IRS944XProcessType.Adjustment)
                .AddCheckbox("PROCESS_CLAIM", pdf.Data.Process == IRS944XProcessType.Claim)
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
                .AddSplitMoney("WAGESTIPSANDOTHER_1", pdf.Data.WagesTipsAndOtherComp?.CorrectedAmount, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("WAGESTIPSANDOTHER_2", pdf.Data.WagesTipsAndOtherComp?.OriginalAmount, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("WAGESTIPSANDOTHER_3", pdf.Data.WagesTipsAndOtherComp?.Difference, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("WAGESTIPSANDOTHER_4", pdf.Data.WagesTipsAndOtherComp?.TaxCorrection, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("FEDERALINCOMETAXWITH_1", pdf.Data.FederalIncomeTaxWithheld?.CorrectedAmount, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("FEDERALINCOMETAXWITH_2", pdf.Data.FederalIncomeTaxWithheld?.OriginalAmount, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("FEDERALINCOMETAXWITH_3", pdf.Data.FederalIncomeTaxWithheld?.Difference, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("FEDERALINCOMETAXWITH_4", pdf.Data.FederalIncomeTaxWithheld?.TaxCorrection, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("TAXABLE_SSWAGES_1", pdf.Data.TaxableSSWages?.CorrectedAmount, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("TAXABLE_SSWAGES_2", pdf.Data.TaxableSSWages?.OriginalAmount, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("TAXABLE_SSWAGES_3", pdf.Data.TaxableSSWages?.Difference, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("TAXABLE_SSWAGES_4", pdf.Data.TaxableSSWages?.TaxCorrection, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("Line9_1", pdf.Data.Line9?.CorrectedAmount, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("Line9_2", pdf.Data.Line9?.OriginalAmount, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("Line9_3", pdf.Data.Line9?.Difference, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("Line9_4", pdf.Data.Line9?.TaxCorrection, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("Line10_1", pdf.Data.Line10?.CorrectedAmount, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("Line10_2", pdf.Data.Line10?.OriginalAmount, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("Line10_3", pdf.Data.Line10?.Difference, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("Line10_4", pdf.Data.Line10?.TaxCorrection, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("TAXABLE_SSTIPS_1", pdf.Data.TaxableSSTips?.CorrectedAmount, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("TAXABLE_SSTIPS_2", pdf.Data.TaxableSSTips?.OriginalAmount, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("TAXABLE_SSTIPS_3", pdf.Data.TaxableSSTips?.Difference, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("TAXABLE_SSTIPS_4", pdf.Data.TaxableSSTips?.TaxCorrection, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("TAXABLE_MCWAGES_1", pdf.Data.TaxableMCWages?.CorrectedAmount, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("TAXABLE_MCWAGES_2", pdf.Data.TaxableMCWages?.OriginalAmount, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("TAXABLE_MCWAGES_3", pdf.Data.TaxableMCWages?.Difference, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("TAXABLE_MCWAGES_4", pdf.Data.TaxableMCWages?.TaxCorrection, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("TAXABLE_WAGES_TIPS_SUBJECT_TO_ADDITIONAL_MC_1", pdf.Data.TaxableWagesTipsSubjectToAdditionalMC?.CorrectedAmount, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("TAXABLE_WAGES_TIPS_SUBJECT_TO_ADDITIONAL_MC_2", pdf.Data.TaxableWagesTipsSubjectToAdditionalMC?.OriginalAmount, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("TAXABLE_WAGES_TIPS_SUBJECT_TO_ADDITIONAL_MC_3", pdf.Data.TaxableWagesTipsSubjectToAdditionalMC?.Difference, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("TAXABLE_WAGES_TIPS_SUBJECT_TO_ADDITIONAL_MC_4", pdf.Data.TaxableWagesTipsSubjectToAdditionalMC?.TaxCorrection, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("TAX_ADJUSTMENTS_1", pdf.Data.TaxAdjustments?.CorrectedAmount, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("TAX_ADJUSTMENTS_2", pdf.Data.TaxAdjustments?.OriginalAmount, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("TAX_ADJUSTMENTS_3", pdf.Data.TaxAdjustments?.Difference, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("TAX_ADJUSTMENTS_4", pdf.Data.TaxAdjustments?.TaxCorrection, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("QUALBUSINTAXCREDIT_1", pdf.Data.QualifiedSmallBusinessTaxCredit?.CorrectedAmount, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("QUALBUSINTAXCREDIT_2", pdf.Data.QualifiedSmallBusinessTaxCredit?.OriginalAmount, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("QUALBUSINTAXCREDIT_3", pdf.Data.QualifiedSmallBusinessTaxCredit?.Difference, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("QUALBUSINTAXCREDIT_4", pdf.Data.QualifiedSmallBusinessTaxCredit?.TaxCorrection, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("Line16_1", pdf.Data.Line16?.CorrectedAmount, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("Line16_2", pdf.Data.Line16?.OriginalAmount, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("Line16_3", pdf.Data.Line16?.Difference, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("Line16_4", pdf.Data.Line16?.TaxCorrection, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("Line17_1", pdf.Data.Line17?.CorrectedAmount, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("Line17_2", pdf.Data.Line17?.OriginalAmount, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("Line17_3", pdf.Data.Line17?.Difference, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("Line17_4", pdf.Data.Line17?.TaxCorrection, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("SPECIAL_ADDITION_WAGES_FEDINCTAX_1", pdf.Data.SpecialAdditionWagesFederalIncomeTax?.CorrectedAmount, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("SPECIAL_ADDITION_WAGES_FEDINCTAX_2", pdf.Data.SpecialAdditionWagesFederalIncomeTax?.OriginalAmount, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("SPECIAL_ADDITION_WAGES_FEDINCTAX_3", pdf.Data.SpecialAdditionWagesFederalIncomeTax?.Difference, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("SPECIAL_ADDITION_WAGES_FEDINCTAX_4", pdf.Data.SpecialAdditionWagesFederalIncomeTax?.TaxCorrection, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("SPECIAL_ADDITION_WAGES_SSTAX_1", pdf.Data.SpecialAdditionWagesSSTax?.CorrectedAmount, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("SPECIAL_ADDITION_WAGES_SSTAX_2", pdf.Data.SpecialAdditionWagesSSTax?.OriginalAmount, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("SPECIAL_ADDITION_WAGES_SSTAX_3", pdf.Data.SpecialAdditionWagesSSTax?.Difference, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("SPECIAL_ADDITION_WAGES_SSTAX_4", pdf.Data.SpecialAdditionWagesSSTax?.TaxCorrection, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("SPECIAL_ADDITION_WAGES_MCTAX_1", pdf.Data.SpecialAdditionWagesMCTax?.CorrectedAmount, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("SPECIAL_ADDITION_WAGES_MCTAX_2", pdf.Data.SpecialAdditionWagesMCTax?.OriginalAmount, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("SPECIAL_ADDITION_WAGES_MCTAX_3", pdf.Data.SpecialAdditionWagesMCTax?.Difference, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("SPECIAL_ADDITION_WAGES_MCTAX_4", pdf.Data.SpecialAdditionWagesMCTax?.TaxCorrection, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("SPECIAL_ADDITION_WAGES_ADDITIONAL_MCTAX_1", pdf.Data.SpecialAdditionWagesAdditionalMCTax?.CorrectedAmount, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("SPECIAL_ADDITION_WAGES_ADDITIONAL_MCTAX_2", pdf.Data.SpecialAdditionWagesAdditionalMCTax?.OriginalAmount, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("SPECIAL_ADDITION_WAGES_ADDITIONAL_MCTAX_3", pdf.Data.SpecialAdditionWagesAdditionalMCTax?.Difference, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("SPECIAL_ADDITION_WAGES_ADDITIONAL_MCTAX_4", pdf.Data.SpecialAdditionWagesAdditionalMCTax?.TaxCorrection, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("COLUMN4COMBINED_AMOUNTS", pdf.Data.Column4CombinedAmounts, "DEC", 2)
                .AddSplitMoney("Line23_1", pdf.Data.Line23?.CorrectedAmount, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("Line23_2", pdf.Data.Line23?.OriginalAmount, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("Line23_3", pdf.Data.Line23?.Difference, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("Line23_4", pdf.Data.Line23?.TaxCorrection, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("Line24_1", pdf.Data.Line24?.CorrectedAmount, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("Line24_2", pdf.Data.Line24?.OriginalAmount, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("Line24_3", pdf.Data.Line24?.Difference, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("Line24_4", pdf.Data.Line24?.TaxCorrection, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("Line25_1", pdf.Data.Line25?.CorrectedAmount, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("Line25_2", pdf.Data.Line25?.OriginalAmount, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("Line25_3", pdf.Data.Line25?.Difference, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("Line25_4", pdf.Data.Line25?.TaxCorrection, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("Line26_1", pdf.Data.Line26?.CorrectedAmount, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("Line26_2", pdf.Data.Line26?.OriginalAmount, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("Line26_3", pdf.Data.Line26?.Difference, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("Line26_4", pdf.Data.Line26?.TaxCorrection, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("COBRA_PREMIUM_ASSISTANCE_PAYMENTS_1", pdf.Data.CobraPremiumAssistancePayments?.CorrectedAmount, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("COBRA_PREMIUM_ASSISTANCE_PAYMENTS_2", pdf.Data.CobraPremiumAssistancePayments?.OriginalAmount, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("COBRA_PREMIUM_ASSISTANCE_PAYMENTS_3", pdf.Data.CobraPremiumAssistancePayments?.Difference, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("COBRA_PREMIUM_ASSISTANCE_PAYMENTS_4", pdf.Data.CobraPremiumAssistancePayments?.TaxCorrection, MoneyMapOptions.Both, "DEC", 2)
                .Add("NUMBER_OF_INDIVIDUALS_PROVIDED_COBRA_ASSISTANCE_1", pdf.Data.NumberOfIndividualsProvidedCobraAssistance?.CorrectedAmount.ToString("0"))
                .Add("NUMBER_OF_INDIVIDUALS_PROVIDED_COBRA_ASSISTANCE_2", pdf.Data.NumberOfIndividualsProvidedCobraAssistance?.OriginalAmount.ToString("0"))
                .Add("NUMBER_OF_INDIVIDUALS_PROVIDED_COBRA_ASSISTANCE_3", pdf.Data.NumberOfIndividualsProvidedCobraAssistance?.Difference.ToString("0"))
                .AddSplitMoney("Line27_4", pdf.Data.Total, "DEC", 2)
                .AddSplitMoney("Line28_1", pdf.Data.Line28?.CorrectedAmount, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("Line28_2", pdf.Data.Line28?.OriginalAmount, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("Line28_3", pdf.Data.Line28?.Difference, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("Line29_1", pdf.Data.Line29?.CorrectedAmount, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("Line29_2", pdf.Data.Line29?.OriginalAmount, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("Line29_3", pdf.Data.Line29?.Difference, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("Line30_1", pdf.Data.Line30?.CorrectedAmount, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("Line30_2", pdf.Data.Line30?.OriginalAmount, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("Line30_3", pdf.Data.Line30?.Difference, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("Line31_1", pdf.Data.Line31?.CorrectedAmount, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("Line31_2", pdf.Data.Line31?.OriginalAmount, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("Line31_3", pdf.Data.Line31?.Difference, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("Line32_1", pdf.Data.Line32?.CorrectedAmount, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("Line32_2", pdf.Data.Line32?.OriginalAmount, MoneyMapOptions.Both, "DEC", 2)
                .AddSplitMoney("Line32_3", pdf.Data.Line32?.Difference, MoneyMapOptions.Both, "DEC", 2)
                .AddCheckbox("CORRECTING_UNDER_OVER_AMOUNTS", pdf.Data.DoAnyCorrectionsIncludeBothUnderAndOverAmounts)
                .AddCheckbox("CORRECTIONS_INVOLVE_RECLASSIFIED_WORKERS", pdf.Data.DoAnyCorrectionsInvolveReclassifiedWorkers)
                .Add("EXPLANATION", pdf.Data.ExplanationForCorrections)
                .Add("SIGNATURE_DATE", pdf.Data.CompanyInformation.PrintDateOnForms ? DateTime.Now.ToString("MM/dd/yyyy") : string.Empty)
                .Add("CONTACT_NAME", pdf.IRSContact.CompleteName)
                .Add("CONTACT_TITLE", pdf.IRSContact.Title)
                .Add("CONTACT_PHONE", pdf.IRSContact.MainPhone)
                .Add("PREPARER_DATE", pdf.Data.CompanyInformation.PrintDateOnForms ? DateTime.Now.ToString("MM/dd/yyyy") : string.Empty);

            // Preparer fields are added only when a preparer is set; otherwise those keys are
            // never added. SIGNATURE_DATE and PREPARER_DATE in the chain above are still filled
            // with today's date whenever PrintDateOnForms is true, and left empty otherwise. In
            // their "MM/dd/yyyy" pattern each slash is the current culture's date separator, so
            // the printed text varies with culture. Inside this block, Preparer.PINS and its
            // PhysicalAddress are dereferenced for the address fields, so both must be set
            // whenever a preparer is.
            if (pdf.Preparer != null)
            {
                // PREPARER_SELF_EMPLOYED is checked only for PreparerType.SelfEmployed.
                // PREPARER_COMPANY_NAME uses the preparer's CompleteName when PreparerType still
                // holds its default zero value, and CompanyName for any other type. A preparer
                // with the default type therefore shows the personal name in both name fields.
                // PREPARER_EIN is built from the SSN property through the ToEIN extension, and
                // PREPARER_PTIN comes from PINS.
                maps.Add("PREPARER_NAME", pdf.Preparer.CompleteName)
                    .AddCheckbox("PREPARER_SELF_EMPLOYED", pdf.Preparer.PreparerType == PreparerType.SelfEmployed)
                    .Add("PREPARER_COMPANY_NAME", pdf.Preparer.PreparerType == default(PreparerType) ? pdf.Preparer.CompleteName : pdf.Preparer.CompanyName)
                    .Add("PREPARER_ADDRESS", pdf.Preparer.PINS.PhysicalAddress.Street)
                    .Add("PREPARER_CITY", pdf.Preparer.PINS.PhysicalAddress.City)
                    .Add("PREPARER_STATE", pdf.Preparer.PINS.PhysicalAddress.State)
                    .Add("PREPARER_ZIP", pdf.Preparer.PINS.PhysicalAddress.Zip)
                    .Add("PREPARER_PHONE", pdf.Preparer.Phone)
                    .Add("PREPARER_EIN", pdf.Preparer.SSN.ToEIN())
                    .Add("PREPARER_PTIN", pdf.Preparer.PINS?.PTIN);
            }

            // Returns the instance created at the start, on which both Add chains were begun. Each
            // call builds a new one and nothing is kept between calls.
            return maps;
        }
    }
}
