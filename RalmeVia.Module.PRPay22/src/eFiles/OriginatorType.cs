using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace RalmeVia.Module.PRPay22.eFiles
{
    /// <summary>
    /// The kind of originator of the submission.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.irs.gov/efile")]
    public enum OriginatorType
    {
        ERO,
        [XmlEnum("OnlineFiler")]
        Online,
        // The 941 mapping's originators: a software developer (EFIN 000000) or the preparer.
        [XmlEnum("SoftwareDeveloper")]
        SOFTWAREDEVELOPER,
        [XmlEnum("TaxReturnPreparer")]
        TAXRETURNPREPARER,
    }
}
