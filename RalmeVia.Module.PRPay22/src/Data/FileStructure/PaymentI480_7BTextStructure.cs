/*
 * Describes the 480.7B payment line that FileHelpers reads and writes, where field order gives
 * column order. The export class carries an account number and two flags saying whether
 * beneficiary or contributor information applies. It then holds the contributor's identity and
 * address as text, a yyyyMMdd birth date, and a series of balance, contribution, withholding and
 * distribution amounts. The import subclass appends an optional array so that reading tolerates
 * extra trailing columns.
 */
namespace RalmeVia.Module.PRPay22.Data.FileStructure
{
    using System;
    using FileHelpers;
    using RalmeVia.Module.PRPay22.Data.FileStructure.Converters;

    //<%--filestructure PaymentI480_7BTextExportStructure
    [DelimitedRecord(",")]
    public class PaymentI480_7BTextExportStructure : PaymentBaseTextStructure
    {
        /// <summary>
        /// Kept as text so that leading zeros in the account number are not lost to numeric
        /// parsing.
        /// </summary>
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string BankAccountNo;

        /// <summary>
        /// These are two independent flags rather than a single choice, and nothing in the layout
        /// makes them exclusive of each other.
        /// </summary>
        [FieldConverter(typeof (BooleanConverter))]
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public bool IsBeneficiarysInformation;

        [FieldConverter(typeof(BooleanConverter))]
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public bool IsContributorsInformation;

        /// <summary>
        /// The social security number is a plain string, so its leading zeros and any dashes are
        /// kept exactly as read.
        /// </summary>
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string ContributorSocSecNo;

        /// <summary>
        /// The date is read and written as eight digits in year, month, day order, so 19800315
        /// means 15 March 1980. Birthday is a non-nullable DateTime, so how an empty column is
        /// handled depends on FileHelpers' date converter.
        /// </summary>
        [FieldConverter(ConverterKind.Date, "yyyyMMdd")]
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public DateTime Birthday;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string ContributorRelationship;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string ContributorName;

        /// <summary>
        /// Address parts are quoted on write, so a comma inside a street address stays within one
        /// column.
        /// </summary>
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string ContributorAddress1;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string ContributorAddress2;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string ContributorsCity;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string ContributorsState;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string ContributorsZip;

        /// <summary>
        /// Every amount from here on passes true to DecimalOrZeroConverter's constructor. That
        /// converter decides how empty or malformed text becomes a value.
        /// </summary>
        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal AmountTotalBalanceOfAccount;
        
        [FieldConverter(typeof (DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal AmountContributionsDuringTaxableYear;

        [FieldConverter(typeof (DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal AmountRolloverContributions;

        [FieldConverter(typeof (DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal AmountRolloverWithdrawals;

        [FieldConverter(typeof (DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal AmountRefundExcessContributions;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal AmountTaxWithheldInterest;

        [FieldConverter(typeof (DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal AmountTaxWithheldDistributions;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal DistributionsContributions;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal DistributionsIncreaseTaxableInterest;

        [FieldConverter(typeof (DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal DistributionsIncreaseExemptInterest;

        [FieldConverter(typeof(DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal DistributionsIncreaseIncomeSourcesInPR;

        [FieldConverter(typeof (DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal DistributionsIncreaseIncomeSourcesOutPR;

        /// <summary>
        /// DistributionsTotal is taken as given and not computed from the distribution columns
        /// above. It can therefore disagree with their sum unless the producer keeps them
        /// consistent.
        /// </summary>
        [FieldConverter(typeof (DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal DistributionsTotal;

        [FieldConverter(typeof (DecimalOrZeroConverter), true)]
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public decimal Prepaid;
    }

    //<%--filestructure PaymentI480_7BTextImportStructure
    [DelimitedRecord(",")]
    public class PaymentI480_7BTextImportStructure : PaymentI480_7BTextExportStructure
    {
        /// <summary>
        /// When reading, this absorbs any columns after Prepaid and stays at its default when there
        /// are none. Keep it as the last field, because it consumes the rest of the line.
        /// </summary>
        [FieldOptional]
        public string[] AdditionalGarbage;
    }
}
