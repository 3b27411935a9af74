namespace RalmeVia.Module.PRPay22.eFiles._940 {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.irs.gov/efile")]
    public partial class IRS940TypeMultiStateInd {
        
        private string[] referenceDocumentIdField;
        
        private string referenceDocumentNameField;
        
        private CheckboxType valueField;
        
        public IRS940TypeMultiStateInd() {
            this.referenceDocumentNameField = "IRS940ScheduleA";
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string[] referenceDocumentId {
            get {
                return this.referenceDocumentIdField;
            }
            set {
                this.referenceDocumentIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string referenceDocumentName {
            get {
                return this.referenceDocumentNameField;
            }
            set {
                this.referenceDocumentNameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlTextAttribute()]
        public CheckboxType Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }
}
