/*
 * Builds a new EmployeeChauffeur from the edit model's Chauffeur section, copying each field
 * across and turning the two date strings, PaidSticker and HireDate, into nullable DateTime
 * values.
 */
using System;
using AutoMapper;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Models.Employee;

namespace RalmeVia.Module.PRPay22.Mappings.Resolvers
{
    public class EmployeeEditModelChauffeurResolver : ValueResolver<EmployeeEditModel, EmployeeChauffeur>
    {
        protected override EmployeeChauffeur ResolveCore(EmployeeEditModel source)
        {
            // Every value is read through source.Chauffeur, so a null Chauffeur throws
            // NullReferenceException.
            return new EmployeeChauffeur
            {
                TypeId = source.Chauffeur.TypeId,
                LicenseNo = source.Chauffeur.LicenseNo,
                Marbete = source.Chauffeur.Marbete,
                PaidSticker = string.IsNullOrEmpty(source.Chauffeur.PaidSticker) ? (DateTime?) null : DateTime.ParseExact(source.Chauffeur.PaidSticker, "yyyy-MM-dd", Config.EnglishCulture),
                LicensePlate = source.Chauffeur.LicensePlate,
                HireDate = string.IsNullOrEmpty(source.Chauffeur.HireDate) ? (DateTime?) null : DateTime.ParseExact(source.Chauffeur.HireDate, "yyyy-MM-dd", Config.EnglishCulture),
                HireState = source.Chauffeur.HireState,
                MedicalInsurance =source.Chauffeur.MedicalInsurance
            };
        }
    }
}
