using System;
using System.Xml.Serialization;

namespace RalmeVia.Module.PRPay22.eFiles._941
{
    /// <summary>
    /// Names the Schedule R filer's kind: certified PEO, other third party or section 3504 agent.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.irs.gov/efile", IncludeInSchema = false)]
    public enum ItemChoiceType10
    {
        CPEOInd,
        OtherThirdPartyInd,
        Section3504AgentInd,
    }
}
