/*
 * Wraps one W-2c: record ids, company info, employee data, serial numbers, submit status, e-file
 * confirmation and reason for change. The constructor creates CompanyInfo and Data so neither is
 * null on a new instance.
 */
using RalmeVia.Module.PRPay22.Models.Company;

namespace RalmeVia.Module.PRPay22.Models.W2
{
    public class W2CModel
    {
        private string _serialNumber;
        private string _originalSerialNumber;

        public string Id { get; set; }

        public string AmendedBy { get; set; }

        public string Amends { get; set; }

        public W2CompanyInfoModel CompanyInfo { get; set; }

        public W2CDataModel Data { get; set; }

        public string SerialNumber
        {
            // Null reads as "000000000" and "123" as "000000123". A value longer than nine
            // characters is returned unchanged.
            get { return (_serialNumber ?? string.Empty).PadLeft(9, '0'); }
            set { _serialNumber = value; }
        }

        public string OriginalSerialNumber
        {
            // Same padding as SerialNumber, applied to the stored original serial.
            get { return (_originalSerialNumber ?? string.Empty).PadLeft(9, '0'); }
            set { _originalSerialNumber = value; }
        }

        public bool Submitted { get; set; }

        public string EFileConfirmationNumber { get; set; }

        public string ReasonForChange { get; set; }

        public W2CModel()
        {
            CompanyInfo = new W2CompanyInfoModel();
            Data = new W2CDataModel();
        }
    }
}
