using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace RalmeVia.Module.PRPay22.eFiles
{
    /// <summary>
    /// The filer's IP address, as IPv4 or IPv6 text (ItemElementName picks the element).
    /// </summary>
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://www.irs.gov/efile")]
    public class IPAddressType
    {
        [XmlElement("IPv4AddressTxt", typeof(string))]
        [XmlElement("IPv6AddressTxt", typeof(string))]
        [XmlChoiceIdentifier("ItemElementName")]
        public string Item { get; set; }
        [XmlIgnore]
        public ItemChoiceType ItemElementName { get; set; }
    }
}
