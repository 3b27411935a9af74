/*
 * Models a quarter's liability as nested arrays for XmlSerializer. The top type holds monthly
 * entries plus a quarter total. Each monthly entry holds a month code, daily entries and a month
 * total, and each daily entry pairs a day number with an amount. No total is computed from its
 * parts, so callers set every total themselves. The nested classes are anonymous schema types
 * reached only through their parent elements.
 */
namespace RalmeVia.Module.PRPay22.eFiles._941 {
    
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.irs.gov/efile")]
    public class IRS941ScheduleBType {
        
        /// <summary>
        /// Each array entry becomes a repeated TaxLiabilityQtrMonthlyDetail element with no
        /// wrapping element. A null array writes none.
        /// </summary>
        private IRS941ScheduleBTypeTaxLiabilityQtrMonthlyDetail[] taxLiabilityQtrMonthlyDetailField;
        
        /// <summary>
        /// No Specified flag, so the quarter total is always written and an unset value goes out as
        /// 0. For example, months of 100.00, 200.00 and 300.00 still need 600.00 set here by the
        /// caller.
        /// </summary>
        private decimal totalQuarterTaxLiabilityAmtField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("TaxLiabilityQtrMonthlyDetail")]
        public IRS941ScheduleBTypeTaxLiabilityQtrMonthlyDetail[] TaxLiabilityQtrMonthlyDetail {
            get {
                return this.taxLiabilityQtrMonthlyDetailField;
            }
            set {
                this.taxLiabilityQtrMonthlyDetailField = value;
            }
        }
        
        /// <remarks/>
        public decimal TotalQuarterTaxLiabilityAmt {
            get {
                return this.totalQuarterTaxLiabilityAmtField;
            }
            set {
                this.totalQuarterTaxLiabilityAmtField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.irs.gov/efile")]
    public class IRS941ScheduleBTypeTaxLiabilityQtrMonthlyDetail {
        
        private IRS941ScheduleBTypeTaxLiabilityQtrMonthlyDetailMonthOfQuarterCd monthOfQuarterCdField;
        
        /// <summary>
        /// Written as repeated DailyTaxLiabilityDetail elements in array order. Nothing sorts them
        /// by DayNum or rejects two entries for the same day.
        /// </summary>
        private IRS941ScheduleBTypeTaxLiabilityQtrMonthlyDetailDailyTaxLiabilityDetail[] dailyTaxLiabilityDetailField;
        
        /// <summary>
        /// Always written, like the quarter total, and not summed from the daily amounts.
        /// </summary>
        private decimal totalTaxLiabilityAmtField;
        
        /// <remarks/>
        public IRS941ScheduleBTypeTaxLiabilityQtrMonthlyDetailMonthOfQuarterCd MonthOfQuarterCd {
            get {
                return this.monthOfQuarterCdField;
            }
            set {
                this.monthOfQuarterCdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("DailyTaxLiabilityDetail")]
        public IRS941ScheduleBTypeTaxLiabilityQtrMonthlyDetailDailyTaxLiabilityDetail[] DailyTaxLiabilityDetail {
            get {
                return this.dailyTaxLiabilityDetailField;
            }
            set {
                this.dailyTaxLiabilityDetailField = value;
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
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.irs.gov/efile")]
    public class IRS941ScheduleBTypeTaxLiabilityQtrMonthlyDetailDailyTaxLiabilityDetail {
        
        /// <summary>
        /// The day number is kept as text for the nonNegativeInteger element. No check keeps it
        /// within the days of the month.
        /// </summary>
        private string dayNumField;
        
        private decimal taxLiabilityAmtField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="nonNegativeInteger")]
        public string DayNum {
            get {
                return this.dayNumField;
            }
            set {
                this.dayNumField = value;
            }
        }
        
        /// <remarks/>
        public decimal TaxLiabilityAmt {
            get {
                return this.taxLiabilityAmtField;
            }
            set {
                this.taxLiabilityAmtField = value;
            }
        }
    }
}
