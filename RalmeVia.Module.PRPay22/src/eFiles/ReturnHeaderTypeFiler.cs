/*
 * Describes the filing employer; null names and text members are omitted, and the address goes in
 * Item.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace RalmeVia.Module.PRPay22.eFiles
{
    /// <summary>
    /// The employer filing the return.
    /// </summary>
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://www.irs.gov/efile")]
    public class ReturnHeaderTypeFiler
    {
        public string EIN { get; set; }
        public BusinessNameType BusinessName { get; set; }
        public BusinessNameType TradeName { get; set; }
        public string BusinessNameControlTxt { get; set; }
        /// <summary>
        /// The runtime type of Item picks the element: a USAddressType becomes USAddress, a
        /// ForeignAddressType becomes ForeignAddress, and null writes nothing.
        /// </summary>
        [XmlElement("ForeignAddress", typeof(ForeignAddressType))]
        [XmlElement("USAddress", typeof(USAddressType))]
        public object Item { get; set; }
    }
}
