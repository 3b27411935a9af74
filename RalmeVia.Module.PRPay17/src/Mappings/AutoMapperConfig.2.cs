/*
 * Registers AutoMapper type maps on the static Mapper for payroll, contractor and payment data. It
 * also registers string converters that pull single values out of informative form data. It first
 * installs a decimal converter and two profiles, then declares inline maps between entities,
 * edit/new models, a yearly reducer result and report models. Several maps hand members to
 * resolvers instead of copying them, and many ignore keys, company data and nested groups.
 * Configure has to run before any Mapper.Map call that relies on these pairs.
 */
using AutoMapper;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Module.PRPay17.Data.Reducers;
using RalmeVia.Module.PRPay17.Mappings.Resolvers;
using RalmeVia.Module.PRPay17.Mappings.Resolvers.Payment;
using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Utils.AutoMapper;

namespace RalmeVia.Module.PRPay17.Mappings
{
    public static class AutoMapperConfig
    {
        /// <summary>
        /// Only registers configuration and maps nothing itself. Every map is added to the static
        /// Mapper, so the registrations are shared by the whole process.
        /// </summary>
        public static void Configure()
        {
            // Any decimal to decimal conversion performed through Mapper goes through
            // DecimalTypeConverter instead of being a plain copy.
            Mapper.CreateMap<decimal, decimal>()
                  .ConvertUsing(new DecimalTypeConverter());

            // The two profiles add their own maps to the same static configuration before the
            // inline maps below are declared.
            Mapper.AddProfile<ProfileEntityToModel>();
            Mapper.AddProfile<ProfileModelToCommand>();


            // Going from entity to new-payroll model, the identity, period and company display
            // fields are left unset, so a caller has to fill PayrollId, Month, Year, CompanyEIN
            // and CompanyName afterwards.
            Mapper.CreateMap<Payroll, PayrollNewModel>()
                .ForMember(m => m.PayrollId, o => o.Ignore())
                .ForMember(m => m.Month, o => o.Ignore())
                .ForMember(m => m.Year, o => o.Ignore())
                .ForMember(m => m.CompanyEIN, o => o.Ignore())
                .ForMember(m => m.CompanyName, o => o.Ignore());

            // Id is never copied, so a mapped-onto entity keeps its key. CompanyId is computed by
            // PayrollCompanyIdResolver, not copied by name. The four nested groups are not built
            // here and stay at whatever the destination already holds.
            Mapper.CreateMap<PayrollNewModel, Payroll>()
                  .ForMember(m => m.Id, o => o.Ignore())
                  .ForMember(m => m.CompanyId, o => o.ResolveUsing<PayrollCompanyIdResolver>())
                  .ForMember(m => m.Informational, o => o.Ignore())
                  .ForMember(m => m.Taxable, o => o.Ignore())
                  .ForMember(m => m.NonTaxable, o => o.Ignore())
                  .ForMember(m => m.Deductions, o => o.Ignore());


            // Flattens the nested Taxable, Deductions, Informational and NonTaxable groups of the
            // entity into the edit model's separate underscore-named properties.
            Mapper.CreateMap<Payroll, PayrollEditModel>()
                  .ForMember(m => m.Taxable_Allowances, o => o.MapFrom(s => s.Taxable.Allowances))
                  .ForMember(m => m.Taxable_Wages, o => o.MapFrom(s => s.Taxable.Wages))
                  .ForMember(m => m.Taxable_Commissions, o => o.MapFrom(s => s.Taxable.Commissions))
                  .ForMember(m => m.Taxable_Tips, o => o.MapFrom(s => s.Taxable.Tips))
                  .ForMember(m => m.PayDate, o => o.MapFrom(s => s.PayDate))
                  .ForMember(m => m.Deductions_Chauffeur, o => o.MapFrom(s => s.Deductions.Chauffeur))
                  .ForMember(m => m.Deductions_Disability, o => o.MapFrom(s => s.Deductions.Disability))
                  .ForMember(m => m.Deductions_Medicare, o => o.MapFrom(s => s.Deductions.Medicare))
                  .ForMember(m => m.Deductions_Withholding, o => o.MapFrom(s => s.Deductions.Withholding))
                  .ForMember(m => m.Deductions_SocialSecurity, o => o.MapFrom(s => s.Deductions.SocialSecurity))
                  .ForMember(m => m.Deductions_Other, o => o.MapFrom(s => s.Deductions.Other))
                  .ForMember(m => m.Informational_CODA401K, o => o.MapFrom(s => s.Informational.CODA401K))
                  .ForMember(m => m.Informational_Law324, o => o.MapFrom(s => s.Informational.Law324))
                  .ForMember(m => m.NonTaxableSavingProgram401k, o => o.MapFrom(s => s.NonTaxable.N401Income))
                  .ForMember(m => m.NonTaxableHealthPlanEmployee, o => o.MapFrom(s => s.NonTaxable.OtherRetirement))
                  .ForMember(m => m.NonTaxableHealthPlanCompany, o => o.MapFrom(s => s.NonTaxable.Reimbursement))
                  .ForMember(m => m.NonTaxableSavingProgram529, o => o.MapFrom(s => s.NonTaxable.Cafeteria))
                  .ForMember(m => m.EmployeeId, o => o.MapFrom(s => s.EmployeeId));

            // Only top-level members are written back to the entity. The flattened group values on
            // the edit model are not unflattened into Taxable, Deductions, Informational or
            // NonTaxable by this map, and Id is preserved.
            Mapper.CreateMap<PayrollEditModel, Payroll>()
                  .ForMember(m => m.Id, o => o.Ignore())
                  .ForMember(m => m.Informational, o => o.Ignore())
                  .ForMember(m => m.Taxable, o => o.Ignore())
                  .ForMember(m => m.NonTaxable, o => o.Ignore())
                  .ForMember(m => m.Deductions, o => o.Ignore());

            // Copying an edit model into a new model leaves PayrollId, Month, Year and CompanyId
            // unset on the target.
            Mapper.CreateMap<PayrollEditModel, PayrollNewModel>()
                  .ForMember(m => m.PayrollId, o => o.Ignore())
                  .ForMember(m => m.Month, o => o.Ignore())
                  .ForMember(m => m.Year, o => o.Ignore())
                  .ForMember(m => m.CompanyId, o => o.Ignore());

            // Turns the yearly summation result into the summary model. The four Taxables totals
            // are not filled by this map.
            Mapper.CreateMap<PayrollYearSummationReducer.Result, PayrollSummationModel>()
                  .ForMember(m => m.Taxables_Allowance, o => o.Ignore())
                  .ForMember(m => m.Taxables_Wage, o => o.Ignore())
                  .ForMember(m => m.Taxables_Commissions, o => o.Ignore())
                  .ForMember(m => m.Taxables_Tips, o => o.Ignore())
                  .ForMember(m => m.Deductions_Chauffeur, o => o.MapFrom(s => s.Deductions_Chauffeur))
                  .ForMember(m => m.Deductions_Disability, o => o.MapFrom(s => s.Deductions_Disability))
                  .ForMember(m => m.Deductions_FICA, o => o.MapFrom(s => s.Deductions_FICA))
                  .ForMember(m => m.Deductions_Medicare, o => o.MapFrom(s => s.Deductions_Medicare))
                  .ForMember(m => m.Deductions_MedicarePlus, o => o.MapFrom(s => s.Deductions_MedicarePlus))
                  .ForMember(m => m.Deductions_SocialSecurity, o => o.MapFrom(s => s.Deductions_SocialSecurity))
                  .ForMember(m => m.Deductions_TotalWeeks, o => o.MapFrom(s => s.Deductions_TotalWeeks))
                  .ForMember(m => m.Deductions_Withholding, o => o.MapFrom(s => s.Deductions_Withholding))
                  .ForMember(m => m.Deductions_Other, o => o.MapFrom(s => s.Deductions_Other))
                  .ForMember(m => m.Informational_CODA401K, o => o.MapFrom(s => s.Informational_CODA401K))
                  .ForMember(m => m.Informational_Law324, o => o.MapFrom(s => s.Informational_Law324))
                  .ForMember(m => m.NonTaxableSavingProgram401k, o => o.MapFrom(s => s.NonTaxable_SavingProgram))
                  .ForMember(m => m.NonTaxableSavingProgram529, o => o.MapFrom(s => s.NonTaxable_HealthPlan));

            // Only the shared personal fields pass between the edit and new contractor models.
            // ContractorId, CompanyId, EIN and EmploymentType are ignored in this direction and in
            // the reverse map below.
            Mapper.CreateMap<ContractorEditModel, ContractorNewModel>()
                  .ForMember(m => m.ContractorId, o => o.Ignore())
                  .ForMember(m => m.CompanyId, o => o.Ignore())
                  .ForMember(m => m.EIN, o => o.Ignore())
                  .ForMember(m => m.EmploymentType, o => o.Ignore());

            Mapper.CreateMap<ContractorNewModel, ContractorEditModel>()
                  .ForMember(m => m.ContractorId, o => o.Ignore())
                  .ForMember(m => m.CompanyId, o => o.Ignore())
                  .ForMember(m => m.EIN, o => o.Ignore())
                  .ForMember(m => m.EmploymentType, o => o.Ignore());

            // A null SecondLastName becomes an empty string. WaiverType None becomes null and any
            // other waiver value is passed through, so a contractor with WaiverTypeId None yields
            // WaiverType null.
            Mapper.CreateMap<Contractor, ContractorCreateModel>()
                  .ForMember(m => m.SecondLastName, o => o.MapFrom(s => s.SecondLastName ?? string.Empty))
                  .ForMember(m => m.WaiverType, o => o.MapFrom(s => s.WaiverTypeId == WaiverType.None ? null : s.WaiverTypeId));

            // Mapping an edit model onto an existing contractor keeps its Id, Country and Payments
            // collection untouched.
            Mapper.CreateMap<ContractorEditModel, Contractor>()
                  .ForMember(m => m.Id, o => o.Ignore())
                  .ForMember(m => m.Country, o => o.Ignore())
                  .ForMember(m => m.Payments, o => o.Ignore());

            // The company and contractor display fields, the cancel flag and the creation date are
            // not taken from the entity and must be filled separately. Informative is produced by
            // InformativeResolver.
            Mapper.CreateMap<Payment, PaymentNewModel>()
                  .ForMember(m => m.PaymentID, o => o.Ignore())
                  .ForMember(m => m.CompanyId, o => o.Ignore())
                  .ForMember(m => m.CompanyEIN, o => o.Ignore())
                  .ForMember(m => m.CompanyName, o => o.Ignore())
                  .ForMember(m => m.ContractorId, o => o.Ignore())
                  .ForMember(m => m.ContractorType, o => o.Ignore())
                  .ForMember(m => m.ContractorName, o => o.Ignore())
                  .ForMember(m => m.ContractorSecondLastName, o => o.Ignore())
                  .ForMember(m => m.ContractorEIN, o => o.Ignore())
                  .ForMember(m => m.ContractorAddress, o => o.Ignore())
                  .ForMember(m => m.ContractorCity, o => o.Ignore())
                  .ForMember(m => m.ContractorState, o => o.Ignore())
                  .ForMember(m => m.ContractorZipCode, o => o.Ignore())
                  .ForMember(m => m.ContractorIsForeign, o => o.Ignore())
                  .ForMember(m => m.ContractorCountry, o => o.Ignore())
                  .ForMember(m => m.Informative, o => o.ResolveUsing<InformativeResolver>())
                  .ForMember(m => m.Cancelled, o => o.Ignore())
                  .ForMember(m => m.CreatedDate, o => o.Ignore());

            // The reverse direction uses a different resolver, InformativeModelResolver, to turn
            // the model's Informative back into the entity's form.
            Mapper.CreateMap<PaymentNewModel, Payment>()
                  .ForMember(m => m.Informative, o => o.ResolveUsing<InformativeModelResolver>());

            // The edit model gets the payment's own fields, but the contractor detail fields
            // listed here are left unset. Informative again goes through InformativeResolver.
            Mapper.CreateMap<Payment, PaymentEditModel>()
                  .ForMember(m => m.ContractorSecondLastName, o => o.Ignore())
                  .ForMember(m => m.ContractorEIN, o => o.Ignore())
                  .ForMember(m => m.ContractorAddress, o => o.Ignore())
                  .ForMember(m => m.ContractorCity, o => o.Ignore())
                  .ForMember(m => m.ContractorState, o => o.Ignore())
                  .ForMember(m => m.ContractorZipCode, o => o.Ignore())
                  .ForMember(m => m.ContractorIsForeign, o => o.Ignore())
                  .ForMember(m => m.Informative, o => o.ResolveUsing<InformativeResolver>());



            // Same resolver choice as the new-model direction, so both edit and new models rebuild
            // Informative the same way when written to a Payment.
            Mapper.CreateMap<PaymentEditModel, Payment>()
                .ForMember(m => m.Informative, o => o.ResolveUsing<InformativeModelResolver>());

            // Copying between the two payment models also passes Informative through
            // InformativeModelResolver, not by direct assignment.
            Mapper.CreateMap<PaymentEditModel, PaymentNewModel>()
                  .ForMember(m => m.Informative, o => o.ResolveUsing<InformativeModelResolver>());

            // decimal.Truncate drops the fractional part toward zero before formatting, so 12.75
            // becomes "12" and -3.9 becomes "-3".
            Mapper.CreateMap<I480_6AB, string>()
                  .ConvertUsing(o => decimal.Truncate(o.DividendsPercent).ToString());

            Mapper.CreateMap<I480_6C, string>()
                  .ConvertUsing(o => decimal.Truncate(o.DividendsPercent).ToString());

            // Formats RoyaltiesPercent with the same truncation, for example 7.5 becomes "7".
            Mapper.CreateMap<I480_6C, string>()
                  .ConvertUsing(o => decimal.Truncate(o.RoyaltiesPercent).ToString());

            // Maps
            Mapper.CreateMap<PaymentReportModel, string>()
                  .ConvertUsing(o => o.CompanyEIN);

            // Trim removes surrounding whitespace from ContractorName, and it throws a
            // NullReferenceException if the name is null.
            Mapper.CreateMap<PaymentReportModel, string>()
                  .ConvertUsing(o => o.ContractorName.Trim());

            // Wraps a report row so its Informative is built by the same InformativeResolver the
            // Payment maps use. The string converters below read from that result.
            Mapper.CreateMap<PaymentReportModel, IntermediateInformativeModel>()
                  .ForMember(m => m.Informative, o => o.ResolveUsing<InformativeResolver>());

            // Informative
            Mapper.CreateMap<IntermediateInformativeModel, string>()
                  .ConvertUsing(o => ((I480_6ABViewModel)o.Informative).AmountPaid.PaymentsIndividual);

            Mapper.CreateMap<IntermediateInformativeModel, string>()
                  .ConvertUsing(o => ((I480_6ABViewModel)o.Informative).AmountPaid.PaymentsCorporation);

            Mapper.CreateMap<IntermediateInformativeModel, string>()
                  .ConvertUsing(o => ((I480_6ABViewModel)o.Informative).AmountPaid.Commissions);

            Mapper.CreateMap<IntermediateInformativeModel, string>()
                  .ConvertUsing(o => ((I480_6ABViewModel)o.Informative).AmountPaid.Rents);

            Mapper.CreateMap<IntermediateInformativeModel, string>()
                  .ConvertUsing(o => ((I480_6ABViewModel)o.Informative).AmountPaid.DividendsNoWithholding);

            Mapper.CreateMap<IntermediateInformativeModel, string>()
                  .ConvertUsing(o => ((I480_6ABViewModel)o.Informative).AmountPaid.CapitalGainDistributions);

            Mapper.CreateMap<IntermediateInformativeModel, string>()
                  .ConvertUsing(o => ((I480_6ABViewModel)o.Informative).AmountPaid.DebtDischarge);

            Mapper.CreateMap<IntermediateInformativeModel, string>()
                  .ConvertUsing(o => ((I480_6ABViewModel)o.Informative).AmountPaid.DividendsAct142017);

            Mapper.CreateMap<IntermediateInformativeModel, string>()
                  .ConvertUsing(o => ((I480_6ABViewModel)o.Informative).AmountPaid.OtherPayments);

            Mapper.CreateMap<IntermediateInformativeModel, string>()
                  .ConvertUsing(o => ((I480_6ABViewModel)o.Informative).AmountPaid.GrossProceeds);

            Mapper.CreateMap<IntermediateInformativeModel, string>()
                  .ConvertUsing(o => ((I480_6ABViewModel)o.Informative).AmountPaid.Total);

            Mapper.CreateMap<IntermediateInformativeModel, string>()
                  .ConvertUsing(o => ((I480_6ABViewModel)o.Informative).AmountPaid.PaymentsJudicial);

            Mapper.CreateMap<IntermediateInformativeModel, string>()
                  .ConvertUsing(o => ((I480_6ABViewModel)o.Informative).AmountPaid.DividendsWithhold10);

            Mapper.CreateMap<IntermediateInformativeModel, string>()
                  .ConvertUsing(o => ((I480_6ABViewModel)o.Informative).AmountPaid.DividendsWithhold15);

            Mapper.CreateMap<IntermediateInformativeModel, string>()
                  .ConvertUsing(o => ((I480_6ABViewModel)o.Informative).AmountPaid.DividendsIndustrial);

            Mapper.CreateMap<IntermediateInformativeModel, string>()
                  .ConvertUsing(o => ((I480_6ABViewModel)o.Informative).AmountPaid.InterestSection04);

            Mapper.CreateMap<IntermediateInformativeModel, string>()
                  .ConvertUsing(o => ((I480_6ABViewModel)o.Informative).AmountPaid.InterestSection05B);

            Mapper.CreateMap<IntermediateInformativeModel, string>()
                  .ConvertUsing(o => ((I480_6ABViewModel)o.Informative).AmountPaid.CompensationPaidSport);

            // From here on the values come from AmountWithheld, not AmountPaid, with the same cast
            // and the same null behavior as above.
            Mapper.CreateMap<IntermediateInformativeModel, string>()
                  .ConvertUsing(o => ((I480_6ABViewModel)o.Informative).AmountWithheld.PaymentsIndividual);

            Mapper.CreateMap<IntermediateInformativeModel, string>()
                  .ConvertUsing(o => ((I480_6ABViewModel)o.Informative).AmountWithheld.PaymentsCorporation);

            Mapper.CreateMap<IntermediateInformativeModel, string>()
                  .ConvertUsing(o => ((I480_6ABViewModel)o.Informative).AmountWithheld.PaymentsJudicial);

            // Reads the withheld amount for the ten-percent dividends field, again returned
            // without any formatting.
            Mapper.CreateMap<IntermediateInformativeModel, string>()
                  .ConvertUsing(o => ((I480_6ABViewModel)o.Informative).AmountWithheld.DividendsWithhold10);
        }
    }
}
