/*
 * Declares a root-level IRS941SSPR element, the first child that ReturnData declares, adding
 * identifying and reference attributes to IRS941SSPRType. Its constructor fills documentName and a
 * referenceDocumentName that names the attachment types it can point to.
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
public class IRS941SSPR : IRS941SSPRType
{
    private string documentIdField;

    private string softwareIdField;

    private string softwareVersionNumField;

    private string documentNameField;

    private string[] referenceDocumentIdField;

    private string referenceDocumentNameField;

    public IRS941SSPR()
    {
        this.documentNameField = "IRS941SSPR";
        // This is a single string, not an array, so it is written exactly as typed. It holds seven
        // space-separated names, each equal to the documentName preset by the matching class; for
        // example, FinalPayrollInformationStatement comes from FinalPayrollInfoStatement. A class
        // that changes its token breaks that match.
        this.referenceDocumentNameField = "BinaryAttachment GeneralDependencySmall FinalPayrollInformationStatement TransferOfBusinessStatement IRS941ScheduleR IRS941ScheduleD IRS941ScheduleB";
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
    /// Holds the ids of the referenced documents, written as one space-separated attribute. It is
    /// null until the caller assigns it.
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
