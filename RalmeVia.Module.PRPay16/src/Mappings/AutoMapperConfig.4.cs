/*
 * Registers AutoMapper maps between payment and contractor entities, the models used to edit and
 * create them, report and export models, and the view models of the informative forms. Entities
 * store references as prefixed strings such as "contractors/42" or "companies/7", while most
 * models carry the bare number, so inbound maps add the prefix and outbound maps strip it.
 * Informative data passes through resolver classes on the payment maps and through casts to
 * I480_6ABViewModel on the amount maps. Every map goes into AutoMapper's static Mapper
 * configuration, so CreateMaps must run before any Mapper.Map call on these type pairs.
 */
#region

using System;
using AutoMapper;
using RalmeVia.Module.PRPay16.Data.Entities;
using RalmeVia.Module.PRPay16.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay16.Mappings.Resolvers.Payment;
using RalmeVia.Module.PRPay16.Models;

#endregion

namespace RalmeVia.Module.PRPay16.Mappings
{
  public static class AutoMapperConfig
  {
    /// <summary>
    /// Members not named in a ForMember call are filled by AutoMapper's convention of matching
    /// names. Ignore leaves a member at its default on a new object, or unchanged when mapping onto
    /// an existing one, and keeps configuration validation from reporting it as unmapped.
    /// </summary>
    public static void CreateMaps()
    {
      #region Contractor

      // Builds a storable Payment from the edit model. Id, Etag, NumericId and SelfPaymentId are
      // ignored, so the model cannot set them. A ContractorId of 42 becomes "contractors/42" and a
      // CompanyId of 7 becomes "companies/7". Informative is produced by InformativeModelResolver
      // rather than copied.
      Mapper.CreateMap<PaymentEditModel, Payment>()
          .ForMember(m => m.Id, o => o.Ignore())
          .ForMember(m => m.Etag, o => o.Ignore())
          .ForMember(m => m.NumericId, o => o.Ignore())
          .ForMember(m => m.SelfPaymentId, o => o.Ignore())
          .ForMember(m => m.ContractorId, o => o.MapFrom(s => String.Format("contractors/{0}", s.ContractorId)))
          .ForMember(m => m.CompanyId, o => o.MapFrom(s => String.Format("companies/{0}", s.CompanyId)))
          .ForMember(m => m.Informative, o => o.ResolveUsing<InformativeModelResolver>());

      // Uses the same rules as the edit-model map above, applied to a newly created payment, so
      // both entry points give Payment the same id format.
      Mapper.CreateMap<PaymentNewModel, Payment>()
          .ForMember(m => m.Id, o => o.Ignore())
          .ForMember(m => m.Etag, o => o.Ignore())
          .ForMember(m => m.NumericId, o => o.Ignore())
          .ForMember(m => m.SelfPaymentId, o => o.Ignore())
          .ForMember(m => m.ContractorId, o => o.MapFrom(s => String.Format("contractors/{0}", s.ContractorId)))
          .ForMember(m => m.CompanyId, o => o.MapFrom(s => String.Format("companies/{0}", s.CompanyId)))
          .ForMember(m => m.Informative, o => o.ResolveUsing<InformativeModelResolver>());

      // Copies an edit model into its intermediate form with both of its own ids and both
      // reference ids ignored, so those stay at their defaults or keep whatever the target already
      // holds.
      Mapper.CreateMap<PaymentEditModel, IntermediatePaymentEditModel>()
          .ForMember(m => m.Id, o => o.Ignore())
          .ForMember(m => m.NumericId, o => o.Ignore())

          .ForMember(m => m.ContractorId, o => o.Ignore())
          .ForMember(m => m.CompanyId, o => o.Ignore());

      // Mirrors the edit-model intermediate map for new payments, with the same four ids ignored.
      Mapper.CreateMap<PaymentNewModel, IntermediatePaymentNewModel>()
          .ForMember(m => m.Id, o => o.Ignore())
          .ForMember(m => m.NumericId, o => o.Ignore())

          .ForMember(m => m.ContractorId, o => o.Ignore())
          .ForMember(m => m.CompanyId, o => o.Ignore());

      // Reverses the prefixing. Splitting "contractors/42" on '/' gives element 1, "42", which
      // Convert.ToInt64 turns into 42. A reference without a '/' or with a non-numeric part makes
      // the mapping fail. Informative is built by InformativeResolver, not by the model resolver
      // used on the inbound maps.
      Mapper.CreateMap<Payment, PaymentReportModel>()
          .ForMember(m => m.NumericPaymentId, o => o.MapFrom(s => s.NumericId))
          .ForMember(m => m.NumericContractorId, o => o.MapFrom(s => Convert.ToInt64(s.ContractorId.Split('/')[1])))
          .ForMember(m => m.NumericCompanyId, o => o.MapFrom(s => Convert.ToInt64(s.CompanyId.Split('/')[1])))

          .ForMember(m => m.Informative, o => o.ResolveUsing<InformativeResolver>());

      // Turns a stored Payment back into an edit model by stripping the same prefixes, so that a
      // round trip through the edit map above restores "contractors/42" from 42.
      Mapper.CreateMap<Payment, PaymentEditModel>()
          .ForMember(m => m.ContractorId, o => o.MapFrom(s => Convert.ToInt64(s.ContractorId.Split('/')[1])))
          .ForMember(m => m.CompanyId, o => o.MapFrom(s => Convert.ToInt64(s.CompanyId.Split('/')[1])))
          .ForMember(m => m.Informative, o => o.ResolveUsing<InformativeResolver>())
          .ForMember(m => m.NumericId, o => o.MapFrom(s => s.NumericId));

      // The percent becomes a whole-number string by truncation toward zero: 12.75 gives "12" and
      // -12.75 gives "-12".
      Mapper.CreateMap<I480_6AB, I480_6ABViewModel>()
          .ForMember(m => m.DividendsPercent, o => o.MapFrom(s => Decimal.Truncate(s.DividendsPercent).ToString()));

      // Truncates both percents in the same way as the 480.6AB map, so 10.9 becomes "10".
      Mapper.CreateMap<I480_6C, I480_6CViewModel>()
          .ForMember(m => m.DividendsPercent, o => o.MapFrom(s => Decimal.Truncate(s.DividendsPercent).ToString()))
          .ForMember(m => m.RoyaltiesPercent, o => o.MapFrom(s => Decimal.Truncate(s.RoyaltiesPercent).ToString()));

      // On the report model, ContractorId still holds the prefixed form, so it is split to get the
      // number. ContractorName is trimmed, so "  Acme " is exported as "Acme".
      Mapper.CreateMap<PaymentReportModel, PaymentExportModel>()
          .ForMember(m => m.NumericContractorId, o => o.MapFrom(s => Convert.ToInt64(s.ContractorId.Split('/')[1])))
          .ForMember(m => m.CompanyEIN, o => o.MapFrom(s => s.CompanyEIN))
          .ForMember(m => m.ContractorName, o => o.MapFrom(s => s.ContractorName.Trim()))
          .ForMember(m => m.Informative, o => o.ResolveUsing<InformativeResolver>());

      // Copies the contractor fields that a payment edit model shares with Contractor, leaving the
      // contractor's own ids and type id untouched.
      Mapper.CreateMap<PaymentEditModel, Contractor>()
          .ForMember(m => m.Id, o => o.Ignore())
          .ForMember(m => m.NumericId, o => o.Ignore())
          .ForMember(m => m.NumericTypeId, o => o.Ignore());

      // Report rows carry a bare company number, so 7 becomes "companies/7". The model's own ids
      // and the company's numeric id are ignored.
      Mapper.CreateMap<ContractorReportModel, ContractorNewModel>()
          .ForMember(m => m.Id, o => o.Ignore())
          .ForMember(m => m.NumericId, o => o.Ignore())
          .ForMember(m => m.CompanyNumericId, o => o.Ignore())
          .ForMember(m => m.CompanyId, o => o.MapFrom(s => String.Format("companies/{0}", s.CompanyId)));

      // The CompanyId value is prefixed here only when it does not already hold the
      // "companies/" prefix, so "companies/7" stays "companies/7".
      Mapper.CreateMap<ContractorNewModel, ContractorEditModel>()
          .ForMember(m => m.Id, o => o.Ignore())
          .ForMember(m => m.CompanyId, o => o.MapFrom(s => s.CompanyId != null && s.CompanyId.StartsWith("companies/", StringComparison.Ordinal) ? s.CompanyId : String.Format("companies/{0}", s.CompanyId)))
          .ForMember(m => m.ContractorTypeId, o => o.Ignore())
          .ForMember(m => m.NumericId, o => o.Ignore())
          .ForMember(m => m.CompanyNumericId, o => o.Ignore());

      // The CompanyId is always passed through the "companies/{0}" format, with no check for an
      // existing prefix, unlike the map just above.
      Mapper.CreateMap<ContractorEditModel, ContractorNewModel>()
          .ForMember(m => m.CompanyId, o => o.MapFrom(s => String.Format("companies/{0}", s.CompanyId)))
          .ForMember(m => m.ContractorTypeId, o => o.Ignore())
          .ForMember(m => m.NumericId, o => o.Ignore())
          .ForMember(m => m.CompanyNumericId, o => o.Ignore());

      // The company reference is rebuilt from CompanyNumericId, so a value of 7 gives
      // "companies/7", whatever the entity's string CompanyId holds.
      Mapper.CreateMap<Contractor, ContractorEditModel>()
          .ForMember(m => m.NumericId, o => o.Ignore())
          .ForMember(m => m.CompanyId, o => o.MapFrom(s => String.Format("companies/{0}", s.CompanyNumericId)))
          .ForMember(m => m.CompanyNumericId, o => o.Ignore());

      #endregion

      #region Reports

      // Only the form amounts come from the view model. The company header, office, address,
      // contractor details and other payments are ignored, so they stay empty unless the caller
      // sets them after mapping.
      Mapper.CreateMap<I480_6ABViewModel, I480_6ABPdfReportModel>()
          .ForMember(m => m.CompanyName, o => o.Ignore()).ForMember(m => m.Office, o => o.Ignore())
          .ForMember(m => m.EIN, o => o.Ignore()).ForMember(m => m.Address, o => o.Ignore()).ForMember(m => m.State, o => o.Ignore()).ForMember(m => m.City, o => o.Ignore()).ForMember(m => m.ZipCode, o => o.Ignore()).ForMember(m => m.Country, o => o.Ignore())
          .ForMember(m => m.ContractorName, o => o.Ignore()).ForMember(m => m.ContractorAddress, o => o.Ignore()).ForMember(m => m.ContractorEin, o => o.Ignore())
          .ForMember(m => m.OtherPayments, o => o.Ignore());

      // The amount and contractor columns are ignored here, so the spreadsheet model gets only the
      // fields that match by name.
      Mapper.CreateMap<I480_6ABViewModel, I480_6ABExcelReportModel>()
          .ForMember(m => m.AmountPaid, o => o.Ignore()).ForMember(m => m.AmountWithheld, o => o.Ignore())
          .ForMember(m => m.ContractorEIN, o => o.Ignore())
          .ForMember(m => m.ContractorName, o => o.Ignore());

      // The 1099-MISC PDF model is filled from the 480.6AB view model, with the same company and
      // contractor fields ignored as in the 480.6AB PDF map.
      Mapper.CreateMap<I480_6ABViewModel, I1099_MISCPdfReportModel>()
          .ForMember(m => m.CompanyName, o => o.Ignore()).ForMember(m => m.Office, o => o.Ignore())
          .ForMember(m => m.EIN, o => o.Ignore()).ForMember(m => m.Address, o => o.Ignore()).ForMember(m => m.State, o => o.Ignore()).ForMember(m => m.City, o => o.Ignore()).ForMember(m => m.ZipCode, o => o.Ignore()).ForMember(m => m.Country, o => o.Ignore())
          .ForMember(m => m.ContractorName, o => o.Ignore()).ForMember(m => m.ContractorAddress, o => o.Ignore()).ForMember(m => m.ContractorEin, o => o.Ignore());

      // Leaves AmountPaid and the contractor columns for the caller to fill, as the 480.6AB
      // spreadsheet map does.
      Mapper.CreateMap<I480_6ABViewModel, I1099_MISCExcelReportModel>()
          .ForMember(m => m.AmountPaid, o => o.Ignore())
          .ForMember(m => m.ContractorEIN, o => o.Ignore())
          .ForMember(m => m.ContractorName, o => o.Ignore());

      // Company and Contractor are ignored, so the printable model holds only the matched form
      // fields until they are assigned.
      Mapper.CreateMap<I480_6ABViewModel, I480_6ABPrintableQueryModel>()
          .ForMember(m => m.Company, o => o.Ignore())
          .ForMember(m => m.Contractor, o => o.Ignore());

      // Ignores OtherPayments as well as Company and Contractor.
      Mapper.CreateMap<I480_6ABViewModel, I1099_MISCPrintableQueryModel>()
          .ForMember(m => m.Company, o => o.Ignore())
          .ForMember(m => m.Contractor, o => o.Ignore())
          .ForMember(m => m.OtherPayments, o => o.Ignore());

      // Each amount is read through a cast of Informative to I480_6ABViewModel, so Informative
      // must hold that type or the cast throws InvalidCastException. The values are copied one by
      // one, so a field added to AmountPaidModel needs its own line here or falls back to matching
      // by name on IntermediateInformativeModel.
      Mapper.CreateMap<IntermediateInformativeModel, I480_6ABViewModel.AmountPaidModel>()
          .ForMember(m => m.PaymentsIndividual, o => o.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountPaid.PaymentsIndividual))
          .ForMember(m => m.PaymentsCorporation, o => o.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountPaid.PaymentsCorporation))
          .ForMember(m => m.Commissions, o => o.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountPaid.Commissions))
          .ForMember(m => m.Rents, o => o.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountPaid.Rents))
          .ForMember(m => m.InterestNoWithholding, o => o.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountPaid.InterestNoWithholding))
          .ForMember(m => m.DividendsNoWithholding, o => o.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountPaid.DividendsNoWithholding))
          .ForMember(m => m.CapitalGainDistributions, o => o.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountPaid.CapitalGainDistributions))
          .ForMember(m => m.DebtDischarge, o => o.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountPaid.DebtDischarge))
          .ForMember(m => m.OtherPayments, o => o.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountPaid.OtherPayments))
          .ForMember(m => m.GrossProceeds, o => o.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountPaid.GrossProceeds))
          .ForMember(m => m.Total, o => o.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountPaid.Total))

          .ForMember(m => m.PaymentsJudicial, o => o.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountPaid.PaymentsJudicial))
          .ForMember(m => m.DividendsWithhold10, o => o.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountPaid.DividendsWithhold10))
          .ForMember(m => m.DividendsWithhold15, o => o.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountPaid.DividendsWithhold15))
          .ForMember(m => m.DividendsIndustrial, o => o.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountPaid.DividendsIndustrial))
          .ForMember(m => m.InterestSection04, o => o.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountPaid.InterestSection04))
          .ForMember(m => m.InterestSection05B, o => o.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountPaid.InterestSection05B))
          .ForMember(m => m.CompensationPaidSport, o => o.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountPaid.CompensationPaidSport));

      // Withheld amounts follow the same cast and copy pattern as the paid amounts above. Fields
      // of AmountWithheldModel not listed here fall back to matching by name.
      Mapper.CreateMap<IntermediateInformativeModel, I480_6ABViewModel.AmountWithheldModel>()
          .ForMember(m => m.PaymentsIndividual, o => o.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountWithheld.PaymentsIndividual))
          .ForMember(m => m.PaymentsCorporation, o => o.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountWithheld.PaymentsCorporation))

          .ForMember(m => m.PaymentsJudicial, o => o.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountWithheld.PaymentsJudicial))
          .ForMember(m => m.DividendsWithhold10, o => o.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountWithheld.DividendsWithhold10))
          .ForMember(m => m.DividendsWithhold15, o => o.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountWithheld.DividendsWithhold15))
          .ForMember(m => m.DividendsIndustrial, o => o.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountWithheld.DividendsIndustrial))
          .ForMember(m => m.InterestSection04, o => o.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountWithheld.InterestSection04))
          .ForMember(m => m.InterestSection05B, o => o.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountWithheld.InterestSection05B))
          .ForMember(m => m.CompensationPaidSport, o => o.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountWithheld.CompensationPaidSport))
          .ForMember(m => m.OtherPayments, o => o.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountWithheld.OtherPayments))
          .ForMember(m => m.Total, o => o.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountWithheld.Total));

      // Fills the 1099-MISC paid amounts through the same cast to I480_6ABViewModel, so
      // Informative must hold that type here as well. Only the individual, corporation and
      // commission amounts are copied explicitly.
      Mapper.CreateMap<IntermediateInformativeModel, I1099_MISCViewModel.AmountPaidModel>()
          .ForMember(m => m.PaymentsIndividual, o => o.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountPaid.PaymentsIndividual))
          .ForMember(m => m.PaymentsCorporation, o => o.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountPaid.PaymentsCorporation))
          .ForMember(m => m.Commissions, o => o.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountPaid.Commissions));

      #endregion
    }
  }
}
