/*
 * Bundles the company, the Hacienda499R1B form data and the preparer so one PDF can be filled from
 * a single object.
 */
#region

using RalmeVia.Module.PRPay22.Data.Entities;

#endregion

namespace RalmeVia.Module.PRPay22.PdfMappings.Entities
{
    public class Hacienda499R1BPdf
    {
        public Company Company { get; set; }
        public Hacienda499R1B Form499R1B { get; set; }
        public Preparer Preparer { get; set; }
    }
}
