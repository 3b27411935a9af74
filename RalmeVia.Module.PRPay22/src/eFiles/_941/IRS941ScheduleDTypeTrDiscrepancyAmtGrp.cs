/*
 * Holds two positive-integer values kept as text plus five nested group references, for
 * XmlSerializer to write and read inside a parent element. The class maps to an anonymous schema
 * type. Every property only stores its field, and each group left null is omitted from the output.
 */
namespace RalmeVia.Module.PRPay22.eFiles._941 {
    
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.irs.gov/efile")]
    public class IRS941ScheduleDTypeTrDiscrepancyAmtGrp {
        
        /// <summary>
        /// Held as a string because the element is typed positiveInteger. Nothing here rejects "0",
        /// negatives or non-digits, even though the type allows only values of 1 and up.
        /// </summary>
        private string schedDF941NumField;
        
        /// <summary>
        /// Stored as text with no check against SchedDF941Num. A number greater than the count is
        /// kept as given.
        /// </summary>
        private string schedDF941CntField;
        
        /// <summary>
        /// Each group reference from here on is optional: null drops the element, and no Specified
        /// flag is involved.
        /// </summary>
        private SSWagesGrpType sSWagesGrpField;
        
        private MdcrWagesGrpType mdcrWagesGrpField;
        
        private SSTipsGrpType sSTipsGrpField;
        
        private FedIncmTaxWthldGrpType fedIncmTaxWthldGrpField;
        
        private AdvanceEICPymtGrpType advanceEICPymtGrpField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="positiveInteger")]
        public string SchedDF941Num {
            get {
                return this.schedDF941NumField;
            }
            set {
                this.schedDF941NumField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="positiveInteger")]
        public string SchedDF941Cnt {
            get {
                return this.schedDF941CntField;
            }
            set {
                this.schedDF941CntField = value;
            }
        }
        
        /// <remarks/>
        public SSWagesGrpType SSWagesGrp {
            get {
                return this.sSWagesGrpField;
            }
            set {
                this.sSWagesGrpField = value;
            }
        }
        
        /// <remarks/>
        public MdcrWagesGrpType MdcrWagesGrp {
            get {
                return this.mdcrWagesGrpField;
            }
            set {
                this.mdcrWagesGrpField = value;
            }
        }
        
        /// <remarks/>
        public SSTipsGrpType SSTipsGrp {
            get {
                return this.sSTipsGrpField;
            }
            set {
                this.sSTipsGrpField = value;
            }
        }
        
        /// <remarks/>
        public FedIncmTaxWthldGrpType FedIncmTaxWthldGrp {
            get {
                return this.fedIncmTaxWthldGrpField;
            }
            set {
                this.fedIncmTaxWthldGrpField = value;
            }
        }
        
        /// <remarks/>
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
