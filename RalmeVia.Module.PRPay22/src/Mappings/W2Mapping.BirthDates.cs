using AutoMapper;
using RalmeVia.Module.PRPay22.Models.W2;
using W2Data = RalmeVia.Module.PRPay22.Data.Entities.W2Data;
using W2CData = RalmeVia.Module.PRPay22.Data.Entities.W2CData;

namespace RalmeVia.Module.PRPay22.Mappings
{
    public partial class W2Mapping
    {
        /// <summary>
        /// The birth dates of the W-2 and W-2c screens (W2Data and W2CData to their models and
        /// back), which Config leaves to name matching: shown as "yyyy-MM-dd", and kept from the
        /// screen only with an exempt salary code holding "E" (the maps of W2Mapping.MemberMaps, the rest
        /// as PRPay17's W2Mapping.3 writes them).
        /// </summary>
        internal static void ConfigBirthDates()
        {
            var maps = new MemberMaps();

            Mapper.CreateMap<W2Data, W2DataModel>()
                .ForMember(d => d.EmployeeBirthDate, m => m.MapFrom(s => s.EmployeeBirthDate.HasValue ? s.EmployeeBirthDate.Value.ToString("yyyy-MM-dd") : null));
            Mapper.CreateMap<W2DataModel, W2Data>()
                .ForMember(d => d.EmployeeBirthDate, m => m.MapFrom(s => s.ExemptSalaryCode.Contains("E") ? s.EmployeeBirthDate : null));

            Mapper.CreateMap<W2CData, W2CDataModel>()
                .ForMember(d => d.OriginalEmployeeBirthDate, m => m.MapFrom(s => s.OriginalEmployeeBirthDate.HasValue ? s.OriginalEmployeeBirthDate.Value.ToString("yyyy-MM-dd") : null))
                .ForMember(d => d.CorrectEmployeeBirthDate, maps.MapCorrectEmployeeBirthDate);
            Mapper.CreateMap<W2CDataModel, W2CData>()
                .ForMember(d => d.OriginalEmployeeBirthDate, maps.MapModelOriginalEmployeeBirthDate)
                .ForMember(d => d.CorrectEmployeeBirthDate, maps.MapModelCorrectEmployeeBirthDate);
        }
    }
}
