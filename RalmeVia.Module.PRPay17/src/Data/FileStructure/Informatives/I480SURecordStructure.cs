/*
 * Describes the 2500-character submitter record for FileHelpers, laid out by field order and
 * FieldFixedLength widths. No field has a converter, so every value is text the caller formats.
 * The record opens with the submitter EIN, a resubmission indicator and the "SU" identifier at
 * columns 11–12. A company address block and a submitter address block follow, then contact name,
 * phone, email and fax, a preferred contact method and a preparer code. A 2011-character blank
 * tail brings the width to 2500.
 */
using FileHelpers;

namespace RalmeVia.Module.PRPay17.Data.FileStructure.Informatives
{
    [FixedLengthRecord]
    public class I480SURecordStructure
    {
        [FieldFixedLength(9)]
        public string SubmitterEin;
        [FieldFixedLength(1)]
        public string ResubIndicator;
        /// <summary>
        /// Preset, like SoftwareCode and PreparerCode, so a new instance needs none of the three
        /// set by the caller.
        /// </summary>
        [FieldFixedLength(2)]
        public string RecordIdentifier = "SU";
        [FieldFixedLength(57)]
        public string CompanyName;
        [FieldFixedLength(22)]
        public string CompanyAddressLine1;
        [FieldFixedLength(22)]
        public string CompanyAddressLine2;
        [FieldFixedLength(22)]
        public string CompanyCity;
        [FieldFixedLength(2)]
        public string CompanyState;
        [FieldFixedLength(5)]
        public string CompanyZip;
        [FieldFixedLength(4)]
        public string CompanyZipExt;
        [FieldFixedLength(17)]
        public string ZBlanks1;
        [FieldFixedLength(23)]
        public string CompanyForeignStateProvince;
        [FieldFixedLength(15)]
        public string CompanyForeignPostalCode;
        [FieldFixedLength(2)]
        public string CompanyCountryCode;
        /// <summary>
        /// The submitter block starts at column 204 and repeats the company widths 57, 22, 22, 22,
        /// 2, 5 and 4, but it is followed by a 5-character gap where the company block has 17.
        /// </summary>
        [FieldFixedLength(57)]
        public string SubmitterName;
        [FieldFixedLength(22)]
        public string SubmitterAddressLine1;
        [FieldFixedLength(22)]
        public string SubmitterAddressLine2;
        [FieldFixedLength(22)]
        public string SubmitterCity;
        [FieldFixedLength(2)]
        public string SubmitterState;
        [FieldFixedLength(5)]
        public string SubmitterZipCode;
        [FieldFixedLength(4)]
        public string SubmitterZipCodeExt;
        [FieldFixedLength(5)]
        public string ZBlanks2;
        [FieldFixedLength(23)]
        public string SubmitterForeignStateProvince;
        [FieldFixedLength(15)]
        public string SubmitterForeignPostalCode;
        [FieldFixedLength(2)]
        public string SubmitterCountryCode;
        [FieldFixedLength(27)]
        public string ContactName;
        [FieldFixedLength(15)]
        public string ContactPhoneNumber;
        [FieldFixedLength(5)]
        public string ContactPhoneExtension;
        [FieldFixedLength(2)]
        public string SoftwareCode = "99";
        [FieldFixedLength(3)]
        public string ZBlanks3;
        [FieldFixedLength(40)]
        public string ContactEmail;
        [FieldFixedLength(3)]
        public string ZBlanks4;
        [FieldFixedLength(10)]
        public string ContactFax;
        [FieldFixedLength(1)]
        public string PreferredContactMethod;
        /// <summary>
        /// Defaults to "O" at column 489; the PA layout also has a PreparerCode column but gives it
        /// no default.
        /// </summary>
        [FieldFixedLength(1)]
        public string PreparerCode = "O";
        [FieldFixedLength(2011)]
        public string ZBlanks5;
    }
}
