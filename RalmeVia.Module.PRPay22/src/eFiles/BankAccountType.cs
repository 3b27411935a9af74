using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace RalmeVia.Module.PRPay22.eFiles
{
    /// <summary>
    /// Bank account type code of a payment: 1 checking, 2 savings.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.irs.gov/efile")]
    public enum BankAccountType
    {
        [XmlEnum("1")]
        Item1,
        [XmlEnum("2")]
        Item2,
    }
}
