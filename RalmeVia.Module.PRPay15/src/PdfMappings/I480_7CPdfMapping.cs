/*
 * Turns an I480_7CPdf entity into the field map that PdfEngine uses to fill the PDF. GetMaps
 * builds a new MapDefinitions on each call through one chain of Add and AddCheckbox calls and
 * keeps no state. The company block reads the Payer properties rather than a withholding agent.
 * Besides the amount lines, this form adds checkbox groups for distribution form and plan type,
 * and a pension start date split into parts.
 */
using PdfEngine;
using RalmeVia.Utils.Extensions;
using RalmeVia.Module.PRPay15.PdfMappings.Entities;

namespace RalmeVia.Module.PRPay15.PdfMappings
{
    internal static class I480_7CPdfMapping
    {
        /// <summary>
        /// PayerAddress and PayeeAddress must both be non-null, since their members are read
        /// without checks.
        /// </summary>
        public static MapDefinitions GetMaps(I480_7CPdf pdf)
        { 
			// Each checkbox group compares one string id by exact, case-sensitive equality, so at
			// most one box per group is ticked, and a null or unmatched id such as "lumpsum" ticks
			// none. The pension start date parts are not padded and keep the full year, so year
			// 2009, month 3, day 5 give 2009, 3 and 5, where the amended date parts would give 09,
			// 03 and 05. WITHHELD_LUMP_8, CLINE_WITHOTHERQUAL_9 and WITHHELD_NONQUALIFIED_10 break
			// the CLINE_n pattern, so renaming them to fit it would change the keys handed to
			// PdfEngine.
			var m = new MapDefinitions()
				.Add("_SAMPLE", pdf.PrintWatermark ? "SAMPLE SAMPLE SAMPLE SAMPLE SAMPLE" : string.Empty)
				.Add("CYEAR", "2015")
				.AddCheckbox("AMENDED1_Y", pdf.Amended)
				.Add("AmendedDay", pdf.Amended && pdf.AmendedDate.HasValue ? pdf.AmendedDate.Value.Day.ToString("00") : string.Empty)
				.Add("AmendedMonth", pdf.Amended && pdf.AmendedDate.HasValue ? pdf.AmendedDate.Value.Month.ToString("00") : string.Empty)
				.Add("AmendedYear", pdf.Amended && pdf.AmendedDate.HasValue ? pdf.AmendedDate.Value.ToString("yy") : string.Empty)
				.Add("EFILECONF", pdf.ConfirmationNumber)
				.Add("SERIALNUMBER", pdf.ControlNumber)
				.Add("ORIG_SERIALNUMBER", pdf.Amended ? pdf.ControlNumberOriginal : string.Empty)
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
				.Add("DATESTARTEDPENSION_YYYY", pdf.DatePensionStarted.HasValue ? pdf.DatePensionStarted.Value.Year.ToString() : string.Empty)
				.Add("DATESTARTEDPENSION_MM", pdf.DatePensionStarted.HasValue ? pdf.DatePensionStarted.Value.Month.ToString() : string.Empty)
				.Add("DATESTARTEDPENSION_DD", pdf.DatePensionStarted.HasValue ? pdf.DatePensionStarted.Value.Day.ToString() : string.Empty)
				.Add("CLINE_1", pdf.RolloverContributions)
				.Add("CLINE_2", pdf.RolloverDistribution)
				.Add("CLINE_3", pdf.CostOfPensionOrAnnuity)
				.Add("CLINE_4", pdf.GovernmentalRetirementFund)
				.Add("CLINE_5", pdf.TaxWithheldAnnuityOrPeriodicPayments)
				.Add("CLINE_6", pdf.TaxWithheldLumpSumDistributions20Pct)
				.Add("CLINE_7", pdf.TaxWithheldLumpSumDistributions10Pct)
				.Add("WITHHELD_LUMP_8", pdf.TaxWithheldLumpSumDistributions8Pct)
				.Add("CLINE_WITHOTHERQUAL_9", pdf.TaxWithheldOtherDistributionsOfQualifiedPlans10Pct)
				.Add("WITHHELD_NONQUALIFIED_10", pdf.TaxWithheldOtherDistributionsOfNonQualifiedPlans)
				.Add("CLINE_11", pdf.TaxWithheldRolloverOfQualifiedPlanToNonDeductibleIRA)
				.Add("CLINE_12", pdf.TaxWithheldDistributionsFromRetirementSavingsAccountProgram10Pct)
				.Add("CLINE_13", pdf.TaxWithheldRolloverRetirementSavingsAccountProgram)
				.Add("CLINE_14", pdf.TaxWithheldNonresidentDistributions)
				.Add("CLINE_15", pdf.TaxWithheldOtherDistributions)
				.Add("CLINE_16", pdf.AmountDistributed)
				.Add("CLINE_17", pdf.TaxableAmount)
				.Add("CLINE_18", pdf.AmountPrepaidSect108_01b9Or1012Db)
				.Add("CLINE_A", pdf.BreakdownDeferredContributions)
				.Add("CLINE_B", pdf.BreakdownAfterTaxContributions)
				.Add("CLINE_C", pdf.BreakdownIncomeAccretion)
				.Add("CLINE_D", pdf.BreakdownOthers)
				.Add("CLINE_E", pdf.BreakdownTotal)
				.Add("CDIST_CODE_20", pdf.DistributionCode);

            return m;
        }
    }
}
