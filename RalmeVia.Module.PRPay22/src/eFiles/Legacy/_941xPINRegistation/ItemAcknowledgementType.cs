using System;
using System.Xml.Serialization;

namespace RalmeVia.Module.PRPay22.eFiles.Legacy._941xPINRegistation
{
    /// <summary>
    /// The acknowledgement of one item of a legacy origin; nothing built reads it.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.irs.gov/efile")]
    public class ItemAcknowledgementType
    {
    }
}
