/*
 * Reads CODA401K from field 31 and Law324 from field 41 of a split text-import record, and uses
 * zero when the record ends before either field.
 */
using AutoMapper;
using RalmeVia.Module.PRPay17.Data.Entities;
using System;

namespace RalmeVia.Module.PRPay17.Mappings.Resolvers {
    public class PayrollInformationalTextImporterResolver : ValueResolver<string[], PayrollInformational> {

        protected override PayrollInformational ResolveCore(string[] source) {
            return new PayrollInformational {
                CODA401K = source.Length >= 32 ? Convert.ToDecimal(source[31]) : 0,
                Law324 = source.Length >= 42 ? Convert.ToDecimal(source[41]) : 0
            };
        }
    }
}
