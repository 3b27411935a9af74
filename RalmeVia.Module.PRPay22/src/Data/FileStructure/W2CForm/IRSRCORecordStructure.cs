/*
 * Describes a 1024-character RCO record for FileHelpers made only of strings. It holds the tag,
 * blank and ZNA-prefixed 22-wide fields, and one Original/Correct pair of 11-wide amounts for
 * uncollected employee tax on tips. No converter is attached, so the amounts are written exactly
 * as the caller formats them, padded to width.
 */
using FileHelpers;
namespace RalmeVia.Module.PRPay22.Data.FileStructure.W2CForm
{
    [FixedLengthRecord()]
    public class IRSRCORecordStructure
    {
        [FieldFixedLength(3)]
        public string RecordIdentifier = "RCO";

        [FieldFixedLength(9)]
        public string ZBlanks1;

        [FieldFixedLength(22)]
        public string ZNAAllocatedTips;
        
        [FieldFixedLength(11)]
        public string UncollectedEmployeeTaxOnTipsOriginal;
        
        [FieldFixedLength(11)]
        public string UncollectedEmployeeTaxOnTipsCorrect;

        [FieldFixedLength(22)]
        public string ZNAMedicalSavingsAccount;

        [FieldFixedLength(22)]
        public string ZNASimpleRetirementAccount;

        [FieldFixedLength(22)]
        public string ZNAQualifiedAdoptionExpenses;

        [FieldFixedLength(22)]
        public string ZNAUncollectedSocialSecurityTaxOnLifeInsurance;

        [FieldFixedLength(22)]
        public string ZNAUncollectedMedicareTaxOnLifeInsurance;

        [FieldFixedLength(22)]
        public string ZNAIncomeFailsToSatisfy409A;

        [FieldFixedLength(22)]
        public string ZBlanks2;

        [FieldFixedLength(22)]
        public string ZNADesignatedRoth457Plan;
        
        /// <summary>
        /// The final filler covers columns 233 to 1024.
        /// </summary>
        [FieldFixedLength(792)]
        public string ZBlanks3;
    }
}
