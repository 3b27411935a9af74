/*
 * Declares a root-level IRS941ScheduleD element adding identifying attributes to
 * IRS941ScheduleDType. ReturnData keeps these in an array written as repeated IRS941ScheduleD
 * elements, so each instance carries its own set of these attributes.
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
public class IRS941ScheduleD : IRS941ScheduleDType
{
    private string documentIdField;

    private string softwareIdField;

    private string softwareVersionNumField;

    private string documentNameField;

    /// <summary>
    /// The preset applies to every instance in that array, giving each the name IRS941ScheduleD,
    /// the same token IRS941SSPR lists by default. A null documentId is simply not written.
    /// </summary>
    public IRS941ScheduleD()
    {
        this.documentNameField = "IRS941ScheduleD";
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
