/*
 * Reads Wages, Commissions, Allowances and Tips from fields 23 to 26 of a split text-import
 * record, in that field order, using zero when a field is missing.
 */
using AutoMapper;
using RalmeVia.Module.PRPay17.Data.Entities;
using System;

namespace RalmeVia.Module.PRPay17.Mappings.Resolvers {
    public class PayrollTaxableTextImporterResolver : ValueResolver<string[], PayrollTaxable> {

        protected override PayrollTaxable ResolveCore(string[] source) {
            // The field order differs from the property order here, so a 25-field record sets
            // Wages and Commissions and leaves Allowances and Tips at zero.
            return new PayrollTaxable {
                Wages = source.Length >= 24 ? Convert.ToDecimal(source[23]) : 0,
                Allowances = source.Length >= 26 ? Convert.ToDecimal(source[25]) : 0,
                Commissions = source.Length >= 25 ? Convert.ToDecimal(source[24]) : 0,
                Tips = source.Length >= 27 ? Convert.ToDecimal(source[26]) : 0
            };
        }
    }
}
