/*
 * Writes an amount across two fields: the signed whole part in Field and the fractional digits in
 * Field plus DecimalSuffix. Both fields use the same blanking rule. Each field is set in its own
 * try block, so a failure on one is recorded without skipping the other.
 */
using System;
using iTextSharp.text.pdf;

namespace PdfEngine.MapTypes
{
    internal class SplitMoneyMap : ITypeMapper
    {
        public string Field { get; set; }

        public decimal? Value { get; set; }

        public string DecimalSuffix { get; set; }

        public int DecimalPlaces { get; set; }

        public MoneyMapOptions Options { get; set; }

        public MapResults Map(AcroFields form, MapResults results)
        {
            // Built once so the second block sets and records the same name.
            var decimalFieldName = Field + DecimalSuffix;

            try
            {
                // Blanks only when Options equals exactly BlankIfZero with a zero value, or
                // exactly BlankIfNull with a null value; otherwise null counts as zero.
                var integers = (Options == MoneyMapOptions.BlankIfZero && Value == decimal.Zero) ||
                               (Options == MoneyMapOptions.BlankIfNull && Value == null)
                                   ? string.Empty
                                   : GetIntegerPart(Value ?? decimal.Zero);
                if (form.SetField(Field, integers))
                {
                    results?.MappedFields.Add(Field);
                    results?.FieldsNotInMapDefinition.Remove(Field);
                }
                else
                {
                    results?.FieldsNotInPdf.Add(Field);
                }
            }
            catch (Exception)
            {
                results?.FieldsNotInPdf.Add(Field);
            }

            try
            {
                var decimals = (Options == MoneyMapOptions.BlankIfZero && Value == decimal.Zero) ||
                               (Options == MoneyMapOptions.BlankIfNull && Value == null)
                                   ? string.Empty
                                   : GetDecimalPart(Value ?? decimal.Zero, DecimalPlaces);
                if (form.SetField(decimalFieldName, decimals))
                {
                    results?.MappedFields.Add(decimalFieldName);
                    results?.FieldsNotInMapDefinition.Remove(decimalFieldName);
                }
                else
                {
                    results?.FieldsNotInPdf.Add(decimalFieldName);
                }
            }
            catch (Exception)
            {
                results?.FieldsNotInPdf.Add(decimalFieldName);
            }

            return results;

        }

        /// <summary>
        /// Removes the sign, truncates toward zero, then puts the minus back, so -12.75 gives
        /// "-12".
        /// </summary>
        private string GetIntegerPart(decimal d)
        {
            var isNeg = d < decimal.Zero;
            if (isNeg)
            {
                d *= decimal.MinusOne;
            }

            var truncated = Math.Truncate(d);

            string ret = truncated.ToString();
            return isNeg ? "-" + ret : ret;
        }

        /// <summary>
        /// Drops the sign and takes the fraction, scales it by ten to the power of decimalPlaces,
        /// then rounds and truncates it. So 12.5 with two places gives 50, written "50". A whole
        /// part outside int range makes the cast throw OverflowException, which the caller's catch
        /// records as not in the PDF.
        /// </summary>
        private string GetDecimalPart(decimal d, int decimalPlaces)
        {
            if (d < decimal.Zero)
            {
                d *= decimal.MinusOne;
            }

            var decimals = (d - (int)d) * (decimal)Math.Pow(10, decimalPlaces);
            var ret = Math.Round(decimals, decimalPlaces);

            // Results under ten to the power of places minus one get leading zeros, so 99.09
            // yields 9, written "09"; larger results are padded on the right.
            if (Math.Truncate(ret) < ((decimal)Math.Pow(10, decimalPlaces - 1)))
            {
                // we had 99.09, pad at the front
                return Math.Truncate(ret).ToString().PadLeft(decimalPlaces, '0');
            }
            else
            {
                return Math.Truncate(ret).ToString().PadRight(decimalPlaces, '0');
            }
        }
    }


}
