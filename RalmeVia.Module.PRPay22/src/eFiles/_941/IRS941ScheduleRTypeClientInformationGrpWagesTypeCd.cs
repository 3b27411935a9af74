using System;
using System.Xml.Serialization;

namespace RalmeVia.Module.PRPay22.eFiles._941
{
    /// <summary>
    /// The kind of wages a Schedule R client line reports: the client's own or those of a section 3504 agent's customer.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.irs.gov/efile", AnonymousType = true)]
    public enum IRS941ScheduleRTypeClientInformationGrpWagesTypeCd
    {
        A,
        B,
    }
}
