/*
 * Carries a return's amounts, counts and indicators as a plain object graph that XmlSerializer
 * writes to, and reads from, an element in the e-file namespace declared on the class. Every
 * property only stores and returns its backing field, so no total is computed or checked here and
 * callers must fill in sums such as TotalTaxAfterAdjustmentAmt themselves. Optional value-typed
 * members are paired with an XmlIgnore'd ...Specified flag, and that flag decides whether the
 * element is written. Item, Item1 and Items each hold one of several possible elements. Item1 and
 * Items use separate element-name members to pick the tag.
 */
namespace RalmeVia.Module.PRPay22.eFiles._941 {
    
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.irs.gov/efile")]
    public class IRS941SSPRType {
        
        /// <summary>
        /// Kept as a string because the element is typed nonNegativeInteger, which XmlSerializer
        /// maps to text. The class does no parsing or range check, so a value such as "-3" or "abc"
        /// is stored as given. A null value leaves the element out.
        /// </summary>
        private string employeeCntField;
        
        /// <summary>
        /// The serializer writes this indicator only while
        /// wagesNotSubjToSSMedcrTaxIndFieldSpecified is true. When reading, it sets that flag to
        /// true if the element is present.
        /// </summary>
        private CheckboxType wagesNotSubjToSSMedcrTaxIndField;
        
        /// <summary>
        /// Defaults to false, so a newly built object omits the indicator even after its value has
        /// been assigned.
        /// </summary>
        private bool wagesNotSubjToSSMedcrTaxIndFieldSpecified;
        
        /// <summary>
        /// The nested groups from here on are references with no Specified flag. Leaving one null
        /// makes the serializer skip that element entirely.
        /// </summary>
        private IRS941SSPRTypeSocialSecurityWageAndTaxGrp socialSecurityWageAndTaxGrpField;
        
        private IRS941SSPRTypeSSWageTaxQlfySickLeaveGrp sSWageTaxQlfySickLeaveGrpField;
        
        private IRS941SSPRTypeSSWageTaxQlfyFamilyLeaveGrp sSWageTaxQlfyFamilyLeaveGrpField;
        
        private IRS941SSPRTypeSocialSecurityTipsAndTaxGrp socialSecurityTipsAndTaxGrpField;
        
        private IRS941SSPRTypeMedicareWageTipsAndTaxGrp medicareWageTipsAndTaxGrpField;
        
        private IRS941SSPRTypeAddnlMedicareWageTipsAndTaxGrp addnlMedicareWageTipsAndTaxGrpField;
        
        /// <summary>
        /// Each decimal that is followed by a bool flag is optional. For example, TotalSSMdcrTaxAmt
        /// = 1250.00 with TotalSSMdcrTaxAmtSpecified left false produces no element at all, while
        /// 0.00 with the flag set to true writes a zero-valued element.
        /// </summary>
        private decimal totalSSMdcrTaxAmtField;
        
        private bool totalSSMdcrTaxAmtFieldSpecified;
        
        private decimal taxOnUnreportedTips3121qAmtField;
        
        private bool taxOnUnreportedTips3121qAmtFieldSpecified;
        
        private decimal totalTaxBeforeAdjustmentAmtField;
        
        private bool totalTaxBeforeAdjustmentAmtFieldSpecified;
        
        private decimal currentQtrFractionsCentsAmtField;
        
        private bool currentQtrFractionsCentsAmtFieldSpecified;
        
        private decimal currentQuarterSickPaymentAmtField;
        
        private bool currentQuarterSickPaymentAmtFieldSpecified;
        
        private decimal currQtrTipGrpTermLifeInsAdjAmtField;
        
        private bool currQtrTipGrpTermLifeInsAdjAmtFieldSpecified;
        
        private decimal totalTaxAfterAdjustmentAmtField;
        
        private bool totalTaxAfterAdjustmentAmtFieldSpecified;
        
        /// <summary>
        /// This is a group reference rather than a decimal, so it has no flag and is omitted when
        /// null.
        /// </summary>
        private IRS941SSPRTypePayrollTaxCreditAmt payrollTaxCreditAmtField;
        
        private decimal nrfdblCrQlfySLFMLWagesAmtField;
        
        private bool nrfdblCrQlfySLFMLWagesAmtFieldSpecified;
        
        private decimal nrfdblEmplRtntnCrCOVIDAmtField;
        
        private bool nrfdblEmplRtntnCrCOVIDAmtFieldSpecified;
        
        private decimal nrfdblCrQlfySLFMLWagesAftrAmtField;
        
        private bool nrfdblCrQlfySLFMLWagesAftrAmtFieldSpecified;
        
        private decimal nrfdblCOBRAPremiumSubsidyAmtField;
        
        private bool nrfdblCOBRAPremiumSubsidyAmtFieldSpecified;
        
        /// <summary>
        /// Held as text like employeeCntField. Unlike the neighbouring amounts it has no Specified
        /// flag, so null is the only way to omit it.
        /// </summary>
        private string cOBRAPremiumSubsidyRcpntCntField;
        
        private decimal totalNonrefundableCreditsAmtField;
        
        private bool totalNonrefundableCreditsAmtFieldSpecified;
        
        /// <summary>
        /// No Specified flag pairs with this field, so TotalTaxAmt is always written. An unset
        /// value goes out as 0 rather than being left out.
        /// </summary>
        private decimal totalTaxAmtField;
        
        /// <summary>
        /// Unlike TotalTaxAmt just above, this deposit amount is optional and appears only while
        /// TotalTaxDepositAmtSpecified is true.
        /// </summary>
        private decimal totalTaxDepositAmtField;
        
        private bool totalTaxDepositAmtFieldSpecified;
        
        private decimal deferredPaymentEmplrShrSSTAmtField;
        
        private bool deferredPaymentEmplrShrSSTAmtFieldSpecified;
        
        private decimal rfdblCrQlfySLFMLWagesAmtField;
        
        private bool rfdblCrQlfySLFMLWagesAmtFieldSpecified;
        
        private decimal rfdblEmplRtntnCrCOVIDAmtField;
        
        private bool rfdblEmplRtntnCrCOVIDAmtFieldSpecified;
        
        private decimal rfdblCrQlfySLFMLWagesAftrAmtField;
        
        private bool rfdblCrQlfySLFMLWagesAftrAmtFieldSpecified;
        
        private decimal rfdblCOBRAPremiumSubsidyAmtField;
        
        private bool rfdblCOBRAPremiumSubsidyAmtFieldSpecified;
        
        private decimal totalPaymentRefundableCrAmtField;
        
        private bool totalPaymentRefundableCrAmtFieldSpecified;
        
        private decimal totAdvncPymtEmplrCrReqQtrAmtField;
        
        private bool totAdvncPymtEmplrCrReqQtrAmtFieldSpecified;
        
        private decimal netTotalPaymentRefundableCrAmtField;
        
        private bool netTotalPaymentRefundableCrAmtFieldSpecified;
        
        /// <summary>
        /// Holds either a boxed decimal or an IRS941SSPRTypeOverpaymentGrp. Because the two types
        /// differ, the runtime type alone selects the element name: a decimal becomes BalanceDueAmt
        /// and the group becomes OverpaymentGrp.
        /// </summary>
        private object itemField;
        
        /// <summary>
        /// Holds one of three choices, two of which are both CheckboxType. The type therefore
        /// cannot tell SemiweeklyScheduleDepositorInd from TotalTaxLessThanLimitAmtInd, so
        /// item1ElementNameField supplies the name instead.
        /// </summary>
        private object item1Field;
        
        /// <summary>
        /// Must name the element that matches item1Field's current value. The Item1 setter never
        /// updates it.
        /// </summary>
        private Item1ChoiceType item1ElementNameField;
        
        private IRS941SSPRTypeBusinessClosedGrp businessClosedGrpField;
        
        /// <summary>
        /// Follows the same indicator-plus-flag pairing as wagesNotSubjToSSMedcrTaxIndField. Only
        /// the flag, not the indicator's value, controls whether the element appears.
        /// </summary>
        private CheckboxType seasonalEmployerIndField;
        
        private bool seasonalEmployerIndFieldSpecified;
        
        private CheckboxType eligEmplRtntnCrRcvryStartUpIndField;
        
        private bool eligEmplRtntnCrRcvryStartUpIndFieldSpecified;
        
        private decimal qHPExpnssSSQlfyPdSLWageAmtField;
        
        private bool qHPExpnssSSQlfyPdSLWageAmtFieldSpecified;
        
        private decimal qHPExpnssSSQlfyPdFMLWageAmtField;
        
        private bool qHPExpnssSSQlfyPdFMLWageAmtFieldSpecified;
        
        private decimal qlfyWgsPdRtnEmplCOVIDAmtField;
        
        private bool qlfyWgsPdRtnEmplCOVIDAmtFieldSpecified;
        
        private decimal qHPExpnssWgsPdRtnEmplCOVIDAmtField;
        
        private bool qHPExpnssWgsPdRtnEmplCOVIDAmtFieldSpecified;
        
        /// <summary>
        /// Repeating decimal elements under any of nine names. Each entry is tagged by the
        /// ItemsChoiceType at the same index in itemsElementNameField, so the two arrays must have
        /// the same length and order.
        /// </summary>
        private decimal[] itemsField;
        
        /// <summary>
        /// Parallel to itemsField: entry i names the element written for itemsField[i].
        /// </summary>
        private ItemsChoiceType[] itemsElementNameField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="nonNegativeInteger")]
        public string EmployeeCnt {
            get {
                return this.employeeCntField;
            }
            set {
                // Stores the text exactly as given, with no trimming, digit check or conversion.
                this.employeeCntField = value;
            }
        }
        
        /// <remarks/>
        public CheckboxType WagesNotSubjToSSMedcrTaxInd {
            get {
                return this.wagesNotSubjToSSMedcrTaxIndField;
            }
            set {
                // Assigning the indicator does not touch WagesNotSubjToSSMedcrTaxIndSpecified. Set
                // that flag to true as well, or the value is dropped when written.
                this.wagesNotSubjToSSMedcrTaxIndField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool WagesNotSubjToSSMedcrTaxIndSpecified {
            get {
                return this.wagesNotSubjToSSMedcrTaxIndFieldSpecified;
            }
            set {
                this.wagesNotSubjToSSMedcrTaxIndFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public IRS941SSPRTypeSocialSecurityWageAndTaxGrp SocialSecurityWageAndTaxGrp {
            get {
                // Returns null until a group is assigned or the element is read from XML.
                return this.socialSecurityWageAndTaxGrpField;
            }
            set {
                this.socialSecurityWageAndTaxGrpField = value;
            }
        }
        
        /// <remarks/>
        public IRS941SSPRTypeSSWageTaxQlfySickLeaveGrp SSWageTaxQlfySickLeaveGrp {
            get {
                return this.sSWageTaxQlfySickLeaveGrpField;
            }
            set {
                this.sSWageTaxQlfySickLeaveGrpField = value;
            }
        }
        
        /// <remarks/>
        public IRS941SSPRTypeSSWageTaxQlfyFamilyLeaveGrp SSWageTaxQlfyFamilyLeaveGrp {
            get {
                return this.sSWageTaxQlfyFamilyLeaveGrpField;
            }
            set {
                this.sSWageTaxQlfyFamilyLeaveGrpField = value;
            }
        }
        
        /// <remarks/>
        public IRS941SSPRTypeSocialSecurityTipsAndTaxGrp SocialSecurityTipsAndTaxGrp {
            get {
                return this.socialSecurityTipsAndTaxGrpField;
            }
            set {
                this.socialSecurityTipsAndTaxGrpField = value;
            }
        }
        
        /// <remarks/>
        public IRS941SSPRTypeMedicareWageTipsAndTaxGrp MedicareWageTipsAndTaxGrp {
            get {
                return this.medicareWageTipsAndTaxGrpField;
            }
            set {
                this.medicareWageTipsAndTaxGrpField = value;
            }
        }
        
        /// <remarks/>
        public IRS941SSPRTypeAddnlMedicareWageTipsAndTaxGrp AddnlMedicareWageTipsAndTaxGrp {
            get {
                return this.addnlMedicareWageTipsAndTaxGrpField;
            }
            set {
                this.addnlMedicareWageTipsAndTaxGrpField = value;
            }
        }
        
        /// <remarks/>
        public decimal TotalSSMdcrTaxAmt {
            get {
                return this.totalSSMdcrTaxAmtField;
            }
            set {
                // Setting the amount leaves TotalSSMdcrTaxAmtSpecified unchanged. A value stored
                // without the flag exists only in memory and never reaches the output.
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
        public decimal TotalTaxBeforeAdjustmentAmt {
            get {
                return this.totalTaxBeforeAdjustmentAmtField;
            }
            set {
                // Nothing here derives this from the wage, tip and tax groups above. Whatever the
                // caller stores is written as is.
                this.totalTaxBeforeAdjustmentAmtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TotalTaxBeforeAdjustmentAmtSpecified {
            get {
                return this.totalTaxBeforeAdjustmentAmtFieldSpecified;
            }
            set {
                this.totalTaxBeforeAdjustmentAmtFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public decimal CurrentQtrFractionsCentsAmt {
            get {
                return this.currentQtrFractionsCentsAmtField;
            }
            set {
                // Accepts any decimal, including a negative one, with no sign or size check.
                // Because decimal keeps cents exactly, -0.03 stays -0.03 through the round trip.
                this.currentQtrFractionsCentsAmtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CurrentQtrFractionsCentsAmtSpecified {
            get {
                return this.currentQtrFractionsCentsAmtFieldSpecified;
            }
            set {
                this.currentQtrFractionsCentsAmtFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public decimal CurrentQuarterSickPaymentAmt {
            get {
                return this.currentQuarterSickPaymentAmtField;
            }
            set {
                this.currentQuarterSickPaymentAmtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CurrentQuarterSickPaymentAmtSpecified {
            get {
                return this.currentQuarterSickPaymentAmtFieldSpecified;
            }
            set {
                this.currentQuarterSickPaymentAmtFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public decimal CurrQtrTipGrpTermLifeInsAdjAmt {
            get {
                return this.currQtrTipGrpTermLifeInsAdjAmtField;
            }
            set {
                this.currQtrTipGrpTermLifeInsAdjAmtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CurrQtrTipGrpTermLifeInsAdjAmtSpecified {
            get {
                return this.currQtrTipGrpTermLifeInsAdjAmtFieldSpecified;
            }
            set {
                this.currQtrTipGrpTermLifeInsAdjAmtFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public decimal TotalTaxAfterAdjustmentAmt {
            get {
                return this.totalTaxAfterAdjustmentAmtField;
            }
            set {
                // Stored as given and not recomputed from the before-adjustment total or the
                // adjustment amounts.
                this.totalTaxAfterAdjustmentAmtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TotalTaxAfterAdjustmentAmtSpecified {
            get {
                return this.totalTaxAfterAdjustmentAmtFieldSpecified;
            }
            set {
                this.totalTaxAfterAdjustmentAmtFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public IRS941SSPRTypePayrollTaxCreditAmt PayrollTaxCreditAmt {
            get {
                return this.payrollTaxCreditAmtField;
            }
            set {
                // Replacing the group swaps the whole reference. Assigning null removes the
                // element from the output.
                this.payrollTaxCreditAmtField = value;
            }
        }
        
        /// <remarks/>
        public decimal NrfdblCrQlfySLFMLWagesAmt {
            get {
                return this.nrfdblCrQlfySLFMLWagesAmtField;
            }
            set {
                // As with the other optional amounts, pair this assignment with
                // NrfdblCrQlfySLFMLWagesAmtSpecified = true for the value to be written.
                this.nrfdblCrQlfySLFMLWagesAmtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NrfdblCrQlfySLFMLWagesAmtSpecified {
            get {
                return this.nrfdblCrQlfySLFMLWagesAmtFieldSpecified;
            }
            set {
                this.nrfdblCrQlfySLFMLWagesAmtFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public decimal NrfdblEmplRtntnCrCOVIDAmt {
            get {
                return this.nrfdblEmplRtntnCrCOVIDAmtField;
            }
            set {
                this.nrfdblEmplRtntnCrCOVIDAmtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NrfdblEmplRtntnCrCOVIDAmtSpecified {
            get {
                return this.nrfdblEmplRtntnCrCOVIDAmtFieldSpecified;
            }
            set {
                this.nrfdblEmplRtntnCrCOVIDAmtFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public decimal NrfdblCrQlfySLFMLWagesAftrAmt {
            get {
                return this.nrfdblCrQlfySLFMLWagesAftrAmtField;
            }
            set {
                this.nrfdblCrQlfySLFMLWagesAftrAmtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NrfdblCrQlfySLFMLWagesAftrAmtSpecified {
            get {
                return this.nrfdblCrQlfySLFMLWagesAftrAmtFieldSpecified;
            }
            set {
                this.nrfdblCrQlfySLFMLWagesAftrAmtFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public decimal NrfdblCOBRAPremiumSubsidyAmt {
            get {
                return this.nrfdblCOBRAPremiumSubsidyAmtField;
            }
            set {
                this.nrfdblCOBRAPremiumSubsidyAmtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NrfdblCOBRAPremiumSubsidyAmtSpecified {
            get {
                return this.nrfdblCOBRAPremiumSubsidyAmtFieldSpecified;
            }
            set {
                this.nrfdblCOBRAPremiumSubsidyAmtFieldSpecified = value;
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
        public decimal TotalNonrefundableCreditsAmt {
            get {
                return this.totalNonrefundableCreditsAmtField;
            }
            set {
                // Not summed from the Nrfdbl... amounts. A total that disagrees with them is
                // stored and written unchanged.
                this.totalNonrefundableCreditsAmtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TotalNonrefundableCreditsAmtSpecified {
            get {
                return this.totalNonrefundableCreditsAmtFieldSpecified;
            }
            set {
                this.totalNonrefundableCreditsAmtFieldSpecified = value;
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
        public decimal TotalTaxDepositAmt {
            get {
                return this.totalTaxDepositAmtField;
            }
            set {
                // Assigning 0 here while TotalTaxDepositAmtSpecified is true writes an explicit
                // zero deposit. Leaving the flag false writes nothing.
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
        public decimal DeferredPaymentEmplrShrSSTAmt {
            get {
                return this.deferredPaymentEmplrShrSSTAmtField;
            }
            set {
                this.deferredPaymentEmplrShrSSTAmtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DeferredPaymentEmplrShrSSTAmtSpecified {
            get {
                return this.deferredPaymentEmplrShrSSTAmtFieldSpecified;
            }
            set {
                this.deferredPaymentEmplrShrSSTAmtFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public decimal RfdblCrQlfySLFMLWagesAmt {
            get {
                return this.rfdblCrQlfySLFMLWagesAmtField;
            }
            set {
                // Pair this with RfdblCrQlfySLFMLWagesAmtSpecified. An object read from XML
                // without this element keeps the amount at 0 and the flag at false.
                this.rfdblCrQlfySLFMLWagesAmtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RfdblCrQlfySLFMLWagesAmtSpecified {
            get {
                return this.rfdblCrQlfySLFMLWagesAmtFieldSpecified;
            }
            set {
                this.rfdblCrQlfySLFMLWagesAmtFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public decimal RfdblEmplRtntnCrCOVIDAmt {
            get {
                return this.rfdblEmplRtntnCrCOVIDAmtField;
            }
            set {
                this.rfdblEmplRtntnCrCOVIDAmtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RfdblEmplRtntnCrCOVIDAmtSpecified {
            get {
                return this.rfdblEmplRtntnCrCOVIDAmtFieldSpecified;
            }
            set {
                this.rfdblEmplRtntnCrCOVIDAmtFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public decimal RfdblCrQlfySLFMLWagesAftrAmt {
            get {
                return this.rfdblCrQlfySLFMLWagesAftrAmtField;
            }
            set {
                this.rfdblCrQlfySLFMLWagesAftrAmtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RfdblCrQlfySLFMLWagesAftrAmtSpecified {
            get {
                return this.rfdblCrQlfySLFMLWagesAftrAmtFieldSpecified;
            }
            set {
                this.rfdblCrQlfySLFMLWagesAftrAmtFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public decimal RfdblCOBRAPremiumSubsidyAmt {
            get {
                return this.rfdblCOBRAPremiumSubsidyAmtField;
            }
            set {
                this.rfdblCOBRAPremiumSubsidyAmtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RfdblCOBRAPremiumSubsidyAmtSpecified {
            get {
                return this.rfdblCOBRAPremiumSubsidyAmtFieldSpecified;
            }
            set {
                this.rfdblCOBRAPremiumSubsidyAmtFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public decimal TotalPaymentRefundableCrAmt {
            get {
                return this.totalPaymentRefundableCrAmtField;
            }
            set {
                // Stored independently of the refundable credit amounts above. Nothing here links
                // or checks them.
                this.totalPaymentRefundableCrAmtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TotalPaymentRefundableCrAmtSpecified {
            get {
                return this.totalPaymentRefundableCrAmtFieldSpecified;
            }
            set {
                this.totalPaymentRefundableCrAmtFieldSpecified = value;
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
        public decimal NetTotalPaymentRefundableCrAmt {
            get {
                return this.netTotalPaymentRefundableCrAmtField;
            }
            set {
                // Holds whatever the caller supplies, with no link to TotalPaymentRefundableCrAmt
                // or TotAdvncPymtEmplrCrReqQtrAmt.
                this.netTotalPaymentRefundableCrAmtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NetTotalPaymentRefundableCrAmtSpecified {
            get {
                return this.netTotalPaymentRefundableCrAmtFieldSpecified;
            }
            set {
                this.netTotalPaymentRefundableCrAmtFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("BalanceDueAmt", typeof(decimal))]
        [System.Xml.Serialization.XmlElementAttribute("OverpaymentGrp", typeof(IRS941SSPRTypeOverpaymentGrp))]
        public object Item {
            // Callers must test the runtime type. A decimal means BalanceDueAmt was present, an
            // IRS941SSPRTypeOverpaymentGrp means OverpaymentGrp was present, and null means
            // neither was.
            get {
                return this.itemField;
            }
            set {
                // Only a decimal or an IRS941SSPRTypeOverpaymentGrp can be serialized. The
                // serializer raises an error for a value of any other type.
                this.itemField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("MonthlyScheduleDepositorGrp", typeof(IRS941SSPRTypeMonthlyScheduleDepositorGrp))]
        [System.Xml.Serialization.XmlElementAttribute("SemiweeklyScheduleDepositorInd", typeof(CheckboxType))]
        [System.Xml.Serialization.XmlElementAttribute("TotalTaxLessThanLimitAmtInd", typeof(CheckboxType))]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("Item1ElementName")]
        public object Item1 {
            get {
                // A CheckboxType returned here does not by itself say which indicator it is. Read
                // Item1ElementName alongside it.
                return this.item1Field;
            }
            set {
                // Set Item1ElementName in the same step, because it keeps its previous value. For
                // example, a CheckboxType with Item1ElementName naming TotalTaxLessThanLimitAmtInd
                // writes that element, but a leftover MonthlyScheduleDepositorGrp name paired with
                // a CheckboxType value does not match the declared type and cannot be serialized.
                this.item1Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public Item1ChoiceType Item1ElementName {
            get {
                return this.item1ElementNameField;
            }
            set {
                // Never written to the XML itself. It only steers the serializer's choice of tag
                // for Item1, and it is filled in when Item1 is read.
                this.item1ElementNameField = value;
            }
        }
        
        /// <remarks/>
        public IRS941SSPRTypeBusinessClosedGrp BusinessClosedGrp {
            get {
                return this.businessClosedGrpField;
            }
            set {
                this.businessClosedGrpField = value;
            }
        }
        
        /// <remarks/>
        public CheckboxType SeasonalEmployerInd {
            get {
                return this.seasonalEmployerIndField;
            }
            set {
                // Like the other indicators, this value is written only while
                // SeasonalEmployerIndSpecified is true.
                this.seasonalEmployerIndField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SeasonalEmployerIndSpecified {
            get {
                return this.seasonalEmployerIndFieldSpecified;
            }
            set {
                this.seasonalEmployerIndFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public CheckboxType EligEmplRtntnCrRcvryStartUpInd {
            get {
                return this.eligEmplRtntnCrRcvryStartUpIndField;
            }
            set {
                // Requires EligEmplRtntnCrRcvryStartUpIndSpecified to be true as well, or the
                // indicator stays off the output.
                this.eligEmplRtntnCrRcvryStartUpIndField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EligEmplRtntnCrRcvryStartUpIndSpecified {
            get {
                return this.eligEmplRtntnCrRcvryStartUpIndFieldSpecified;
            }
            set {
                this.eligEmplRtntnCrRcvryStartUpIndFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public decimal QHPExpnssSSQlfyPdSLWageAmt {
            get {
                return this.qHPExpnssSSQlfyPdSLWageAmtField;
            }
            set {
                // As with the other optional decimals, this amount needs
                // QHPExpnssSSQlfyPdSLWageAmtSpecified set to true for it to be written.
                this.qHPExpnssSSQlfyPdSLWageAmtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool QHPExpnssSSQlfyPdSLWageAmtSpecified {
            get {
                return this.qHPExpnssSSQlfyPdSLWageAmtFieldSpecified;
            }
            set {
                this.qHPExpnssSSQlfyPdSLWageAmtFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public decimal QHPExpnssSSQlfyPdFMLWageAmt {
            get {
                return this.qHPExpnssSSQlfyPdFMLWageAmtField;
            }
            set {
                this.qHPExpnssSSQlfyPdFMLWageAmtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool QHPExpnssSSQlfyPdFMLWageAmtSpecified {
            get {
                return this.qHPExpnssSSQlfyPdFMLWageAmtFieldSpecified;
            }
            set {
                this.qHPExpnssSSQlfyPdFMLWageAmtFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public decimal QlfyWgsPdRtnEmplCOVIDAmt {
            get {
                return this.qlfyWgsPdRtnEmplCOVIDAmtField;
            }
            set {
                // Any decimal is accepted. A value of 0 is still written if
                // QlfyWgsPdRtnEmplCOVIDAmtSpecified is true.
                this.qlfyWgsPdRtnEmplCOVIDAmtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool QlfyWgsPdRtnEmplCOVIDAmtSpecified {
            get {
                return this.qlfyWgsPdRtnEmplCOVIDAmtFieldSpecified;
            }
            set {
                this.qlfyWgsPdRtnEmplCOVIDAmtFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public decimal QHPExpnssWgsPdRtnEmplCOVIDAmt {
            get {
                return this.qHPExpnssWgsPdRtnEmplCOVIDAmtField;
            }
            set {
                this.qHPExpnssWgsPdRtnEmplCOVIDAmtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool QHPExpnssWgsPdRtnEmplCOVIDAmtSpecified {
            get {
                return this.qHPExpnssWgsPdRtnEmplCOVIDAmtFieldSpecified;
            }
            set {
                this.qHPExpnssWgsPdRtnEmplCOVIDAmtFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("CrtnBrgnAgrmtQlfyFMLWgsAftrAmt", typeof(decimal))]
        [System.Xml.Serialization.XmlElementAttribute("CrtnBrgnAgrmtQlfySLWgsAftrAmt", typeof(decimal))]
        [System.Xml.Serialization.XmlElementAttribute("QHPExpnssQlfyFMLWgsAftrAmt", typeof(decimal))]
        [System.Xml.Serialization.XmlElementAttribute("QHPExpnssQlfySLWgsAftrAmt", typeof(decimal))]
        [System.Xml.Serialization.XmlElementAttribute("QHPExpnssWgsPdMarchRtnEmplAmt", typeof(decimal))]
        [System.Xml.Serialization.XmlElementAttribute("QlfyFMLWgsAftrAmt", typeof(decimal))]
        [System.Xml.Serialization.XmlElementAttribute("QlfySLWgsAftrAmt", typeof(decimal))]
        [System.Xml.Serialization.XmlElementAttribute("QlfyWgsPdMarchRtnEmplAmt", typeof(decimal))]
        [System.Xml.Serialization.XmlElementAttribute("WorkOpportunityCreditAmt", typeof(decimal))]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemsElementName")]
        public decimal[] Items {
            get {
                // Null means none of the nine elements is present. Entries are written as sibling
                // elements with no wrapping element, in array order.
                return this.itemsField;
            }
            set {
                // Replacing this array also requires replacing ItemsElementName with an array of
                // the same length. The setter neither resizes nor checks the companion array.
                this.itemsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ItemsElementName")]
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public ItemsChoiceType[] ItemsElementName {
            get {
                return this.itemsElementNameField;
            }
            set {
                // Entry i picks the tag for Items[i]. For example, Items {100m, 250m} with the
                // ItemsChoiceType members for WorkOpportunityCreditAmt and QlfySLWgsAftrAmt writes
                // 100 under the first name and 250 under the second.
                this.itemsElementNameField = value;
            }
        }
    }
}
