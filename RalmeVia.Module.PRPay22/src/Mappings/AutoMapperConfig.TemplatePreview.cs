/*
 * Declares the one map that turns a parsed payroll into a preview line, flattening its four parts
 * into a single row of amounts. The map must be registered before
 * ConversionTemplateImporter.Preview maps a payroll. Set arranges this by running this piece with
 * the other pieces at start-up.
 */
using AutoMapper;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Models.Template;

namespace RalmeVia.Module.PRPay22.Mappings
{
    public static partial class AutoMapperConfig
    {
        /// <summary>
        /// The map ConversionTemplateImporter.Preview uses (Mapper.Map&lt;TemplatePreviewModel&gt;(payroll)),
        /// which no mapping piece holds: each amount of the preview line comes from the payroll part
        /// that holds it; the importer fills SSN, FullName, EIN and CompanyName itself.
        /// </summary>
        static void TemplatePreviewMap()
        {
            // Only the listed amounts are read from the parts; for example, Taxable.Other,
            // NonTaxable.HealthPlan and Deductions.FICA get no column. The preview's single Other
            // comes from Deductions.Other, not from the taxable part.
            Mapper.CreateMap<Payroll, TemplatePreviewModel>()
                .ForMember(d => d.Wages, o => o.MapFrom(p => p.Taxable.Wages))
                .ForMember(d => d.Commissions, o => o.MapFrom(p => p.Taxable.Commissions))
                .ForMember(d => d.Tips, o => o.MapFrom(p => p.Taxable.Tips))
                .ForMember(d => d.Allowances, o => o.MapFrom(p => p.Taxable.Allowances))
                .ForMember(d => d.N401Income, o => o.MapFrom(p => p.NonTaxable.N401Income))
                .ForMember(d => d.OtherRetirement, o => o.MapFrom(p => p.NonTaxable.OtherRetirement))
                .ForMember(d => d.Reimbursement, o => o.MapFrom(p => p.NonTaxable.Reimbursement))
                .ForMember(d => d.Cafeteria, o => o.MapFrom(p => p.NonTaxable.Cafeteria))
                .ForMember(d => d.CODA401K, o => o.MapFrom(p => p.Informational.CODA401K))
                .ForMember(d => d.Law324, o => o.MapFrom(p => p.Informational.Law324))
                .ForMember(d => d.Law324A, o => o.MapFrom(p => p.Informational.Law324A))
                .ForMember(d => d.Law324B, o => o.MapFrom(p => p.Informational.Law324B))
                .ForMember(d => d.Withholding, o => o.MapFrom(p => p.Deductions.Withholding))
                .ForMember(d => d.Chauffeur, o => o.MapFrom(p => p.Deductions.Chauffeur))
                .ForMember(d => d.Disability, o => o.MapFrom(p => p.Deductions.Disability))
                .ForMember(d => d.Medicare, o => o.MapFrom(p => p.Deductions.Medicare))
                .ForMember(d => d.SocialSecurity, o => o.MapFrom(p => p.Deductions.SocialSecurity))
                .ForMember(d => d.Other, o => o.MapFrom(p => p.Deductions.Other));
        }
    }
}
