/*
 * Collects the options for a print request: preview and reprint flags, an address-page flag, form,
 * report and result-file identifiers, and a DocumentType. The boolean flags default to false.
 */
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;

namespace RalmeVia.Module.PRPay22.Models.I480
{
    public class InformativesPrintModel
    {
        public bool Preview { get; set; }
        public string EFileConfirmationNumber { get; set; }
        public string Form { get; set; }
        public string ResultFileId { get; set; }
        public string Report { get; set; }
        public bool HasAddressPage { get; set; }
        public bool Reprint { get; set; }
        public DocumentType DocumentType { get; set; }
    }
}
