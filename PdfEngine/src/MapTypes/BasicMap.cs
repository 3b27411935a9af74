/*
 * Writes one string into one form field. A false return or an exception from SetField records the
 * field as not in the PDF. Success moves it from the unfilled list to the mapped list.
 */
using System;
using System.Collections.Generic;
using iTextSharp.text.pdf;

namespace PdfEngine.MapTypes
{
    internal class BasicMap : ITypeMapper
    {
        public string Field { get; set; }

        public string Value { get; set; }

        /// <summary>
        /// Returns the same report it received, or null when none was passed in.
        /// </summary>
        public MapResults Map(AcroFields form, MapResults results)
        {
            try
            {
                if (!form.SetField(Field, Value))
                {
                    results?.FieldsNotInPdf.Add(Field);
                    return results;
                }
                // Only reached when SetField succeeds; a null results object turns all
                // reporting into no-ops.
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
