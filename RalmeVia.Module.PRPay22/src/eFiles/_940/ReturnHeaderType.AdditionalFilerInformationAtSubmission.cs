namespace RalmeVia.Module.PRPay22.eFiles._940 {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.irs.gov/efile")]
    public partial class ReturnHeaderTypeAdditionalFilerInformationAtSubmissionFilingGrp {
        
        private bool refundProductElectionIndField;
        
        private bool refundProductElectionIndFieldSpecified;
        
        private ReturnHeaderTypeAdditionalFilerInformationAtSubmissionFilingGrpRefundDisbursementGrp[] refundDisbursementGrpField;
        
        private string itemField;
        
        private ItemChoiceType1 itemElementNameField;

        private string emailAddressTxtField;
        
        /// <remarks/>
        public bool RefundProductElectionInd {
            get {
                return this.refundProductElectionIndField;
            }
            set {
                this.refundProductElectionIndField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RefundProductElectionIndSpecified {
            get {
                return this.refundProductElectionIndFieldSpecified;
            }
            set {
                this.refundProductElectionIndFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("RefundDisbursementGrp")]
        public ReturnHeaderTypeAdditionalFilerInformationAtSubmissionFilingGrpRefundDisbursementGrp[] RefundDisbursementGrp {
            get {
                return this.refundDisbursementGrpField;
            }
            set {
                this.refundDisbursementGrpField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("CellPhoneNum", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("ForeignCellPhoneNum", typeof(string))]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemElementName")]
        public string Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public ItemChoiceType1 ItemElementName {
            get {
                return this.itemElementNameField;
            }
            set {
                this.itemElementNameField = value;
            }
        }
        
        /// <remarks/>
        public string EmailAddressTxt {
            get {
                return this.emailAddressTxtField;
            }
            set {
                this.emailAddressTxtField = value;
            }
        }
    }
}
