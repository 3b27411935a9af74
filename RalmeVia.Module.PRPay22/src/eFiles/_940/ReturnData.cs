using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace RalmeVia.Module.PRPay22.eFiles._940
{
    /// <summary>
    /// The 940 return's documents: the form, its Schedule A and R, the payment, and their count.
    /// </summary>
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://www.irs.gov/efile")]
    [XmlRoot(Namespace = "http://www.irs.gov/efile", IsNullable = false)]
    public class ReturnData
    {
        [XmlElement("IRS940")]
        public IRS940_940PR IRS940_940PR { get; set; }
        public IRS940ScheduleA IRS940ScheduleA { get; set; }
        public IRS940ScheduleR IRS940ScheduleR { get; set; }
        public IRSPayment2 IRSPayment2 { get; set; }
        [XmlAttribute(DataType = "positiveInteger")]
        public string documentCnt { get; set; }
    }
}
