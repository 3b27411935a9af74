/*
 * Describes the 2500-character employer record for FileHelpers, with one fixed-width column per
 * field in declaration order. It holds tax year, preparer and form codes, employer EIN,
 * establishment number and file type, then the employer name, postal and foreign address, country
 * code and contact email. A 2242-character blank tail fills columns 259–2500. No field has a
 * converter, so callers supply every value as already formatted text.
 */
using FileHelpers;

namespace RalmeVia.Module.PRPay17.Data.FileStructure.Informatives
{
    [FixedLengthRecord]
    public class I480PARecordStructure
    {
        [FieldFixedLength(4)]
        public string TaxYear;
        [FieldFixedLength(1)]
        public string PreparerCode;
        [FieldFixedLength(9)]
        public string EmployerEin;
        [FieldFixedLength(1)]
        public string FormType;
        [FieldFixedLength(4)]
        public string EstablishmentNumber;
        [FieldFixedLength(1)]
        public string FileType;
        /// <summary>
        /// Columns 21–22; preset so a new instance already carries this identifier.
        /// </summary>
        [FieldFixedLength(2)]
        public string RecordIdentifier = "PA";
        [FieldFixedLength(17)]
        public string ZBlanks1;
        [FieldFixedLength(57)]
        public string EmployerName;
        [FieldFixedLength(22)]
        public string EmployerPostalAddressLine1;
        [FieldFixedLength(22)]
        public string EmployerPostalAddressLine2;
        [FieldFixedLength(22)]
        public string EmployerPostalCity;
        [FieldFixedLength(2)]
        public string EmployerPostalState;
        [FieldFixedLength(5)]
        public string EmployerPostalZip;
        [FieldFixedLength(4)]
        public string EmployerPostalZipExt;
        [FieldFixedLength(5)]
        public string ZBlanks2;
        [FieldFixedLength(23)]
        public string CompanyForeignStateProvince;
        [FieldFixedLength(15)]
        public string CompanyForeignPostalCode;
        [FieldFixedLength(2)]
        public string CompanyCountryCode;
        [FieldFixedLength(40)]
        public string ContactEmail;
        [FieldFixedLength(2242)]
        public string ZBlanks3;
    }
}
