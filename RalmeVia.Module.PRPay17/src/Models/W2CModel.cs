/*
 * Holds one W2C record: amendment links, submission status and confirmation, reason for change,
 * serial numbers, and the company info and data sections, which the constructor creates.
 */
using RalmeVia.Module.PRPay17.Data.Entities;
namespace RalmeVia.Module.PRPay17.Models
{
    #region Using Directives

    #endregion

    public class W2CModel
    {
        private string _serialNumber, _originalSerialNumber;

        public W2CModel()
        {
            CompanyInfo = new W2CompanyInfoModel();
            Data = new W2CDataModel();
        }

        public string Id { get; set; }

        public string AmendedBy { get; set; }

        public string Amends { get; set; }

        public bool Submitted { get; set; }

        public string EFileConfirmationNumber { get; set; }

        public string ReasonForChange { get; set; }

        public W2CompanyInfoModel CompanyInfo { get; set; }

        public W2CDataModel Data { get; set; }

        /// <summary>
        /// Both serial getters pad on the left with zeros to nine characters, so null reads as nine
        /// zeros and 123 reads as 000000123. Longer values come back unchanged, and the setter
        /// stores the raw value.
        /// </summary>
        public string SerialNumber { get { return (_serialNumber ?? string.Empty).PadLeft(9, '0'); } set { _serialNumber = value; } }

        public string OriginalSerialNumber { get { return (_originalSerialNumber ?? string.Empty).PadLeft(9, '0'); } set { _originalSerialNumber = value; } }
    }
}
