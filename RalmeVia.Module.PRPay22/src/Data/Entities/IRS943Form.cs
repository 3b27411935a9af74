/*
 * Models an annual 943 employment tax return (IRS943Form with its MonthlyTaxLiability) and the
 * amended return IRS943X, whose correctable lines each pair an original amount with a corrected
 * one. The two CreateNewBasedOn overloads start an amendment. One seeds OriginalAmount from a
 * filed IRS943's Form values. The other seeds each OriginalAmount from an earlier IRS943X's
 * CorrectedAmount, so successive amendments chain. Both link back through AmendedDocumentId and
 * give the amendment its own company information. In every new field, CorrectedAmount, Difference,
 * SelectedPercentage and TaxCorrection start at zero.
 */
using System;
using System.Linq;
using RalmeVia.Data;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay22.Data.Entities
{
    public class IRS943Form
    {
        /// <summary>
        /// Only MonthlyTaxLiability is created. Every line amount starts at 0.
        /// </summary>
        public IRS943Form()
        {
            MonthlyTaxLiability = new MonthlyTaxLiability();
        }
        public int NumberOfEmployeesInThePaidPeriod { get; set; } // from schedule B

        // section 1
        public decimal TaxableSocialSecurityWages { get; set; }
        public decimal Line2A { get; set; }
        public decimal Line2B { get; set; }
        public decimal TaxableSocialSecurityWagesTotal { get; set; }
        public decimal Line3A { get; set; }
        public decimal Line3B { get; set; }
        public decimal TaxableMedicareWages { get; set; }
        public decimal TaxableMedicareWagesTotal { get; set; }
        public decimal TaxableAdditionalMedicareWages { get; set; }
        public decimal TaxableAdditionalMedicareWagesTotal { get; set; }
        public decimal FederalIncomeTaxWithheld { get; set; }
        public decimal TotalTaxesBeforeAdjustments { get; set; }
        public decimal CurrentYearAdjustments { get; set; }
        public decimal TotalTaxesAfterAdjustments { get; set; }
        public decimal QualifiedSmallBusinessTaxCredit { get; set; }
        public decimal Line12B { get; set; }
        public decimal Line12C { get; set; }
        public decimal Line12D { get; set; }
        public decimal Line12E { get; set; }
        /// <summary>
        /// An int, unlike the decimal lines around it, so it holds a whole number rather than a
        /// money amount.
        /// </summary>
        public int Line12F { get; set; }
        public decimal Line12G { get; set; }

        // section 2
        public decimal TotalTaxesAfterAdjustmentsAndCredits { get; set; }
        public decimal TotalDepositsForThisYear { get; set; }
        public decimal Line14B { get; set; }
        public decimal Line14C { get; set; }
        public decimal Line14D { get; set; }
        public decimal Line14E { get; set; }
        public decimal Line14F { get; set; }
        public decimal Line14G { get; set; }
        public decimal Line14H { get; set; }
        public decimal Line14I { get; set; }
        public decimal Line14J { get; set; }
        public decimal BalanceDue { get; set; }
        public decimal Overpayment { get; set; }

        // section 3
        public decimal Line18 { get; set; }

        // section 4
        public decimal Line19 { get; set; }
        public decimal Line20 { get; set; }
        public decimal Line21 { get; set; }
        public decimal Line22 { get; set; }
        public decimal Line23 { get; set; }
        public decimal Line24 { get; set; }
        public decimal Line25 { get; set; }
        public decimal Line26 { get; set; }
        public decimal Line27 { get; set; }
        public decimal Line28 { get; set; }
        public decimal Line29 { get; set; }

        /// <summary>
        /// A free string, not the enum that IRS940Form uses for the same choice, so nothing
        /// restricts its values.
        /// </summary>
        public string ApplyToNextReturnOrReimburse { get; set; }

        public MonthlyTaxLiability MonthlyTaxLiability { get; set; }
    }

    /// <summary>
    /// The twelve months and Total are stored independently. Total is not summed from the months.
    /// </summary>
    public class MonthlyTaxLiability 
    {
        public decimal January { get; set; }
        public decimal February { get; set; }
        public decimal March { get; set; }
        public decimal April { get; set; }
        public decimal May { get; set; }
        public decimal June { get; set; }
        public decimal July { get; set; }
        public decimal August { get; set; }
        public decimal September { get; set; }
        public decimal October { get; set; }
        public decimal November { get; set; }
        public decimal December { get; set; }
        public decimal Total { get; set; }

    }

    /// <summary>
    /// Its correctable lines are nullable IRS943XCorrectedField objects. A null field means the
    /// source return gave nothing for that line, so readers must null-check each one.
    /// </summary>
    public class IRS943X : RavenEntity
    {
        /// <summary>
        /// Year comes from the local clock. Both CreateNewBasedOn overloads overwrite it with the
        /// original's year, so only a form created directly keeps this default.
        /// </summary>
        public IRS943X()
        {
            Year = DateTime.Now.Year;
            CompanyInformation = new IRS943XCompanyInfo();
        }

        #region Heading

        /// <summary>
        /// Set by both CreateNewBasedOn overloads to the Id of the IRS943 or IRS943X the amendment
        /// starts from. It stays null on a form created directly.
        /// </summary>
        public string AmendedDocumentId { get; set; }

        /// <summary>
        /// Copy of form::CompanyInformation, created when new 943x is created.
        /// This allows user to change company info per company which has no effect on original 943X.
        /// </summary>
        public IRS943XCompanyInfo CompanyInformation { get; set; }

        public int Year { get; set; }

        /// <summary>
        /// Nullable, so null means no date has been entered.
        /// </summary>
        public DateTime? DateWhenErrorsDiscovered { get; set; }

        public bool Submitted { get; set; }

        public RalmeVia.Module.PRPay22.Data.Enums.IRS943XProcessType Process { get; set; }

        public bool CertifyFilingAsRequired { get; set; }

        public bool IsOnlyCorrectingUnderreportedAmounts { get; set; }

        public bool HaveReturnedTaxAmountsToEmployees { get; set; }

        public bool AdjustmentsOnlyApplyToEmployerPortion { get; set; }

        public bool AdjustmentIsForUnretainedSSOrMC { get; set; }

        public bool HasReturnedExcess { get; set; }

        public bool HasWrittenPermissionFromAffectedEmployees { get; set; }

        public bool ClaimCorrespondsToEmployerPortion { get; set; }

        public bool ClaimIsForUnretainedSSorMC { get; set; }

        #endregion

        #region Section1:Correct Wages And Tax Amounts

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
        /// A plain decimal, not a corrected field, and neither CreateNewBasedOn overload sets it.
        /// It stays 0 until other code stores a value.
        /// </summary>
        public decimal Column4CombinedAmounts { get; set; }

        public IRS943XCorrectedField<decimal> Line21 { get; set; }

        public IRS943XCorrectedField<decimal> Line22 { get; set; }

        public IRS943XCorrectedField<decimal> Line23 { get; set; }

        public IRS943XCorrectedField<decimal> Line24 { get; set; }

        public IRS943XCorrectedField<decimal> Line24b { get; set; }

        public IRS943XCorrectedField<decimal> Line24c { get; set; }

        /// <summary>
        /// Stored like Column4CombinedAmounts and never summed from the fields above.
        /// </summary>
        public decimal Total { get; set; }

        #endregion

        #region Section2:Correct Tax Deposited This Year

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
        #endregion

        #region Section3:Correct Monthly Tax Liability For This Year

        /// <summary>
        /// Like every corrected field, this starts null on a new form and exists only if
        /// CreateNewBasedOn carried a value over or other code assigns it.
        /// </summary>
        public IRS943XCorrectedField<decimal> Line37 { get; set; }

        public IRS943XCorrectedField<decimal> Line38 { get; set; }

        #endregion

        #region Section4 :AdditionalInformation

        /// <summary>
        /// These answers and ExplanationForCorrections are not carried over by either
        /// CreateNewBasedOn overload, so each amendment starts them at false and null.
        /// </summary>
        public bool DoAnyCorrectionsIncludeBothUnderAndOverAmounts { get; set; }

        public bool DoAnyCorrectionsInvolveReclassifiedWorkers { get; set; }

        public string ExplanationForCorrections { get; set; }

        #endregion

        /// <summary>
        ///  Populates data from original 943X
        /// </summary>
        public static IRS943X CreateNewBasedOn(IRS943X original)
        {
            // Reading original.Id throws NullReferenceException when original is null. The object
            // initializer runs after the constructor, so the constructor's Year and
            // CompanyInformation are replaced here.
            var new943X = new IRS943X
            {
                AmendedDocumentId = original.Id,
                Year = original.Year,
                CompanyInformation = original.CompanyInformation.Copy(),
            };
            // Cleared on the amendment's company information, so a new amendment starts without a
            // preparer and one must be chosen again.
            new943X.CompanyInformation.PreparerId = null;

            // Every block below follows the same rule. A null field stays null. Otherwise a fresh
            // field takes the earlier CorrectedAmount as its OriginalAmount. For example, a
            // corrected 52,000 becomes OriginalAmount 52,000 with CorrectedAmount 0. The blocks
            // are independent, so their order does not matter.
            if (original.TaxableSSWages != null)
            {
                new943X.TaxableSSWages = new IRS943XCorrectedField<decimal>() { OriginalAmount = original.TaxableSSWages.CorrectedAmount };
            }
            if (original.Line7 != null)
            {
                new943X.Line7 = new IRS943XCorrectedField<decimal>() { OriginalAmount = original.Line7.CorrectedAmount };
            }
            if (original.Line8 != null)
            {
                new943X.Line8 = new IRS943XCorrectedField<decimal>() { OriginalAmount = original.Line8.CorrectedAmount };
            }
            if (original.Line14 != null)
            {
                new943X.Line14 = new IRS943XCorrectedField<decimal>() { OriginalAmount = original.Line14.CorrectedAmount };
            }
            if (original.Line15 != null)
            {
                new943X.Line15 = new IRS943XCorrectedField<decimal>() { OriginalAmount = original.Line15.CorrectedAmount };
            }
            if (original.Line15b != null)
            {
                new943X.Line15b = new IRS943XCorrectedField<decimal>() { OriginalAmount = original.Line15b.CorrectedAmount };
            }
            if (original.Line15c != null)
            {
                new943X.Line15c = new IRS943XCorrectedField<decimal>() { OriginalAmount = original.Line15c.CorrectedAmount };
            }
            if (original.Line15d != null)
            {
                new943X.Line15d = new IRS943XCorrectedField<decimal>() { OriginalAmount = original.Line15d.CorrectedAmount };
            }
            if (original.Line21 != null)
            {
                new943X.Line21 = new IRS943XCorrectedField<decimal>() { OriginalAmount = original.Line21.CorrectedAmount };
            }
            if (original.Line22 != null)
            {
                new943X.Line22 = new IRS943XCorrectedField<decimal>() { OriginalAmount = original.Line22.CorrectedAmount };
            }
            if (original.Line23 != null)
            {
                new943X.Line23 = new IRS943XCorrectedField<decimal>() { OriginalAmount = original.Line23.CorrectedAmount };
            }
            if (original.Line24 != null)
            {
                new943X.Line24 = new IRS943XCorrectedField<decimal>() { OriginalAmount = original.Line24.CorrectedAmount };
            }
            if (original.Line24b != null)
            {
                new943X.Line24b = new IRS943XCorrectedField<decimal>() { OriginalAmount = original.Line24b.CorrectedAmount };
            }
            if (original.Line24c != null)
            {
                new943X.Line24c = new IRS943XCorrectedField<decimal>() { OriginalAmount = original.Line24c.CorrectedAmount };
            }
            // The deposit lines of Section 2 are carried over with the same null-or-seed rule.
            if (original.Line26 != null)
            {
                new943X.Line26 = new IRS943XCorrectedField<decimal>() { OriginalAmount = original.Line26.CorrectedAmount };
            }
            if (original.Line27 != null)
            {
                new943X.Line27 = new IRS943XCorrectedField<decimal>() { OriginalAmount = original.Line27.CorrectedAmount };
            }
            if (original.Line28 != null)
            {
                new943X.Line28 = new IRS943XCorrectedField<decimal>() { OriginalAmount = original.Line28.CorrectedAmount };
            }
            if (original.Line29 != null)
            {
                new943X.Line29 = new IRS943XCorrectedField<decimal>() { OriginalAmount = original.Line29.CorrectedAmount };
            }
            if (original.Line30 != null)
            {
                new943X.Line30 = new IRS943XCorrectedField<decimal>() { OriginalAmount = original.Line30.CorrectedAmount };
            }
            if (original.Line31 != null)
            {
                new943X.Line31 = new IRS943XCorrectedField<decimal>() { OriginalAmount = original.Line31.CorrectedAmount };
            }
            if (original.Line32 != null)
            {
                new943X.Line32 = new IRS943XCorrectedField<decimal>() { OriginalAmount = original.Line32.CorrectedAmount };
            }
            if (original.Line33 != null)
            {
                new943X.Line33 = new IRS943XCorrectedField<decimal>() { OriginalAmount = original.Line33.CorrectedAmount };
            }
            if (original.Line34 != null)
            {
                new943X.Line34 = new IRS943XCorrectedField<decimal>() { OriginalAmount = original.Line34.CorrectedAmount };
            }
            if (original.Line35 != null)
            {
                new943X.Line35 = new IRS943XCorrectedField<decimal>() { OriginalAmount = original.Line35.CorrectedAmount };
            }
            if (original.Line36 != null)
            {
                new943X.Line36 = new IRS943XCorrectedField<decimal>() { OriginalAmount = original.Line36.CorrectedAmount };
            }
            if (original.Line37 != null)
            {
                new943X.Line37 = new IRS943XCorrectedField<decimal>() { OriginalAmount = original.Line37.CorrectedAmount };
            }
            if (original.Line38 != null)
            {
                new943X.Line38 = new IRS943XCorrectedField<decimal>() { OriginalAmount = original.Line38.CorrectedAmount };
            }
            // The named Section 1 fields come last, and together with the blocks above they cover
            // every corrected field on the form.
            if (original.TaxableMCWages != null)
            {
                new943X.TaxableMCWages = new IRS943XCorrectedField<decimal>() { OriginalAmount = original.TaxableMCWages.CorrectedAmount };
            }
            if (original.TaxableAdditionalMCWages != null)
            {
                new943X.TaxableAdditionalMCWages = new IRS943XCorrectedField<decimal>() { OriginalAmount = original.TaxableAdditionalMCWages.CorrectedAmount };
            }
            if (original.TaxAdjustments != null)
            {
                new943X.TaxAdjustments = new IRS943XCorrectedField<decimal>() { OriginalAmount = original.TaxAdjustments.CorrectedAmount };
            }
            if (original.QualifiedSmallBusinessTaxCredit != null)
            {
                new943X.QualifiedSmallBusinessTaxCredit = new IRS943XCorrectedField<decimal>() { OriginalAmount = original.QualifiedSmallBusinessTaxCredit.CorrectedAmount };
            }
            if (original.SpecialAdditionWagesSSTax != null)
            {
                new943X.SpecialAdditionWagesSSTax = new IRS943XCorrectedField<decimal>() { OriginalAmount = original.SpecialAdditionWagesSSTax.CorrectedAmount };
            }
            if (original.SpecialAdditionWagesMCTax != null)
            {
                new943X.SpecialAdditionWagesMCTax = new IRS943XCorrectedField<decimal>() { OriginalAmount = original.SpecialAdditionWagesMCTax.CorrectedAmount };
            }
            if (original.SpecialAdditionWagesAdditionalMCTax != null)
            {
                new943X.SpecialAdditionWagesAdditionalMCTax = new IRS943XCorrectedField<decimal>() { OriginalAmount = original.SpecialAdditionWagesAdditionalMCTax.CorrectedAmount };
            }
            // Header flags, Process, Submitted, DateWhenErrorsDiscovered and the totals are not
            // copied, so they start at their defaults.
            return new943X;
        }

        /// <summary>
        ///  Populates data from Original 943 
        /// </summary>
        public static IRS943X CreateNewBasedOn(IRS943 original)
        {
            // original, its Form and its CompanyInformation must all be non-null. Each is read
            // directly below, and reading through a null one throws NullReferenceException.
            var new943X = new IRS943X();

            new943X.AmendedDocumentId = original.Id;
            new943X.Year = original.Year;
            // Built from the return's own fields, with CompanyId as Id. PreparerId,
            // IrsAuthorizedContactId and PrintDateOnForms keep their defaults.
            new943X.CompanyInformation = new IRS943XCompanyInfo()
            {
                Id = original.CompanyId,
                Ein = original.CompanyInformation.EIN,
                Name = original.CompanyInformation.CompanyName,
                PostalAddress = original.CompanyInformation.PostalAddress
            };

            // The check is strictly greater than zero, so a 0 or negative amount leaves the field
            // null. For example, 1,250.75 becomes OriginalAmount 1,250.75, while 0 produces no
            // field.
            if (original.Form.TaxableSocialSecurityWages > 0)
            {
                new943X.TaxableSSWages = new IRS943XCorrectedField<decimal>() { OriginalAmount = original.Form.TaxableSocialSecurityWages };
            }
            // The return's Line2A and Line2B feed the amendment's Line7 and Line8.
            if (original.Form.Line2A > 0)
            {
                new943X.Line7 = new IRS943XCorrectedField<decimal>() { OriginalAmount = original.Form.Line2A };
            }
            if (original.Form.Line2B > 0)
            {
                new943X.Line8 = new IRS943XCorrectedField<decimal>() { OriginalAmount = original.Form.Line2B };
            }
            if (original.Form.QualifiedSmallBusinessTaxCredit > 0)
            {
                new943X.QualifiedSmallBusinessTaxCredit = new IRS943XCorrectedField<decimal>() { OriginalAmount = original.Form.QualifiedSmallBusinessTaxCredit };
            }
            // Line12B and Line12C feed Line14 and Line15. Line12D through Line12G are not carried
            // over.
            if (original.Form.Line12B > 0)
            {
                new943X.Line14 = new IRS943XCorrectedField<decimal>() { OriginalAmount = original.Form.Line12B };
            }
            if (original.Form.Line12C > 0)
            {
                new943X.Line15 = new IRS943XCorrectedField<decimal>() { OriginalAmount = original.Form.Line12C };
            }
            // Line14B through Line14E feed Line21 through Line24 in order.
            if (original.Form.Line14B > 0)
            {
                new943X.Line21 = new IRS943XCorrectedField<decimal>() { OriginalAmount = original.Form.Line14B };
            }
            if (original.Form.Line14C > 0)
            {
                new943X.Line22 = new IRS943XCorrectedField<decimal>() { OriginalAmount = original.Form.Line14C };
            }
            if (original.Form.Line14D > 0)
            {
                new943X.Line23 = new IRS943XCorrectedField<decimal>() { OriginalAmount = original.Form.Line14D };
            }
            if (original.Form.Line14E > 0)
            {
                new943X.Line24 = new IRS943XCorrectedField<decimal>() { OriginalAmount = original.Form.Line14E };
            }
            // Line18 through Line22 of the return feed Line26 through Line30.
            if (original.Form.Line18 > 0)
            {
                new943X.Line26 = new IRS943XCorrectedField<decimal>() { OriginalAmount = original.Form.Line18 };
            }
            if (original.Form.Line19 > 0)
            {
                new943X.Line27 = new IRS943XCorrectedField<decimal>() { OriginalAmount = original.Form.Line19 };
            }
            if (original.Form.Line20 > 0)
            {
                new943X.Line28 = new IRS943XCorrectedField<decimal>() { OriginalAmount = original.Form.Line20 };
            }
            if (original.Form.Line21 > 0)
            {
                new943X.Line29 = new IRS943XCorrectedField<decimal>() { OriginalAmount = original.Form.Line21 };
            }
            if (original.Form.Line22 > 0)
            {
                new943X.Line30 = new IRS943XCorrectedField<decimal>() { OriginalAmount = original.Form.Line22 };
            }
            // The Medicare wage lines and CurrentYearAdjustments fill the matching named fields.
            if (original.Form.TaxableMedicareWages > 0)
            {
                new943X.TaxableMCWages = new IRS943XCorrectedField<decimal>() { OriginalAmount = original.Form.TaxableMedicareWages };
            }
            if (original.Form.TaxableAdditionalMedicareWages > 0)
            {
                new943X.TaxableAdditionalMCWages = new IRS943XCorrectedField<decimal>() { OriginalAmount = original.Form.TaxableAdditionalMedicareWages };
            }
            if (original.Form.CurrentYearAdjustments > 0)
            {
                new943X.TaxAdjustments = new IRS943XCorrectedField<decimal>() { OriginalAmount = original.Form.CurrentYearAdjustments };
            }

            // Line15b, Line15c, Line15d, Line24b, Line24c, Line31 through Line38 and the three
            // SpecialAddition fields are never set here, so they stay null.
            return new943X;
        }
    }

    /// <summary>
    /// The IRS943X overload of CreateNewBasedOn clears PreparerId on each new amendment. The IRS943
    /// overload leaves PreparerId, IrsAuthorizedContactId and PrintDateOnForms at their defaults.
    /// </summary>
    public class IRS943XCompanyInfo
    {
        public string Id { get; set; }

        public string Ein { get; set; }

        public string Name { get; set; }

        public Address PostalAddress { get; set; }

        public string PreparerId { get; set; }

        public string IrsAuthorizedContactId { get; set; }
        
        public bool PrintDateOnForms { get; set; }
    }

    /// <summary>
    /// The members are independent. With CorrectedAmount 1,000 and OriginalAmount 800, Difference
    /// reads 200 only if some caller stores it. SelectedPercentage is always a decimal, whatever T
    /// is.
    /// </summary>
    public class IRS943XCorrectedField<T> where T : struct
    {
        public T CorrectedAmount { get; set; }

        public T OriginalAmount { get; set; }

        public T Difference { get; set; }

        public decimal SelectedPercentage { get; set; }

        public T TaxCorrection { get; set; }
    }
}
