using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace RalmeVia.Module.PRPay22.eFiles
{
    /// <summary>
    /// Names the IP address element of the filing security information.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.irs.gov/efile", IncludeInSchema = false)]
    public enum ItemChoiceType
    {
        IPv4AddressTxt,
        IPv6AddressTxt,
    }
}
