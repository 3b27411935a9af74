using System;
using System.Xml.Serialization;

namespace RalmeVia.Module.PRPay22.eFiles._941
{
    /// <summary>
    /// Names the Form 8974 indicator: section 3121(q) or third-party sick pay.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.irs.gov/efile", IncludeInSchema = false)]
    public enum ItemChoiceType11
    {
        Section3121qInd,
        ThirdPartySickPayInd,
    }
}
