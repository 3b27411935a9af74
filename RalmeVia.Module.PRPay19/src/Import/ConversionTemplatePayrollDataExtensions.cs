/*
 * Sums the payroll account amounts named in a plus-separated template by replacing each name with
 * its amount and evaluating the resulting sum with NCalc.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NCalc;

namespace RalmeVia.Module.PRPay19.Import
{
	/// <summary>
	/// ConversionTemplatePayrollDataExtensions
	/// </summary>
    public static class ConversionTemplatePayrollDataExtensions
    {
        /// <summary>
        /// 取得值
        /// </summary>
        /// <param name="data">數據</param>
        /// <param name="template">來源內容</param>
        /// <returns>取得模板對象之對應值</returns>
        public static decimal GetValue(this ConversionTemplatePayrollData data, string template)
        {
            // A null or empty template yields zero without reading the accounts.
            if (string.IsNullOrEmpty(template))
            {
                return 0;
            }
            var exps = new List<string>();
            var exps_withoutsp = new List<string>();
            exps.AddRange(template.Split('+'));
            foreach (var exp in exps)
            {
                // Each piece is looked up exactly as split, and a name absent from Accounts counts
                // as 0; for example, "Base+Bonus" with Base=100 and no Bonus becomes "100 + 0".
                decimal value = !data.Accounts.ContainsKey(exp) ? 0 : data.Accounts[exp];
                exps_withoutsp.Add(value.ToString());
            }
            var calc_exp = string.Join(" + ", exps_withoutsp);
            var expression = new Expression(calc_exp);
            // NCalc evaluates the joined text, giving 100 for that example.
            return Convert.ToDecimal(expression.Evaluate());
        }
    }
}
