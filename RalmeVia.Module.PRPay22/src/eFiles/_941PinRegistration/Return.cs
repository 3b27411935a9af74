using System;
using System.Xml.Serialization;

namespace RalmeVia.Module.PRPay22.eFiles._941PinRegistration
{
    /// <summary>
    /// The IRS 94x PIN registration return: its header and its data, in the IRS e-file namespace.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.irs.gov/efile")]
    [XmlRoot(Namespace = "http://www.irs.gov/efile", IsNullable = false)]
    public class Return
    {
        public ReturnHeaderType ReturnHeader { get; set; }

        public ReturnData ReturnData { get; set; }
    }

    /// <summary>
    /// The return header. Elements are written in declaration order, the order of the schema.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.irs.gov/efile")]
    public class ReturnHeaderType
    {
        public DateTime ReturnTs { get; set; }

        public ReturnHeaderTypeReturnTypeCd ReturnTypeCd { get; set; }

        public string SoftwareId { get; set; }

        public string SoftwareVersionNum { get; set; }

        public ReturnHeaderTypeOriginatorGrp OriginatorGrp { get; set; }

        public ReturnHeaderTypeFiler Filer { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.irs.gov/efile")]
    public enum ReturnHeaderTypeReturnTypeCd
    {
        [XmlEnum("94x PIN REG")]
        Item94XPINREG
    }

    /// <summary>
    /// The electronic return originator, named by its EFIN.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.irs.gov/efile")]
    public class ReturnHeaderTypeOriginatorGrp
    {
        public string EFIN { get; set; }
    }

    /// <summary>
    /// The business that registers: EIN, name, name control and its US address.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.irs.gov/efile")]
    public class ReturnHeaderTypeFiler
    {
        public string EIN { get; set; }

        public BusinessNameType BusinessName { get; set; }

        public string BusinessNameControlTxt { get; set; }

        /// <summary>
        /// The filer's address; a USAddressType is written as USAddress.
        /// </summary>
        [XmlElement("USAddress", typeof(USAddressType))]
        public object Item { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "http://www.irs.gov/efile")]
    public class BusinessNameType
    {
        public string BusinessNameLine1Txt { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "http://www.irs.gov/efile")]
    public class USAddressType
    {
        public string AddressLine1Txt { get; set; }

        /// <summary>
        /// Left out of the XML when null.
        /// </summary>
        public string AddressLine2Txt { get; set; }

        public string CityNm { get; set; }

        public StateType StateAbbreviationCd { get; set; }

        public string ZIPCd { get; set; }
    }

    /// <summary>
    /// The state abbreviations the IRS schema accepts.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.irs.gov/efile")]
    public enum StateType
    {
        AL, AK, AS, AZ, AR, CA, CO, CT, DE, DC, FM, FL, GA, GU, HI, ID, IL, IN, IA, KS, KY, LA, ME, MH,
        MD, MA, MI, MN, MS, MO, MT, NE, NV, NH, NJ, NM, NY, NC, ND, MP, OH, OK, OR, PW, PA, PR, RI, SC,
        SD, TN, TX, VI, UT, VT, VA, WA, WV, WI, WY, AA, AE, AP
    }
}
