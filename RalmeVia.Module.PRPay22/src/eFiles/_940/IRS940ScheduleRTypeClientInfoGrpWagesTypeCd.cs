using System;
using System.Xml.Serialization;

namespace RalmeVia.Module.PRPay22.eFiles._940
{
    /// <summary>
    /// The kind of wages a 940 Schedule R client line reports: the client's own or those of a section 3504 agent's customer.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.irs.gov/efile")]
    public enum IRS940ScheduleRTypeClientInfoGrpWagesTypeCd
    {
        A,
        B,
    }
}
