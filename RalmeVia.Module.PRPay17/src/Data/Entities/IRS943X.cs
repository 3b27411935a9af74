/*
 * Models a correction document for a 943 return and builds new ones from earlier filings. Both
 * CreateNewBasedOn overloads return an amendment whose AmendedDocumentId points at the source's Id
 * and whose line items carry the source figures as OriginalAmount, leaving CorrectedAmount,
 * Difference, TaxCorrection and SelectedPercentage at zero for the user to fill. One overload
 * chains from a prior correction, the other starts from the 943 return itself and reads its Form
 * totals. Lines the source lacks stay null, so consumers must expect null corrected fields.
 */
namespace RalmeVia.Module.PRPay17.Data.Entities
{
    using System;
    using RalmeVia.Data;
    using Utils.Extensions;
    using Data.Enums;

    public class IRS943X : RavenEntity
    {
        /// <summary>
        /// Defaults Year to the current local year and the company to an empty record; both
        /// CreateNewBasedOn overloads overwrite Year afterwards.
        /// </summary>
        public IRS943X()
        {
            Year = DateTime.Now.Year;
            CompanyInformation = new IRS943XCompanyInfo();
        }

        /// <summary>
        /// Holds the Id of the document this one corrects, taken from the source in
        /// CreateNewBasedOn.
        /// </summary>
        public string AmendedDocumentId { get; set; }

        public IRS943XCompanyInfo CompanyInformation { get; set; }

        public int Year { get; set; }

        public DateTime? DateWhenErrorsDiscovered { get; set; }

        public Boolean Submitted { get; set; }

        public IRS943XProcessType Process { get; set; }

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

        public IRS943XCorrectedField<decimal> SpecialAdditionWagesSSTax { get; set; }

        public IRS943XCorrectedField<decimal> SpecialAdditionWagesMCTax { get; set; }

        public IRS943XCorrectedField<decimal> SpecialAdditionWagesAdditionalMCTax { get; set; }

        /// <summary>
        /// A plain decimal, not a corrected field, so neither overload carries it over and it stays
        /// 0 on a new amendment.
        /// </summary>
        public decimal Column4CombinedAmounts { get; set; }
        
        public IRS943XCorrectedField<decimal> CobraPremiumAssistancePayments { get; set; }

        /// <summary>
        /// Typed as int, so its Original, Corrected, Difference and TaxCorrection values are whole
        /// numbers, while SelectedPercentage stays decimal.
        /// </summary>
        public IRS943XCorrectedField<int> NumberOfIndividualsProvidedCobraAssistance { get; set; }

        public decimal Total { get; set; }

        public bool DoAnyCorrectionsIncludeBothUnderAndOverAmounts { get; set; }

        public bool DoAnyCorrectionsInvolveReclassifiedWorkers { get; set; }

        public string ExplanationForCorrections { get; set; }

        /// <summary>
        /// Chains a further correction onto a prior one: the prior CorrectedAmount becomes the new
        /// OriginalAmount, so a TaxableSSWages line corrected to 1200 starts the next amendment at
        /// Original 1200, Corrected 0. Checkbox answers, dates, explanation, Submitted, Process,
        /// Column4CombinedAmounts and Total are not copied and keep their defaults.
        /// </summary>
        public static IRS943X CreateNewBasedOn(IRS943X original)
        {
            var created = new IRS943X
            {
                AmendedDocumentId = original.Id,
                Year = original.Year,
                CompanyInformation = original.CompanyInformation.Copy()
            };
            // Only PreparerId is reset after Copy, so the new amendment starts with no preparer
            // selected.
            created.CompanyInformation.PreparerId = null;

            // Each line is recreated only when the prior correction had it; a null line stays null
            // on the new document rather than appearing as a zero-valued line.
            if (original.TaxableSSWages != null)
            {
                created.TaxableSSWages = new IRS943XCorrectedField<decimal>
                {
                    OriginalAmount = original.TaxableSSWages.CorrectedAmount
                };
            }
            if (original.TaxableMCWages != null)
            {
                created.TaxableMCWages = new IRS943XCorrectedField<decimal>
                {
                    OriginalAmount = original.TaxableMCWages.CorrectedAmount
                };
            }
            if (original.TaxableAdditionalMCWages != null)
            {
                created.TaxableAdditionalMCWages = new IRS943XCorrectedField<decimal>
                {
                    OriginalAmount = original.TaxableAdditionalMCWages.CorrectedAmount
                };
            }
            if (original.TaxAdjustments != null)
            {
                created.TaxAdjustments = new IRS943XCorrectedField<decimal>
                {
                    OriginalAmount = original.TaxAdjustments.CorrectedAmount
                };
            }
            if (original.QualifiedSmallBusinessTaxCredit != null)
            {
                created.QualifiedSmallBusinessTaxCredit = new IRS943XCorrectedField<decimal>
                {
                    OriginalAmount = original.QualifiedSmallBusinessTaxCredit.CorrectedAmount
                };
            }
            if (original.SpecialAdditionWagesSSTax != null)
            {
                created.SpecialAdditionWagesSSTax = new IRS943XCorrectedField<decimal>
                {
                    OriginalAmount = original.SpecialAdditionWagesSSTax.CorrectedAmount
                };
            }
            if (original.SpecialAdditionWagesMCTax != null)
            {
                created.SpecialAdditionWagesMCTax = new IRS943XCorrectedField<decimal>
                {
                    OriginalAmount = original.SpecialAdditionWagesMCTax.CorrectedAmount
                };
            }
            if (original.SpecialAdditionWagesAdditionalMCTax != null)
            {
                created.SpecialAdditionWagesAdditionalMCTax = new IRS943XCorrectedField<decimal>
                {
                    OriginalAmount = original.SpecialAdditionWagesAdditionalMCTax.CorrectedAmount
                };
            }
            if (original.CobraPremiumAssistancePayments != null)
            {
                created.CobraPremiumAssistancePayments = new IRS943XCorrectedField<decimal>
                {
                    OriginalAmount = original.CobraPremiumAssistancePayments.CorrectedAmount
                };
            }
            if (original.NumberOfIndividualsProvidedCobraAssistance != null)
            {
                created.NumberOfIndividualsProvidedCobraAssistance = new IRS943XCorrectedField<int>
                {
                    OriginalAmount = original.NumberOfIndividualsProvidedCobraAssistance.CorrectedAmount
                };
            }

            return created;
        }

        /// <summary>
        /// Starts the first correction from a filed 943 return, reading company details and the
        /// Form totals; preparer, IRS contact and PrintDateOnForms are not set and keep their
        /// defaults of null, null and false.
        /// </summary>
        public static IRS943X CreateNewBasedOn(IRS943 original)
        {
            var created = new IRS943X();
            created.AmendedDocumentId = original.Id;
            created.Year = original.Year;
            // EIN and CompanyName map to Ein and Name; Id comes from the return's CompanyId rather
            // than from its company record.
            created.CompanyInformation = new IRS943XCompanyInfo
                {
                    Id = original.CompanyId,
                    Ein = original.CompanyInformation.EIN,
                    Name = original.CompanyInformation.CompanyName,
                    PostalAddress = original.CompanyInformation.PostalAddress
                };

            // Only strictly positive totals open a line: Form wages of 0 or a negative value leave
            // TaxableSSWages null.
            if (original.Form.TaxableSocialSecurityWages > 0)
            {
                created.TaxableSSWages = new IRS943XCorrectedField<decimal>
                {
                    OriginalAmount = original.Form.TaxableSocialSecurityWages
                };
            }
            if (original.Form.TaxableMedicareWages > 0)
            {
                created.TaxableMCWages = new IRS943XCorrectedField<decimal>
                {
                    OriginalAmount = original.Form.TaxableMedicareWages
                };
            }
            if (original.Form.TaxableAdditionalMedicareWages > 0)
            {
                created.TaxableAdditionalMCWages = new IRS943XCorrectedField<decimal>
                {
                    OriginalAmount = original.Form.TaxableAdditionalMedicareWages
                };
            }
            // The same > 0 test applies to adjustments, so a negative CurrentYearAdjustments on
            // the return is not carried over, and lines such as the small business credit or COBRA
            // amounts are never seeded here.
            if (original.Form.CurrentYearAdjustments > 0)
            {
                created.TaxAdjustments = new IRS943XCorrectedField<decimal>
                {
                    OriginalAmount = original.Form.CurrentYearAdjustments
                };
            }
            
            return created;
        }
    }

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
    /// Shared shape of one correction line; the struct constraint admits value types such as
    /// decimal and int, and nothing here computes Difference or TaxCorrection from the other
    /// amounts.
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
