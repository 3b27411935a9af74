/*
 * Maps one comma-delimited contractor row of twenty-six optionally quoted columns to fields, in
 * declaration order, for FileHelpers to read and write. Most columns stay as strings. Only the
 * withholding percentage becomes a decimal and only the foreign flag becomes a bool, each through
 * its own converter class. Five filler columns keep the later columns at their positions.
 */
using FileHelpers;
using RalmeVia.Module.PRPay17.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay17.Data.FileStructure
{
    [DelimitedRecordAttribute(",")]
    public class ContractorTextExportStructure
    {

        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public string EIN;

        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public string SSN;

        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public string Name;

        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public string FirstName;

        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public string Street;

        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public string Urbanization;

        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public string City;

        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public string State;

        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public string Zip;

        /// <summary>
        /// These are three consecutive filler columns, and removing any one of them shifts Phone
        /// and every column after it one place to the left.
        /// </summary>
        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public string Filler1;

        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public string Filler2;

        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public string Filler3;

        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public string Phone;

        /// <summary>
        /// DecimalOrZeroConverter parses this column instead of FileHelpers' built-in decimal
        /// handling. The field is a plain decimal and cannot hold null, so every parsed row carries
        /// a number here.
        /// </summary>
        [FieldQuoted(QuoteMode.OptionalForBoth)]
        [FieldConverter(typeof(DecimalOrZeroConverter))]
        public decimal WithholdingPercentage;

        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public string Filler4;

        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public string Filler5;

        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public string BankAccountNo;

        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public string HasWaiverCertificate;

        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public string WaiverTypeId;

        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public string WaiverNumber;

        /// <summary>
        /// This column is kept as raw text, unlike IsForeign below, so no converter checks its
        /// value when a row is read.
        /// </summary>
        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public string IsInactive;

        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public string AlternateId;

        [FieldQuoted(QuoteMode.OptionalForBoth)]
        [FieldConverter(typeof(BooleanConverter))]
        public bool IsForeign;

        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public string Country;

        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public string Email;

        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public string ExemptCode;

    }

}
