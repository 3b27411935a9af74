/*
 * Registers the payroll and contractor mappings on AutoMapper's static Mapper, so Configure must
 * run before any Mapper.Map call for these type pairs. Incoming payroll models are turned into
 * Payroll entities by building the "employees/{id}" key from the numeric employee id. Payroll
 * entities going out take the numeric id back from that key and get flattened into a totals
 * response with summed groups. Year summation reducer results are copied field by field, and
 * contractors are mapped both ways with a few null and enum conversions.
 */
using System;
using System.Linq;
using AutoMapper;
using RalmeVia.Module.PRPay16.Data.Entities;
using RalmeVia.Module.PRPay16.Data.Reducers;
using RalmeVia.Module.PRPay16.Mappings.Resolvers;
using RalmeVia.Module.PRPay16.Models;
using RalmeVia.Module.PRPay16.Data.Enums;

namespace RalmeVia.Module.PRPay16.Mappings
{
    public static partial class AutoMapperConfig
    {
        /// <summary>
        /// Every mapping here is global to the process, because it is registered through the static
        /// Mapper rather than a configuration instance.
        /// </summary>
        public static void Configure()
        {
            // Id and CompanyId are ignored, so they keep whatever the destination Payroll already
            // holds, and nothing from the edit model can overwrite them. EmployeeId is rebuilt as
            // a key, so an EmployeeId of 42 becomes "employees/42".
            Mapper.CreateMap<PayrollEditModel, Payroll>()
                    .ForMember(x => x.Id, m => m.Ignore())
                    .ForMember(x => x.CompanyId, m => m.Ignore())
                    .ForMember(x => x.EmployeeId, m => m.MapFrom(s => string.Format("employees/{0}", s.EmployeeId)))
                    .ForMember(x => x.EmployeeNumericId, m => m.Ignore())
                    .ForMember(x => x.NumericId, m => m.Ignore())
                    .ForMember(x => x.ModificationStatus, m => m.Ignore());

            // Unlike the edit mapping, CompanyId here is filled by PayrollCompanyIdResolver rather
            // than taken from the model. EmployeeId gets the same "employees/{id}" key format as
            // in the edit mapping.
            Mapper.CreateMap<PayrollNewModel, Payroll>()
                    .ForMember(x => x.Id, m => m.Ignore())
                    .ForMember(x => x.CompanyId, m => m.ResolveUsing<PayrollCompanyIdResolver>())
                    .ForMember(x => x.EmployeeId, m => m.MapFrom(s => string.Format("employees/{0}", s.EmployeeId)))
                    .ForMember(x => x.EmployeeNumericId, m => m.Ignore())
                    .ForMember(x => x.NumericId, m => m.Ignore())
                    .ForMember(x => x.ModificationStatus, m => m.Ignore());

            // Payroll-to-Payroll map that names only NumericId explicitly. Every other member is
            // left to AutoMapper's same-name convention.
            Mapper.CreateMap<Payroll, Payroll>()
                .ForMember(x => x.NumericId, m => m.MapFrom(s => s.NumericId));

            // Id, CompanyId and EmployeeId are ignored, so the destination keeps its own values
            // for them. EmployeeNumericId is parsed from the second '/'-separated segment of the
            // source key, so "employees/42" gives 42. A key with no '/' throws
            // IndexOutOfRangeException, and a non-numeric segment throws FormatException.
            Mapper.CreateMap<Payroll, Payroll>()
                .ForMember(x => x.Id, m => m.Ignore())
                .ForMember(x => x.CompanyId, m => m.Ignore())
                .ForMember(x => x.EmployeeId, m => m.Ignore())
                .ForMember(x => x.EmployeeNumericId, m => m.MapFrom(s => Convert.ToInt64(s.EmployeeId.Split('/')[1])))
                .ForMember(x => x.NumericId, m => m.MapFrom(s => s.NumericId))
                .ForMember(x => x.ModificationStatus, m => m.Ignore());

            // The totals come from the Sum() of each group on the entity. TotalIncome adds taxable
            // and non-taxable, so taxable parts of 1000 and non-taxable parts of 200 give 1200.
            // Deductions are summed on their own and are not subtracted from income. The
            // Group_Field members then flatten the individual nested values into the response.
            Mapper.CreateMap<Payroll, PayrollTotalsResponse>()
                .ForMember(x => x.EmployeeNumericId, m => m.MapFrom(s => Convert.ToInt64(s.EmployeeId.Split('/')[1])))
                .ForMember(x => x.TotalTaxable, m => m.MapFrom(s => s.Taxable.Sum()))
                .ForMember(x => x.TotalIncome, m => m.MapFrom(s => s.Taxable.Sum() + s.NonTaxable.Sum()))
                .ForMember(x => x.TotalDeductions, m => m.MapFrom(s => s.Deductions.Sum()))

                .ForMember(x => x.Taxable_Wages, o => o.MapFrom(s => s.Taxable.Wages))
                .ForMember(x => x.Taxable_Commissions, o => o.MapFrom(s => s.Taxable.Commissions))
                .ForMember(x => x.Taxable_Allowances, o => o.MapFrom(s => s.Taxable.Allowances))
                .ForMember(x => x.Taxable_Tips, o => o.MapFrom(s => s.Taxable.Tips))
                .ForMember(x => x.PayDate, o => o.MapFrom(s => s.PayDate))

                .ForMember(x => x.NonTaxable_Cafeteria, o => o.MapFrom(s => s.NonTaxable.Cafeteria))
                .ForMember(x => x.NonTaxable_Reimbursement, o => o.MapFrom(s => s.NonTaxable.Reimbursement))
                .ForMember(x => x.NonTaxable_OtherRetirement, o => o.MapFrom(s => s.NonTaxable.OtherRetirement))
                .ForMember(x => x.NonTaxable_N401Income, o => o.MapFrom(s => s.NonTaxable.N401Income))

                .ForMember(x => x.Informational_CODA401K, o => o.MapFrom(s => s.Informational.CODA401K))
                .ForMember(x => x.Informational_Law324, o => o.MapFrom(s => s.Informational.Law324))

                .ForMember(x => x.Deductions_Withholding, o => o.MapFrom(s => s.Deductions.Withholding))
                .ForMember(x => x.Deductions_SocialSecurity, o => o.MapFrom(s => s.Deductions.SocialSecurity))
                .ForMember(x => x.Deductions_Medicare, o => o.MapFrom(s => s.Deductions.Medicare))
                .ForMember(x => x.Deductions_Disability, o => o.MapFrom(s => s.Deductions.Disability))
                .ForMember(x => x.Deductions_Chauffeur, o => o.MapFrom(s => s.Deductions.Chauffeur))
                .ForMember(x => x.Deductions_Other, o => o.MapFrom(s => s.Deductions.Other));

            // Maps a reducer result onto the same type, copying company, employee and every listed
            // Taxable, NonTaxable, Informational and Deductions field one to one. Any field added
            // to Result must be covered either here or by the same-name convention.
            Mapper.CreateMap<PayrollYearSummationReducer.Result, PayrollYearSummationReducer.Result>()
                .ForMember(x => x.CompanyId, m => m.MapFrom(s => s.CompanyId))
                .ForMember(x => x.EmployeeId, m => m.MapFrom(s => s.EmployeeId))

                .ForMember(x => x.Taxable_Wages, o => o.MapFrom(s => s.Taxable_Wages))
                .ForMember(x => x.Taxable_Commissions, o => o.MapFrom(s => s.Taxable_Commissions))
                .ForMember(x => x.Taxable_Allowances, o => o.MapFrom(s => s.Taxable_Allowances))
                .ForMember(x => x.Taxable_Tips, o => o.MapFrom(s => s.Taxable_Tips))
                .ForMember(x => x.Taxable_Other, o => o.MapFrom(s => s.Taxable_Other))

                .ForMember(x => x.NonTaxable_Cafeteria, o => o.MapFrom(s => s.NonTaxable_Cafeteria))
                .ForMember(x => x.NonTaxable_Reimbursement, o => o.MapFrom(s => s.NonTaxable_Reimbursement))
                .ForMember(x => x.NonTaxable_OtherRetirement, o => o.MapFrom(s => s.NonTaxable_OtherRetirement))
                .ForMember(x => x.NonTaxable_N401Income, o => o.MapFrom(s => s.NonTaxable_N401Income))
                .ForMember(x => x.NonTaxable_CharityContribution, o => o.MapFrom(s => s.NonTaxable_CharityContribution))
                .ForMember(x => x.NonTaxable_SavingProgram, o => o.MapFrom(s => s.NonTaxable_SavingProgram))
                .ForMember(x => x.NonTaxable_HealthPlan, o => o.MapFrom(s => s.NonTaxable_HealthPlan))

                .ForMember(x => x.Informational_CODA401K, o => o.MapFrom(s => s.Informational_CODA401K))
                .ForMember(x => x.Informational_Law324, o => o.MapFrom(s => s.Informational_Law324))

                .ForMember(x => x.Deductions_Withholding, o => o.MapFrom(s => s.Deductions_Withholding))
                .ForMember(x => x.Deductions_SocialSecurity, o => o.MapFrom(s => s.Deductions_SocialSecurity))
                .ForMember(x => x.Deductions_Medicare, o => o.MapFrom(s => s.Deductions_Medicare))
                .ForMember(x => x.Deductions_MedicarePlus, o => o.MapFrom(s => s.Deductions_MedicarePlus))
                .ForMember(x => x.Deductions_FICA, o => o.MapFrom(s => s.Deductions_FICA))
                .ForMember(x => x.Deductions_Disability, o => o.MapFrom(s => s.Deductions_Disability))
                .ForMember(x => x.Deductions_Chauffeur, o => o.MapFrom(s => s.Deductions_Chauffeur))
                .ForMember(x => x.Deductions_TotalWeeks, o => o.MapFrom(s => s.Deductions_TotalWeeks))
                .ForMember(x => x.Deductions_Other, o => o.MapFrom(s => s.Deductions_Other));

            // EmployeeNumericId is taken from the key the same way as in the Payroll-to-Payroll
            // map, with the same exceptions on a malformed key. Id, CompanyId, EmployeeId and
            // ModificationStatus are ignored on the model.
            Mapper.CreateMap<Payroll, PayrollNewModel>()
                 .ForMember(x => x.Id, m => m.Ignore())
                 .ForMember(x => x.CompanyId, m => m.Ignore())
                 .ForMember(x => x.EmployeeId, m => m.Ignore())
                 .ForMember(x => x.EmployeeNumericId, m => m.MapFrom(s => Convert.ToInt64(s.EmployeeId.Split('/')[1])))
                 .ForMember(x => x.ModificationStatus, m => m.Ignore());

            // Maps NumericId straight across from the entity to the new-payroll model.
            Mapper.CreateMap<Payroll, PayrollNewModel>()
                .ForMember(x => x.NumericId, m => m.MapFrom(s => s.NumericId));

            // A null SecondLastName becomes an empty string, and CompanyNumericId is parsed from
            // the text after the first '/' in CompanyId. WaiverType.None maps to null, so only a
            // real waiver type reaches the model.
            Mapper.CreateMap<Contractor, ContractorEditModel>()
                .ForMember(x => x.NumericId, m => m.MapFrom(s => s.NumericId))
                .ForMember(x => x.SecondLastName, m => m.MapFrom(s => s.SecondLastName ?? string.Empty))
                .ForMember(x => x.CompanyNumericId, m => m.MapFrom(s => Convert.ToInt64(s.CompanyId.Split('/')[1])))
                .ForMember(x => x.WaiverType, m => m.MapFrom(s => (s.WaiverTypeId == WaiverType.None) ? null : s.WaiverTypeId));

            // NumericId is ignored, so mapping an edit model onto an existing Contractor keeps
            // that contractor's NumericId unchanged.
            Mapper.CreateMap<ContractorEditModel, Contractor>()
                .ForMember(x => x.NumericId, m => m.Ignore());

        }
    }
}
