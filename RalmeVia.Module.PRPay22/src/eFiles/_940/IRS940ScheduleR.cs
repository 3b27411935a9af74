using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace RalmeVia.Module.PRPay22.eFiles._940
{
    /// <summary>
    /// The Schedule R document of the return data (allocations of an aggregate filer; no return here sends it).
    /// </summary>
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://www.irs.gov/efile")]
    [XmlRoot(Namespace = "http://www.irs.gov/efile", IsNullable = false)]
    public class IRS940ScheduleR
    {
        [XmlAttribute]
        public string documentId { get; set; }
        [XmlAttribute]
        public string documentName { get; set; }
    }
}
