/*
 * Registers AutoMapper's static, process-wide type maps that convert between stored entities, view
 * or transfer models and payroll import and export structures. The maps cover unemployment and
 * disability records, CFSE, company data, IRS 943, 941-X, 943-X and 944-X forms, and conversion
 * templates. Most maps copy matching properties by name and override only a few. Nullable dates
 * become "yyyy-MM-dd" strings, process-type enums travel as their names, and payroll totals are
 * summed from their parts. These methods must run before any Mapper.Map call that uses these type
 * pairs.
 */
using AutoMapper;
using RalmeVia.Config.Configurations;
using RalmeVia.Data.Repositories;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Data.FileStructure.Export;
using RalmeVia.Module.PRPay22.Data.FileStructure.Import;
using RalmeVia.Module.PRPay22.Mappings.Resolvers;
using RalmeVia.Module.PRPay22.Models;
using RalmeVia.Module.PRPay22.Models.CFSE;
using RalmeVia.Module.PRPay22.Models.IRS94X.IRS943;
using RalmeVia.Module.PRPay22.Models.IRS94X.IRS943X;
using RalmeVia.Module.PRPay22.Models.IRS94X.IRS941X;
using RalmeVia.Module.PRPay22.Models.IRS94X.IRS944X;
using RalmeVia.Module.PRPay22.Repositories;
using RalmeVia.Module.PRPay22.Repositories.Query;
using RalmeVia.Module.PRPay22.Services.BasicDataServices;
using RalmeVia.Module.PRPay22.Services.DataExchangeServices;
using RalmeVia.Module.PRPay22.Services.DesktopFileServices;
using RalmeVia.Module.PRPay22.Services.EFileServices;
using RalmeVia.Module.PRPay22.Services.EFileStatus;
using RalmeVia.Module.PRPay22.Services.EmailServices;
using RalmeVia.Module.PRPay22.Services.PrintingServices;
using RalmeVia.Module.PRPay22.Services.ReportingServices;
using System;
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Module.PRPay22.Models.UnemploymentDisability;
using RalmeVia.Module.PRPay22.Services.ConversionService;
using RalmeVia.Module.PRPay22.Models.Template;

namespace RalmeVia.Module.PRPay22.Mappings
{
    public static partial class AutoMapperConfig
    {
        static void UnemploymentAndDisabilitySinotMap()
        {
            // Closed and sold dates become "yyyy-MM-dd" strings, and a missing date becomes null
            // rather than an empty string.
            Mapper.CreateMap<UnemploymentAndDisabilitySinot, UnemploymentAndDisabilitySinotModel>()
                .ForMember(m => m.ClosedDate, s => s.MapFrom(s => s.ClosedDate.HasValue ? s.ClosedDate.Value.ToString("yyyy-MM-dd") : null))
                .ForMember(m => m.SoldDate, s => s.MapFrom(s => s.SoldDate.HasValue ? s.SoldDate.Value.ToString("yyyy-MM-dd") : null));
            // The reverse map has no override for the string dates, so it depends on AutoMapper's
            // default conversion of those strings.
            Mapper.CreateMap<UnemploymentAndDisabilitySinotModel, UnemploymentAndDisabilitySinot>();
        }

        static void UnemploymentAndDisabilityMap()
        {
            // ActionTime is set to the local clock when the mapping runs, so it ignores any value
            // in the view model.
            Mapper.CreateMap<UnemploymentAndDisabilityViewModel, UnemploymentAndDisability>()
                .ForMember(o=>o.ActionTime, s => s.MapFrom(s => DateTime.Now))
                .AfterMap((m, c) => {
                    // QuarterEnd is built from the already mapped Quarter and Year, so it is
                    // "MM/dd/" plus Year. For example, Quarter 3 gives "09/30/" followed by the
                    // year. Any value outside 1 to 4 leaves QuarterEnd as it was.
                    switch (c.Quarter)
                    {
                        case 1:
                            c.QuarterEnd = "03/31/" + c.Year;
                            break;
                        case 2:
                            c.QuarterEnd = "06/30/" + c.Year;
                            break;
                        case 3:
                            c.QuarterEnd = "09/30/" + c.Year;
                            break;
                        case 4:
                            c.QuarterEnd = "12/31/" + c.Year;
                            break;
                    }
                });

        }
        static void CFSEMap()
        {
            // Company name and EIN are pulled up from the nested CompanyInformation object into
            // the flat CFSE entity.
            Mapper.CreateMap<CFSEModel, CFSE>()
                .ForMember(o => o.CompanyName, s => s.MapFrom(s => s.CompanyInformation.CompanyName))
                .ForMember(o=>o.EIN, s=>s.MapFrom(s=>s.CompanyInformation.EIN));
            Mapper.CreateMap<CFSE, CFSEModel >();

            Mapper.CreateMap<PayrollSubjectToAssessment, CFSEPayrollModel>()
                .ForMember(o => o.Payroll, s => s.MapFrom(s => s.PreliminaryPayroll))
                .ForMember(o => o.Payroll, s => s.MapFrom(s => s.FinalPayroll));
        }

        static void CompanyInformationMap()
        {
            // The same company Name fills all four name fields, so the liquidation, bankruptcy and
            // change-of-ownership names start out equal to the company name.
            Mapper.CreateMap<Company, CompanyInformationModel>()
                .ForMember(o => o.CompanyCompanyName, s => s.MapFrom(s => s.Name))
                .ForMember(o => o.CompanyLiquidationName, s => s.MapFrom(s => s.Name))
                .ForMember(o => o.CompanyBankruptcyName, s => s.MapFrom(s => s.Name))
                .ForMember(o => o.CompanyChangeOfOwnerShipName, s => s.MapFrom(s => s.Name));

            Mapper.CreateMap<CompanyInformationModel, Company>();
        }

        static void IRS943CompanyInformationMap()
        {
            // A null FinalDateYouPaidWages maps to null, and a set date maps to a "yyyy-MM-dd"
            // string.
            Mapper.CreateMap<IRS943CompanyInfo, IRS943CompanyInfoModel>()
                .ForMember(m => m.FinalDateYouPaidWages, s => s.MapFrom(s => s.FinalDateYouPaidWages.HasValue ? s.FinalDateYouPaidWages.Value.ToString("yyyy-MM-dd") : null));

            // Blank or whitespace strings map back to null. Any other value must match
            // "yyyy-MM-dd" exactly under Config.EnglishCulture, or DateTime.ParseExact throws a
            // FormatException.
            Mapper.CreateMap<IRS943CompanyInfoModel, IRS943CompanyInfo>()
                .ForMember(m => m.FinalDateYouPaidWages, s => s.MapFrom(s => string.IsNullOrWhiteSpace(s.FinalDateYouPaidWages) ? null : (DateTime?)DateTime.ParseExact(s.FinalDateYouPaidWages, "yyyy-MM-dd", Config.EnglishCulture)));
        }

        static void IRS943AFormMap()
        {
            Mapper.CreateMap<IRS943AFormModel, IRS943AForm>();
            // FirstMonth is taken from the Number of the first entry in Months, so it depends on
            // the order of that list.
            Mapper.CreateMap<IRS943AForm, IRS943AFormModel>()
                .ForMember(o => o.FirstMonth, s => s.MapFrom(s => s.Months[0].Number));
        }

        static void IRS941XMap()
        {
            Mapper.CreateMap<Company, IRS941XPayerInformation>()
                .ForMember(o => o.Name, s => s.MapFrom(s => s.Name))
                .ForMember(o => o.CompanyName, s => s.MapFrom(s => s.Name));

            Mapper.CreateMap<CompanyInformationModel, Company>();

            // Process types are stored as their enum names. Enum.Parse in the reverse map is
            // case-sensitive and throws on a null string or an unknown name.
            Mapper.CreateMap<IRS941XProcessType, string>().ConvertUsing(process => process.ToString());
            Mapper.CreateMap<string, IRS941XProcessType>().ConvertUsing(process => (IRS941XProcessType)Enum.Parse(typeof(IRS941XProcessType), process));

            // GetValueOrDefault turns a missing discovery date into DateTime.MinValue, so the
            // model then shows "0001-01-01" instead of null.
            Mapper.CreateMap<IRS941X, IRS941XModel>()
                .ForMember(o => o.DateWhenErrorsDiscovered, s => s.MapFrom(s => s.DateWhenErrorsDiscovered.GetValueOrDefault().ToString("yyyy-MM-dd")));
        }

        static void IRS944XMap()
        {
            Mapper.CreateMap<CompanyInformationModel, Company>();

            // Works the same way as the 941-X process-type maps, but for the 944-X enum.
            Mapper.CreateMap<IRS944XProcessType, string>().ConvertUsing(process => process.ToString());
            Mapper.CreateMap<string, IRS944XProcessType>().ConvertUsing(process => (IRS944XProcessType)Enum.Parse(typeof(IRS944XProcessType), process));

            // A missing discovery date also becomes "0001-01-01" here.
            Mapper.CreateMap<IRS944X, IRS944XModel>()
                .ForMember(o => o.DateWhenErrorsDiscovered, s => s.MapFrom(s => s.DateWhenErrorsDiscovered.GetValueOrDefault().ToString("yyyy-MM-dd")));

        }

        static void IRS943XMap()
        {
            // Works the same way as the other process-type maps, but for the 943-X enum.
            Mapper.CreateMap<IRS943XProcessType, string>().ConvertUsing(process => process.ToString());
            Mapper.CreateMap<string, IRS943XProcessType>().ConvertUsing(process => (IRS943XProcessType)Enum.Parse(typeof(IRS943XProcessType), process));

            Mapper.CreateMap<IRS943X, IRS943XModel>()
                .ForMember(o => o.DateWhenErrorsDiscovered, s => s.MapFrom(s => s.DateWhenErrorsDiscovered.GetValueOrDefault().ToString("yyyy-MM-dd")));
        }

        static void ConversionTemplateMap()
        {
            // Type is exposed as the enum member name. Enum.GetName returns null for a number that
            // is not defined in ConversionTemplateType.
            Mapper.CreateMap<ConversionTemplate, ConversionTemplateModel>()
                .ForMember(o => o.Type, s => s.MapFrom(s => Enum.GetName(typeof(ConversionTemplateType), s.Type)));

            // The three verification flags are ignored and keep their defaults on the destination.
            // CategoryType is worked out by ConversionTemplateTypeResolver rather than copied.
            Mapper.CreateMap<TemplateModel, ConversionTemplateModel>()
                .ForMember(m => m.isVerifyMatchEmployeeName, s => s.Ignore())
                .ForMember(m => m.isIgnoreMissEmployee, s => s.Ignore())
                .ForMember(m => m.verifySn, s => s.Ignore())
                .ForMember(o => o.CategoryType, s => s.ResolveUsing<ConversionTemplateTypeResolver>());

            // The five numbered custom income fields and the five custom non-taxable fields are
            // each combined into one export field. Other deductions are the five custom deductions
            // plus the existing OtherDeductions value.
            Mapper.CreateMap<PayrollTextImportStructure, PayrollTextExportStructure>()
                   .ForMember(o => o.CustomIncome, s => s.MapFrom(s => s.CustomIncome1 + s.CustomIncome2 + s.CustomIncome3 + s.CustomIncome4 + s.CustomIncome5))
                   .ForMember(o => o.CustomNonTaxable, s => s.MapFrom(s => s.CustomNonTaxable1 + s.CustomNonTaxable2 + s.CustomNonTaxable3 + s.CustomNonTaxable4 + s.CustomNonTaxable5))
                   .ForMember(o => o.OtherDeductions, s => s.MapFrom(s => s.CustomDeduction1 + s.CustomDeduction2 + s.CustomDeduction3 + s.CustomDeduction4 + s.CustomDeduction5 + s.OtherDeductions));
        
            // Gross and net are recomputed from the summed parts, not copied. For example, taxable
            // 1000, non-taxable 200 and deductions 150 give gross 1200 and net 1050.
            Mapper.CreateMap<Payroll, PayrollImportStructure>()
                   .ForMember(o => o.Taxable, s => s.MapFrom(s => s.Taxable.Sum()))
                   .ForMember(o => o.NonTaxable, s => s.MapFrom(s => s.NonTaxable.Sum()))
                   .ForMember(o => o.GrossPayment, s => s.MapFrom(s => s.Taxable.Sum() + s.NonTaxable.Sum()))
                   .ForMember(o => o.Deductions, s => s.MapFrom(s => s.Deductions.Sum()))
                   .ForMember(o => o.NetPayment, s => s.MapFrom(s => s.Taxable.Sum() + s.NonTaxable.Sum() - s.Deductions.Sum()));

            // Only the "Other" amount needs a rename, to Others, and the remaining taxable fields
            // map by name.
            Mapper.CreateMap<PayrollTaxable, PayrollTaxableImport>()
                   .ForMember(o => o.Others, s => s.MapFrom(s => s.Other));

            // The non-taxable "Other" amount is written to the GTALoan field of the import
            // structure.
            Mapper.CreateMap<PayrollNonTaxable, PayrollNonTaxableImport>()
                   .ForMember(o => o.GTALoan, s => s.MapFrom(s => s.Other));

            Mapper.CreateMap<PayrollDeductions, PayrollDeductionsImport>()
                   .ForMember(o => o.Others, s => s.MapFrom(s => s.Other));

            // The TuChequera export combines income and non-taxable amounts the same way as the
            // text export. Deductions are not combined here.
            Mapper.CreateMap<PayrollTuChequeraImportStructure, PayrollTuChequeraExportStructure>()
                   .ForMember(o => o.CustomIncome, s => s.MapFrom(s => s.CustomIncome1 + s.CustomIncome2 + s.CustomIncome3 + s.CustomIncome4 + s.CustomIncome5))
                   .ForMember(o => o.CustomNonTaxable, s => s.MapFrom(s => s.CustomNonTaxable1 + s.CustomNonTaxable2 + s.CustomNonTaxable3 + s.CustomNonTaxable4 + s.CustomNonTaxable5));
        }
    }
}
