using System;
using System.Xml.Serialization;

namespace RalmeVia.Module.PRPay22.eFiles._941
{
    /// <summary>
    /// The employment tax return an 8974 payroll tax credit election was filed with.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.irs.gov/efile", AnonymousType = true)]
    public enum IRS8974TypeEmployerPayrollTaxElectionGrpReturnTypeCd
    {
        [XmlEnum("941")]
        Item941,
        [XmlEnum("943")]
        Item943,
        [XmlEnum("944")]
        Item944,
    }
}
