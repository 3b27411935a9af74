/*
 * Holds one 944-X correction for a year: the amended document it refers to, company and preparer
 * details, certification answers, paired values per corrected line, and the explanation text.
 * There is no constructor, so every nested object, list and IRS944XCorrectedField property starts
 * null and must be assigned before use. Nothing here computes or checks the values.
 */
using System;
using System.Collections.Generic;
using RalmeVia.Module.PRPay17.Data.Entities;

namespace RalmeVia.Module.PRPay17.Models
{
    public class IRS944XModel
    {
        public List<Preparer> Preparers { get; set; }

        public string IrsAuthorizedContactName { get; set; }
        
        /// <summary>
        /// A non-nullable DateTime, so it holds DateTime.MinValue if left unset.
        /// </summary>
        public DateTime CreatedOn { get; set; }

        public string Id { get; set; }
        public IRS944XCompanyInfo CompanyInformation { get; set; }
        public string AmendedDocumentId { get; set; }
        public Int32 Year { get; set; }
        /// <summary>
        /// Stored as raw text and never parsed here.
        /// </summary>
        public string DateWhenErrorsDiscovered { get; set; }

        public bool Submitted { get; set; }

        public string Process { get; set; }

        /// <summary>
        /// Each answer is an independent bool, and nothing here relates one answer to another.
        /// </summary>
        public bool CertifyFilingAsRequired { get; set; }
        public bool IsOnlyCorrectingUnderreportedAmounts { get; set; }
        public bool HaveReturnedTaxAmountsToEmployees { get; set; }
        public bool AdjustmentsOnlyApplyToEmployerPortion { get; set; }
        public bool AdjustmentIsForUnretainedSSOrMC { get; set; }
        public bool HasReturnedExcess { get; set; }
        public bool HasWrittenPermissionFromAffectedEmployees { get; set; }
        public bool ClaimCorrespondsToEmployerPortion { get; set; }
        public bool ClaimIsForUnretainedSSorMC { get; set; }

        public IRS944XCorrectedField<decimal> WagesTipsAndOtherComp { get; set; } 
        public IRS944XCorrectedField<decimal> FederalIncomeTaxWithheld { get; set; }
        public IRS944XCorrectedField<decimal> TaxableSSWages { get; set; }
        public IRS944XCorrectedField<decimal> TaxableSSTips { get; set; }
        public IRS944XCorrectedField<decimal> TaxableMCWages { get; set; }
        public IRS944XCorrectedField<decimal> TaxableWagesTipsSubjectToAdditionalMC { get; set; }
        public IRS944XCorrectedField<decimal> TaxAdjustments { get; set; }
        public IRS944XCorrectedField<decimal> QualifiedSmallBusinessTaxCredit { get; set; }
        public IRS944XCorrectedField<decimal> SpecialAdditionWagesFederalIncomeTax { get; set; }
        public IRS944XCorrectedField<decimal> SpecialAdditionWagesSSTax { get; set; }
        public IRS944XCorrectedField<decimal> SpecialAdditionWagesMCTax { get; set; }
        public IRS944XCorrectedField<decimal> SpecialAdditionWagesAdditionalMCTax { get; set; }
        /// <summary>
        /// A plain decimal rather than a corrected field, and not summed from the lines above.
        /// </summary>
        public decimal Column4CombinedAmounts { get; set; }

        public IRS944XCorrectedField<decimal> CobraPremiumAssistancePayments { get; set; }
        /// <summary>
        /// The only line counted in whole numbers, so it uses the int form.
        /// </summary>
        public IRS944XCorrectedField<int> NumberOfIndividualsProvidedCobraAssistance { get; set; }

        /// <summary>
        /// Like Column4CombinedAmounts, this is set by the caller rather than derived here.
        /// </summary>
        public decimal Total { get; set; }

        public bool DoAnyCorrectionsIncludeBothUnderAndOverAmounts { get; set; }
        public bool DoAnyCorrectionsInvolveReclassifiedWorkers { get; set; }

        public string ExplanationForCorrections { get; set; }

    }
}
