using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace RalmeVia.Module.PRPay22.eFiles
{
    /// <summary>
    /// The schema's checkbox: an indicator element written with the value X when present.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.irs.gov/efile")]
    public enum CheckboxType
    {
        X,
    }
}
