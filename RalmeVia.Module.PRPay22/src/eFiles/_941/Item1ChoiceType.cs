using System;
using System.Xml.Serialization;

namespace RalmeVia.Module.PRPay22.eFiles._941
{
    /// <summary>
    /// Names the 941's depositor element: the monthly schedule group, the semiweekly indicator or the under-limit indicator.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.irs.gov/efile", IncludeInSchema = false)]
    public enum Item1ChoiceType
    {
        MonthlyScheduleDepositorGrp,
        SemiweeklyScheduleDepositorInd,
        TotalTaxLessThanLimitAmtInd,
    }
}
