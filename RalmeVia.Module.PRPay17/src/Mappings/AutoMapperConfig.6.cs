/*
 * Registers AutoMapper type maps in the static Mapper through a single Load call, which has to run
 * before any Mapper.Map call that uses these type pairs, because every map lives in that shared
 * static configuration. The maps cover copying and PDF projection of IRS forms, string and enum
 * conversion for the 941X, 944X and 943X process types, conversion templates, and payroll and
 * employee import and export file structures. They also cover company, employee, payroll and 941
 * form view models. Most maps rename members, combine several source columns into one, or
 * normalize text such as SSNs, zip codes and dates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using AutoMapper;
using AutoMapper.Configuration;
using RalmeVia.Entities.Admin;
using RalmeVia.Module.PRPay17.Data;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Module.PRPay17.Data.FileStructure;
using RalmeVia.Module.PRPay17.Mappings.Resolvers;
using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Module.PRPay17.Views.Models;
using RalmeVia.Utils.Extensions;
using Company = RalmeVia.Module.PRPay17.Data.Entities.Company;
using CompanyView = RalmeVia.Module.PRPay17.Views.Models.Company;
using Employee = RalmeVia.Module.PRPay17.Data.Entities.Employee;
using EmployeeView = RalmeVia.Module.PRPay17.Views.Models.Employee;
using IRS940Form = RalmeVia.Module.PRPay17.Data.Entities.IRS940Form;
using IRS941Form = RalmeVia.Module.PRPay17.Data.Entities.IRS941Form;
using LastRunFile = RalmeVia.Module.PRPay17.Data.Entities.LastRunFile;
using Payroll = RalmeVia.Module.PRPay17.Data.Entities.Payroll;
using PayrollHistory = RalmeVia.Module.PRPay17.Data.Entities.PayrollHistory;
using PayrollType = RalmeVia.Module.PRPay17.Data.Entities.PayrollType;

namespace RalmeVia.Module.PRPay17.Mappings
{
    /// <summary>
    ///     Auto mapper configuration
    /// </summary>
    public static class AutoMapperConfig
    {
        /// <summary>
        ///     Load mappings.
        /// </summary>
        public static void Load()
        {
            #region IRS943A

            // A precondition that always returns false means Month is never written when one
            // IRS943AForm is mapped onto another, so the destination keeps its own Month.
            Mapper.CreateMap<IRS943AForm, IRS943AForm>().ForMember(s => s.Month, o => o.PreCondition(d => false));
            // The PDF Month comes from the first entry of Months, so a source needs at least one
            // month for this member to map.
            Mapper.CreateMap<IRS943AForm, IRS943AFormPdf>()
                .ForMember(s => s.Month, o => o.MapFrom(s => s.Months[0].Number));

            #endregion

            #region ImportFiles

            // The client Description is filled from the company Name; other members match by name.
            IMappingExpression<Company, RalmeVia.Entities.Admin.CompanyClient> companyClient =
                Mapper.CreateMap<Company, RalmeVia.Entities.Admin.CompanyClient>();
            companyClient.ForMember(s => s.Description, o => o.MapFrom(s => s.Name));

            IMappingExpression<Company, RalmeVia.Entities.Admin.CompanyClient> kronosClient =
                Mapper.CreateMap<Company, RalmeVia.Entities.Admin.CompanyClient>();
            kronosClient.ForMember(s => s.Description, o => o.MapFrom(s => s.Name));

            #endregion

            
            #region IRF941X

            // The enum becomes its member name, and the next map turns such a name back into the
            // enum, so these two are what AutoMapper uses wherever one side holds
            // IRS941XProcessType and the other a string.
            Mapper.CreateMap<IRS941XProcessType, string>().ConvertUsing(process => process.ToString());
            // Enum.Parse is case-sensitive and throws on null or unknown names, while a numeric
            // string such as "7" parses even if no member has that value.
            Mapper.CreateMap<string, IRS941XProcessType>().ConvertUsing(process => (IRS941XProcessType)Enum.Parse(typeof(IRS941XProcessType), process));
            // ReverseMap also registers ProcessIRS941X to IRS941XForm, so both directions share
            // the conversions above.
            Mapper.CreateMap<IRS941XForm, ProcessIRS941X>()
                .ReverseMap();

            // A null DateWhenErrorsDiscovered becomes DateTime.MinValue, so the PDF shows
            // "0001-01-01" rather than an empty field.
            Mapper.CreateMap<IRS941X, IRS941XPdf>()
                .ForMember(s => s.DateWhenErrorsDiscovered, o => o.MapFrom(s => s.DateWhenErrorsDiscovered.GetValueOrDefault().ToString("yyyy-MM-dd")));
            
            #endregion

            #region IRF944X

            // Same string and enum pair as for 941X, applied to IRS944XProcessType.
            Mapper.CreateMap<IRS944XProcessType, string>().ConvertUsing(process => process.ToString());
            Mapper.CreateMap<string, IRS944XProcessType>().ConvertUsing(process => (IRS944XProcessType)Enum.Parse(typeof(IRS944XProcessType), process));
            Mapper.CreateMap<IRS944XForm, ProcessIRS944X>()
                .ReverseMap();

            Mapper.CreateMap<IRS944X, IRS944XPdf>()
                .ForMember(s => s.DateWhenErrorsDiscovered, o => o.MapFrom(s => s.DateWhenErrorsDiscovered.GetValueOrDefault().ToString("yyyy-MM-dd")));
            #endregion

            #region IRF943X

            // Same pattern for 943X, including the "0001-01-01" result for a missing discovery
            // date.
            Mapper.CreateMap<IRS943XProcessType, string>().ConvertUsing(process => process.ToString());
            Mapper.CreateMap<string, IRS943XProcessType>().ConvertUsing(process => (IRS943XProcessType)Enum.Parse(typeof(IRS943XProcessType), process));
            Mapper.CreateMap<IRS943XForm, ProcessIRS943X>()
                .ReverseMap();

            Mapper.CreateMap<IRS943X, IRS943XPdf>()
                .ForMember(s => s.DateWhenErrorsDiscovered, o => o.MapFrom(s => s.DateWhenErrorsDiscovered.GetValueOrDefault().ToString("yyyy-MM-dd")));
            #endregion

            
            Mapper.CreateMap<Payroll, PayrollHistory>();
            
            #region Conversion Template

            // Enum.GetName turns the stored Type into its name and returns null for a value that
            // is not defined in ConversionTemplateType.
            Mapper.CreateMap<ConversionTemplate, TemplateModel>()
                .ForMember(s => s.Type,
                           o =>
                           o.MapFrom(
                               s =>
                               Enum.GetName(typeof (ConversionTemplateType),
                                            s.Type)))
                .ReverseMap();
            // Id, CreateDateTime and ModifiedDateTime are ignored, so mapping a model onto an
            // existing entity keeps its key and timestamps, and Type is produced by
            // ConversionTemplateTypeResolver.
            Mapper.CreateMap<TemplateModel, ConversionTemplate>()
                .ForMember(m => m.Id, m => m.Ignore())
                .ForMember(m => m.CreateDateTime, m => m.Ignore())
                .ForMember(m => m.ModifiedDateTime, m => m.Ignore())
                .ForMember(m => m.Type, o => o.ResolveUsing<ConversionTemplateTypeResolver>());
            #endregion            

            // The five custom income columns are combined with + into the single Other member, and
            // the next two maps do the same for non-taxable and deduction columns.
            Mapper.CreateMap<PayrollTextImportStructure, PayrollTaxable>()
                .ForMember(s => s.Other, o => o.MapFrom(s => s.CustomIncome1 + s.CustomIncome2 + s.CustomIncome3 + s.CustomIncome4 + s.CustomIncome5));
            Mapper.CreateMap<PayrollTextImportStructure, PayrollNonTaxable>()
                .ForMember(s => s.Other, o => o.MapFrom(s => s.CustomNonTaxable1 + s.CustomNonTaxable2 + s.CustomNonTaxable3 + s.CustomNonTaxable4 + s.CustomNonTaxable5));
            // Deductions add a sixth term, OtherDeductions, to the five custom deduction columns.
            Mapper.CreateMap<PayrollTextImportStructure, PayrollDeductions>()
                .ForMember(s => s.Other, o => o.MapFrom(s => s.CustomDeduction1 + s.CustomDeduction2 + s.CustomDeduction3 + s.CustomDeduction4 + s.CustomDeduction5 + s.OtherDeductions));
            // The totals are derived, not copied: for example Taxable summing to 1000, NonTaxable
            // to 200 and Deductions to 150 gives GrossPay 1200 and NetPay 1050.
            Mapper.CreateMap<Payroll, PayrollTextExportStructure>()
                .ForMember(s => s.TotalTaxable, o => o.MapFrom(s => s.Taxable.Sum()))
                .ForMember(s => s.TotalNonTaxable, o => o.MapFrom(s => s.NonTaxable.Sum()))
                .ForMember(s => s.GrossPay, o => o.MapFrom(s => s.Taxable.Sum() + s.NonTaxable.Sum()))
                .ForMember(s => s.TotalDeductions, o => o.MapFrom(s => s.Deductions.Sum()))
                .ForMember(s => s.NetPay, o => o.MapFrom(s => s.Taxable.Sum() + s.NonTaxable.Sum() - s.Deductions.Sum()));
            // On export the combined Other value lands only in CustomIncome1, so values split
            // across several custom columns on import come back as one figure in the first column.
            Mapper.CreateMap<PayrollTaxable, PayrollTextExportStructure>()
                .ForMember(s => s.CustomIncome1, o => o.MapFrom(s => s.Other));
            Mapper.CreateMap<PayrollNonTaxable, PayrollTextExportStructure>()
                .ForMember(s => s.CustomNonTaxable1, o => o.MapFrom(s => s.Other));
            Mapper.CreateMap<PayrollDeductions, PayrollTextExportStructure>()
                .ForMember(s => s.CustomDeduction1, o => o.MapFrom(s => s.Other));
            // Same combining rules as the text import, applied to the TuChequera import structure.
            Mapper.CreateMap<PayrollTuChequeraImportStructure, PayrollTaxable>()
                .ForMember(s => s.Other, o => o.MapFrom(s => s.CustomIncome1 + s.CustomIncome2 + s.CustomIncome3 + s.CustomIncome4 + s.CustomIncome5));
            Mapper.CreateMap<PayrollTuChequeraImportStructure, PayrollNonTaxable>()
                .ForMember(s => s.Other, o => o.MapFrom(s => s.CustomNonTaxable1 + s.CustomNonTaxable2 + s.CustomNonTaxable3 + s.CustomNonTaxable4 + s.CustomNonTaxable5));
            Mapper.CreateMap<PayrollTuChequeraImportStructure, PayrollDeductions>()
                .ForMember(s => s.Other, o => o.MapFrom(s => s.CustomDeduction1 + s.CustomDeduction2 + s.CustomDeduction3 + s.CustomDeduction4 + s.CustomDeduction5 + s.OtherDeductions));
            // After FormatNumbers the SSN is left-padded with zeros to nine characters, so
            // "1234567" becomes "001234567", while longer values are not cut.
            Mapper.CreateMap<EmployeeTextImportStructure, RalmeVia.Entities.Admin.CompanyClientBrokerEmployee>()
                .ForMember(s => s.SSN, o => o.MapFrom(s => s.SSN.FormatNumbers().PadLeft(9, '0')));
            // IsNewHire is true only when NewEmployeeAct4 is "T" or "Y" in either case, and
            // hyphens are stripped from the zip, so "12345-6789" becomes "123456789".
            Mapper.CreateMap<EmployeeTextImportStructure, Employee>()
                .ForMember(s => s.IsNewHire, o => o.MapFrom(s => s.NewEmployeeAct4.ToUpper() == "T" || s.NewEmployeeAct4.ToUpper() == "Y"))
                .ForMember(s => s.Address1, o => o.MapFrom(s => s.Address1))
                .ForMember(s => s.Address2, o => o.MapFrom(s => s.Address2))
                .ForMember(s => s.Zipcode, o => o.MapFrom(s => s.Zip.Replace("-", string.Empty)));
            // A new Address is built from the view's nested address, with Street feeding
            // AddressLine1, and the next line maps it back the other way.
            Mapper.CreateMap<CompanyView, CompanyClient>().ForMember(s=>s.Address,o=>o.MapFrom(s=> new Address{AddressLine1 = s.Address.Street,City = s.Address.City,State = s.Address.State,Zip = s.Address.Zip}));
            Mapper.CreateMap<CompanyClient, CompanyView>().ForMember(s => s.Address,o=>o.MapFrom(s=> new Views.Models.Address{Street = s.Address.AddressLine1,City = s.Address.City,State = s.Address.State,Zip = s.Address.Zip}));
            // Uses the same nine-digit zero padding of SSN as the text import.
            Mapper.CreateMap<EmployeeView, RalmeVia.Entities.Admin.CompanyClientBrokerEmployee>().ForMember(s => s.SSN,o => o.MapFrom(s => s.SSN.FormatNumbers().PadLeft(9,'0')));
            // A null Address2 becomes an empty string, and Address3 joins city, state and zip with
            // spaces when state or city is present, for example "Town ST 12345"; otherwise it
            // holds the zip alone.
            Mapper.CreateMap<IRS941Form, IRS941FormView>()
                .ForMember(s => s.Address2,o => o.MapFrom(s => !string.IsNullOrEmpty(s.Address2) ? s.Address2 : string.Empty))
                .ForMember(s => s.Address3,o => o.MapFrom(s => !string.IsNullOrEmpty(s.State) ? string.Format(@"{0} {1} {2}", s.City, s.State, s.Zip) : !string.IsNullOrEmpty(s.City) ? string.Format(@"{0} {1} {2}", s.City, s.State, s.Zip) : string.Format(@"{0}", s.Zip)));

            Mapper.CreateMap<CompanyClient, Company>();
            // Names and company code are taken from the related Employee and CompanyClient, so
            // both navigation members have to be loaded before mapping.
            Mapper.CreateMap<Payroll, PayrollView>()
                .ForMember(s => s.FirstName, o => o.MapFrom(s => s.Employee.FirstName))
                .ForMember(s => s.LastName, o => o.MapFrom(s => s.Employee.LastName))
                .ForMember(s => s.CompanyNumberCode, o => o.MapFrom(s => s.CompanyClient.CompanyCode));

            // The ignored members are not taken from Payroll, so a new PayrollHistory keeps its
            // defaults for them and an existing one keeps its current values.
            Mapper.CreateMap<Payroll, PayrollHistory>()
                .ForMember(s => s.HoursTime, o => o.Ignore())
                .ForMember(s => s.UnemploymentState, o => o.Ignore())
                .ForMember(s => s.State, o => o.Ignore())
                .ForMember(s => s.Ssn, o => o.Ignore())
                .ForMember(s => s.FirstName, o => o.Ignore())
                .ForMember(s => s.LastName, o => o.Ignore())
                .ForMember(s => s.Street, o => o.Ignore())
                .ForMember(s => s.City, o => o.Ignore())
                .ForMember(s => s.SickDays, o => o.Ignore());
        }
    }
}
