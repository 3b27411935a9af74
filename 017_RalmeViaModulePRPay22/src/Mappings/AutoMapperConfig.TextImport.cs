using AutoMapper;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.FileStructure.Import;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay22.Mappings
{
    public static partial class AutoMapperConfig
    {
        /// <summary>
        /// The maps the employee text import uses, from AutoMapperConfig.9 on this revision's member
        /// names: the SSN padded to nine digits, the Y/N and T/F mark read as a boolean. No piece maps
        /// the employee's address: its Address1 and Address2 are the street and urbanization, as the
        /// employee export writes them.
        /// </summary>
        static void TextImportMap()
        {
            Mapper.CreateMap<EmployeeTextImportStructure, Employee>()
                .ForMember(d => d.SSN, s => s.MapFrom(p => p.SSN.FormatNumbers().PadLeft(9, '0')))
                .ForMember(d => d.NewEmployeeAct4, s => s.MapFrom(p => (p.NewEmployeeAct4.ToUpper() == "T" || p.NewEmployeeAct4.ToUpper() == "Y")));

            Mapper.CreateMap<EmployeeTextImportStructure, Address>()
                .ForMember(d => d.Street, s => s.MapFrom(p => p.Address1))
                .ForMember(d => d.Urbanization, s => s.MapFrom(p => p.Address2));
        }
    }
}
