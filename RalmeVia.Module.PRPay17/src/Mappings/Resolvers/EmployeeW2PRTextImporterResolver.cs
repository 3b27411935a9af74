/*
 * Reads the pension start date from field 22 of a split text-import record into a new
 * EmployeeW2PR, leaving every other W2PR value at its default.
 */
using AutoMapper;
using RalmeVia.Config;
using RalmeVia.Module.PRPay17.Data.Entities;
using System;

namespace RalmeVia.Module.PRPay17.Mappings.Resolvers {
    public class EmployeeW2PRTextImporterResolver : ValueResolver<string[], EmployeeW2PR> {

        protected override EmployeeW2PR ResolveCore(string[] source) {
            return new EmployeeW2PR {
                StartedPension = source.Length >= 23 && !string.IsNullOrEmpty(source[22]) ? DateTime.ParseExact(source[22], "yyyyMMdd", Config.Config.EnglishCulture) : (DateTime?)null,
            };
        }
    }
}
