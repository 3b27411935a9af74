/*
 * Holds an amended quarterly return as a stored entity and builds new amendments from earlier
 * filings. Most line items are IRS941XCorrectedField<decimal> values that pair an original and a
 * corrected amount; each stays null until something creates it. Two static CreateNewBasedOn
 * overloads seed a new document. One takes an IRS941 and uses its Part1 amounts as original
 * amounts. The other takes a prior IRS941X and carries its corrected amounts forward as the new
 * original amounts. Both link back through AmendedDocumentId and leave every corrected amount at
 * zero for the user to fill.
 */
using System;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay22.Data.Entities
{
    public class IRS941X : RavenEntity
    {
        public IRS941X()
        {
            // Uses the local clock's year; both CreateNewBasedOn overloads overwrite it with the
            // source's Year.
            Year = DateTime.Now.Year;
            // Created empty so company members can be set right away; every correction field
            // starts null.
            CompanyInformation = new IRS941XCompanyInfo();
        }

        //Internal
        /// <summary>
        /// Id of document of what this amaded from
        /// </summary>
        public string AmendedDocumentId { get; set; }

        public IRS941XCompanyInfo CompanyInformation { get; set; }
        /// <summary>
        /// Plain number with no range check; the IRS941 overload fills it with Convert.ToInt32 of
        /// the source quarter.
        /// </summary>
        public int Quarter { get; set; }
        public int Year { get; set; }
        /// <summary>
        /// Nullable and set by neither overload, so a new amendment starts without a discovery
        /// date.
        /// </summary>
        public DateTime? DateWhenErrorsDiscovered { get; set; }
        public bool Submitted { get; set; }
        /// <summary>
        /// Left at the enum's default by both overloads.
        /// </summary>
        public IRS941XProcessType Process { get; set; }

        /// <summary>
        /// Neither overload copies any of these flags, so each new amendment starts with all of
        /// them false.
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

        //Correct Amounts for Quarter
        public IRS941XCorrectedField<decimal> TaxableSSWages { get; set; }
        /// <summary>
        /// Line9, Line10, TaxCreditsResearchActivities and the three special-addition fields are
        /// carried only by the IRS941X overload; the IRS941 overload never sets them.
        /// </summary>
        public IRS941XCorrectedField<decimal> Line9 { get; set; }
        public IRS941XCorrectedField<decimal> Line10 { get; set; }
        public IRS941XCorrectedField<decimal> TaxableSSTips { get; set; }
        public IRS941XCorrectedField<decimal> TaxableMCWages { get; set; }
        public IRS941XCorrectedField<decimal> TaxableWagesTipsSubjectToAdditionalMC { get; set; }
        public IRS941XCorrectedField<decimal> TaxOnUnreportedTips { get; set; }
        public IRS941XCorrectedField<decimal> TaxAdjustments { get; set; }
        public IRS941XCorrectedField<decimal> TaxCreditsResearchActivities { get; set; }
        /// <summary>
        /// Line17 through Line18D, like Line24 onward, are set by neither overload and are null on
        /// every new amendment.
        /// </summary>
        public IRS941XCorrectedField<decimal> Line17 { get; set; }
        public IRS941XCorrectedField<decimal> Line18 { get; set; }
        public IRS941XCorrectedField<decimal> Line18B { get; set; }
        public IRS941XCorrectedField<decimal> Line18C { get; set; }
        public IRS941XCorrectedField<decimal> Line18D { get; set; }
        //Special Additions
        public IRS941XCorrectedField<decimal> SpecialAdditionWagesSSTax { get; set; }
        public IRS941XCorrectedField<decimal> SpecialAdditionWagesMCTax { get; set; }
        public IRS941XCorrectedField<decimal> SpecialAdditionWagesAdditionalMCTax { get; set; }
        /// <summary>
        /// Plain decimal, not a corrected field; nothing here sums the column into it, and new
        /// amendments start it at zero.
        /// </summary>
        public decimal Column4CombinedAmounts { get; set; }

        public IRS941XCorrectedField<decimal> Line24 { get; set; }
        public IRS941XCorrectedField<decimal> Line25 { get; set; }
        public IRS941XCorrectedField<decimal> Line26 { get; set; }
        public IRS941XCorrectedField<decimal> Line26B { get; set; }
        public IRS941XCorrectedField<decimal> Line26C { get; set; }
        /// <summary>
        /// Like Column4CombinedAmounts, a plain decimal that no member computes.
        /// </summary>
        public decimal Total { get; set; }
        public IRS941XCorrectedField<decimal> Line28 { get; set; }
        public IRS941XCorrectedField<decimal> Line29 { get; set; }
        public IRS941XCorrectedField<decimal> Line30 { get; set; }
        public IRS941XCorrectedField<decimal> Line31 { get; set; }
        /// <summary>
        /// Boolean beside the corrected Line31; neither overload sets it.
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
        /// These two answers start false on each new amendment because neither overload copies
        /// them.
        /// </summary>
        public bool DoAnyCorrectionsIncludeBothUnderAndOverAmounts { get; set; }
        public bool DoAnyCorrectionsInvolveReclassifiedWorkers { get; set; }

        //Explanation
        public string ExplanationForCorrections { get; set; }

        /// <summary>
        /// Chains an amendment onto a previous amendment. The previous document's Id becomes
        /// AmendedDocumentId, Quarter and Year are copied, and CompanyInformation is duplicated
        /// with Copy. The twelve corrected fields below are recreated only when non-null on the
        /// source, with OriginalAmount set to the source's CorrectedAmount. Example: a source
        /// TaxableSSWages with original 1000 and corrected 1200 yields a new field with original
        /// 1200 and corrected, difference and tax correction at 0. Other lines, flags, totals and
        /// the explanation are not carried.
        /// </summary>
        public static IRS941X CreateNewBasedOn(IRS941X original)
        {
            var newIRS941X = new IRS941X
            {
                AmendedDocumentId = original.Id,
                Quarter = original.Quarter,
                Year = original.Year,
                CompanyInformation = original.CompanyInformation.Copy()
            };
            // Cleared on the new document's company info, so the new amendment starts with no
            // preparer chosen.
            newIRS941X.CompanyInformation.PreparerId = null;

            // A null source field means the line was never filled; the new field then stays null
            // rather than becoming a zeroed one.
            if (original.TaxableSSWages != null)
            {
                newIRS941X.TaxableSSWages = new IRS941XCorrectedField<decimal>
                {
                    OriginalAmount = original.TaxableSSWages.CorrectedAmount
                };
            }
            if (original.Line9 != null)
            {
                newIRS941X.Line9 = new IRS941XCorrectedField<decimal>
                {
                    OriginalAmount = original.Line9.CorrectedAmount
                };
            }
            if (original.Line10 != null)
            {
                newIRS941X.Line10 = new IRS941XCorrectedField<decimal>
                {
                    OriginalAmount = original.Line10.CorrectedAmount
                };
            }

            if (original.TaxableSSTips != null)
            {
                newIRS941X.TaxableSSTips = new IRS941XCorrectedField<decimal>
                {
                    OriginalAmount = original.TaxableSSTips.CorrectedAmount
                };
            }

            if (original.TaxableMCWages != null)
            {
                newIRS941X.TaxableMCWages = new IRS941XCorrectedField<decimal>
                {
                    OriginalAmount = original.TaxableMCWages.CorrectedAmount
                };
            }

            if (original.TaxableWagesTipsSubjectToAdditionalMC != null)
            {
                newIRS941X.TaxableWagesTipsSubjectToAdditionalMC = new IRS941XCorrectedField<decimal>
                {
                    OriginalAmount = original.TaxableWagesTipsSubjectToAdditionalMC.CorrectedAmount
                };
            }

            if (original.TaxOnUnreportedTips != null)
            {
                newIRS941X.TaxOnUnreportedTips = new IRS941XCorrectedField<decimal>
                {
                    OriginalAmount = original.TaxOnUnreportedTips.CorrectedAmount
                };
            }

            // The source already holds one combined adjustment field, so it is carried as is,
            // unlike the IRS941 overload, which sums three amounts.
            if (original.TaxAdjustments != null)
            {
                newIRS941X.TaxAdjustments = new IRS941XCorrectedField<decimal>
                {
                    OriginalAmount = original.TaxAdjustments.CorrectedAmount
                };
            }

            if (original.TaxCreditsResearchActivities != null)
            {
                newIRS941X.TaxCreditsResearchActivities = new IRS941XCorrectedField<decimal>
                {
                    OriginalAmount = original.TaxCreditsResearchActivities.CorrectedAmount
                };
            }

            // The three special-addition fields follow the same rule: the corrected amount becomes
            // the new original.
            if (original.SpecialAdditionWagesSSTax != null)
            {
                newIRS941X.SpecialAdditionWagesSSTax = new IRS941XCorrectedField<decimal>
                {
                    OriginalAmount = original.SpecialAdditionWagesSSTax.CorrectedAmount
                };
            }

            if (original.SpecialAdditionWagesMCTax != null)
            {
                newIRS941X.SpecialAdditionWagesMCTax = new IRS941XCorrectedField<decimal>
                {
                    OriginalAmount = original.SpecialAdditionWagesMCTax.CorrectedAmount
                };
            }

            if (original.SpecialAdditionWagesAdditionalMCTax != null)
            {
                newIRS941X.SpecialAdditionWagesAdditionalMCTax = new IRS941XCorrectedField<decimal>
                {
                    OriginalAmount = original.SpecialAdditionWagesAdditionalMCTax.CorrectedAmount
                };
            }
            // Every field not handled above keeps the constructor's defaults.
            return newIRS941X;
        }

        /// <summary>
        /// Builds the first amendment from the original quarterly return. Only lines with a
        /// positive amount get a field, except the adjustments, which need a nonzero total.
        /// </summary>
        public static IRS941X CreateNewBasedOn(IRS941 original)
        {
            // Starts from the constructor's defaults; Year and Quarter below replace the
            // current-year default.
            var newIRS941X = new IRS941X();
            //Internal
            newIRS941X.AmendedDocumentId = original.Id;
            newIRS941X.Year = original.Year;
            // Convert.ToInt32 turns the source's quarter into this int field.
            newIRS941X.Quarter = Convert.ToInt32(original.Quarter);
            // Only Id, Ein, Name and PostalAddress are filled; PreparerId, IrsAuthorizedContactId
            // and PrintDateOnForms stay unset. PostalAddress is assigned by reference, so the
            // amendment and the source return share one Address object in memory.
            newIRS941X.CompanyInformation = new IRS941XCompanyInfo
             {
                Id = original.CompanyId,
                Ein = original.CompanyInformation.EIN,
                Name = original.CompanyInformation.CompanyName,
                PostalAddress = original.CompanyInformation.PostalAddress
            };

            // The check is strictly greater than zero, so a zero or negative amount leaves the
            // field null. Example: wages of 0 give null, while 2500 give OriginalAmount 2500 with
            // CorrectedAmount 0. The four lines below use the same test.
            if (original.Part1.TaxableSocialSecurityWages > 0)
            {
                newIRS941X.TaxableSSWages = new IRS941XCorrectedField<decimal>
                {
                    OriginalAmount = original.Part1.TaxableSocialSecurityWages
                };
            }

            if (original.Part1.TaxableSocialSecurityTips > 0)
            {
                newIRS941X.TaxableSSTips = new IRS941XCorrectedField<decimal>
                {
                    OriginalAmount = original.Part1.TaxableSocialSecurityTips
                };
            }

            if (original.Part1.TaxableMedicareWagesTips > 0)
            {
                newIRS941X.TaxableMCWages = new IRS941XCorrectedField<decimal>
                {
                    OriginalAmount = original.Part1.TaxableMedicareWagesTips
                };
            }

            if (original.Part1.TaxableAdditionalMedicareWagesTips > 0)
            {
                newIRS941X.TaxableWagesTipsSubjectToAdditionalMC = new IRS941XCorrectedField<decimal>
                {
                    OriginalAmount = original.Part1.TaxableAdditionalMedicareWagesTips
                };
            }

            if (original.Part1.TaxDueOnUnreportedTips > 0)
            {
                newIRS941X.TaxOnUnreportedTips = new IRS941XCorrectedField<decimal>
                {
                    OriginalAmount = original.Part1.TaxDueOnUnreportedTips
                };
            }

            // The three adjustments are summed into one field; it is created only if their total
            // is nonzero, so a zero net leaves it null. Example: 0.03 + 10 + 0 gives 10.03.
            if ((original.Part1.AdjusmentForFractionsOfCents + original.Part1.AdjusmentForSickPay +
                 original.Part1.AdjusmentForTipsAndGroupTermLifeInsurance) != 0)
            {
                newIRS941X.TaxAdjustments = new IRS941XCorrectedField<decimal>
                {
                    OriginalAmount = original.Part1.AdjusmentForFractionsOfCents + original.Part1.AdjusmentForSickPay +
                    original.Part1.AdjusmentForTipsAndGroupTermLifeInsurance
                };
            }
            // Lines with no source amount, and every line this overload does not handle, remain
            // null.
            return newIRS941X;
        }

    }
}
