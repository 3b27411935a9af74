/*
 * Holds a 941-X correction. It carries the preparers, company details, the amended document id,
 * and the quarter and year being corrected. It also holds the answers to the yes/no certification
 * questions, the corrected line items, two combined decimal totals and a free-text explanation.
 */
using System;
using System.Collections.Generic;
using RalmeVia.Module.PRPay17.Data.Entities;

namespace RalmeVia.Module.PRPay17.Models
{
    public class IRS941XModel
    {
        /// <summary>
        /// This list is not created here, so Preparers is null until it is assigned.
        /// </summary>
        public List<Preparer> Preparers { get; set; }
        public string IrsAuthorizedContactName { get; set; }
        public DateTime CreatedOn { get; set; }
        public string Id { get; set; }
        public IRS941XCompanyInfo CompanyInformation { get; set; }
        public string AmendedDocumentId { get; set; }
        public int Quarter { get; set; }
        public int Year { get; set; }
        /// <summary>
        /// This value is kept as a string, so no date parsing or format check happens in this
        /// model, unlike CreatedOn, which is a DateTime.
        /// </summary>
        public string DateWhenErrorsDiscovered { get; set; }
        public bool Submitted { get; set; }
        public string Process { get; set; }
        public bool CertifyFilingAsRequired { get; set; }
        public bool IsOnlyCorrectingUnderreportedAmounts { get; set; }
        public bool HaveReturnedTaxAmountsToEmployees { get; set; }
        public bool AdjustmentsOnlyApplyToEmployerPortion { get; set; }
        public bool AdjustmentIsForUnretainedSSOrMC { get; set; }
        public bool HasReturnedExcess { get; set; }
        public bool HasWrittenPermissionFromAffectedEmployees { get; set; }
        public bool ClaimCorrespondsToEmployerPortion { get; set; }
        public bool ClaimIsForUnretainedSSorMC { get; set; }

        /// <summary>
        /// The line items share one generic field type, so the same shape carries money as decimal
        /// and, below, the COBRA head count as int.
        /// </summary>
        public IRS941XCorrectedField<decimal> TaxableSSWages { get; set; }
        public IRS941XCorrectedField<decimal> TaxableSSTips { get; set; }
        public IRS941XCorrectedField<decimal> TaxableMCWages { get; set; }
        public IRS941XCorrectedField<decimal> TaxableWagesTipsSubjectToAdditionalMC { get; set; }
        public IRS941XCorrectedField<decimal> TaxOnUnreportedTips { get; set; }
        public IRS941XCorrectedField<decimal> TaxAdjustments { get; set; }
        public IRS941XCorrectedField<decimal> TaxCreditsResearchActivities { get; set; }
        public IRS941XCorrectedField<decimal> SpecialAdditionWagesSSTax { get; set; }
        public IRS941XCorrectedField<decimal> SpecialAdditionWagesMCTax { get; set; }
        public IRS941XCorrectedField<decimal> SpecialAdditionWagesAdditionalMCTax { get; set; }
        /// <summary>
        /// Column4CombinedAmounts sits between the line items as a plain decimal, not a corrected
        /// field, and nothing here computes it from them.
        /// </summary>
        public decimal Column4CombinedAmounts { get; set; }
        public IRS941XCorrectedField<decimal> CobraPremiumAssistancePayments { get; set; }
        public IRS941XCorrectedField<int> NumberOfIndividualsProvidedCobraAssistance { get; set; }
        /// <summary>
        /// Total is also stored as a plain decimal, and nothing here derives it from the corrected
        /// fields.
        /// </summary>
        public decimal Total { get; set; }
        public bool DoAnyCorrectionsIncludeBothUnderAndOverAmounts { get; set; }
        public bool DoAnyCorrectionsInvolveReclassifiedWorkers { get; set; }
        public string ExplanationForCorrections { get; set; }
    }
}
