/*
 * Defines a comma-delimited FileHelpers record that adds six decimal columns, Line1 through Line6,
 * after the inherited base columns. Each one is converted by DecimalOrZeroConverter and is read
 * whether or not it is quoted.
 */
using FileHelpers;
using RalmeVia.Module.PRPay22.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.Export
{
	[DelimitedRecord(",")]
	public class PaymentI480_7ETextExportStructure : PaymentBaseTextStructure
	{
		/// <summary>
		/// The number in each name matches its position among this record's own fields, so Line1 is
		/// the first column after the base ones.
		/// </summary>
		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal Line1;

		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal Line2;

		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal Line3;

		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal Line4;

		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal Line5;

		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal Line6;
	}
}
