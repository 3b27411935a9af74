using System;

namespace RalmeVia.Module.PRPay22.PdfMappings.Entities
{
    /// <summary>
    /// The signature part of Form 8879: the taxpayer's PIN, date, name and title, and the
    /// practitioner's EFIN and PIN.
    /// </summary>
    public class Form8879SignatureInfo
    {
        public string SignaturePin { get; set; }
        public DateTime? SignatureDate { get; set; }
        public string SignatureName { get; set; }
        public string SignatureTitle { get; set; }
        public string Efin { get; set; }
        public string PractitionerPin { get; set; }
    }
}
