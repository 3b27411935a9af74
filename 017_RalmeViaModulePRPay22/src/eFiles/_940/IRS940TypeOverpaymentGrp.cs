using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace RalmeVia.Module.PRPay22.eFiles._940
{
    /// <summary>
    /// The 940's overpayment: its amount and whether it goes to the next return or is refunded.
    /// </summary>
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://www.irs.gov/efile")]
    public class IRS940TypeOverpaymentGrp
    {
        public decimal OverpaidAmt { get; set; }
        [XmlIgnore]
        public bool OverpaidAmtSpecified { get; set; }
        [XmlElement("ApplyToNextReturnInd", typeof(CheckboxType))]
        [XmlElement("ReimburseInd", typeof(CheckboxType))]
        [XmlChoiceIdentifier("ItemElementName")]
        public CheckboxType Item { get; set; }
        [XmlIgnore]
        public ItemChoiceType6 ItemElementName { get; set; }
    }
}
