/*
 * Sums the account amounts named in a plus-separated template, looking each term up in the payroll
 * data's accounts and evaluating the joined sum with NCalc.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using NCalc;

namespace RalmeVia.Module.PRPay26.Import
{
    public static class ConversionTemplatePayrollDataExtensions
    {
        public static decimal GetValue(this ConversionTemplatePayrollData data, string template)
        {
            // A null or empty template gives zero without evaluating anything.
            if (string.IsNullOrEmpty(template)) return decimal.Zero;

            var terms = new List<string>();
            var values = new List<string>();

            // Terms are trimmed at lookup, so "A + B" looks up "A" and "B".
            terms.AddRange(template.Split('+'));

            foreach (var t in terms)
            {
                // Unknown terms count as zero, so "A + X" with A=10 evaluates "10 + 0" to 10.
                var val = !data.Accounts.ContainsKey(t.Trim()) ? decimal.Zero : data.Accounts[t.Trim()];
                // Invariant formatting keeps '.' as the decimal separator in the expression text.
                values.Add(val.ToString(CultureInfo.InvariantCulture));
            }

            return Convert.ToDecimal(new Expression(string.Join(" + ", values)).Evaluate());
        }
    }
}
