namespace RalmeVia.Module.PRPay22.eFiles._940 {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.irs.gov/efile")]
    public partial class IRS940ScheduleATypeCreditReductionGrp {
        
        private FUTAStateCdType fUTAStateCdField;
        
        private decimal totalTaxableFUTAWagesAmtField;
        
        private bool totalTaxableFUTAWagesAmtFieldSpecified;
        
        private decimal creditReductionRtField;
        
        private bool creditReductionRtFieldSpecified;
        
        private decimal creditReductionAmtField;
        
        private bool creditReductionAmtFieldSpecified;
        
        /// <remarks/>
        public FUTAStateCdType FUTAStateCd {
            get {
                return this.fUTAStateCdField;
            }
            set {
                this.fUTAStateCdField = value;
            }
        }
        
        /// <remarks/>
        public decimal TotalTaxableFUTAWagesAmt {
            get {
                return this.totalTaxableFUTAWagesAmtField;
            }
            set {
                this.totalTaxableFUTAWagesAmtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TotalTaxableFUTAWagesAmtSpecified {
            get {
                return this.totalTaxableFUTAWagesAmtFieldSpecified;
            }
            set {
                this.totalTaxableFUTAWagesAmtFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public decimal CreditReductionRt {
            get {
                return this.creditReductionRtField;
            }
            set {
                this.creditReductionRtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CreditReductionRtSpecified {
            get {
                return this.creditReductionRtFieldSpecified;
            }
            set {
                this.creditReductionRtFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public decimal CreditReductionAmt {
            get {
                return this.creditReductionAmtField;
            }
            set {
                this.creditReductionAmtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CreditReductionAmtSpecified {
            get {
                return this.creditReductionAmtFieldSpecified;
            }
            set {
                this.creditReductionAmtFieldSpecified = value;
            }
        }
    }
}
