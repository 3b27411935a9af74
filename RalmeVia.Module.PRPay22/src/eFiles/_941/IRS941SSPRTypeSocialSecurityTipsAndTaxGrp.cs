using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace RalmeVia.Module.PRPay22.eFiles._941
{
    /// <summary>
    /// Line 5b: taxable social security tips and their tax.
    /// </summary>
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://www.irs.gov/efile")]
    public class IRS941SSPRTypeSocialSecurityTipsAndTaxGrp
    {
        public decimal TaxableSocSecTipsAmt { get; set; }
        public decimal TaxOnSocialSecurityTipsAmt { get; set; }
    }
}
