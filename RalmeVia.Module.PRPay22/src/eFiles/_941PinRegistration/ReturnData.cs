using System;
using System.Xml.Serialization;

namespace RalmeVia.Module.PRPay22.eFiles._941PinRegistration
{
    /// <summary>
    /// The return data: the count of its documents and the PIN registration document.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.irs.gov/efile")]
    public class ReturnData
    {
        public IRS94xPINRegistration IRS94xPINRegistration { get; set; }

        [XmlAttribute(DataType = "nonNegativeInteger")]
        public string documentCnt { get; set; }
    }

    /// <summary>
    /// The PIN registration document: who to contact and who signs for the business.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.irs.gov/efile")]
    public class IRS94xPINRegistration
    {
        public IRS94xPINRegistrationTypePINRegContactGrp PINRegContactGrp { get; set; }

        public IRS94xPINRegistrationTypePINRegAuthorizedSignerGrp PINRegAuthorizedSignerGrp { get; set; }

        [XmlAttribute]
        public string documentId { get; set; }

        [XmlAttribute]
        public string softwareId { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.irs.gov/efile")]
    public class IRS94xPINRegistrationTypePINRegContactGrp
    {
        public string PersonNm { get; set; }

        public string PersonTitleTxt { get; set; }

        /// <summary>
        /// The contact's phone; ItemElementName names the element it is written as.
        /// </summary>
        [XmlElement("PhoneNum", typeof(string))]
        [XmlChoiceIdentifier("ItemElementName")]
        public string Item { get; set; }

        [XmlIgnore]
        public ItemChoiceType1 ItemElementName { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "http://www.irs.gov/efile", IncludeInSchema = false)]
    public enum ItemChoiceType1
    {
        PhoneNum
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.irs.gov/efile")]
    public class IRS94xPINRegistrationTypePINRegAuthorizedSignerGrp
    {
        public string PersonNm { get; set; }

        public string PersonTitleTxt { get; set; }

        public string SSN { get; set; }

        /// <summary>
        /// One EmailAddressTxt element per address.
        /// </summary>
        [XmlElement("EmailAddressTxt")]
        public string[] EmailAddressTxt { get; set; }
    }
}
