/*
 * Sums the account amounts named by a plus-separated template, counting unknown codes as zero, by
 * rebuilding the amounts into an NCalc expression and evaluating it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace RalmeVia.Module.PRPay21.Import
{
    public static class ConversionTemplatePayrollDataExtensions
    {
        public static decimal GetValue(this ConversionTemplatePayrollData data, string template)
        {
            if (string.IsNullOrEmpty(template))
            {
                return 0M;
            }
            //template is 101+102.mathematic expression
            var paras = new List<string>();
            var datas = new List<string>();

            paras.AddRange(template.Split(new char[] { '+' }));
            foreach (var para in paras)
            {
                // Codes must match the keys exactly, since pieces are not trimmed; for example,
                // "101+102" with only 101 = 5.5 yields "5.5 + 0".
                var value = data.Accounts.ContainsKey(para) ?
                    data.Accounts[para] :
                    0M;

                //only support decimal
                datas.Add(value.ToString(CultureInfo.InvariantCulture));
            }

            var expression = new NCalc.Expression(string.Join(" + ", datas));
            return Convert.ToDecimal(expression.Evaluate());
        }
    }
}
