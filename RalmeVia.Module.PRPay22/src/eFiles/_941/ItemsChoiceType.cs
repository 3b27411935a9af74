using System;
using System.Xml.Serialization;

namespace RalmeVia.Module.PRPay22.eFiles._941
{
    /// <summary>
    /// Names each after-March amount the 941's Items array holds (its choice elements).
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.irs.gov/efile", IncludeInSchema = false)]
    public enum ItemsChoiceType
    {
        CrtnBrgnAgrmtQlfyFMLWgsAftrAmt,
        CrtnBrgnAgrmtQlfySLWgsAftrAmt,
        QHPExpnssQlfyFMLWgsAftrAmt,
        QHPExpnssQlfySLWgsAftrAmt,
        QHPExpnssWgsPdMarchRtnEmplAmt,
        QlfyFMLWgsAftrAmt,
        QlfySLWgsAftrAmt,
        QlfyWgsPdMarchRtnEmplAmt,
        WorkOpportunityCreditAmt,
    }
}
