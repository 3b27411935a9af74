using AutoMapper;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Mappings.Resolvers;
using RalmeVia.Module.PRPay22.Mappings.Resolvers.Payment;
using RalmeVia.Module.PRPay22.Models.Payment;
using RalmeVia.Module.PRPay22.Models.Payroll;

namespace RalmeVia.Module.PRPay22.Mappings
{
    public static partial class AutoMapperConfig
    {
        /// <summary>
        /// The maps PayrollModule and PaymentModule use, taken from AutoMapperConfig.3 (and PRPay17's
        /// AutoMapperConfig.2) where their members are this revision's: a saved payroll keeps its Id
        /// and takes its company from its employee; a payment read gets its year-to-date totals from
        /// InformativeResolver, and an edit keeps its Id and company. No piece maps the payroll list's
        /// row: its sums are those of PayrollCalculateSaga (gross is taxable plus non-taxable).
        /// </summary>
        static void PayrollPaymentMap()
        {
            Mapper.CreateMap<Payroll, PayrollModel>()
                .ForMember(d => d.TotalTaxable, o => o.MapFrom(s => s.Taxable.Sum()))
                .ForMember(d => d.GrossIncome, o => o.MapFrom(s => s.Taxable.Sum() + s.NonTaxable.Sum()))
                .ForMember(d => d.TotalDeductions, o => o.MapFrom(s => s.Deductions.Sum()));

            Mapper.CreateMap<PayrollNewModel, Payroll>()
                .ForMember(m => m.Id, o => o.Ignore())
                .ForMember(m => m.CompanyId, o => o.ResolveUsing<PayrollCompanyIdResolver>());

            Mapper.CreateMap<Payment, PaymentEditModel>()
                .ForMember(m => m.Informative, o => o.ResolveUsing<InformativeResolver>());

            Mapper.CreateMap<PaymentEditModel, Payment>()
                .ForMember(m => m.Id, o => o.Ignore())
                .ForMember(m => m.CompanyId, o => o.Ignore())
                .ForMember(m => m.Informative, o => o.ResolveUsing<InformativeModelResolver>());
        }
    }
}
