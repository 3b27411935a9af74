/*
 * Ticks or clears a field, choosing the written value by the field's type. Any exception while
 * reading the type, or while setting the value, is recorded as not in the PDF.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using iTextSharp.text.pdf;

namespace PdfEngine.MapTypes
{
    internal class CheckboxMap : ITypeMapper
    {
        public string Field { get; set; }

        public bool Value { get; set; }

        public MapResults Map(AcroFields form, MapResults results)
        {
            int fieldType;
            try
            {
                // A field type lookup that throws is treated as a missing field, and the method
                // returns before setting anything.
                fieldType = form.GetFieldType(Field);
            }
            catch (Exception)
            {
                results?.FieldsNotInPdf.Add(Field);
                return results;
            }

            try
            {
                // Uses the first appearance state other than "Off" as the ticked value, falling
                // back to "Yes" when there is none.
                string onState = form.GetAppearanceStates(Field).FirstOrDefault(x => x != "Off") ?? "Yes";
                // Fields that are not checkboxes are marked with "X" instead.
                var valueToMap = fieldType == AcroFields.FIELD_TYPE_CHECKBOX ? onState : "X";
                // False writes an empty string. Unlike the other maps, the field counts as mapped
                // whenever no exception is thrown.
                form.SetField(Field, Value ? valueToMap : string.Empty);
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
