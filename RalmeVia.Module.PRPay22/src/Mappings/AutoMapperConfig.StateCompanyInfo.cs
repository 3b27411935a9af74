using AutoMapper;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Mappings.Resolvers;
using RalmeVia.Module.PRPay22.Models.UnemploymentDisability;

namespace RalmeVia.Module.PRPay22.Mappings
{
    public static partial class AutoMapperConfig
    {
        /// <summary>
        /// The maps the state reports' quarter and company info routes use to start a new report
        /// from the company (CFSEModule, ChauffeursInsuranceModule, Hacienda499R1BModule,
        /// UnemploymentNDisabilityModule), which no mapping piece of this revision holds: the
        /// company's name, and its quarterly department settings and default contact through the
        /// company information resolvers.
        /// </summary>
        static void StateCompanyInfoMap()
        {
            Mapper.CreateMap<Company, CFSECompanyInfo>()
                .ForMember(d => d.CompanyName, o => o.MapFrom(s => s.Name));

            Mapper.CreateMap<Company, ChauffeursInsuranceCompanyInfo>()
                .ForMember(d => d.CompanyName, o => o.MapFrom(s => s.Name))
                .ForMember(d => d.Contact, o => o.ResolveUsing<ChauffeursCompanyInformationContactResolver>())
                .ForMember(d => d.QuarterChauffeurInsurance, o => o.ResolveUsing<ChauffeursCompanyInformationQuarterChauffeurInsuranceResolver>());

            Mapper.CreateMap<Company, Hacienda499R1BCompanyInfo>()
                .ForMember(d => d.CompanyName, o => o.MapFrom(s => s.Name))
                .ForMember(d => d.Contact, o => o.ResolveUsing<Hacienda499R1BCompanyInformationContactResolver>())
                .ForMember(d => d.PRTreasuryDepartmentQuarterlyInfo, o => o.ResolveUsing<Hacienda499R1BCompanyInfoQuarterPRTreasuryDepartmentResolver>());

            Mapper.CreateMap<Company, UnemploymentAndDisabilityCompanyInfoModel>()
                .ForMember(d => d.CompanyId, o => o.MapFrom(s => s.Id))
                .ForMember(d => d.CompanyName, o => o.MapFrom(s => s.Name))
                .ForMember(d => d.Contact, o => o.ResolveUsing<UnemploymentAndDisabCompanyInformationContactResolver>())
                .ForMember(d => d.QuarterRegularUnemploymentDisability, o => o.ResolveUsing<UnemploymentAndDisabCompanyInformationQuarterRegularResolver>())
                .ForMember(d => d.QuarterAgricultureUnemploymentDisability, o => o.ResolveUsing<UnemploymentAndDisabCompanyInformationQuarterAgricultureResolver>());
        }
    }
}
