/*
 * The designee's phone goes into a single Item, and the separate ItemElementName value chooses the
 * element name written for it.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace RalmeVia.Module.PRPay22.eFiles
{
    /// <summary>
    /// The third party designee the IRS may discuss the return with.
    /// </summary>
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://www.irs.gov/efile")]
    public class ReturnHeaderTypeDiscussWithThirdPartyYesGrp
    {
        /// <summary>
        /// This has no Specified flag, so the group always writes X here.
        /// </summary>
        public CheckboxType DiscussWithThirdPartyYesInd { get; set; }
        public string ThirdPartyDesigneeNm { get; set; }
        [XmlElement("ThirdPartyDesigneeForeignPhoneNum", typeof(string))]
        [XmlElement("ThirdPartyDesigneePhoneNum", typeof(string))]
        [XmlChoiceIdentifier("ItemElementName")]
        public string Item { get; set; }
        /// <summary>
        /// This is not serialized itself; it defaults to ThirdPartyDesigneePhoneNum, so a foreign
        /// number needs the foreign member set here before writing.
        /// </summary>
        [XmlIgnore]
        public ItemChoiceType4 ItemElementName { get; set; }
        public string ThirdPartyDesigneePIN { get; set; }
    }
}
