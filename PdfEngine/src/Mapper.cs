/*
 * Fills one PDF's form from a set of maps and returns the new file's bytes. The source is opened
 * from a path and stamped into memory. Each map then runs against the stamper's fields, passing
 * the optional report from one map to the next. The form is optionally flattened on close.
 */
using System.Linq;
using PdfEngine.MapTypes;

namespace PdfEngine
{
    using System.IO;
    using iTextSharp.text.pdf;

    internal static class Mapper
    {
        public static Output Map(string pathToPdf, MapDefinitions maps, bool flattenFields, bool wantResults)
        {
            MapResults results = null;
            var output = new Output();

            var inputPdf = new PdfReader(pathToPdf);
            var mappedMemoryStream = new MemoryStream();
            var pdfStamper = new PdfStamper(inputPdf, mappedMemoryStream);

            // A null definition set is replaced with an empty one, so the PDF is copied unchanged.
            if (maps?.Maps == null)
            {
                maps = new MapDefinitions();
            }

            // With results wanted, the unfilled list starts as every field name in the form, and
            // successful maps remove names from it.
            results = wantResults ? new MapResults(pathToPdf, inputPdf.AcroFields.Fields.Select(x => x.Key).ToList()) : null;

            foreach (var kvp in maps.Maps)
            {
                // Each map returns the report it was given, or null, and that value is passed to
                // the next map.
                results = kvp.Value.Map(pdfStamper.AcroFields, results);
            }

            // cleanup
            pdfStamper.FormFlattening = flattenFields;
            // FormFlattening takes effect when Close writes the document. Keeping the stream open
            // lets ToArray read the finished bytes afterward.
            pdfStamper.Writer.CloseStream = false;
            pdfStamper.Close();
            inputPdf.Close();

            // setup results
            output.MappingResults = results;
            output.PdfData = mappedMemoryStream.ToArray();

            return output;
        }
    }
}
