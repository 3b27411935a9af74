using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace RalmeVia.Module.PRPay22.eFiles
{
    /// <summary>
    /// A US address (written under the element name its holder gives it).
    /// </summary>
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://www.irs.gov/efile")]
    public class USAddressType
    {
        public string AddressLine1Txt { get; set; }
        public string AddressLine2Txt { get; set; }
        public string CityNm { get; set; }
        public StateType StateAbbreviationCd { get; set; }
        public string ZIPCd { get; set; }
    }
}
