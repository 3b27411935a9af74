/*
 * Wraps one W-2: id, company info, employee data, amending record, serial number, submit status
 * and e-file confirmation.
 */
using RalmeVia.Module.PRPay22.Models.Company;

namespace RalmeVia.Module.PRPay22.Models.W2
{
    public class W2Model
    {
        public string Id { get; set; }

        public W2CompanyInfoModel CompanyInfo { get; set; }

        public W2DataModel Data { get; set; }

        public string AmendedBy { get; set; }

        private string _serialNumber;

        public string SerialNumber
        {
            // Reads as nine digits padded with zeros; null gives "000000000".
            get { return (_serialNumber ?? string.Empty).PadLeft(9, '0'); }
            set { _serialNumber = value; }
        }

        public bool Submitted { get; set; }

        public string EFileConfirmationNumber { get; set; }
    }
}
