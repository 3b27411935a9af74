using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace RalmeVia.Module.PRPay22.eFiles
{
    /// <summary>
    /// Names the header's period element: a quarter ending date (941) or a tax year (940).
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.irs.gov/efile", IncludeInSchema = false)]
    public enum ItemChoiceType1
    {
        QuarterEndingDt,
        TaxYr,
    }
}
