/*
 * Builds payroll informational amounts from a split import line, reading two fixed field
 * positions.
 */
using AutoMapper;
using RalmeVia.Module.PRPay22.Data.Entities;
using System;

namespace RalmeVia.Module.PRPay22.Mappings.Resolvers
{
    public class PayrollInformationalTextImporterResolver : ValueResolver<string[], PayrollInformational>
    {

        protected override PayrollInformational ResolveCore(string[] source)
        {
            // A line with 32 to 41 fields gets the CODA401K amount from field 31, and Law324 stays
            // 0.
            return new PayrollInformational
            {
                CODA401K = source.Length >= 32 ? Convert.ToDecimal(source[31]) : 0,
                Law324 = source.Length >= 42 ? Convert.ToDecimal(source[41]) : 0
            };
        }
    }
}
