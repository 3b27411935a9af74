/*
 * Declares a root-level FinalPayrollInfoStatement element carrying identifying attributes on top
 * of FinalPayrollInfoStatementType. Only documentName gets a value at construction. documentId,
 * softwareId and softwareVersionNum are null, and so absent from the XML, until a caller sets
 * them.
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
public class FinalPayrollInfoStatement : FinalPayrollInfoStatementType
{
    private string documentIdField;

    private string softwareIdField;

    private string softwareVersionNumField;

    private string documentNameField;

    /// <summary>
    /// The preset is FinalPayrollInformationStatement, not the class name. It is the exact token
    /// listed in IRS941SSPR's default referenceDocumentName, so keeping the two strings equal keeps
    /// them matched.
    /// </summary>
    public FinalPayrollInfoStatement()
    {
        this.documentNameField = "FinalPayrollInformationStatement";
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
