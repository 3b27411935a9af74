namespace RalmeVia.Module.PRPay22.eFiles._940 {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.irs.gov/efile")]
    public partial class IRS940TypeOverpaymentGrp {
        
        private decimal overpaidAmtField;
        
        private bool overpaidAmtFieldSpecified;
        
        private CheckboxType itemField;
        
        private ItemChoiceType6 itemElementNameField;
        
        /// <remarks/>
        public decimal OverpaidAmt {
            get {
                return this.overpaidAmtField;
            }
            set {
                this.overpaidAmtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OverpaidAmtSpecified {
            get {
                return this.overpaidAmtFieldSpecified;
            }
            set {
                this.overpaidAmtFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ApplyOverpaymentNextReturnInd", typeof(CheckboxType))]
        [System.Xml.Serialization.XmlElementAttribute("RefundOverpaymentInd", typeof(CheckboxType))]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemElementName")]
        public CheckboxType Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public ItemChoiceType6 ItemElementName {
            get {
                return this.itemElementNameField;
            }
            set {
                this.itemElementNameField = value;
            }
        }
    }
}
