/*
 * Describes one comma-delimited export row that extends PaymentBaseTextStructure with thirteen
 * amount columns, a holder flag and a bank account number. FileHelpers reads the attributes to
 * format each public field as one column, in the order the fields are declared. Moving a field
 * therefore moves its column in the output.
 */
using FileHelpers;
using RalmeVia.Module.PRPay26.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay26.Data.FileStructure.Export
{
    [DelimitedRecord(",")]
    public class PaymentI480_6ATextExportStructure : PaymentBaseTextStructure
    {
        /// <summary>
        /// Each decimal column passes through DecimalOrZeroConverter, which is constructed with the
        /// argument true. The plain FieldQuoted attribute then always wraps the resulting text in
        /// double quotes.
        /// </summary>
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal Rents;

        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal InterestSection04;

        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal InterestSection05B;

        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal OtherInterests;

        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal DividendsNoWithholding;

        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal CapitalGainDistributions;

        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal DebtDischarge;

        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal Royalties;

        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal PaymentsVirtualTechnologyToolsOtherSubscriptions;

        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal ProfessionalAssociationsFees;

        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal HomeownersAssociationsFeesPaid;

        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal OtherPayments;

        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted]
        public decimal GrossProceeds;

        /// <summary>
        /// The flag is formatted by BooleanConverter rather than by FileHelpers' default bool
        /// handling, then quoted like the amounts.
        /// </summary>
        [FieldQuoted, FieldConverter(typeof(BooleanConverter))]
        public bool MoreThanOneHolder;

        /// <summary>
        /// The account number has no converter, so its text is written exactly as assigned, inside
        /// quotes.
        /// </summary>
        [FieldQuoted]
        public string BankAccountNo;
    }
}
