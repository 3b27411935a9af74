/*
 * Sums the payroll account amounts named in a plus-separated template, counting unknown names as
 * zero, by joining their invariant-culture text into an NCalc expression and evaluating it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NCalc;

namespace RalmeVia.Module.PRPay25.Import
{
    public static class ConversionTemplatePayrollDataExtensions
    {
        public static decimal GetValue(this ConversionTemplatePayrollData data, string template)
        {
            if (string.IsNullOrEmpty(template))
            {
                return decimal.Zero;
            }

            List<string> templates = new List<string>();
            List<string> values = new List<string>();

            // Parts are not trimmed, so any spaces around a plus sign stay part of each lookup
            // key.
            templates.AddRange(template.Split('+'));

            foreach (var key in templates)
            {
                decimal value = !data.Accounts.ContainsKey(key) ? decimal.Zero : data.Accounts[key];

                // Invariant culture keeps "." as the decimal point, so 1.5 and 2 join as "1.5 +
                // 2".
                values.Add(value.ToString(CultureInfo.InvariantCulture));
            }

            return Convert.ToDecimal(
                                    new Expression(string.Join(" + ", values)).Evaluate()
                                    );
        }
    }
}
