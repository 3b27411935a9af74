#region

using RalmeVia.Module.PRPay22.Data.Entities;

#endregion

namespace RalmeVia.Module.PRPay22.PdfMappings.Entities
{
    /// <summary>
    /// Holder for 941 worksheet 1. The figures come from the shared TaxReport entity.
    /// </summary>
    public class IRS941Worksheet1Pdf
    {
        /// <summary>
        /// The same IRS941 entity can be shared with the Part1 and Schedule B holders.
        /// </summary>
        public IRS941 TaxReport { get; set; }
        public bool HasWatermark { get; set; }

        /// <summary>
        ///     This message is ONLY used when we are eFileing a 941.
        ///     This message lets us add a customized message for various purposes
        ///     such as an amended message if the form has been previously eFiled,
        ///     Or telling the employer they have filed a duplicate 941 and do not
        ///     need to mail the form back.
        /// </summary>
        public string eFileMessage { get; set; }
    }
}
