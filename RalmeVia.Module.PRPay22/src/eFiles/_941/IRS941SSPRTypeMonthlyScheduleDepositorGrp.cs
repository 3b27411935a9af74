using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace RalmeVia.Module.PRPay22.eFiles._941
{
    /// <summary>
    /// Line 16, monthly schedule depositor: the liability of each month of the quarter and their total.
    /// </summary>
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://www.irs.gov/efile")]
    public class IRS941SSPRTypeMonthlyScheduleDepositorGrp
    {
        public CheckboxType MonthlyScheduleDepositorInd { get; set; }
        public decimal TaxLiabilityMonth1Amt { get; set; }
        /// <summary>
        /// When false, the month-1 element is left out entirely; XmlIgnore keeps the flag itself
        /// out of the XML.
        /// </summary>
        [XmlIgnore]
        public bool TaxLiabilityMonth1AmtSpecified { get; set; }
        public decimal TaxLiabilityMonth2Amt { get; set; }
        [XmlIgnore]
        public bool TaxLiabilityMonth2AmtSpecified { get; set; }
        public decimal TaxLiabilityMonth3Amt { get; set; }
        [XmlIgnore]
        public bool TaxLiabilityMonth3AmtSpecified { get; set; }
        /// <summary>
        /// This has no Specified flag, so it is written even at zero; nothing here sums the three
        /// months.
        /// </summary>
        public decimal TotalQuarterTaxLiabilityAmt { get; set; }
    }
}
