/*
 * Lays out the comma-separated 480.7A payment line for FileHelpers. The line holds decimal loan
 * amounts, then pairs of flags saying how origination and discount fees were handled, then
 * joint-borrower identity and loan details as plain text. The import subclass only adds a trailing
 * optional array, so extra columns are absorbed on read.
 */
namespace RalmeVia.Module.PRPay22.Data.FileStructure
{
    using FileHelpers;
    using RalmeVia.Module.PRPay22.Data.FileStructure.Converters;

    //<%--filestructure PaymentI480_7ATextExportStructure
    [DelimitedRecord(",")]
    public class PaymentI480_7ATextExportStructure : PaymentBaseTextStructure
    {
        
        /// <summary>
        /// Every amount passes true to DecimalOrZeroConverter's constructor. OptionalForRead
        /// accepts quoted or unquoted input but always quotes on write.
        /// </summary>
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal AmountInterestPaidByBorrower;
        
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal AmountLoanOriginationFeesPaid;

        /// <summary>
        /// Each fee amount is followed by two separate flags, one for paid and one for financed.
        /// The layout does not stop both or neither from being set, so any such rule has to be
        /// enforced by whoever fills the record.
        /// </summary>
        [FieldConverter(typeof(BooleanConverter)), FieldQuoted(QuoteMode.OptionalForRead)]
        public bool AmountIsLoanOriginationFeesPaid;

        [FieldConverter(typeof(BooleanConverter)), FieldQuoted(QuoteMode.OptionalForRead)]
        public bool AmountIsLoanOriginationFeesFinanced;
        
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal AmountLoanDiscountFeesPaid;

        [FieldConverter(typeof(BooleanConverter)), FieldQuoted(QuoteMode.OptionalForRead)]
        public bool AmountIsLoanDiscountFeesPaid;

        [FieldConverter(typeof(BooleanConverter)), FieldQuoted(QuoteMode.OptionalForRead)]
        public bool AmountIsLoanDiscountFeesFinanced;
        
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal AmountRefundInterest;
        
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal AmountPropertyTaxes;
        
        [FieldConverter(typeof(DecimalOrZeroConverter), true), FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal AmountPrincipalBalance;
        
        /// <summary>
        /// The joint-borrower fields, account number and term are strings without converters. An
        /// SSN or account number keeps its leading zeros, and the term is never checked as a
        /// number.
        /// </summary>
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string JointBorrowerTypeId;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string JointBorrowerSSN;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string JointBorrowerFirstName;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string JointBorrowerMiddleName;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string JointBorrowerLastName;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string JointBorrowerSecondLastName;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string LoanAccountNumber;
        
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string LoanTerm;
    }

    //<%--filestructure PaymentI480_7ATextImportStructure
    [DelimitedRecord(",")]
    public class PaymentI480_7ATextImportStructure : PaymentI480_7ATextExportStructure
    {
        /// <summary>
        /// Takes any columns after LoanTerm when reading, and stays at its default when the line
        /// ends at LoanTerm.
        /// </summary>
        [FieldOptional]
        public string[] AdditionalGarbage;
    }
}
