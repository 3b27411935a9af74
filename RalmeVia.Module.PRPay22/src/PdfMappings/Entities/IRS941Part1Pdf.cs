#region

using RalmeVia.Module.PRPay22.Data.Entities;

#endregion

namespace RalmeVia.Module.PRPay22.PdfMappings.Entities
{
    /// <summary>
    /// Holder for the 941 Part 1 page. IsQuarterlyDepositor is passed alongside the tax report
    /// entity.
    /// </summary>
    public class IRS941Part1Pdf
    {
        /// <summary>
        /// Flags needed only for printing go in this holder, so the IRS941 entity does not have to
        /// carry them.
        /// </summary>
        public IRS941 TaxReport { get; set; }
        public Preparer Preparer { get; set; }
        public bool HasWatermark { get; set; }

        /// <summary>
        ///     Saving in here so we don't have print dependencies in the common
        ///     model. This decouples it.
        /// </summary>
        public bool IsQuarterlyDepositor { get; set; }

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
