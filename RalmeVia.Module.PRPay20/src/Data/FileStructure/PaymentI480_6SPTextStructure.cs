/*
 * Maps a comma-separated payment line of service flags and amounts. After the columns of
 * PaymentBaseTextStructure come four flags, nine decimal amounts and one closing flag. The import
 * record reuses this layout and adds an optional string array for leftover values. Flags use
 * BooleanConverter and amounts use DecimalOrZeroConverter with the argument true, all optionally
 * quoted when read.
 */
using FileHelpers;
using RalmeVia.Module.PRPay20.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay20.Data.FileStructure
{
    [DelimitedRecord(",")]
    public sealed class PaymentI480_6SPTextImportStructure : PaymentI480_6SPTextExportStructure
    {
        /// <summary>
        /// Must stay last, since FileHelpers allows only optional fields after an optional one.
        /// </summary>
        [FieldOptional] 
        public string[] AdditionalGarbage;
    }

    [DelimitedRecord(",")]
    public class PaymentI480_6SPTextExportStructure : PaymentBaseTextStructure
    {
        [FieldQuoted(QuoteMode.OptionalForRead)] 
        [FieldConverter(typeof(BooleanConverter))]
        public bool HealthServices;

        [FieldQuoted(QuoteMode.OptionalForRead)] 
        [FieldConverter(typeof(BooleanConverter))]
        public bool PhysiciansAct142017;

        [FieldQuoted(QuoteMode.OptionalForRead)] 
        [FieldConverter(typeof(BooleanConverter))]
        public bool SwornStatementProvider;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(BooleanConverter))]
        public bool OutsourcedServices;

        /// <summary>
        /// Nine amount columns in this exact order; in each withholding pair, the paid amount comes
        /// just before the withheld amount.
        /// </summary>
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal PaidServicesIndividualsNotWithholding;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal PaidServicesCorporationsPartnershipsNotWithholding;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal PaidServicesIndividualsWithholding;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal WithheldServicesIndividualsWithholding;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal PaidServicesCorporationsPartnershipsWithholding;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal WithheldServicesCorporationsPartnershipsWithholding;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal SpecialContributionProfessionalAdvisoryAct482013;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal ReimbursedExpenses;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal ResponsibilityPaymentHealthProviders;

        /// <summary>
        /// This flag sits after the amounts as the fourteenth column of this class, not with the
        /// other four flags. Its position must not change, or existing lines will not parse.
        /// </summary>
        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(BooleanConverter))]
        public bool HealthProfessionalsLett201;
    }
}
