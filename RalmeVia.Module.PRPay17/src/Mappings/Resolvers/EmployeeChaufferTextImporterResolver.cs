/*
 * Builds an EmployeeChauffeur from one split text-import record, reading fields by fixed position
 * and falling back to empty values when the record is too short.
 */
using AutoMapper;
using RalmeVia.Config;
using RalmeVia.Module.PRPay17.Data.Entities;
using System;

namespace RalmeVia.Module.PRPay17.Mappings.Resolvers {
    public class EmployeeChaufferTextImporterResolver : ValueResolver<string[], EmployeeChauffeur> {

        protected override EmployeeChauffeur ResolveCore(string[] source) {
            // Each Length check is one more than its index, e.g. Marbete reads source[24] only
            // with 25 or more fields. The date must be exactly yyyyMMdd, e.g. 20170315, or
            // ParseExact throws; an empty field gives null.
            return new EmployeeChauffeur {
                Marbete = source.Length >= 25 ? source[24] : string.Empty,
                PaidSticker = source.Length >= 26 && !string.IsNullOrEmpty(source[25]) ? DateTime.ParseExact(source[25], "yyyyMMdd", Config.Config.EnglishCulture) : (DateTime?)null,
                LicensePlate = source.Length >= 27 ? source[26] : string.Empty,
                LicenseNo = source.Length >= 15 ? source[14] : string.Empty
            };
        }
    }
}
