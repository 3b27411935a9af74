/*
 * Models a correction document for a 944 return and seeds new ones from earlier filings.
 * CreateNewBasedOn either chains from a prior IRS944X, moving each line's CorrectedAmount into
 * OriginalAmount, or starts from a 944 return, reading its Part1 figures and company details. In
 * both cases AmendedDocumentId links back to the source's Id, the remaining corrected values begin
 * at zero, and lines missing from the source stay null. The company and corrected-field classes
 * mirror their 943 counterparts but are separate types, so changes to one are not seen by the
 * other.
 */
namespace RalmeVia.Module.PRPay17.Data.Entities
{
    using System;
    using RalmeVia.Data;
    using Utils.Extensions;
    using Data.Enums;

    public class IRS944X : RavenEntity
    {
        /// <summary>
        /// Year defaults to the current local year and Quarter to 0; the IRS944X overload
        /// overwrites both, while the IRS944 overload overwrites only Year.
        /// </summary>
        public IRS944X()
        {
            Year = DateTime.Now.Year;
            CompanyInformation = new IRS944XCompanyInfo();
        }

        public string AmendedDocumentId { get; set; }

        public IRS944XCompanyInfo CompanyInformation { get; set; }

        /// <summary>
        /// Nothing here checks a range; an amendment built from a 944 return leaves it at 0, and
        /// one built from a prior correction copies the prior value.
        /// </summary>
        public int Quarter { get; set; }

        public int Year { get; set; }

        /// <summary>
        /// Nullable; neither overload sets it, so a new amendment starts with no discovery date.
        /// </summary>
        public DateTime? DateWhenErrorsDiscovered { get; set; }

        /// <summary>
        /// Not copied by either overload, so a new amendment always starts unsubmitted.
        /// </summary>
        public Boolean Submitted { get; set; }

        /// <summary>
        /// Left at the enum's default value on every new amendment, because neither overload sets
        /// it.
        /// </summary>
        public IRS944XProcessType Process { get; set; }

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
        /// A plain decimal rather than a corrected line, so it is not carried into a new amendment
        /// and starts at 0.
        /// </summary>
        public decimal Column4CombinedAmounts { get; set; }

        public IRS944XCorrectedField<decimal> CobraPremiumAssistancePayments { get; set; }

        /// <summary>
        /// Int-typed line: its amounts are whole numbers, while its SelectedPercentage remains
        /// decimal.
        /// </summary>
        public IRS944XCorrectedField<int> NumberOfIndividualsProvidedCobraAssistance { get; set; }

        /// <summary>
        /// Not recomputed from the lines in this class; it starts at 0 on every new amendment.
        /// </summary>
        public decimal Total { get; set; }

        public bool DoAnyCorrectionsIncludeBothUnderAndOverAmounts { get; set; }

        public bool DoAnyCorrectionsInvolveReclassifiedWorkers { get; set; }

        public string ExplanationForCorrections { get; set; }

        /// <summary>
        /// For a prior correction whose FederalIncomeTaxWithheld was corrected from 900 to 950, the
        /// new document gets OriginalAmount 950 and CorrectedAmount, Difference and TaxCorrection
        /// of 0, ready for the next round of changes. Quarter and Year follow the prior document;
        /// the yes/no answers, discovery date and explanation do not.
        /// </summary>
        public static IRS944X CreateNewBasedOn(IRS944X original)
        {
            var created = new IRS944X
            {
                AmendedDocumentId = original.Id,
                Quarter = original.Quarter,
                Year = original.Year,
                CompanyInformation = original.CompanyInformation.Copy()
            };
            // Only PreparerId is reset after Copy, so the new amendment starts with no preparer
            // selected.
            created.CompanyInformation.PreparerId = null;

            // All fourteen corrected lines go through this same null test; a line the prior
            // document never had stays null rather than appearing as a zero-valued line.
            if (original.WagesTipsAndOtherComp != null)
            {
                created.WagesTipsAndOtherComp = new IRS944XCorrectedField<decimal>
                {
                    OriginalAmount = original.WagesTipsAndOtherComp.CorrectedAmount
                };
            }
            if (original.FederalIncomeTaxWithheld != null)
            {
                created.FederalIncomeTaxWithheld = new IRS944XCorrectedField<decimal>
                {
                    OriginalAmount = original.FederalIncomeTaxWithheld.CorrectedAmount
                };
            }
            if (original.TaxableSSWages != null)
            {
                created.TaxableSSWages = new IRS944XCorrectedField<decimal>
                {
                    OriginalAmount = original.TaxableSSWages.CorrectedAmount
                };
            }
            if (original.TaxableSSTips != null)
            {
                created.TaxableSSTips = new IRS944XCorrectedField<decimal>
                {
                    OriginalAmount = original.TaxableSSTips.CorrectedAmount
                };
            }
            if (original.TaxableMCWages != null)
            {
                created.TaxableMCWages = new IRS944XCorrectedField<decimal>
                {
                    OriginalAmount = original.TaxableMCWages.CorrectedAmount
                };
            }
            if (original.TaxableWagesTipsSubjectToAdditionalMC != null)
            {
                created.TaxableWagesTipsSubjectToAdditionalMC = new IRS944XCorrectedField<decimal>
                {
                    OriginalAmount = original.TaxableWagesTipsSubjectToAdditionalMC.CorrectedAmount
                };
            }
            if (original.TaxAdjustments != null)
            {
                created.TaxAdjustments = new IRS944XCorrectedField<decimal>
                {
                    OriginalAmount = original.TaxAdjustments.CorrectedAmount
                };
            }
            if (original.QualifiedSmallBusinessTaxCredit != null)
            {
                created.QualifiedSmallBusinessTaxCredit = new IRS944XCorrectedField<decimal>
                {
                    OriginalAmount = original.QualifiedSmallBusinessTaxCredit.CorrectedAmount
                };
            }
            if (original.SpecialAdditionWagesFederalIncomeTax != null)
            {
                created.SpecialAdditionWagesFederalIncomeTax = new IRS944XCorrectedField<decimal>
                {
                    OriginalAmount = original.SpecialAdditionWagesFederalIncomeTax.CorrectedAmount
                };
            }
            if (original.SpecialAdditionWagesSSTax != null)
            {
                created.SpecialAdditionWagesSSTax = new IRS944XCorrectedField<decimal>
                {
                    OriginalAmount = original.SpecialAdditionWagesSSTax.CorrectedAmount
                };
            }
            if (original.SpecialAdditionWagesMCTax != null)
            {
                created.SpecialAdditionWagesMCTax = new IRS944XCorrectedField<decimal>
                {
                    OriginalAmount = original.SpecialAdditionWagesMCTax.CorrectedAmount
                };
            }
            if (original.SpecialAdditionWagesAdditionalMCTax != null)
            {
                created.SpecialAdditionWagesAdditionalMCTax = new IRS944XCorrectedField<decimal>
                {
                    OriginalAmount = original.SpecialAdditionWagesAdditionalMCTax.CorrectedAmount
                };
            }
            if (original.CobraPremiumAssistancePayments != null)
            {
                created.CobraPremiumAssistancePayments = new IRS944XCorrectedField<decimal>
                {
                    OriginalAmount = original.CobraPremiumAssistancePayments.CorrectedAmount
                };
            }
            // The int line takes the same step: its int CorrectedAmount becomes the new int
            // OriginalAmount.
            if (original.NumberOfIndividualsProvidedCobraAssistance != null)
            {
                created.NumberOfIndividualsProvidedCobraAssistance = new IRS944XCorrectedField<int>
                {
                    OriginalAmount = original.NumberOfIndividualsProvidedCobraAssistance.CorrectedAmount
                };
            }
            
            return created;
        }

        /// <summary>
        /// Starts the first correction from a filed 944 return; Quarter is not read and stays 0,
        /// and preparer, IRS contact and PrintDateOnForms in the new company info keep their
        /// defaults.
        /// </summary>
        public static IRS944X CreateNewBasedOn(IRS944 original)
        {
            var created = new IRS944X();
            created.AmendedDocumentId = original.Id;
            created.Year = original.Year;
            // Maps EIN to Ein and CompanyName to Name, and takes Id from the return's CompanyId
            // instead of from its company record.
            created.CompanyInformation = new IRS944XCompanyInfo
            {
                Id = original.CompanyId,
                Ein = original.CompanyInformation.EIN,
                Name = original.CompanyInformation.CompanyName,
                PostalAddress = original.CompanyInformation.PostalAddress
            };

            // Only strictly positive amounts from the original start a corrected line, except the
            // adjustment below; zero and negative values leave the field null.
            if (original.Part1.WagesTipsAndOtherCompensation > 0)
            {
                // A return with wages of 15000 yields Original 15000 and Corrected 0; wages of 0
                // leave WagesTipsAndOtherComp null.
                created.WagesTipsAndOtherComp = new IRS944XCorrectedField<decimal>
                {
                    OriginalAmount = original.Part1.WagesTipsAndOtherCompensation
                };
            }
            if (original.Part1.FederalIncomeTaxWithheldWagesTipsAndOtherCompensation > 0)
            {
                created.FederalIncomeTaxWithheld = new IRS944XCorrectedField<decimal>
                {
                    OriginalAmount = original.Part1.FederalIncomeTaxWithheldWagesTipsAndOtherCompensation
                };
            }
            if (original.Part1.TaxableSocialSecurityWages > 0)
            {
                created.TaxableSSWages = new IRS944XCorrectedField<decimal>
                {
                    OriginalAmount = original.Part1.TaxableSocialSecurityWages
                };
            }
            if (original.Part1.TaxableSocialSecurityTips > 0)
            {
                created.TaxableSSTips = new IRS944XCorrectedField<decimal>
                {
                    OriginalAmount = original.Part1.TaxableSocialSecurityTips
                };
            }
            if (original.Part1.TaxableMedicareWagesTips > 0)
            {
                created.TaxableMCWages = new IRS944XCorrectedField<decimal>
                {
                    OriginalAmount = original.Part1.TaxableMedicareWagesTips
                };
            }
            // Fills TaxableWagesTipsSubjectToAdditionalMC, whose name differs from the source
            // property TaxableAdditionalMedicareWagesTips.
            if (original.Part1.TaxableAdditionalMedicareWagesTips > 0)
            {
                created.TaxableWagesTipsSubjectToAdditionalMC = new IRS944XCorrectedField<decimal>
                {
                    OriginalAmount = original.Part1.TaxableAdditionalMedicareWagesTips
                };
            }
            // Because of the nonzero test, a negative adjustment on the original is also
            // carried over.
            if (original.Part1.CurrentYearsAdjustments != 0)
            {
                // An adjustment of -25 gives OriginalAmount -25; only an exact 0 leaves
                // TaxAdjustments null.
                created.TaxAdjustments = new IRS944XCorrectedField<decimal>
                {
                    OriginalAmount = original.Part1.CurrentYearsAdjustments
                };
            }

            // Credit, special addition and COBRA lines are never seeded from the return and stay
            // null.
            return created;
        }
    }

    /// <summary>
    /// Same fields as IRS943XCompanyInfo but a separate type, so values cannot be assigned between
    /// the two without mapping.
    /// </summary>
    public class IRS944XCompanyInfo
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
    /// Generic correction line; T must be a value type, and no member here derives Difference or
    /// TaxCorrection, so whoever edits CorrectedAmount has to update them.
    /// </summary>
    public class IRS944XCorrectedField<T> where T : struct
    {
        public T CorrectedAmount { get; set; }

        public T OriginalAmount { get; set; }

        public T Difference { get; set; }

        /// <summary>
        /// Decimal for every T, so an int line still carries a decimal percentage.
        /// </summary>
        public decimal SelectedPercentage { get; set; }

        public T TaxCorrection { get; set; }
    }
}
