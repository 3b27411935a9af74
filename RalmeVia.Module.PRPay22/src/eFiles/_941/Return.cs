using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace RalmeVia.Module.PRPay22.eFiles._941
{
    /// <summary>
    /// The 941-SS/PR return the e-file sends: the shared 94x header, the 941 documents and the
    /// schema version; the "{remove}" in the efile prefix is stripped by the handler after
    /// serialization.
    /// </summary>
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://www.irs.gov/efile")]
    [XmlRoot(Namespace = "http://www.irs.gov/efile", IsNullable = false)]
    public class Return
    {
        private XmlSerializerNamespaces xmlns;

        [XmlNamespaceDeclarations]
        public XmlSerializerNamespaces Xmlns
        {
            get
            {
                if (this.xmlns == null)
                {
                    this.xmlns = new XmlSerializerNamespaces();
                    this.xmlns.Add("efile", "http://www.irs.gov/efile{remove}");
                }
                return this.xmlns;
            }
            set { this.xmlns = value; }
        }

        public ReturnHeaderType ReturnHeader { get; set; }

        public ReturnData ReturnData { get; set; }

        [XmlAttribute]
        public string returnVersion { get; set; } = "2022v2.0";
    }
}
