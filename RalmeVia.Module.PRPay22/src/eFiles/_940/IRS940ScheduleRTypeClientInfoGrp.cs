namespace RalmeVia.Module.PRPay22.eFiles._940 {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.irs.gov/efile")]
    public partial class IRS940ScheduleRTypeClientInfoGrp {
        
        private string eINField;
        
        private FUTAStateCdType fUTAStateCdField;
        
        private IRS940ScheduleRTypeClientInfoGrpWagesTypeCd wagesTypeCdField;
        
        private bool wagesTypeCdFieldSpecified;
        
        private ClientDetailGrpType clientDetailGrpField;
        
        /// <remarks/>
        public string EIN {
            get {
                return this.eINField;
            }
            set {
                this.eINField = value;
            }
        }
        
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
        public IRS940ScheduleRTypeClientInfoGrpWagesTypeCd WagesTypeCd {
            get {
                return this.wagesTypeCdField;
            }
            set {
                this.wagesTypeCdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool WagesTypeCdSpecified {
            get {
                return this.wagesTypeCdFieldSpecified;
            }
            set {
                this.wagesTypeCdFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public ClientDetailGrpType ClientDetailGrp {
            get {
                return this.clientDetailGrpField;
            }
            set {
                this.clientDetailGrpField = value;
            }
        }
    }
}
