/*
 * Writes one formatted amount into one field, or an empty string when the blanking option applies.
 * Results are recorded as for a plain string map.
 */
using System;
using iTextSharp.text.pdf;

namespace PdfEngine.MapTypes
{
    internal class MoneyMap : ITypeMapper
    {
        public string Field { get; set; }

        public decimal? Value { get; set; }

        public string Format { get; set; }

        public MoneyMapOptions Options { get; set; }

        public MapResults Map(AcroFields form, MapResults results)
        {
            try
            {
                // Options are compared by equality, so combined flags blank nothing. A null Value
                // without BlankIfNull is written as zero. A value of 1234.50 with a null Format
                // keeps its scale and becomes "1234.50".
                var stringValue = (Options == MoneyMapOptions.BlankIfZero && Value == decimal.Zero) ||
                                  (Options == MoneyMapOptions.BlankIfNull && Value == null)
                                      ? string.Empty
                                      : (Value ?? decimal.Zero).ToString(Format);
                if (!form.SetField(Field, stringValue))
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
