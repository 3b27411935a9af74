/*
 * Writing gives "T" for true and "F" for false or any value whose text isn't a boolean. Reading
 * treats only "Y" or "T" as true, and everything else, null and empty included, as false.
 */
using System;
using FileHelpers;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.Converters
{
    public class BooleanConverter : ConverterBase
    {
        /// <summary>
        /// Makes FileHelpers pass null and empty values to these methods instead of handling them
        /// itself.
        /// </summary>
        protected override bool CustomNullHandling => true;

        public override string FieldToString(object from)
        {
            bool result;
            if (!Boolean.TryParse(from.ToString(), out result))
            {
                return "F";
            }

            return result ? "T" : "F";
        }

        public override object StringToField(string from)
        {
            return !string.IsNullOrEmpty(from) && (from == "Y" || from == "T");
        }
    }
}
