using System;
using System.Xml.Serialization;

namespace RalmeVia.Module.PRPay22.eFiles._941
{
    /// <summary>
    /// Names the Schedule D merger indicator: the acquired or the surviving corporation.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.irs.gov/efile", IncludeInSchema = false)]
    public enum ItemChoiceType8
    {
        AcquiredCorpInd,
        SurvivingCorpInd,
    }
}
