/*
 * Maps one 2500-column fixed-width text line for form type "A" to and from an object. FileHelpers
 * places each public field on the next run of columns in declaration order. Strings carry text and
 * blank runs, and numeric fields pass through the project's integer and decimal fixed-length
 * converters, each given its width. The leading 365 columns, the monthly block and the preparer
 * block are laid out like the form "B" record. This layout has seven amount fields before the form
 * count instead of three, so everything after them sits 48 columns later, and the blank run
 * shrinks from 1680 to 1632 to keep the total at 2500.
 */
using FileHelpers;
using RalmeVia.Module.PRPay22.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.Informatives
{
    /// <summary>
    /// Column positions come from declaration order and the widths before each field. Changing any
    /// field's width or moving it shifts every field after it. As written, the record ends exactly
    /// at column 2500.
    /// </summary>
    [FixedLengthRecord]
    class I4807B1_7_RecordStructure
    {
        [FieldFixedLength(1)]
        public string ZBlanks1;

        /// <summary>
        /// Takes columns 2 to 10 and is held as a long via the integer converter at width 9.
        /// </summary>
        [FieldFixedLength(9), FieldConverter(typeof(IntegerFixedLengthConverter), 9)]
        public long ControlNumber;

        [FieldFixedLength(2)]
        public string ZBlanks2;

        [FieldFixedLength(1)]
        public string DocumentType;

        [FieldFixedLength(1)]
        public string ZBlanks3;

        [FieldFixedLength(1)]
        public string ZBlanks4;

        [FieldFixedLength(4)]
        public string TaxYear;

        [FieldFixedLength(5)]
        public string ZBlanks5;

        [FieldFixedLength(1)]
        public string PayerIdType;

        [FieldFixedLength(20)]
        public string WithholdingAgentBusinessType;

        [FieldFixedLength(9)]
        public string WithholdingAgentEin;

        [FieldFixedLength(30)]
        public string WithholdingAgentBusinessName;

        [FieldFixedLength(30)]
        public string WithholdingAgentName;

        [FieldFixedLength(10)]
        public string WithholdingAgentPhone;

        /// <summary>
        /// The postal address runs from 125 to 218. ZBlanks6 leaves columns 219 and 220 blank
        /// before the physical address, which runs from 221 to 314.
        /// </summary>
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
        public string ZBlanks6;

        [FieldFixedLength(35)]
        public string WithholdingAgentPhysicalAddressLine1;

        [FieldFixedLength(35)]
        public string WithholdingAgentPhysicalAddressLine2;

        [FieldFixedLength(13)]
        public string WithholdingAgentPhysicalCity;

        [FieldFixedLength(2)]
        public string WithholdingAgentPhysicalState;

        [FieldFixedLength(5)]
        public string WithholdingAgentPhysicalZip;

        [FieldFixedLength(4)]
        public string WithholdingAgentPhysicalZipExt;

        [FieldFixedLength(1)]
        public string WithholdingAgentChangeOfAddress;

        [FieldFixedLength(50)]
        public string WithholdingAgentEmail;

        /// <summary>
        /// Seven 12-column amounts take columns 366 to 449. Each passes an extra true argument to
        /// the decimal converter, which the monthly fields do not.
        /// </summary>
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal Interests17Prc;

        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal IncomeFromSourcesWithingPr17Prc;

        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal IncomeFromGovermentPensioners;

        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal IncomeFromEligibleDistributionsReasonExtremeEconomicEmergency;

        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal Nonresidents;

        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal PenaltyWithheld;

        /// <summary>
        /// The record does not add up the six amounts above, so Total is written exactly as
        /// assigned.
        /// </summary>
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12, true)]
        public decimal Total;

        /// <summary>
        /// Takes columns 450 to 459. It is typed decimal but converted by the integer converter at
        /// width 10.
        /// </summary>
        [FieldFixedLength(10), FieldConverter(typeof(IntegerFixedLengthConverter), 10)]
        public decimal TotalForms;

        /// <summary>
        /// The twelve months and MonthTotal take 156 columns, from 460 to 615. This is the form "B"
        /// block shifted by 48 columns.
        /// </summary>
        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal January;

        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal February;

        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal March;

        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal April;

        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal May;

        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal June;

        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal July;

        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal August;

        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal September;

        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal October;

        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal November;

        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal December;

        [FieldFixedLength(12), FieldConverter(typeof(DecimalFixedLengthConverter), 12)]
        public decimal MonthTotal;

        /// <summary>
        /// One-digit numeric fields at columns 616 and 617.
        /// </summary>
        [FieldFixedLength(1), FieldConverter(typeof(IntegerFixedLengthConverter), 1)]
        public long SpecialistPaidForPreparation;

        [FieldFixedLength(1), FieldConverter(typeof(IntegerFixedLengthConverter), 1)]
        public long SpecialistSelfEmployed;

        /// <summary>
        /// The preparer block takes columns 618 to 820. The ZIP (812 to 816) and extension (817 to
        /// 820) are stored as longs rather than text.
        /// </summary>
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

        [FieldFixedLength(14)]
        public string PreparerTown;

        [FieldFixedLength(2)]
        public string PreparerState;

        [FieldFixedLength(5), FieldConverter(typeof(IntegerFixedLengthConverter), 5)]
        public long PreparerZipCode;

        [FieldFixedLength(4), FieldConverter(typeof(IntegerFixedLengthConverter), 4)]
        public long PreparerZipCodeExtension;

        /// <summary>
        /// Blank columns 821 to 2452. This width is 48 less than in the form "B" record because of
        /// the four extra 12-column amount fields above. Any resize elsewhere must be offset here.
        /// </summary>
        [FieldFixedLength(1632)]
        public string ZBlanks7;

        [FieldFixedLength(40)]
        public string ReasonForChange;

        /// <summary>
        /// Columns 2493 to 2498, a decimal read and written through the integer converter at width
        /// 6.
        /// </summary>
        [FieldFixedLength(6), FieldConverter(typeof(IntegerFixedLengthConverter), 6)]
        public decimal ZerosFiller1;

        /// <summary>
        /// A newly built record writes "A" and "1" in columns 2499 and 2500. Reading a line
        /// replaces both values with the file's text.
        /// </summary>
        [FieldFixedLength(1)]
        public string FormType = "A";

        [FieldFixedLength(1)]
        public string RecordType = "1";
    }
}
