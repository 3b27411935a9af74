using System;
using System.Xml.Serialization;

namespace RalmeVia.Module.PRPay22.eFiles.Legacy._941xPINRegistation
{
    /// <summary>
    /// The origin header of a legacy PIN registration (the kind the origin header includes beside the return's).
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.irs.gov/efile")]
    public class PINRegistrationOriginHeaderType : OriginHeaderType
    {
    }
}
