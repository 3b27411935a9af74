using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace RalmeVia.Module.PRPay22.eFiles
{
    /// <summary>
    /// Time zone codes of the filing security information (AS: Atlantic standard time, Puerto Rico's).
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.irs.gov/efile")]
    public enum TimezoneType
    {
        AS,
        ES,
        CS,
        MS,
        PS,
    }
}
