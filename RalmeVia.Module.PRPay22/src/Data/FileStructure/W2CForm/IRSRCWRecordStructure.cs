/*
 * Lays out one fixed-width record for FileHelpers, where declaration order fixes column order and
 * each field's width fixes its span, for 1024 characters in total. Most values come as adjacent
 * fields named Original and Correct, so moving either one shifts every column after it. Every
 * field is a string, so any number formatting beyond FileHelpers' own padding has to happen before
 * the record is written. New instances start with the code "RCW".
 */
using FileHelpers;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.W2CForm
{
    [FixedLengthRecord]
    public class IRSRCWRecordStructure
    {
        [FieldFixedLength(3)]
        public string RecordIdentifier = "RCW";
        [FieldFixedLength(9)]
        public string SocialSecurityNumberOriginal;
        [FieldFixedLength(9)]
        public string SocialSecurityNumberCorrect;
        [FieldFixedLength(15)]
        public string FirstNameOriginal;
        /// <summary>
        /// Left alignment puts the name first and pads the rest of its 15 columns on the right; the
        /// other name fields carry no alignment attribute and use FileHelpers' default.
        /// </summary>
        [FieldFixedLength(15)]
        [FieldAlign(AlignMode.Left)]
        public string MiddleNameOriginal;
        [FieldFixedLength(20)]
        public string LastNameOriginal;
        [FieldFixedLength(15)]
        public string FirstNameCorrect;
        [FieldFixedLength(15)]
        [FieldAlign(AlignMode.Left)]
        public string MiddleNameCorrect;
        [FieldFixedLength(20)]
        public string LastNameCorrect;
        /// <summary>
        /// AddressLine2 is declared before AddressLine1, so it takes the earlier columns, 122 to
        /// 143; swapping the two declarations would swap their positions in the output.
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
        [FieldFixedLength(5)]
        public string ZBlanks1;
        [FieldFixedLength(23)]
        public string ForeignStateProvince;
        [FieldFixedLength(15)]
        public string ForeignPostalCode;
        [FieldFixedLength(2)]
        public string Country;
        /// <summary>
        /// The 11-column money fields start here at column 244, after 243 columns of identity and
        /// address data. Fourteen of them run in Original/Correct pairs through column 397.
        /// </summary>
        [FieldFixedLength(11)]
        public string ZNAWagesTipsAndOtherCompensationOriginal;
        [FieldFixedLength(11)]
        public string ZNAWagesTipsAndOtherCompensationCorrect;
        [FieldFixedLength(11)]
        public string ZNAFederalIncomeTaxWithheldOriginal;
        [FieldFixedLength(11)]
        public string ZNAFederalIncomeTaxWithheldCorrect;
        [FieldFixedLength(11)]
        public string SocialSecurityWagesOriginal;
        [FieldFixedLength(11)]
        public string SocialSecurityWagesCorrect;
        [FieldFixedLength(11)]
        public string SocialSecurityTaxWithheldOriginal;
        [FieldFixedLength(11)]
        public string SocialSecurityTaxWithheldCorrect;
        [FieldFixedLength(11)]
        public string MedicareWagesAndTipsOriginal;
        [FieldFixedLength(11)]
        public string MedicareWagesAndTipsCorrect;
        [FieldFixedLength(11)]
        public string MedicareTaxWithheldOriginal;
        [FieldFixedLength(11)]
        public string MedicareTaxWithheldCorrect;
        [FieldFixedLength(11)]
        public string SocialSecurityTipsOriginal;
        [FieldFixedLength(11)]
        public string SocialSecurityTipsCorrect;
        /// <summary>
        /// The 22-column run starting here holds nineteen fields, columns 398 to 815, and includes
        /// three filler fields placed among the values.
        /// </summary>
        [FieldFixedLength(22)]
        public string ZBlanks2;
        [FieldFixedLength(22)]
        public string ZNADependentCareBenefits;
        [FieldFixedLength(22)]
        public string ZNADeferredCompensation401;
        [FieldFixedLength(22)]
        public string ZNADeferredCompensation403;
        [FieldFixedLength(22)]
        public string ZNADeferredCompensation408;
        [FieldFixedLength(22)]
        public string ZNADeferredCompensation457;
        [FieldFixedLength(22)]
        public string ZNADeferredCompensation501;
        [FieldFixedLength(22)]
        public string ZNATotalDeferredCompensation;
        [FieldFixedLength(22)]
        public string ZBlanks3;
        [FieldFixedLength(22)]
        public string ZNANonQualifiedPlanSection457;
        [FieldFixedLength(22)]
        public string ZNAEmployerContributionHealthSavings;
        [FieldFixedLength(22)]
        public string ZNANonQualifiedNotSection457;
        [FieldFixedLength(22)]
        public string ZNANonTaxableCombatPay;
        [FieldFixedLength(22)]
        public string ZBlanks4;
        [FieldFixedLength(22)]
        public string ZNACostPremiumsLifeInsurance;
        [FieldFixedLength(22)]
        public string ZNAIncomeStockNonstatutoryOptions;
        [FieldFixedLength(22)]
        public string ZNADeferralsUnderSection409;
        [FieldFixedLength(22)]
        public string ZNADesignatedRothContributions401;
        [FieldFixedLength(22)]
        public string ZNADesignatedRothContributions403;
        /// <summary>
        /// The width drops back to 11 columns for this Original/Correct pair, which takes columns
        /// 816 to 837.
        /// </summary>
        [FieldFixedLength(11)]
        public string CostOfEmployerSponsoredHealthCoverageOriginal;
        [FieldFixedLength(11)]
        public string CostOfEmployerSponsoredHealthCoverageCorrect;
        /// <summary>
        /// Filler of 165 columns, 838 to 1002, sits between the health coverage pair and the
        /// one-character indicators.
        /// </summary>
        [FieldFixedLength(165)]
        public string ZBlanks5;
        /// <summary>
        /// Each indicator fills a single column, in Original/Correct pairs across columns 1003 to
        /// 1008.
        /// </summary>
        [FieldFixedLength(1)]
        public string StatutoryEmployeeIndicatorOriginal;
        [FieldFixedLength(1)]
        public string StatutoryEmployeeIndicatorCorrect;
        [FieldFixedLength(1)]
        public string RetirementPlanIndicatorOriginal;
        [FieldFixedLength(1)]
        public string RetirementPlanIndicatorCorrect;
        [FieldFixedLength(1)]
        public string ThirdPartySickPayIndicatorOriginal;
        [FieldFixedLength(1)]
        public string ThirdPartySickPayIndicatorCorrect;
        /// <summary>
        /// Closing filler, columns 1009 to 1024, brings the record to its full 1024 characters;
        /// changing any width above shifts every later column and this total.
        /// </summary>
        [FieldFixedLength(16)]
        public string ZBlanks7;
    }
}
