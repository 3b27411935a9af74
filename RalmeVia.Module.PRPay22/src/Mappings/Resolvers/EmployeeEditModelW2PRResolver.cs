/*
 * Copies the edit model's W2PR section into a new EmployeeW2PR. Every field passes straight
 * through except StartedPension, which is parsed from text into a nullable date.
 */
using System;
using AutoMapper;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Models.Employee;

namespace RalmeVia.Module.PRPay22.Mappings.Resolvers
{
    public class EmployeeEditModelW2PRResolver : ValueResolver<EmployeeEditModel, EmployeeW2PR>
    {
        protected override EmployeeW2PR ResolveCore(EmployeeEditModel source)
        {
            // Each value is read through source.W2PR, so that section must not be null, or a
            // NullReferenceException is thrown before the object is built.
            return new EmployeeW2PR
            {
                EIN = source.W2PR.EIN,
                HoursWorked = source.W2PR.HoursWorked,
                DomesticServices = source.W2PR.DomesticServices,
                Others = source.W2PR.Others,
                OthersSelection = source.W2PR.OthersSelection,
                ExemptCode = source.W2PR.ExemptCode,
                ExemptCodeA = source.W2PR.ExemptCodeA,
                ExemptCodeB = source.W2PR.ExemptCodeB,
                ServicesRenderedQualifiedPhysicianAct142017 = source.W2PR.ServicesRenderedQualifiedPhysicianAct142017,
                ServicesRenderedInAgriculturalLabor = source.W2PR.ServicesRenderedInAgriculturalLabor,
                ServicesRenderedByMinisterOrMemberOfReligiousOrder = source.W2PR.ServicesRenderedByMinisterOrMemberOfReligiousOrder,
                HealthProfessionalsUnderCC2001 = source.W2PR.HealthProfessionalsUnderCC2001,
                DirectEmployment = source.W2PR.DirectEmployment,
                HasPartialWages =  source.W2PR.HasPartialWages,
                PensionAmount = source.W2PR.PensionAmount,
                StartedPension = string.IsNullOrEmpty(source.W2PR.StartedPension)? (DateTime?) null : DateTime.ParseExact(source.W2PR.StartedPension, "yyyy-MM-dd", Config.EnglishCulture)
            };
        }
    }

}
