/*
 * Maps one fixed-width 480 PA record for FileHelpers, with fields laid out in declaration order at
 * their FieldFixedLength widths. The widths sum to 2500, matching I480SURecordStructure and
 * I4807_RecordStructure; all fields are text, so values are written as given without converters.
 * RecordIdentifier defaults to a constant and takes the last two characters.
 */
using System;
using FileHelpers;
using RalmeVia.Module.PRPay22.Data.FileStructure.Converters;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.Informatives
{
    /// <summary>
    /// SARIF 480PA Record Structure
    /// </summary>
    [FixedLengthRecord]
    public class I480PARecordStructure
    {
        /// <summary>
        /// Positions 1 to 4; PreparerCode follows at 5 and EmployerEin at 6 to 14.
        /// </summary>
        [FieldFixedLength(4)]
        public String TaxYear;
        [FieldFixedLength(1)]
        public String PreparerCode;
        [FieldFixedLength(9)]
        public String EmployerEin;
        [FieldFixedLength(1)]
        public String FormType;
        [FieldFixedLength(4)]
        public String EstablishmentNumber;
        [FieldFixedLength(1)]
        public String FileType;
        [FieldFixedLength(17)]
        public String ZBlanks1;
        [FieldFixedLength(57)]
        public String EmployerName;
        [FieldFixedLength(22)]
        public String EmployerPostalAddressLine1;
        [FieldFixedLength(22)]
        public String EmployerPostalAddressLine2;
        [FieldFixedLength(22)]
        public String EmployerPostalCity;
        [FieldFixedLength(2)]
        public String EmployerPostalState;
        [FieldFixedLength(5)]
        public String EmployerPostalZip;
        [FieldFixedLength(4)]
        public String EmployerPostalZipExt;
        [FieldFixedLength(5)]
        public String ZBlanks2;
        [FieldFixedLength(23)]
        public String CompanyForeignStateProvince;
        [FieldFixedLength(15)]
        public String CompanyForeignPostalCode;
        [FieldFixedLength(2)]
        public String CompanyCountryCode;
        [FieldFixedLength(40)]
        public String ContactEmail;
        [FieldFixedLength(1)]
        public String PayerIdType;
        /// <summary>
        /// Positions 258 to 2498, padding the record so RecordIdentifier lands at the end.
        /// </summary>
        [FieldFixedLength(2241)]
        public String ZBlanks3;
        /// <summary>
        /// Positions 2499 to 2500; set by default on every new instance, and only an explicit
        /// assignment changes it.
        /// </summary>
        [FieldFixedLength(2)]
        public String RecordIdentifier = "PA";
    }
}
