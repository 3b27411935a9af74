using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace RalmeVia.Module.PRPay22.eFiles._941
{
    /// <summary>
    /// Line 15: the overpayment and whether it goes to the next return or is refunded.
    /// </summary>
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://www.irs.gov/efile")]
    public class IRS941SSPRTypeOverpaymentGrp
    {
        public decimal OverpaidAmt { get; set; }
        [XmlElement("ApplyOverpaymentNextReturnInd", typeof(CheckboxType))]
        [XmlElement("RefundOverpaymentInd", typeof(CheckboxType))]
        [XmlChoiceIdentifier("ItemElementName")]
        public CheckboxType Item { get; set; }
        [XmlIgnore]
        public ItemChoiceType6 ItemElementName { get; set; }
    }
}
