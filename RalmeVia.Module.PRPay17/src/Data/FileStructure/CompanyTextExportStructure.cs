/*
 * Describes one comma-delimited company row for FileHelpers. Its seventeen columns are read and
 * written in the order the fields are declared, so moving or inserting a field shifts every later
 * column. Every column may appear with or without quotes. All columns stay as raw strings except
 * the last, which a converter turns into a bool.
 */
using FileHelpers;
using RalmeVia.Module.PRPay17.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay17.Data.FileStructure
{
    [DelimitedRecordAttribute(",")]
    public class CompanyTextExportStructure
    {

        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public string EIN;

        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public string Name;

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

        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public string Phone;

        /// <summary>
        /// Filler columns carry no mapped data but hold their position, so the columns after them
        /// still line up.
        /// </summary>
        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public string Filler1;

        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public string Email;

        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public string ContactFirstName;

        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public string ContactLastName;

        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public string Filler2;

        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public string ContactPhone;

        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public string ContactEmail;

        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public string CommercialName;

        /// <summary>
        /// BooleanConverter turns this column's text into a bool when reading, and back into text
        /// when writing, instead of FileHelpers' default bool handling.
        /// </summary>
        [FieldQuoted(QuoteMode.OptionalForBoth)]
        [FieldConverter(typeof(BooleanConverter))]
        public bool IsInactive;

    }

}
