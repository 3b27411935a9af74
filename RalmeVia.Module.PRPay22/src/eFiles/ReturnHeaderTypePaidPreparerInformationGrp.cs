/*
 * Three Item members each hold a schema choice: Item is named by ItemElementName, Item2 by its
 * runtime type, and Item3 by Item3ElementName; Item1 is simply the firm EIN.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace RalmeVia.Module.PRPay22.eFiles
{
    /// <summary>
    /// The paid preparer: name, PTIN, firm, firm EIN, address, phone, email and signature date.
    /// </summary>
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://www.irs.gov/efile")]
    public class ReturnHeaderTypePaidPreparerInformationGrp
    {
        public string PreparerPersonNm { get; set; }
        [XmlElement("PTIN", typeof(string))]
        [XmlElement("SSN", typeof(string))]
        [XmlChoiceIdentifier("ItemElementName")]
        public string Item { get; set; }
        /// <summary>
        /// This defaults to PTIN, so an SSN placed in Item is written as PTIN unless this is set to
        /// SSN.
        /// </summary>
        [XmlIgnore]
        public ItemChoiceType5 ItemElementName { get; set; }
        public BusinessNameType PreparerFirmName { get; set; }
        [XmlElement("PreparerFirmEIN")]
        public string Item1 { get; set; }
        /// <summary>
        /// A USAddressType writes USAddress, a ForeignAddressType writes ForeignAddress, and null
        /// writes nothing.
        /// </summary>
        [XmlElement("ForeignAddress", typeof(ForeignAddressType))]
        [XmlElement("USAddress", typeof(USAddressType))]
        public object Item2 { get; set; }
        [XmlElement("ForeignPhoneNum", typeof(string))]
        [XmlElement("PhoneNum", typeof(string))]
        [XmlChoiceIdentifier("Item3ElementName")]
        public string Item3 { get; set; }
        /// <summary>
        /// This defaults to PhoneNum, the first member, even though the attributes above list
        /// ForeignPhoneNum first.
        /// </summary>
        [XmlIgnore]
        public Item3ChoiceType Item3ElementName { get; set; }
        public string EmailAddressTxt { get; set; }
        /// <summary>
        /// Always written, with the date part only.
        /// </summary>
        [XmlElement(DataType = "date")]
        public DateTime SignatureDt { get; set; }
    }
}
