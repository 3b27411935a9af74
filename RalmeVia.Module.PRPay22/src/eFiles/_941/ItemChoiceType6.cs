using System;
using System.Xml.Serialization;

namespace RalmeVia.Module.PRPay22.eFiles._941
{
    /// <summary>
    /// Names the 941's overpayment choice: apply it to the next return or refund it.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.irs.gov/efile", IncludeInSchema = false)]
    public enum ItemChoiceType6
    {
        [XmlEnum("ApplyOverpaymentNextReturnInd")]
        ApplyToNextReturnInd,
        [XmlEnum("RefundOverpaymentInd")]
        ApplyToRefundInd,
    }
}
