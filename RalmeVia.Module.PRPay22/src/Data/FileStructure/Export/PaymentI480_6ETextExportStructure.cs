using FileHelpers;
using RalmeVia.Module.PRPay22.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.Export
{
	/// <summary>
	/// The layout is comma delimited, and column order is the order of the declared fields after
	/// the inherited ones.
	/// </summary>
	[DelimitedRecord(",")]
	public class PaymentI480_6ETextExportStructure : PaymentBaseTextStructure
	{
		/// <summary>
		/// Street, urbanization and city are quoted when needed, so a comma in them stays within
		/// its own column.
		/// </summary>
		[FieldQuoted(QuoteMode.OptionalForBoth)]
		public string Street;
		[FieldQuoted(QuoteMode.OptionalForBoth)]
		public string Urbanization;
		[FieldQuoted(QuoteMode.OptionalForBoth)]
		public string City;
		public string State;
		public string Zip;
		public string IdentificationNo;

		/// <summary>
		/// Each amount is read and written through DecimalOrZeroConverter, so an empty or missing
		/// value becomes zero. Quotes are optional on read.
		/// </summary>
		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal JanuaryTotalPurchases;    			// 5 - Total purchases (whole dollars) Jan

		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal JanuaryTotalShippingFee;   			// 6 - Total shipping fee - Jan


		/// <summary>
		/// Each month is a purchases column followed by a shipping fee column. Keep that pairing
		/// when adding or moving months.
		/// </summary>
		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal FebruaryTotalPurchases;    			// 7 - Total purchases (whole dollars) Feb

		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal FebruaryTotalShippingFee;   			// 8 - Total shipping fee - Feb


		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal MarchTotalPurchases;    			// 9 - Total purchases (whole dollars) mar

		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal MarchTotalShippingFee;   			// 10- Total shipping fee - mar


		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal AprilTotalPurchases;    			// 11- Total purchases (whole dollars) apr

		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal AprilTotalShippingFee;   			// 12- Total shipping fee - apr


		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal MayTotalPurchases;    				// 13- Total purchases (whole dollars) may

		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal MayTotalShippingFee;   				// 14- Total shipping fee - may


		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal JuneTotalPurchases;    				// 15- Total purchases (whole dollars) june

		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal JuneTotalShippingFee;   				// 16- Total shipping fee - june


		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal JulyTotalPurchases;    				// 17- Total purchases (whole dollars) july

		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal JulyTotalShippingFee;   				// 18- Total shipping fee - july


		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal AugustTotalPurchases;    			// 19- Total purchases (whole dollars) aug

		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal AugustTotalShippingFee;   			// 20- Total shipping fee - aug


		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal SeptemberTotalPurchases;    			// 21- Total purchases (whole dollars) sept

		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal SeptemberTotalShippingFee;   		// 22- Total shipping fee - sept


		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal OctoberTotalPurchases;    			// 23- Total purchases (whole dollars) oct

		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal OctoberTotalShippingFee;   			// 24- Total shipping fee - oct


		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal NovemberTotalPurchases;    			// 25- Total purchases (whole dollars) nov

		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal NovemberTotalShippingFee;   			// 26- Total shipping fee - nov


		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal DecemberTotalPurchases;    			// 27- Total purchases (whole dollars) dec

		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal DecemberTotalShippingFee;   			// 28- Total shipping fee - dec


		/// <summary>
		/// The yearly totals are separate fields and are not derived from the months here, so the
		/// filler must keep them consistent. For example, 100 in each month gives 1200.
		/// </summary>
		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal TotalPurchases;    					// 29- Total purchases (whole dollars)

		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal TotalShippingFee;   					// 30- Total shipping fee
	}
}
