using System;
using System.Xml.Serialization;

namespace RalmeVia.Module.PRPay22.eFiles.Legacy._941xPINRegistation
{
    /// <summary>
    /// The manifest of a legacy origin header; nothing built fills it.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.irs.gov/efile")]
    public class OriginHeaderTypeOriginManifest
    {
    }
}
