using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace RalmeVia.Module.PRPay22.eFiles._941
{
    /// <summary>
    /// Line 5a(i): qualified sick leave wages and their tax.
    /// </summary>
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://www.irs.gov/efile")]
    public class IRS941SSPRTypeSSWageTaxQlfySickLeaveGrp
    {
        public decimal SocialSecurityQlfyPdSLWageAmt { get; set; }
        public decimal SocialSecurityQlfyPdSLTaxAmt { get; set; }
    }
}
