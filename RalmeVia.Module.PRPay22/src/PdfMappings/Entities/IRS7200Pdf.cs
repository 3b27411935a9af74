using RalmeVia.Module.PRPay22.Data.Entities;

namespace RalmeVia.Module.PRPay22.PdfMappings.Entities
{
    /// <summary>
    /// What the Form 7200 PDF mapping fills: the form, its preparer and the Demo watermark or the
    /// e-file message.
    /// </summary>
    public class IRS7200Pdf
    {
        public IRS7200 TaxReport { get; set; }
        public Preparer Preparer { get; set; }
        public bool HasWatermark { get; set; }
        public string eFileMessage { get; set; }
    }
}
