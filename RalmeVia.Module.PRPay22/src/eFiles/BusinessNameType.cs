using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace RalmeVia.Module.PRPay22.eFiles
{
    /// <summary>
    /// A business name on one or two lines.
    /// </summary>
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://www.irs.gov/efile")]
    public class BusinessNameType
    {
        public string BusinessNameLine1Txt { get; set; }
        public string BusinessNameLine2Txt { get; set; }
    }
}
