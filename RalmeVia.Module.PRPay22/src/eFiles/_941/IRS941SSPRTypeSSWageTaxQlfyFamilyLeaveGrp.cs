/*
 * Both amounts are plain decimals with no Specified flag, so XmlSerializer writes both elements
 * even when they are zero.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace RalmeVia.Module.PRPay22.eFiles._941
{
    /// <summary>
    /// Line 5a(ii): qualified family leave wages and their tax.
    /// </summary>
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://www.irs.gov/efile")]
    public class IRS941SSPRTypeSSWageTaxQlfyFamilyLeaveGrp
    {
        /// <summary>
        /// The wage element is written before the tax, in declaration order.
        /// </summary>
        public decimal SocialSecurityQlfyPdFMLWageAmt { get; set; }
        public decimal SocialSecurityQlfyPdFMLTaxAmt { get; set; }
    }
}
