using RalmeVia.Ext;
using RalmeVia.Module.PRPay17.Data.Entities;
using System;
using System.Collections.Generic;

namespace RalmeVia.Module.PRPay17.Models
{
    public class IRS943XModel
    {

        /// <summary>
        /// Preparers is not created here, so it is null until assigned.
        /// </summary>
        public List<Preparer> Preparers { get; set; }

        //Part I       
        public string IrsAuthorizedContactName { get; set; }
        public DateTime CreatedOn { get; set; }
        public string Id { get; set; }


        public IRS943XCompanyInfo CompanyInformation { get; set; }
        /// <summary>
        /// AmendedDocumentId names the record being corrected; no property here checks it against
        /// Id.
        /// </summary>
        public string AmendedDocumentId { get; set; }
        
        //Part II  
        public int Year { get; set; }
        public string DateWhenErrorsDiscovered { get; set; }
        public bool Submitted { get; set; }
        /// <summary>
        /// Process is free text; this class places no limit on its values.
        /// </summary>
        public string Process { get; set; }
        /// <summary>
        /// The certification flags are independent bools; nothing here enforces which combinations
        /// are allowed.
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
        public IRS943XCorrectedField<decimal> TaxableSSWages { get; set; }
        public IRS943XCorrectedField<decimal> TaxableMCWages { get; set; }
        public IRS943XCorrectedField<decimal> TaxableAdditionalMCWages { get; set; }
        public IRS943XCorrectedField<decimal> TaxAdjustments { get; set; }
        public IRS943XCorrectedField<decimal> QualifiedSmallBusinessTaxCredit { get; set; }

        #region "TAXES ON LINE 4 CORRECTED"
        public IRS943XCorrectedField<decimal> SpecialAdditionWagesSSTax { get; set; }
        public IRS943XCorrectedField<decimal> SpecialAdditionWagesMCTax { get; set; }
        public IRS943XCorrectedField<decimal> SpecialAdditionWagesAdditionalMCTax { get; set; }
        /// <summary>
        /// Column4CombinedAmounts is a plain decimal and is not derived here from the three
        /// corrected fields above it.
        /// </summary>
        public decimal Column4CombinedAmounts { get; set; }
        #endregion

        #region "OTHER INFO ON LINE 4 (DOLLARS ONLY)"
        public IRS943XCorrectedField<decimal> CobraPremiumAssistancePayments { get; set; }
        public IRS943XCorrectedField<int> NumberOfIndividualsProvidedCobraAssistance { get; set; }
        #endregion
        
        /// <summary>
        /// Total is stored as set and is not computed here from the corrected fields.
        /// </summary>
        public decimal Total { get; set; }
        public bool DoAnyCorrectionsIncludeBothUnderAndOverAmounts { get; set; }
        public bool DoAnyCorrectionsInvolveReclassifiedWorkers { get; set; }
        public string ExplanationForCorrections { get; set; }
    }
}
