namespace RalmeVia.Module.PRPay22.eFiles._941 {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.irs.gov/efile")]
    public partial class IRS8974Type {
        private string eINField;
        
        private BusinessNameType businessNameField;
        
        private IRS8974TypeEmployerPayrollTaxElectionGrp[] employerPayrollTaxElectionGrpField;
        
        private decimal maxAllwblPayrollTaxCreditAmtField;
        
        private decimal socialSecurityTaxAmtField;
        
        private decimal taxOnSocialSecurityTipsAmtField;
        
        private bool taxOnSocialSecurityTipsAmtFieldSpecified;
        
        private decimal totalSocialSecurityTaxTipAmtField;
        
        private decimal adjSocialSecurityTaxTipAmtField;
        
        private CheckboxType itemField;
        
        private ItemChoiceType11 itemElementNameField;
        
        private decimal payrollTaxCreditAmtField;
        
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
        public BusinessNameType BusinessName {
            get {
                return this.businessNameField;
            }
            set {
                this.businessNameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("EmployerPayrollTaxElectionGrp")]
        public IRS8974TypeEmployerPayrollTaxElectionGrp[] EmployerPayrollTaxElectionGrp {
            get {
                return this.employerPayrollTaxElectionGrpField;
            }
            set {
                this.employerPayrollTaxElectionGrpField = value;
            }
        }
        
        /// <remarks/>
        public decimal MaxAllwblPayrollTaxCreditAmt {
            get {
                return this.maxAllwblPayrollTaxCreditAmtField;
            }
            set {
                this.maxAllwblPayrollTaxCreditAmtField = value;
            }
        }
        
        /// <remarks/>
        public decimal SocialSecurityTaxAmt {
            get {
                return this.socialSecurityTaxAmtField;
            }
            set {
                this.socialSecurityTaxAmtField = value;
            }
        }
        
        /// <remarks/>
        public decimal TaxOnSocialSecurityTipsAmt {
            get {
                return this.taxOnSocialSecurityTipsAmtField;
            }
            set {
                this.taxOnSocialSecurityTipsAmtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TaxOnSocialSecurityTipsAmtSpecified {
            get {
                return this.taxOnSocialSecurityTipsAmtFieldSpecified;
            }
            set {
                this.taxOnSocialSecurityTipsAmtFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public decimal TotalSocialSecurityTaxTipAmt {
            get {
                return this.totalSocialSecurityTaxTipAmtField;
            }
            set {
                this.totalSocialSecurityTaxTipAmtField = value;
            }
        }
        
        /// <remarks/>
        public decimal AdjSocialSecurityTaxTipAmt {
            get {
                return this.adjSocialSecurityTaxTipAmtField;
            }
            set {
                this.adjSocialSecurityTaxTipAmtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Section3121qInd", typeof(CheckboxType))]
        [System.Xml.Serialization.XmlElementAttribute("ThirdPartySickPayInd", typeof(CheckboxType))]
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
        public ItemChoiceType11 ItemElementName {
            get {
                return this.itemElementNameField;
            }
            set {
                this.itemElementNameField = value;
            }
        }
        
        /// <remarks/>
        public decimal PayrollTaxCreditAmt {
            get {
                return this.payrollTaxCreditAmtField;
            }
            set {
                this.payrollTaxCreditAmtField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.irs.gov/efile")]
    public partial class IRS8974TypeEmployerPayrollTaxElectionGrp {
        
        private System.DateTime taxYearEndDtField;
        
        private IRS8974TypeEmployerPayrollTaxElectionGrpReturnTypeCd returnTypeCdField;
        
        private System.DateTime returnFiledDtField;
        
        private string groupMemberEINField;
        
        private decimal payrollTaxCreditAllocatedAmtField;
        
        private decimal priorPeriodPayrollTaxCreditAmtField;
        
        private bool priorPeriodPayrollTaxCreditAmtFieldSpecified;
        
        private decimal remainingCreditAmtField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime TaxYearEndDt {
            get {
                return this.taxYearEndDtField;
            }
            set {
                this.taxYearEndDtField = value;
            }
        }
        
        /// <remarks/>
        public IRS8974TypeEmployerPayrollTaxElectionGrpReturnTypeCd ReturnTypeCd {
            get {
                return this.returnTypeCdField;
            }
            set {
                this.returnTypeCdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime ReturnFiledDt {
            get {
                return this.returnFiledDtField;
            }
            set {
                this.returnFiledDtField = value;
            }
        }

        /// <remarks/>
        public string GroupMemberEIN {
            get {
                return this.groupMemberEINField;
            }
            set {
                this.groupMemberEINField = value;
            }
        }
        
        /// <remarks/>
        public decimal PayrollTaxCreditAllocatedAmt {
            get {
                return this.payrollTaxCreditAllocatedAmtField;
            }
            set {
                this.payrollTaxCreditAllocatedAmtField = value;
            }
        }
        
        /// <remarks/>
        public decimal PriorPeriodPayrollTaxCreditAmt {
            get {
                return this.priorPeriodPayrollTaxCreditAmtField;
            }
            set {
                this.priorPeriodPayrollTaxCreditAmtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PriorPeriodPayrollTaxCreditAmtSpecified {
            get {
                return this.priorPeriodPayrollTaxCreditAmtFieldSpecified;
            }
            set {
                this.priorPeriodPayrollTaxCreditAmtFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public decimal RemainingCreditAmt {
            get {
                return this.remainingCreditAmtField;
            }
            set {
                this.remainingCreditAmtField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.irs.gov/efile")]
    public partial class FinalPayrollInfoStatementType {
        
        private string personNmField;
        
        private object itemField;
        
        /// <remarks/>
        public string PersonNm {
            get {
                return this.personNmField;
            }
            set {
                this.personNmField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ForeignAddress", typeof(ForeignAddressType))]
        [System.Xml.Serialization.XmlElementAttribute("USAddress", typeof(USAddressType))]
        public object Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.irs.gov/efile")]
    public partial class ScheduleRAllocationType {
        
        private string employeeCntField;
        
        private decimal wagesAmtField;
        
        private bool wagesAmtFieldSpecified;
        
        private decimal federalIncomeTaxWithheldAmtField;
        
        private bool federalIncomeTaxWithheldAmtFieldSpecified;
        
        private decimal totSSQlfyPdSLFMLWageAmtField;
        
        private bool totSSQlfyPdSLFMLWageAmtFieldSpecified;
        
        private decimal totalSocialSecurityTaxTipAmtField;
        
        private bool totalSocialSecurityTaxTipAmtFieldSpecified;
        
        private decimal taxOnMedicareWagesTipsAmtField;
        
        private bool taxOnMedicareWagesTipsAmtFieldSpecified;
        
        private decimal totalSSMdcrTaxAmtField;
        
        private bool totalSSMdcrTaxAmtFieldSpecified;
        
        private decimal taxOnUnreportedTips3121qAmtField;
        
        private bool taxOnUnreportedTips3121qAmtFieldSpecified;
        
        private decimal payrollTaxCreditAmtField;
        
        private bool payrollTaxCreditAmtFieldSpecified;
        
        private decimal totalCrQlfySLFMLWagesAmtField;
        
        private bool totalCrQlfySLFMLWagesAmtFieldSpecified;
        
        private decimal totalEmplRtntnCrCOVIDAmtField;
        
        private bool totalEmplRtntnCrCOVIDAmtFieldSpecified;
        
        private decimal totalCrQlfySLFMLWagesAftrAmtField;
        
        private bool totalCrQlfySLFMLWagesAftrAmtFieldSpecified;
        
        private decimal totalCOBRAPremiumSubsidyAmtField;
        
        private bool totalCOBRAPremiumSubsidyAmtFieldSpecified;
        
        private string cOBRAPremiumSubsidyRcpntCntField;
        
        private decimal totalTaxAmtField;
        
        private bool totalTaxAmtFieldSpecified;
        
        private decimal totalPaymentCreditAmtField;
        
        private bool totalPaymentCreditAmtFieldSpecified;
        
        private decimal totAdvncPymtEmplrCrReqQtrAmtField;
        
        private bool totAdvncPymtEmplrCrReqQtrAmtFieldSpecified;
        
        private decimal totQHPExpnssSSQlfyPdSLFMLWgAmtField;
        
        private bool totQHPExpnssSSQlfyPdSLFMLWgAmtFieldSpecified;
        
        private decimal totQlfyExpnsWgsRtnEmplCOVIDAmtField;
        
        private bool totQlfyExpnsWgsRtnEmplCOVIDAmtFieldSpecified;
        
        private decimal totBrgnAgrmtQlfySLWgsAftrAmtField;
        
        private bool totBrgnAgrmtQlfySLWgsAftrAmtFieldSpecified;
        
        private decimal totQHPExpnssQlfyLvWgsAftrAmtField;
        
        private bool totQHPExpnssQlfyLvWgsAftrAmtFieldSpecified;
        
        private decimal totBrgnAgrmtQlfyFMLWgsAftrAmtField;
        
        private bool totBrgnAgrmtQlfyFMLWgsAftrAmtFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="nonNegativeInteger")]
        public string EmployeeCnt {
            get {
                return this.employeeCntField;
            }
            set {
                this.employeeCntField = value;
            }
        }
        
        /// <remarks/>
        public decimal WagesAmt {
            get {
                return this.wagesAmtField;
            }
            set {
                this.wagesAmtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool WagesAmtSpecified {
            get {
                return this.wagesAmtFieldSpecified;
            }
            set {
                this.wagesAmtFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public decimal FederalIncomeTaxWithheldAmt {
            get {
                return this.federalIncomeTaxWithheldAmtField;
            }
            set {
                this.federalIncomeTaxWithheldAmtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FederalIncomeTaxWithheldAmtSpecified {
            get {
                return this.federalIncomeTaxWithheldAmtFieldSpecified;
            }
            set {
                this.federalIncomeTaxWithheldAmtFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public decimal TotSSQlfyPdSLFMLWageAmt {
            get {
                return this.totSSQlfyPdSLFMLWageAmtField;
            }
            set {
                this.totSSQlfyPdSLFMLWageAmtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TotSSQlfyPdSLFMLWageAmtSpecified {
            get {
                return this.totSSQlfyPdSLFMLWageAmtFieldSpecified;
            }
            set {
                this.totSSQlfyPdSLFMLWageAmtFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public decimal TotalSocialSecurityTaxTipAmt {
            get {
                return this.totalSocialSecurityTaxTipAmtField;
            }
            set {
                this.totalSocialSecurityTaxTipAmtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TotalSocialSecurityTaxTipAmtSpecified {
            get {
                return this.totalSocialSecurityTaxTipAmtFieldSpecified;
            }
            set {
                this.totalSocialSecurityTaxTipAmtFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public decimal TaxOnMedicareWagesTipsAmt {
            get {
                return this.taxOnMedicareWagesTipsAmtField;
            }
            set {
                this.taxOnMedicareWagesTipsAmtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TaxOnMedicareWagesTipsAmtSpecified {
            get {
                return this.taxOnMedicareWagesTipsAmtFieldSpecified;
            }
            set {
                this.taxOnMedicareWagesTipsAmtFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public decimal TotalSSMdcrTaxAmt {
            get {
                return this.totalSSMdcrTaxAmtField;
            }
            set {
                this.totalSSMdcrTaxAmtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TotalSSMdcrTaxAmtSpecified {
            get {
                return this.totalSSMdcrTaxAmtFieldSpecified;
            }
            set {
                this.totalSSMdcrTaxAmtFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public decimal TaxOnUnreportedTips3121qAmt {
            get {
                return this.taxOnUnreportedTips3121qAmtField;
            }
            set {
                this.taxOnUnreportedTips3121qAmtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TaxOnUnreportedTips3121qAmtSpecified {
            get {
                return this.taxOnUnreportedTips3121qAmtFieldSpecified;
            }
            set {
                this.taxOnUnreportedTips3121qAmtFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public decimal PayrollTaxCreditAmt {
            get {
                return this.payrollTaxCreditAmtField;
            }
            set {
                this.payrollTaxCreditAmtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PayrollTaxCreditAmtSpecified {
            get {
                return this.payrollTaxCreditAmtFieldSpecified;
            }
            set {
                this.payrollTaxCreditAmtFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public decimal TotalCrQlfySLFMLWagesAmt {
            get {
                return this.totalCrQlfySLFMLWagesAmtField;
            }
            set {
                this.totalCrQlfySLFMLWagesAmtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TotalCrQlfySLFMLWagesAmtSpecified {
            get {
                return this.totalCrQlfySLFMLWagesAmtFieldSpecified;
            }
            set {
                this.totalCrQlfySLFMLWagesAmtFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public decimal TotalEmplRtntnCrCOVIDAmt {
            get {
                return this.totalEmplRtntnCrCOVIDAmtField;
            }
            set {
                this.totalEmplRtntnCrCOVIDAmtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TotalEmplRtntnCrCOVIDAmtSpecified {
            get {
                return this.totalEmplRtntnCrCOVIDAmtFieldSpecified;
            }
            set {
                this.totalEmplRtntnCrCOVIDAmtFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public decimal TotalCrQlfySLFMLWagesAftrAmt {
            get {
                return this.totalCrQlfySLFMLWagesAftrAmtField;
            }
            set {
                this.totalCrQlfySLFMLWagesAftrAmtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TotalCrQlfySLFMLWagesAftrAmtSpecified {
            get {
                return this.totalCrQlfySLFMLWagesAftrAmtFieldSpecified;
            }
            set {
                this.totalCrQlfySLFMLWagesAftrAmtFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public decimal TotalCOBRAPremiumSubsidyAmt {
            get {
                return this.totalCOBRAPremiumSubsidyAmtField;
            }
            set {
                this.totalCOBRAPremiumSubsidyAmtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TotalCOBRAPremiumSubsidyAmtSpecified {
            get {
                return this.totalCOBRAPremiumSubsidyAmtFieldSpecified;
            }
            set {
                this.totalCOBRAPremiumSubsidyAmtFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="nonNegativeInteger")]
        public string COBRAPremiumSubsidyRcpntCnt {
            get {
                return this.cOBRAPremiumSubsidyRcpntCntField;
            }
            set {
                this.cOBRAPremiumSubsidyRcpntCntField = value;
            }
        }
        
        /// <remarks/>
        public decimal TotalTaxAmt {
            get {
                return this.totalTaxAmtField;
            }
            set {
                this.totalTaxAmtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TotalTaxAmtSpecified {
            get {
                return this.totalTaxAmtFieldSpecified;
            }
            set {
                this.totalTaxAmtFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public decimal TotalPaymentCreditAmt {
            get {
                return this.totalPaymentCreditAmtField;
            }
            set {
                this.totalPaymentCreditAmtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TotalPaymentCreditAmtSpecified {
            get {
                return this.totalPaymentCreditAmtFieldSpecified;
            }
            set {
                this.totalPaymentCreditAmtFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public decimal TotAdvncPymtEmplrCrReqQtrAmt {
            get {
                return this.totAdvncPymtEmplrCrReqQtrAmtField;
            }
            set {
                this.totAdvncPymtEmplrCrReqQtrAmtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TotAdvncPymtEmplrCrReqQtrAmtSpecified {
            get {
                return this.totAdvncPymtEmplrCrReqQtrAmtFieldSpecified;
            }
            set {
                this.totAdvncPymtEmplrCrReqQtrAmtFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public decimal TotQHPExpnssSSQlfyPdSLFMLWgAmt {
            get {
                return this.totQHPExpnssSSQlfyPdSLFMLWgAmtField;
            }
            set {
                this.totQHPExpnssSSQlfyPdSLFMLWgAmtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TotQHPExpnssSSQlfyPdSLFMLWgAmtSpecified {
            get {
                return this.totQHPExpnssSSQlfyPdSLFMLWgAmtFieldSpecified;
            }
            set {
                this.totQHPExpnssSSQlfyPdSLFMLWgAmtFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public decimal TotQlfyExpnsWgsRtnEmplCOVIDAmt {
            get {
                return this.totQlfyExpnsWgsRtnEmplCOVIDAmtField;
            }
            set {
                this.totQlfyExpnsWgsRtnEmplCOVIDAmtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TotQlfyExpnsWgsRtnEmplCOVIDAmtSpecified {
            get {
                return this.totQlfyExpnsWgsRtnEmplCOVIDAmtFieldSpecified;
            }
            set {
                this.totQlfyExpnsWgsRtnEmplCOVIDAmtFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public decimal TotBrgnAgrmtQlfySLWgsAftrAmt {
            get {
                return this.totBrgnAgrmtQlfySLWgsAftrAmtField;
            }
            set {
                this.totBrgnAgrmtQlfySLWgsAftrAmtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TotBrgnAgrmtQlfySLWgsAftrAmtSpecified {
            get {
                return this.totBrgnAgrmtQlfySLWgsAftrAmtFieldSpecified;
            }
            set {
                this.totBrgnAgrmtQlfySLWgsAftrAmtFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public decimal TotQHPExpnssQlfyLvWgsAftrAmt {
            get {
                return this.totQHPExpnssQlfyLvWgsAftrAmtField;
            }
            set {
                this.totQHPExpnssQlfyLvWgsAftrAmtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TotQHPExpnssQlfyLvWgsAftrAmtSpecified {
            get {
                return this.totQHPExpnssQlfyLvWgsAftrAmtFieldSpecified;
            }
            set {
                this.totQHPExpnssQlfyLvWgsAftrAmtFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public decimal TotBrgnAgrmtQlfyFMLWgsAftrAmt {
            get {
                return this.totBrgnAgrmtQlfyFMLWgsAftrAmtField;
            }
            set {
                this.totBrgnAgrmtQlfyFMLWgsAftrAmtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TotBrgnAgrmtQlfyFMLWgsAftrAmtSpecified {
            get {
                return this.totBrgnAgrmtQlfyFMLWgsAftrAmtFieldSpecified;
            }
            set {
                this.totBrgnAgrmtQlfyFMLWgsAftrAmtFieldSpecified = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.irs.gov/efile")]
    public partial class IRS941ScheduleRType {
        private CheckboxType itemField;
        
        private ItemChoiceType10 itemElementNameField;
        
        private IRS941ScheduleRTypeClientInformationGrp[] clientInformationGrpField;
        
        private ScheduleRAllocationType subtotalForClientGrpField;
        
        private ScheduleRAllocationType aggregateEmployeeInfoGrpField;
        
        private ScheduleRAllocationType totalAggregateAndClientInfoGrpField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("CPEOInd", typeof(CheckboxType))]
        [System.Xml.Serialization.XmlElementAttribute("OtherThirdPartyInd", typeof(CheckboxType))]
        [System.Xml.Serialization.XmlElementAttribute("Section3504AgentInd", typeof(CheckboxType))]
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
        [System.Xml.Serialization.XmlElementAttribute("ClientInformationGrp")]
        public IRS941ScheduleRTypeClientInformationGrp[] ClientInformationGrp {
            get {
                return this.clientInformationGrpField;
            }
            set {
                this.clientInformationGrpField = value;
            }
        }
        
        /// <remarks/>
        public ScheduleRAllocationType SubtotalForClientGrp {
            get {
                return this.subtotalForClientGrpField;
            }
            set {
                this.subtotalForClientGrpField = value;
            }
        }
        
        /// <remarks/>
        public ScheduleRAllocationType AggregateEmployeeInfoGrp {
            get {
                return this.aggregateEmployeeInfoGrpField;
            }
            set {
                this.aggregateEmployeeInfoGrpField = value;
            }
        }
        
        /// <remarks/>
        public ScheduleRAllocationType TotalAggregateAndClientInfoGrp {
            get {
                return this.totalAggregateAndClientInfoGrpField;
            }
            set {
                this.totalAggregateAndClientInfoGrpField = value;
            }
        }
        
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.irs.gov/efile")]
    public partial class IRS941ScheduleRTypeClientInformationGrp {
        
        private string eINField;
        
        private IRS941ScheduleRTypeClientInformationGrpWagesTypeCd wagesTypeCdField;
        
        private bool wagesTypeCdFieldSpecified;
        
        private ScheduleRAllocationType clientAllocationInformationGrpField;
        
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
        public IRS941ScheduleRTypeClientInformationGrpWagesTypeCd WagesTypeCd {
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
        public ScheduleRAllocationType ClientAllocationInformationGrp {
            get {
                return this.clientAllocationInformationGrpField;
            }
            set {
                this.clientAllocationInformationGrpField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.irs.gov/efile")]
    public partial class AdvanceEICPymtGrpType {
        
        private decimal advanceEICPymtRptIRSAmtField;
        
        private decimal advanceEICPymtRptSSAAmtField;
        
        private decimal advanceEICPymtDiffAmtField;
        
        /// <remarks/>
        public decimal AdvanceEICPymtRptIRSAmt {
            get {
                return this.advanceEICPymtRptIRSAmtField;
            }
            set {
                this.advanceEICPymtRptIRSAmtField = value;
            }
        }
        
        /// <remarks/>
        public decimal AdvanceEICPymtRptSSAAmt {
            get {
                return this.advanceEICPymtRptSSAAmtField;
            }
            set {
                this.advanceEICPymtRptSSAAmtField = value;
            }
        }
        
        /// <remarks/>
        public decimal AdvanceEICPymtDiffAmt {
            get {
                return this.advanceEICPymtDiffAmtField;
            }
            set {
                this.advanceEICPymtDiffAmtField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.irs.gov/efile")]
    public partial class FedIncmTaxWthldGrpType {
        
        private decimal fedIncmTaxWthldRptIRSAmtField;
        
        private decimal fedIncmTaxWthldRptSSAAmtField;
        
        private decimal fedIncmTaxWthldDiffAmtField;
        
        /// <remarks/>
        public decimal FedIncmTaxWthldRptIRSAmt {
            get {
                return this.fedIncmTaxWthldRptIRSAmtField;
            }
            set {
                this.fedIncmTaxWthldRptIRSAmtField = value;
            }
        }
        
        /// <remarks/>
        public decimal FedIncmTaxWthldRptSSAAmt {
            get {
                return this.fedIncmTaxWthldRptSSAAmtField;
            }
            set {
                this.fedIncmTaxWthldRptSSAAmtField = value;
            }
        }
        
        /// <remarks/>
        public decimal FedIncmTaxWthldDiffAmt {
            get {
                return this.fedIncmTaxWthldDiffAmtField;
            }
            set {
                this.fedIncmTaxWthldDiffAmtField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.irs.gov/efile")]
    public partial class SSTipsGrpType {
        
        private decimal sSTipsRptIRSAmtField;
        
        private decimal sSTipsRptSSAAmtField;
        
        private decimal sSTipsDiffAmtField;
        
        /// <remarks/>
        public decimal SSTipsRptIRSAmt {
            get {
                return this.sSTipsRptIRSAmtField;
            }
            set {
                this.sSTipsRptIRSAmtField = value;
            }
        }
        
        /// <remarks/>
        public decimal SSTipsRptSSAAmt {
            get {
                return this.sSTipsRptSSAAmtField;
            }
            set {
                this.sSTipsRptSSAAmtField = value;
            }
        }
        
        /// <remarks/>
        public decimal SSTipsDiffAmt {
            get {
                return this.sSTipsDiffAmtField;
            }
            set {
                this.sSTipsDiffAmtField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.irs.gov/efile")]
    public partial class MdcrWagesGrpType {
        
        private decimal mdcrWagesRptIRSAmtField;
        
        private decimal mdcrWagesRptSSAAmtField;
        
        private decimal mdcrWagesDiffAmtField;
        
        /// <remarks/>
        public decimal MdcrWagesRptIRSAmt {
            get {
                return this.mdcrWagesRptIRSAmtField;
            }
            set {
                this.mdcrWagesRptIRSAmtField = value;
            }
        }
        
        /// <remarks/>
        public decimal MdcrWagesRptSSAAmt {
            get {
                return this.mdcrWagesRptSSAAmtField;
            }
            set {
                this.mdcrWagesRptSSAAmtField = value;
            }
        }
        
        /// <remarks/>
        public decimal MdcrWagesDiffAmt {
            get {
                return this.mdcrWagesDiffAmtField;
            }
            set {
                this.mdcrWagesDiffAmtField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.irs.gov/efile")]
    public partial class SSWagesGrpType {
        
        private decimal sSWagesRptIRSAmtField;
        
        private decimal sSWagesRptSSAAmtField;
        
        private decimal sSWagesDiffAmtField;
        
        /// <remarks/>
        public decimal SSWagesRptIRSAmt {
            get {
                return this.sSWagesRptIRSAmtField;
            }
            set {
                this.sSWagesRptIRSAmtField = value;
            }
        }
        
        /// <remarks/>
        public decimal SSWagesRptSSAAmt {
            get {
                return this.sSWagesRptSSAAmtField;
            }
            set {
                this.sSWagesRptSSAAmtField = value;
            }
        }
        
        /// <remarks/>
        public decimal SSWagesDiffAmt {
            get {
                return this.sSWagesDiffAmtField;
            }
            set {
                this.sSWagesDiffAmtField = value;
            }
        }
    }
    
}
