/*
 * Builds the set of field mappings that Mapper later applies to a PDF form. Each Add method wraps
 * its arguments in one map object, stores it under the field name or prefix, and returns the same
 * instance for chaining. Because Dictionary.Add is used, adding a second map under an existing key
 * throws ArgumentException.
 */
using System.Collections.Generic;
using System.Linq;
using PdfEngine.MapTypes;

namespace PdfEngine
{
    public class MapDefinitions
    {
        internal Dictionary<string, ITypeMapper> Maps { get; } = new Dictionary<string, ITypeMapper>();

        /// <summary>
        /// Read only when AddMoney runs, so changing it later does not alter money maps already
        /// added.
        /// </summary>
        public string DefaultMoneyFormat { get; set; }

        public MapDefinitions Add(string field, string value)
        {
            Maps.Add(field, new BasicMap {Field = field, Value = value});
            return this;
        }

        /// <summary>
        /// True writes "Yes", or "Si" when useEnglish is false; false always writes "No".
        /// </summary>
        public MapDefinitions AddBoolean(string field, bool value, bool useEnglish = true)
        {
            Maps.Add(field, new BooleanMap {Field = field, Value = value, UseEnglish = useEnglish});
            return this;
        }

        public MapDefinitions AddCheckbox(string field, bool value)
        {
            Maps.Add(field, new CheckboxMap {Field = field, Value = value});
            return this;
        }

        /// <summary>
        /// The decimal field name is the field plus the suffix, so "Total" with the default fills
        /// "Total" and "TotalDEC".
        /// </summary>
        public MapDefinitions AddSplitMoney(string field, decimal? value, string decimalFieldSuffix = "DEC", int numberOfDecimalPlaces = 2)
        {
            Maps.Add(field, new SplitMoneyMap { Field = field, Value = value, DecimalSuffix = decimalFieldSuffix, DecimalPlaces = numberOfDecimalPlaces, Options = MoneyMapOptions.None });
            return this;
        }

        public MapDefinitions AddSplitMoney(string field, decimal? value, MoneyMapOptions options, string decimalFieldSuffix = "DEC", int numberOfDecimalPlaces = 2)
        {
            Maps.Add(field, new SplitMoneyMap { Field = field, Value = value, DecimalSuffix = decimalFieldSuffix, DecimalPlaces = numberOfDecimalPlaces, Options = options });
            return this;
        }

        public MapDefinitions AddMoney(string field, decimal? value, MoneyMapOptions options, string overrideFormat = null)
        {
            // Precedence is the override, then DefaultMoneyFormat, else null; whitespace-only
            // strings count as missing, and null gives decimal's general format.
            string mapFormat = !string.IsNullOrWhiteSpace(overrideFormat) ? overrideFormat : (!string.IsNullOrWhiteSpace(DefaultMoneyFormat) ? DefaultMoneyFormat : null);
            Maps.Add(field, new MoneyMap { Field = field, Value = value, Format = mapFormat, Options = options });
            return this;
        }

        public MapDefinitions AddMoney(string field, decimal? value, string overrideFormat = null)
        {
            string mapFormat = !string.IsNullOrWhiteSpace(overrideFormat) ? overrideFormat : (!string.IsNullOrWhiteSpace(DefaultMoneyFormat) ? DefaultMoneyFormat : null);
            Maps.Add(field, new MoneyMap { Field = field, Value = value, Format = mapFormat, Options = MoneyMapOptions.None });
            return this;
        }

        /// <summary>
        /// Values go to consecutive numbered fields, so prefix "Line" with two values and
        /// startIndex 1 fills Line1 and Line2.
        /// </summary>
        public MapDefinitions AddList(string fieldPrefix, List<string> values, int startIndex = 0)
        {
            Maps.Add(fieldPrefix, new ListMap { FieldPrefix = fieldPrefix, Values = values, StartIndex = startIndex });
            return this;
        }

        /// <summary>
        /// A null, empty or whitespace value adds nothing. Otherwise each character becomes its own
        /// value, so "AB1" with prefix "Zip" fills Zip0, Zip1 and Zip2. It shares the prefix key
        /// space with AddList.
        /// </summary>
        public MapDefinitions AddSplitString(string fieldPrefix, string value, int startIndex = 0)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return this;
            }

            var values = new List<string>(value.Length);
            value.ToCharArray().ToList().ForEach(x => values.Add(x.ToString()));
            Maps.Add(fieldPrefix, new ListMap { FieldPrefix = fieldPrefix, Values = values, StartIndex = startIndex });
            return this;

        }
    }
}
