using System;
using System.Xml.Serialization;

namespace RalmeVia.Module.PRPay22.eFiles._940
{
    /// <summary>
    /// The detail group of a 940 Schedule R client line; nothing built fills it.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.irs.gov/efile")]
    public class ClientDetailGrpType
    {
    }
}
