/*
 * Holds two models for correcting a quarterly return. IRS941XListModel is a summary row;
 * Amending941X reports whether AmendedId contains "941x" in any letter case. IRS941XModel holds a
 * full correction: company and preparer details, yes/no certification answers, one
 * IRS941XCorrectedField<decimal> per corrected line, two plain decimal totals and a free-text
 * explanation.
 */
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Models.Company;
using System;
using System.Collections.Generic;

namespace RalmeVia.Module.PRPay22.Models.IRS94X.IRS941
{
    public class IRS941XListModel
    {
        public string Id { get; set; }
        public string AmendedId { get; set; }
        public bool Submitted { get; set; }

        /// <summary>
        /// A null or empty AmendedId gives false. Otherwise the id is lowercased and searched, so
        /// "Q1-941X-07" gives true and "Q1-941-07" gives false.
        /// </summary>
        public bool Amending941X
        {
            get {
                if (String.IsNullOrEmpty(AmendedId))
                {
                    return false;
                }
                // ToLower uses the current culture, which can change how some letters fold before
                // the search.
                return AmendedId.ToLower().Contains("941x");
            }
        }

        public int Quarter { get; set; }
        public int Year { get; set; }
    }

    public class IRS941XModel
    {
        /// <summary>
        /// This stays null until assigned, since the class has no constructor.
        /// </summary>
        public List<Data.Entities.Preparer> Preparers { get; set; }
        public string IrsAuthorizedContactName { get; set; }
        public DateTime CreatedOn { get; set; }
        public string Id { get; set; }
        public IRS941XCompanyInfo CompanyInformation { get; set; }
        public string AmendedDocumentId { get; set; }
        public int Quarter { get; set; }
        public int Year { get; set; }
        /// <summary>
        /// This is kept as raw text, and no parsing or validation happens in this class.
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
        public IRS941XCorrectedField<decimal> TaxableSSWages { get; set; }
        public IRS941XCorrectedField<decimal> Line9 { get; set; }
        public IRS941XCorrectedField<decimal> Line10 { get; set; }
        public IRS941XCorrectedField<decimal> TaxableSSTips { get; set; }
        public IRS941XCorrectedField<decimal> TaxableMCWages { get; set; }
        public IRS941XCorrectedField<decimal> TaxableWagesTipsSubjectToAdditionalMC { get; set; }
        public IRS941XCorrectedField<decimal> TaxOnUnreportedTips { get; set; }
        public IRS941XCorrectedField<decimal> TaxAdjustments { get; set; }
        public IRS941XCorrectedField<decimal> TaxCreditsResearchActivities { get; set; }
        public IRS941XCorrectedField<decimal> Line17 { get; set; }
        public IRS941XCorrectedField<decimal> Line18 { get; set; }
        public IRS941XCorrectedField<decimal> Line18B { get; set; }
        public IRS941XCorrectedField<decimal> Line18C { get; set; }
        public IRS941XCorrectedField<decimal> Line18D { get; set; }
        public IRS941XCorrectedField<decimal> SpecialAdditionWagesSSTax { get; set; }
        public IRS941XCorrectedField<decimal> SpecialAdditionWagesMCTax { get; set; }
        public IRS941XCorrectedField<decimal> SpecialAdditionWagesAdditionalMCTax { get; set; }
        /// <summary>
        /// Unlike the corrected lines around it, this and Total are single decimals with no
        /// wrapper.
        /// </summary>
        public decimal Column4CombinedAmounts { get; set; }
        public IRS941XCorrectedField<decimal> Line24 { get; set; }
        public IRS941XCorrectedField<decimal> Line25 { get; set; }
        public IRS941XCorrectedField<decimal> Line26 { get; set; }
        public IRS941XCorrectedField<decimal> Line26B { get; set; }
        public IRS941XCorrectedField<decimal> Line26C { get; set; }
        public decimal Total { get; set; }
        public IRS941XCorrectedField<decimal> Line28 { get; set; }
        public IRS941XCorrectedField<decimal> Line29 { get; set; }
        public IRS941XCorrectedField<decimal> Line30 { get; set; }
        public IRS941XCorrectedField<decimal> Line31 { get; set; }
        /// <summary>
        /// This is a plain flag, while Line31 and Line32 around it are wrapped amounts.
        /// </summary>
        public bool Line31B { get; set; }
        public IRS941XCorrectedField<decimal> Line32 { get; set; }
        public IRS941XCorrectedField<decimal> Line33A { get; set; }
        public IRS941XCorrectedField<decimal> Line33B { get; set; }
        public IRS941XCorrectedField<decimal> Line34 { get; set; }
        public IRS941XCorrectedField<decimal> Line35 { get; set; }
        public IRS941XCorrectedField<decimal> Line36 { get; set; }
        public IRS941XCorrectedField<decimal> Line37 { get; set; }
        public IRS941XCorrectedField<decimal> Line38 { get; set; }
        public IRS941XCorrectedField<decimal> Line39 { get; set; }
        public IRS941XCorrectedField<decimal> Line40 { get; set; }
        /// <summary>
        /// The yes/no answers default to false until set.
        /// </summary>
        public bool DoAnyCorrectionsIncludeBothUnderAndOverAmounts { get; set; }
        public bool DoAnyCorrectionsInvolveReclassifiedWorkers { get; set; }
        public string ExplanationForCorrections { get; set; }
    }
}
