using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace RalmeVia.Module.PRPay22.eFiles
{
    /// <summary>
    /// Names the phone element of the online filer signature group.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.irs.gov/efile", IncludeInSchema = false)]
    public enum ItemChoiceType3
    {
        DaytimePhoneNum,
        ForeignPhoneNum,
    }
}
