using System;
using System.Xml.Serialization;

namespace RalmeVia.Module.PRPay22.eFiles._940
{
    /// <summary>
    /// Names the account type indicator of a direct deposit group: checking or savings.
    /// </summary>
    [Serializable]
    [XmlType(IncludeInSchema = false, Namespace = "http://www.irs.gov/efile")]
    public enum ItemChoiceType10
    {
        CheckingAccountInd,
        SavingsAccountInd,
    }
}
