/*
 * Holds a correction to an annual return. The layout follows the quarterly correction model but
 * has only a Year and no Quarter. Corrected lines are wrapped in IRS944XCorrectedField. Most use
 * decimal, but Line17d and the COBRA assistance count use int. The model adds lines for wages,
 * federal income tax withheld and COBRA premium assistance. Column4CombinedAmounts and Total are
 * plain decimals, and the explanation is free text.
 */
using RalmeVia.Module.PRPay22.Data.Entities;
using System;
using System.Collections.Generic;

namespace RalmeVia.Module.PRPay22.Models.IRS94X.IRS944
{
    public class IRS944XModel
    {
        /// <summary>
        /// This stays null until assigned, since the class has no constructor.
        /// </summary>
        public List<Data.Entities.Preparer> Preparers { get; set; }
        public string IrsAuthorizedContactName { get; set; }
        public DateTime CreatedOn { get; set; }
        public string Id { get; set; }
        public IRS944XCompanyInfo CompanyInformation { get; set; }
        public string AmendedDocumentId { get; set; }
        /// <summary>
        /// The period is identified by Year alone.
        /// </summary>
        public int Year { get; set; }
        /// <summary>
        /// This is kept as text, and nothing here parses it.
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
        /// These two corrected lines have no counterpart in IRS941XModel.
        /// </summary>
        public IRS944XCorrectedField<decimal> WagesTipsAndOtherComp { get; set; }
        public IRS944XCorrectedField<decimal> FederalIncomeTaxWithheld { get; set; }
        public IRS944XCorrectedField<decimal> TaxableSSWages { get; set; }
        public IRS944XCorrectedField<decimal> Line9 { get; set; }
        public IRS944XCorrectedField<decimal> Line10 { get; set; }
        public IRS944XCorrectedField<decimal> TaxableSSTips { get; set; }
        public IRS944XCorrectedField<decimal> TaxableMCWages { get; set; }
        public IRS944XCorrectedField<decimal> TaxableWagesTipsSubjectToAdditionalMC { get; set; }
        public IRS944XCorrectedField<decimal> TaxAdjustments { get; set; }
        public IRS944XCorrectedField<decimal> QualifiedSmallBusinessTaxCredit { get; set; }
        public IRS944XCorrectedField<decimal> Line16 { get; set; }
        public IRS944XCorrectedField<decimal> Line17 { get; set; }
        public IRS944XCorrectedField<decimal> Line17b { get; set; }
        public IRS944XCorrectedField<decimal> Line17c { get; set; }
        /// <summary>
        /// This line holds a whole-number value, so it uses int rather than decimal.
        /// </summary>
        public IRS944XCorrectedField<int> Line17d { get; set; }
        public IRS944XCorrectedField<decimal> SpecialAdditionWagesFederalIncomeTax { get; set; }
        public IRS944XCorrectedField<decimal> SpecialAdditionWagesSSTax { get; set; }
        public IRS944XCorrectedField<decimal> SpecialAdditionWagesMCTax { get; set; }
        public IRS944XCorrectedField<decimal> SpecialAdditionWagesAdditionalMCTax { get; set; }
        /// <summary>
        /// This is a plain decimal, not a wrapped corrected line.
        /// </summary>
        public decimal Column4CombinedAmounts { get; set; }
        public IRS944XCorrectedField<decimal> Line23 { get; set; }
        public IRS944XCorrectedField<decimal> Line24 { get; set; }
        public IRS944XCorrectedField<decimal> Line25 { get; set; }
        public IRS944XCorrectedField<decimal> Line26 { get; set; }
        public IRS944XCorrectedField<decimal> Line26b { get; set; }
        public IRS944XCorrectedField<decimal> Line26c { get; set; }
        public IRS944XCorrectedField<decimal> CobraPremiumAssistancePayments { get; set; }
        /// <summary>
        /// This is a count of individuals, so it is typed int.
        /// </summary>
        public IRS944XCorrectedField<int> NumberOfIndividualsProvidedCobraAssistance { get; set; }
        /// <summary>
        /// This is a single decimal, like Column4CombinedAmounts, and it defaults to 0.
        /// </summary>
        public decimal Total { get; set; }
        public IRS944XCorrectedField<decimal> Line28 { get; set; }
        public IRS944XCorrectedField<decimal> Line29 { get; set; }
        public IRS944XCorrectedField<decimal> Line30 { get; set; }
        public IRS944XCorrectedField<decimal> Line31 { get; set; }
        public IRS944XCorrectedField<decimal> Line32 { get; set; }
        public IRS944XCorrectedField<decimal> Line33 { get; set; }
        public IRS944XCorrectedField<decimal> Line34 { get; set; }
        public IRS944XCorrectedField<decimal> Line35 { get; set; }
        public IRS944XCorrectedField<decimal> Line36 { get; set; }
        public IRS944XCorrectedField<decimal> Line37 { get; set; }
        public IRS944XCorrectedField<decimal> Line38 { get; set; }
        public IRS944XCorrectedField<decimal> Line39 { get; set; }
        public IRS944XCorrectedField<decimal> Line40 { get; set; }
        /// <summary>
        /// These answers default to false until set.
        /// </summary>
        public bool DoAnyCorrectionsIncludeBothUnderAndOverAmounts { get; set; }
        public bool DoAnyCorrectionsInvolveReclassifiedWorkers { get; set; }
        public string ExplanationForCorrections { get; set; }
    }
}
