/*
 * Builds taxable payroll amounts from a split import line, fields 23 to 26, with 0 for any field
 * past the end of the line.
 */
using AutoMapper;
using RalmeVia.Module.PRPay22.Data.Entities;
using System;

namespace RalmeVia.Module.PRPay22.Mappings.Resolvers
{
    public class PayrollTaxableTextImporterResolver : ValueResolver<string[], PayrollTaxable>
    {

        protected override PayrollTaxable ResolveCore(string[] source)
        {
            // For example, a 25-field line yields Wages and Commissions from fields 23 and 24,
            // while Allowances (25) and Tips (26) stay 0.
            return new PayrollTaxable()
            {
                Wages = source.Length >= 24 ? Convert.ToDecimal(source[23]) : 0,
                Allowances = source.Length >= 26 ? Convert.ToDecimal(source[25]) : 0,
                Commissions = source.Length >= 25 ? Convert.ToDecimal(source[24]) : 0,
                Tips = source.Length >= 27 ? Convert.ToDecimal(source[26]) : 0,
            };
        }
    }
}
