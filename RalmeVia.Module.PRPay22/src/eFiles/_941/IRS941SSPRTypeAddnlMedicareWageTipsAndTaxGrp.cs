using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace RalmeVia.Module.PRPay22.eFiles._941
{
    /// <summary>
    /// Line 5d: wages and tips subject to Additional Medicare Tax withholding and that tax.
    /// </summary>
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://www.irs.gov/efile")]
    public class IRS941SSPRTypeAddnlMedicareWageTipsAndTaxGrp
    {
        public decimal TxblWageTipsSubjAddnlMedcrAmt { get; set; }
        public decimal TaxOnWageTipsSubjAddnlMedcrAmt { get; set; }
    }
}
