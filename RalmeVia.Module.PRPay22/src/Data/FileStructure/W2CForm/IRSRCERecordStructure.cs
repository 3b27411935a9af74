/*
 * Describes a 1024-character employer record in the RCE layout for FileHelpers, made only of
 * strings in declaration order and ending in a 700-wide blank filler. Several items appear as
 * adjacent Original and Correct fields: EIN, establishment number, employment code, sick-pay
 * indicator and kind of employer. The first field of each pair is the earlier column. Only
 * RecordIdentifier has a default; every other field is left for the caller and is padded to its
 * width.
 */
using FileHelpers;
namespace RalmeVia.Module.PRPay22.Data.FileStructure.W2CForm
{
    [FixedLengthRecord()]
    public class IRSRCERecordStructure
    {
        [FieldFixedLength(3)]
        public string RecordIdentifier = "RCE";

        [FieldFixedLength(4)]
        public string TaxYear;

        [FieldFixedLength(9)]
        public string EmployerOriginalEin;

        [FieldFixedLength(9)]
        public string EmployerCorrectEin;

        [FieldFixedLength(1)]
        public string AgentIndicatorCode;

        [FieldFixedLength(9)]
        public string AgentForEin;

        [FieldFixedLength(4)]
        public string EstablishmentNumberOriginal;

        [FieldFixedLength(4)]
        public string EstablishmentNumberCorrected;

        [FieldFixedLength(57)]
        public string EmployerName;

        [FieldFixedLength(22)]
        public string EmployerAddressLine2;
        
        [FieldFixedLength(22)]
        public string EmployerAddressLine1;

        [FieldFixedLength(22)]
        public string EmployerCity;

        [FieldFixedLength(2)]
        public string EmployerState;

        [FieldFixedLength(5)]
        public string EmployerZip;

        [FieldFixedLength(4)]
        public string EmployerZipExt;

        [FieldFixedLength(4)]
        public string ZBlanks1;

        [FieldFixedLength(23)]
        public string EmployerForeignStateProvince;

        [FieldFixedLength(15)]
        public string EmployerForeignPostalCode;

        [FieldFixedLength(2)]
        public string EmployerCountry;

        /// <summary>
        /// Six one-character codes follow in Original/Correct pairs, filling columns 222 to 227.
        /// </summary>
        [FieldFixedLength(1)]
        public string EmploymentCodeOriginal;

        [FieldFixedLength(1)]
        public string EmploymentCodeCorrect;

        [FieldFixedLength(1)]
        public string ThirdPartySickPayIndicatorOriginal;

        [FieldFixedLength(1)]
        public string ThirdPartySickPayIndicatorCorrect;

        [FieldFixedLength(1)]
        public string KindOfEmployerOriginal;

        [FieldFixedLength(1)]
        public string KindOfEmployerCorrect;

        [FieldFixedLength(27)]
        public string EmployerContactName;

        [FieldFixedLength(15)]
        public string EmployerContactPhoneNumber;
        
        [FieldFixedLength(5)]
        public string EmployerContactPhoneExtension;

        [FieldFixedLength(10)]
        public string EmployerContactFaxNumber;

        [FieldFixedLength(40)]
        public string EmployerContactEmail;

        /// <summary>
        /// The 700-wide filler pads the line from column 325 to 1024.
        /// </summary>
        [FieldFixedLength(700)]
        public string ZBlanks2;
    }
}
