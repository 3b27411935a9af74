/*
 * Writes a yes or no word into one form field. Failure and success are recorded just as for a
 * plain string map, and a null report skips recording.
 */
using System;
using System.Collections.Generic;
using iTextSharp.text.pdf;

namespace PdfEngine.MapTypes
{
    internal class BooleanMap : ITypeMapper
    {
        public string Field { get; set; }

        public bool Value { get; set; }

        public bool UseEnglish { get; set; }

        public MapResults Map(AcroFields form, MapResults results)
        {
            try
            {
                // UseEnglish matters only for true, choosing between "Yes" and "Si".
                var valueToMap = Value ? (UseEnglish ? "Yes" : "Si") : "No";
                if (!form.SetField(Field, valueToMap))
                {
                    results?.FieldsNotInPdf.Add(Field);
                    return results;
                }
                results?.MappedFields.Add(Field);
                results?.FieldsNotInMapDefinition.Remove(Field);
            }
            catch (Exception)
            {
                results?.FieldsNotInPdf.Add(Field);
            }

            return results;
        }
    }
}
