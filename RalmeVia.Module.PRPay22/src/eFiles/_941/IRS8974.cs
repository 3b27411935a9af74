/*
 * Declares a root-level IRS8974 element whose attributes identify it and list the documents it
 * refers to, layered on IRS8974Type. ReturnData holds these as a repeated element, so several
 * instances can sit side by side.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace RalmeVia.Module.PRPay22.eFiles._941;

[Serializable]
[DebuggerStepThrough]
[DesignerCategory("code")]
[XmlType(AnonymousType = true, Namespace = "http://www.irs.gov/efile")]
[XmlRoot(Namespace = "http://www.irs.gov/efile", IsNullable = false)]
public class IRS8974 : IRS8974Type
{
    private string documentIdField;

    private string softwareIdField;

    private string softwareVersionNumField;

    private string documentNameField;

    private string[] referenceDocumentIdField;

    private string referenceDocumentNameField;

    public IRS8974()
    {
        this.documentNameField = "IRS8974";
        // Unlike GeneralDependencySmall, the preset referenceDocumentName is IRS8974, the same
        // text as this element's own documentName. The reference attributes therefore default to
        // naming this document type.
        this.referenceDocumentNameField = "IRS8974";
    }

    [XmlAttribute]
    public string documentId
    {
        get
        {
            return this.documentIdField;
        }
        set
        {
            this.documentIdField = value;
        }
    }

    [XmlAttribute]
    public string softwareId
    {
        get
        {
            return this.softwareIdField;
        }
        set
        {
            this.softwareIdField = value;
        }
    }

    [XmlAttribute]
    public string softwareVersionNum
    {
        get
        {
            return this.softwareVersionNumField;
        }
        set
        {
            this.softwareVersionNumField = value;
        }
    }

    [XmlAttribute]
    public string documentName
    {
        get
        {
            return this.documentNameField;
        }
        set
        {
            this.documentNameField = value;
        }
    }

    /// <summary>
    /// Each array entry becomes one space-separated token in a single attribute, so two ids give
    /// two tokens. When there is nothing to reference, leave the array null and the attribute is
    /// dropped.
    /// </summary>
    [XmlAttribute]
    public string[] referenceDocumentId
    {
        get
        {
            return this.referenceDocumentIdField;
        }
        set
        {
            this.referenceDocumentIdField = value;
        }
    }

    [XmlAttribute]
    public string referenceDocumentName
    {
        get
        {
            return this.referenceDocumentNameField;
        }
        set
        {
            this.referenceDocumentNameField = value;
        }
    }
}
