/*
 * Holds one 943-X amendment: its identity and year, the document it amends, the preparers and
 * contact name, yes/no certification answers, the corrected line values and a written explanation.
 * Most line values are IRS943XCorrectedField<decimal> wrappers, while Column4CombinedAmounts and
 * Total are plain decimals. There is no constructor, so Preparers, CompanyInformation and every
 * corrected-field property start as null and must be assigned before their members are read or
 * set.
 */
using System;
using System.Collections.Generic;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Models.Company;

namespace RalmeVia.Module.PRPay22.Models.IRS94X.IRS943
{
    public class IRS943XModel
    {
        public List<Data.Entities.Preparer> Preparers { get; set; }
        public string IrsAuthorizedContactName { get; set; }
        /// <summary>
        /// A plain DateTime with no default set here, so an unassigned value is DateTime.MinValue
        /// rather than null.
        /// </summary>
        public DateTime CreatedOn { get; set; }
        public string Id { get; set; }
        public IRS943XCompanyInfo CompanyInformation { get; set; }
        public string AmendedDocumentId { get; set; }
        public int Year { get; set; }
        /// <summary>
        /// Kept as a string, not a DateTime, so this model enforces no date format or range.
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

        public IRS943XCorrectedField<decimal> TaxableSSWages { get; set; }
        public IRS943XCorrectedField<decimal> Line7 { get; set; }
        public IRS943XCorrectedField<decimal> Line8 { get; set; }
        public IRS943XCorrectedField<decimal> TaxableMCWages { get; set; }
        public IRS943XCorrectedField<decimal> TaxableAdditionalMCWages { get; set; }
        public IRS943XCorrectedField<decimal> TaxAdjustments { get; set; }
        public IRS943XCorrectedField<decimal> QualifiedSmallBusinessTaxCredit { get; set; }
        public IRS943XCorrectedField<decimal> Line14 { get; set; }
        public IRS943XCorrectedField<decimal> Line15 { get; set; }
        public IRS943XCorrectedField<decimal> Line15b { get; set; }
        public IRS943XCorrectedField<decimal> Line15c { get; set; }
        public IRS943XCorrectedField<decimal> Line15d { get; set; }
        public IRS943XCorrectedField<decimal> SpecialAdditionWagesSSTax { get; set; }
        public IRS943XCorrectedField<decimal> SpecialAdditionWagesMCTax { get; set; }
        public IRS943XCorrectedField<decimal> SpecialAdditionWagesAdditionalMCTax { get; set; }
        /// <summary>
        /// One of only two plain decimal amounts; it is not wrapped like the line fields around it.
        /// </summary>
        public decimal Column4CombinedAmounts { get; set; }
        public IRS943XCorrectedField<decimal> Line21 { get; set; }
        public IRS943XCorrectedField<decimal> Line22 { get; set; }
        public IRS943XCorrectedField<decimal> Line23 { get; set; }
        public IRS943XCorrectedField<decimal> Line24 { get; set; }
        public IRS943XCorrectedField<decimal> Line24b { get; set; }
        public IRS943XCorrectedField<decimal> Line24c { get; set; }
        /// <summary>
        /// The other plain decimal amount; nothing in this class computes it from the line fields,
        /// so it holds whatever value a caller stores.
        /// </summary>
        public decimal Total { get; set; }
        public IRS943XCorrectedField<decimal> Line26 { get; set; }
        public IRS943XCorrectedField<decimal> Line27 { get; set; }
        public IRS943XCorrectedField<decimal> Line28 { get; set; }
        public IRS943XCorrectedField<decimal> Line29 { get; set; }
        public IRS943XCorrectedField<decimal> Line30 { get; set; }
        public IRS943XCorrectedField<decimal> Line31 { get; set; }
        public IRS943XCorrectedField<decimal> Line32 { get; set; }
        public IRS943XCorrectedField<decimal> Line33 { get; set; }
        public IRS943XCorrectedField<decimal> Line34 { get; set; }
        public IRS943XCorrectedField<decimal> Line35 { get; set; }
        public IRS943XCorrectedField<decimal> Line36 { get; set; }
        public IRS943XCorrectedField<decimal> Line37 { get; set; }
        public IRS943XCorrectedField<decimal> Line38 { get; set; }
        /// <summary>
        /// Two independent flags; nothing here ties them to the values of the corrected fields.
        /// </summary>
        public bool DoAnyCorrectionsIncludeBothUnderAndOverAmounts { get; set; }
        public bool DoAnyCorrectionsInvolveReclassifiedWorkers { get; set; }
        /// <summary>
        /// Free text with no length or content limit in this model.
        /// </summary>
        public string ExplanationForCorrections { get; set; }
    }
}
