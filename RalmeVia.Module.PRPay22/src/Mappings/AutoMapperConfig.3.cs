/*
 * Registers AutoMapper maps between the payroll, contractor and payment entities and their edit,
 * new and report models. In the entity-to-model direction it flattens the nested Taxable,
 * NonTaxable, Informational and Deductions groups of a Payroll into underscore-named flat fields.
 * In the model-to-entity direction it ignores identity, ownership and audit members, so mapping a
 * form model never writes them. Informative data passes through resolvers and an intermediate
 * model whose percentage fields are strings. Configure must be run on the configuration before any
 * of these type pairs are mapped.
 */
using AutoMapper;
using RalmeVia.Data;

namespace RalmeVia.Module.PRPay22.Mappings
{
  using System.Linq;

  using RalmeVia.Module.PRPay22.Data.Entities;
  using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;
  using RalmeVia.Module.PRPay22.Data.Enums;
  using RalmeVia.Module.PRPay22.Data.Reducers;
  using RalmeVia.Module.PRPay22.Models.Contractor;
  using RalmeVia.Module.PRPay22.Models.I480;
  using RalmeVia.Module.PRPay22.Models.Payment;
  using RalmeVia.Module.PRPay22.Models.Payroll;
  using RalmeVia.Module.PRPay22.Models.Reports.Contractor;

  using RalmeVia.Module.PRPay22.Mappings.Resolvers;
  using RalmeVia.Module.PRPay22.Mappings.Resolvers.Payment;

  public static partial class AutoMapperConfig
  {
    /// <summary>
    /// Each CreateMap call registers one source/destination pair. Ignore leaves that destination
    /// member untouched, at its default for a new object or as it was for an existing one.
    /// ResolveUsing hands the member to the named resolver class instead of a lambda.
    /// </summary>
    public static void Configure(AutoMapper.IConfiguration config)
    {
      // Flattens each nested group into its prefixed field, for example Taxable.Wages into
      // Taxable_Wages. Seven model fields have no source in Payroll and are ignored, so they keep
      // the model's defaults. TotalCompensation adds the Taxable and NonTaxable group sums and
      // leaves out Informational. For example, if Taxable.Sum() is 1200 and NonTaxable.Sum() is
      // 50, TotalCompensation is 1250. TotalDeductions is Deductions.Sum() alone.
      config.CreateMap<Payroll, PayrollEditModel>()
        .ForMember(m => m.Taxable_Wages, o => o.MapFrom(s => s.Taxable.Wages))
        .ForMember(m => m.Taxable_Commissions, o => o.MapFrom(s => s.Taxable.Commissions))
        .ForMember(m => m.Taxable_Allowances, o => o.MapFrom(s => s.Taxable.Allowances))
        .ForMember(m => m.Taxable_Tips, o => o.MapFrom(s => s.Taxable.Tips))
        .ForMember(m => m.Taxable_Other, o => o.Ignore())
        .ForMember(m => m.NonTaxable_N401Income, o => o.MapFrom(s => s.NonTaxable.N401Income))
        .ForMember(m => m.NonTaxable_OtherRetirement, o => o.MapFrom(s => s.NonTaxable.OtherRetirement))
        .ForMember(m => m.NonTaxable_Reimbursement, o => o.MapFrom(s => s.NonTaxable.Reimbursement))
        .ForMember(m => m.NonTaxable_Cafeteria, o => o.MapFrom(s => s.NonTaxable.Cafeteria))
        .ForMember(m => m.NonTaxable_CharityContribution, o => o.Ignore())
        .ForMember(m => m.NonTaxable_SavingProgram, o => o.Ignore())
        .ForMember(m => m.NonTaxable_HealthPlan, o => o.Ignore())
        .ForMember(m => m.Informational_CODA401K, o => o.MapFrom(s => s.Informational.CODA401K))
        .ForMember(m => m.Informational_Law324, o => o.MapFrom(s => s.Informational.Law324))
        .ForMember(m => m.Informational_Law324A, o => o.MapFrom(s => s.Informational.Law324A))
        .ForMember(m => m.Informational_Law324B, o => o.MapFrom(s => s.Informational.Law324B))
        .ForMember(m => m.Deductions_Withholding, o => o.MapFrom(s => s.Deductions.Withholding))
        .ForMember(m => m.Deductions_SocialSecurity, o => o.MapFrom(s => s.Deductions.SocialSecurity))
        .ForMember(m => m.Deductions_Medicare, o => o.MapFrom(s => s.Deductions.Medicare))
        .ForMember(m => m.Deductions_MedicarePlus, o => o.Ignore())
        .ForMember(m => m.Deductions_FICA, o => o.Ignore())
        .ForMember(m => m.Deductions_Disability, o => o.MapFrom(s => s.Deductions.Disability))
        .ForMember(m => m.Deductions_Chauffeur, o => o.MapFrom(s => s.Deductions.Chauffeur))
        .ForMember(m => m.Deductions_TotalWeeks, o => o.Ignore())
        .ForMember(m => m.Deductions_Other, o => o.MapFrom(s => s.Deductions.Other))
        .ForMember(m => m.EmployeeId, o => o.MapFrom(s => s.EmployeeId))
        .ForMember(m => m.PayDate, o => o.MapFrom(s => s.PayDate))
        .ForMember(m => m.TotalCompensation, o => o.MapFrom(s => s.Taxable.Sum() + s.NonTaxable.Sum()))
        .ForMember(m => m.TotalDeductions, o => o.MapFrom(s => s.Deductions.Sum()))
        ;

      // The reducer result already has the same flat names as the summary, so each member is
      // copied one to one. Unlike the Payroll maps, this includes Taxable_Other, the charity,
      // saving and health plan fields, MedicarePlus, FICA and TotalWeeks, so the summary carries
      // every one of those totals.
      config.CreateMap<PayrollYearSummationReducer.Result, PayrollTotalsSummary>()
        .ForMember(m => m.CompanyId, o => o.MapFrom(s => s.CompanyId))
        .ForMember(m => m.EmployeeId, o => o.MapFrom(s => s.EmployeeId))
        .ForMember(m => m.Taxable_Wages, o => o.MapFrom(s => s.Taxable_Wages))
        .ForMember(m => m.Taxable_Commissions, o => o.MapFrom(s => s.Taxable_Commissions))
        .ForMember(m => m.Taxable_Allowances, o => o.MapFrom(s => s.Taxable_Allowances))
        .ForMember(m => m.Taxable_Tips, o => o.MapFrom(s => s.Taxable_Tips))
        .ForMember(m => m.Taxable_Other, o => o.MapFrom(s => s.Taxable_Other))
        .ForMember(m => m.NonTaxable_N401Income, o => o.MapFrom(s => s.NonTaxable_N401Income))
        .ForMember(m => m.NonTaxable_OtherRetirement, o => o.MapFrom(s => s.NonTaxable_OtherRetirement))
        .ForMember(m => m.NonTaxable_Reimbursement, o => o.MapFrom(s => s.NonTaxable_Reimbursement))
        .ForMember(m => m.NonTaxable_Cafeteria, o => o.MapFrom(s => s.NonTaxable_Cafeteria))
        .ForMember(m => m.NonTaxable_CharityContribution, o => o.MapFrom(s => s.NonTaxable_CharityContribution))
        .ForMember(m => m.NonTaxable_SavingProgram, o => o.MapFrom(s => s.NonTaxable_SavingProgram))
        .ForMember(m => m.NonTaxable_HealthPlan, o => o.MapFrom(s => s.NonTaxable_HealthPlan))
        .ForMember(m => m.Informational_CODA401K, o => o.MapFrom(s => s.Informational_CODA401K))
        .ForMember(m => m.Informational_Law324, o => o.MapFrom(s => s.Informational_Law324))
        .ForMember(m => m.Informational_Law324A, o => o.MapFrom(s => s.Informational_Law324A))
        .ForMember(m => m.Informational_Law324B, o => o.MapFrom(s => s.Informational_Law324B))
        .ForMember(m => m.Deductions_Withholding, o => o.MapFrom(s => s.Deductions_Withholding))
        .ForMember(m => m.Deductions_SocialSecurity, o => o.MapFrom(s => s.Deductions_SocialSecurity))
        .ForMember(m => m.Deductions_Medicare, o => o.MapFrom(s => s.Deductions_Medicare))
        .ForMember(m => m.Deductions_MedicarePlus, o => o.MapFrom(s => s.Deductions_MedicarePlus))
        .ForMember(m => m.Deductions_FICA, o => o.MapFrom(s => s.Deductions_FICA))
        .ForMember(m => m.Deductions_Disability, o => o.MapFrom(s => s.Deductions_Disability))
        .ForMember(m => m.Deductions_Chauffeur, o => o.MapFrom(s => s.Deductions_Chauffeur))
        .ForMember(m => m.Deductions_TotalWeeks, o => o.MapFrom(s => s.Deductions_TotalWeeks))
        .ForMember(m => m.Deductions_Other, o => o.MapFrom(s => s.Deductions_Other))
        ;

      // Uses the same flattening as the edit model and ignores the same seven fields that have no
      // Payroll source. It also ignores Id and ContractorId, and it sets no totals, so a new model
      // built from a Payroll starts with those members at their defaults.
      config.CreateMap<Payroll, PayrollNewModel>()
        .ForMember(m => m.Id, o => o.Ignore())
        .ForMember(m => m.ContractorId, o => o.Ignore())
        .ForMember(m => m.Taxable_Other, o => o.Ignore())
        .ForMember(m => m.NonTaxable_CharityContribution, o => o.Ignore())
        .ForMember(m => m.NonTaxable_SavingProgram, o => o.Ignore())
        .ForMember(m => m.EmployeeId, o => o.MapFrom(s => s.EmployeeId))
        .ForMember(m => m.NonTaxable_HealthPlan, o => o.Ignore())
        .ForMember(m => m.Deductions_MedicarePlus, o => o.Ignore())
        .ForMember(m => m.Deductions_FICA, o => o.Ignore())
        .ForMember(m => m.Deductions_TotalWeeks, o => o.Ignore())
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
        .ForMember(m => m.Informational_Law324A, o => o.MapFrom(s => s.Informational.Law324A))
        .ForMember(m => m.Informational_Law324B, o => o.MapFrom(s => s.Informational.Law324B))
        .ForMember(m => m.NonTaxable_N401Income, o => o.MapFrom(s => s.NonTaxable.N401Income))
        .ForMember(m => m.NonTaxable_OtherRetirement, o => o.MapFrom(s => s.NonTaxable.OtherRetirement))
        .ForMember(m => m.NonTaxable_Reimbursement, o => o.MapFrom(s => s.NonTaxable.Reimbursement))
        .ForMember(m => m.NonTaxable_Cafeteria, o => o.MapFrom(s => s.NonTaxable.Cafeteria))
        ;

      // Only Id and the four nested groups are ignored, and the other members are matched by name.
      // Mapping an edit model onto a Payroll therefore does not rebuild Taxable, NonTaxable,
      // Deductions or Informational from the flat fields, and those groups stay as the destination
      // already holds them.
      config.CreateMap<PayrollEditModel, Payroll>()
        .ForMember(m => m.Id, o => o.Ignore())
        .ForMember(m => m.Taxable, o => o.Ignore())
        .ForMember(m => m.NonTaxable, o => o.Ignore())
        .ForMember(m => m.Deductions, o => o.Ignore())
        .ForMember(m => m.Informational, o => o.Ignore())
        ;

      // CompanyId is produced by PayrollCompanyIdResolver rather than read from the model.
      // CreatedBy, Created and TaxableIndex are ignored, so this mapping never sets them, and Id
      // is left for the store to assign.
      config.CreateMap<PayrollNewModel, Payroll>()
        .ForMember(m => m.Id, o => o.Ignore())
        .ForMember(m => m.CompanyId, o => o.ResolveUsing<PayrollCompanyIdResolver>())
        .ForMember(m => m.CreatedBy, o => o.Ignore())
        .ForMember(m => m.Created, o => o.Ignore())
        .ForMember(m => m.TaxableIndex, o => o.Ignore())
        ;

      // A null SecondLastName becomes an empty string on the model. WaiverType becomes null when
      // WaiverTypeId is WaiverType.None, so the model field has to accept null; any other value is
      // copied unchanged. RetirementPlansAndAnnuitiesType is read from the entity's ...TypeId
      // member.
      config.CreateMap<Contractor, ContractorEditModel>()
        .ForMember(m => m.SecondLastName, o => o.MapFrom(s => s.SecondLastName ?? string.Empty))
        .ForMember(m => m.WaiverType, o => o.MapFrom(s => s.WaiverTypeId == WaiverType.None ? null : s.WaiverTypeId))
        .ForMember(m => m.RetirementPlansAndAnnuitiesType, o => o.MapFrom(s => s.RetirementPlansAndAnnuitiesTypeId))
        ;

      // Id, AgentId, CompanyId and LastUpdated are ignored, so an edited model cannot change which
      // record, agent or company a Contractor belongs to, nor its update stamp.
      config.CreateMap<ContractorEditModel, Contractor>()
        .ForMember(m => m.Id, o => o.Ignore())
        .ForMember(m => m.AgentId, o => o.Ignore())
        .ForMember(m => m.CompanyId, o => o.Ignore())
        .ForMember(m => m.LastUpdated, o => o.Ignore())
        ;

      // Ignores the same four members as the edit map, so a newly mapped Contractor gets those
      // values only from code outside this mapping.
      config.CreateMap<ContractorNewModel, Contractor>()
        .ForMember(m => m.Id, o => o.Ignore())
        .ForMember(m => m.AgentId, o => o.Ignore())
        .ForMember(m => m.CompanyId, o => o.Ignore())
        .ForMember(m => m.LastUpdated, o => o.Ignore())
        ;

      // Informative is filled by InformativeResolver rather than by name matching; the other
      // members are matched by convention.
      config.CreateMap<Payment, PaymentNewModel>()
        .ForMember(m => m.Informative, o => o.ResolveUsing<InformativeResolver>())
        ;

      // Uses the same resolver for Informative as the new-model map, so both payment models get
      // that member in the same way.
      config.CreateMap<Payment, PaymentEditModel>()
        .ForMember(m => m.Informative, o => o.ResolveUsing<InformativeResolver>())
        ;

      // Going back to the entity uses InformativeModelResolver, the counterpart of the resolver
      // used in the other direction. Id, CompanyId and the Created/CreatedBy audit fields are
      // ignored so that an edit never overwrites them.
      config.CreateMap<PaymentEditModel, Payment>()
        .ForMember(m => m.Id, o => o.Ignore())
        .ForMember(m => m.CompanyId, o => o.Ignore())
        .ForMember(m => m.CreatedBy, o => o.Ignore())
        .ForMember(m => m.Created, o => o.Ignore())
        .ForMember(m => m.Informative, o => o.ResolveUsing<InformativeModelResolver>())
        ;

      // A new payment model maps to IntermediatePayment rather than straight to Payment, with the
      // same ignored members and Informative resolver as the edit map.
      config.CreateMap<PaymentNewModel, IntermediatePayment>()
        .ForMember(m => m.Id, o => o.Ignore())
        .ForMember(m => m.CompanyId, o => o.Ignore())
        .ForMember(m => m.CreatedBy, o => o.Ignore())
        .ForMember(m => m.Created, o => o.Ignore())
        .ForMember(m => m.Informative, o => o.ResolveUsing<InformativeModelResolver>())
        ;

      // DividendsPercent is truncated toward zero before it becomes a string, with no rounding.
      // For example, 12.75 becomes "12" and -3.9 becomes "-3".
      config.CreateMap<I480_6B, IntermediateInformativeModel>()
        .ForMember(m => m.DividendsPercent, o => o.MapFrom(s => decimal.Truncate(s.DividendsPercent).ToString()))
        ;

      // Both percentages are truncated toward zero and turned into strings, the same way the 6B
      // map handles DividendsPercent.
      config.CreateMap<I480_6C, IntermediateInformativeModel>()
        .ForMember(m => m.DividendsPercent, o => o.MapFrom(s => decimal.Truncate(s.DividendsPercent).ToString()))
        .ForMember(m => m.RoyaltiesPercent, o => o.MapFrom(s => decimal.Truncate(s.RoyaltiesPercent).ToString()))
        ;

      // ContractorName loses its leading and trailing whitespace. Informative goes through the
      // same InformativeResolver used for Payment sources.
      config.CreateMap<PaymentReportModel, ContractorReportModel>()
        .ForMember(m => m.CompanyEIN, o => o.MapFrom(s => s.CompanyEIN))
        .ForMember(m => m.ContractorName, o => o.MapFrom(s => s.ContractorName.Trim()))
        .ForMember(m => m.Informative, o => o.ResolveUsing<InformativeResolver>())
        ;

      // The cast requires Informative to hold an I480_6AViewModel. Any other type fails the cast
      // during mapping, so this map only suits intermediate models built from that form.
      config.CreateMap<IntermediateInformativeModel, PaymentNewModel>()
        .ForMember(m => m.AmountPaid_Rents, o => o.MapFrom(s => ((I480_6AViewModel)s.Informative).AmountPaid.Rents))
        ;
    }
  }
}
