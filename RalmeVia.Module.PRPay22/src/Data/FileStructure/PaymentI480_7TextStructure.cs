/*
 * Lays out a comma-separated payment record whose columns, after the base type's, are an IRA
 * number string followed only by decimal amounts. The amounts run through opening balance and
 * contributions, withholdings, distributions and economic emergency amounts. Each amount uses
 * DecimalOrZeroConverter, and each column accepts optional quotes on read. The import subclass
 * keeps the same columns and adds an optional trailing array for surplus columns.
 */
using FileHelpers;

namespace RalmeVia.Module.PRPay22.Data.FileStructure {
	/// <summary>
	/// Field declaration order is the column order, with PaymentBaseTextStructure's columns first.
	/// Moving a field here shifts every later column in any file using this layout.
	/// </summary>
	[DelimitedRecord(",")]
	public class PaymentI480_7TextExportStructure : PaymentBaseTextStructure {
		/// <summary>
		/// Kept as text, so the identifier's characters, leading zeros included, pass through
		/// unchanged rather than being parsed as a number.
		/// </summary>
		[FieldQuoted(QuoteMode.OptionalForRead)]
		public string IRANumber;

		/// <summary>
		/// This and the other amounts pass true to DecimalOrZeroConverter, so they share the same
		/// parse and format rule. New amount columns should copy both attributes.
		/// </summary>
		[FieldQuoted(QuoteMode.OptionalForRead)]
		[FieldConverter(typeof(Converters.DecimalOrZeroConverter), true)]
		public decimal AmountTotalBalanceBeginningYear;

		[FieldQuoted(QuoteMode.OptionalForRead)]
		[FieldConverter(typeof(Converters.DecimalOrZeroConverter), true)]
		public decimal AmountContributionsTaxableYear;

		[FieldQuoted(QuoteMode.OptionalForRead)]
		[FieldConverter(typeof(Converters.DecimalOrZeroConverter), true)]
		public decimal AmountRolloverContributions;

		[FieldQuoted(QuoteMode.OptionalForRead)]
		[FieldConverter(typeof(Converters.DecimalOrZeroConverter), true)]
		public decimal AmountRolloverWithdrawals;

		[FieldQuoted(QuoteMode.OptionalForRead)]
		[FieldConverter(typeof(Converters.DecimalOrZeroConverter), true)]
		public decimal AmountRefundExcessContributions;

		[FieldQuoted(QuoteMode.OptionalForRead)]
		[FieldConverter(typeof(Converters.DecimalOrZeroConverter), true)]
		public decimal AmountPenaltyWithheld;

		[FieldQuoted(QuoteMode.OptionalForRead)]
		[FieldConverter(typeof(Converters.DecimalOrZeroConverter), true)]
		public decimal AmountTaxWithheldFromInterest;

		[FieldQuoted(QuoteMode.OptionalForRead)]
		[FieldConverter(typeof(Converters.DecimalOrZeroConverter), true)]
		public decimal AmountTaxWithheldIncomeFromSourcesWithinPuertoRico;

		[FieldQuoted(QuoteMode.OptionalForRead)]
		[FieldConverter(typeof(Converters.DecimalOrZeroConverter), true)]
		public decimal AmountTaxWithheldIncomeFromGovernmentPensioners;

		[FieldQuoted(QuoteMode.OptionalForRead)]
		[FieldConverter(typeof(Converters.DecimalOrZeroConverter), true)]
		public decimal AmountTaxWithheldEconomicEmergency;

		/// <summary>
		/// Like its neighbours this amount uses the decimal converter, so a blank column here turns
		/// into zero.
		/// </summary>
		[FieldQuoted(QuoteMode.OptionalForRead)]
		[FieldConverter(typeof(Converters.DecimalOrZeroConverter))]
		public decimal AmountTaxWithheldSourceNonResidents;

		/// <summary>
		/// The distributions block starts here. Each column is independent, and no field in this
		/// class is computed from the others.
		/// </summary>
		[FieldQuoted(QuoteMode.OptionalForRead)]
		[FieldConverter(typeof(Converters.DecimalOrZeroConverter), true)]
		public decimal DistributionsContributions;

		[FieldQuoted(QuoteMode.OptionalForRead)]
		[FieldConverter(typeof(Converters.DecimalOrZeroConverter), true)]
		public decimal DistributionsVoluntaryContributions;

		[FieldQuoted(QuoteMode.OptionalForRead)]
		[FieldConverter(typeof(Converters.DecimalOrZeroConverter), true)]
		public decimal DistributionsExemptInterest;

		[FieldQuoted(QuoteMode.OptionalForRead)]
		[FieldConverter(typeof(Converters.DecimalOrZeroConverter), true)]
		public decimal DistributionsInterestFinancialInstitution;

		[FieldQuoted(QuoteMode.OptionalForRead)]
		[FieldConverter(typeof(Converters.DecimalOrZeroConverter), true)]
		public decimal DistributionsIncomeWithinPR;

		[FieldQuoted(QuoteMode.OptionalForRead)]
		[FieldConverter(typeof(Converters.DecimalOrZeroConverter), true)]
		public decimal DistributionsOtherIncome;

		[FieldQuoted(QuoteMode.OptionalForRead)]
		[FieldConverter(typeof(Converters.DecimalOrZeroConverter), true)]
		public decimal DistributionsGovernmentPensionersContributions;

		[FieldQuoted(QuoteMode.OptionalForRead)]
		[FieldConverter(typeof(Converters.DecimalOrZeroConverter), true)]
		public decimal DistributionsGovernmentPensionersElegibleInterest;

		[FieldQuoted(QuoteMode.OptionalForRead)]
		[FieldConverter(typeof(Converters.DecimalOrZeroConverter), true)]
		public decimal DistributionsGovernmentPensionersOtherIncome;

		/// <summary>
		/// This total is read and written as its own column, just like its neighbours. Nothing here
		/// checks it against the three government pensioner amounts before it.
		/// </summary>
		[FieldQuoted(QuoteMode.OptionalForRead)]
		[FieldConverter(typeof(Converters.DecimalOrZeroConverter), true)]
		public decimal DistributionsGovernmentPensionersTotal;

		[FieldQuoted(QuoteMode.OptionalForRead)]
		[FieldConverter(typeof(Converters.DecimalOrZeroConverter), true)]
		public decimal DistributionsPrepaid10PctSection1081_06;

		[FieldQuoted(QuoteMode.OptionalForRead)]
		[FieldConverter(typeof(Converters.DecimalOrZeroConverter), true)]
		public decimal DistributionsPrepaid5PctSection1081_06;

		[FieldQuoted(QuoteMode.OptionalForRead)]
		[FieldConverter(typeof(Converters.DecimalOrZeroConverter), true)]
		public decimal DistributionsPrepaid8PctSection1023_23;

		/// <summary>
		/// The three economic emergency amounts are the final columns of the export layout.
		/// Anything a source row has after EconomicEmergencyExemptInterest falls into the import
		/// class's trailing array.
		/// </summary>
		[FieldQuoted(QuoteMode.OptionalForRead)]
		[FieldConverter(typeof(Converters.DecimalOrZeroConverter), true)]
		public decimal EconomicEmergencyTaxableAmount;

		[FieldQuoted(QuoteMode.OptionalForRead)]
		[FieldConverter(typeof(Converters.DecimalOrZeroConverter), true)]
		public decimal EconomicEmergencyExemptAmount;

		[FieldQuoted(QuoteMode.OptionalForRead)]
		[FieldConverter(typeof(Converters.DecimalOrZeroConverter), true)]
		public decimal EconomicEmergencyExemptInterest;

	}

	/// <summary>
	/// Reads every export column first. The optional array then collects any extra columns, so
	/// longer rows still parse, and rows that end at EconomicEmergencyExemptInterest are accepted
	/// too.
	/// </summary>
	[DelimitedRecord(",")]
	public class PaymentI480_7TextImportStructure : PaymentI480_7TextExportStructure {
		// import only
		[FieldOptional]
		public string[] AdditionalGarbage;
	}
}
