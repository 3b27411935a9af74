/*
 * Maps one payment row to a comma-delimited text line through FileHelpers, adding thirteen decimal
 * amount columns after the columns inherited from PaymentBaseTextStructure. All of these fields
 * share the same converter and quoting setup.
 */
using FileHelpers;
using RalmeVia.Module.PRPay22.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.Export
{
	/// <summary>
	/// Fields are matched to columns in declaration order, so adding, removing or reordering a
	/// field shifts every later column for anything that reads the file.
	/// </summary>
	[DelimitedRecord(",")]
	public class PaymentI480_6ATextExportStructure : PaymentBaseTextStructure
	{
		/// <summary>
		/// DecimalOrZeroConverter turns each column into a decimal on read and back into text on
		/// write, and the quote mode accepts the value with or without quotes when reading.
		/// </summary>
		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal Rents;

		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal InterestSection04;

		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal InterestSection05B;

		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal OtherInterests;

		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal DividendsNoWithholding;

		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal CapitalGainDistributions;

		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal DebtDischarge;

		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal Royalties;

		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal PaymentsVirtualTechnologyToolsOtherSubscriptions;

		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal ProfessionalAssociationsFees;

		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal HomeownersAssociationsFeesPaid;

		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal OtherPayments;

		/// <summary>
		/// GrossProceeds is the last column of the record, so a new amount added below it ends up
		/// at the end of each line.
		/// </summary>
		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal GrossProceeds;
	}
}
