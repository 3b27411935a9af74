/*
 * Holds an amended quarterly federal return in which each corrected line pairs an original amount
 * with a corrected one. There are two ways to start a new amendment. One copies an earlier
 * amendment, carrying each line's corrected amount forward as the new original and clearing the
 * preparer. The other seeds the lines from an IRS941 record's Part1 figures, creating a line only
 * when the source value qualifies. Differences, tax corrections and totals are plain stored values
 * that nothing in this file computes.
 */
using System;
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay17.Data.Entities
{
    public class IRS941X : RavenEntity
    {
        /// <summary>
        /// Year defaults to the current local calendar year and company information starts empty.
        /// Every corrected-line field stays null until set.
        /// </summary>
        public IRS941X()
        {
            Year = DateTime.Now.Year;
            CompanyInformation = new IRS941XCompanyInfo();
        }

        /// <summary>
        /// Id of the document this amendment starts from. Both factory methods set it from their
        /// source's Id, so repeated amendments form a chain back to the first one.
        /// </summary>
        public string AmendedDocumentId { get; set; }
        public IRS941XCompanyInfo CompanyInformation { get; set; }
        public int Quarter { get; set; }

        public int Year { get; set; }

        public DateTime? DateWhenErrorsDiscovered { get; set; }

        public bool Submitted { get; set; }

        public IRS941XProcessType Process { get; set; }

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
        /// Plain stored value, like Total below; neither is summed from the corrected lines in this
        /// class.
        /// </summary>
        public decimal Column4CombinedAmounts { get; set; }

        public IRS941XCorrectedField<decimal> CobraPremiumAssistancePayments { get; set; }

        public IRS941XCorrectedField<int> NumberOfIndividualsProvidedCobraAssistance { get; set; }

        public decimal Total { get; set; }

        public bool DoAnyCorrectionsIncludeBothUnderAndOverAmounts { get; set; }

        public bool DoAnyCorrectionsInvolveReclassifiedWorkers { get; set; }

        public string ExplanationForCorrections { get; set; }

        /// <summary>
        /// Starts a further amendment from an earlier one. Only the identity fields, company
        /// information and corrected lines carry over. Flags, dates, explanation, process,
        /// Column4CombinedAmounts, Total and Submitted take their defaults, and Year comes from the
        /// source rather than the clock.
        /// </summary>
        public static IRS941X CreateNewBasedOn(IRS941X original)
        {
            // Each corrected line is rebuilt rather than reused, with the source's CorrectedAmount
            // becoming the new OriginalAmount. A TaxableSSWages line corrected to 1200 starts
            // again with OriginalAmount 1200 and every other value zero. Lines that are null in
            // the source stay null.
            var result = new IRS941X
            {
                AmendedDocumentId = original.Id,
                Quarter = original.Quarter,
                Year = original.Year,
                CompanyInformation = original.CompanyInformation.Copy(),
                TaxableSSWages = original.TaxableSSWages == null
                    ? null
                    : new IRS941XCorrectedField<decimal>
                    {
                        OriginalAmount = original.TaxableSSWages.CorrectedAmount
                    },
                TaxableSSTips = original.TaxableSSTips == null ? null : new IRS941XCorrectedField<decimal>
                {
                    OriginalAmount = original.TaxableSSTips.CorrectedAmount
                },
                TaxableMCWages = original.TaxableMCWages == null ? null : new IRS941XCorrectedField<decimal>
                {
                    OriginalAmount = original.TaxableMCWages.CorrectedAmount
                },
                TaxableWagesTipsSubjectToAdditionalMC = original.TaxableWagesTipsSubjectToAdditionalMC == null
                    ? null
                    : new IRS941XCorrectedField<decimal>
                {
                    OriginalAmount = original.TaxableWagesTipsSubjectToAdditionalMC.CorrectedAmount
                },
                TaxOnUnreportedTips = original.TaxOnUnreportedTips == null
                    ? null
                    : new IRS941XCorrectedField<decimal>
                {
                    OriginalAmount = original.TaxOnUnreportedTips.CorrectedAmount
                },
                TaxAdjustments = original.TaxAdjustments == null
                    ? null
                    : new IRS941XCorrectedField<decimal>
                {
                    OriginalAmount = original.TaxAdjustments.CorrectedAmount
                },
                TaxCreditsResearchActivities = original.TaxCreditsResearchActivities == null
                    ? null
                    : new IRS941XCorrectedField<decimal>
                {
                    OriginalAmount = original.TaxCreditsResearchActivities.CorrectedAmount
                },
                SpecialAdditionWagesSSTax = original.SpecialAdditionWagesSSTax == null
                    ? null
                    : new IRS941XCorrectedField<decimal>
                {
                    OriginalAmount = original.SpecialAdditionWagesSSTax.CorrectedAmount
                },
                SpecialAdditionWagesMCTax = original.SpecialAdditionWagesMCTax == null
                    ? null
                    : new IRS941XCorrectedField<decimal>
                {
                    OriginalAmount = original.SpecialAdditionWagesMCTax.CorrectedAmount
                },
                SpecialAdditionWagesAdditionalMCTax = original.SpecialAdditionWagesAdditionalMCTax == null
                    ? null
                    : new IRS941XCorrectedField<decimal>
                {
                    OriginalAmount = original.SpecialAdditionWagesAdditionalMCTax.CorrectedAmount
                },
                CobraPremiumAssistancePayments = original.CobraPremiumAssistancePayments == null
                    ? null
                    : new IRS941XCorrectedField<decimal>
                {
                    OriginalAmount = original.CobraPremiumAssistancePayments.CorrectedAmount
                },
                NumberOfIndividualsProvidedCobraAssistance = original.NumberOfIndividualsProvidedCobraAssistance == null
                    ? null
                    : new IRS941XCorrectedField<int>
                {
                    OriginalAmount = original.NumberOfIndividualsProvidedCobraAssistance.CorrectedAmount
                }
            };
            // Runs after the object initializer, so it acts on the result's company information,
            // and the new amendment starts with no preparer selected.
            result.CompanyInformation.PreparerId = null;
            return result;
        }

        /// <summary>
        /// Starts an amendment from an IRS941 record, using its Part1 figures as the original
        /// amounts. The company block takes only id, EIN, name and postal address. The Address
        /// instance is assigned by reference, so it is shared with the source and edits through one
        /// are seen by the other. The research credit, special addition wage and COBRA lines are
        /// left null.
        /// </summary>
        public static IRS941X CreateNewBasedOn(IRS941 original)
        {
            // Convert.ToInt32 turns the source's Quarter into the int stored here. Part1 lines are
            // created only for strictly positive amounts, so zero or negative values leave them
            // null. TaxAdjustments instead sums three adjustments and keeps any nonzero sum: -0.02
            // + 0 + 5.00 yields OriginalAmount 4.98, while 0.03 - 0.03 + 0 yields null.
            return new IRS941X
            {
                AmendedDocumentId = original.Id,
                Year = original.Year,
                Quarter = Convert.ToInt32((original.Quarter)),
                CompanyInformation = new IRS941XCompanyInfo
                {
                    Id = original.CompanyId,
                    Ein = original.CompanyInformation.EIN,
                    Name = original.CompanyInformation.CompanyName,
                    PostalAddress = original.CompanyInformation.PostalAddress
                },
                TaxableSSWages = original.Part1.TaxableSocialSecurityWages > 0 ? new IRS941XCorrectedField<decimal>
                {
                    OriginalAmount = original.Part1.TaxableSocialSecurityWages
                } : null,
                TaxableSSTips = original.Part1.TaxableSocialSecurityTips > 0
                    ? new IRS941XCorrectedField<decimal>
                {
                    OriginalAmount = original.Part1.TaxableSocialSecurityTips
                }
                    : null,
                TaxableMCWages = original.Part1.TaxableMedicareWagesTips > 0 ? new IRS941XCorrectedField<decimal>
                {
                    OriginalAmount = original.Part1.TaxableMedicareWagesTips
                } : null,
                TaxableWagesTipsSubjectToAdditionalMC = original.Part1.TaxableAdditionalMedicareWagesTips > 0
                    ? new IRS941XCorrectedField<decimal>
                {
                    OriginalAmount = original.Part1.TaxableAdditionalMedicareWagesTips
                }
                    : null,
                TaxOnUnreportedTips = original.Part1.TaxDueOnUnreportedTips > 0 ? new IRS941XCorrectedField<decimal>
                {
                    OriginalAmount = original.Part1.TaxDueOnUnreportedTips
                }
                    : null,
                TaxAdjustments = (original.Part1.AdjusmentForFractionsOfCents + original.Part1.AdjusmentForSickPay + original.Part1.AdjusmentForTipsAndGroupTermLifeInsurance) != 0 ? new IRS941XCorrectedField<decimal>
                {
                    OriginalAmount = original.Part1.AdjusmentForFractionsOfCents + original.Part1.AdjusmentForSickPay + original.Part1.AdjusmentForTipsAndGroupTermLifeInsurance
                }
                    : null
            };
        }
    }

    /// <summary>
    /// Company details held inside the amendment. PreparerId is cleared when one amendment is built
    /// from another.
    /// </summary>
    public class IRS941XCompanyInfo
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
    /// One corrected line. The struct constraint allows value types such as decimal for amounts and
    /// int for head counts, while SelectedPercentage is decimal whatever T is. The class only
    /// stores these values and computes neither Difference nor TaxCorrection.
    /// </summary>
    public class IRS941XCorrectedField<T> where T : struct
    {
        public T CorrectedAmount { get; set; }
        public T OriginalAmount { get; set; }
        public T Difference { get; set; }
        //The percentage that one need to pay in taxes.
        public decimal SelectedPercentage { get; set; }
        public T TaxCorrection { get; set; }
    }
}
