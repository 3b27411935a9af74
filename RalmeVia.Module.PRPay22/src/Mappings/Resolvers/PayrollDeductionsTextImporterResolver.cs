/*
 * Builds payroll deductions from one split import line, each amount taken from its own fixed field
 * position.
 */
using AutoMapper;
using RalmeVia.Module.PRPay22.Data.Entities;
using System;

namespace RalmeVia.Module.PRPay22.Mappings.Resolvers
{
    public class PayrollDeductionsTextImporterResolver : ValueResolver<string[], PayrollDeductions>
    {

        protected override PayrollDeductions ResolveCore(string[] source)
        {
            // Each field is read only if the line reaches it and is 0 otherwise, so a 36-field
            // line fills Withholding, FICA, SocialSecurity and Medicare (fields 32 to 35) and
            // leaves the rest at 0. Convert.ToDecimal parses with the current culture and throws
            // on an empty field, and TotalWeeks is parsed as an integer, so a value like 12.5
            // throws.
            return new PayrollDeductions
            {
                Chauffeur = source.Length >= 38 ? Convert.ToDecimal(source[37]) : 0,
                TotalWeeks = source.Length >= 39 ? Convert.ToInt32(source[38]) : 0,
                Disability = source.Length >= 37 ? Convert.ToDecimal(source[36]) : 0,
                FICA = source.Length >= 34 ? Convert.ToDecimal(source[33]) : 0,
                Medicare = source.Length >= 36 ? Convert.ToDecimal(source[35]) : 0,
                Other = source.Length >= 40 ? Convert.ToDecimal(source[39]) : 0,
                SocialSecurity = source.Length >= 35 ? Convert.ToDecimal(source[34]) : 0,
                Withholding = source.Length >= 33 ? Convert.ToDecimal(source[32]) : 0
            };
        }
    }
}
