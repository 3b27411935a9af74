/*
 * Describes one comma-separated company row for FileHelpers, which maps public fields to columns
 * in declaration order. Every field is always quoted when written and may be quoted or bare when
 * read, so a value holding a comma, such as a street line, stays in one column. Two filler columns
 * keep column positions, and IsInactive is the only field passed through a converter.
 */
using FileHelpers;

using RalmeVia.Module.PRPay22.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.Export
{
    [DelimitedRecord(",")]
    public class CompanyTextExportStructure
    {
        /// <summary>
        /// First column; columns are matched by position only, so inserting or moving any field
        /// shifts every later column in files already written.
        /// </summary>
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string EIN;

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
        public string Phone;

        /// <summary>
        /// Column 10; keep it so that Email stays in column 11 and Filler2 stays in column 14.
        /// </summary>
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string Filler1;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string Email;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string ContactFirstName;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string ContactLastName;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string Filler2;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string ContactPhone;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string ContactEmail;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string CommercialName;

        /// <summary>
        /// Column 18; parsed and written by BooleanConverter, so its text form follows that
        /// converter rather than plain bool text.
        /// </summary>
        [FieldQuoted(QuoteMode.OptionalForRead)]
        [FieldConverter(typeof(BooleanConverter))]
        public bool IsInactive;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string IndustrialCode;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string EntityType;

        /// <summary>
        /// Columns 21 to 25 repeat the street, urbanization, city, state and zip order of columns 4
        /// to 8.
        /// </summary>
        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string PhysicalAddressStreet;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string PhysicalAddressUrbanization;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string PhysicalAddressCity;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string PhysicalAddressState;

        [FieldQuoted(QuoteMode.OptionalForRead)]
        public string PhysicalAddressZip;
    }
}
