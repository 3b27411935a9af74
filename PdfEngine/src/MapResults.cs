/*
 * Reports one PDF's mapping: fields set, mapped names the form lacked or rejected, and form fields
 * no map filled.
 */
using System.Collections.Generic;

namespace PdfEngine
{
    public class MapResults
    {
        public string SourcePdf { get; set; }

        public List<string> MappedFields { get; set; } = new List<string>();

        public List<string> FieldsNotInPdf { get; set; } = new List<string>();

        public List<string> FieldsNotInMapDefinition { get; set; } = new List<string>();

        public MapResults()
        {
        }

        /// <summary>
        /// The list is stored as given and maps remove from it, so it ends holding only the fields
        /// left unfilled.
        /// </summary>
        public MapResults(string sourcePdf, List<string> allFieldsInPdf)
        {
            SourcePdf = sourcePdf;
            FieldsNotInMapDefinition = allFieldsInPdf;
        }
    }
}
