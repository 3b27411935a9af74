using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace RalmeVia.Module.PRPay22.eFiles._940
{
    /// <summary>
    /// Names the overpayment choice of the 940: apply it to the next return or refund it (the overpayment group's element names).
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.irs.gov/efile", IncludeInSchema = false)]
    public enum ItemChoiceType6
    {
        [XmlEnum("ApplyOverpaymentNextReturnInd")]
        ApplyToNextReturnInd,
        [XmlEnum("RefundOverpaymentInd")]
        ReimburseInd,
    }
}
