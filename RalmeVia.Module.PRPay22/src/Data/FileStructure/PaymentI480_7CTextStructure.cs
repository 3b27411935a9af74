/*
 * Defines the column layout of one comma-separated payment record for the FileHelpers engine.
 * After the base type's columns come plan and sponsor strings, a nullable pension start date, a
 * long run of decimal amounts, and four trailing code and id strings. The import class inherits
 * every export field and adds an optional trailing array, so the two layouts share all real
 * columns. Any field added, removed or moved in the export class therefore changes both layouts at
 * once.
 */
using System;
using FileHelpers;

namespace RalmeVia.Module.PRPay22.Data.FileStructure {
	/// <summary>
	/// Column positions follow field declaration order, with PaymentBaseTextStructure's columns
	/// placed ahead of these. Reordering or inserting a field here moves every later column in any
	/// file written or read with this layout.
	/// </summary>
	[DelimitedRecord(",")]
	public class PaymentI480_7CTextExportStructure : PaymentBaseTextStructure {
			/// <summary>
			/// OptionalForRead lets a reader accept the value with or without surrounding quotes,
			/// while written values get the quotes.
			/// </summary>
			[FieldQuoted(QuoteMode.OptionalForRead)]
			public string AccountNumber;

			[FieldQuoted(QuoteMode.OptionalForRead)]
			public string PlanEid;
			[FieldQuoted(QuoteMode.OptionalForRead)]
			public string PlanName;
			[FieldQuoted(QuoteMode.OptionalForRead)]
			public string PlanSponsorName;
			/// <summary>
			/// The date is parsed and written as eight digits in year, month, day order with no
			/// separators. The nullable type leaves room for a row without a start date.
			/// </summary>
			[FieldQuoted(QuoteMode.OptionalForRead)]
			[FieldConverter(ConverterKind.Date, "yyyyMMdd")]
			public DateTime? DatePensionStarted;

			/// <summary>
			/// Every decimal amount from here through DistributionsTaxWithheldEconomicEmergency
			/// uses DecimalOrZeroConverter with the same true argument, so they share one parse and
			/// format rule. A new amount column should copy both attributes to stay consistent with
			/// them.
			/// </summary>
			[FieldQuoted(QuoteMode.OptionalForRead)]
			[FieldConverter(typeof(Converters.DecimalOrZeroConverter), true)]
			public decimal AmountRolloverContributions;

			[FieldQuoted(QuoteMode.OptionalForRead)]
			[FieldConverter(typeof(Converters.DecimalOrZeroConverter), true)]
			public decimal AmountRolloverDistribution;

			[FieldQuoted(QuoteMode.OptionalForRead)]
			[FieldConverter(typeof(Converters.DecimalOrZeroConverter), true)]
			public decimal AmountCostOfPensionOrAnnuity;

			[FieldQuoted(QuoteMode.OptionalForRead)]
			[FieldConverter(typeof(Converters.DecimalOrZeroConverter), true)]
			public decimal AmountGovernmentalRetirementFund;

			[FieldQuoted(QuoteMode.OptionalForRead)]
			[FieldConverter(typeof(Converters.DecimalOrZeroConverter), true)]
			public decimal AmountTaxWithheldAnnuityOrPeriodicPayments;

			[FieldQuoted(QuoteMode.OptionalForRead)]
			[FieldConverter(typeof(Converters.DecimalOrZeroConverter), true)]
			public decimal AmountTaxWithheldLumpSumDistributions20Pct;

			[FieldQuoted(QuoteMode.OptionalForRead)]
			[FieldConverter(typeof(Converters.DecimalOrZeroConverter), true)]
			public decimal AmountTaxWithheldLumpSumDistributions10Pct;

			[FieldQuoted(QuoteMode.OptionalForRead)]
			[FieldConverter(typeof(Converters.DecimalOrZeroConverter), true)]
			public decimal AmountTaxWithheldPeriodicPaymentsNonQualifiedPlans;

			[FieldQuoted(QuoteMode.OptionalForRead)]
			[FieldConverter(typeof(Converters.DecimalOrZeroConverter), true)]
			public decimal AmountTaxWithheldOtherDistributionsOfQualifiedPlans10Pct;

			[FieldQuoted(QuoteMode.OptionalForRead)]
			[FieldConverter(typeof(Converters.DecimalOrZeroConverter), true)]
			public decimal AmountTaxWithheldAnnuities;

			[FieldQuoted(QuoteMode.OptionalForRead)]
			[FieldConverter(typeof(Converters.DecimalOrZeroConverter), true)]
			public decimal AmountTaxWithheldRolloverOfQualifiedPlanToNonDeductibleIRA;

			[FieldQuoted(QuoteMode.OptionalForRead)]
			[FieldConverter(typeof(Converters.DecimalOrZeroConverter), true)]
			public decimal AmountTaxWithheldDistributionsFromRetirementSavingsAccountProgram10Pct;

			[FieldQuoted(QuoteMode.OptionalForRead)]
			[FieldConverter(typeof(Converters.DecimalOrZeroConverter), true)]
			public decimal AmountTaxWithheldRolloverRetirementSavingsAccountProgram;

			[FieldQuoted(QuoteMode.OptionalForRead)]
			[FieldConverter(typeof(Converters.DecimalOrZeroConverter), true)]
			public decimal AmountTaxWithheldNonresidentDistributions;

			[FieldQuoted(QuoteMode.OptionalForRead)]
			[FieldConverter(typeof(Converters.DecimalOrZeroConverter), true)]
			public decimal AmountTaxWithheldOtherDistributions;

			[FieldQuoted(QuoteMode.OptionalForRead)]
			[FieldConverter(typeof(Converters.DecimalOrZeroConverter), true)]
			public decimal DistributionsAmountDistributed;

			[FieldQuoted(QuoteMode.OptionalForRead)]
			[FieldConverter(typeof(Converters.DecimalOrZeroConverter), true)]
			public decimal DistributionsTaxableAmount;

			[FieldQuoted(QuoteMode.OptionalForRead)]
			[FieldConverter(typeof(Converters.DecimalOrZeroConverter), true)]
			public decimal DistributionsAmountPrepaidSect108_01b9Or1012Db;

			[FieldQuoted(QuoteMode.OptionalForRead)]
			[FieldConverter(typeof(Converters.DecimalOrZeroConverter), true)]
			public decimal DistributionsAfterTaxContributions;

			[FieldQuoted(QuoteMode.OptionalForRead)]
			[FieldConverter(typeof(Converters.DecimalOrZeroConverter), true)]
			public decimal DistributionsEconomicEmergencyExempt;

			[FieldQuoted(QuoteMode.OptionalForRead)]
			[FieldConverter(typeof(Converters.DecimalOrZeroConverter), true)]
			public decimal DistributionsEconomicEmergencyTaxable;

			[FieldQuoted(QuoteMode.OptionalForRead)]
			[FieldConverter(typeof(Converters.DecimalOrZeroConverter), true)]
			public decimal DistributionsEconomicEmergencyPrepayment;

			[FieldQuoted(QuoteMode.OptionalForRead)]
			[FieldConverter(typeof(Converters.DecimalOrZeroConverter), true)]
			public decimal DistributionsEconomicEmergencyAfterTaxContributions;

			[FieldQuoted(QuoteMode.OptionalForRead)]
			[FieldConverter(typeof(Converters.DecimalOrZeroConverter), true)]
			public decimal DistributionsEconomicEmergencySubtotal;

			[FieldQuoted(QuoteMode.OptionalForRead)]
			[FieldConverter(typeof(Converters.DecimalOrZeroConverter), true)]
			public decimal DistributionsTaxWithheldEconomicEmergency;

			/// <summary>
			/// The last four columns stay raw strings, so codes and ids are neither converted nor
			/// validated at this layer. An unquoted comma inside one of them would split it into
			/// two columns on read.
			/// </summary>
			[FieldQuoted(QuoteMode.OptionalForRead)]
			public string DistributionsDistributionCode1;

			[FieldQuoted(QuoteMode.OptionalForRead)]
			public string DistributionsDistributionCode2;

			[FieldQuoted(QuoteMode.OptionalForRead)]
			public string FormOfDistributionId;

			[FieldQuoted(QuoteMode.OptionalForRead)]
			public string PlanOrAnnuityTypeId;
	}

	/// <summary>
	/// Reads exactly the export columns first. The optional trailing array collects any columns a
	/// source file has beyond PlanOrAnnuityTypeId, so such rows still parse. Rows that stop at
	/// PlanOrAnnuityTypeId are accepted too.
	/// </summary>
	[DelimitedRecord(",")]
	public class PaymentI480_7CTextImportStructure : PaymentI480_7CTextExportStructure {
		// import only
		[FieldOptional]
		public string[] AdditionalGarbage;
	}
}
