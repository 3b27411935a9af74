/*
 * Sums the payroll account amounts named in a plus-separated template by building and evaluating
 * an NCalc expression, with unknown accounts counted as zero.
 */
namespace RalmeVia.Module.PRPay20.Import
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using NCalc;

    public static class ConversionTemplatePayrollDataExtensions
    {
        public static decimal GetValue(this ConversionTemplatePayrollData data, string template)
        {
            if (string.IsNullOrEmpty(template))
            {
                return 0M;
            }

            var expression = new List<string>();
            var items = new List<string>();

            expression.AddRange(template.Split('+'));
            foreach (var item in expression)
            {
                // Keys must match exactly, spaces included; for "4000+4100" with only 4000 = 10.5,
                // the items become "10.5" and "0", so the result is 10.5.
                var value = data.Accounts.ContainsKey(item) ? data.Accounts[item] : 0M;
                // Invariant culture keeps a dot as the decimal separator, so NCalc can parse the
                // number.
                items.Add(value.ToString(CultureInfo.InvariantCulture));
            }

            var ncalc = new Expression(string.Join(" + ", items));
            return Convert.ToDecimal(ncalc.Evaluate());
        }
    }
}
