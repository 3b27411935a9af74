using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace RalmeVia.Module.PRPay22.eFiles
{
    /// <summary>
    /// Jurat text code of an online filer's signature.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.irs.gov/efile")]
    public enum ReturnHeaderTypeOnlineFilerPINGrpJuratDisclosureCd
    {
        [XmlEnum("Online Filer PIN")]
        ONLINEFILERPIN,
    }
}
