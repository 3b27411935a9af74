/*
 * Holds the identity fields written in the return header as the ReportingAgent94XFilerGrp element:
 * an EIN, names as text or BusinessNameType values, and one address. The address's element name is
 * picked from the runtime type of Item. The class has no XmlRoot of its own.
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
[XmlType(AnonymousType = true, Namespace = "http://www.irs.gov/efile")]
public class ReturnHeaderTypeReportingAgent94XFilerGrp
{
    private string eINField;

    private BusinessNameType businessNameField;

    /// <summary>
    /// BusinessName and TradeName share BusinessNameType. Each element name comes from its
    /// property, so the two stay distinct in the XML.
    /// </summary>
    private BusinessNameType tradeNameField;

    private string businessNameControlTxtField;

    private string inCareOfNmField;

    private object itemField;

    public string EIN
    {
        get
        {
            return this.eINField;
        }
        set
        {
            this.eINField = value;
        }
    }

    public BusinessNameType BusinessName
    {
        get
        {
            return this.businessNameField;
        }
        set
        {
            this.businessNameField = value;
        }
    }

    public BusinessNameType TradeName
    {
        get
        {
            return this.tradeNameField;
        }
        set
        {
            this.tradeNameField = value;
        }
    }

    public string BusinessNameControlTxt
    {
        get
        {
            return this.businessNameControlTxtField;
        }
        set
        {
            this.businessNameControlTxtField = value;
        }
    }

    public string InCareOfNm
    {
        get
        {
            return this.inCareOfNmField;
        }
        set
        {
            this.inCareOfNmField = value;
        }
    }

    /// <summary>
    /// Assign a ForeignAddressType or a USAddressType, and the serializer writes ForeignAddress or
    /// USAddress to match. A null value omits the element, and any other type makes serialization
    /// fail.
    /// </summary>
    [XmlElement("ForeignAddress", typeof(ForeignAddressType))]
    [XmlElement("USAddress", typeof(USAddressType))]
    public object Item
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
}
