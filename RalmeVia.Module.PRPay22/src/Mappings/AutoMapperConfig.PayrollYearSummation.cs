/*
 * Declares the maps from one summed-year row (PayrollYearSummationReducer.Result) to each of the
 * four payroll parts: informational, taxable, non-taxable and deductions. The row is flat, with
 * one prefixed column per member, so a caller builds a whole Payroll by mapping the same row four
 * times, once per part. Destination members that have no ForMember here are filled by AutoMapper's
 * usual matching of same-named source members.
 */
using AutoMapper;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Reducers;

namespace RalmeVia.Module.PRPay22.Mappings
{
    public static partial class AutoMapperConfig
    {
        /// <summary>
        /// The maps W2CreateFormsSaga and PayrollYearSummationQueryHandler use to turn a year's
        /// summation row into the parts of a Payroll (Mapper.Map&lt;PayrollYearSummationReducer.Result,
        /// PayrollTaxable&gt;(result)...), which no mapping piece holds: each part's amount comes from
        /// the row's column of that part (Taxable_Wages gives Taxable.Wages).
        /// </summary>
        static void PayrollYearSummationMap()
        {
            // Only CODA401K and Law324 take a column here. Any other informational member gets
            // only what AutoMapper's name matching finds on the row.
            Mapper.CreateMap<PayrollYearSummationReducer.Result, PayrollInformational>()
                .ForMember(d => d.CODA401K, o => o.MapFrom(s => s.Informational_CODA401K))
                .ForMember(d => d.Law324, o => o.MapFrom(s => s.Informational_Law324));

            // Each taxable member takes the Taxable_ column of the same name, with no conversion:
            // a Taxable_Tips of 150 gives Tips of 150.
            Mapper.CreateMap<PayrollYearSummationReducer.Result, PayrollTaxable>()
                .ForMember(d => d.Wages, o => o.MapFrom(s => s.Taxable_Wages))
                .ForMember(d => d.Commissions, o => o.MapFrom(s => s.Taxable_Commissions))
                .ForMember(d => d.Allowances, o => o.MapFrom(s => s.Taxable_Allowances))
                .ForMember(d => d.Tips, o => o.MapFrom(s => s.Taxable_Tips))
                .ForMember(d => d.Other, o => o.MapFrom(s => s.Taxable_Other));

            // NonTaxable_ columns feed the non-taxable members in the same way. N401Income keeps
            // its N prefix, as in the column name NonTaxable_N401Income.
            Mapper.CreateMap<PayrollYearSummationReducer.Result, PayrollNonTaxable>()
                .ForMember(d => d.N401Income, o => o.MapFrom(s => s.NonTaxable_N401Income))
                .ForMember(d => d.OtherRetirement, o => o.MapFrom(s => s.NonTaxable_OtherRetirement))
                .ForMember(d => d.Reimbursement, o => o.MapFrom(s => s.NonTaxable_Reimbursement))
                .ForMember(d => d.Cafeteria, o => o.MapFrom(s => s.NonTaxable_Cafeteria))
                .ForMember(d => d.HealthPlan, o => o.MapFrom(s => s.NonTaxable_HealthPlan))
                .ForMember(d => d.CharityContribution, o => o.MapFrom(s => s.NonTaxable_CharityContribution))
                .ForMember(d => d.SavingProgram, o => o.MapFrom(s => s.NonTaxable_SavingProgram));

            // TotalWeeks is the only member converted: the row's column is cast to int, so a
            // fractional sum such as 12.5 becomes 12. Every other deduction keeps the column's
            // value as it is.
            Mapper.CreateMap<PayrollYearSummationReducer.Result, PayrollDeductions>()
                .ForMember(d => d.Withholding, o => o.MapFrom(s => s.Deductions_Withholding))
                .ForMember(d => d.SocialSecurity, o => o.MapFrom(s => s.Deductions_SocialSecurity))
                .ForMember(d => d.Medicare, o => o.MapFrom(s => s.Deductions_Medicare))
                .ForMember(d => d.MedicarePlus, o => o.MapFrom(s => s.Deductions_MedicarePlus))
                .ForMember(d => d.FICA, o => o.MapFrom(s => s.Deductions_FICA))
                .ForMember(d => d.Disability, o => o.MapFrom(s => s.Deductions_Disability))
                .ForMember(d => d.Chauffeur, o => o.MapFrom(s => s.Deductions_Chauffeur))
                .ForMember(d => d.TotalWeeks, o => o.MapFrom(s => (int)s.Deductions_TotalWeeks))
                .ForMember(d => d.Other, o => o.MapFrom(s => s.Deductions_Other));
        }
    }
}
