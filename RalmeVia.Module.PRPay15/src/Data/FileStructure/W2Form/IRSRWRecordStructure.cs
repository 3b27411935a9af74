/*
 * Lays out a 512-character fixed-length employee wage line that FileHelpers maps in declaration
 * order. It holds the identifier, social security number and name, domestic then foreign address
 * parts, and a run of 11-character money amounts broken by 11-character blank gaps. Three
 * one-character indicators separated by blanks end the line. Money fields are decimals passed
 * through the decimal fixed-length converter with 11 as its argument, while the blank gaps are
 * plain strings. Positions in the comments below count from 1; the note on ZBlanks5 counts offsets
 * from 0.
 */
using FileHelpers;
using RalmeVia.Module.PRPay15.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay15.Data.FileStructure.W2Form
{
    [FixedLengthRecord]
    public class IRSRWRecordStructure
    {
        [FieldFixedLength(2)]
        public string RecordIdentifier = "RW";

        [FieldFixedLength(9)]
        public string SocialSecurityNumber;

        [FieldFixedLength(15)]
        public string FirstName;

        [FieldFixedLength(15)]
        public string MiddleName;

        [FieldFixedLength(20)]
        public string LastName;

        [FieldFixedLength(4)]
        public string Suffix;

        /// <summary>
        /// AddressLine2 is declared, and therefore placed, before AddressLine1: it takes positions
        /// 66 to 87 and AddressLine1 takes 88 to 109. Swapping the two declarations would swap
        /// where they land in the line.
        /// </summary>
        [FieldFixedLength(22)]
        public string AddressLine2;

        [FieldFixedLength(22)]
        public string AddressLine1;

        [FieldFixedLength(22)]
        public string City;

        [FieldFixedLength(2)]
        public string State;

        [FieldFixedLength(5)]
        public string ZipCode;

        [FieldFixedLength(4)]
        public string ZipCodeExt;

        /// <summary>
        /// Five blanks at 143 to 147 separate the ZIP extension from the foreign address block,
        /// which runs from 148 to 187.
        /// </summary>
        [FieldFixedLength(5)]
        public string ZBlanks1;

        [FieldFixedLength(23)]
        public string ForeignStateProvince;

        [FieldFixedLength(15)]
        public string ForeignPostalCode;

        [FieldFixedLength(2)]
        public string Country;

        /// <summary>
        /// Amounts start at position 188. Every field from here to the health coverage amount is 11
        /// wide, so the Nth one begins at 188 + 11 × (N − 1); SocialSecurityWages, the third,
        /// begins at 210.
        /// </summary>
        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal ZNAWagesTipsAndOtherCompensation;

        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal ZNAFederalIncomeTaxWithheld;

        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal SocialSecurityWages;

        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal SocialSecurityTaxWithheld;

        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal MedicareWagesAndTips;

        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal MedicareTaxWithheld;

        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal SocialSecurityTips;

        /// <summary>
        /// An 11-wide blank string holding positions 265 to 275 between the tips amount and the
        /// dependent care amount. It has no converter, so it is handled as text.
        /// </summary>
        [FieldFixedLength(11)]
        public string ZBlanks2;

        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal ZNADependentCareBenefits;

        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal ZNADeferredCompensation401;

        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal ZNADeferredCompensation403;

        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal ZNADeferredCompensation408;

        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal ZNADeferredCompensation457;

        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal ZNADeferredCompensation501;


        /// <summary>
        /// Blank slot at positions 342 to 352, the fifteenth 11-wide field after position 188.
        /// </summary>
        [FieldFixedLength(11)]
        public string ZBlanks3;

        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal ZNANonQualifiedPlanSection457;

        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal ZNAEmployerContributionHealthSavings;

        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal ZNANonQualifiedNotSection457;

        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal ZNANonTaxableCombatPay;


        /// <summary>
        /// Blank slot at positions 397 to 407. CostOfEmployerSponsoredHealthCoverage, the
        /// twenty-sixth field in the run, then ends at 473.
        /// </summary>
        [FieldFixedLength(11)]
        public string ZBlanks4;

        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal ZNACostPremiumsLifeInsurance;

        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal ZNAIncomeStockNonstatutoryOptions;

        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal ZNADeferralsUnderSection409;

        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal ZNADesignatedRothContributions401;

        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal ZNADesignatedRothContributions403;

        [FieldFixedLength(11)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 11)]
        public decimal CostOfEmployerSponsoredHealthCoverage;



        /// <summary>
        /// Twelve wide, unlike the 11-wide gaps above. Position 473 plus 12 brings the statutory
        /// flag to offset 485; a one-character blank parts it from the other two at 487 and 488.
        /// </summary>
        [FieldFixedLength(12)]
        public string ZBlanks5;

        /// <summary>
        /// Position 486. New instances start at "0", as do the retirement plan and third-party sick
        /// pay indicators below.
        /// </summary>
        [FieldFixedLength(1)]
        public string StatutoryEmployeeIndicator = "0";

        /// <summary>
        /// Blank at position 487; the retirement plan indicator follows at 488 and the third-party
        /// sick pay indicator at 489.
        /// </summary>
        [FieldFixedLength(1)]
        public string ZBlanks6;

        [FieldFixedLength(1)]
        public string RetirementPlanIndicator = "0";

        [FieldFixedLength(1)]
        public string ThirdPartySickPayIndicator = "0";

        /// <summary>
        /// Trailing 23 blanks at positions 490 to 512 complete the 512-character line, which is
        /// shorter than the 550-character E0, E1 and E2 lines.
        /// </summary>
        [FieldFixedLength(23)]
        public string ZBlanks7;

    }
}
