/*
 * Gives each informative PDF entity a GetMaps extension method. It passes the entity to the static
 * GetMaps of that form's mapping class and returns the resulting MapDefinitions unchanged. The
 * overload is chosen by the entity's compile-time type, so the caller needs the concrete entity
 * type, not a base or object reference.
 */
using PdfEngine;
using RalmeVia.Module.PRPay22.PdfMappings.Entities;

namespace RalmeVia.Module.PRPay22.PdfMappings
{
    /// <summary>
    /// Lets the informative PDF entities give their own field maps, each through the mapping of its form.
    /// </summary>
    internal static class InformativePdfMapsExtensions
    {
        /// <summary>
        /// There are fourteen overloads, one per entity type. None adds logic, so a change to a
        /// form's fields belongs in its mapping class.
        /// </summary>
        public static MapDefinitions GetMaps(this I480_6APdf pdf) { return I480_6APdfMapping.GetMaps(pdf); }
        public static MapDefinitions GetMaps(this I480_6BPdf pdf) { return I480_6BPdfMapping.GetMaps(pdf); }
        public static MapDefinitions GetMaps(this I480_6CPdf pdf) { return I480_6CPdfMapping.GetMaps(pdf); }
        public static MapDefinitions GetMaps(this I480_6DPdf pdf) { return I480_6DPdfMapping.GetMaps(pdf); }
        public static MapDefinitions GetMaps(this I480_6GPdf pdf) { return I480_6GPdfMapping.GetMaps(pdf); }
        public static MapDefinitions GetMaps(this I480_6SPPdf pdf) { return I480_6SPPdfMapping.GetMaps(pdf); }
        /// <summary>
        /// The 480.7 series starts here and follows the same one-line forwarding pattern as the
        /// 480.6 overloads above.
        /// </summary>
        public static MapDefinitions GetMaps(this I480_7Pdf pdf) { return I480_7PdfMapping.GetMaps(pdf); }
        public static MapDefinitions GetMaps(this I480_7APdf pdf) { return I480_7APdfMapping.GetMaps(pdf); }
        public static MapDefinitions GetMaps(this I480_7BPdf pdf) { return I480_7BPdfMapping.GetMaps(pdf); }
        public static MapDefinitions GetMaps(this I480_7CPdf pdf) { return I480_7CPdfMapping.GetMaps(pdf); }
        public static MapDefinitions GetMaps(this I480_7DPdf pdf) { return I480_7DPdfMapping.GetMaps(pdf); }
        public static MapDefinitions GetMaps(this I480_7EPdf pdf) { return I480_7EPdfMapping.GetMaps(pdf); }
        public static MapDefinitions GetMaps(this I480_7FPdf pdf) { return I480_7FPdfMapping.GetMaps(pdf); }
        public static MapDefinitions GetMaps(this I480_7GPdf pdf) { return I480_7GPdfMapping.GetMaps(pdf); }
    }
}
