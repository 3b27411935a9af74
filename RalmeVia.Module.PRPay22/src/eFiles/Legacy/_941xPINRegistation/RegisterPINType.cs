using System;
using System.Xml.Serialization;

namespace RalmeVia.Module.PRPay22.eFiles.Legacy._941xPINRegistation
{
    /// <summary>
    /// The legacy 94x PIN registration request: where its content goes and the registration itself.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.irs.gov/efile")]
    [XmlRoot("RegisterPIN", Namespace = "http://www.irs.gov/efile", IsNullable = false)]
    public class RegisterPINType
    {
        public string ContentLocation { get; set; }
        public PINRegistrationType PINRegistration { get; set; }
    }
}
