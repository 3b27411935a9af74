namespace RalmeVia.Module.PRPay22.eFiles._940 {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.irs.gov/efile")]
    public partial class IRS940Type {
        
        private CheckboxType spanishLanguageIndField;
        
        private bool spanishLanguageIndFieldSpecified;
        
        private CheckboxType itemField;
        
        private bool itemFieldSpecified;
        
        private ItemChoiceType8 itemElementNameField;
        
        private CheckboxType amendedReturnIndField;
        
        private bool amendedReturnIndFieldSpecified;
        
        private CheckboxType successorEmployerIndField;
        
        private bool successorEmployerIndFieldSpecified;
        
        private CheckboxType noPaymentsToEmployeesIndField;
        
        private bool noPaymentsToEmployeesIndFieldSpecified;
        
        private CheckboxType futureFilingNotRequiredIndField;
        
        private bool futureFilingNotRequiredIndFieldSpecified;
        
        private object item1Field;
        
        private IRS940TypeCreditReductionStateInd creditReductionStateIndField;
        
        private decimal wagesAmtField;

        private bool wagesAmtFieldSpecified;

        private decimal exemptWagesAmtField;

        private bool exemptWagesAmtFieldSpecified;

        private CheckboxType fringeBenefitsIndField;
        
        private bool fringeBenefitsIndFieldSpecified;
        
        private CheckboxType groupTermLifeInsuranceIndField;
        
        private bool groupTermLifeInsuranceIndFieldSpecified;
        
        private CheckboxType retirementPensionIndField;
        
        private bool retirementPensionIndFieldSpecified;

        private CheckboxType dependentCareIndField;
        
        private bool dependentCareIndFieldSpecified;
        
        private CheckboxType otherIndField;
        
        private bool otherIndFieldSpecified;

        private decimal wagesOverLimitAmtField;
        
        private bool wagesOverLimitAmtFieldSpecified;
        
        private decimal totalExemptWagesAmtField;
        
        private bool totalExemptWagesAmtFieldSpecified;
        
        private decimal totalTaxableWagesAmtField;
        
        private bool totalTaxableWagesAmtFieldSpecified;
        
        private decimal fUTATaxBeforeAdjustmentAmtField;
        
        private bool fUTATaxBeforeAdjustmentAmtFieldSpecified;
        
        private decimal maximumCreditAmtField;
        
        private bool maximumCreditAmtFieldSpecified;
        
        private decimal fUTAAdjustmentAmtField;
        
        private bool fUTAAdjustmentAmtFieldSpecified;
        
        private decimal totalCreditReductionAmtField;
        
        private bool totalCreditReductionAmtFieldSpecified;
        
        private decimal fUTATaxAfterAdjustmentAmtField;
        
        private bool fUTATaxAfterAdjustmentAmtFieldSpecified;
        
        private decimal totalTaxDepositAmtField;
        
        private bool totalTaxDepositAmtFieldSpecified;
        
        private object item2Field;
        
        private DirectDepositGrpType directDepositGrpField;
        
        private decimal firstQuarterTaxLiabilityAmtField;
        
        private bool firstQuarterTaxLiabilityAmtFieldSpecified;
        
        private decimal secondQuarterTaxLiabilityAmtField;
        
        private bool secondQuarterTaxLiabilityAmtFieldSpecified;
        
        private decimal thirdQuarterTaxLiabilityAmtField;

        private bool thirdQuarterTaxLiabilityAmtFieldSpecified;

        private decimal fourthQuarterTaxLiabilityAmtField;

        private bool fourthQuarterTaxLiabilityAmtFieldSpecified;

        private decimal totalTaxLiabilityAmtField;

        private bool totalTaxLiabilityAmtFieldSpecified;

        /// <remarks/>
        public CheckboxType SpanishLanguageInd {
            get {
                return this.spanishLanguageIndField;
            }
            set {
                this.spanishLanguageIndField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SpanishLanguageIndSpecified {
            get {
                return this.spanishLanguageIndFieldSpecified;
            }
            set {
                this.spanishLanguageIndFieldSpecified = value;
            }
        }
        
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
        public bool ItemSpecified {
            get {
                return this.itemFieldSpecified;
            }
            set {
                this.itemFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public ItemChoiceType8 ItemElementName {
            get {
                return this.itemElementNameField;
            }
            set {
                this.itemElementNameField = value;
            }
        }
        
        /// <remarks/>
        public CheckboxType AmendedReturnInd {
            get {
                return this.amendedReturnIndField;
            }
            set {
                this.amendedReturnIndField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AmendedReturnIndSpecified {
            get {
                return this.amendedReturnIndFieldSpecified;
            }
            set {
                this.amendedReturnIndFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public CheckboxType SuccessorEmployerInd {
            get {
                return this.successorEmployerIndField;
            }
            set {
                this.successorEmployerIndField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SuccessorEmployerIndSpecified {
            get {
                return this.successorEmployerIndFieldSpecified;
            }
            set {
                this.successorEmployerIndFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public CheckboxType NoPaymentsToEmployeesInd {
            get {
                return this.noPaymentsToEmployeesIndField;
            }
            set {
                this.noPaymentsToEmployeesIndField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NoPaymentsToEmployeesIndSpecified {
            get {
                return this.noPaymentsToEmployeesIndFieldSpecified;
            }
            set {
                this.noPaymentsToEmployeesIndFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public CheckboxType FutureFilingNotRequiredInd {
            get {
                return this.futureFilingNotRequiredIndField;
            }
            set {
                this.futureFilingNotRequiredIndField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FutureFilingNotRequiredIndSpecified {
            get {
                return this.futureFilingNotRequiredIndFieldSpecified;
            }
            set {
                this.futureFilingNotRequiredIndFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("FUTAStateCd", typeof(FUTAStateCdType))]
        [System.Xml.Serialization.XmlElementAttribute("MultiStateInd", typeof(IRS940TypeMultiStateInd))]
        public object Item1 {
            get {
                return this.item1Field;
            }
            set {
                this.item1Field = value;
            }
        }
        
        /// <remarks/>
        public IRS940TypeCreditReductionStateInd CreditReductionStateInd {
            get {
                return this.creditReductionStateIndField;
            }
            set {
                this.creditReductionStateIndField = value;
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
        public decimal ExemptWagesAmt {
            get {
                return this.exemptWagesAmtField;
            }
            set {
                this.exemptWagesAmtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ExemptWagesAmtSpecified {
            get {
                return this.exemptWagesAmtFieldSpecified;
            }
            set {
                this.exemptWagesAmtFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public CheckboxType FringeBenefitsInd {
            get {
                return this.fringeBenefitsIndField;
            }
            set {
                this.fringeBenefitsIndField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FringeBenefitsIndSpecified {
            get {
                return this.fringeBenefitsIndFieldSpecified;
            }
            set {
                this.fringeBenefitsIndFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public CheckboxType GroupTermLifeInsuranceInd {
            get {
                return this.groupTermLifeInsuranceIndField;
            }
            set {
                this.groupTermLifeInsuranceIndField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool GroupTermLifeInsuranceIndSpecified {
            get {
                return this.groupTermLifeInsuranceIndFieldSpecified;
            }
            set {
                this.groupTermLifeInsuranceIndFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public CheckboxType RetirementPensionInd {
            get {
                return this.retirementPensionIndField;
            }
            set {
                this.retirementPensionIndField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RetirementPensionIndSpecified {
            get {
                return this.retirementPensionIndFieldSpecified;
            }
            set {
                this.retirementPensionIndFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public CheckboxType DependentCareInd {
            get {
                return this.dependentCareIndField;
            }
            set {
                this.dependentCareIndField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DependentCareIndSpecified {
            get {
                return this.dependentCareIndFieldSpecified;
            }
            set {
                this.dependentCareIndFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public CheckboxType OtherInd {
            get {
                return this.otherIndField;
            }
            set {
                this.otherIndField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OtherIndSpecified {
            get {
                return this.otherIndFieldSpecified;
            }
            set {
                this.otherIndFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public decimal WagesOverLimitAmt {
            get {
                return this.wagesOverLimitAmtField;
            }
            set {
                this.wagesOverLimitAmtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool WagesOverLimitAmtSpecified {
            get {
                return this.wagesOverLimitAmtFieldSpecified;
            }
            set {
                this.wagesOverLimitAmtFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public decimal TotalExemptWagesAmt {
            get {
                return this.totalExemptWagesAmtField;
            }
            set {
                this.totalExemptWagesAmtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TotalExemptWagesAmtSpecified {
            get {
                return this.totalExemptWagesAmtFieldSpecified;
            }
            set {
                this.totalExemptWagesAmtFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public decimal TotalTaxableWagesAmt {
            get {
                return this.totalTaxableWagesAmtField;
            }
            set {
                this.totalTaxableWagesAmtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TotalTaxableWagesAmtSpecified {
            get {
                return this.totalTaxableWagesAmtFieldSpecified;
            }
            set {
                this.totalTaxableWagesAmtFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public decimal FUTATaxBeforeAdjustmentAmt {
            get {
                return this.fUTATaxBeforeAdjustmentAmtField;
            }
            set {
                this.fUTATaxBeforeAdjustmentAmtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FUTATaxBeforeAdjustmentAmtSpecified {
            get {
                return this.fUTATaxBeforeAdjustmentAmtFieldSpecified;
            }
            set {
                this.fUTATaxBeforeAdjustmentAmtFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public decimal MaximumCreditAmt {
            get {
                return this.maximumCreditAmtField;
            }
            set {
                this.maximumCreditAmtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MaximumCreditAmtSpecified {
            get {
                return this.maximumCreditAmtFieldSpecified;
            }
            set {
                this.maximumCreditAmtFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public decimal FUTAAdjustmentAmt {
            get {
                return this.fUTAAdjustmentAmtField;
            }
            set {
                this.fUTAAdjustmentAmtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FUTAAdjustmentAmtSpecified {
            get {
                return this.fUTAAdjustmentAmtFieldSpecified;
            }
            set {
                this.fUTAAdjustmentAmtFieldSpecified = value;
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TotalCreditReductionAmtSpecified {
            get {
                return this.totalCreditReductionAmtFieldSpecified;
            }
            set {
                this.totalCreditReductionAmtFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public decimal FUTATaxAfterAdjustmentAmt {
            get {
                return this.fUTATaxAfterAdjustmentAmtField;
            }
            set {
                this.fUTATaxAfterAdjustmentAmtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FUTATaxAfterAdjustmentAmtSpecified {
            get {
                return this.fUTATaxAfterAdjustmentAmtFieldSpecified;
            }
            set {
                this.fUTATaxAfterAdjustmentAmtFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public decimal TotalTaxDepositAmt {
            get {
                return this.totalTaxDepositAmtField;
            }
            set {
                this.totalTaxDepositAmtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TotalTaxDepositAmtSpecified {
            get {
                return this.totalTaxDepositAmtFieldSpecified;
            }
            set {
                this.totalTaxDepositAmtFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("BalanceDueAmt", typeof(decimal))]
        [System.Xml.Serialization.XmlElementAttribute("OverpaymentGrp", typeof(IRS940TypeOverpaymentGrp))]
        public object Item2 {
            get {
                return this.item2Field;
            }
            set {
                this.item2Field = value;
            }
        }
        
        /// <remarks/>
        public DirectDepositGrpType DirectDepositGrp {
            get {
                return this.directDepositGrpField;
            }
            set {
                this.directDepositGrpField = value;
            }
        }
        
        /// <remarks/>
        public decimal FirstQuarterTaxLiabilityAmt {
            get {
                return this.firstQuarterTaxLiabilityAmtField;
            }
            set {
                this.firstQuarterTaxLiabilityAmtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FirstQuarterTaxLiabilityAmtSpecified {
            get {
                return this.firstQuarterTaxLiabilityAmtFieldSpecified;
            }
            set {
                this.firstQuarterTaxLiabilityAmtFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public decimal SecondQuarterTaxLiabilityAmt {
            get {
                return this.secondQuarterTaxLiabilityAmtField;
            }
            set {
                this.secondQuarterTaxLiabilityAmtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SecondQuarterTaxLiabilityAmtSpecified {
            get {
                return this.secondQuarterTaxLiabilityAmtFieldSpecified;
            }
            set {
                this.secondQuarterTaxLiabilityAmtFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public decimal ThirdQuarterTaxLiabilityAmt {
            get {
                return this.thirdQuarterTaxLiabilityAmtField;
            }
            set {
                this.thirdQuarterTaxLiabilityAmtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ThirdQuarterTaxLiabilityAmtSpecified {
            get {
                return this.thirdQuarterTaxLiabilityAmtFieldSpecified;
            }
            set {
                this.thirdQuarterTaxLiabilityAmtFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public decimal FourthQuarterTaxLiabilityAmt {
            get {
                return this.fourthQuarterTaxLiabilityAmtField;
            }
            set {
                this.fourthQuarterTaxLiabilityAmtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FourthQuarterTaxLiabilityAmtSpecified {
            get {
                return this.fourthQuarterTaxLiabilityAmtFieldSpecified;
            }
            set {
                this.fourthQuarterTaxLiabilityAmtFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public decimal TotalTaxLiabilityAmt {
            get {
                return this.totalTaxLiabilityAmtField;
            }
            set {
                this.totalTaxLiabilityAmtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TotalTaxLiabilityAmtSpecified {
            get {
                return this.totalTaxLiabilityAmtFieldSpecified;
            }
            set {
                this.totalTaxLiabilityAmtFieldSpecified = value;
            }
        }
    }
}
