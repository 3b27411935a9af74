using System;
using System.Xml.Serialization;

namespace RalmeVia.Module.PRPay22.eFiles._941
{
    /// <summary>
    /// Names the Schedule D acquisition indicator: the predecessor or the successor employer.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.irs.gov/efile", IncludeInSchema = false)]
    public enum ItemChoiceType9
    {
        PredecessorEmployerInd,
        SuccessorEmployerInd,
    }
}
