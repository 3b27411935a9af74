/*
 * Lays out one comma-delimited employee row of thirty-six optionally quoted columns for
 * FileHelpers, mapped to fields in declaration order. Beside the plain strings, the row has seven
 * yes/no flags that go through BooleanConverter and three dates that go through
 * NullableDateConverter into nullable DateTime. It also has the pension amount, converted by
 * DecimalOrZeroConverter, and one nullable int that uses the built-in Int32 converter. Three
 * filler columns hold their positions so the later columns keep their index.
 */
using System;
using FileHelpers;
using RalmeVia.Module.PRPay17.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay17.Data.FileStructure
{
    [DelimitedRecordAttribute(",")]
    public class EmployeeTextExportStructure
    {

        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public string SSN;

        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public string EmployerId;

        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public string EmployeeNo;

        /// <summary>
        /// The inactive flag sits fourth here, right after the identifiers, unlike the company and
        /// contractor layouts where it comes near the end.
        /// </summary>
        [FieldQuoted(QuoteMode.OptionalForBoth)]
        [FieldConverter(typeof(BooleanConverter))]
        public bool IsInactive;

        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public string FirstName;

        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public string MiddleName;

        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public string LastName;

        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public string SecondLastName;

        /// <summary>
        /// The field is declared as DateTime? so the converter's result may be null instead of a
        /// date, and StartedPension and PaidSticker follow the same pattern.
        /// </summary>
        [FieldQuoted(QuoteMode.OptionalForBoth)]
        [FieldConverter(typeof(NullableDateConverter))]
        public DateTime? BirthDate;

        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public string Address1;

        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public string Address2;

        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public string City;

        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public string State;

        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public string Zip;

        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public string MaritalStatus;

        [FieldQuoted(QuoteMode.OptionalForBoth)]
        [FieldConverter(typeof(BooleanConverter))]
        public bool ChauffeurInsurance;

        [FieldQuoted(QuoteMode.OptionalForBoth)]
        [FieldConverter(typeof(BooleanConverter))]
        public bool HouseholdEmployee;

        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public string LicenseNo;

        /// <summary>
        /// This filler column sits between LicenseNo and PensionAmount and must stay so the pension
        /// amount keeps its column position.
        /// </summary>
        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public string Filler1;

        [FieldQuoted(QuoteMode.OptionalForBoth)]
        [FieldConverter(typeof(DecimalOrZeroConverter))]
        public decimal PensionAmount;

        /// <summary>
        /// This column uses FileHelpers' built-in Int32 converter rather than a custom converter
        /// class, and it fills a nullable int field.
        /// </summary>
        [FieldQuoted(QuoteMode.OptionalForBoth)]
        [FieldConverter(ConverterKind.Int32)]
        public int? CategoryCFSEId;

        [FieldQuoted(QuoteMode.OptionalForBoth)]
        [FieldConverter(typeof(BooleanConverter))]
        public bool AgriculturalEmployee;

        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public string Filler2;

        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public string Location;

        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public string CompleteName;

        [FieldQuoted(QuoteMode.OptionalForBoth)]
        [FieldConverter(typeof(NullableDateConverter))]
        public DateTime? StartedPension;

        [FieldQuoted(QuoteMode.OptionalForBoth)]
        [FieldConverter(typeof (BooleanConverter))]
        public bool ChauffeurEmployee;
        
        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public string Marbete;

        [FieldQuoted(QuoteMode.OptionalForBoth)]
        [FieldConverter(typeof(NullableDateConverter))]
        public DateTime? PaidSticker;

        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public string LicensePlate;

        [FieldQuoted(QuoteMode.OptionalForBoth)]
        [FieldConverter(typeof (BooleanConverter))]
        public bool IsShareholder;

        /// <summary>
        /// This is the third filler, between IsShareholder and HasPartialWages.
        /// </summary>
        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public string Filler3;

        [FieldQuoted(QuoteMode.OptionalForBoth)]
        [FieldConverter(typeof (BooleanConverter))]
        public bool HasPartialWages;

        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public string ExemptCode;

        /// <summary>
        /// The column is kept as raw text with no converter, so its value reaches consumers as read
        /// from the column, minus any surrounding quotes.
        /// </summary>
        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public string NewEmployeeAct4;

        [FieldQuoted(QuoteMode.OptionalForBoth)]
        public string Email;

    }

}
