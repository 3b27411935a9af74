/*
 * Holds a reporting agent's signature; both code members have one value each, so their text is
 * fixed.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace RalmeVia.Module.PRPay22.eFiles
{
    /// <summary>
    /// The signature of a reporting agent: its 94x PIN.
    /// </summary>
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://www.irs.gov/efile")]
    public class ReturnHeaderTypeReportingAgentPINGrp
    {
        public ReturnHeaderTypeReportingAgentPINGrpJuratDisclosureCd JuratDisclosureCd { get; set; }
        /// <summary>
        /// A null PIN leaves the element out, while the codes around it are always written.
        /// </summary>
        public string PIN { get; set; }
        public ReturnHeaderTypeReportingAgentPINGrpRAPINEnteredByCd RAPINEnteredByCd { get; set; }
    }
}
