using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace RalmeVia.Module.PRPay22.eFiles
{
    /// <summary>
    /// A foreign address, the alternative to a US address in the header's address choices.
    /// </summary>
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://www.irs.gov/efile")]
    public class ForeignAddressType
    {
        public string AddressLine1Txt { get; set; }
        public string AddressLine2Txt { get; set; }
        public string CityNm { get; set; }
        public string ProvinceOrStateNm { get; set; }
        public string CountryCd { get; set; }
        public string ForeignPostalCd { get; set; }
    }
}
