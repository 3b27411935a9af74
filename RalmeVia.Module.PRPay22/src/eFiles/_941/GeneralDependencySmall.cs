/*
 * Declares a root-level GeneralDependencySmall element with identifying attributes over
 * GeneralDependencySmallType, plus a pair of reference attributes. The constructor presets its own
 * documentName and a referenceDocumentName naming BinaryAttachment. referenceDocumentId starts
 * null and is written only once assigned.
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
public class GeneralDependencySmall : GeneralDependencySmallType
{
    private string documentIdField;

    private string softwareIdField;

    private string softwareVersionNumField;

    private string documentNameField;

    private string[] referenceDocumentIdField;

    private string referenceDocumentNameField;

    public GeneralDependencySmall()
    {
        this.documentNameField = "GeneralDependencySmall";
        // BinaryAttachment matches the documentName that BinaryAttachment's constructor presets.
        this.referenceDocumentNameField = "BinaryAttachment";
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
    /// An array on an attribute is written as one space-separated list and split on whitespace when
    /// read. For example, { "A1", "B2" } becomes referenceDocumentId="A1 B2", so an id must not
    /// contain spaces. A null array omits the attribute.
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
