/*
 * Maps the return header element. XmlSerializer writes the properties as child elements in
 * declaration order, so moving a property reorders the output. Three polymorphic slots pick their
 * element name either from a companion enum (Item with ItemElementName) or from the runtime type
 * of the value (Item1, Item2). Two optional value-type elements follow the Specified pattern,
 * where a separate flag decides whether the element appears at all. The XmlRoot lets the header
 * also be written on its own as a ReturnHeader element.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace RalmeVia.Module.PRPay22.eFiles;

[Serializable]
[DebuggerStepThrough]
[DesignerCategory("code")]
[XmlType(Namespace = "http://www.irs.gov/efile")]
[XmlRoot("ReturnHeader", Namespace = "http://www.irs.gov/efile", IsNullable = false)]
public class ReturnHeaderType
{
    /// <summary>
    /// This enum is a value type with no Specified companion, so ReturnTypeCd is written on every
    /// serialization. Left unset, it holds default(ReturnHeaderTypeReturnTypeCd).
    /// </summary>
    private ReturnHeaderTypeReturnTypeCd returnTypeCdField;

    /// <summary>
    /// The timestamp text as the mappings format it (with its UTC offset).
    /// </summary>
    private string returnTsField;

    private string disasterReliefTxtField;

    private string iSPNumField;

    private string softwareIdField;

    private string softwareVersionNumField;

    /// <summary>
    /// This is a plain bool with no Specified companion, so MultSoftwarePackagesUsedInd is always
    /// written, as false when never set.
    /// </summary>
    private bool multSoftwarePackagesUsedIndField;

    /// <summary>
    /// Null reference members such as this one are left out of the output. A non-null object whose
    /// own children are all null still writes an empty element.
    /// </summary>
    private ReturnHeaderTypeAdditionalFilerInformation additionalFilerInformationField;

    private ReturnHeaderTypeFilingSecurityInformation filingSecurityInformationField;

    private string itemField;

    private ItemChoiceType1 itemElementNameField;

    private ReturnHeaderTypeFiler filerField;

    private ReturnHeaderTypeOriginatorGrp originatorGrpField;

    private object item1Field;

    private bool iRSResponsiblePrtyInfoCurrIndField;

    private bool iRSResponsiblePrtyInfoCurrIndFieldSpecified;

    private CheckboxType form8822BAttachedIndField;

    private bool form8822BAttachedIndFieldSpecified;

    private object item2Field;

    private ReturnHeaderTypePaidPreparerInformationGrp paidPreparerInformationGrpField;

    private ReturnHeaderTypeReportingAgent94XFilerGrp reportingAgent94XFilerGrpField;

    private string binaryAttachmentCntField;

    public ReturnHeaderTypeReturnTypeCd ReturnTypeCd
    {
        get
        {
            return this.returnTypeCdField;
        }
        set
        {
            this.returnTypeCdField = value;
        }
    }

    public string ReturnTs
    {
        get
        {
            return this.returnTsField;
        }
        set
        {
            this.returnTsField = value;
        }
    }

    public string DisasterReliefTxt
    {
        get
        {
            return this.disasterReliefTxtField;
        }
        set
        {
            this.disasterReliefTxtField = value;
        }
    }

    public string ISPNum
    {
        get
        {
            return this.iSPNumField;
        }
        set
        {
            this.iSPNumField = value;
        }
    }

    public string SoftwareId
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

    public string SoftwareVersionNum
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

    public bool MultSoftwarePackagesUsedInd
    {
        get
        {
            return this.multSoftwarePackagesUsedIndField;
        }
        set
        {
            this.multSoftwarePackagesUsedIndField = value;
        }
    }

    public ReturnHeaderTypeAdditionalFilerInformation AdditionalFilerInformation
    {
        get
        {
            return this.additionalFilerInformationField;
        }
        set
        {
            this.additionalFilerInformationField = value;
        }
    }

    public ReturnHeaderTypeFilingSecurityInformation FilingSecurityInformation
    {
        get
        {
            return this.filingSecurityInformationField;
        }
        set
        {
            this.filingSecurityInformationField = value;
        }
    }

    /// <summary>
    /// Item holds the text of either QuarterEndingDt or TaxYr. ItemElementName decides which tag is
    /// written, and deserializing sets it from the tag read, so assign Item and ItemElementName
    /// together, for example the text plus the member naming TaxYr.
    /// </summary>
    [XmlElement("QuarterEndingDt", typeof(string))]
    [XmlElement("TaxYr", typeof(string))]
    [XmlChoiceIdentifier("ItemElementName")]
    public string Item
    {
        get
        {
            return this.itemField;
        }
        set
        {
            this.itemField = value;
        }
    }

    /// <summary>
    /// XmlIgnore keeps the choice enum itself out of the XML; it only steers which tag Item uses.
    /// </summary>
    [XmlIgnore]
    public ItemChoiceType1 ItemElementName
    {
        get
        {
            return this.itemElementNameField;
        }
        set
        {
            this.itemElementNameField = value;
        }
    }

    public ReturnHeaderTypeFiler Filer
    {
        get
        {
            return this.filerField;
        }
        set
        {
            this.filerField = value;
        }
    }

    public ReturnHeaderTypeOriginatorGrp OriginatorGrp
    {
        get
        {
            return this.originatorGrpField;
        }
        set
        {
            this.originatorGrpField = value;
        }
    }

    /// <summary>
    /// The serializer chooses among these four element names by the runtime class of Item1. A null
    /// value omits the element, and an object of any other type makes serialization fail.
    /// </summary>
    [XmlElement("OnlineFilerPINGrp", typeof(ReturnHeaderTypeOnlineFilerPINGrp))]
    [XmlElement("PractitionerPINGrp", typeof(ReturnHeaderTypePractitionerPINGrp))]
    [XmlElement("ReportingAgentPINGrp", typeof(ReturnHeaderTypeReportingAgentPINGrp))]
    [XmlElement("SignatureDocumentGrp", typeof(ReturnHeaderTypeSignatureDocumentGrp))]
    public object Item1
    {
        get
        {
            return this.item1Field;
        }
        set
        {
            this.item1Field = value;
        }
    }

    public bool IRSResponsiblePrtyInfoCurrInd
    {
        get
        {
            return this.iRSResponsiblePrtyInfoCurrIndField;
        }
        set
        {
            this.iRSResponsiblePrtyInfoCurrIndField = value;
        }
    }

    /// <summary>
    /// When this flag is false, IRSResponsiblePrtyInfoCurrInd is not written whatever its value.
    /// Deserializing sets the flag true when the element is present, so setting only the bool has
    /// no visible effect.
    /// </summary>
    [XmlIgnore]
    public bool IRSResponsiblePrtyInfoCurrIndSpecified
    {
        get
        {
            return this.iRSResponsiblePrtyInfoCurrIndFieldSpecified;
        }
        set
        {
            this.iRSResponsiblePrtyInfoCurrIndFieldSpecified = value;
        }
    }

    public CheckboxType Form8822BAttachedInd
    {
        get
        {
            return this.form8822BAttachedIndField;
        }
        set
        {
            this.form8822BAttachedIndField = value;
        }
    }

    /// <summary>
    /// Form8822BAttachedInd uses the same pattern: set this flag true alongside the CheckboxType
    /// value, or the element is dropped.
    /// </summary>
    [XmlIgnore]
    public bool Form8822BAttachedIndSpecified
    {
        get
        {
            return this.form8822BAttachedIndFieldSpecified;
        }
        set
        {
            this.form8822BAttachedIndFieldSpecified = value;
        }
    }

    /// <summary>
    /// Item2 is written as DiscussWithThirdPartyNoInd when it holds a boxed CheckboxType, and as
    /// DiscussWithThirdPartyYesGrp when it holds that group object. Only one value fits the slot,
    /// so at most one of the two elements appears.
    /// </summary>
    [XmlElement("DiscussWithThirdPartyNoInd", typeof(CheckboxType))]
    [XmlElement("DiscussWithThirdPartyYesGrp", typeof(ReturnHeaderTypeDiscussWithThirdPartyYesGrp))]
    public object Item2
    {
        get
        {
            return this.item2Field;
        }
        set
        {
            this.item2Field = value;
        }
    }

    public ReturnHeaderTypePaidPreparerInformationGrp PaidPreparerInformationGrp
    {
        get
        {
            return this.paidPreparerInformationGrpField;
        }
        set
        {
            this.paidPreparerInformationGrpField = value;
        }
    }

    public ReturnHeaderTypeReportingAgent94XFilerGrp ReportingAgent94XFilerGrp
    {
        get
        {
            return this.reportingAgent94XFilerGrpField;
        }
        set
        {
            this.reportingAgent94XFilerGrpField = value;
        }
    }

    /// <summary>
    /// The count is held as text, so the caller formats it, for example "3". A null value leaves
    /// the attribute out.
    /// </summary>
    [XmlAttribute(DataType = "nonNegativeInteger")]
    public string binaryAttachmentCnt
    {
        get
        {
            return this.binaryAttachmentCntField;
        }
        set
        {
            this.binaryAttachmentCntField = value;
        }
    }
}
