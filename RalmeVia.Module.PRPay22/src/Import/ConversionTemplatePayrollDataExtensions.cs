using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace RalmeVia.Module.PRPay22.Import
{
    public static class ConversionTemplatePayrollDataExtensions
    {
        /// <summary>
        /// Sums the account values named in a plus-separated template: "A+B" with A at 1.5 and B
        /// absent becomes "1.5 + 0", giving 1.5.
        /// </summary>
        public static decimal GetValue(this ConversionTemplatePayrollData data, string template)
        {
            if (string.IsNullOrEmpty(template))
            {
                return decimal.Zero;
            }

            List<string> expressions = new List<string>();
            List<string> expressionVals = new List<string>();
            // Only '+' splits terms; other text stays in one term, matches no key and counts as
            // zero.
            expressions.AddRange(template.Split(new char[] { '+' }));

            foreach (var item in expressions)
            {
                // Keys are matched trimmed, so "A + B" looks up "A" and "B".
                decimal value = !data.Accounts.ContainsKey(item.Trim())
                    ? decimal.Zero
                    : data.Accounts[item.Trim()];
                // Invariant culture keeps "." as the decimal point for NCalc to parse.
                expressionVals.Add(value.ToString(CultureInfo.InvariantCulture));
            }

            return Convert.ToDecimal((new NCalc.Expression(string.Join(" + ", expressionVals))).Evaluate());
        }
    }
}
