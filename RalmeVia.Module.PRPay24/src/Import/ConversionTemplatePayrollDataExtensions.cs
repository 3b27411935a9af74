/*
 * Sums the payroll account amounts named in a '+'-separated template by building an arithmetic
 * string and evaluating it with NCalc; account names not found count as zero.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NCalc;

namespace RalmeVia.Module.PRPay24.Import
{
    public static class ConversionTemplatePayrollDataExtensions
    {
        public static decimal GetValue(this ConversionTemplatePayrollData data, string template)
        {
            if (string.IsNullOrEmpty(template))
            {
                return 0;
            }

            var rootInfos = new List<string>();
            var accountInfos = new List<string>();

            // Pieces are not trimmed, so "A + B" looks up the keys "A " and " B".
            rootInfos.AddRange(template.Split('+'));

            foreach (var root in rootInfos)
            {
                var accountValue = !data.Accounts.ContainsKey(root) ? 0M : data.Accounts[root];
                // Invariant culture keeps '.' as the decimal separator so NCalc reads 1.5 as one
                // number; for example "A+B" with A=1.5 and B absent becomes "1.5 + 0", which
                // evaluates to 1.5.
                accountInfos.Add(accountValue.ToString(CultureInfo.InvariantCulture));
            }
            
            var expr = new Expression(string.Join(" + ", accountInfos));
            return Convert.ToDecimal(expr.Evaluate());
        }
    }
}
