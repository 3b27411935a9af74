using System;
using System.Xml.Serialization;

namespace RalmeVia.Module.PRPay22.eFiles._941
{
    /// <summary>
    /// The month of the quarter a Schedule B liability detail is for.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.irs.gov/efile", AnonymousType = true)]
    public enum IRS941ScheduleBTypeTaxLiabilityQtrMonthlyDetailMonthOfQuarterCd
    {
        [XmlEnum("01")]
        Item01,
        [XmlEnum("02")]
        Item02,
        [XmlEnum("03")]
        Item03,
    }
}
