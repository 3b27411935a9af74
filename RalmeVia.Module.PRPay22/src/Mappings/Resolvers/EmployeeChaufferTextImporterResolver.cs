/*
 * Builds the chauffeur part of an employee from one split line of imported text, taking each value
 * from a fixed field position.
 */
using AutoMapper;
using RalmeVia.Module.PRPay22.Data.Entities;
using System;

namespace RalmeVia.Module.PRPay22.Mappings.Resolvers
{
    public class EmployeeChaufferTextImporterResolver : ValueResolver<string[], EmployeeChauffeur>
    {
        protected override EmployeeChauffeur ResolveCore(string[] source)
        {
            // A field is read only when the line reaches it, so a line with exactly 25 fields sets
            // Marbete but leaves the sticker date null and the plate empty.
            return new EmployeeChauffeur {
                Marbete = source.Length >= 25 ? source[24] : string.Empty,
                PaidSticker = ((source.Length >= 26) && (!string.IsNullOrEmpty(source[25]))) ? DateTime.ParseExact(source[25], "yyyyMMdd", Config.EnglishCulture) : (DateTime?)null,
                LicensePlate = source.Length >= 27 ? source[26] : string.Empty,
                LicenseNo = source.Length >= 15 ? source[14] : string.Empty
            };
        }
    }
}
