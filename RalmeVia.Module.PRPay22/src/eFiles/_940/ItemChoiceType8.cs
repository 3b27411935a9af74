using System;
using System.Xml.Serialization;

namespace RalmeVia.Module.PRPay22.eFiles._940
{
    /// <summary>
    /// Names the 940 filer's kind (the 2026 IRS940Type's indicator): certified PEO, other third party or section 3504 agent.
    /// </summary>
    [Serializable]
    [XmlType(IncludeInSchema = false, Namespace = "http://www.irs.gov/efile")]
    public enum ItemChoiceType8
    {
        CPEOInd,
        OtherThirdPartyInd,
        Section3504AgentInd,
    }
}
