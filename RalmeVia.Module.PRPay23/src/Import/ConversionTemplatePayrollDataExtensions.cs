/*
 * Sums account amounts named in a plus-separated template by looking each name up in the payroll
 * data and evaluating the joined sum with NCalc.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using NCalc;

namespace RalmeVia.Module.PRPay23.Import
{
    public static class ConversionTemplatePayrollDataExtensions
    {
        public static decimal GetValue(this ConversionTemplatePayrollData data, string template)
        {
            if (string.IsNullOrEmpty(template))
            {
                return 0.0m;
            }
            var list = new List<string>();
            var list2 = new List<string>();
            list.AddRange(template.Split('+'));
            foreach (string text in list)
            {
                // A name absent from Accounts counts as zero, so a template "A+B" with only A=10.5
                // gives the sum 10.5.
                decimal num = (!data.Accounts.ContainsKey(text)) ? 0.0m : data.Accounts[text];
                list2.Add(num.ToString(CultureInfo.InvariantCulture));
            }
            // Amounts are formatted with the invariant culture so NCalc parses the decimal point
            // correctly, for example "10.5 + 0".
            return Convert.ToDecimal(new Expression(string.Join(" + ", list2)).Evaluate());
        }
    }
}
