/*
 * Describes one payment row of a comma-delimited file for FileHelpers, extending
 * PaymentBaseTextStructure so the record carries the inherited columns plus the amounts declared
 * here. Most amounts come in Paid and Withheld pairs, each pair filling two adjacent columns in
 * declaration order, followed by two columns named as percents and three single amounts. Every
 * field here is a non-nullable decimal read and written through DecimalOrZeroConverter built with
 * the argument true. Every value is quoted on write but may be bare on read.
 */
using FileHelpers;
using RalmeVia.Module.PRPay22.Data.FileStructure.Converters;


namespace RalmeVia.Module.PRPay22.Data.FileStructure.Export
{
  /// <summary>
  /// Comma separates the columns; a value containing a comma stays in one column only when it is
  /// quoted.
  /// </summary>
  [DelimitedRecord(",")]
  public class PaymentI480_6CTextExportStructure : PaymentBaseTextStructure
  {
    /// <summary>
    /// The object array is handed to DecimalOrZeroConverter's constructor, so every amount in this
    /// class is converted with the same argument true. The employee record instead uses the
    /// parameterless form.
    /// </summary>
    [FieldConverter(typeof (DecimalOrZeroConverter), new object[] {true})]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public decimal PaidSalariesWagesCompensations;
    /// <summary>
    /// Withheld follows its Paid partner. Keep each pair adjacent and in Paid-then-Withheld order,
    /// because column position, not the name, decides which value lands in which field.
    /// </summary>
    [FieldConverter(typeof (DecimalOrZeroConverter), new object[] {true})]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public decimal WithheldSalariesWagesCompensations;
    [FieldConverter(typeof (DecimalOrZeroConverter), new object[] {true})]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public decimal PaidCompensationPaidByIntlAsscFedSportTeam;
    [FieldConverter(typeof (DecimalOrZeroConverter), new object[] {true})]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public decimal WithheldCompensationPaidByIntlAsscFedSportTeam;
    [FieldConverter(typeof (DecimalOrZeroConverter), new object[] {true})]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public decimal PaidSaleOfProperty;
    [FieldConverter(typeof (DecimalOrZeroConverter), new object[] {true})]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public decimal WithheldSaleOfProperty;
    /// <summary>
    /// PaidDividends is its own column, distinct from PaidDividends10 and PaidDividends15 further
    /// down; this class neither sums nor links the three.
    /// </summary>
    [FieldConverter(typeof (DecimalOrZeroConverter), new object[] {true})]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public decimal PaidDividends;
    [FieldConverter(typeof (DecimalOrZeroConverter), new object[] {true})]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public decimal WithheldDividends;
    [FieldConverter(typeof (DecimalOrZeroConverter), new object[] {true})]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public decimal PaidRoyalties;
    [FieldConverter(typeof (DecimalOrZeroConverter), new object[] {true})]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public decimal WithheldRoyalties;
    /// <summary>
    /// A separate pair from PaidRoyalties and WithheldRoyalties above; each royalty amount gets its
    /// own column rather than a shared total.
    /// </summary>
    [FieldConverter(typeof (DecimalOrZeroConverter), new object[] {true})]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public decimal PaidRoyaltiesGreater10Pct;
    [FieldConverter(typeof (DecimalOrZeroConverter), new object[] {true})]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public decimal WithheldRoyaltiesGreater10Pct;
    [FieldConverter(typeof (DecimalOrZeroConverter), new object[] {true})]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public decimal PaidInterest;
    [FieldConverter(typeof (DecimalOrZeroConverter), new object[] {true})]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public decimal WithheldInterest;
    [FieldConverter(typeof (DecimalOrZeroConverter), new object[] {true})]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public decimal PaidRents;
    [FieldConverter(typeof (DecimalOrZeroConverter), new object[] {true})]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public decimal WithheldRents;
    [FieldConverter(typeof (DecimalOrZeroConverter), new object[] {true})]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public decimal PaidPublicShows;
    [FieldConverter(typeof (DecimalOrZeroConverter), new object[] {true})]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public decimal WithheldPublicShows;
    /// <summary>
    /// The Others pair is a column of its own, apart from OtherPaymentsNotSubjectWithholding at the
    /// end of the record.
    /// </summary>
    [FieldConverter(typeof (DecimalOrZeroConverter), new object[] {true})]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public decimal PaidOthers;
    [FieldConverter(typeof (DecimalOrZeroConverter), new object[] {true})]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public decimal WithheldOthers;
    [FieldConverter(typeof (DecimalOrZeroConverter), new object[] {true})]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public decimal PaidDividends10;
    [FieldConverter(typeof (DecimalOrZeroConverter), new object[] {true})]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public decimal WithheldDividends10;
    [FieldConverter(typeof (DecimalOrZeroConverter), new object[] {true})]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public decimal PaidDividends15;
    [FieldConverter(typeof (DecimalOrZeroConverter), new object[] {true})]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public decimal WithheldDividends15;
    /// <summary>
    /// Last Paid and Withheld pair; the fields after it stand alone without a withheld partner.
    /// </summary>
    [FieldConverter(typeof (DecimalOrZeroConverter), new object[] {true})]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public decimal PaidServicesRenderedIndependentContractors;
    [FieldConverter(typeof (DecimalOrZeroConverter), new object[] {true})]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public decimal WithheldServicesRenderedIndependentContractors;
    /// <summary>
    /// DividendsPercent and RoyaltiesPercent go through the same decimal converter as the money
    /// columns, so despite their names they are parsed and formatted the same way.
    /// </summary>
    [FieldConverter(typeof (DecimalOrZeroConverter), new object[] {true})]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public decimal DividendsPercent;
    [FieldConverter(typeof (DecimalOrZeroConverter), new object[] {true})]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public decimal RoyaltiesPercent;
    /// <summary>
    /// The name is used as it stands. Renaming the field leaves the file layout unchanged because
    /// FileHelpers matches by position, but moving the field shifts every later column.
    /// </summary>
    [FieldConverter(typeof (DecimalOrZeroConverter), new object[] {true})]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public decimal ProfesionalAndAdvisorAct48;
    [FieldConverter(typeof (DecimalOrZeroConverter), new object[] {true})]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public decimal PaymentsForServicesRenderedOutsideOfPuertoRico;
    /// <summary>
    /// Final column of this layout. New fields belong after it so that existing files keep their
    /// column positions.
    /// </summary>
    [FieldConverter(typeof (DecimalOrZeroConverter), new object[] {true})]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public decimal OtherPaymentsNotSubjectWithholding;
  }
}
