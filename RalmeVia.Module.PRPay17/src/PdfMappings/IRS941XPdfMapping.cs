/*
 * Turns an IRS941XPdf into a MapDefinitions of named form fields, each paired with text, a
 * checkbox state or a money amount. The single static method reads pdf.Data (company details,
 * quarter, year, certification flags and correction lines), pdf.IRSContact and the optional
 * pdf.Preparer, and adds the entries in one fluent chain. Company name, EIN, quarter and year are
 * repeated under PAGE2_ and PAGE3_ field names, and most correction lines spread over four
 * numbered money fields. Preparer fields are added in a second step, and only when a preparer is
 * set.
 */
using PdfEngine;
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Module.PRPay17.PdfMappings.Entities;
using RalmeVia.Utils.Extensions;
using System;

namespace RalmeVia.Module.PRPay17.PdfMappings
{
  /// <summary>
  /// Holds no state and has GetMaps as its only member, so each result depends only on the pdf
  /// argument and the clock read through DateTime.Now. The _SAMPLE field gets the repeated word
  /// SAMPLE only when HasWatermark is true, and is empty otherwise.
  /// </summary>
  internal static class IRS941XPdfMapping
  {
    /// <summary>
    /// Requires pdf, pdf.Data, its CompanyInformation and PostalAddress, and pdf.IRSContact to be
    /// non-null, because each is dereferenced without a check. Ein must have at least two
    /// characters, or Substring(0,2) throws ArgumentOutOfRangeException. For Ein "123456789", EIN1
    /// gets "12" and EIN2 gets "3456789", while PAGE2_EIN and PAGE3_EIN get the whole string.
    /// Quarter 3 ticks only QUARTER_3, and a value outside 1 to 4 ticks none. Process likewise
    /// ticks at most one of its two boxes. A null DateWhenErrorsDiscovered falls back to
    /// DateTime.Now for the error month, day and year.
    /// </summary>
    public static MapDefinitions GetMaps(IRS941XPdf pdf)
    {
      // The results of both chains are discarded, so entries reach the caller only through this
      // one instance. The preparer block adds to it again before it is returned.
      var map = new MapDefinitions();

      // When IsForeign is true, ADDRESS_CITY, ADDRESS_STATE and ADDRESS_ZIP stay empty and the F_
      // fields carry country, city and zip; there is no foreign field for State. Otherwise it is
      // the reverse. Each money line maps CorrectedAmount, OriginalAmount, Difference and
      // TaxCorrection to suffixes _1 to _4, and a null line passes null for all four. The
      // QUALIFIEDSMALLBUS fields read TaxCreditsResearchActivities. COLUMN4COMBINED_AMOUNTS and
      // TOTAL use the overload taking "DEC" and 2 instead. The COBRA individuals count has only
      // three fields, formatted with "0", which prints no decimals and rounds any fraction. Both
      // date fields print the current date only when PrintDateOnForms is set.
      map
              .Add("_SAMPLE", pdf.HasWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE" : string.Empty)
              .Add("EIN1", pdf.Data.CompanyInformation.Ein.Substring(0,2))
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
              .Add("ERROR_MONTH", pdf.Data.DateWhenErrorsDiscovered.GetValueOrDefault(DateTime.Now).Month.ToString())
              .Add("ERROR_DAY", pdf.Data.DateWhenErrorsDiscovered.GetValueOrDefault(DateTime.Now).Day.ToString())
              .Add("ERROR_YEAR", pdf.Data.DateWhenErrorsDiscovered.GetValueOrDefault(DateTime.Now).Year.ToString())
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
              .AddSplitMoney("TAXABLE_SSWAGES_1", pdf.Data.TaxableSSWages?.CorrectedAmount, MoneyMapOptions.Print2Decimal)
              .AddSplitMoney("TAXABLE_SSWAGES_2", pdf.Data.TaxableSSWages?.OriginalAmount, MoneyMapOptions.Print2Decimal)
              .AddSplitMoney("TAXABLE_SSWAGES_3", pdf.Data.TaxableSSWages?.Difference, MoneyMapOptions.Print2Decimal)
              .AddSplitMoney("TAXABLE_SSWAGES_4", pdf.Data.TaxableSSWages?.TaxCorrection, MoneyMapOptions.Print2Decimal)
              .AddSplitMoney("TAXABLE_SSTIPS_1", pdf.Data.TaxableSSTips?.CorrectedAmount, MoneyMapOptions.Print2Decimal)
              .AddSplitMoney("TAXABLE_SSTIPS_2", pdf.Data.TaxableSSTips?.OriginalAmount, MoneyMapOptions.Print2Decimal)
              .AddSplitMoney("TAXABLE_SSTIPS_3", pdf.Data.TaxableSSTips?.Difference, MoneyMapOptions.Print2Decimal)
              .AddSplitMoney("TAXABLE_SSTIPS_4", pdf.Data.TaxableSSTips?.TaxCorrection, MoneyMapOptions.Print2Decimal)
              .AddSplitMoney("TAXABLE_MCWAGES_1", pdf.Data.TaxableMCWages?.CorrectedAmount, MoneyMapOptions.Print2Decimal)
              .AddSplitMoney("TAXABLE_MCWAGES_2", pdf.Data.TaxableMCWages?.OriginalAmount, MoneyMapOptions.Print2Decimal)
              .AddSplitMoney("TAXABLE_MCWAGES_3", pdf.Data.TaxableMCWages?.Difference, MoneyMapOptions.Print2Decimal)
              .AddSplitMoney("TAXABLE_MCWAGES_4", pdf.Data.TaxableMCWages?.TaxCorrection, MoneyMapOptions.Print2Decimal)
              .AddSplitMoney("TAXABLE_WAGES_TIPS_SUBJECT_TO_ADDITIONAL_MC_1", pdf.Data.TaxableWagesTipsSubjectToAdditionalMC?.CorrectedAmount, MoneyMapOptions.Print2Decimal)
              .AddSplitMoney("TAXABLE_WAGES_TIPS_SUBJECT_TO_ADDITIONAL_MC_2", pdf.Data.TaxableWagesTipsSubjectToAdditionalMC?.OriginalAmount, MoneyMapOptions.Print2Decimal)
              .AddSplitMoney("TAXABLE_WAGES_TIPS_SUBJECT_TO_ADDITIONAL_MC_3", pdf.Data.TaxableWagesTipsSubjectToAdditionalMC?.Difference, MoneyMapOptions.Print2Decimal)
              .AddSplitMoney("TAXABLE_WAGES_TIPS_SUBJECT_TO_ADDITIONAL_MC_4", pdf.Data.TaxableWagesTipsSubjectToAdditionalMC?.TaxCorrection, MoneyMapOptions.Print2Decimal)
              .AddSplitMoney("TAX_ON_UNREPORTED_TIPS_1", pdf.Data.TaxOnUnreportedTips?.CorrectedAmount, MoneyMapOptions.Print2Decimal)
              .AddSplitMoney("TAX_ON_UNREPORTED_TIPS_2", pdf.Data.TaxOnUnreportedTips?.OriginalAmount, MoneyMapOptions.Print2Decimal)
              .AddSplitMoney("TAX_ON_UNREPORTED_TIPS_3", pdf.Data.TaxOnUnreportedTips?.Difference, MoneyMapOptions.Print2Decimal)
              .AddSplitMoney("TAX_ON_UNREPORTED_TIPS_4", pdf.Data.TaxOnUnreportedTips?.TaxCorrection, MoneyMapOptions.Print2Decimal)
              .AddSplitMoney("TAX_ADJUSTMENTS_1", pdf.Data.TaxAdjustments?.CorrectedAmount, MoneyMapOptions.Print2Decimal)
              .AddSplitMoney("TAX_ADJUSTMENTS_2", pdf.Data.TaxAdjustments?.OriginalAmount, MoneyMapOptions.Print2Decimal)
              .AddSplitMoney("TAX_ADJUSTMENTS_3", pdf.Data.TaxAdjustments?.Difference, MoneyMapOptions.Print2Decimal)
              .AddSplitMoney("TAX_ADJUSTMENTS_4", pdf.Data.TaxAdjustments?.TaxCorrection, MoneyMapOptions.Print2Decimal)
              .AddSplitMoney("QUALIFIEDSMALLBUS_1", pdf.Data.TaxCreditsResearchActivities?.CorrectedAmount, MoneyMapOptions.Print2Decimal)
              .AddSplitMoney("QUALIFIEDSMALLBUS_2", pdf.Data.TaxCreditsResearchActivities?.OriginalAmount, MoneyMapOptions.Print2Decimal)
              .AddSplitMoney("QUALIFIEDSMALLBUS_3", pdf.Data.TaxCreditsResearchActivities?.Difference, MoneyMapOptions.Print2Decimal)
              .AddSplitMoney("QUALIFIEDSMALLBUS_4", pdf.Data.TaxCreditsResearchActivities?.TaxCorrection, MoneyMapOptions.Print2Decimal)
              .AddSplitMoney("SPECIAL_ADDITION_WAGES_SSTAX_1", pdf.Data.SpecialAdditionWagesSSTax?.CorrectedAmount, MoneyMapOptions.Print2Decimal)
              .AddSplitMoney("SPECIAL_ADDITION_WAGES_SSTAX_2", pdf.Data.SpecialAdditionWagesSSTax?.OriginalAmount, MoneyMapOptions.Print2Decimal)
              .AddSplitMoney("SPECIAL_ADDITION_WAGES_SSTAX_3", pdf.Data.SpecialAdditionWagesSSTax?.Difference, MoneyMapOptions.Print2Decimal)
              .AddSplitMoney("SPECIAL_ADDITION_WAGES_SSTAX_4", pdf.Data.SpecialAdditionWagesSSTax?.TaxCorrection, MoneyMapOptions.Print2Decimal)
              .AddSplitMoney("SPECIAL_ADDITION_WAGES_MCTAX_1", pdf.Data.SpecialAdditionWagesMCTax?.CorrectedAmount, MoneyMapOptions.Print2Decimal)
              .AddSplitMoney("SPECIAL_ADDITION_WAGES_MCTAX_2", pdf.Data.SpecialAdditionWagesMCTax?.OriginalAmount, MoneyMapOptions.Print2Decimal)
              .AddSplitMoney("SPECIAL_ADDITION_WAGES_MCTAX_3", pdf.Data.SpecialAdditionWagesMCTax?.Difference, MoneyMapOptions.Print2Decimal)
              .AddSplitMoney("SPECIAL_ADDITION_WAGES_MCTAX_4", pdf.Data.SpecialAdditionWagesMCTax?.TaxCorrection, MoneyMapOptions.Print2Decimal)
              .AddSplitMoney("SPECIAL_ADDITION_WAGES_ADDITIONAL_MCTAX_1", pdf.Data.SpecialAdditionWagesAdditionalMCTax?.CorrectedAmount, MoneyMapOptions.Print2Decimal)
              .AddSplitMoney("SPECIAL_ADDITION_WAGES_ADDITIONAL_MCTAX_2", pdf.Data.SpecialAdditionWagesAdditionalMCTax?.OriginalAmount, MoneyMapOptions.Print2Decimal)
              .AddSplitMoney("SPECIAL_ADDITION_WAGES_ADDITIONAL_MCTAX_3", pdf.Data.SpecialAdditionWagesAdditionalMCTax?.Difference, MoneyMapOptions.Print2Decimal)
              .AddSplitMoney("SPECIAL_ADDITION_WAGES_ADDITIONAL_MCTAX_4", pdf.Data.SpecialAdditionWagesAdditionalMCTax?.TaxCorrection, MoneyMapOptions.Print2Decimal)
              .AddSplitMoney("COLUMN4COMBINED_AMOUNTS", pdf.Data.Column4CombinedAmounts, "DEC", 2)
              .AddSplitMoney("COBRA_PREMIUM_ASSISTANCE_PAYMENTS_1", pdf.Data.CobraPremiumAssistancePayments?.CorrectedAmount, MoneyMapOptions.Print2Decimal)
              .AddSplitMoney("COBRA_PREMIUM_ASSISTANCE_PAYMENTS_2", pdf.Data.CobraPremiumAssistancePayments?.OriginalAmount, MoneyMapOptions.Print2Decimal)
              .AddSplitMoney("COBRA_PREMIUM_ASSISTANCE_PAYMENTS_3", pdf.Data.CobraPremiumAssistancePayments?.Difference, MoneyMapOptions.Print2Decimal)
              .AddSplitMoney("COBRA_PREMIUM_ASSISTANCE_PAYMENTS_4", pdf.Data.CobraPremiumAssistancePayments?.TaxCorrection, MoneyMapOptions.Print2Decimal)
              .Add("NUMBER_OF_INDIVIDUALS_PROVIDED_COBRA_ASSISTANCE_1", pdf.Data.NumberOfIndividualsProvidedCobraAssistance?.CorrectedAmount.ToString("0"))
              .Add("NUMBER_OF_INDIVIDUALS_PROVIDED_COBRA_ASSISTANCE_2", pdf.Data.NumberOfIndividualsProvidedCobraAssistance?.OriginalAmount.ToString("0"))
              .Add("NUMBER_OF_INDIVIDUALS_PROVIDED_COBRA_ASSISTANCE_3", pdf.Data.NumberOfIndividualsProvidedCobraAssistance?.Difference.ToString("0"))
              .AddSplitMoney("TOTAL", pdf.Data.Total, "DEC", 2)
              .AddCheckbox("CORRECTING_UNDER_OVER_AMOUNTS", pdf.Data.DoAnyCorrectionsIncludeBothUnderAndOverAmounts)
              .AddCheckbox("CORRECTIONS_INVOLVE_RECLASSIFIED_WORKERS", pdf.Data.DoAnyCorrectionsInvolveReclassifiedWorkers)
              .Add("EXPLANATION", pdf.Data.ExplanationForCorrections)
              .Add("SIGNATURE_DATE", pdf.Data.CompanyInformation.PrintDateOnForms ? DateTime.Now.ToString("MM/dd/yyyy") : string.Empty)
              .Add("CONTACT_NAME", pdf.IRSContact.CompleteName)
              .Add("CONTACT_TITLE", pdf.IRSContact.Title)
              .Add("CONTACT_PHONE", pdf.IRSContact.MainPhone)
              .Add("PREPARER_DATE", pdf.Data.CompanyInformation.PrintDateOnForms ? DateTime.Now.ToString("MM/dd/yyyy") : string.Empty);

      // Preparer is optional. When it is null, none of the PREPARER_ fields below are added,
      // though PREPARER_DATE in the chain above is still set from PrintDateOnForms. When it is
      // set, its PINS and PINS.PhysicalAddress are dereferenced without checks, so they must be
      // non-null too.
      if (pdf.Preparer != null)
      {
        // A self-employed preparer ticks PREPARER_SELF_EMPLOYED and has its own CompleteName
        // repeated as PREPARER_COMPANY_NAME. Any other PreparerType leaves the box unticked and
        // uses CompanyName. The address comes from the physical address under PINS, and
        // PREPARER_EIN is derived from SSN through the ToEIN extension.
        map
              .Add("PREPARER_NAME", pdf.Preparer.CompleteName)
              .AddCheckbox("PREPARER_SELF_EMPLOYED", pdf.Preparer.PreparerType == PreparerType.SelfEmployed)
              .Add("PREPARER_COMPANY_NAME", pdf.Preparer.PreparerType == PreparerType.SelfEmployed ? pdf.Preparer.CompleteName : pdf.Preparer.CompanyName)
              .Add("PREPARER_ADDRESS", pdf.Preparer.PINS.PhysicalAddress.Street)
              .Add("PREPARER_CITY", pdf.Preparer.PINS.PhysicalAddress.City)
              .Add("PREPARER_STATE", pdf.Preparer.PINS.PhysicalAddress.State)
              .Add("PREPARER_ZIP", pdf.Preparer.PINS.PhysicalAddress.Zip)
              .Add("PREPARER_PHONE", pdf.Preparer.Phone)
              .Add("PREPARER_EIN", pdf.Preparer.SSN.ToEIN())
              .Add("PREPARER_PTIN", pdf.Preparer.PINS.PTIN);
      }

      // The same instance is returned whether or not Preparer was set; it holds every common
      // field, plus the preparer fields only in the second case. A new map is created on each
      // call, so separate callers never share entries.
      return map;
    }
  }
}
