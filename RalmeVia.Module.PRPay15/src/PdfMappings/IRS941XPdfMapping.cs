/*
 * Turns one IRS941XPdf object into a MapDefinitions set that pairs each named form field with a
 * text value, a checkbox state or a split money amount. All values are read from pdf.Data,
 * pdf.IRSContact and pdf.Preparer in a single fluent chain, with no shared state between calls.
 * Company header, quarter, year and the date errors were discovered fill the first page. The
 * correction rows and totals come next, then the contact and preparer block. Rows or a preparer
 * that are absent give blank fields rather than errors.
 */
using System.Collections.Generic;
using System.Linq;
using PdfEngine;
using RalmeVia.Utils.Extensions;
using RalmeVia.Module.PRPay15.PdfMappings.Entities;

namespace RalmeVia.Module.PRPay15.PdfMappings
{
    /// <summary>
    /// Stateless helper: nothing is cached between calls, so each GetMaps call builds a new map set
    /// from the object it is given.
    /// </summary>
    internal static class IRS941XPdfMapping
    {
        /// <summary>
        /// Needs a non-null pdf whose Data, CompanyInformation, PostalAddress and IRSContact are
        /// all set, and an Ein of at least two characters, because Substring(0, 2) throws on
        /// shorter input. Preparer, and each correction row (the nullable row objects read with
        /// ?.), may be null. If Preparer is non-null, its PINS and PINS.PhysicalAddress must be set
        /// as well, because they are read without a null check.
        /// </summary>
        public static MapDefinitions GetMaps(IRS941XPdf pdf)
        {
            // Every Add call returns the MapDefinitions, so the calls chain into one set.
            // EIN1/EIN2 split the Ein after two characters: "123456789" gives "12" and "3456789".
            // Page 2 and 3 headers get the whole Ein. The domestic and foreign address fields are
            // filled in turn: IsForeign blanks city, state and zip and fills the F_ fields, and
            // the reverse when it is false. A Quarter outside 1 to 4 checks no quarter box. When
            // DateWhenErrorsDiscovered is null, the current date fills the error month, day and
            // year.
            var maps = new MapDefinitions()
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
                 .Add("ERROR_MONTH", pdf.Data.DateWhenErrorsDiscovered.GetValueOrDefault(System.DateTime.Now).Month.ToString())
                 .Add("ERROR_DAY", pdf.Data.DateWhenErrorsDiscovered.GetValueOrDefault(System.DateTime.Now).Day.ToString())
                 .Add("ERROR_YEAR", pdf.Data.DateWhenErrorsDiscovered.GetValueOrDefault(System.DateTime.Now).Year.ToString())
                 .AddCheckbox("PROCESS_ADJUSTMENT", pdf.Data.Process == Module.PRPay15.Data.Enums.IRS941XProcessType.Adjustment)
                 .AddCheckbox("PROCESS_CLAIM", pdf.Data.Process == Module.PRPay15.Data.Enums.IRS941XProcessType.Claim)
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
                 .AddSplitMoney("TAXABLE_SSWAGES_1", pdf.Data.TaxableSSWages?.CorrectedAmount, MoneyMapOptions.ShowZeroSingleDigit, "DEC", 2)
                 .AddSplitMoney("TAXABLE_SSWAGES_2", pdf.Data.TaxableSSWages?.OriginalAmount, MoneyMapOptions.ShowZeroSingleDigit, "DEC", 2)
                 .AddSplitMoney("TAXABLE_SSWAGES_3", pdf.Data.TaxableSSWages?.Difference, MoneyMapOptions.ShowZeroSingleDigit, "DEC", 2)
                 .AddSplitMoney("TAXABLE_SSWAGES_4", pdf.Data.TaxableSSWages?.TaxCorrection, MoneyMapOptions.ShowZeroSingleDigit, "DEC", 2)
                 .AddSplitMoney("TAXABLE_SSTIPS_1", pdf.Data.TaxableSSTips?.CorrectedAmount, MoneyMapOptions.ShowZeroSingleDigit, "DEC", 2)
                 .AddSplitMoney("TAXABLE_SSTIPS_2", pdf.Data.TaxableSSTips?.OriginalAmount, MoneyMapOptions.ShowZeroSingleDigit, "DEC", 2)
                 .AddSplitMoney("TAXABLE_SSTIPS_3", pdf.Data.TaxableSSTips?.Difference, MoneyMapOptions.ShowZeroSingleDigit, "DEC", 2)
                 .AddSplitMoney("TAXABLE_SSTIPS_4", pdf.Data.TaxableSSTips?.TaxCorrection, MoneyMapOptions.ShowZeroSingleDigit, "DEC", 2)
                 .AddSplitMoney("TAXABLE_MCWAGES_1", pdf.Data.TaxableMCWages?.CorrectedAmount, MoneyMapOptions.ShowZeroSingleDigit, "DEC", 2)
                 .AddSplitMoney("TAXABLE_MCWAGES_2", pdf.Data.TaxableMCWages?.OriginalAmount, MoneyMapOptions.ShowZeroSingleDigit, "DEC", 2)
                 .AddSplitMoney("TAXABLE_MCWAGES_3", pdf.Data.TaxableMCWages?.Difference, MoneyMapOptions.ShowZeroSingleDigit, "DEC", 2)
                 .AddSplitMoney("TAXABLE_MCWAGES_4", pdf.Data.TaxableMCWages?.TaxCorrection, MoneyMapOptions.ShowZeroSingleDigit, "DEC", 2)
                 .AddSplitMoney("TAXABLE_WAGES_TIPS_SUBJECT_TO_ADDITIONAL_MC_1", pdf.Data.TaxableWagesTipsSubjectToAdditionalMC?.CorrectedAmount, MoneyMapOptions.ShowZeroSingleDigit, "DEC", 2)
                 .AddSplitMoney("TAXABLE_WAGES_TIPS_SUBJECT_TO_ADDITIONAL_MC_2", pdf.Data.TaxableWagesTipsSubjectToAdditionalMC?.OriginalAmount, MoneyMapOptions.ShowZeroSingleDigit, "DEC", 2)
                 .AddSplitMoney("TAXABLE_WAGES_TIPS_SUBJECT_TO_ADDITIONAL_MC_3", pdf.Data.TaxableWagesTipsSubjectToAdditionalMC?.Difference, MoneyMapOptions.ShowZeroSingleDigit, "DEC", 2)
                 .AddSplitMoney("TAXABLE_WAGES_TIPS_SUBJECT_TO_ADDITIONAL_MC_4", pdf.Data.TaxableWagesTipsSubjectToAdditionalMC?.TaxCorrection, MoneyMapOptions.ShowZeroSingleDigit, "DEC", 2)
                 .AddSplitMoney("TAX_ON_UNREPORTED_TIPS_1", pdf.Data.TaxOnUnreportedTips?.CorrectedAmount, MoneyMapOptions.ShowZeroSingleDigit, "DEC", 2)
                 .AddSplitMoney("TAX_ON_UNREPORTED_TIPS_2", pdf.Data.TaxOnUnreportedTips?.OriginalAmount, MoneyMapOptions.ShowZeroSingleDigit, "DEC", 2)
                 .AddSplitMoney("TAX_ON_UNREPORTED_TIPS_3", pdf.Data.TaxOnUnreportedTips?.Difference, MoneyMapOptions.ShowZeroSingleDigit, "DEC", 2)
                 .AddSplitMoney("TAX_ON_UNREPORTED_TIPS_4", pdf.Data.TaxOnUnreportedTips?.TaxCorrection, MoneyMapOptions.ShowZeroSingleDigit, "DEC", 2)
                 .AddSplitMoney("TAX_ADJUSTMENTS_1", pdf.Data.TaxAdjustments?.CorrectedAmount, MoneyMapOptions.ShowZeroSingleDigit, "DEC", 2)
                 .AddSplitMoney("TAX_ADJUSTMENTS_2", pdf.Data.TaxAdjustments?.OriginalAmount, MoneyMapOptions.ShowZeroSingleDigit, "DEC", 2)
                 .AddSplitMoney("TAX_ADJUSTMENTS_3", pdf.Data.TaxAdjustments?.Difference, MoneyMapOptions.ShowZeroSingleDigit, "DEC", 2)
                 .AddSplitMoney("TAX_ADJUSTMENTS_4", pdf.Data.TaxAdjustments?.TaxCorrection, MoneyMapOptions.ShowZeroSingleDigit, "DEC", 2)
                 .AddSplitMoney("SPECIAL_ADDITION_WAGES_SSTAX_1", pdf.Data.SpecialAdditionWagesSSTax?.CorrectedAmount, MoneyMapOptions.ShowZeroSingleDigit, "DEC", 2)
                 .AddSplitMoney("SPECIAL_ADDITION_WAGES_SSTAX_2", pdf.Data.SpecialAdditionWagesSSTax?.OriginalAmount, MoneyMapOptions.ShowZeroSingleDigit, "DEC", 2)
                 .AddSplitMoney("SPECIAL_ADDITION_WAGES_SSTAX_3", pdf.Data.SpecialAdditionWagesSSTax?.Difference, MoneyMapOptions.ShowZeroSingleDigit, "DEC", 2)
                 .AddSplitMoney("SPECIAL_ADDITION_WAGES_SSTAX_4", pdf.Data.SpecialAdditionWagesSSTax?.TaxCorrection, MoneyMapOptions.ShowZeroSingleDigit, "DEC", 2)
                 .AddSplitMoney("SPECIAL_ADDITION_WAGES_MCTAX_1", pdf.Data.SpecialAdditionWagesMCTax?.CorrectedAmount, MoneyMapOptions.ShowZeroSingleDigit, "DEC", 2)
                 .AddSplitMoney("SPECIAL_ADDITION_WAGES_MCTAX_2", pdf.Data.SpecialAdditionWagesMCTax?.OriginalAmount, MoneyMapOptions.ShowZeroSingleDigit, "DEC", 2)
                 .AddSplitMoney("SPECIAL_ADDITION_WAGES_MCTAX_3", pdf.Data.SpecialAdditionWagesMCTax?.Difference, MoneyMapOptions.ShowZeroSingleDigit, "DEC", 2)
                 .AddSplitMoney("SPECIAL_ADDITION_WAGES_MCTAX_4", pdf.Data.SpecialAdditionWagesMCTax?.TaxCorrection, MoneyMapOptions.ShowZeroSingleDigit, "DEC", 2)
                 .AddSplitMoney("SPECIAL_ADDITION_WAGES_ADDITIONAL_MCTAX_1", pdf.Data.SpecialAdditionWagesAdditionalMCTax?.CorrectedAmount, MoneyMapOptions.ShowZeroSingleDigit, "DEC", 2)
                 .AddSplitMoney("SPECIAL_ADDITION_WAGES_ADDITIONAL_MCTAX_2", pdf.Data.SpecialAdditionWagesAdditionalMCTax?.OriginalAmount, MoneyMapOptions.ShowZeroSingleDigit, "DEC", 2)
                 .AddSplitMoney("SPECIAL_ADDITION_WAGES_ADDITIONAL_MCTAX_3", pdf.Data.SpecialAdditionWagesAdditionalMCTax?.Difference, MoneyMapOptions.ShowZeroSingleDigit, "DEC", 2)
                 .AddSplitMoney("SPECIAL_ADDITION_WAGES_ADDITIONAL_MCTAX_4", pdf.Data.SpecialAdditionWagesAdditionalMCTax?.TaxCorrection, MoneyMapOptions.ShowZeroSingleDigit, "DEC", 2)
                 .AddSplitMoney("COLUMN4COMBINED_AMOUNTS", pdf.Data.Column4CombinedAmounts, "DEC", 2)
                 .AddSplitMoney("COBRA_PREMIUM_ASSISTANCE_PAYMENTS_1", pdf.Data.CobraPremiumAssistancePayments?.CorrectedAmount, MoneyMapOptions.ShowZeroSingleDigit, "DEC", 2)
                 .AddSplitMoney("COBRA_PREMIUM_ASSISTANCE_PAYMENTS_2", pdf.Data.CobraPremiumAssistancePayments?.OriginalAmount, MoneyMapOptions.ShowZeroSingleDigit, "DEC", 2)
                 .AddSplitMoney("COBRA_PREMIUM_ASSISTANCE_PAYMENTS_3", pdf.Data.CobraPremiumAssistancePayments?.Difference, MoneyMapOptions.ShowZeroSingleDigit, "DEC", 2)
                 .AddSplitMoney("COBRA_PREMIUM_ASSISTANCE_PAYMENTS_4", pdf.Data.CobraPremiumAssistancePayments?.TaxCorrection, MoneyMapOptions.ShowZeroSingleDigit, "DEC", 2)
                 .Add("NUMBER_OF_INDIVIDUALS_PROVIDED_COBRA_ASSISTANCE_1", pdf.Data.NumberOfIndividualsProvidedCobraAssistance?.CorrectedAmount.ToString("0") ?? string.Empty)
                 .Add("NUMBER_OF_INDIVIDUALS_PROVIDED_COBRA_ASSISTANCE_2", pdf.Data.NumberOfIndividualsProvidedCobraAssistance?.OriginalAmount.ToString("0") ?? string.Empty)
                 .Add("NUMBER_OF_INDIVIDUALS_PROVIDED_COBRA_ASSISTANCE_3", pdf.Data.NumberOfIndividualsProvidedCobraAssistance?.Difference.ToString("0") ?? string.Empty)
                 .AddSplitMoney("TOTAL", pdf.Data.Total, "DEC", 2)
                 .AddCheckbox("CORRECTING_UNDER_OVER_AMOUNTS", pdf.Data.DoAnyCorrectionsIncludeBothUnderAndOverAmounts)
                 .AddCheckbox("CORRECTIONS_INVOLVE_RECLASSIFIED_WORKERS", pdf.Data.DoAnyCorrectionsInvolveReclassifiedWorkers)
                 .Add("EXPLANATION", pdf.Data.ExplanationForCorrections)
                 .Add("SIGNATURE_DATE", pdf.Data.CompanyInformation.PrintDateOnForms ? System.DateTime.Now.ToString("MM/dd/yyyy") : string.Empty)
                 .Add("CONTACT_NAME", pdf.IRSContact.CompleteName)
                 .Add("CONTACT_TITLE", pdf.IRSContact.Title)
                 .Add("CONTACT_PHONE", pdf.IRSContact.MainPhone)
                 .Add("PREPARER_NAME", pdf.Preparer != null ? pdf.Preparer.CompleteName : string.Empty)
                 .AddCheckbox("PREPARER_SELF_EMPLOYED", pdf.Preparer != null && pdf.Preparer.PreparerType == Module.PRPay15.Data.Enums.PreparerType.SelfEmployed)
                 .Add("PREPARER_COMPANY_NAME", pdf.Preparer != null ? (pdf.Preparer.PreparerType == Module.PRPay15.Data.Enums.PreparerType.SelfEmployed ? pdf.Preparer.CompleteName : pdf.Preparer.CompanyName) : string.Empty)
                 .Add("PREPARER_ADDRESS", pdf.Preparer != null ? pdf.Preparer.PINS.PhysicalAddress.Street : string.Empty)
                 .Add("PREPARER_CITY", pdf.Preparer != null ? pdf.Preparer.PINS.PhysicalAddress.City : string.Empty)
                 .Add("PREPARER_STATE", pdf.Preparer != null ? pdf.Preparer.PINS.PhysicalAddress.State : string.Empty)
                 .Add("PREPARER_ZIP", pdf.Preparer != null ? pdf.Preparer.PINS.PhysicalAddress.Zip : string.Empty)
                 .Add("PREPARER_PHONE", pdf.Preparer != null ? pdf.Preparer.Phone : string.Empty)
                 .Add("PREPARER_EIN", pdf.Preparer != null ? pdf.Preparer.SSN.ToEIN() : string.Empty)
                 .Add("PREPARER_DATE", pdf.Data.CompanyInformation.PrintDateOnForms ? System.DateTime.Now.ToString("MM/dd/yyyy") : string.Empty)
                 .Add("PREPARER_PTIN", pdf.Preparer != null ? pdf.Preparer.PINS.PTIN : string.Empty)
                ;


            // Each correction row sends CorrectedAmount, OriginalAmount, Difference and
            // TaxCorrection to fields suffixed _1 to _4. A null row passes null amounts through ?.
            // to AddSplitMoney. Column4CombinedAmounts and Total use the overload without
            // ShowZeroSingleDigit. The COBRA individuals count fills only three fields, formatted
            // with "0" so no decimals show, and a null row gives empty strings. With a null
            // Preparer, every preparer field is blank. A SelfEmployed preparer's CompleteName also
            // fills PREPARER_COMPANY_NAME. Both signature and preparer dates use today's date as
            // MM/dd/yyyy only when PrintDateOnForms is true.
            return maps;
        }
    }
}
