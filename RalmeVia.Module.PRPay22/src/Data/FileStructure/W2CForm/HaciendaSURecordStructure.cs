/*
 * Describes a 550-character submitter record for FileHelpers, laid out in declaration order. It
 * holds the SU tag, tax year, submitter EIN, company name and address, contact details, a software
 * code and two blank fillers, 16 then 257 wide (2 + 4 + 9 + … + 16 + 257 = 550). Every field is a
 * plain string with no converter, so callers pass text already in its final form and FileHelpers
 * only pads each value to its width.
 */
using FileHelpers;
namespace RalmeVia.Module.PRPay22.Data.FileStructure.W2CForm
{
    [FixedLengthRecord()]
    public class HaciendaSURecordStructure
    {
        [FieldFixedLength(2)]
        public string RecordIdentifier = "SU";

        [FieldFixedLength(4)]
        public string TaxYear;

        [FieldFixedLength(9)]
        public string SubmitterEin;

        [FieldFixedLength(57)]
        public string CompanyName;

        [FieldFixedLength(40)]
        public string CompanyAddressLine1;
        
        [FieldFixedLength(40)]
        public string CompanyAddressLine2;
        
        [FieldFixedLength(20)]
        public string CompanyCity;
        
        [FieldFixedLength(2)]
        public string CompanyState;
        
        [FieldFixedLength(5)]
        public string CompanyZip;
        
        [FieldFixedLength(4)]
        public string CompanyZipExt;

        [FieldFixedLength(27)]
        public string ContactName;
        
        [FieldFixedLength(10)]
        public string ContactPhoneNumber;
        
        [FieldFixedLength(5)]
        public string ContactPhoneExtension;
        
        [FieldFixedLength(10)]
        public string ContactFax;
        
        [FieldFixedLength(40)]
        public string ContactEmail;

        /// <summary>
        /// Starts with a fixed two-character default, written as-is unless a caller replaces it.
        /// </summary>
        [FieldFixedLength(2)]
        public string SoftwareCode = "99";

        [FieldFixedLength(16)]
        public string ZBlanks1;

        [FieldFixedLength(257)]
        public string ZBlanks2;
    }
}
