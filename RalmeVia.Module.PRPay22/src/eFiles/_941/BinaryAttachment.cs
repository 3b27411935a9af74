/*
 * Declares a root-level BinaryAttachment element that adds four identifying attributes to whatever
 * BinaryAttachmentType declares. The constructor presets documentName, so a new instance is
 * labelled without extra calls. The other attributes stay null, and are omitted, until set.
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
public class BinaryAttachment : BinaryAttachmentType
{
    private string documentIdField;

    private string softwareIdField;

    private string softwareVersionNumField;

    private string documentNameField;

    public BinaryAttachment()
    {
        this.documentNameField = "BinaryAttachment";
    }

    /// <summary>
    /// GeneralDependencySmall and IRS941SSPR both name BinaryAttachment in their default
    /// referenceDocumentName, and they carry ids in their referenceDocumentId attribute.
    /// </summary>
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
}
