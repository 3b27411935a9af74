namespace RalmeVia.Module.PRPay22.eFiles._940 {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.irs.gov/efile")]
    public partial class IRS940ScheduleAType {
        
        private IRS940ScheduleATypeCreditReductionGrp[] creditReductionGrpField;
        
        private decimal totalCreditReductionWagesAmtField;
        
        private decimal totalCreditReductionAmtField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("CreditReductionGrp")]
        public IRS940ScheduleATypeCreditReductionGrp[] CreditReductionGrp {
            get {
                return this.creditReductionGrpField;
            }
            set {
                this.creditReductionGrpField = value;
            }
        }
        
        /// <remarks/>
        public decimal TotalCreditReductionWagesAmt {
            get {
                return this.totalCreditReductionWagesAmtField;
            }
            set {
                this.totalCreditReductionWagesAmtField = value;
            }
        }
        
        /// <remarks/>
        public decimal TotalCreditReductionAmt {
            get {
                return this.totalCreditReductionAmtField;
            }
            set {
                this.totalCreditReductionAmtField = value;
            }
        }
    }
}
