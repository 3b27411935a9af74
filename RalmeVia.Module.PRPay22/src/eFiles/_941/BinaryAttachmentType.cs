using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace RalmeVia.Module.PRPay22.eFiles._941
{
    /// <summary>
    /// The base of a binary attachment document; the 941 return sends none, so it carries only the document attributes its subclass adds.
    /// </summary>
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://www.irs.gov/efile")]
    public class BinaryAttachmentType
    {
    }
}
