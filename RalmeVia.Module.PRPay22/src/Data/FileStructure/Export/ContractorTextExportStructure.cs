/*
 * Describes one comma-separated contractor row for FileHelpers, with columns in field declaration
 * order. Every field is always quoted on write and optionally quoted on read.
 * WithholdingPercentage goes through DecimalOrZeroConverter and IsForeign goes through
 * BooleanConverter. The remaining fields, including IsInactive and HasWaiverCertificate, are kept
 * as raw strings.
 */
using RalmeVia.Module.PRPay22.Data.FileStructure.Converters;

using FileHelpers;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.Export
{
    [DelimitedRecord(",")]
    public class ContractorTextExportStructure
    {
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string EIN;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string SSN;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string Name;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string FirstName;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string Street;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string Urbanization;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string City;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string State;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string Zip;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string RetirementPlansAndAnnuitiesTypeId;

        /// <summary>
        /// Columns 11 and 12 are fillers; both must stay so that Phone remains at column 13.
        /// </summary>
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string Filler2;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string Filler3;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string Phone;

        /// <summary>
        /// Column 14; the converter is built with its parameterless constructor, while the payment
        /// structures pass true to the same converter.
        /// </summary>
        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(DecimalOrZeroConverter))]
        public decimal WithholdingPercentage;

        /// <summary>
        /// Columns 15 and 16 are fillers between the withholding percentage and BankAccountNo at
        /// column 17.
        /// </summary>
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string Filler4;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string Filler5;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string BankAccountNo;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string HasWaiverCertificate;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string WaiverTypeId;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string WaiverNumber;

        /// <summary>
        /// Column 21 is kept verbatim as a string, whereas IsForeign at column 23 goes through
        /// BooleanConverter.
        /// </summary>
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string IsInactive;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string AlternateId;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(BooleanConverter))]
        public bool IsForeign;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string Country;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string Email;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string ExemptCode;
    }
}
