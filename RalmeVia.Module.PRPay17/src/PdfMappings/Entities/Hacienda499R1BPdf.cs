/*
 * Holds the company, the Hacienda499R1B record and the preparer together as one object for PDF
 * mapping.
 */
using RalmeVia.Module.PRPay17.Data.Entities;

namespace RalmeVia.Module.PRPay17.PdfMappings.Entities
{
    public class Hacienda499R1BPdf
    {
        public Company Company { get; set; }
        public Hacienda499R1B Form499R1B { get; set; }
        public Preparer Preparer { get; set; }
    }
}
