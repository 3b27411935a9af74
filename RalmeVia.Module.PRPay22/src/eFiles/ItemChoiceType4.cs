using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace RalmeVia.Module.PRPay22.eFiles
{
    /// <summary>
    /// Names the phone element of the third party designee.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.irs.gov/efile", IncludeInSchema = false)]
    public enum ItemChoiceType4
    {
        ThirdPartyDesigneePhoneNum,
        ThirdPartyDesigneeForeignPhoneNum,
    }
}
