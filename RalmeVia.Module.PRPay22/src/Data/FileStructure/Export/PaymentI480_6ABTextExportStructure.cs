/*
 * Describes one comma-separated payment row for FileHelpers that adds 41 columns after the
 * inherited PaymentBaseTextStructure columns, which FileHelpers places first. Amount and percent
 * fields use DecimalOrZeroConverter constructed with true. The four health-service and physician
 * flags use BooleanConverter. Columns are matched only by position, and many names here also
 * appear in PaymentI480_6BTextExportStructure in a different order, so a row written with one
 * layout cannot be read with the other. PaymentI480_6ABTuChequeraExportStructure extends this
 * layout, so any change here also moves its trailing columns.
 */
using FileHelpers;

using RalmeVia.Module.PRPay22.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.Export
{
    [DelimitedRecord(",")]
    public class PaymentI480_6ABTextExportStructure : PaymentBaseTextStructure
    {
        /// <summary>
        /// Each category is written as a paid column followed by its withheld column, here own
        /// columns 1 and 2. A category with no withholding, such as PaidCommissions, has only the
        /// paid column.
        /// </summary>
        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal PaidPaymentsIndividual;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal WithheldPaymentsIndividual;

        /// <summary>
        /// Own columns 3 and 4; the flags sit between the individual amounts and the corporation
        /// amounts, and the same four-column pattern repeats at columns 5 to 8.
        /// </summary>
        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(BooleanConverter))]
        public bool HealthServicesIndividuals;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(BooleanConverter))]
        public bool PhysiciansIndividualsAct142017;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal PaidPaymentsCorporation;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal WithheldPaymentsCorporation;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(BooleanConverter))]
        public bool HealthServicesCorporations;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(BooleanConverter))]
        public bool PhysiciansCorporationsAct142017;

        /// <summary>
        /// Own columns 9 and 10 hold the judicial pair; in PaymentI480_6BTextExportStructure the
        /// same names are its first two columns.
        /// </summary>
        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal PaidPaymentsJudicial;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal WithheldPaymentsJudicial;

        /// <summary>
        /// Columns 11 to 13 have no withheld partner, which breaks the pair rhythm:
        /// PaidDividendsWithhold10 is column 14 and its withheld amount is column 15.
        /// </summary>
        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal PaidCommissions;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal PaidRents;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal PaidDividendsNoWithholding;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal PaidDividendsWithhold10;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal WithheldDividendsWithhold10;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal PaidDividendsWithhold15;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal WithheldDividendsWithhold15;

        /// <summary>
        /// Columns 18 to 21 hold two more paid-then-withheld dividend pairs.
        /// </summary>
        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal PaidDividendsIndustrial;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal WithheldDividendsIndustrial;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal PaidDividendsAct142017;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal WithheldDividendsAct142017;

        /// <summary>
        /// Columns 22 to 29 are four paid-then-withheld pairs: the two interest kinds, then sport
        /// compensation, then other payments.
        /// </summary>
        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal PaidInterestSection04;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal WithheldInterestSection04;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal PaidInterestSection05B;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal WithheldInterestSection05B;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal PaidCompensationPaidSport;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal WithheldCompensationPaidSport;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal PaidOtherPayments;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal WithheldOtherPayments;

        /// <summary>
        /// Columns 30 and 31 are paid-only amounts with no withheld counterpart.
        /// </summary>
        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal PaidGrossProceeds;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal PaidDebtDischarge;

        /// <summary>
        /// Column 32 is a percentage rather than a money amount, yet it uses the same converter and
        /// argument, so it is parsed like the amounts around it.
        /// </summary>
        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal DividendsPercent;

        /// <summary>
        /// From column 33 through column 41, each field is a single paid amount with no withheld
        /// column.
        /// </summary>
        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal PaidCapitalGainDistributions;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal InsurancePremiumsPaid;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal TelecommunicationServicesPaid;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal AdvertisingPaid;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal PaymentsInternetCableSatelliteTelevision;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal Royalties;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal SpecialContributionProfessionalAdvisoryAct482013;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal ReimbursedExpenses;

        /// <summary>
        /// Column 41, the last own column; PaymentI480_6ABTuChequeraExportStructure appends its
        /// Filler and transaction id directly after it.
        /// </summary>
        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        public decimal ResponsibilityPaymentHealthProviders;
    }
}
