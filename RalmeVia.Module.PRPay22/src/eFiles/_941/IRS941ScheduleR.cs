/*
 * Declares a root-level IRS941ScheduleR element. It adds the four identifying attributes to
 * IRS941ScheduleRType and appears at most once under ReturnData, after the IRS941ScheduleD
 * elements.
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
public class IRS941ScheduleR : IRS941ScheduleRType
{
    private string documentIdField;

    private string softwareIdField;

    private string softwareVersionNumField;

    private string documentNameField;

    /// <summary>
    /// With this preset, a fresh instance already carries the name listed in IRS941SSPR's default
    /// referenceDocumentName. softwareId and softwareVersionNum start null and are left out of the
    /// XML until set.
    /// </summary>
    public IRS941ScheduleR()
    {
        this.documentNameField = "IRS941ScheduleR";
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
