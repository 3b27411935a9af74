/*
 * Describes a 1024-character submitter record in the RCA layout for FileHelpers, made entirely of
 * strings placed in declaration order (3 + 4 + 2 + 1 + 9 + 8 + … + 701 = 1024). The first four
 * fields carry defaults, so a new instance already holds the record tag and three codes. The
 * caller fills in the submitter EIN, user id, name, domestic and foreign address fields, contact
 * details and resubmission fields. The ZBlanks fields only hold column positions and are not set
 * here.
 */
using FileHelpers;
namespace RalmeVia.Module.PRPay22.Data.FileStructure.W2CForm
{
    [FixedLengthRecord()]
    public class IRSRCARecordStructure
    {
        [FieldFixedLength(3)]
        public string RecordIdentifier = "RCA";

        [FieldFixedLength(4)]
        public string SoftwareVendorCode = "1470";

        [FieldFixedLength(2)]
        public string SoftwareCode = "99";

        [FieldFixedLength(1)]
        public string PreparerCode = "O";

        [FieldFixedLength(9)]
        public string SubmitterEmployerEin;

        [FieldFixedLength(8)]
        public string UserId;
        
        [FieldFixedLength(5)]
        public string ZBlanks1;
        
        [FieldFixedLength(57)]
        public string SubmitterName;

        [FieldFixedLength(22)]
        public string SubmitterAddressLine2;
        
        [FieldFixedLength(22)]
        public string SubmitterAddressLine1;

        [FieldFixedLength(22)]
        public string SubmitterCity;

        [FieldFixedLength(2)]
        public string SubmitterState;

        [FieldFixedLength(5)]
        public string SubmitterZipCode;

        [FieldFixedLength(4)]
        public string SubmitterZipCodeExt;

        [FieldFixedLength(6)]
        public string ZBlanks3;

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

        [FieldFixedLength(3)]
        public string ZBlanks4;
        
        [FieldFixedLength(40)]
        public string ContactEmail;

        [FieldFixedLength(3)]
        public string ZBlanks5;
        
        [FieldFixedLength(10)]
        public string ContactFax;

        [FieldFixedLength(1)]
        public string ZBlanks7;

        [FieldFixedLength(1)]
        public string ResubIndicator;
        
        [FieldFixedLength(6)]
        public string ResubFileId;
        
        [FieldFixedLength(701)]
        public string ZBlanks8;
    }
}
