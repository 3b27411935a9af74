/*
 * Builds a new EmployeeChauffeur from the edit model's Chauffeur data for the employee maps,
 * copying type, license, marbete and plate values one to one.
 */
using AutoMapper;
using RalmeVia.Config.AppConfig;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Models;

namespace RalmeVia.Module.PRPay17.Mappings.Resolvers
{
    public class EmployeeEditModelChauffeurResolver : ValueResolver<EmployeeEditModel, EmployeeChauffeur>
    {
        protected override EmployeeChauffeur ResolveCore(EmployeeEditModel source)
        {
            // PaidSticker must be null, empty or exactly yyyy-MM-dd under
            // Config.Config.EnglishCulture. The first two give null, and any other text, such as
            // one with slashes or a time part, makes ParseExact throw FormatException.
            return new EmployeeChauffeur
            {
                TypeId = source.Chauffeur.TypeId,
                LicenseNo = source.Chauffeur.LicenseNo,
                Marbete = source.Chauffeur.Marbete,
                LicensePlate = source.Chauffeur.LicensePlate,
                PaidSticker =
                    string.IsNullOrEmpty(source.Chauffeur.PaidSticker)
                        ? (System.DateTime?)null
                        : System.DateTime.ParseExact(source.Chauffeur.PaidSticker, "yyyy-MM-dd", Config.Config.EnglishCulture)
            };
        }
    }

}
