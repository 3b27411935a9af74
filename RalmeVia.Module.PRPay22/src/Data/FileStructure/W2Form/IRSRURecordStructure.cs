using FileHelpers;
using RalmeVia.Module.PRPay22.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.W2Form
{
    /// <summary>
    /// Layout of the RU total record, 512 characters long. It totals the RO records the same way RT
    /// totals the employee records. NumberOfRORecords uses 7 characters and must be written even
    /// when it is zero. The Puerto Rico amounts, from Wages through RetirementFund, start at
    /// position 355. They follow 2 + 7 + 8×15 + 15 + 15 + 195 = 354 characters before them, so the
    /// 195-character ZBlanks2 must stay that size to keep them in place. Each amount here
    /// corresponds to an 11-character RO field but is written in 15 characters, which leaves room
    /// for sums over many records. The fields run in the same order as their RO counterparts, from
    /// wages, commissions, allowances and tips through total, tax withheld and retirement.
    /// RecordIdentifier defaults to "RU".
    /// </summary>
    [FixedLengthRecord]
    public class IRSRURecordStructure
    {
        /// <summary>
        /// Record Type 2 bytes - Descripcion: Identifies this as 'RU' (Supplemental) record
        /// </summary>
        [FieldFixedLength(2)]
        public string RecordIdentifier = "RU";

        /// <summary>
        /// 01 Number of RO Records: 7 - 2-8 - Descripcion: Number of RO records. This must be provided even it is zero.
        /// </summary>
        [FieldFixedLength(7)]
        [FieldConverter(typeof(IntegerFixedLengthConverter), 7)]
        public int NumberOfRORecords;

        /// <summary>
        /// ZNAAllocatedTips 15 - Descripcion: ZNAAllocatedTips - Must be zeros
        /// </summary>
        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal ZNAAllocatedTips;

        /// <summary>
        /// ZNAUncollectedEmployeeTaxOnTips 15 - Descripcion: ZNAUncollectedEmployeeTaxOnTips - Must be zeros
        /// </summary>
        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal UncollectedEmployeeTaxOnTips;

        /// <summary>
        /// ZNAMedicalSavingsAccount 15 - Descripcion: ZNAMedicalSavingsAccount - Must be zeros
        /// </summary>
        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal ZNAMedicalSavingsAccount;

        /// <summary>
        /// ZNASimpleRetirementAccount 15 - Descripcion: ZNASimpleRetirementAccount - Must be zeros
        /// </summary>
        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal ZNASimpleRetirementAccount;

        /// <summary>
        /// ZNAQualifiedAdoptionExpenses 15 - Descripcion: ZNAQualifiedAdoptionExpenses - Must be zeros
        /// </summary>
        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal ZNAQualifiedAdoptionExpenses;

        /// <summary>
        /// Uncollected Social Security tax on group-term life insurance: 15 - 85-99 - Descripcion: Uncollected Social Security tax on group-term life insurance
        /// </summary>
        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal ZNAUncollectedSSTaxOnLifeInsurance;

        /// <summary>
        /// Uncollected Medicare tax on group-term life insurance 15 - 100-114 - Descripcion: Uncollected Medicare tax on group-term life insurance
        /// </summary>
        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal ZNAUncollectedMCTaxOnLifeInsurance;

        /// <summary>
        /// ZNANQDeferredCompensationPlan409A 15 - Descripcion: ZNANQDeferredCompensationPlan409A - Must be zeros
        /// </summary>
        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal ZNANQDeferredCompensationPlan409A;

        /// <summary>
        /// Zblanks 15 - 130-144 - Descripcion: Zblanks - Must be spaces.
        /// </summary>
        [FieldFixedLength(15)]
        public string ZBlanks1;

        /// <summary>
        /// ZNARothContributions457 15 - Descripcion: ZNARothContributions457 - Must be zeros
        /// </summary>
        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal ZNARothContributions457;

        /// <summary>
        /// ZBlanks 2: 160-354 - Descripcion: ZBlanks must contain spaces (blanks).
        /// </summary>
        [FieldFixedLength(195)]
        public string ZBlanks2;

        /// <summary>
        /// Wages: 355-369 - Descripcion: Wages paid by Puerto Rico employers where tax was paid by the employee
        /// </summary>
        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal Wages;

        /// <summary>
        /// Commissions: 370-384 - Descripcion: Commissions paid by Puerto Rico employers where tax was paid by the employee
        /// </summary>
        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal Commissions;

        /// <summary>
        /// Allowances: 385-399 - Descripcion: Allowances paid by Puerto Rico employers where tax was paid by the employee
        /// </summary>
        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal Allowances;

        /// <summary>
        /// Tips: 400-414 - Descripcion: Tips paid by Puerto Rico employers where tax was paid by the employee
        /// </summary>
        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal Tips;

        /// <summary>
        /// Total: 415-429 - Descripcion: Total wages and other compensation
        /// </summary>
        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal Total;

        /// <summary>
        /// PRTax: 430-444 - Descripcion: Puerto Rico tax withheld
        /// </summary>
        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal PRTaxWithheld;

        /// <summary>
        /// RetFund: 445-459 - Descripcion: Retirement fund contributions
        /// </summary>
        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal RetirementFund;

        /// <summary>
        /// ZNATotalWagesOtherTerritories 15 - Descripcion: ZNATotalWagesOtherTerritories - Must be zeros
        /// </summary>
        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal ZNATotalWagesOtherTerritories;

        /// <summary>
        /// ZNAIncomeTaxOtherTerritories 15 - Descripcion: ZNAIncomeTaxOtherTerritories - Must be zeros
        /// </summary>
        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal ZNAIncomeTaxOtherTerritories;

        /// <summary>
        /// ZBlanks 3 23 - Descripcion: ZBlanks must contain spaces.
        /// </summary>
        [FieldFixedLength(23)]
        public string ZBlanks3;
    }
}
