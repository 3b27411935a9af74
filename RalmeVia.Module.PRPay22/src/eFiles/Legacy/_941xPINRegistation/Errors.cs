using System;
using System.Xml.Serialization;

namespace RalmeVia.Module.PRPay22.eFiles.Legacy._941xPINRegistation
{
    /// <summary>
    /// The errors of a legacy acknowledgement; nothing built reads them.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.irs.gov/efile")]
    public class Errors
    {
    }
}
