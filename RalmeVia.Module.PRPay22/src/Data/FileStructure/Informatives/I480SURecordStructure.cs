/*
 * Maps one fixed-width 480 SU record for FileHelpers, with each field taking its FieldFixedLength
 * characters in declaration order. The widths add up to 2500, the same as I480PARecordStructure
 * and I4807_RecordStructure, and every field is text, so no converter formats the values. The last
 * four fields start with constant defaults on new instances, so callers fill in only the company,
 * submitter and contact data.
 */
using System;
using FileHelpers;
using RalmeVia.Module.PRPay22.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.Informatives
{
    /// <summary>
    /// SARIF 480SU Record Structure
    /// </summary>
    [FixedLengthRecord]
    public class I480SURecordStructure
    {
        /// <summary>
        /// Positions 1 to 9; the record begins directly with this field, with no leading filler.
        /// </summary>
        [FieldFixedLength(9)]
        public String SubmitterEin;
        [FieldFixedLength(1)]
        public String ResubIndicator;
        [FieldFixedLength(57)]
        public String CompanyName;
        [FieldFixedLength(22)]
        public String CompanyAddressLine1;
        [FieldFixedLength(22)]
        public String CompanyAddressLine2;
        [FieldFixedLength(22)]
        public String CompanyCity;
        [FieldFixedLength(2)]
        public String CompanyState;
        [FieldFixedLength(5)]
        public String CompanyZip;
        [FieldFixedLength(4)]        
        public String CompanyZipExt;
        [FieldFixedLength(17)]        
        public String ZBlanks1;
        [FieldFixedLength(23)]
        public String CompanyForeignStateProvince;
        [FieldFixedLength(15)]
        public String CompanyForeignPostalCode;
        [FieldFixedLength(2)]
        public String CompanyCountryCode;
        [FieldFixedLength(57)]
        public String SubmitterName;
        [FieldFixedLength(22)]
        public String SubmitterAddressLine1;
        [FieldFixedLength(22)]
        public String SubmitterAddressLine2;
        [FieldFixedLength(22)]
        public String SubmitterCity;
        [FieldFixedLength(2)]
        public String SubmitterState;
        [FieldFixedLength(5)]
        public String SubmitterZipCode;
        [FieldFixedLength(4)]        
        public String SubmitterZipCodeExt;
        [FieldFixedLength(5)]
        public String ZBlanks2;
        [FieldFixedLength(23)]
        public String SubmitterForeignStateProvince;
        [FieldFixedLength(15)]
        public String SubmitterForeignPostalCode;
        [FieldFixedLength(2)]
        public String SubmitterCountryCode;
        /// <summary>
        /// Positions 381 to 407; the phone number, extension and email follow, each separated by
        /// small ZBlanks gaps.
        /// </summary>
        [FieldFixedLength(27)]
        public String ContactName;
        [FieldFixedLength(15)]
        public String ContactPhoneNumber;
        [FieldFixedLength(5)]
        public String ContactPhoneExtension;
        [FieldFixedLength(3)]
        public String ZBlanks3;
        [FieldFixedLength(40)]
        public String ContactEmail;
        [FieldFixedLength(3)]
        public String ZBlanks4;
        [FieldFixedLength(10)]
        public String ContactFax;
        [FieldFixedLength(1)]
        public String PayerIdType;
        /// <summary>
        /// Positions 485 to 2494, padding the record so the four trailing constant fields end
        /// exactly at 2500.
        /// </summary>
        [FieldFixedLength(2010)]
        public String ZBlanks5;
        /// <summary>
        /// Positions 2495 to 2496, defaulted on every new instance.
        /// </summary>
        [FieldFixedLength(2)]
        public String RecordIdentifier = "SU";
        /// <summary>
        /// Positions 2497 to 2498, also defaulted.
        /// </summary>
        [FieldFixedLength(2)]
        public String SoftwareCode = "99";
        /// <summary>
        /// Position 2499, a one-character default.
        /// </summary>
        [FieldFixedLength(1)]
        public String PreferredContactMethod = "2";
        /// <summary>
        /// Position 2500, the final character of the record; this SU field shares its name with the
        /// PA field at position 5 but has its own width and default.
        /// </summary>
        [FieldFixedLength(1)]
        public String PreparerCode = "O";
    }
}
