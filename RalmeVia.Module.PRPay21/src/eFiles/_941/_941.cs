// The classes before Schedule D are built from PRPay22's 941_lib.design.cs; Schedule D and its groups stand only here.
#if PRPAY21
namespace RalmeVia.Module.PRPay21.eFiles._941 {
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlType(Namespace="http://www.irs.gov/efile")]
    public class IRS8974Type {
        private string eINField;
        private BusinessNameType businessNameField;
        private IRS8974TypeEmployerPayrollTaxElectionGrp[] employerPayrollTaxElectionGrpField;
        private decimal maxAllwblPayrollTaxCreditAmtField;
        private decimal socialSecurityTaxAmtField;
        private decimal taxOnSocialSecurityTipsAmtField;
        /// <summary>
        /// Backs TaxOnSocialSecurityTipsAmtSpecified; defaults to false, so the tips amount is left
        /// out unless a caller sets it.
        /// </summary>
        private bool taxOnSocialSecurityTipsAmtFieldSpecified;
        private decimal totalSocialSecurityTaxTipAmtField;
        private decimal adjSocialSecurityTaxTipAmtField;
        private CheckboxType itemField;
        private ItemChoiceType11 itemElementNameField;
        private decimal payrollTaxCreditAmtField;
        public string EIN {
            get {
                return this.eINField;
            }
            set {
                this.eINField = value;
            }
        }
        public BusinessNameType BusinessName {
            get {
                return this.businessNameField;
            }
            set {
                this.businessNameField = value;
            }
        }
        /// <summary>
        /// Written as repeated EmployerPayrollTaxElectionGrp elements with no wrapper; a null array
        /// writes none, and each entry writes one group in array order.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("EmployerPayrollTaxElectionGrp")]
        public IRS8974TypeEmployerPayrollTaxElectionGrp[] EmployerPayrollTaxElectionGrp {
            get {
                return this.employerPayrollTaxElectionGrpField;
            }
            set {
                this.employerPayrollTaxElectionGrpField = value;
            }
        }
        public decimal MaxAllwblPayrollTaxCreditAmt {
            get {
                return this.maxAllwblPayrollTaxCreditAmtField;
            }
            set {
                this.maxAllwblPayrollTaxCreditAmtField = value;
            }
        }
        public decimal SocialSecurityTaxAmt {
            get {
                return this.socialSecurityTaxAmtField;
            }
            set {
                this.socialSecurityTaxAmtField = value;
            }
        }
        /// <summary>
        /// Optional element; it is written only when TaxOnSocialSecurityTipsAmtSpecified is true.
        /// </summary>
        public decimal TaxOnSocialSecurityTipsAmt {
            get {
                return this.taxOnSocialSecurityTipsAmtField;
            }
            set {
                this.taxOnSocialSecurityTipsAmtField = value;
            }
        }
        
        /// <summary>
        /// XmlSerializer writes TaxOnSocialSecurityTipsAmt only when this is true; a decimal cannot
        /// be null, so setting the amount alone, even to a nonzero value, leaves the element out.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TaxOnSocialSecurityTipsAmtSpecified {
            get {
                return this.taxOnSocialSecurityTipsAmtFieldSpecified;
            }
            set {
                this.taxOnSocialSecurityTipsAmtFieldSpecified = value;
            }
        }
        public decimal TotalSocialSecurityTaxTipAmt {
            get {
                return this.totalSocialSecurityTaxTipAmtField;
            }
            set {
                this.totalSocialSecurityTaxTipAmtField = value;
            }
        }
        public decimal AdjSocialSecurityTaxTipAmt {
            get {
                return this.adjSocialSecurityTaxTipAmtField;
            }
            set {
                this.adjSocialSecurityTaxTipAmtField = value;
            }
        }
        /// <summary>
        /// Only one of Section3121qInd or ThirdPartySickPayInd can appear; which one is decided by
        /// ItemElementName.
        /// </summary>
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
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public ItemChoiceType11 ItemElementName {
            get {
                return this.itemElementNameField;
            }
            set {
                this.itemElementNameField = value;
            }
        }
        /// <summary>
        /// Always written; there is no Specified flag, so 0 is written when no credit is set.
        /// </summary>
        public decimal PayrollTaxCreditAmt {
            get {
                return this.payrollTaxCreditAmtField;
            }
            set {
                this.payrollTaxCreditAmtField = value;
            }
        }
    }
}
namespace RalmeVia.Module.PRPay21.eFiles._941 {
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlType(AnonymousType=true, Namespace="http://www.irs.gov/efile")]
    public class IRS8974TypeEmployerPayrollTaxElectionGrp {
        private System.DateTime taxYearEndDtField;
        private IRS8974TypeEmployerPayrollTaxElectionGrpReturnTypeCd returnTypeCdField;
        private System.DateTime returnFiledDtField;
        private string groupMemberEINField;
        private decimal payrollTaxCreditAllocatedAmtField;
        private decimal priorPeriodPayrollTaxCreditAmtField;
        private bool priorPeriodPayrollTaxCreditAmtFieldSpecified;
        private decimal remainingCreditAmtField;
        /// <summary>
        /// DataType "date" writes only the date part of TaxYearEndDt; any time of day is dropped.
        /// </summary>
        [System.Xml.Serialization.XmlElement(DataType="date")]
        public System.DateTime TaxYearEndDt {
            get {
                return this.taxYearEndDtField;
            }
            set {
                this.taxYearEndDtField = value;
            }
        }
        public IRS8974TypeEmployerPayrollTaxElectionGrpReturnTypeCd ReturnTypeCd {
            get {
                return this.returnTypeCdField;
            }
            set {
                this.returnTypeCdField = value;
            }
        }
        /// <summary>
        /// Written as a date only. An unset DateTime goes out as 0001-01-01 because value types are
        /// always serialized.
        /// </summary>
        [System.Xml.Serialization.XmlElement(DataType="date")]
        public System.DateTime ReturnFiledDt {
            get {
                return this.returnFiledDtField;
            }
            set {
                this.returnFiledDtField = value;
            }
        }
        public string GroupMemberEIN {
            get {
                return this.groupMemberEINField;
            }
            set {
                this.groupMemberEINField = value;
            }
        }
        public decimal PayrollTaxCreditAllocatedAmt {
            get {
                return this.payrollTaxCreditAllocatedAmtField;
            }
            set {
                this.payrollTaxCreditAllocatedAmtField = value;
            }
        }
        /// <summary>
        /// Optional element, governed by PriorPeriodPayrollTaxCreditAmtSpecified.
        /// </summary>
        public decimal PriorPeriodPayrollTaxCreditAmt {
            get {
                return this.priorPeriodPayrollTaxCreditAmtField;
            }
            set {
                this.priorPeriodPayrollTaxCreditAmtField = value;
            }
        }
        
        /// <summary>
        /// PriorPeriodPayrollTaxCreditAmt is written only when this is true; a zero amount with
        /// this set false leaves the element out.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PriorPeriodPayrollTaxCreditAmtSpecified {
            get {
                return this.priorPeriodPayrollTaxCreditAmtFieldSpecified;
            }
            set {
                this.priorPeriodPayrollTaxCreditAmtFieldSpecified = value;
            }
        }
        /// <summary>
        /// Always written; it has no Specified flag.
        /// </summary>
        public decimal RemainingCreditAmt {
            get {
                return this.remainingCreditAmtField;
            }
            set {
                this.remainingCreditAmtField = value;
            }
        }
    }
}
namespace RalmeVia.Module.PRPay21.eFiles._941 {
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlType(Namespace="http://www.irs.gov/efile")]
    public class FinalPayrollInfoStatementType {
        private string personNmField;
        private object itemField;
        public string PersonNm {
            get {
                return this.personNmField;
            }
            set {
                this.personNmField = value;
            }
        }
        /// <summary>
        /// No choice identifier is needed here because the two element names map to different
        /// types; the runtime type of Item picks ForeignAddress or USAddress. Any other type makes
        /// serialization throw, and null writes no address.
        /// </summary>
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
}
namespace RalmeVia.Module.PRPay21.eFiles._941 {
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlType(Namespace="http://www.irs.gov/efile")]
    public class IRS941ScheduleRType {
        private CheckboxType itemField;
        private ItemChoiceType10 itemElementNameField;
        private IRS941ScheduleRTypeClientInformationGrp[] clientInformationGrpField;
        private ScheduleRAllocationType subtotalForClientGrpField;
        private ScheduleRAllocationType aggregateEmployeeInfoGrpField;
        private ScheduleRAllocationType totalAggregateAndClientInfoGrpField;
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
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public ItemChoiceType10 ItemElementName {
            get {
                return this.itemElementNameField;
            }
            set {
                this.itemElementNameField = value;
            }
        }
        /// <summary>
        /// Repeated ClientInformationGrp elements with no wrapper element; null writes no client
        /// rows.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("ClientInformationGrp")]
        public IRS941ScheduleRTypeClientInformationGrp[] ClientInformationGrp {
            get {
                return this.clientInformationGrpField;
            }
            set {
                this.clientInformationGrpField = value;
            }
        }
        /// <summary>
        /// The subtotal, aggregate and total groups share one allocation layout. A null reference
        /// leaves that group out.
        /// </summary>
        public ScheduleRAllocationType SubtotalForClientGrp {
            get {
                return this.subtotalForClientGrpField;
            }
            set {
                this.subtotalForClientGrpField = value;
            }
        }
        public ScheduleRAllocationType AggregateEmployeeInfoGrp {
            get {
                return this.aggregateEmployeeInfoGrpField;
            }
            set {
                this.aggregateEmployeeInfoGrpField = value;
            }
        }
        public ScheduleRAllocationType TotalAggregateAndClientInfoGrp {
            get {
                return this.totalAggregateAndClientInfoGrpField;
            }
            set {
                this.totalAggregateAndClientInfoGrpField = value;
            }
        }
    }
}
namespace RalmeVia.Module.PRPay21.eFiles._941 {
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlType(Namespace="http://www.irs.gov/efile")]
    public class ScheduleRAllocationType {
        private object[] itemsField;
        private ItemsChoiceType1[] itemsElementNameField;
        /// <summary>
        /// Each name's declared type must match the runtime type of the value at that index. Count
        /// elements take a string with DataType nonNegativeInteger, so an employee count goes in as
        /// text such as "12", not an int.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("COBRAPremiumSubsidyRcpntCnt", typeof(string), DataType="nonNegativeInteger")]
        [System.Xml.Serialization.XmlElementAttribute("DeferredPaymentEmplrShrSSTAmt", typeof(decimal))]
        [System.Xml.Serialization.XmlElementAttribute("EligEmplRtntnCrRcvryStartUpInd", typeof(CheckboxType))]
        [System.Xml.Serialization.XmlElementAttribute("EmployeeCnt", typeof(string), DataType="nonNegativeInteger")]
        [System.Xml.Serialization.XmlElementAttribute("FederalIncomeTaxWithheldAmt", typeof(decimal))]
        [System.Xml.Serialization.XmlElementAttribute("NrfdblCrQlfySLFMLWagesAmt", typeof(decimal))]
        [System.Xml.Serialization.XmlElementAttribute("NrfdblEmplRtntnCrCOVIDAmt", typeof(decimal))]
        [System.Xml.Serialization.XmlElementAttribute("OtherQuarterInd", typeof(CheckboxType))]
        [System.Xml.Serialization.XmlElementAttribute("PayrollTaxCreditAmt", typeof(decimal))]
        [System.Xml.Serialization.XmlElementAttribute("QHPExpnssSSQlfyPdFMLWageAmt", typeof(decimal))]
        [System.Xml.Serialization.XmlElementAttribute("QHPExpnssSSQlfyPdSLWageAmt", typeof(decimal))]
        [System.Xml.Serialization.XmlElementAttribute("QHPExpnssWgsPdMarchRtnEmplAmt", typeof(decimal))]
        [System.Xml.Serialization.XmlElementAttribute("QHPExpnssWgsPdRtnEmplCOVIDAmt", typeof(decimal))]
        [System.Xml.Serialization.XmlElementAttribute("QlfyWgsPdMarchRtnEmplAmt", typeof(decimal))]
        [System.Xml.Serialization.XmlElementAttribute("QlfyWgsPdRtnEmplCOVIDAmt", typeof(decimal))]
        [System.Xml.Serialization.XmlElementAttribute("Quarter1Ind", typeof(CheckboxType))]
        [System.Xml.Serialization.XmlElementAttribute("RfdblCrQlfySLFMLWagesAmt", typeof(decimal))]
        [System.Xml.Serialization.XmlElementAttribute("RfdblEmplRtntnCrCOVIDAmt", typeof(decimal))]
        [System.Xml.Serialization.XmlElementAttribute("SocialSecurityQlfyPdFMLWageAmt", typeof(decimal))]
        [System.Xml.Serialization.XmlElementAttribute("SocialSecurityQlfyPdSLWageAmt", typeof(decimal))]
        [System.Xml.Serialization.XmlElementAttribute("TaxOnMedicareWagesTipsAmt", typeof(decimal))]
        [System.Xml.Serialization.XmlElementAttribute("TaxOnUnreportedTips3121qAmt", typeof(decimal))]
        [System.Xml.Serialization.XmlElementAttribute("TotAdvncPymtEmplrCrReqQtrAmt", typeof(decimal))]
        [System.Xml.Serialization.XmlElementAttribute("TotBrgnAgrmtQlfyFMLWgsAftrAmt", typeof(decimal))]
        [System.Xml.Serialization.XmlElementAttribute("TotBrgnAgrmtQlfySLWgsAftrAmt", typeof(decimal))]
        [System.Xml.Serialization.XmlElementAttribute("TotQHPExpnssQlfyLvWgsAftrAmt", typeof(decimal))]
        [System.Xml.Serialization.XmlElementAttribute("TotQHPExpnssSSQlfyPdSLFMLWgAmt", typeof(decimal))]
        [System.Xml.Serialization.XmlElementAttribute("TotQlfyExpnsWgsRtnEmplCOVIDAmt", typeof(decimal))]
        [System.Xml.Serialization.XmlElementAttribute("TotSSQlfyPdSLFMLWageAmt", typeof(decimal))]
        [System.Xml.Serialization.XmlElementAttribute("TotalCOBRAPremiumSubsidyAmt", typeof(decimal))]
        [System.Xml.Serialization.XmlElementAttribute("TotalCrQlfySLFMLWagesAftrAmt", typeof(decimal))]
        [System.Xml.Serialization.XmlElementAttribute("TotalCrQlfySLFMLWagesAmt", typeof(decimal))]
        [System.Xml.Serialization.XmlElementAttribute("TotalEmplRtntnCrCOVIDAmt", typeof(decimal))]
        [System.Xml.Serialization.XmlElementAttribute("TotalPaymentCreditAmt", typeof(decimal))]
        [System.Xml.Serialization.XmlElementAttribute("TotalSSMdcrTaxAmt", typeof(decimal))]
        [System.Xml.Serialization.XmlElementAttribute("TotalSocialSecurityTaxTipAmt", typeof(decimal))]
        [System.Xml.Serialization.XmlElementAttribute("TotalTaxAmt", typeof(decimal))]
        [System.Xml.Serialization.XmlElementAttribute("WagesAmt", typeof(decimal))]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemsElementName")]
        public object[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
        
        /// <summary>
        /// Ignored by XmlSerializer; it only supplies the names for Items.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("ItemsElementName")]
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public ItemsChoiceType1[] ItemsElementName {
            get {
                return this.itemsElementNameField;
            }
            set {
                this.itemsElementNameField = value;
            }
        }
    }
}
namespace RalmeVia.Module.PRPay21.eFiles._941 {
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlType(AnonymousType=true, Namespace="http://www.irs.gov/efile")]
    public class IRS941ScheduleRTypeClientInformationGrp {
        private string eINField;
        private IRS941ScheduleRTypeClientInformationGrpWagesTypeCd wagesTypeCdField;
        private bool wagesTypeCdFieldSpecified;
        private ScheduleRAllocationType clientAllocationInformationGrpField;
        public string EIN {
            get {
                return this.eINField;
            }
            set {
                this.eINField = value;
            }
        }
        /// <summary>
        /// Optional element, governed by WagesTypeCdSpecified.
        /// </summary>
        public IRS941ScheduleRTypeClientInformationGrpWagesTypeCd WagesTypeCd {
            get {
                return this.wagesTypeCdField;
            }
            set {
                this.wagesTypeCdField = value;
            }
        }
        
        /// <summary>
        /// WagesTypeCd is written only when this is true; otherwise the enum's default value would
        /// be silently left out rather than sent.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool WagesTypeCdSpecified {
            get {
                return this.wagesTypeCdFieldSpecified;
            }
            set {
                this.wagesTypeCdFieldSpecified = value;
            }
        }
        public ScheduleRAllocationType ClientAllocationInformationGrp {
            get {
                return this.clientAllocationInformationGrpField;
            }
            set {
                this.clientAllocationInformationGrpField = value;
            }
        }
    }
}
namespace RalmeVia.Module.PRPay21.eFiles._941 {
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlType(Namespace="http://www.irs.gov/efile")]
    public class AdvanceEICPymtGrpType {
        private decimal advanceEICPymtRptIRSAmtField;
        private decimal advanceEICPymtRptSSAAmtField;
        private decimal advanceEICPymtDiffAmtField;
        public decimal AdvanceEICPymtRptIRSAmt {
            get {
                return this.advanceEICPymtRptIRSAmtField;
            }
            set {
                this.advanceEICPymtRptIRSAmtField = value;
            }
        }
        public decimal AdvanceEICPymtRptSSAAmt {
            get {
                return this.advanceEICPymtRptSSAAmtField;
            }
            set {
                this.advanceEICPymtRptSSAAmtField = value;
            }
        }
        public decimal AdvanceEICPymtDiffAmt {
            get {
                return this.advanceEICPymtDiffAmtField;
            }
            set {
                this.advanceEICPymtDiffAmtField = value;
            }
        }
    }
}
namespace RalmeVia.Module.PRPay21.eFiles._941 {
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlType(Namespace="http://www.irs.gov/efile")]
    public class FedIncmTaxWthldGrpType {
        private decimal fedIncmTaxWthldRptIRSAmtField;
        private decimal fedIncmTaxWthldRptSSAAmtField;
        private decimal fedIncmTaxWthldDiffAmtField;
        public decimal FedIncmTaxWthldRptIRSAmt {
            get {
                return this.fedIncmTaxWthldRptIRSAmtField;
            }
            set {
                this.fedIncmTaxWthldRptIRSAmtField = value;
            }
        }
        public decimal FedIncmTaxWthldRptSSAAmt {
            get {
                return this.fedIncmTaxWthldRptSSAAmtField;
            }
            set {
                this.fedIncmTaxWthldRptSSAAmtField = value;
            }
        }
        public decimal FedIncmTaxWthldDiffAmt {
            get {
                return this.fedIncmTaxWthldDiffAmtField;
            }
            set {
                this.fedIncmTaxWthldDiffAmtField = value;
            }
        }
    }
}
namespace RalmeVia.Module.PRPay21.eFiles._941 {
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlType(Namespace="http://www.irs.gov/efile")]
    public class SSTipsGrpType {
        private decimal sSTipsRptIRSAmtField;
        private decimal sSTipsRptSSAAmtField;
        private decimal sSTipsDiffAmtField;
        public decimal SSTipsRptIRSAmt {
            get {
                return this.sSTipsRptIRSAmtField;
            }
            set {
                this.sSTipsRptIRSAmtField = value;
            }
        }
        public decimal SSTipsRptSSAAmt {
            get {
                return this.sSTipsRptSSAAmtField;
            }
            set {
                this.sSTipsRptSSAAmtField = value;
            }
        }
        public decimal SSTipsDiffAmt {
            get {
                return this.sSTipsDiffAmtField;
            }
            set {
                this.sSTipsDiffAmtField = value;
            }
        }
    }
}
namespace RalmeVia.Module.PRPay21.eFiles._941 {
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlType(Namespace="http://www.irs.gov/efile")]
    public class MdcrWagesGrpType {
        private decimal mdcrWagesRptIRSAmtField;
        private decimal mdcrWagesRptSSAAmtField;
        private decimal mdcrWagesDiffAmtField;
        public decimal MdcrWagesRptIRSAmt {
            get {
                return this.mdcrWagesRptIRSAmtField;
            }
            set {
                this.mdcrWagesRptIRSAmtField = value;
            }
        }
        public decimal MdcrWagesRptSSAAmt {
            get {
                return this.mdcrWagesRptSSAAmtField;
            }
            set {
                this.mdcrWagesRptSSAAmtField = value;
            }
        }
        public decimal MdcrWagesDiffAmt {
            get {
                return this.mdcrWagesDiffAmtField;
            }
            set {
                this.mdcrWagesDiffAmtField = value;
            }
        }
    }
}
namespace RalmeVia.Module.PRPay21.eFiles._941 {
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlType(Namespace="http://www.irs.gov/efile")]
    public class SSWagesGrpType {
        private decimal sSWagesRptIRSAmtField;
        private decimal sSWagesRptSSAAmtField;
        private decimal sSWagesDiffAmtField;
        public decimal SSWagesRptIRSAmt {
            get {
                return this.sSWagesRptIRSAmtField;
            }
            set {
                this.sSWagesRptIRSAmtField = value;
            }
        }
        public decimal SSWagesRptSSAAmt {
            get {
                return this.sSWagesRptSSAAmtField;
            }
            set {
                this.sSWagesRptSSAAmtField = value;
            }
        }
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
#endif
namespace RalmeVia.Module.PRPay22.eFiles._941 {
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlType(Namespace="http://www.irs.gov/efile")]
    public class IRS941ScheduleDType {
        private string itemField;
        private ItemChoiceType7 itemElementNameField;
        private string discrepancyTaxYrField;
        private object item1Field;
        private System.DateTime consolidationAcquisitionDtField;
        private IRS941ScheduleDTypeOtherPartyGrp otherPartyGrpField;
        private IRS941ScheduleDTypeDiscrepancyAmtGrp discrepancyAmtGrpField;
        private IRS941ScheduleDTypeTrDiscrepancyAmtGrp[] trDiscrepancyAmtGrpField;
        [System.Xml.Serialization.XmlElementAttribute("ForeignPhoneNum", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("PhoneNum", typeof(string))]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemElementName")]
        public string Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public ItemChoiceType7 ItemElementName {
            get {
                return this.itemElementNameField;
            }
            set {
                this.itemElementNameField = value;
            }
        }
        /// <summary>
        /// Kept as a string, so it is written exactly as given with no year-format check.
        /// </summary>
        public string DiscrepancyTaxYr {
            get {
                return this.discrepancyTaxYrField;
            }
            set {
                this.discrepancyTaxYrField = value;
            }
        }
        /// <summary>
        /// The runtime type of Item1 decides between AcquisitionAlternateProcGrp and
        /// AfterMergerConsolGrp; no identifier property is needed because the types differ.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("AcquisitionAlternateProcGrp", typeof(IRS941ScheduleDTypeAcquisitionAlternateProcGrp))]
        [System.Xml.Serialization.XmlElementAttribute("AfterMergerConsolGrp", typeof(IRS941ScheduleDTypeAfterMergerConsolGrp))]
        public object Item1 {
            get {
                return this.item1Field;
            }
            set {
                this.item1Field = value;
            }
        }
        /// <summary>
        /// Date only; an unset value is written as 0001-01-01 because DateTime is always
        /// serialized.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime ConsolidationAcquisitionDt {
            get {
                return this.consolidationAcquisitionDtField;
            }
            set {
                this.consolidationAcquisitionDtField = value;
            }
        }
        public IRS941ScheduleDTypeOtherPartyGrp OtherPartyGrp {
            get {
                return this.otherPartyGrpField;
            }
            set {
                this.otherPartyGrpField = value;
            }
        }
        public IRS941ScheduleDTypeDiscrepancyAmtGrp DiscrepancyAmtGrp {
            get {
                return this.discrepancyAmtGrpField;
            }
            set {
                this.discrepancyAmtGrpField = value;
            }
        }
        /// <summary>
        /// Repeated TrDiscrepancyAmtGrp elements with no wrapper; null writes none.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("TrDiscrepancyAmtGrp")]
        public IRS941ScheduleDTypeTrDiscrepancyAmtGrp[] TrDiscrepancyAmtGrp {
            get {
                return this.trDiscrepancyAmtGrpField;
            }
            set {
                this.trDiscrepancyAmtGrpField = value;
            }
        }
    }
}
namespace RalmeVia.Module.PRPay22.eFiles._941 {
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlType(AnonymousType=true, Namespace="http://www.irs.gov/efile")]
    public class IRS941ScheduleDTypeAcquisitionAlternateProcGrp {
        private CheckboxType acquisitionAlternateProcIndField;
        private CheckboxType itemField;
        private ItemChoiceType9 itemElementNameField;
        public CheckboxType AcquisitionAlternateProcInd {
            get {
                return this.acquisitionAlternateProcIndField;
            }
            set {
                this.acquisitionAlternateProcIndField = value;
            }
        }
        [System.Xml.Serialization.XmlElementAttribute("PredecessorEmployerInd", typeof(CheckboxType))]
        [System.Xml.Serialization.XmlElementAttribute("SuccessorEmployerInd", typeof(CheckboxType))]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemElementName")]
        public CheckboxType Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public ItemChoiceType9 ItemElementName {
            get {
                return this.itemElementNameField;
            }
            set {
                this.itemElementNameField = value;
            }
        }
    }
}
namespace RalmeVia.Module.PRPay22.eFiles._941 {
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlType(AnonymousType=true, Namespace="http://www.irs.gov/efile")]
    public class IRS941ScheduleDTypeAfterMergerConsolGrp {
        private CheckboxType afterMergerConsolIndField;
        private CheckboxType itemField;
        private ItemChoiceType8 itemElementNameField;
        public CheckboxType AfterMergerConsolInd {
            get {
                return this.afterMergerConsolIndField;
            }
            set {
                this.afterMergerConsolIndField = value;
            }
        }
        [System.Xml.Serialization.XmlElementAttribute("AcquiredCorpInd", typeof(CheckboxType))]
        [System.Xml.Serialization.XmlElementAttribute("SurvivingCorpInd", typeof(CheckboxType))]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemElementName")]
        public CheckboxType Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public ItemChoiceType8 ItemElementName {
            get {
                return this.itemElementNameField;
            }
            set {
                this.itemElementNameField = value;
            }
        }
    }
}
namespace RalmeVia.Module.PRPay22.eFiles._941 {
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlType(AnonymousType=true, Namespace="http://www.irs.gov/efile")]
    public class IRS941ScheduleDTypeOtherPartyGrp {
        private string eINField;
        private BusinessNameType businessNameField;
        private BusinessNameType tradeNameField;
        private object itemField;
        private string item1Field;
        private Item1ChoiceType1 item1ElementNameField;
        public string EIN {
            get {
                return this.eINField;
            }
            set {
                this.eINField = value;
            }
        }
        public BusinessNameType BusinessName {
            get {
                return this.businessNameField;
            }
            set {
                this.businessNameField = value;
            }
        }
        public BusinessNameType TradeName {
            get {
                return this.tradeNameField;
            }
            set {
                this.tradeNameField = value;
            }
        }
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
        [System.Xml.Serialization.XmlElementAttribute("ForeignPhoneNum", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("PhoneNum", typeof(string))]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("Item1ElementName")]
        public string Item1 {
            get {
                return this.item1Field;
            }
            set {
                this.item1Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public Item1ChoiceType1 Item1ElementName {
            get {
                return this.item1ElementNameField;
            }
            set {
                this.item1ElementNameField = value;
            }
        }
    }
}
namespace RalmeVia.Module.PRPay22.eFiles._941 {
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlType(AnonymousType=true, Namespace="http://www.irs.gov/efile")]
    public class IRS941ScheduleDTypeDiscrepancyAmtGrp {
        private SSWagesGrpType sSWagesGrpField;
        private MdcrWagesGrpType mdcrWagesGrpField;
        private SSTipsGrpType sSTipsGrpField;
        private FedIncmTaxWthldGrpType fedIncmTaxWthldGrpField;
        private AdvanceEICPymtGrpType advanceEICPymtGrpField;
        public SSWagesGrpType SSWagesGrp {
            get {
                return this.sSWagesGrpField;
            }
            set {
                this.sSWagesGrpField = value;
            }
        }
        public MdcrWagesGrpType MdcrWagesGrp {
            get {
                return this.mdcrWagesGrpField;
            }
            set {
                this.mdcrWagesGrpField = value;
            }
        }
        public SSTipsGrpType SSTipsGrp {
            get {
                return this.sSTipsGrpField;
            }
            set {
                this.sSTipsGrpField = value;
            }
        }
        public FedIncmTaxWthldGrpType FedIncmTaxWthldGrp {
            get {
                return this.fedIncmTaxWthldGrpField;
            }
            set {
                this.fedIncmTaxWthldGrpField = value;
            }
        }
        public AdvanceEICPymtGrpType AdvanceEICPymtGrp {
            get {
                return this.advanceEICPymtGrpField;
            }
            set {
                this.advanceEICPymtGrpField = value;
            }
        }
    }
}
