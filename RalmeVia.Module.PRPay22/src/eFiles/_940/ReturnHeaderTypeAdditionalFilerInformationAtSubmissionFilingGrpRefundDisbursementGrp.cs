using System;
using System.Xml.Serialization;

namespace RalmeVia.Module.PRPay22.eFiles._940
{
    /// <summary>
    /// A refund disbursement of the header's at-submission filing group; nothing built fills it.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.irs.gov/efile")]
    public class ReturnHeaderTypeAdditionalFilerInformationAtSubmissionFilingGrpRefundDisbursementGrp
    {
    }
}
