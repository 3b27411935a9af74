/*
 * Defines the comma-separated column layout of a payment record for FileHelpers. After the base
 * type's columns it holds a type id, a customer number and ten fixed slots, each an account number
 * followed by two decimal amounts. The slots always take 30 columns, so a record with fewer
 * accounts still writes every slot, and there is no column for an eleventh account. The import
 * class inherits the whole layout and adds a trailing optional array that takes any surplus
 * columns.
 */
using FileHelpers;

namespace RalmeVia.Module.PRPay22.Data.FileStructure {
	/// <summary>
	/// Columns follow declaration order after the base type's. Counting this class's columns from
	/// 1, account slot n starts at column 3n: slot 3's account number is column 9, and slot 10's
	/// interest amount is column 32, the last.
	/// </summary>
	[DelimitedRecord(",")]
	public class PaymentI480_7DTextExportStructure : PaymentBaseTextStructure {
		/// <summary>
		/// Identifiers are kept as plain strings, so their text passes through without conversion.
		/// Reading accepts them with or without quotes.
		/// </summary>
		[FieldQuoted(QuoteMode.OptionalForRead)]
		public string TypeId;

		[FieldQuoted(QuoteMode.OptionalForRead)]
		public string CustomerNumber;

		[FieldQuoted(QuoteMode.OptionalForRead)]
		public string AccountNumber1;

		/// <summary>
		/// All twenty amounts in this class use DecimalOrZeroConverter with the same true argument.
		/// New amount columns should copy both attributes to match.
		/// </summary>
		[FieldQuoted(QuoteMode.OptionalForRead)]
		[FieldConverter(typeof(Converters.DecimalOrZeroConverter), true)]
		public decimal TotalPaymentReceivedLine1;

		[FieldQuoted(QuoteMode.OptionalForRead)]
		[FieldConverter(typeof(Converters.DecimalOrZeroConverter), true)]
		public decimal AmountConstituteInterest1;

		/// <summary>
		/// Slots 2 to 10 repeat slot 1's account, total, interest order exactly. Swapping a slot's
		/// two decimal fields would still compile and parse, but it would silently exchange their
		/// values in files.
		/// </summary>
		[FieldQuoted(QuoteMode.OptionalForRead)]
		public string AccountNumber2;

		[FieldQuoted(QuoteMode.OptionalForRead)]
		[FieldConverter(typeof(Converters.DecimalOrZeroConverter), true)]
		public decimal TotalPaymentReceivedLine2;

		[FieldQuoted(QuoteMode.OptionalForRead)]
		[FieldConverter(typeof(Converters.DecimalOrZeroConverter), true)]
		public decimal AmountConstituteInterest2;

		[FieldQuoted(QuoteMode.OptionalForRead)]
		public string AccountNumber3;

		[FieldQuoted(QuoteMode.OptionalForRead)]
		[FieldConverter(typeof(Converters.DecimalOrZeroConverter), true)]
		public decimal TotalPaymentReceivedLine3;

		[FieldQuoted(QuoteMode.OptionalForRead)]
		[FieldConverter(typeof(Converters.DecimalOrZeroConverter), true)]
		public decimal AmountConstituteInterest3;

		[FieldQuoted(QuoteMode.OptionalForRead)]
		public string AccountNumber4;

		[FieldQuoted(QuoteMode.OptionalForRead)]
		[FieldConverter(typeof(Converters.DecimalOrZeroConverter), true)]
		public decimal TotalPaymentReceivedLine4;

		[FieldQuoted(QuoteMode.OptionalForRead)]
		[FieldConverter(typeof(Converters.DecimalOrZeroConverter), true)]
		public decimal AmountConstituteInterest4;

		[FieldQuoted(QuoteMode.OptionalForRead)]
		public string AccountNumber5;

		[FieldQuoted(QuoteMode.OptionalForRead)]
		[FieldConverter(typeof(Converters.DecimalOrZeroConverter), true)]
		public decimal TotalPaymentReceivedLine5;

		[FieldQuoted(QuoteMode.OptionalForRead)]
		[FieldConverter(typeof(Converters.DecimalOrZeroConverter), true)]
		public decimal AmountConstituteInterest5;

		[FieldQuoted(QuoteMode.OptionalForRead)]
		public string AccountNumber6;

		[FieldQuoted(QuoteMode.OptionalForRead)]
		[FieldConverter(typeof(Converters.DecimalOrZeroConverter), true)]
		public decimal TotalPaymentReceivedLine6;

		[FieldQuoted(QuoteMode.OptionalForRead)]
		[FieldConverter(typeof(Converters.DecimalOrZeroConverter), true)]
		public decimal AmountConstituteInterest6;

		[FieldQuoted(QuoteMode.OptionalForRead)]
		public string AccountNumber7;

		[FieldQuoted(QuoteMode.OptionalForRead)]
		[FieldConverter(typeof(Converters.DecimalOrZeroConverter), true)]
		public decimal TotalPaymentReceivedLine7;

		[FieldQuoted(QuoteMode.OptionalForRead)]
		[FieldConverter(typeof(Converters.DecimalOrZeroConverter), true)]
		public decimal AmountConstituteInterest7;

		[FieldQuoted(QuoteMode.OptionalForRead)]
		public string AccountNumber8;

		[FieldQuoted(QuoteMode.OptionalForRead)]
		[FieldConverter(typeof(Converters.DecimalOrZeroConverter), true)]
		public decimal TotalPaymentReceivedLine8;

		[FieldQuoted(QuoteMode.OptionalForRead)]
		[FieldConverter(typeof(Converters.DecimalOrZeroConverter), true)]
		public decimal AmountConstituteInterest8;

		[FieldQuoted(QuoteMode.OptionalForRead)]
		public string AccountNumber9;

		[FieldQuoted(QuoteMode.OptionalForRead)]
		[FieldConverter(typeof(Converters.DecimalOrZeroConverter), true)]
		public decimal TotalPaymentReceivedLine9;

		[FieldQuoted(QuoteMode.OptionalForRead)]
		[FieldConverter(typeof(Converters.DecimalOrZeroConverter), true)]
		public decimal AmountConstituteInterest9;

		[FieldQuoted(QuoteMode.OptionalForRead)]
		public string AccountNumber10;

		[FieldQuoted(QuoteMode.OptionalForRead)]
		[FieldConverter(typeof(Converters.DecimalOrZeroConverter), true)]
		public decimal TotalPaymentReceivedLine10;

		[FieldQuoted(QuoteMode.OptionalForRead)]
		[FieldConverter(typeof(Converters.DecimalOrZeroConverter), true)]
		public decimal AmountConstituteInterest10;
	}

	/// <summary>
	/// Holds the same columns as the export layout. The optional array absorbs anything after
	/// AmountConstituteInterest10 so longer rows still parse, and rows without extras are accepted
	/// as well.
	/// </summary>
	[DelimitedRecord(",")]
	public class PaymentI480_7DTextImportStructure : PaymentI480_7DTextExportStructure {
		// import only
		[FieldOptional]
		public string[] AdditionalGarbage;
	}
}
