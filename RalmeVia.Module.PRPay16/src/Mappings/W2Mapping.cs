/*
 * Sets up AutoMapper's static configuration for converting W2 and W2C records to and from their
 * view models, search index results, pagination models and company models. Birth dates become
 * "yyyy-MM-dd" strings going to a model. Coming back from a model, a birth date is kept only when
 * the matching exempt salary code is "E".
 */
using System.Threading.Tasks;
using AutoMapper;
using RalmeVia.Module.PRPay16.Data.Entities;
using RalmeVia.Module.PRPay16.Data.Indexes;
using RalmeVia.Module.PRPay16.Models;

namespace RalmeVia.Module.PRPay16.Mappings
{
    public class W2Mapping
    {
        public Task Initialize()
        {
            Mapper.Initialize(m =>
            {
                // A birth date is kept only for exempt code "E", so code "N" with a date yields
                // null.
                m.CreateMap<W2DataModel, W2Data>()
                   .ForMember(s => s.EmployeeBirthDate, s => s.MapFrom(s2 => s2.ExemptSalaryCode == "E" ? s2.EmployeeBirthDate : null));

                // A missing date stays null, and 5 March 1980 becomes "1980-03-05".
                m.CreateMap<W2Data, W2DataModel>()
                   .ForMember(s => s.EmployeeBirthDate, s => s.MapFrom(s2 => s2.EmployeeBirthDate.HasValue ? s2.EmployeeBirthDate.Value.ToString("yyyy-MM-dd") : null));

                m.CreateMap<W2CData, W2CDataModel>()
                   .ForMember(s => s.OriginalEmployeeBirthDate, s => s.MapFrom(s2 => s2.OriginalEmployeeBirthDate.HasValue ? s2.OriginalEmployeeBirthDate.Value.ToString("yyyy-MM-dd") : null))
                   .ForMember(s => s.CorrectEmployeeBirthDate, s => s.MapFrom(s2 => s2.CorrectEmployeeBirthDate.HasValue ? s2.CorrectEmployeeBirthDate.Value.ToString("yyyy-MM-dd") : null));
                // Each date is checked against its own exempt code, and a blank or whitespace-only
                // string yields null.
                m.CreateMap<W2CDataModel, W2CData>()
                   .ForMember(s => s.OriginalEmployeeBirthDate, s => s.MapFrom(s2 =>
                        !string.IsNullOrWhiteSpace(s2.OriginalEmployeeBirthDate) && s2.OriginalExemptSalaryCode == "E" ?
                        s2.OriginalEmployeeBirthDate : null))
                   .ForMember(s => s.CorrectEmployeeBirthDate, s => s.MapFrom(s2 =>
                        !string.IsNullOrWhiteSpace(s2.CorrectEmployeeBirthDate) && s2.CorrectExemptSalaryCode == "E" ?
                        s2.CorrectEmployeeBirthDate : null));

                m.CreateMap<W2CSearchIndex.Result, W2DataModel>();
                m.CreateMap<W2CSearchIndex.Result, W2CDataModel>();


                // The source Id fills W2Id.
                m.CreateMap<W2, W2Pagination>().ForMember(s => s.W2Id, s => s.MapFrom(s2 => s2.Id));
                // Id is ignored so the W2Data's Id is not overwritten by the W2's.
                m.CreateMap<W2, W2Data>().ForMember(s => s.Id, s => s.Ignore());

                m.CreateMap<W2C, W2Pagination>();
                m.CreateMap<W2, W2PaginationModel>();
                m.CreateMap<W2C, W2PaginationModel>();
                m.CreateMap<Company, CompanyModel>();
                m.CreateMap<W2, W2Model>();
                m.CreateMap<W2C, W2Model>();
            });

            // Returns an already completed task whose result is this instance.
            return TaskEx.FromResult(this);
        }
    }
}
