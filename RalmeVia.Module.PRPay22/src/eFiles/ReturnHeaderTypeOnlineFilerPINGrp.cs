/*
 * Carries an online filer's signature; the phone sits in Item under the name ItemElementName
 * picks, and the signature date and jurat code have no Specified flag, so both are always written.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace RalmeVia.Module.PRPay22.eFiles
{
    /// <summary>
    /// The signature of an online filer: the signer, the phone, the PIN and the date.
    /// </summary>
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://www.irs.gov/efile")]
    public class ReturnHeaderTypeOnlineFilerPINGrp
    {
        public string PersonNm { get; set; }
        public string PersonTitleTxt { get; set; }
        [XmlElement("DaytimePhoneNum", typeof(string))]
        [XmlElement("ForeignPhoneNum", typeof(string))]
        [XmlChoiceIdentifier("ItemElementName")]
        public string Item { get; set; }
        /// <summary>
        /// This defaults to DaytimePhoneNum; a foreign number needs ForeignPhoneNum set here.
        /// </summary>
        [XmlIgnore]
        public ItemChoiceType3 ItemElementName { get; set; }
        public string OnlineFilerPIN { get; set; }
        [XmlElement(DataType = "date")]
        public DateTime SignatureDt { get; set; }
        /// <summary>
        /// Its only member writes the text Online Filer PIN.
        /// </summary>
        public ReturnHeaderTypeOnlineFilerPINGrpJuratDisclosureCd JuratDisclosureCd { get; set; }
    }
}
