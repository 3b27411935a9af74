/*
 * Lays out a 550-character fixed-length line of employer data for FileHelpers. It holds an
 * identification number, name, postal and physical addresses, phone, two dates and a contact
 * email, followed by ten 13-character totals, a nine-digit count, one more 13-character amount, a
 * contact name and the identifier. Columns follow declaration order, so the 355 text characters
 * come first and the totals start at 356.
 */
using System;

using FileHelpers;

using RalmeVia.Module.PRPay22.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.W2CForm {
  /// <summary>
  /// Moving or resizing any field shifts all the following columns, including the trailing
  /// identifier.
  /// </summary>
  [FixedLengthRecord()]
  public class HaciendaPARecordStructure {
    /// <summary>
    /// Characters 1 to 9.
    /// </summary>
    [FieldFixedLength(9)]
    public string EmployerEin;

    [FieldFixedLength(57)]
    public string EmployerName;

    [FieldFixedLength(40)]
    public string EmployerPostalAddressLine1;

    [FieldFixedLength(40)]
    public string EmployerPostalAddressLine2;

    [FieldFixedLength(20)]
    public string EmployerPostalCity;

    [FieldFixedLength(2)]
    public string EmployerPostalState;

    [FieldFixedLength(5)]
    public string EmployerPostalZip;

    [FieldFixedLength(4)]
    public string EmployerPostalZipExt;

    [FieldFixedLength(10)]
    public string Phone;

    /// <summary>
    /// Eight characters (188 to 195), read and written as two-digit month, two-digit day and
    /// four-digit year with no separators.
    /// </summary>
    [FieldFixedLength(8)]
    [FieldConverter(ConverterKind.Date, "MMddyyyy")]
    public DateTime? BeginOperationsDate;

    [FieldFixedLength(8)]
    [FieldConverter(ConverterKind.Date, "MMddyyyy")]
    public DateTime? CeaseOperationsDate;

    [FieldFixedLength(40)]
    public string EmployerPhysicalAddressLine1;

    [FieldFixedLength(40)]
    public string EmployerPhysicalAddressLine2;

    [FieldFixedLength(20)]
    public string EmployerPhysicalCity;

    [FieldFixedLength(2)]
    public string EmployerPhysicalState;

    [FieldFixedLength(5)]
    public string EmployerPhysicalZip;

    [FieldFixedLength(4)]
    public string EmployerPhysicalZipExt;

    [FieldFixedLength(40)]
    public string ContactEmail;

    [FieldFixedLength(1)]
    public string Amended499R3Indicator;

    /// <summary>
    /// Characters 356 to 368. Each following 13-character total starts 13 later, so
    /// ExemptSalaries499R3 holds 473 to 485 and Zeroes1 holds 486 to 498.
    /// </summary>
    [FieldFixedLength(13)]
    [FieldConverter(typeof(DecimalFixedLengthConverter),
      13)]
    public decimal Wages499R3;

    [FieldFixedLength(13)]
    [FieldConverter(typeof(DecimalFixedLengthConverter),
      13)]
    public decimal Commissions499R3;

    [FieldFixedLength(13)]
    [FieldConverter(typeof(DecimalFixedLengthConverter),
      13)]
    public decimal Allowances499R3;

    [FieldFixedLength(13)]
    [FieldConverter(typeof(DecimalFixedLengthConverter),
      13)]
    public decimal Tips499R3;

    [FieldFixedLength(13)]
    [FieldConverter(typeof(DecimalFixedLengthConverter),
      13)]
    public decimal Total499R3;

    [FieldFixedLength(13)]
    [FieldConverter(typeof(DecimalFixedLengthConverter),
      13)]
    public decimal Reimbursement499R3;

    [FieldFixedLength(13)]
    [FieldConverter(typeof(DecimalFixedLengthConverter),
      13)]
    public decimal Withholding499R3;

    [FieldFixedLength(13)]
    [FieldConverter(typeof(DecimalFixedLengthConverter),
      13)]
    public decimal Retirement499R3;

    [FieldFixedLength(13)]
    [FieldConverter(typeof(DecimalFixedLengthConverter),
      13)]
    public decimal Coda499R3;

    [FieldFixedLength(13)]
    [FieldConverter(typeof(DecimalFixedLengthConverter),
      13)]
    public decimal ExemptSalaries499R3;

    [FieldFixedLength(13)]
    [FieldConverter(typeof(DecimalFixedLengthConverter),
      13)]
    public decimal Zeroes1;

    /// <summary>
    /// Characters 499 to 507. Its converter gets the same width, 9, as FieldFixedLength.
    /// </summary>
    [FieldFixedLength(9)]
    [FieldConverter(typeof(IntegerFixedLengthConverter),
      9)]
    public int TotalW2FormsIn499R3;

    [FieldFixedLength(13)]
    [FieldConverter(typeof(DecimalFixedLengthConverter),
      13)]
    public decimal SavingProgram499R3;

    /// <summary>
    /// Characters 521 to 548, right before the identifier.
    /// </summary>
    [FieldFixedLength(28)]
    public string ContactName;

    /// <summary>
    /// New instances get this value, which ends each written line. Reading assigns it from
    /// characters 549 to 550.
    /// </summary>
    [FieldFixedLength(2)]
    public string RecordIdentifier = "PA";
  }
}
