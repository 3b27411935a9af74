using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace RalmeVia.Module.PRPay22.eFiles._941
{
    /// <summary>
    /// Line 5c: taxable Medicare wages and tips and their tax.
    /// </summary>
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://www.irs.gov/efile")]
    public class IRS941SSPRTypeMedicareWageTipsAndTaxGrp
    {
        public decimal TaxableMedicareWagesTipsAmt { get; set; }
        public decimal TaxOnMedicareWagesTipsAmt { get; set; }
    }
}
