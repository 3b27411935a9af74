namespace RalmeVia.Module.PRPay22.eFiles._940 {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.irs.gov/efile")]
    public partial class DirectDepositGrpType {
        
        private string routingTransitNumField;
        
        private CheckboxType itemField;
        
        private ItemChoiceType10 itemElementNameField;
        
        private string depositorAccountNumField;
        
        /// <remarks/>
        public string RoutingTransitNum {
            get {
                return this.routingTransitNumField;
            }
            set {
                this.routingTransitNumField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("CheckingAccountInd", typeof(CheckboxType))]
        [System.Xml.Serialization.XmlElementAttribute("SavingsAccountInd", typeof(CheckboxType))]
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
        public ItemChoiceType10 ItemElementName {
            get {
                return this.itemElementNameField;
            }
            set {
                this.itemElementNameField = value;
            }
        }
        
        /// <remarks/>
        public string DepositorAccountNum {
            get {
                return this.depositorAccountNumField;
            }
            set {
                this.depositorAccountNumField = value;
            }
        }
    }
}
