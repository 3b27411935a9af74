using FileHelpers;
using RalmeVia.Module.PRPay22.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.W2Form
{
    /// <summary>
    /// Layout of the RT total record that follows the employee records. It is 512 characters long:
    /// 2 + 7 + 7×15 + 15 + 6×15 + 15 + 11×15 + 15 + 98 = 512. The amounts here are 15 characters
    /// wide instead of the 11 used in per-employee records, because each total covers many
    /// employees and needs more digits. NumberOfRWRecords is written through
    /// IntegerFixedLengthConverter in 7 characters, and a zero count must still be written. Since
    /// an int field defaults to 0, a count that is never set produces zero rather than a blank. The
    /// Social Security and Medicare fields hold the sums for the employees covered by the total.
    /// The ZNA fields and the blank fillers keep their slots, so removing any of them shifts later
    /// fields; for example, Social Security wages would no longer start at position 40. Fields are
    /// written in declared order. RecordIdentifier defaults to "RT".
    /// </summary>
    [FixedLengthRecord]
    public class IRSRTRecordStructure
    {
        /// <summary>
        /// Record Type 2 bytes - Descripcion: Identifies this as 'RT' (Supplemental) record
        /// </summary>
        [FieldFixedLength(2)]
        public string RecordIdentifier = "RT";

        /// <summary>
        /// Number of RW records: 7 - 2-8 - Descripcion: The number of RW Records.
        /// This must be provided even it is zero.
        /// </summary>
        [FieldFixedLength(7)]
        [FieldConverter(typeof(IntegerFixedLengthConverter), 7)]
        public int NumberOfRWRecords;

        /// <summary>
        /// ZNAWagesTipsOtherCompensation 15 - Descripcion: ZNAWagesTipsOtherCompensation - Must be zeros
        /// </summary>
        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal ZNAWagesTipsOtherCompensation;

        /// <summary>
        /// ZNAFederalIncomeTaxWithheld 15 - Descripcion: ZNAFederalIncomeTaxWithheld - Must be zeros
        /// </summary>
        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal ZNAFederalIncomeTaxWithheld;

        /// <summary>
        /// Social Security Wages: 15 - 40-54 - Descripcion: Social Security Wages
        /// </summary>
        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal SocialSecurityWages;

        /// <summary>
        /// Social Security tax withheld: 15 - 55-69 - Descripcion: Social Security tax withheld
        /// </summary>
        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal SocialSecurityTaxWithheld;

        /// <summary>
        /// Medicare wages and tips 15 - Descripcion: Medicare wages and tips
        /// </summary>
        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal MedicareWagesAndTips;

        /// <summary>
        /// Medicare tax withheld 15 - Descripcion: Medicare tax withheld
        /// </summary>
        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal MedicareTaxWithheld;

        /// <summary>
        /// Social Security tips 15 - Descripcion: Social Security tips
        /// </summary>
        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal SocialSecurityTips;

        /// <summary>
        /// ZBlanks 1 15 - Descripcion: ZBlanks must contain spaces (blanks).
        /// </summary>
        [FieldFixedLength(15)]
        public string ZBlanks1;

        /// <summary>
        /// ZNADependentCareBenefits 15 - Descripcion: ZNADependentCareBenefits - Must be zeros
        /// </summary>
        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal ZNADependentCareBenefits;

        /// <summary>
        /// ZNADeferredCompensation401 15 - Descripcion: ZNADeferredCompensation401 - Must be zeros
        /// </summary>
        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal ZNADeferredCompensation401;

        /// <summary>
        /// ZNADeferredCompensation403 15 - Descripcion: ZNADeferredCompensation403 - Must be zeros
        /// </summary>
        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal ZNADeferredCompensation403;

        /// <summary>
        /// ZNADeferredCompensation408 15 - Descripcion: ZNADeferredCompensation408 - Must be zeros
        /// </summary>
        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal ZNADeferredCompensation408;

        /// <summary>
        /// ZNADeferredCompensation457 15 - Descripcion: ZNADeferredCompensation457 - Must be zeros
        /// </summary>
        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal ZNADeferredCompensation457;

        /// <summary>
        /// ZNADeferredCompensation501 15 - Descripcion: ZNADeferredCompensation501 - Must be zeros
        /// </summary>
        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal ZNADeferredCompensation501;

        /// <summary>
        /// ZBlanks 2 15 - Descripcion: ZBlanks must contain spaces (blanks).
        /// </summary>
        [FieldFixedLength(15)]
        public string ZBlanks2;

        /// <summary>
        /// ZNANQ457Distributions 15 - Descripcion: ZNANQ457Distributions - Must be zeros
        /// </summary>
        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal ZNANQ457Distributions;

        /// <summary>
        /// ZNAEmployerContributionsHealthSavings 15 - Descripcion: ZNAEmployerContributionsHealthSavings - Must be zeros
        /// </summary>
        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal ZNAEmployerContributionsHealthSavings;

        /// <summary>
        /// ZNANQNS457Distributions 15 - Descripcion: ZNANQNS457Distributions - Must be zeros
        /// </summary>
        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal ZNANQNS457Distributions;

        /// <summary>
        /// ZNANonTaxableCombatPay 15 - Descripcion: ZNANonTaxableCombatPay - Must be zeros
        /// </summary>
        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal ZNANonTaxableCombatPay;

        /// <summary>
        /// ZNACostEmployerHealthCoverage 15 - Descripcion: ZNACostEmployerHealthCoverage - Must be zeros
        /// </summary>
        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal ZNACostEmployerHealthCoverage;

        /// <summary>
        /// ZNAEmployerCostPremiumLifeInsurance 15 - Descripcion: ZNAEmployerCostPremiumLifeInsurance - Must be zeros
        /// </summary>
        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal ZNAEmployerCostPremiumLifeInsurance;

        /// <summary>
        /// ZNAIncomeTaxHeldPayer3rdPartySickPay 15 - Descripcion: ZNAIncomeTaxHeldPayer3rdPartySickPay - Must be zeros
        /// </summary>
        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal ZNAIncomeTaxHeldPayer3rdPartySickPay;

        /// <summary>
        /// ZNAIncomeNonStatutoryStock 15 - Descripcion: ZNAIncomeNonStatutoryStock - Must be zeros
        /// </summary>
        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal ZNAIncomeNonStatutoryStock;

        /// <summary>
        /// ZNADeferralsSection409A 15 - Descripcion: ZNADeferralsSection409A - Must be zeros
        /// </summary>
        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal ZNADeferralsSection409A;

        /// <summary>
        /// ZNARothContributions401K 15 - Descripcion: ZNARothContributions401K - Must be zeros
        /// </summary>
        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal ZNARothContributions401K;

        /// <summary>
        /// ZNARothContributions403B 15 - Descripcion: ZNARothContributions403B - Must be zeros
        /// </summary>
        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal ZNARothContributions403B;

        /// <summary>
        /// Zeroes 1 15 - Descripcion: Must be all zeros.
        /// </summary>
        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public int Zeroes1;

        /// <summary>
        /// ZBlanks 3 98 - Descripcion: ZBlanks must contain spaces (blanks).
        /// </summary>
        [FieldFixedLength(98)]
        public string ZBlanks3;
    }
}
