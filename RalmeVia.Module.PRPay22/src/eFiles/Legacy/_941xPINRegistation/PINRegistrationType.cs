/*
 * Holds the flat registration record that a RegisterPINType wraps; each string member is written
 * as its own element when it is not null, and the signature date is always written.
 */
using System;
using System.Xml.Serialization;

namespace RalmeVia.Module.PRPay22.eFiles.Legacy._941xPINRegistation
{
    /// <summary>
    /// The legacy 94x PIN registration: the employer, its contact and who signs.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.irs.gov/efile")]
    public class PINRegistrationType
    {
        public string EIN { get; set; }
        public string EmployerName1 { get; set; }
        public string EmployerAddress1 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string ZIPCode { get; set; }
        public string ContactName { get; set; }
        public string ContactTitle { get; set; }
        public string ContactPhoneNumber { get; set; }
        public string EmailAddress1 { get; set; }
        public string SignatureName { get; set; }
        /// <summary>
        /// Only the date part is written, so an unset value goes out as 0001-01-01.
        /// </summary>
        [XmlElement(DataType = "date")]
        public DateTime SignatureDate { get; set; }
    }
}
