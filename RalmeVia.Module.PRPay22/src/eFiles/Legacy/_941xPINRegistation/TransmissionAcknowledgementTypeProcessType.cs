using System;
using System.Xml.Serialization;

namespace RalmeVia.Module.PRPay22.eFiles.Legacy._941xPINRegistation
{
    /// <summary>
    /// Whether a legacy transmission was processed as a test or in production.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.irs.gov/efile")]
    public enum TransmissionAcknowledgementTypeProcessType
    {
        T,
        P,
    }
}
