/*
 * Builds PayrollDeductions from one split text-import record. It reads eight amounts from fields
 * 32 through 39 and uses zero for any field the record is too short to contain.
 */
using AutoMapper;
using RalmeVia.Module.PRPay17.Data.Entities;
using System;

namespace RalmeVia.Module.PRPay17.Mappings.Resolvers {
    public class PayrollDeductionsTextImporterResolver : ValueResolver<string[], PayrollDeductions> {

        protected override PayrollDeductions ResolveCore(string[] source) {
            // Each Length check is one more than its index, e.g. Withholding reads source[32] only
            // with 33 fields. Convert parses with the current culture and throws on empty or
            // non-numeric text.
            return new PayrollDeductions {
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
