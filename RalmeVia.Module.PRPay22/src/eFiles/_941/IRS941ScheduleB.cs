/*
 * Declares a root-level IRS941ScheduleB element that adds documentId, softwareId,
 * softwareVersionNum and documentName attributes to IRS941ScheduleBType. ReturnData holds at most
 * one instance, as a single property rather than an array.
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
public class IRS941ScheduleB : IRS941ScheduleBType
{
    private string documentIdField;

    private string softwareIdField;

    private string softwareVersionNumField;

    private string documentNameField;

    /// <summary>
    /// IRS941ScheduleB is the token that IRS941SSPR's default referenceDocumentName lists for this
    /// schedule. Deserialization replaces this preset when the input carries a documentName
    /// attribute.
    /// </summary>
    public IRS941ScheduleB()
    {
        this.documentNameField = "IRS941ScheduleB";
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
}
