/*
 * Describes one fixed-width line for FileHelpers to read or write, where each field's declared
 * width and order set its columns: 3 + 7 + 15 + 15 + 9 × 30 + 714 gives 1024 characters per
 * record. New instances start with the record code "RCU".
 */
using FileHelpers;
using RalmeVia.Module.PRPay22.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.W2CForm
{
    [FixedLengthRecord]
    public class IRSRCURecordStructure
    {
        [FieldFixedLength(3)]
        public string RecordIdentifier = "RCU";
        [FieldFixedLength(7)]
        [FieldConverter(typeof(IntegerFixedLengthConverter), 7)]
        public int NumberOfRCORecords;
        [FieldFixedLength(30)]
        public string ZNAAllocatedTips;
        [FieldFixedLength(15)]
        public string UncollectedEmployeeTaxOnTipsOriginal;
        [FieldFixedLength(15)]
        public string UncollectedEmployeeTaxOnTipsCorrect;
        [FieldFixedLength(30)]
        public string ZNAMedicalSavingsAccount;
        [FieldFixedLength(30)]
        public string ZNASimpleRetirementAccount;
        [FieldFixedLength(30)]
        public string ZNAQualifiedAdoptionExpenses;
        [FieldFixedLength(30)]
        public string ZNAUncollectedSSTaxOnLifeInsurance;
        [FieldFixedLength(30)]
        public string ZNAUncollectedMCTaxOnLifeInsurance;
        [FieldFixedLength(30)]
        public string ZNANQDeferredCompensationPlan409A;
        [FieldFixedLength(30)]
        public string ZBlanks1;
        [FieldFixedLength(30)]
        public string ZNARothContributions457;
        /// <summary>
        /// Filler that closes the record: the fields before it take 310 columns, so this one spans
        /// columns 311 to 1024.
        /// </summary>
        [FieldFixedLength(714)]
        public string ZBlanks2;
      
    }
}
