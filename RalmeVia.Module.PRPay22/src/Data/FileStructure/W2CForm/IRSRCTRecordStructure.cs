/*
 * Describes a 1024-character RCT totals record for FileHelpers. It holds the tag, a 7-wide count
 * sent through IntegerFixedLengthConverter, two 30-wide ZNA fields and five Original/Correct pairs
 * of 15-wide amounts. Twenty 30-wide blank or ZNA fields and a 204-wide tail follow (3 + 7 + 60 +
 * 150 + 600 + 204 = 1024). The amounts are strings without a converter, so their full text,
 * including any padding or sign, comes from the caller. Declaration order is column order, so any
 * resize shifts everything after it.
 */
using FileHelpers;
using RalmeVia.Module.PRPay22.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.W2CForm
{
    [FixedLengthRecord()]
    public class IRSRCTRecordStructure
    {
        [FieldFixedLength(3)]
        public string RecordIdentifier = "RCT";

        [FieldFixedLength(7)]
        [FieldConverter(typeof(IntegerFixedLengthConverter), 7)]   
        public decimal NumberOfRCWRecords;

        [FieldFixedLength(30)]
        public string ZNAWagesTipsOtherCompensation;
        [FieldFixedLength(30)]
        public string ZNAFederalIncomeTaxWithheld;

        /// <summary>
        /// Ten 15-wide amount columns run from column 71 to 220, each original value directly
        /// before its corrected value.
        /// </summary>
        [FieldFixedLength(15)]
        public string SocialSecurityWagesOriginal;
        
        [FieldFixedLength(15)]
        public string SocialSecurityWagesCorrect;
        
        [FieldFixedLength(15)]
        public string SocialSecurityTaxWithheldOriginal;
        
        [FieldFixedLength(15)]
        public string SocialSecurityTaxWithheldCorrect;
        
        [FieldFixedLength(15)]
        public string MedicareWagesAndTipsOriginal;
        
        [FieldFixedLength(15)]
        public string MedicareWagesAndTipsCorrect;
        
        [FieldFixedLength(15)]
        public string MedicareTaxWithheldOriginal;
        
        [FieldFixedLength(15)]
        public string MedicareTaxWithheldCorrect;
        
        [FieldFixedLength(15)]
        public string SocialSecurityTipsOriginal;
        
        [FieldFixedLength(15)]
        public string SocialSecurityTipsCorrect;

        /// <summary>
        /// Twenty 30-wide fields starting here fill columns 221 to 820; none has a default, so each
        /// is written at its width from whatever the caller assigns.
        /// </summary>
        [FieldFixedLength(30)]
        public string ZBlanks1;
        [FieldFixedLength(30)]
        public string ZNADependentCareBenefits;
        [FieldFixedLength(30)]
        public string ZNADeferredCompensation401;
        [FieldFixedLength(30)]
        public string ZNADeferredCompensation403;
        [FieldFixedLength(30)]
        public string ZNADeferredCompensation408;
        [FieldFixedLength(30)]
        public string ZNADeferredCompensation457;
        [FieldFixedLength(30)]
        public string ZNADeferredCompensation501;
        [FieldFixedLength(30)]
        public string ZNADeferredCompensationContributions;
        [FieldFixedLength(30)]
        public string ZBlanks2;
        [FieldFixedLength(30)]
        public string ZNANQ457Distributions;
        [FieldFixedLength(30)]
        public string ZNAEmployerContributionsHealthSavings;
        [FieldFixedLength(30)]
        public string ZNANQNS457Distributions;
        [FieldFixedLength(30)]
        public string ZNANonTaxableCombatPay;
        [FieldFixedLength(30)]
        public string ZBlanks3;
        [FieldFixedLength(30)]
        public string ZNAEmployerCostPremiumLifeInsurance;
        [FieldFixedLength(30)]
        public string ZNAIncomeNonStatutoryStock;
        [FieldFixedLength(30)]
        public string ZNADeferralsSection409A;
        [FieldFixedLength(30)]
        public string ZNARothContributions401K;
        [FieldFixedLength(30)]
        public string ZNARothContributions403B;
        [FieldFixedLength(30)]
        public string ZNACostEmployeeSponsoredHealthCoverage;

        /// <summary>
        /// The tail filler covers columns 821 to 1024.
        /// </summary>
        [FieldFixedLength(204)]
        public string ZBlanks4;
    }
}
