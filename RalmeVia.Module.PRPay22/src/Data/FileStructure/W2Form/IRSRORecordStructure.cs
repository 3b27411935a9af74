using FileHelpers;
using RalmeVia.Module.PRPay22.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.W2Form
{
    [FixedLengthRecord]
    public class IRSRORecordStructure
    {
        /// <summary>
        /// Record Type 2 bytes - Descripcion: Identifies this as 'RO' (Supplemental) record
        /// </summary>
        [FieldFixedLength(2)]
        public string RecordIdentifier = "RO";

        /// <summary>
        /// ZBlanks 1 9 - Descripcion: ZBlanks must contain spaces (blanks).
        /// </summary>
        [FieldFixedLength(9)]
        public string ZBlanks1;

        /// <summary>
        /// ZNAAllocatedTips 11 - Descripcion: ZNAAllocatedTips - Must be zeros
        /// </summary>
        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal ZNAAllocatedTips;

        /// <summary>
        /// ZNAUncollectedEmployeeTaxOnTips 11 - Descripcion: ZNAUncollectedEmployeeTaxOnTips - Must be zeros
        /// </summary>
        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal UncollectedEmployeeTaxOnTips;

        /// <summary>
        /// ZNAMedicalSavingsAccount 11 - Descripcion: ZNAMedicalSavingsAccount - Must be zeros
        /// </summary>
        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal ZNAMedicalSavingsAccount;

        /// <summary>
        /// ZNASimpleRetirementAccount 11 - Descripcion: ZNASimpleRetirementAccount - Must be zeros
        /// </summary>
        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal ZNASimpleRetirementAccount;

        /// <summary>
        /// ZNAQualifiedAdoptionExpenses 11 - Descripcion: ZNAQualifiedAdoptionExpenses - Must be zeros
        /// </summary>
        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal ZNAQualifiedAdoptionExpenses;

        /// <summary>
        /// Uncollected Social Security tax on
        /// group-term life insurance wages and
        /// tips: 11 - Descripcion: ZNAUncollectedSocialSecurityTaxOnLifeInsurance - Must be zeros.
        /// </summary>
        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal ZNAUncollectedSocialSecurityTaxOnLifeInsurance;

        /// <summary>
        /// Uncollected Medicare tax on group-
        /// term life insurance wages and tips: 11 - Descripcion: ZNAUncollectedMedicareTaxOnLifeInsurance - Must be zeros.
        /// </summary>
        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal ZNAUncollectedMedicareTaxOnLifeInsurance;

        /// <summary>
        /// ZNAIncomeFailsToSatisfy409A 11 - Descripcion: ZNAIncomeFailsToSatisfy409A - Must be zeros
        /// </summary>
        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal ZNAIncomeFailsToSatisfy409A;

        /// <summary>
        /// ZBlanks 2 11 - Descripcion: ZBlanks must contain spaces (blanks).
        /// </summary>
        [FieldFixedLength(11)]
        public string ZBlanks2;

        /// <summary>
        /// Designated Roth 457 plan 11 - Descripcion: Optional.
        /// This optional field applies to governmental employers only.
        /// </summary>
        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal ZNADesignatedRoth457Plan;

        /// <summary>
        /// ZBlanks 3 153 - Descripcion: ZBlanks must contain spaces (blanks).
        /// </summary>
        [FieldFixedLength(153)]
        public string ZBlanks3;

        /// <summary>
        /// Wages subject to Puerto Rico tax where the tax was paid by the employer: 11 - 275-285 - Descripcion: Wages subject to Puerto Rico tax where the tax was paid by the employer
        /// </summary>
        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal WagesSubjectToPRTax;

        /// <summary>
        /// Commissions subject to
        /// Puerto Rico tax where the tax was paid by the employer: 11 - 286-296 - Descripcion: Commissions subject to Puerto Rico tax where the tax was paid by the employer
        /// </summary>
        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal CommissionsSubjectToPRTax;

        /// <summary>
        /// Allowances subject to
        /// Puerto Rico tax where the tax was paid by the employer: 11 - 297-307 - Descripcion: Allowances subject to Puerto Rico where the tax was paid by the employer
        /// </summary>
        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal AllowancesSubjectToPRTax;

        /// <summary>
        /// Tips subject to Puerto
        /// Rico tax where the tax was paid by the employer: 11 - 308-318 - Descripcion: Tips subject to Puerto Rico tax where the tax was paid by the employer
        /// </summary>
        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal TipsSubjectToPRTax;

        /// <summary>
        /// Total subject to Puerto
        /// Rico tax where the tax was paid by the employer: 11 - 319-329 - Descripcion: Total wages and other compensation subject to Puerto Rico tax where the tax was paid by the employer
        /// </summary>
        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal TotalSubjectToPRTax;

        /// <summary>
        /// Puerto Rico tax withheld - 330-340 - Descripcion: Puerto Rico tax withheld
        /// </summary>
        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal PRTaxWithheld;

        /// <summary>
        /// Wages paid by Puerto Rico employers to a retirement or savings plan of Puerto Rico employees that were contributed by the employee - 341-351 - Descripcion: Wages paid by Puerto Rico employers to a retirement or savings plan of Puerto Rico employees that were contributed by the employee
        /// </summary>
        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal RetirementFundContributions;

        /// <summary>
        /// ZBlanks 4 11 - Descripcion: ZBlanks must contain spaces (blanks).
        /// </summary>
        [FieldFixedLength(11)]
        public string ZBlanks4;

        /// <summary>
        /// ZNATotalWagesOtherTerritories 11 - Descripcion: ZNATotalWagesOtherTerritories - Must be zeros
        /// </summary>
        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal ZNATotalWagesOtherTerritories;

        /// <summary>
        /// ZNAIncomeTaxWithheldOtherTerritories 11 - Descripcion: ZNAIncomeTaxWithheldOtherTerritories - Must be zeros
        /// </summary>
        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal ZNAIncomeTaxWithheldOtherTerritories;

        /// <summary>
        /// ZBlanks 5 128 - Descripcion: ZBlanks must contain spaces (blanks).
        /// </summary>
        [FieldFixedLength(128)]
        public string ZBlanks5;
    }
}
