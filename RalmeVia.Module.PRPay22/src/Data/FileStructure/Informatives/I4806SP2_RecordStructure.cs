/*
 * Defines one 2500-character fixed-length line for FileHelpers, where each public field, in
 * declaration order, takes the next run of characters sized by its FieldFixedLength. The line
 * holds a header with the control number, form and document type and tax year. Next come the
 * withholding agent's identity, phone and two addresses, a count, and eleven 15-character amounts.
 * Preparer details follow, then filler, a reason and a zero block. Numeric fields go through the
 * converters, which are given the same width as their field. Widths add to 703 through RecordType,
 * and 1751 + 40 + 6 more reach 2500.
 */
using FileHelpers;
using RalmeVia.Module.PRPay22.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.Informatives
{
    /// <summary>
    /// Field order is the layout: inserting, removing or resizing any field shifts every later
    /// position and changes the 2500 total, so a filler width has to absorb any change to keep the
    /// line length.
    /// </summary>
    [FixedLengthRecord]
    public class I4806SP2_RecordStructure
    {
        [FieldFixedLength(1)] public string ZBlanks1;

        /// <summary>
        /// Positions 2-10; the converter's width argument repeats the FieldFixedLength value, so
        /// change both together.
        /// </summary>
        [FieldFixedLength(9)]
        [FieldConverter(typeof(IntegerFixedLengthConverter), 9)]
        public long ControlNumber;

        [FieldFixedLength(2)] public string ZBlanks2;
        /// <summary>
        /// Initialized to "I" so a newly built record carries this form code at position 13 without
        /// the caller setting it; reading a line assigns it from the input.
        /// </summary>
        [FieldFixedLength(1)] public string FormType = "I";

        [FieldFixedLength(1)] public string DocumentType;

        [FieldFixedLength(1)] public string ZBlanks3;
        [FieldFixedLength(1)] public string ZBlanks4;
        [FieldFixedLength(4)] public string TaxYear;
        [FieldFixedLength(5)] public string ZBlanks5;
        [FieldFixedLength(1)] public string PayerIdType;
        /// <summary>
        /// The agent block starts at 27 with this 20-character field, then the EIN at 47-55, two
        /// names, phone and postal address through 219.
        /// </summary>
        [FieldFixedLength(20)] public string WithholdingAgentBusinessType;
        [FieldFixedLength(9)] public string WithholdingAgentEin;
        [FieldFixedLength(30)] public string WithholdingAgentBusinessName;
        [FieldFixedLength(30)] public string WithholdingAgentName;
        [FieldFixedLength(10)] public string WithholdingAgentPhone;
        [FieldFixedLength(35)] public string WithholdingAgentPostalAddressLine1;
        [FieldFixedLength(35)] public string WithholdingAgentPostalAddressLine2;
        [FieldFixedLength(13)] public string WithholdingAgentPostalCity;
        [FieldFixedLength(2)] public string WithholdingAgentPostalState;
        [FieldFixedLength(5)] public string WithholdingAgentPostalZip;
        [FieldFixedLength(4)] public string WithholdingAgentPostalZipExt;
        [FieldFixedLength(2)] public string ZBlanks6;
        [FieldFixedLength(35)] public string WithholdingAgentPhysicalAddressLine1;
        [FieldFixedLength(35)] public string WithholdingAgentPhysicalAddressLine2;
        [FieldFixedLength(13)] public string WithholdingAgentPhysicalCity;
        [FieldFixedLength(2)] public string WithholdingAgentPhysicalState;
        [FieldFixedLength(5)] public string WithholdingAgentPhysicalZip;
        [FieldFixedLength(4)] public string WithholdingAgentPhysicalZipExt;
        [FieldFixedLength(1)] public string WithholdingAgentChangeOfAddress;
        [FieldFixedLength(6)] public string WithholdingAgentEmail;

        /// <summary>
        /// Positions 323-332, the only count in this block; the eleven 15-character amounts after
        /// it run from 333 to 497 (11 × 15 = 165).
        /// </summary>
        [FieldFixedLength(10)]
        [FieldConverter(typeof(IntegerFixedLengthConverter), 10)]
        public decimal TotalForms4806SP;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal ResponsibilityPaymentHealthProviders;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal ReimbursedExpenses;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal SpecialContributionProfessionalAdvisoryAct482013;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal PaymentsServicesIndividualsNotWithholding;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal PaymentsServicesCorporationsPartnerships;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal PaymentsServicesIndividualsWithholding;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal WithheldPaymentsServicesIndividualsWithholding;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal PaymentsServicesCorporationsPartnershipsWithholding;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15)]
        public decimal WithheldPaymentsServicesCorporationsPartnershipsWithholding;

        /// <summary>
        /// Same width as the nine amounts above, but the converter also receives true as a third
        /// argument; that argument is the only difference between these two totals and those
        /// fields.
        /// </summary>
        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15, true)]
        public decimal TotalAmountPaid;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(DecimalFixedLengthConverter), 15, true)]
        public decimal TotalAmountWithheld;

        /// <summary>
        /// One character each, at 498 and 499, so only single-digit values fit.
        /// </summary>
        [FieldFixedLength(1)]
        [FieldConverter(typeof(IntegerFixedLengthConverter), 1)]
        public long SpecialistPaidForPreparation;

        [FieldFixedLength(1)]
        [FieldConverter(typeof(IntegerFixedLengthConverter), 1)]
        public long SpecialistSelfEmployed;

        /// <summary>
        /// Preparer block spans 500-702: registration number, company, split name, street, town and
        /// state as text, then ZIP and extension as numbers.
        /// </summary>
        [FieldFixedLength(7)] public string RegistrationNo;
        [FieldFixedLength(30)] public string PreparerCompanyName;
        [FieldFixedLength(20)] public string PreparerFirstName;
        [FieldFixedLength(1)] public string PreparerMiddleName;
        [FieldFixedLength(30)] public string PreparerLastName;
        [FieldFixedLength(20)] public string PreparerMotherMaidenLastName;
        [FieldFixedLength(35)] public string PreparerStreet1;
        [FieldFixedLength(35)] public string PreparerStreet2;
        [FieldFixedLength(14)] public string PreparerTown;
        [FieldFixedLength(2)] public string PreparerState;

        /// <summary>
        /// ZIP and extension are separate long fields of 5 and 4 characters, so any text form with
        /// a dash between them has to be split and parsed before assignment.
        /// </summary>
        [FieldFixedLength(5)]
        [FieldConverter(typeof(IntegerFixedLengthConverter), 5)]
        public long PreparerZipCode;

        [FieldFixedLength(4)]
        [FieldConverter(typeof(IntegerFixedLengthConverter), 4)]
        public long PreparerZipCodeExtension;

        /// <summary>
        /// Position 703, defaulting to "1"; here it sits mid-line before the large filler, unlike
        /// I4806SPRecordStructure and I4807ARecordStructure where it is the last character.
        /// </summary>
        [FieldFixedLength(1)] public string RecordType = "1";

        /// <summary>
        /// Filler at 704-2454; its 1751 width is what brings the line to 2500 once the trailing 46
        /// characters are added.
        /// </summary>
        [FieldFixedLength(1751)] public string ZBlanks9;

        /// <summary>
        /// Reason at 2455-2494 and the six-character zero block at 2495-2500 close the line.
        /// </summary>
        [FieldFixedLength(40)] public string ReasonForChange;

        [FieldFixedLength(6)]
        [FieldConverter(typeof(IntegerFixedLengthConverter), 6)]
        public decimal ZerosFiller31;
    }
}
