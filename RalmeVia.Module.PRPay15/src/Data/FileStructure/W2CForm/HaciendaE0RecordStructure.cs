/*
 * Describes one 550-character fixed-length line that FileHelpers reads or writes in declaration
 * order, each field at exactly its declared width. The incorrect social security number and name
 * parts come first, then the correct ones, then the address, a reason text, two numeric control
 * numbers, a removal flag and blank filler.
 */
using FileHelpers;
using RalmeVia.Module.PRPay22.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.W2CForm
{
    [FixedLengthRecord]
    public class HaciendaE0RecordStructure
    {
        [FieldFixedLength(2)]
        public string RecordIdentifier = "E0";

        [FieldFixedLength(9)]
        public string SocialSecurityNumberIncorrect;

        [FieldFixedLength(15)]
        public string FirstNameIncorrect;

        [FieldFixedLength(15)]
        public string MiddleNameIncorrect;

        [FieldFixedLength(20)]
        public string LastNameIncorrect;

        [FieldFixedLength(20)]
        public string ZNASecondLastNameIncorrect;

        [FieldFixedLength(9)]
        public string SocialSecurityNumberCorrect;

        [FieldFixedLength(15)]
        public string FirstNameCorrect;

        [FieldFixedLength(15)]
        public string MiddleNameCorrect;

        [FieldFixedLength(20)]
        public string LastNameCorrect;

        [FieldFixedLength(20)]
        public string ZNASecondLastNameCorrect;

        [FieldFixedLength(40)]
        public string AddressLine1;

        [FieldFixedLength(40)]
        public string AddressLine2;

        [FieldFixedLength(20)]
        public string City;

        [FieldFixedLength(2)]
        public string State;

        [FieldFixedLength(5)]
        public string ZipCode;

        [FieldFixedLength(4)]
        public string ZipCodeExt;

        [FieldFixedLength(8)]
        public string ZBlanks1;

        [FieldFixedLength(40)]
        public string ReasonForChange;

        /// <summary>
        /// Positions 320 to 328, counting from 1. The 9 handed to the converter repeats the field
        /// width, so changing the width means changing both numbers.
        /// </summary>
        [FieldFixedLength(9)]
        [FieldConverter(typeof(IntegerFixedLengthConverter), 9)]
        public long ControlNumber;

        [FieldFixedLength(9)]
        [FieldConverter(typeof(IntegerFixedLengthConverter), 9)]
        public long ControlNumberOfOriginalW2;

        [FieldFixedLength(1)]
        public string FlagRecordRemoval;

        /// <summary>
        /// Closing filler at positions 339 to 550; its 212 characters bring the line to 550.
        /// </summary>
        [FieldFixedLength(212)]
        public string ZBlanks3;

    }
}
