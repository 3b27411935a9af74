/*
 * Contract shared by every map type: fill its fields on the form and hand back the report.
 */
using iTextSharp.text.pdf;

namespace PdfEngine.MapTypes
{
    internal interface ITypeMapper
    {
        MapResults Map(AcroFields form, MapResults results);
    }
}
