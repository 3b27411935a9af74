/*
 * Describes one payment row of another comma-delimited layout for FileHelpers, adding its columns
 * to those inherited from PaymentBaseTextStructure. A leading account-number text column is
 * followed by single decimal amounts, then a block of four boolean flags, then more amounts, and
 * finally two columns named Line20 and Line21. Unlike the other payment layout, these amounts are
 * not paired, so each column stands alone. All decimals use DecimalOrZeroConverter built with
 * true, and all flags use BooleanConverter.
 */
using FileHelpers;
using RalmeVia.Module.PRPay22.Data.FileStructure.Converters;


namespace RalmeVia.Module.PRPay22.Data.FileStructure.Export
{
  /// <summary>
  /// Comma separator for the row; a value with an embedded comma stays in one column only when
  /// quoted.
  /// </summary>
  [DelimitedRecord(",")]
  public class PaymentI480_6DTextExportStructure : PaymentBaseTextStructure
  {
    /// <summary>
    /// The only text column in this class. As a string it passes through unparsed, whereas mapping
    /// it to a number would drop leading zeros such as those in 00123.
    /// </summary>
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public string BankAccountNo;
    /// <summary>
    /// First amount after the account number; like every decimal here, it is converted by
    /// DecimalOrZeroConverter constructed with true, so a non-nullable value is always present.
    /// </summary>
    [FieldConverter(typeof (DecimalOrZeroConverter), new object[] {true})]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public decimal AccumulatedGain;
    [FieldConverter(typeof (DecimalOrZeroConverter), new object[] {true})]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public decimal DistributionsAmountsSection1023_06j;
    [FieldConverter(typeof (DecimalOrZeroConverter), new object[] {true})]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public decimal CompensationInjuriesSection1031_01b;
    [FieldConverter(typeof (DecimalOrZeroConverter), new object[] {true})]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public decimal DistributionsNonDeductibleRetirementAccts;
    [FieldConverter(typeof (DecimalOrZeroConverter), new object[] {true})]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public decimal RentResidentialProperty;
    [FieldConverter(typeof (DecimalOrZeroConverter), new object[] {true})]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public decimal OtherPayments;
    /// <summary>
    /// OtherPayments, OtherPaymentsAlternativeTax and OtherPaymentsNotAlternativeTax are three
    /// independent columns; nothing in this class sums them or checks that they agree.
    /// </summary>
    [FieldConverter(typeof (DecimalOrZeroConverter), new object[] {true})]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public decimal OtherPaymentsAlternativeTax;
    [FieldConverter(typeof (DecimalOrZeroConverter), new object[] {true})]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public decimal OtherPaymentsNotAlternativeTax;
    /// <summary>
    /// The USA and PR interest amounts are separate adjacent columns; swapping their declaration
    /// order would swap which value each field receives.
    /// </summary>
    [FieldConverter(typeof (DecimalOrZeroConverter), new object[] {true})]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public decimal InterestObligationsUSA;
    [FieldConverter(typeof (DecimalOrZeroConverter), new object[] {true})]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public decimal InterestObligationsPR;
    [FieldConverter(typeof (DecimalOrZeroConverter), new object[] {true})]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public decimal InterestMortgage;
    [FieldConverter(typeof (DecimalOrZeroConverter), new object[] {true})]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public decimal InterestMortgageSubjectAlternativeTax;
    [FieldConverter(typeof (DecimalOrZeroConverter), new object[] {true})]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public decimal OtherInterest;
    [FieldConverter(typeof (DecimalOrZeroConverter), new object[] {true})]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public decimal OtherInterestSubjectAlternativeTax;
    [FieldConverter(typeof (DecimalOrZeroConverter), new object[] {true})]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public decimal OtherInterestNotSubjectAlternateBasicTax;
    [FieldConverter(typeof (DecimalOrZeroConverter), new object[] {true})]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public decimal DividendsCooperative;
    [FieldConverter(typeof (DecimalOrZeroConverter), new object[] {true})]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public decimal DividendsCooperativeAlternativeTax;
    [FieldConverter(typeof (DecimalOrZeroConverter), new object[] {true})]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public decimal DividendsInternationalInsurer;
    /// <summary>
    /// DebtDischarge is the amount just before the block of four flags; inserting a column anywhere
    /// in this stretch moves the flags and every field after them.
    /// </summary>
    [FieldConverter(typeof (DecimalOrZeroConverter), new object[] {true})]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public decimal DebtDischarge;
    /// <summary>
    /// Flags are non-nullable bool, so BooleanConverter must produce true or false for each. Their
    /// declaration order fixes which flag reads which column.
    /// </summary>
    [FieldConverter(typeof (BooleanConverter))]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public bool Bankruptcy;
    [FieldConverter(typeof (BooleanConverter))]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public bool Insolvence;
    [FieldConverter(typeof (BooleanConverter))]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public bool StudentLoan;
    [FieldConverter(typeof (BooleanConverter))]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public bool MortgageLoan;
    /// <summary>
    /// Decimal amounts resume after the flags and keep the same converter and argument as the
    /// earlier amounts.
    /// </summary>
    [FieldConverter(typeof (DecimalOrZeroConverter), new object[] {true})]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public decimal DividendsExemptBusinessesNotAlternateBasicTax;
    [FieldConverter(typeof (DecimalOrZeroConverter), new object[] {true})]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public decimal DividendsAct142017;
    [FieldConverter(typeof (DecimalOrZeroConverter), new object[] {true})]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public decimal OtherDividends;
    [FieldConverter(typeof (DecimalOrZeroConverter), new object[] {true})]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public decimal OtherDividendsAlternateBasicTax;
    [FieldConverter(typeof (DecimalOrZeroConverter), new object[] {true})]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public decimal OtherDividendsNotAlternateBasicTax;
    /// <summary>
    /// Section numbers in these names are used as they stand; they do not affect conversion or
    /// position.
    /// </summary>
    [FieldConverter(typeof (DecimalOrZeroConverter), new object[] {true})]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public decimal InterestOnBondsNotesOrOtherSection607056H;
    [FieldConverter(typeof (DecimalOrZeroConverter), new object[] {true})]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public decimal DividendsFromExemptBusinessUnderSection607056E;
    /// <summary>
    /// Line20 and Line21 are the last two columns. Appending after Line21 is the only change that
    /// leaves every earlier position intact.
    /// </summary>
    [FieldConverter(typeof (DecimalOrZeroConverter), new object[] {true})]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public decimal Line20;
    [FieldConverter(typeof (DecimalOrZeroConverter), new object[] {true})]
    [FieldQuoted(QuoteMode.OptionalForRead)]
    public decimal Line21;
  }
}
