/*
 * Describes one employee row of a comma-delimited text file that FileHelpers reads and writes,
 * with one column per public field in declaration order. Text columns are plain strings, while
 * boolean flags, optional dates and two decimal amounts pass through custom converters from the
 * Converters namespace. Every field uses QuoteMode.OptionalForRead, so a reader accepts each value
 * quoted or bare and a writer always wraps it in quotes.
 */
namespace RalmeVia.Module.PRPay24.Data.FileStructure.Export
{
    using FileHelpers;

    using RalmeVia.Module.PRPay24.Data.FileStructure.Converters;

    /// <summary>
    /// Field order is the column contract: inserting, removing or reordering any field below shifts
    /// every later column, so files written before such a change would load values into the wrong
    /// fields.
    /// </summary>
    [DelimitedRecord(",")]
    public class EmployeeTextExportStructure
    {
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string SSN;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string EmployerId;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string EmployeeNo;

        /// <summary>
        /// BooleanConverter does the parsing and formatting of this flag instead of FileHelpers'
        /// built-in bool handling, so the accepted text values are whatever that converter defines;
        /// every other bool field in this record uses the same converter.
        /// </summary>
        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(BooleanConverter))]
        public bool IsInactive;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string FirstName;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string MiddleName;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string LastName;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string SecondLastName;

        /// <summary>
        /// Declared nullable so a date column with no value can be held as null instead of a
        /// default DateTime; NullableDateConverter does the text conversion, and StartedPension,
        /// PaidSticker and HireDate follow the same pattern.
        /// </summary>
        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(NullableDateConverter))]
        public System.DateTime? BirthDate;

        /// <summary>
        /// Written values are always quoted, so a comma inside an address or name does not split
        /// the column, and FileHelpers doubles any embedded quote character; on read, a bare value
        /// that contains a comma is still split.
        /// </summary>
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string Address1;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string Address2;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string City;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string State;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string Zip;
        
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string MaritalStatus;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(BooleanConverter))]
        public bool ChauffeurInsurance;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(BooleanConverter))]
        public bool HouseholdEmployee;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string LicenseNo;

        /// <summary>
        /// Filler1 holds a column position as a plain string slot; removing it would move
        /// PensionAmount and every later field one column left, and Filler2 and Filler3 keep their
        /// positions the same way.
        /// </summary>
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string Filler1;

        /// <summary>
        /// Converted by DecimalOrZeroConverter with no extra constructor argument, unlike the
        /// amount fields of the payment records; HoursWorked is declared the same way.
        /// </summary>
        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter))]
        public decimal PensionAmount;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string CategoryCFSEId;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(BooleanConverter))]
        public bool AgriculturalEmployee;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string Filler2;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string Location;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string CompleteName;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(NullableDateConverter))]
        public System.DateTime? StartedPension;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(BooleanConverter))]
        public bool ChauffeurEmployee;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string Marbete;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(NullableDateConverter))]
        public System.DateTime? PaidSticker;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string LicensePlate;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(BooleanConverter))]
        public bool IsShareholder;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string Filler3;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(BooleanConverter))]
        public bool HasPartialWages;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string ExemptCode;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string ExemptCodeA;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string ExemptCodeB;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(BooleanConverter))]
        public bool ServicesRenderedQualifiedPhysicianAct142017;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(BooleanConverter))]
        public bool DomesticServices;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string OthersSelection;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string Others;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string NewEmployeeAct4;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string Email;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(NullableDateConverter))]
        public System.DateTime? HireDate;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string HireState;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(BooleanConverter))]
        public bool MedicalInsurance;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(BooleanConverter))]
        public bool ServicesRenderedInAgriculturalLabor;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(BooleanConverter))]
        public bool ServicesRenderedByMinisterOrMemberOfReligiousOrder;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(BooleanConverter))]
        public bool HealthProfessionalsUnderCC2001;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(BooleanConverter))]
        public bool DirectEmployment;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string EIN;

        [FieldQuoted(QuoteMode.OptionalForRead)]        
        [FieldConverter(typeof(DecimalOrZeroConverter))]
        public decimal HoursWorked;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(BooleanConverter))]
        public bool DirectEmploymentLeased;

        /// <summary>
        /// Last column of the record; fields appended after it leave existing positions unchanged,
        /// though files lacking the added column would then have fewer fields than the record
        /// expects.
        /// </summary>
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string CompensationByTeleworkerOption;
    }
}
