/*
 * Describes a comma-delimited FileHelpers record for a payment row. After the inherited base
 * columns come six plain text columns, then a credit-or-debit-card amount and an
 * other-transactions amount for each month from January to December, and finally two yearly
 * totals. The monthly amounts and the totals go through DecimalOrZeroConverter, while the
 * identifying, fee and count fields are carried as strings with no converter.
 */
using FileHelpers;
using RalmeVia.Module.PRPay22.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.Export
{
	/// <summary>
	/// Columns are split on commas and matched to fields in declaration order. The months must stay
	/// in order from January, with the card amount before the other-transactions amount, or the
	/// file layout changes.
	/// </summary>
	[DelimitedRecord(",")]
	public class PaymentI480_6GTextExportStructure : PaymentBaseTextStructure
	{
		/// <summary>
		/// These string fields have no FieldQuoted attribute, so their text goes to the file
		/// without enclosing quotes.
		/// </summary>
		public string IdentificationNo;
		public string ReceiverAccountNumber;

		public string MerchantCategoryCode;    // 9-  Merchant category

		public string MerchantAccount;    // 10- Merchant account#

		/// <summary>
		/// The processing fee and the transaction count are strings rather than decimals, so
		/// DecimalOrZeroConverter does not apply to them and their text moves to and from the file
		/// unchanged.
		/// </summary>
		public string PaymentsProcessingFee;   // 11- Total processing fees

		public string NumberOfPaymentTransactions; // 12- No. of payment transactions


		/// <summary>
		/// Each monthly amount is read whether or not it is quoted, and the true argument is passed
		/// to the constructor of DecimalOrZeroConverter.
		/// </summary>
		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal JanuaryCreditOrDebitCards;

		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal JanuaryOtherTransactions;


		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal FebruaryCreditOrDebitCards;

		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal FebruaryOtherTransactions;


		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal MarchCreditOrDebitCards;

		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal MarchOtherTransactions;


		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal AprilCreditOrDebitCards;

		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal AprilOtherTransactions;


		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal MayCreditOrDebitCards;

		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal MayOtherTransactions;


		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal JuneCreditOrDebitCards;

		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal JuneOtherTransactions;


		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal JulyCreditOrDebitCards;

		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal JulyOtherTransactions;


		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal AugustCreditOrDebitCards;

		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal AugustOtherTransactions;


		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal SeptemberCreditOrDebitCards;

		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal SeptemberOtherTransactions;


		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal OctoberCreditOrDebitCards;

		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal OctoberOtherTransactions;


		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal NovemberCreditOrDebitCards;

		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal NovemberOtherTransactions;


		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal DecemberCreditOrDebitCards;

		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal DecemberOtherTransactions;


		/// <summary>
		/// The two totals have their own columns and nothing in this record computes them from the
		/// twelve monthly values, so they hold only what the code that fills the record puts in
		/// them.
		/// </summary>
		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal TotalCreditOrDebitCards;

		/// <summary>
		/// TotalOtherTransactions is the last column of each line.
		/// </summary>
		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal TotalOtherTransactions;
	}
}
