using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace RalmeVia.Module.PRPay22.eFiles
{
    /// <summary>
    /// Jurat text code of a reporting agent's signature.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.irs.gov/efile")]
    public enum ReturnHeaderTypeReportingAgentPINGrpJuratDisclosureCd
    {
        [XmlEnum("Reporting Agent PIN")]
        REPORTINGAGENTPIN,
    }
}
