/*
 * Lays out a comma-delimited FileHelpers payment record that puts four yes-or-no flags, nine
 * decimal amounts and one final flag after the inherited base columns. Flags go through
 * BooleanConverter and amounts through DecimalOrZeroConverter, and every column is accepted quoted
 * or unquoted when reading.
 */
using FileHelpers;
using RalmeVia.Module.PRPay22.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.Export
{
	[DelimitedRecord(",")]
	public class PaymentI480_6SPTextExportStructure : PaymentBaseTextStructure
	{
		/// <summary>
		/// The four boolean columns come right after the base columns, and BooleanConverter decides
		/// how true and false are written in the file.
		/// </summary>
		[FieldQuoted(QuoteMode.OptionalForRead), FieldConverter(typeof(BooleanConverter))]
		public bool HealthServices;

		[FieldQuoted(QuoteMode.OptionalForRead), FieldConverter(typeof(BooleanConverter))]
		public bool PhysiciansAct142017;

		[FieldQuoted(QuoteMode.OptionalForRead), FieldConverter(typeof(BooleanConverter))]
		public bool SwornStatementProvider;

		[FieldQuoted(QuoteMode.OptionalForRead), FieldConverter(typeof(BooleanConverter))]
		public bool OutsourcedServices;


		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal PaidServicesIndividualsNotWithholding;

		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal PaidServicesCorporationsPartnershipsNotWithholding;

		/// <summary>
		/// Paid and withheld amounts alternate, individuals before corporations and partnerships,
		/// so each withheld column sits right after its paid column.
		/// </summary>
		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal PaidServicesIndividualsWithholding;

		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal WithheldServicesIndividualsWithholding;

		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal PaidServicesCorporationsPartnershipsWithholding;

		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal WithheldServicesCorporationsPartnershipsWithholding;
		

		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal SpecialContributionProfessionalAdvisoryAct482013;

		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal ReimbursedExpenses;


		[FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
		public decimal ResponsibilityPaymentHealthProviders;

		/// <summary>
		/// The last column is a flag again and follows the amounts, so a reader cannot treat every
		/// column past the first four flags as a number.
		/// </summary>
		[FieldQuoted(QuoteMode.OptionalForRead), FieldConverter(typeof(BooleanConverter))]
		public bool HealthProfessionalsLett201;
	}
}
