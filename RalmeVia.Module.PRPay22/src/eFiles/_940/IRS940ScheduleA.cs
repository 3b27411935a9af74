using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace RalmeVia.Module.PRPay22.eFiles._940
{
    /// <summary>
    /// The Schedule A document of the return data (the multi-state employer's credit reductions).
    /// </summary>
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://www.irs.gov/efile")]
    [XmlRoot(Namespace = "http://www.irs.gov/efile", IsNullable = false)]
    public class IRS940ScheduleA : IRS940ScheduleAType
    {
        public IRS940ScheduleA()
        {
            documentName = "IRS940ScheduleA";
        }

        [XmlAttribute]
        public string documentId { get; set; }
        [XmlAttribute]
        public string documentName { get; set; }
    }
}
