/*
 * Gives only one code, so any RAPINEnteredByCd always writes the same text.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace RalmeVia.Module.PRPay22.eFiles
{
    /// <summary>
    /// Who entered the reporting agent's PIN.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.irs.gov/efile")]
    public enum ReturnHeaderTypeReportingAgentPINGrpRAPINEnteredByCd
    {
        /// <summary>
        /// XmlEnum makes the written text Reporting Agent, with the space.
        /// </summary>
        [XmlEnum("Reporting Agent")]
        REPORTINGAGENT,
    }
}
