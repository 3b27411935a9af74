/*
 * Lays out one fixed-width 480.5 detail line for FileHelpers. Each public field becomes a slice of
 * its declared width, in declaration order, and the widths add up to 2500 characters. Text fields
 * are carried as plain strings. Counts and amounts go through the module's
 * IntegerFixedLengthConverter or DecimalFixedLengthConverter, each given the same width as its
 * slot. The slices run from record type and control number, through withholding agent, totals and
 * preparer data, to a trailing block that refers back to an original return.
 */
using FileHelpers;
using RalmeVia.Module.PRPay22.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.Informatives
{
    /// <summary>
    /// Declaration order is the layout. Inserting, removing or resizing a field moves every later
    /// offset, and the widths must still total 2500.
    /// </summary>
    [FixedLengthRecord()]
    public class I4805_RecordStructure
    {
        // Detail Record - 480.5
        // ===========================================================

        [FieldFixedLength(1)]
        public string RecordType = "2";  // Value: "2"

        [FieldFixedLength(1)]
        public string ZBlanks1;  // All "Z" for Blank

        /// <summary>
        /// The converter receives the same width as FieldFixedLength, so when resizing a numeric
        /// field, change both numbers together.
        /// </summary>
        [FieldFixedLength(9)]
        [FieldConverter(typeof(IntegerFixedLengthConverter), 9)]
        public long ControlNumber;

        [FieldFixedLength(2)]
        public string ZBlanks2;  // All "Z" for Blank

        [FieldFixedLength(1)]
        public string FormType;

        [FieldFixedLength(1)]
        public string DocumentType;

        [FieldFixedLength(2)]
        public string ZBlanks3;  // All "Z" for Blank

        [FieldFixedLength(4)]
        public string TaxYear; // Year of return

        [FieldFixedLength(1)]
        public string ZBlanks4;  // All "Z" for Blank

        [FieldFixedLength(1)]
        public string PayerIdType;

        [FieldFixedLength(9)]
        public string WithholdingAgentEin;

        [FieldFixedLength(30)]
        public string WithholdingAgentName;

        [FieldFixedLength(35)]
        public string WithholdingAgentPostalAddressLine1;

        [FieldFixedLength(35)]
        public string WithholdingAgentPostalAddressLine2;

        [FieldFixedLength(13)]
        public string WithholdingAgentPostalCity;

        [FieldFixedLength(2)]
        public string WithholdingAgentPostalState;

        [FieldFixedLength(5)]
        public string WithholdingAgentPostalZip;

        [FieldFixedLength(4)]
        public string WithholdingAgentPostalZipExt;

        [FieldFixedLength(2)]
        public string ZBlanks5;  // All "Z" for Blank

        /// <summary>
        /// NumberOfDocuments fills positions 159-168, TotalAmountWithheld 169-183 and
        /// TotalAmountPaid 184-198, right after ZBlanks5 ends at 158.
        /// </summary>
        [FieldFixedLength(10)]
        [FieldConverter(typeof(IntegerFixedLengthConverter), 10)]
        public long NumberOfDocuments;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal TotalAmountWithheld;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal TotalAmountPaid;

        [FieldFixedLength(1)]
        public string TaxPayerType;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal PenaltyWithheld;

        /// <summary>
        /// These two flags are one-character numeric slots held as long, so only a single digit
        /// fits in each.
        /// </summary>
        [FieldFixedLength(1)]
        [FieldConverter(typeof(IntegerFixedLengthConverter), 1)]
        public long SpecialistPaidForPreparation;

        [FieldFixedLength(1)]
        [FieldConverter(typeof(IntegerFixedLengthConverter), 1)]
        public long SpecialistSelfEmployed;

        [FieldFixedLength(7)]
        public string RegistrationNo;

        [FieldFixedLength(30)]
        public string PreparerCompanyName;

        [FieldFixedLength(20)]
        public string PreparerFirstName;

        [FieldFixedLength(1)]
        public string PreparerMiddleName;

        [FieldFixedLength(30)]
        public string PreparerLastName;

        [FieldFixedLength(20)]
        public string PreparerMotherMaidenLastName;

        [FieldFixedLength(35)]
        public string PreparerStreet1;

        [FieldFixedLength(35)]
        public string PreparerStreet2;

        /// <summary>
        /// PreparerTown is 14 wide, one more than the 13-character WithholdingAgentPostalCity, so
        /// the two address blocks are not interchangeable.
        /// </summary>
        [FieldFixedLength(14)]
        public string PreparerTown;

        [FieldFixedLength(2)]
        public string PreparerState;

        [FieldFixedLength(5)]
        [FieldConverter(typeof(IntegerFixedLengthConverter), 5)]
        public long PreparerZipCode;

        [FieldFixedLength(4)]
        [FieldConverter(typeof(IntegerFixedLengthConverter), 4)]
        public long PreparerZipCodeExtension;

        /// <summary>
        /// ZBlanks6 covers positions 420 through 2445, almost the whole line. It pushes the last
        /// three fields into the final 55 characters.
        /// </summary>
        [FieldFixedLength(2026)]
        public string ZBlanks6;  // All "Z" for Blank

        /// <summary>
        /// ControlNumberOfOriginal480s sits at 2446-2454 and ReasonForChange at 2455-2494.
        /// </summary>
        [FieldFixedLength(9)]
        [FieldConverter(typeof(IntegerFixedLengthConverter), 9)]
        public long ControlNumberOfOriginal480s;

        [FieldFixedLength(40)]
        public string ReasonForChange;

        /// <summary>
        /// ZerosFiller1 closes the line at positions 2495-2500, the 2500th character.
        /// </summary>
        [FieldFixedLength(6)]
        [FieldConverter(typeof(IntegerFixedLengthConverter), 6)]
        public decimal ZerosFiller1;  // All zeros
    }
}
