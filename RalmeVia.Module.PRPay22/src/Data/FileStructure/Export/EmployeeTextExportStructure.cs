/*
 * Describes one employee row of a comma-delimited text file for the FileHelpers engine, which maps
 * each text line to an instance of this class and back. Columns follow the order in which the
 * public fields are declared, so a value's position, not its name, ties it to a field. Every field
 * is quoted on write and may be quoted or bare on read. Booleans, dates and the two amounts go
 * through converters from the module's Converters namespace, while the category id uses
 * FileHelpers' built-in Int32 converter.
 */
using System;
using FileHelpers;
using RalmeVia.Module.PRPay22.Data.FileStructure.Converters;


namespace RalmeVia.Module.PRPay22.Data.FileStructure.Export
{
  /// <summary>
  /// Comma is the only separator, so a bare value containing a comma is split into two columns on
  /// read; the quoting applied on write keeps such values in one column.
  /// </summary>
  [DelimitedRecord(",")]
  public class EmployeeTextExportStructure
  {
    /// <summary>
    /// First column. With OptionalForRead, FileHelpers encloses the value in double quotes when
    /// writing and strips them on read when present; every field below repeats this pattern.
    /// </summary>
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public string SSN;
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public string EmployerId;
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public string EmployeeNo;
    /// <summary>
    /// A bool has no empty state, so each boolean column here relies on BooleanConverter to produce
    /// true or false from the text.
    /// </summary>
    [FieldConverter(typeof (BooleanConverter))]
    [FieldQuoted(QuoteMode.OptionalForRead)]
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
    /// DateTime? lets the record hold no date; NullableDateConverter handles the text for this
    /// column and the other three DateTime? columns.
    /// </summary>
    [FieldConverter(typeof (NullableDateConverter))]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public DateTime? BirthDate;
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
    [FieldConverter(typeof (BooleanConverter))]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public bool ChauffeurInsurance;
    [FieldConverter(typeof (BooleanConverter))]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public bool HouseholdEmployee;
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public string LicenseNo;
    /// <summary>
    /// Filler columns have no mapped meaning here but still hold a slot: removing Filler1 would
    /// make PensionAmount, now column 20, read column 19, which in existing files holds the filler
    /// text.
    /// </summary>
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public string Filler1;
    /// <summary>
    /// A non-nullable Decimal, so the field always holds a value; DecimalOrZeroConverter is built
    /// here with no argument, unlike the payment records, which pass true.
    /// </summary>
    [FieldConverter(typeof (DecimalOrZeroConverter))]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public Decimal PensionAmount;
    /// <summary>
    /// The only field using a FileHelpers built-in converter; ConverterKind.Int32 names the integer
    /// conversion while the field itself is int?.
    /// </summary>
    [FieldConverter(ConverterKind.Int32)]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public int? CategoryCFSEId;
    [FieldConverter(typeof (BooleanConverter))]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public bool AgriculturalEmployee;
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public string Filler2;
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public string Location;
    /// <summary>
    /// Stored as its own column beside the four name parts above; nothing in this class builds it
    /// from them or keeps them in step.
    /// </summary>
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public string CompleteName;
    [FieldConverter(typeof (NullableDateConverter))]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public DateTime? StartedPension;
    [FieldConverter(typeof (BooleanConverter))]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public bool ChauffeurEmployee;
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public string Marbete;
    [FieldConverter(typeof (NullableDateConverter))]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public DateTime? PaidSticker;
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public string LicensePlate;
    [FieldConverter(typeof (BooleanConverter))]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public bool IsShareholder;
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public string Filler3;
    [FieldConverter(typeof (BooleanConverter))]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public bool HasPartialWages;
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public string ExemptCode;
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public string ExemptCodeA;
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public string ExemptCodeB;
    [FieldConverter(typeof (BooleanConverter))]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public bool ServicesRenderedQualifiedPhysicianAct142017;
    [FieldConverter(typeof (BooleanConverter))]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public bool DomesticServices;
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public string OthersSelection;
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public string Others;
    /// <summary>
    /// Plain text, unlike the flags around it, so its value passes through with no boolean
    /// conversion.
    /// </summary>
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public string NewEmployeeAct4;
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public string Email;
    [FieldConverter(typeof (NullableDateConverter))]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public DateTime? HireDate;
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public string HireState;
    [FieldConverter(typeof (BooleanConverter))]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public bool MedicalInsurance;
    [FieldConverter(typeof (BooleanConverter))]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public bool ServicesRenderedInAgriculturalLabor;
    [FieldConverter(typeof (BooleanConverter))]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public bool ServicesRenderedByMinisterOrMemberOfReligiousOrder;
    [FieldConverter(typeof (BooleanConverter))]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public bool HealthProfessionalsUnderCC2001;
    [FieldConverter(typeof (BooleanConverter))]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public bool DirectEmployment;
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public string EIN;
    /// <summary>
    /// Last column: appending new fields after it is the only change that leaves the position of
    /// every existing column intact.
    /// </summary>
    [FieldConverter(typeof (DecimalOrZeroConverter))]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public Decimal HoursWorked;
  }
}
