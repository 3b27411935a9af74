/*
 * Builds the W-2 PR part of an employee from a split import line, taking only the pension start
 * date.
 */
using AutoMapper;
using RalmeVia.Module.PRPay22.Data.Entities;
using System;

namespace RalmeVia.Module.PRPay22.Mappings.Resolvers
{
    public class EmployeeW2PRTextImporterResolver : ValueResolver<string[], EmployeeW2PR>
    {
        protected override EmployeeW2PR ResolveCore(string[] source)
        {
            // Field 22 must be an exact yyyyMMdd date such as 20210315; a missing or empty field
            // gives null, and any other format throws.
            return new EmployeeW2PR
            {
                StartedPension = ((source.Length >= 23) && (!string.IsNullOrEmpty(source[22]))) ? DateTime.ParseExact(source[22], "yyyyMMdd", Config.EnglishCulture): (DateTime?)null
            };
        }
    }
}
