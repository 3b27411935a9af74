/*
 * Holds an amended return record whose correction lines each pair an original amount with a
 * corrected one, and builds a fresh record from either an earlier record of the same type or an
 * IRS944 return. Both CreateNewBasedOn overloads point AmendedDocumentId at the source's Id and
 * fill only OriginalAmount on each line they create. They leave corrected amounts, flags, totals
 * and the explanation at their defaults for the user to complete. From an earlier amended record,
 * each line's prior CorrectedAmount becomes the new OriginalAmount, so records can be chained;
 * from an IRS944, seven Part1 values seed the lines. Lines the source lacks stay null.
 */
using System;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay22.Data.Entities
{
    /// <summary>
    /// The inherited Id of this type is what a later record stores in AmendedDocumentId when it is
    /// built from this one. Every IRS944XCorrectedField property may be null, and null means the
    /// line was not carried into this record.
    /// </summary>
    public class IRS944X : RavenEntity
    {
        /// <summary>
        /// Year starts as the year of the local clock and CompanyInformation as an empty object, so
        /// callers can set company fields without a null check. Quarter stays 0 and every
        /// correction line stays null. Both factories overwrite Year and CompanyInformation right
        /// after construction.
        /// </summary>
        public IRS944X()
        {
            Year = DateTime.Now.Year;
            CompanyInformation = new IRS944XCompanyInfo();
        }

        /// <summary>
        /// Id of the record this one amends. Either CreateNewBasedOn overload sets it to
        /// original.Id, so it can name an IRS944X or an IRS944 depending on which overload built
        /// the record.
        /// </summary>
        public string AmendedDocumentId { get; set; }

        public IRS944XCompanyInfo CompanyInformation { get; set; }

        /// <summary>
        /// Only the IRS944X overload copies this from the source; a record built from an IRS944
        /// keeps the default 0.
        /// </summary>
        public int Quarter { get; set; }

        public int Year { get; set; }

        /// <summary>
        /// Null until set; neither factory fills it.
        /// </summary>
        public DateTime? DateWhenErrorsDiscovered { get; set; }

        public bool Submitted { get; set; }

        /// <summary>
        /// Left at its enum default by both factories.
        /// </summary>
        public IRS944XProcessType Process { get; set; }
        /// <summary>
        /// CreateNewBasedOn carries over none of these flags, so each new amended record starts
        /// with all of them false.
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

        /// <summary>
        /// Both factories carry this line. From an IRS944X the prior CorrectedAmount becomes
        /// OriginalAmount; from an IRS944 the line is created only when
        /// Part1.WagesTipsAndOtherCompensation is above zero.
        /// </summary>
        public IRS944XCorrectedField<decimal> WagesTipsAndOtherComp { get; set; }

        public IRS944XCorrectedField<decimal> FederalIncomeTaxWithheld { get; set; }

        public IRS944XCorrectedField<decimal> TaxableSSWages { get; set; }

        /// <summary>
        /// Seeded only from an earlier IRS944X; the IRS944 overload never creates Line9 or Line10.
        /// </summary>
        public IRS944XCorrectedField<decimal> Line9 { get; set; }

        public IRS944XCorrectedField<decimal> Line10 { get; set; }

        public IRS944XCorrectedField<decimal> TaxableSSTips { get; set; }

        public IRS944XCorrectedField<decimal> TaxableMCWages { get; set; }

        public IRS944XCorrectedField<decimal> TaxableWagesTipsSubjectToAdditionalMC { get; set; }

        /// <summary>
        /// A record built from an IRS944 can hold a negative OriginalAmount on this line, while
        /// every other line that overload creates starts above zero.
        /// </summary>
        public IRS944XCorrectedField<decimal> TaxAdjustments { get; set; }

        /// <summary>
        /// Like Line16 through the special-addition lines, this line is carried only from an
        /// earlier IRS944X.
        /// </summary>
        public IRS944XCorrectedField<decimal> QualifiedSmallBusinessTaxCredit { get; set; }

        public IRS944XCorrectedField<decimal> Line16 { get; set; }

        public IRS944XCorrectedField<decimal> Line17 { get; set; }

        public IRS944XCorrectedField<decimal> Line17b { get; set; }

        public IRS944XCorrectedField<decimal> Line17c { get; set; }

        /// <summary>
        /// Uses int instead of decimal, so its copy in CreateNewBasedOn builds an
        /// IRS944XCorrectedField&lt;int&gt;. Changing the type in one place requires changing it in
        /// the other.
        /// </summary>
        public IRS944XCorrectedField<int> Line17d { get; set; }

        public IRS944XCorrectedField<decimal> SpecialAdditionWagesFederalIncomeTax { get; set; }

        public IRS944XCorrectedField<decimal> SpecialAdditionWagesSSTax { get; set; }

        public IRS944XCorrectedField<decimal> SpecialAdditionWagesMCTax { get; set; }

        public IRS944XCorrectedField<decimal> SpecialAdditionWagesAdditionalMCTax { get; set; }

        /// <summary>
        /// A plain decimal rather than a correction line. Neither factory copies it, so a new
        /// record starts at 0.
        /// </summary>
        public decimal Column4CombinedAmounts { get; set; }

        /// <summary>
        /// Line23 through Line26c are seeded only from an earlier IRS944X and stay null on a record
        /// built from an IRS944.
        /// </summary>
        public IRS944XCorrectedField<decimal> Line23 { get; set; }

        public IRS944XCorrectedField<decimal> Line24 { get; set; }

        public IRS944XCorrectedField<decimal> Line25 { get; set; }

        public IRS944XCorrectedField<decimal> Line26 { get; set; }

        public IRS944XCorrectedField<decimal> Line26b { get; set; }

        public IRS944XCorrectedField<decimal> Line26c { get; set; }

        public IRS944XCorrectedField<decimal> CobraPremiumAssistancePayments { get; set; }

        /// <summary>
        /// A count line, typed int like Line17d, and copied the same way.
        /// </summary>
        public IRS944XCorrectedField<int> NumberOfIndividualsProvidedCobraAssistance { get; set; }

        /// <summary>
        /// Not carried over, so it starts at 0 in every new record.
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
        /// Neither these answers nor ExplanationForCorrections carry over to a record built by
        /// CreateNewBasedOn.
        /// </summary>
        public bool DoAnyCorrectionsIncludeBothUnderAndOverAmounts { get; set; }

        public bool DoAnyCorrectionsInvolveReclassifiedWorkers { get; set; }

        public string ExplanationForCorrections { get; set; }

        /// <summary>
        /// Builds the next amendment in a chain. The new record links to original.Id, keeps its
        /// Quarter and Year, and takes company data from original.CompanyInformation.Copy() with
        /// the preparer cleared. For each non-null correction line it creates a new line whose
        /// OriginalAmount is the source's CorrectedAmount. For example, a source Line9 with
        /// OriginalAmount 1000 and CorrectedAmount 1200 yields a new Line9 with OriginalAmount 1200
        /// and with CorrectedAmount, Difference and TaxCorrection at 0. A null original throws when
        /// its Id is read.
        /// </summary>
        public static IRS944X CreateNewBasedOn(IRS944X original)
        {
            var current = new IRS944X
            {
                AmendedDocumentId = original.Id,
                Quarter = original.Quarter,
                Year = original.Year,
                CompanyInformation = original.CompanyInformation.Copy()
            };
            // The amended record starts without a preparer even when the source had one. Only
            // PreparerId is cleared; the other company fields are left as Copy produced them.
            current.CompanyInformation.PreparerId = null;

            // A null source line stays null in the new record, so a line absent from one amendment
            // is absent from the next. The same pattern repeats for every correction line below.
            if (original.WagesTipsAndOtherComp != null)
            {
                // Only OriginalAmount is set. The new correction goes into CorrectedAmount later,
                // and Difference and TaxCorrection are not computed here.
                current.WagesTipsAndOtherComp = new IRS944XCorrectedField<decimal>
                {
                    OriginalAmount = original.WagesTipsAndOtherComp.CorrectedAmount
                };
            }

            if (original.FederalIncomeTaxWithheld != null)
            {
                current.FederalIncomeTaxWithheld = new IRS944XCorrectedField<decimal>
                {
                    OriginalAmount = original.FederalIncomeTaxWithheld.CorrectedAmount
                };
            }

            if (original.TaxableSSWages != null)
            {
                current.TaxableSSWages = new IRS944XCorrectedField<decimal>
                {
                    OriginalAmount = original.TaxableSSWages.CorrectedAmount
                };
            }

            if (original.TaxableSSTips != null)
            {
                current.TaxableSSTips = new IRS944XCorrectedField<decimal>
                {
                    OriginalAmount = original.TaxableSSTips.CorrectedAmount
                };
            }

            if (original.Line9 != null)
            {
                current.Line9 = new IRS944XCorrectedField<decimal>
                {
                    OriginalAmount = original.Line9.CorrectedAmount
                };
            }

            if (original.Line10 != null)
            {
                current.Line10 = new IRS944XCorrectedField<decimal>
                {
                    OriginalAmount = original.Line10.CorrectedAmount
                };
            }

            if (original.TaxableMCWages != null)
            {
                current.TaxableMCWages = new IRS944XCorrectedField<decimal>
                {
                    OriginalAmount = original.TaxableMCWages.CorrectedAmount
                };
            }

            if (original.TaxableWagesTipsSubjectToAdditionalMC != null)
            {
                current.TaxableWagesTipsSubjectToAdditionalMC = new IRS944XCorrectedField<decimal>
                {
                    OriginalAmount = original.TaxableWagesTipsSubjectToAdditionalMC.CorrectedAmount
                };
            }

            if (original.TaxAdjustments != null)
            {
                current.TaxAdjustments = new IRS944XCorrectedField<decimal>
                {
                    OriginalAmount = original.TaxAdjustments.CorrectedAmount
                };
            }

            if (original.QualifiedSmallBusinessTaxCredit != null)
            {
                current.QualifiedSmallBusinessTaxCredit = new IRS944XCorrectedField<decimal>
                {
                    OriginalAmount = original.QualifiedSmallBusinessTaxCredit.CorrectedAmount
                };
            }

            if (original.Line16 != null)
            {
                current.Line16 = new IRS944XCorrectedField<decimal>
                {
                    OriginalAmount = original.Line16.CorrectedAmount
                };
            }

            if (original.Line17 != null)
            {
                current.Line17 = new IRS944XCorrectedField<decimal>
                {
                    OriginalAmount = original.Line17.CorrectedAmount
                };
            }

            if (original.Line17b != null)
            {
                current.Line17b = new IRS944XCorrectedField<decimal>
                {
                    OriginalAmount = original.Line17b.CorrectedAmount
                };
            }

            if (original.Line17c != null)
            {
                current.Line17c = new IRS944XCorrectedField<decimal>
                {
                    OriginalAmount = original.Line17c.CorrectedAmount
                };
            }

            if (original.Line17d != null)
            {
                // The int variant carries its prior CorrectedAmount as an int, so no rounding
                // happens on this line.
                current.Line17d = new IRS944XCorrectedField<int>()
                {
                    OriginalAmount = original.Line17d.CorrectedAmount
                };
            }

            if (original.SpecialAdditionWagesFederalIncomeTax != null)
            {
                current.SpecialAdditionWagesFederalIncomeTax = new IRS944XCorrectedField<decimal>
                {
                    OriginalAmount = original.SpecialAdditionWagesFederalIncomeTax.CorrectedAmount
                };
            }

            if (original.SpecialAdditionWagesSSTax != null)
            {
                current.SpecialAdditionWagesSSTax = new IRS944XCorrectedField<decimal>
                {
                    OriginalAmount = original.SpecialAdditionWagesSSTax.CorrectedAmount
                };
            }

            if (original.SpecialAdditionWagesMCTax != null)
            {
                current.SpecialAdditionWagesMCTax = new IRS944XCorrectedField<decimal>
                {
                    OriginalAmount = original.SpecialAdditionWagesMCTax.CorrectedAmount
                };
            }

            if (original.SpecialAdditionWagesAdditionalMCTax != null)
            {
                current.SpecialAdditionWagesAdditionalMCTax = new IRS944XCorrectedField<decimal>
                {
                    OriginalAmount = original.SpecialAdditionWagesAdditionalMCTax.CorrectedAmount
                };
            }

            if (original.Line23 != null)
            {
                current.Line23 = new IRS944XCorrectedField<decimal>
                {
                    OriginalAmount = original.Line23.CorrectedAmount
                };
            }

            if (original.Line24 != null)
            {
                current.Line24 = new IRS944XCorrectedField<decimal>
                {
                    OriginalAmount = original.Line24.CorrectedAmount
                };
            }

            if (original.Line25 != null)
            {
                current.Line25 = new IRS944XCorrectedField<decimal>
                {
                    OriginalAmount = original.Line25.CorrectedAmount
                };
            }

            if (original.Line26 != null)
            {
                current.Line26 = new IRS944XCorrectedField<decimal>
                {
                    OriginalAmount = original.Line26.CorrectedAmount
                };
            }

            if (original.Line26b != null)
            {
                current.Line26b = new IRS944XCorrectedField<decimal>
                {
                    OriginalAmount = original.Line26b.CorrectedAmount
                };
            }

            if (original.Line26c != null)
            {
                current.Line26c = new IRS944XCorrectedField<decimal>
                {
                    OriginalAmount = original.Line26c.CorrectedAmount
                };
            }

            // Line28 through Line40 are carried the same way. Column4CombinedAmounts and Total,
            // which are plain decimals, are not carried.
            if (original.Line28 != null)
            {
                current.Line28 = new IRS944XCorrectedField<decimal>
                {
                    OriginalAmount = original.Line28.CorrectedAmount
                };
            }

            if (original.Line29 != null)
            {
                current.Line29 = new IRS944XCorrectedField<decimal>
                {
                    OriginalAmount = original.Line29.CorrectedAmount
                };
            }

            if (original.Line30 != null)
            {
                current.Line30 = new IRS944XCorrectedField<decimal>
                {
                    OriginalAmount = original.Line30.CorrectedAmount
                };
            }

            if (original.Line31 != null)
            {
                current.Line31 = new IRS944XCorrectedField<decimal>
                {
                    OriginalAmount = original.Line31.CorrectedAmount
                };
            }

            if (original.Line32 != null)
            {
                current.Line32 = new IRS944XCorrectedField<decimal>
                {
                    OriginalAmount = original.Line32.CorrectedAmount
                };
            }

            if (original.Line33 != null)
            {
                current.Line33 = new IRS944XCorrectedField<decimal>
                {
                    OriginalAmount = original.Line33.CorrectedAmount
                };
            }

            if (original.Line34 != null)
            {
                current.Line34 = new IRS944XCorrectedField<decimal>
                {
                    OriginalAmount = original.Line34.CorrectedAmount
                };
            }

            if (original.Line35 != null)
            {
                current.Line35 = new IRS944XCorrectedField<decimal>
                {
                    OriginalAmount = original.Line35.CorrectedAmount
                };
            }

            if (original.Line36 != null)
            {
                current.Line36 = new IRS944XCorrectedField<decimal>
                {
                    OriginalAmount = original.Line36.CorrectedAmount
                };
            }

            if (original.Line37 != null)
            {
                current.Line37 = new IRS944XCorrectedField<decimal>
                {
                    OriginalAmount = original.Line37.CorrectedAmount
                };
            }

            if (original.Line38 != null)
            {
                current.Line38 = new IRS944XCorrectedField<decimal>
                {
                    OriginalAmount = original.Line38.CorrectedAmount
                };
            }

            if (original.Line39 != null)
            {
                current.Line39 = new IRS944XCorrectedField<decimal>
                {
                    OriginalAmount = original.Line39.CorrectedAmount
                };
            }

            if (original.Line40 != null)
            {
                current.Line40 = new IRS944XCorrectedField<decimal>
                {
                    OriginalAmount = original.Line40.CorrectedAmount
                };
            }

            // The COBRA lines are copied last although they sit before Line28 on the class. The
            // order has no effect, since each block writes a different property.
            if (original.CobraPremiumAssistancePayments != null)
            {
                current.CobraPremiumAssistancePayments = new IRS944XCorrectedField<decimal>
                {
                    OriginalAmount = original.CobraPremiumAssistancePayments.CorrectedAmount
                };
            }

            if (original.NumberOfIndividualsProvidedCobraAssistance != null)
            {
                current.NumberOfIndividualsProvidedCobraAssistance = new IRS944XCorrectedField<int>
                {
                    OriginalAmount = original.NumberOfIndividualsProvidedCobraAssistance.CorrectedAmount
                };
            }

            // The returned record has Submitted false, every yes/no answer false and
            // DateWhenErrorsDiscovered null.
            return current;
        }

        /// <summary>
        /// Starts the first amendment of an IRS944 return. It links to original.Id, copies Year,
        /// and builds company info from original.CompanyId and the EIN, name and postal address in
        /// original.CompanyInformation. It then seeds up to seven lines from Part1. Quarter stays
        /// 0, and PreparerId, IrsAuthorizedContactId and PrintDateOnForms stay unset. A null
        /// original, CompanyInformation or Part1 throws a NullReferenceException.
        /// </summary>
        public static IRS944X CreateNewBasedOn(IRS944 original)
        {
            // The Year and empty company info set by the constructor are replaced on the next
            // lines.
            var current = new IRS944X();

            current.AmendedDocumentId = original.Id;
            current.Year = original.Year;
            // Id here holds the source company's id, not a document id.
            current.CompanyInformation = new IRS944XCompanyInfo
            {
                Id = original.CompanyId,
                Ein = original.CompanyInformation.EIN,
                Name = original.CompanyInformation.CompanyName,
                PostalAddress = original.CompanyInformation.PostalAddress
            };

            // Only amounts above zero create a line. A Part1 value of 0 or below leaves
            // WagesTipsAndOtherComp null, while 52000 yields OriginalAmount 52000 with
            // CorrectedAmount 0. The next five blocks use the same test.
            if (original.Part1.WagesTipsAndOtherCompensation > 0)
            {
                current.WagesTipsAndOtherComp = new IRS944XCorrectedField<decimal>
                {
                    OriginalAmount = original.Part1.WagesTipsAndOtherCompensation
                };
            }

            if (original.Part1.FederalIncomeTaxWithheldWagesTipsAndOtherCompensation > 0)
            {
                current.FederalIncomeTaxWithheld = new IRS944XCorrectedField<decimal>
                {
                    OriginalAmount = original.Part1.FederalIncomeTaxWithheldWagesTipsAndOtherCompensation
                };
            }

            if (original.Part1.TaxableSocialSecurityWages > 0)
            {
                current.TaxableSSWages = new IRS944XCorrectedField<decimal>
                {
                    OriginalAmount = original.Part1.TaxableSocialSecurityWages
                };
            }

            if (original.Part1.TaxableSocialSecurityTips > 0)
            {
                current.TaxableSSTips = new IRS944XCorrectedField<decimal>
                {
                    OriginalAmount = original.Part1.TaxableSocialSecurityTips
                };
            }

            if (original.Part1.TaxableMedicareWagesTips > 0)
            {
                current.TaxableMCWages = new IRS944XCorrectedField<decimal>
                {
                    OriginalAmount = original.Part1.TaxableMedicareWagesTips
                };
            }

            if (original.Part1.TaxableAdditionalMedicareWagesTips > 0)
            {
                current.TaxableWagesTipsSubjectToAdditionalMC = new IRS944XCorrectedField<decimal>
                {
                    OriginalAmount = original.Part1.TaxableAdditionalMedicareWagesTips
                };
            }

            // Adjustments can be negative, so any nonzero amount creates the TaxAdjustments line;
            // only a zero adjustment leaves it null.
            if (original.Part1.CurrentYearsAdjustments != 0)
            {
                current.TaxAdjustments = new IRS944XCorrectedField<decimal>
                {
                    OriginalAmount = original.Part1.CurrentYearsAdjustments
                };
            }

            // Lines such as Line9, Line16 and the Line23 to Line40 groups are never set from an
            // IRS944 and stay null.
            return current;
        }
    }

    /// <summary>
    /// Company block of an amended record. PreparerId is cleared when copying from an earlier
    /// amended record. On the IRS944 path Id holds a company id, and neither IrsAuthorizedContactId
    /// nor PrintDateOnForms is set.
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
    /// One correction line, where OriginalAmount is the previously reported value and
    /// CorrectedAmount the new one. The struct constraint lets the same shape serve money lines as
    /// decimal and count lines as int. Nothing here computes Difference or TaxCorrection from the
    /// other amounts; they hold whatever a caller stores and default to 0.
    /// </summary>
    public class IRS944XCorrectedField<T>
        where T : struct
    {
        public T CorrectedAmount { get; set; }

        public T OriginalAmount { get; set; }

        public T Difference { get; set; }

        /// <summary>
        /// Stays decimal whatever T is, so an int line still carries a decimal percentage. Neither
        /// factory sets it.
        /// </summary>
        public decimal SelectedPercentage { get; set; }

        public T TaxCorrection { get; set; }
    }
}
