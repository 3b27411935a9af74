/*
 * Turns one I480_7CPdf entity into a MapDefinitions set that pairs PDF field names with text or
 * checkbox values for the PdfEngine library. A single static call, GetMaps, reads the entity once
 * and returns a new map, and nothing is kept between calls. Most fields copy a property as it is.
 * The amendment, original control number, distribution code and radio-style checkbox fields are
 * instead derived from flags or string codes. The form year is a fixed literal, not read from the
 * entity.
 */
using PdfEngine;
using RalmeVia.Module.PRPay17.PdfMappings.Entities;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay17.PdfMappings
{
    /// <summary>
    /// Stateless holder for GetMaps.
    /// </summary>
    internal static class I480_7CPdfMapping
    {
        /// <summary>
        /// Requires pdf, PayerAddress and PayeeAddress to be non-null, since their members are read
        /// without null checks. DatePensionStarted is read through ?. and AmendedDate is guarded by
        /// HasValue, so either may be null.
        /// </summary>
        public static MapDefinitions GetMaps(I480_7CPdf pdf)
        {
            // Filled by the single fluent chain below. The chain's return value is not kept and
            // this instance is what gets returned, so each Add and AddCheckbox call is relied on
            // to record its entry here.
            var maps = new MapDefinitions();

                // Amended date parts stay blank unless Amended is set and AmendedDate has a value.
                // Day and month are zero-padded, so 9 January 2017 gives "09", "01", "17". The
                // pension start parts use plain ToString, so January gives "1". City/state text
                // ends in a space, e.g. "Ponce, PR ", with the zip in its own field. Distribution
                // and plan checkboxes compare exact, case-sensitive codes, so an unlisted code
                // checks no box in its group. An "N" in DistributionCode1 moves to 22B when
                // DistributionCode2 is not blank: "N" and "7" give 22A "7" and 22B "N".
                maps
                    .Add("_SAMPLE", pdf.PrintWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE" : string.Empty)
                    .Add("CYEAR", "2017")
                    .AddCheckbox("AMENDED1_Y", pdf.Amended)
                    .Add("AmendedDay", pdf.Amended ? pdf.AmendedDate.HasValue ? pdf.AmendedDate.Value.Day.ToString("00") : string.Empty : string.Empty)
                    .Add("AmendedMonth", pdf.Amended ? pdf.AmendedDate.HasValue ? pdf.AmendedDate.Value.Month.ToString("00") : string.Empty : string.Empty)
                    .Add("AmendedYear", pdf.Amended ? pdf.AmendedDate.HasValue ? pdf.AmendedDate.Value.ToString("yy") : string.Empty : string.Empty)
                    .Add("EFILECONF", pdf.ConfirmationNumber)
                    .Add("SERIALNUMBER", pdf.ControlNumber)
                    .Add("ORIG_SERIALNUMBER", (pdf.Amended || pdf.Deleted) ? pdf.ControlNumberOriginal : string.Empty)
                    .Add("REASON_DESC", pdf.Amended ? pdf.AmendedReason : string.Empty)
                    .Add("EID", pdf.PayerEin)
                    .Add("COMPANY", pdf.PayerName)
                    .Add("ADDRESS", pdf.PayerAddress.Street)
                    .Add("ADDRESS2", pdf.PayerAddress.Urbanization)
                    .Add("COMPANYCSZ", string.Format("{0}, {1} ", pdf.PayerAddress.City, pdf.PayerAddress.State))
                    .Add("ZIP", pdf.PayerAddress.Zip.ToZipCode())
                    .AddCheckbox("BEN1_Y", !string.IsNullOrWhiteSpace(pdf.PayeeSSN))
                    .Add("NAME", pdf.PayeeName)
                    .Add("SS", pdf.PayeeSSN)
                    .Add("C_ADDRESS", pdf.PayeeAddress.Street)
                    .Add("C_ADDRESS2", pdf.PayeeAddress.Urbanization)
                    .Add("C_CSZ", string.Format("{0}, {1} ", pdf.PayeeAddress.City, pdf.PayeeAddress.State))
                    .Add("C_ZIP", pdf.PayeeAddress.Zip.ToZipCode())
                    .Add("BANKACCOUNT", pdf.PayeeBankAccountNo)
                    .AddCheckbox("CDIST_FORM1_L", pdf.FormOfDistributionId == "LumpSum")
                    .AddCheckbox("CDIST_FORM1_P", pdf.FormOfDistributionId == "Partial")
                    .AddCheckbox("CDIST_FORM1_A", pdf.FormOfDistributionId == "AnnuityOrPeriodicPayments")
                    .AddCheckbox("CPLAN1_G", pdf.PlanOrAnnuityTypeId == "Governmental")
                    .AddCheckbox("CPLAN1_P", pdf.PlanOrAnnuityTypeId == "QualifiedPrivate")
                    .AddCheckbox("CPLAN1_N", pdf.PlanOrAnnuityTypeId == "NonQualified")
                    .AddCheckbox("CPLAN1_A", pdf.PlanOrAnnuityTypeId == "Annuity")
                    .AddCheckbox("CPLAN1_AV", pdf.PlanOrAnnuityTypeId == "VariableAnnuity")
                    .Add("DATESTARTEDPENSION_YYYY", pdf.DatePensionStarted?.Year.ToString() ?? string.Empty)
                    .Add("DATESTARTEDPENSION_MM", pdf.DatePensionStarted?.Month.ToString() ?? string.Empty)
                    .Add("DATESTARTEDPENSION_DD", pdf.DatePensionStarted?.Day.ToString() ?? string.Empty)
                    .Add("CLINE_1", pdf.RolloverContributions)
                    .Add("CLINE_2", pdf.RolloverDistribution)
                    .Add("CLINE_3", pdf.CostOfPensionOrAnnuity)
                    .Add("CLINE_4", pdf.GovernmentalRetirementFund)
                    .Add("CLINE_5", pdf.TaxWithheldAnnuityOrPeriodicPayments)
                    .Add("CLINE_6", pdf.TaxWithheldLumpSumDistributions20Pct)
                    .Add("CLINE_7", pdf.TaxWithheldLumpSumDistributions10Pct)
                    .Add("CLINE_8", pdf.TaxWithheldPeriodicPaymentsNonQualifiedPlans)
                    .Add("CLINE_9", pdf.TaxWithheldOtherDistributionsOfQualifiedPlans10Pct)
                    .Add("CLINE_10", pdf.TaxWithheldAnnuities)
                    .Add("CLINE_11", pdf.TaxWithheldRolloverOfQualifiedPlanToNonDeductibleIRA)
                    .Add("CLINE_12", pdf.TaxWithheldDistributionsFromRetirementSavingsAccountProgram10Pct)
                    .Add("CLINE_13", pdf.TaxWithheldRolloverRetirementSavingsAccountProgram)
                    .Add("CLINE_14", pdf.TaxWithheldNonresidentDistributions)
                    .Add("CLINE_15", pdf.TaxWithheldOtherDistributions)
                    .Add("CLINE_16", pdf.AmountDistributed)
                    .Add("CLINE_17", pdf.TaxableAmount)
                    .Add("CLINE_18", pdf.AmountPrepaidSect108_01b9Or1012Db)
                    .Add("CLINE_19", pdf.AfterTaxContributions)
                    .Add("CLINE_A", pdf.EconomicEmergencyExempt)
                    .Add("CLINE_B", pdf.EconomicEmergencyTaxable)
                    .Add("CLINE_C", pdf.EconomicEmergencyPrepayment)
                    .Add("CLINE_D", pdf.EconomicEmergencyAfterTaxContributions)
                    .Add("CLINE_E", pdf.EconomicEmergencySubtotal)
                    .Add("CDIST_CODE_21", pdf.TaxWithheldEconomicEmergency)
                    .Add("CDIST_CODE_22A", (pdf.DistributionCode1 == "N" && !string.IsNullOrWhiteSpace(pdf.DistributionCode2)) ? pdf.DistributionCode2 : pdf.DistributionCode1)
                    .Add("CDIST_CODE_22B", (pdf.DistributionCode1 == "N" && !string.IsNullOrWhiteSpace(pdf.DistributionCode2)) ? "N" : pdf.DistributionCode2)
                    .Add("EID_PLAN", pdf.PlanEid)
                    .Add("NAME_PLAN", pdf.PlanName)
                    .Add("NAME_PLANSPONSOR", pdf.PlanSponsorName)
                    .Add("CONTRACTOR_EMAIL", pdf.PayeeEmail);

            // Conditional fields are added with string.Empty rather than left out, so the same
            // field names are passed on every call.
            return maps;
        }
    }
}
