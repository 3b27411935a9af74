/*
 * Holds the documents of the return. Each property becomes a child element, written in declaration
 * order from IRS941SSPR through BinaryAttachment, so the property order here is the element order
 * in the output. Single-valued members write at most one element; the four array members write one
 * sibling element per entry, with no wrapper. documentCnt is not computed from the members here;
 * the caller sets it.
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
public class ReturnData
{
    /// <summary>
    /// Null members are skipped on write, so an unused schedule or statement leaves no element
    /// behind.
    /// </summary>
    private IRS941SSPR iRS941SSPRField;

    private IRS941ScheduleB iRS941ScheduleBField;

    private IRS941ScheduleD[] iRS941ScheduleDField;

    private IRS941ScheduleR iRS941ScheduleRField;

    private FinalPayrollInfoStatement finalPayrollInfoStatementField;

    private IRS8974[] iRS8974Field;

    private TransferOfBusinessStatement transferOfBusinessStatementField;

    private IRSPayment2 iRSPayment2Field;

    private GeneralDependencySmall[] generalDependencySmallField;

    private BinaryAttachment[] binaryAttachmentField;

    private string documentCntField;

    public IRS941SSPR IRS941SSPR
    {
        get
        {
            return this.iRS941SSPRField;
        }
        set
        {
            this.iRS941SSPRField = value;
        }
    }

    public IRS941ScheduleB IRS941ScheduleB
    {
        get
        {
            return this.iRS941ScheduleBField;
        }
        set
        {
            this.iRS941ScheduleBField = value;
        }
    }

    /// <summary>
    /// XmlElement on an array drops the wrapper. Three entries give three IRS941ScheduleD siblings,
    /// and a null or empty array writes none.
    /// </summary>
    [XmlElement("IRS941ScheduleD")]
    public IRS941ScheduleD[] IRS941ScheduleD
    {
        get
        {
            return this.iRS941ScheduleDField;
        }
        set
        {
            this.iRS941ScheduleDField = value;
        }
    }

    public IRS941ScheduleR IRS941ScheduleR
    {
        get
        {
            return this.iRS941ScheduleRField;
        }
        set
        {
            this.iRS941ScheduleRField = value;
        }
    }

    public FinalPayrollInfoStatement FinalPayrollInfoStatement
    {
        get
        {
            return this.finalPayrollInfoStatementField;
        }
        set
        {
            this.finalPayrollInfoStatementField = value;
        }
    }

    [XmlElement("IRS8974")]
    public IRS8974[] IRS8974
    {
        get
        {
            return this.iRS8974Field;
        }
        set
        {
            this.iRS8974Field = value;
        }
    }

    public TransferOfBusinessStatement TransferOfBusinessStatement
    {
        get
        {
            return this.transferOfBusinessStatementField;
        }
        set
        {
            this.transferOfBusinessStatementField = value;
        }
    }

    public IRSPayment2 IRSPayment2
    {
        get
        {
            return this.iRSPayment2Field;
        }
        set
        {
            this.iRSPayment2Field = value;
        }
    }

    /// <summary>
    /// Entries here default their referenceDocumentName to BinaryAttachment, the name carried by
    /// the elements of the array below.
    /// </summary>
    [XmlElement("GeneralDependencySmall")]
    public GeneralDependencySmall[] GeneralDependencySmall
    {
        get
        {
            return this.generalDependencySmallField;
        }
        set
        {
            this.generalDependencySmallField = value;
        }
    }

    [XmlElement("BinaryAttachment")]
    public BinaryAttachment[] BinaryAttachment
    {
        get
        {
            return this.binaryAttachmentField;
        }
        set
        {
            this.binaryAttachmentField = value;
        }
    }

    /// <summary>
    /// The count is held as text and the caller formats it, for example "4". A null value leaves
    /// the attribute out.
    /// </summary>
    [XmlAttribute(DataType = "positiveInteger")]
    public string documentCnt
    {
        get
        {
            return this.documentCntField;
        }
        set
        {
            this.documentCntField = value;
        }
    }
}
