/*
 * Each optional value here is paired with a Specified flag that the serializer reads; a flag left
 * false, its default, drops the element even when the value is set.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace RalmeVia.Module.PRPay22.eFiles
{
    /// <summary>
    /// Where and when the return was filed from: IP address, date, time, time zone and device ids.
    /// </summary>
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://www.irs.gov/efile")]
    public class ReturnHeaderTypeFilingSecurityInformation
    {
        public IPAddressType IPAddress { get; set; }
        [XmlElement(DataType = "date")]
        public DateTime IPDt { get; set; }
        [XmlIgnore]
        public bool IPDtSpecified { get; set; }
        /// <summary>
        /// The flag governs this string too, so setting IPTm alone writes nothing.
        /// </summary>
        public string IPTm { get; set; }
        [XmlIgnore]
        public bool IPTmSpecified { get; set; }
        public TimezoneType IPTimezoneCd { get; set; }
        [XmlIgnore]
        public bool IPTimezoneCdSpecified { get; set; }
        /// <summary>
        /// IrsDeviceId.Get yields a 40-hex-digit id of this form; a null value omits the element.
        /// </summary>
        public string AtSubmissionFilingDeviceId { get; set; }
        public string AtSubmissionCreationDeviceId { get; set; }
    }
}
