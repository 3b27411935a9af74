/*
 * XmlSerializer writes the properties of Return as a Return element in the e-file namespace, with
 * the children ReturnHeader then ReturnData in declaration order and a returnVersion attribute.
 * The constructor seeds the version, and Xmlns supplies the prefix declarations written on the
 * root.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace RalmeVia.Module.PRPay22.eFiles._940;

[Serializable]
[DebuggerStepThrough]
[DesignerCategory("code")]
[XmlType(AnonymousType = true, Namespace = "http://www.irs.gov/efile")]
[XmlRoot(Namespace = "http://www.irs.gov/efile", IsNullable = false)]
public class Return
{
    private XmlSerializerNamespaces xmlns;

    private ReturnHeaderType returnHeaderField;

    private ReturnData returnDataField;

    private string returnVersionField;

    /// <summary>
    /// XmlSerializer reads this property for the prefix declarations it puts on this element. The
    /// getter builds one efile mapping on first use, and assigning null makes the next read rebuild
    /// it.
    /// </summary>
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
        set
        {
            this.xmlns = value;
        }
    }

    public Return()
    {
        // Deserializing keeps this preset only when the input has no returnVersion attribute.
        this.returnVersionField = "2022v2.0";
    }

    public ReturnHeaderType ReturnHeader
    {
        get
        {
            return this.returnHeaderField;
        }
        set
        {
            this.returnHeaderField = value;
        }
    }

    public ReturnData ReturnData
    {
        get
        {
            return this.returnDataField;
        }
        set
        {
            this.returnDataField = value;
        }
    }

    [XmlAttribute]
    public string returnVersion
    {
        get
        {
            return this.returnVersionField;
        }
        set
        {
            this.returnVersionField = value;
        }
    }
}
