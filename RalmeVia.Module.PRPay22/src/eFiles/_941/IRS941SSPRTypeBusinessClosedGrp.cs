using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace RalmeVia.Module.PRPay22.eFiles._941
{
    /// <summary>
    /// Line 17: the business closed or stopped paying wages, with the final date wages were paid.
    /// </summary>
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://www.irs.gov/efile")]
    public class IRS941SSPRTypeBusinessClosedGrp
    {
        public CheckboxType FutureFilingNotRequiredInd { get; set; }
        [XmlElement(DataType = "date")]
        public DateTime FinalWagesPaidDt { get; set; }
    }
}
