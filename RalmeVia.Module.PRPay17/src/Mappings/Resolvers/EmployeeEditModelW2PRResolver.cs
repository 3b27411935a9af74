/*
 * Copies the W2PR section of an employee edit model into a new EmployeeW2PR entity and turns the
 * pension start text into a nullable date.
 */
using AutoMapper;
using RalmeVia.Config;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Models;
using System;

namespace RalmeVia.Module.PRPay17.Mappings.Resolvers {
    public class EmployeeEditModelW2PRResolver : ValueResolver<EmployeeEditModel, EmployeeW2PR> {

        protected override EmployeeW2PR ResolveCore(EmployeeEditModel source) {
            // source.W2PR must be non-null. StartedPension must read yyyy-MM-dd, e.g. 2017-03-15,
            // and is parsed with the English culture; null or empty gives null, and any other
            // format throws.
            return new EmployeeW2PR {
                ExemptCode = source.W2PR.ExemptCode,
                HasPartialWages = source.W2PR.HasPartialWages,
                PensionAmount = source.W2PR.PensionAmount,
                StartedPension = string.IsNullOrEmpty(source.W2PR.StartedPension) ? (DateTime?)null : DateTime.ParseExact(source.W2PR.StartedPension, "yyyy-MM-dd", Config.Config.EnglishCulture)
            };
        }
    }
}
