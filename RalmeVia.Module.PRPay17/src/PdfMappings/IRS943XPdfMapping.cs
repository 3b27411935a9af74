/*
 * Builds the keyed values for the IRS943XPdf form fields from pdf.Data, pdf.IRSContact and, when
 * set, pdf.Preparer. GetMaps creates one MapDefinitions and feeds it through chained Add,
 * AddCheckbox and AddSplitMoney calls. Yes/no answers become checkboxes, and each correction line
 * becomes a row of money columns. A second chain adds the preparer block only when a preparer
 * exists. Nothing is stored between calls; the only outside input is the system clock, read for
 * the date fields.
 */
namespace RalmeVia.Module.PRPay17.PdfMappings
{
    using PdfEngine;
    using RalmeVia.Module.PRPay17.Data.Entities;
    using RalmeVia.Module.PRPay17.PdfMappings.Entities;
    using RalmeVia.Utils.Extensions;
    using System;

    /// <summary>
    /// Has no fields, so repeated or concurrent GetMaps calls share no state.
    /// </summary>
    internal static class IRS943XPdfMapping
    {
        /// <summary>
        /// Reads pdf.Data, its CompanyInformation and PostalAddress, and pdf.IRSContact with plain
        /// member access, so all must be non-null; Preparer may be null. Correction groups are read
        /// with ?., so a missing group passes null for every one of its columns. Each group fills
        /// _1 to _4 from CorrectedAmount, OriginalAmount, Difference and TaxCorrection. The COBRA
        /// headcount fills only _1 to _3, formatted with "0" so no decimal places show.
        /// COLUMN4COMBINED_AMOUNTS and TOTAL use AddSplitMoney's default options instead of
        /// RightAlignedTwoSpaces. PROCESS_ADJUSTMENT and PROCESS_CLAIM are checked only for their
        /// matching Process value, so any other value leaves both unchecked.
        /// </summary>
        public static MapDefinitions GetMaps(IRS943XPdf pdf)
        {
            // Created fresh on each call. The chained calls below fill this instance in place,
            // which is why the chain's return value can be discarded and results returned
            // afterwards.
            var results = new MapDefinitions();

            // When HasWatermark is false, _SAMPLE gets the static IRS943XPdf.Watermark, or an
            // empty string if that is null; when it is true, _SAMPLE gets the fixed SAMPLE text.
            // Ein is cut after its second character, e.g. "123456789" gives "12" and "3456789", so
            // Ein needs at least two characters or Substring throws. IsForeign fills either the
            // domestic or the foreign address fields and blanks the other set. A null
            // DateWhenErrorsDiscovered falls back to today for the three error-date fields. Both
            // closing date fields print today as MM/dd/yyyy only when PrintDateOnForms is set.
            results
                .Add("_SAMPLE", !pdf.HasWatermark ? IRS943XPdf.Watermark ?? string.Empty : "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE")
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
                .AddCheckbox("PROCESS_ADJUSTMENT", pdf.Data.Process == Data.Enums.IRS943XProcessType.Adjustment)
                .AddCheckbox("PROCESS_CLAIM", pdf.Data.Process == Data.Enums.IRS943XProcessType.Claim)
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
                .AddSplitMoney("TAXABLE_SSWAGES_1", pdf.Data.TaxableSSWages?.CorrectedAmount, MoneyMapOptions.RightAlignedTwoSpaces)
                .AddSplitMoney("TAXABLE_SSWAGES_2", pdf.Data.TaxableSSWages?.OriginalAmount, MoneyMapOptions.RightAlignedTwoSpaces)
                .AddSplitMoney("TAXABLE_SSWAGES_3", pdf.Data.TaxableSSWages?.Difference, MoneyMapOptions.RightAlignedTwoSpaces)
                .AddSplitMoney("TAXABLE_SSWAGES_4", pdf.Data.TaxableSSWages?.TaxCorrection, MoneyMapOptions.RightAlignedTwoSpaces)
                .AddSplitMoney("TAXABLE_MCWAGES_1", pdf.Data.TaxableMCWages?.CorrectedAmount, MoneyMapOptions.RightAlignedTwoSpaces)
                .AddSplitMoney("TAXABLE_MCWAGES_2", pdf.Data.TaxableMCWages?.OriginalAmount, MoneyMapOptions.RightAlignedTwoSpaces)
                .AddSplitMoney("TAXABLE_MCWAGES_3", pdf.Data.TaxableMCWages?.Difference, MoneyMapOptions.RightAlignedTwoSpaces)
                .AddSplitMoney("TAXABLE_MCWAGES_4", pdf.Data.TaxableMCWages?.TaxCorrection, MoneyMapOptions.RightAlignedTwoSpaces)
                .AddSplitMoney("TAXABLE_WAGES_SUBJECT_TO_ADDITIONAL_MC_1", pdf.Data.TaxableAdditionalMCWages?.CorrectedAmount, MoneyMapOptions.RightAlignedTwoSpaces)
                .AddSplitMoney("TAXABLE_WAGES_SUBJECT_TO_ADDITIONAL_MC_2", pdf.Data.TaxableAdditionalMCWages?.OriginalAmount, MoneyMapOptions.RightAlignedTwoSpaces)
                .AddSplitMoney("TAXABLE_WAGES_SUBJECT_TO_ADDITIONAL_MC_3", pdf.Data.TaxableAdditionalMCWages?.Difference, MoneyMapOptions.RightAlignedTwoSpaces)
                .AddSplitMoney("TAXABLE_WAGES_SUBJECT_TO_ADDITIONAL_MC_4", pdf.Data.TaxableAdditionalMCWages?.TaxCorrection, MoneyMapOptions.RightAlignedTwoSpaces)
                .AddSplitMoney("TAX_ADJUSTMENTS_1", pdf.Data.TaxAdjustments?.CorrectedAmount, MoneyMapOptions.RightAlignedTwoSpaces)
                .AddSplitMoney("TAX_ADJUSTMENTS_2", pdf.Data.TaxAdjustments?.OriginalAmount, MoneyMapOptions.RightAlignedTwoSpaces)
                .AddSplitMoney("TAX_ADJUSTMENTS_3", pdf.Data.TaxAdjustments?.Difference, MoneyMapOptions.RightAlignedTwoSpaces)
                .AddSplitMoney("TAX_ADJUSTMENTS_4", pdf.Data.TaxAdjustments?.TaxCorrection, MoneyMapOptions.RightAlignedTwoSpaces)
                .AddSplitMoney("QUALBUSINTAXCREDIT_1", pdf.Data.QualifiedSmallBusinessTaxCredit?.CorrectedAmount, MoneyMapOptions.RightAlignedTwoSpaces)
                .AddSplitMoney("QUALBUSINTAXCREDIT_2", pdf.Data.QualifiedSmallBusinessTaxCredit?.OriginalAmount, MoneyMapOptions.RightAlignedTwoSpaces)
                .AddSplitMoney("QUALBUSINTAXCREDIT_3", pdf.Data.QualifiedSmallBusinessTaxCredit?.Difference, MoneyMapOptions.RightAlignedTwoSpaces)
                .AddSplitMoney("QUALBUSINTAXCREDIT_4", pdf.Data.QualifiedSmallBusinessTaxCredit?.TaxCorrection, MoneyMapOptions.RightAlignedTwoSpaces)
                .AddSplitMoney("SPECIAL_ADDITION_WAGES_SSTAX_1", pdf.Data.SpecialAdditionWagesSSTax?.CorrectedAmount, MoneyMapOptions.RightAlignedTwoSpaces)
                .AddSplitMoney("SPECIAL_ADDITION_WAGES_SSTAX_2", pdf.Data.SpecialAdditionWagesSSTax?.OriginalAmount, MoneyMapOptions.RightAlignedTwoSpaces)
                .AddSplitMoney("SPECIAL_ADDITION_WAGES_SSTAX_3", pdf.Data.SpecialAdditionWagesSSTax?.Difference, MoneyMapOptions.RightAlignedTwoSpaces)
                .AddSplitMoney("SPECIAL_ADDITION_WAGES_SSTAX_4", pdf.Data.SpecialAdditionWagesSSTax?.TaxCorrection, MoneyMapOptions.RightAlignedTwoSpaces)
                .AddSplitMoney("SPECIAL_ADDITION_WAGES_MCTAX_1", pdf.Data.SpecialAdditionWagesMCTax?.CorrectedAmount, MoneyMapOptions.RightAlignedTwoSpaces)
                .AddSplitMoney("SPECIAL_ADDITION_WAGES_MCTAX_2", pdf.Data.SpecialAdditionWagesMCTax?.OriginalAmount, MoneyMapOptions.RightAlignedTwoSpaces)
                .AddSplitMoney("SPECIAL_ADDITION_WAGES_MCTAX_3", pdf.Data.SpecialAdditionWagesMCTax?.Difference, MoneyMapOptions.RightAlignedTwoSpaces)
                .AddSplitMoney("SPECIAL_ADDITION_WAGES_MCTAX_4", pdf.Data.SpecialAdditionWagesMCTax?.TaxCorrection, MoneyMapOptions.RightAlignedTwoSpaces)
                .AddSplitMoney("SPECIAL_ADDITION_WAGES_ADDITIONAL_MCTAX_1", pdf.Data.SpecialAdditionWagesAdditionalMCTax?.CorrectedAmount, MoneyMapOptions.RightAlignedTwoSpaces)
                .AddSplitMoney("SPECIAL_ADDITION_WAGES_ADDITIONAL_MCTAX_2", pdf.Data.SpecialAdditionWagesAdditionalMCTax?.OriginalAmount, MoneyMapOptions.RightAlignedTwoSpaces)
                .AddSplitMoney("SPECIAL_ADDITION_WAGES_ADDITIONAL_MCTAX_3", pdf.Data.SpecialAdditionWagesAdditionalMCTax?.Difference, MoneyMapOptions.RightAlignedTwoSpaces)
                .AddSplitMoney("SPECIAL_ADDITION_WAGES_ADDITIONAL_MCTAX_4", pdf.Data.SpecialAdditionWagesAdditionalMCTax?.TaxCorrection, MoneyMapOptions.RightAlignedTwoSpaces)
                .AddSplitMoney("COLUMN4COMBINED_AMOUNTS", pdf.Data.Column4CombinedAmounts)
                .AddSplitMoney("COBRA_PREMIUM_ASSISTANCE_PAYMENTS_1", pdf.Data.CobraPremiumAssistancePayments?.CorrectedAmount, MoneyMapOptions.RightAlignedTwoSpaces)
                .AddSplitMoney("COBRA_PREMIUM_ASSISTANCE_PAYMENTS_2", pdf.Data.CobraPremiumAssistancePayments?.OriginalAmount, MoneyMapOptions.RightAlignedTwoSpaces)
                .AddSplitMoney("COBRA_PREMIUM_ASSISTANCE_PAYMENTS_3", pdf.Data.CobraPremiumAssistancePayments?.Difference, MoneyMapOptions.RightAlignedTwoSpaces)
                .AddSplitMoney("COBRA_PREMIUM_ASSISTANCE_PAYMENTS_4", pdf.Data.CobraPremiumAssistancePayments?.TaxCorrection, MoneyMapOptions.RightAlignedTwoSpaces)
                .Add("NUMBER_OF_INDIVIDUALS_PROVIDED_COBRA_ASSISTANCE_1", pdf.Data.NumberOfIndividualsProvidedCobraAssistance?.CorrectedAmount.ToString("0"))
                .Add("NUMBER_OF_INDIVIDUALS_PROVIDED_COBRA_ASSISTANCE_2", pdf.Data.NumberOfIndividualsProvidedCobraAssistance?.OriginalAmount.ToString("0"))
                .Add("NUMBER_OF_INDIVIDUALS_PROVIDED_COBRA_ASSISTANCE_3", pdf.Data.NumberOfIndividualsProvidedCobraAssistance?.Difference.ToString("0"))
                .AddSplitMoney("TOTAL", pdf.Data.Total)
                .AddCheckbox("CORRECTING_UNDER_OVER_AMOUNTS", pdf.Data.DoAnyCorrectionsIncludeBothUnderAndOverAmounts)
                .AddCheckbox("CORRECTIONS_INVOLVE_RECLASSIFIED_WORKERS", pdf.Data.DoAnyCorrectionsInvolveReclassifiedWorkers)
                .Add("EXPLANATION", pdf.Data.ExplanationForCorrections)
                .Add("SIGNATURE_DATE", pdf.Data.CompanyInformation.PrintDateOnForms ? DateTime.Now.ToString("MM/dd/yyyy") : string.Empty)
                .Add("CONTACT_NAME", pdf.IRSContact.CompleteName)
                .Add("CONTACT_TITLE", pdf.IRSContact.Title)
                .Add("CONTACT_PHONE", pdf.IRSContact.MainPhone.PhoneFormat())
                .Add("PREPARER_DATE", pdf.Data.CompanyInformation.PrintDateOnForms ? DateTime.Now.ToString("MM/dd/yyyy") : string.Empty);

            // When no preparer is set, no PREPARER_ key except PREPARER_DATE is added at all, so
            // those fields are absent rather than empty.
            if (pdf.Preparer != null)
            {
                // PREPARER_COMPANY_NAME repeats the preparer's own name for Individual preparers
                // and uses CompanyName for every other type. The self-employed box is checked only
                // for SelfEmployed. The address fields read PINS.PhysicalAddress with plain member
                // access, so PINS must be non-null whenever a preparer is present. SSN goes
                // through ToEIN whatever the preparer type.
                results
                        .Add("PREPARER_NAME", pdf.Preparer.CompleteName)
                        .AddCheckbox("PREPARER_SELF_EMPLOYED", pdf.Preparer.PreparerType == Data.Enums.PreparerType.SelfEmployed)
                        .Add(
                            "PREPARER_COMPANY_NAME",
                            pdf.Preparer.PreparerType == Data.Enums.PreparerType.Individual
                            ? pdf.Preparer.CompleteName
                            : pdf.Preparer.CompanyName)
                        .Add("PREPARER_ADDRESS", pdf.Preparer.PINS.PhysicalAddress.Street)
                        .Add("PREPARER_CITY", pdf.Preparer.PINS.PhysicalAddress.City)
                        .Add("PREPARER_STATE", pdf.Preparer.PINS.PhysicalAddress.State)
                        .Add("PREPARER_ZIP", pdf.Preparer.PINS.PhysicalAddress.Zip.ToZipCode())
                        .Add("PREPARER_PHONE", pdf.Preparer.Phone.PhoneFormat())
                        .Add("PREPARER_EIN", pdf.Preparer.SSN.ToEIN())
                        .Add("PREPARER_PTIN", pdf.Preparer.PINS?.PTIN);
            }

            // Returned even when many values are null or empty; how those render is up to
            // MapDefinitions.
            return results;
        }
    }
}
