/*
 * Writes a list of strings into numbered fields built from a prefix and a running index. Each
 * field is set and recorded on its own, so one failure does not stop the rest.
 */
using System;
using System.Collections.Generic;
using iTextSharp.text.pdf;

namespace PdfEngine.MapTypes
{
    internal class ListMap : ITypeMapper
    {
        public string FieldPrefix { get; set; }

        public List<string> Values { get; set; }

        public int StartIndex { get; set; }

        public MapResults Map(AcroFields form, MapResults results)
        {
            var index = StartIndex;

            // Walks every value in order, pairing each with its own numbered field.
            for (var i = 0; i < Values.Count; i++)
            {
                var fieldName = $"{FieldPrefix}{index}";

                try
                {
                    if (form.SetField(fieldName, Values[i]))
                    {
                        results?.MappedFields.Add(fieldName);
                        results?.FieldsNotInMapDefinition.Remove(fieldName);
                    }
                    else
                    {
                        results?.FieldsNotInPdf.Add(fieldName);
                    }
                }
                catch (Exception)
                {
                    results?.FieldsNotInPdf.Add(fieldName);
                }
                // The index advances even when a field fails, keeping later values at their
                // intended positions; StartIndex 3 with two values fills Prefix3 and Prefix4.
                index++;
            }

            return results;
        }
    }
}
