/*
 * Holds rendered report bytes with orientation, page-numbering flag and file path.
 */
namespace RalmeVia.Module.PRPay17.RdlBuilder
{
    public class PdfReport
    {        
        public byte[] BytesReport { get; set; }
        public bool IsPortrait { get; set; }
        public bool HavePageNumbers { get; set; }
        public string PdfPath { get; set; }
    }
}
