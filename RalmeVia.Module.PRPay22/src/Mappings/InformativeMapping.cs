/*
 * Sets up AutoMapper conversions for the informative return entities through the static Mapper.
 * Every informative type gets a same-type map, so one instance can be mapped onto another of the
 * same type. The 480.6A, 480.6B, 480.6C and 480.6SP types also get a map to a contractor report
 * model. Each report map flattens the contractor's identity fields and the nested Data.AmountPaid
 * and Data.AmountWithheld groups into flat report columns. Config has to run before any Mapper.Map
 * call for these type pairs, because Mapper can only convert pairs that have been registered.
 */
using System.Linq;
using AutoMapper;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;

namespace RalmeVia.Module.PRPay22.Mappings
{
    public static partial class InformativeMapping
    {
        /// <summary>
        /// Registers every map in one pass on the static Mapper configuration. Destination members
        /// not named in a ForMember call are left to AutoMapper's default matching by member name.
        /// Each report map spells out its amount columns, because the source values sit two levels
        /// down under Data and the report uses flat names.
        /// </summary>
        public static void Config()
        {
            #region Informativo 480.6A

            // A same-type map lets Mapper copy the values of one 480.6A record into another, for
            // example into an instance that is already loaded.
            Mapper.CreateMap<Informative4806A, Informative4806A>();

            // Name joins first name, last name and company name with single spaces and skips null
            // or empty parts. With "Ana", "Ruiz" and null it gives "Ana Ruiz". With only a company
            // name it gives just that name, and with all three empty it gives an empty string.
            // Whitespace-only parts are not skipped. This form maps only paid amounts, and the
            // report's Dividends column reads DividendsNoWithholding.
            Mapper.CreateMap<Informative4806A, Models.Reports.Contractor.Informative4806AReportModel>()
                .ForMember(d => d.Name, m => m.ResolveUsing(s => string.Join(" ", new[] { s.Contractor.FirstName, s.Contractor.LastName, s.Contractor.CompanyName }.Where(x => !string.IsNullOrEmpty(x)))))
                .ForMember(d => d.SocialSecurity, m => m.ResolveUsing(s => s.Contractor.SSN))
                .ForMember(d => d.DocumentType, m => m.MapFrom(s => s.DocumentType.ToString()))
                .ForMember(d => d.SerialNumber, m => m.ResolveUsing(s => s.Contractor.AlternateId))
                .ForMember(d => d.ConfirmationNumber, m => m.MapFrom(s => s.EFileConfirmationNumber))
                .ForMember(d => d.Rents, m => m.MapFrom(s => s.Data.AmountPaid.Rents))
                .ForMember(d => d.InterestSection04, m => m.MapFrom(s => s.Data.AmountPaid.InterestSection04))
                .ForMember(d => d.InterestSection05B, m => m.MapFrom(s => s.Data.AmountPaid.InterestSection05B))
                .ForMember(d => d.OtherInterests, m => m.MapFrom(s => s.Data.AmountPaid.OtherInterests))
                .ForMember(d => d.Dividends, m => m.MapFrom(s => s.Data.AmountPaid.DividendsNoWithholding))
                .ForMember(d => d.CapitalGainDistributions, m => m.MapFrom(s => s.Data.AmountPaid.CapitalGainDistributions))
                .ForMember(d => d.DebtDischarge, m => m.MapFrom(s => s.Data.AmountPaid.DebtDischarge))
                .ForMember(d => d.Royalties, m => m.MapFrom(s => s.Data.AmountPaid.Royalties))
                .ForMember(d => d.PaymentsVirtualTechnologyToolsOtherSubscriptions, m => m.MapFrom(s => s.Data.AmountPaid.PaymentsVirtualTechnologyToolsOtherSubscriptions))
                .ForMember(d => d.ProfessionalAssociationsFees, m => m.MapFrom(s => s.Data.AmountPaid.ProfessionalAssociationsFees))
                .ForMember(d => d.HomeownersAssociationsFeesPaid, m => m.MapFrom(s => s.Data.AmountPaid.HomeownersAssociationsFeesPaid))
                .ForMember(d => d.OtherPayments, m => m.MapFrom(s => s.Data.AmountPaid.OtherPayments))
                .ForMember(d => d.GrossProceeds, m => m.MapFrom(s => s.Data.AmountPaid.GrossProceeds))
                ;

            #endregion

            #region Informativo 480.6B

            // A same-type map for 480.6B, used to copy one record's values into another 480.6B
            // instance.
            Mapper.CreateMap<Informative4806B, Informative4806B>();

            // Name, SocialSecurity, DocumentType, SerialNumber and ConfirmationNumber are built
            // the same way as for 480.6A. Most amount categories come in pairs that read the same
            // property name from two groups. The plain column comes from AmountPaid, and the
            // column prefixed with Withheld comes from AmountWithheld. So PaymentsJudicial and
            // WithheldPaymentsJudicial both read a PaymentsJudicial property, one in each group.
            // DividendsPercent is the exception: it is read straight from Data, outside both
            // groups.
            Mapper.CreateMap<Informative4806B, Models.Reports.Contractor.Informative4806BReportModel>()
                .ForMember(d => d.Name, m => m.ResolveUsing(s => string.Join(" ", new[] { s.Contractor.FirstName, s.Contractor.LastName, s.Contractor.CompanyName }.Where(x => !string.IsNullOrEmpty(x)))))
                .ForMember(d => d.SocialSecurity, m => m.ResolveUsing(s => s.Contractor.SSN))
                .ForMember(d => d.DocumentType, m => m.MapFrom(s => s.DocumentType.ToString()))
                .ForMember(d => d.SerialNumber, m => m.ResolveUsing(s => s.Contractor.AlternateId))
                .ForMember(d => d.ConfirmationNumber, m => m.MapFrom(s => s.EFileConfirmationNumber))
                .ForMember(d => d.DividendsPercent, m => m.MapFrom(s => s.Data.DividendsPercent))
                .ForMember(d => d.PaymentsJudicial, m => m.MapFrom(s => s.Data.AmountPaid.PaymentsJudicial))
                .ForMember(d => d.WithheldPaymentsJudicial, m => m.MapFrom(s => s.Data.AmountWithheld.PaymentsJudicial))
                .ForMember(d => d.DividendsWithhold15, m => m.MapFrom(s => s.Data.AmountPaid.DividendsWithhold15))
                .ForMember(d => d.WithheldDividendsWithhold15, m => m.MapFrom(s => s.Data.AmountWithheld.DividendsWithhold15))
                .ForMember(d => d.DividendsSubjectPreferentialRateSpecialAct, m => m.MapFrom(s => s.Data.AmountPaid.DividendsSubjectPreferentialRateSpecialAct))
                .ForMember(d => d.WithheldDividendsSubjectPreferentialRateSpecialAct, m => m.MapFrom(s => s.Data.AmountWithheld.DividendsSubjectPreferentialRateSpecialAct))
                .ForMember(d => d.CompensationPaidSport, m => m.MapFrom(s => s.Data.AmountPaid.CompensationPaidSport))
                .ForMember(d => d.WithheldCompensationPaidSport, m => m.MapFrom(s => s.Data.AmountWithheld.CompensationPaidSport))
                .ForMember(d => d.InterestSection04, m => m.MapFrom(s => s.Data.AmountPaid.InterestSection04))
                .ForMember(d => d.WithheldInterestSection04, m => m.MapFrom(s => s.Data.AmountWithheld.InterestSection04))
                .ForMember(d => d.InterestSection05B, m => m.MapFrom(s => s.Data.AmountPaid.InterestSection05B))
                .ForMember(d => d.WithheldInterestSection05B, m => m.MapFrom(s => s.Data.AmountWithheld.InterestSection05B))
                .ForMember(d => d.DividendsIndustrial, m => m.MapFrom(s => s.Data.AmountPaid.DividendsIndustrial))
                .ForMember(d => d.WithheldDividendsIndustrial, m => m.MapFrom(s => s.Data.AmountWithheld.DividendsIndustrial))
                .ForMember(d => d.DividendsAct142017, m => m.MapFrom(s => s.Data.AmountPaid.DividendsAct142017))
                .ForMember(d => d.WithheldDividendsAct142017, m => m.MapFrom(s => s.Data.AmountWithheld.DividendsAct142017))
                .ForMember(d => d.OtherPayments, m => m.MapFrom(s => s.Data.AmountPaid.OtherPayments))
                .ForMember(d => d.WithheldOtherPayments, m => m.MapFrom(s => s.Data.AmountWithheld.OtherPayments))
                ;

            #endregion

            #region Informativo 480.6C

            // A same-type map for 480.6C, used to copy one record's values into another 480.6C
            // instance.
            Mapper.CreateMap<Informative4806C, Informative4806C>();

            // Here the withheld side of each pair uses a Wh suffix instead of a Withheld prefix.
            // For example, Rents reads AmountPaid.Rents and RentsWh reads AmountWithheld.Rents. In
            // the last group, PaymentsForServicesRenderedOutsideOfPuertoRico and
            // OtherPaymentsNotSubjectWithholding come from AmountPaid. ProfesionalAndAdvisorAct48
            // has no suffix but is read from AmountWithheld. Anyone renaming these columns should
            // keep the source group of each one as it is.
            Mapper.CreateMap<Informative4806C, Models.Reports.Contractor.Informative4806CReportModel>()
                .ForMember(d => d.Name, m => m.ResolveUsing(s => string.Join(" ", new[] { s.Contractor.FirstName, s.Contractor.LastName, s.Contractor.CompanyName }.Where(x => !string.IsNullOrEmpty(x)))))
                .ForMember(d => d.SocialSecurity, m => m.ResolveUsing(s => s.Contractor.SSN))
                .ForMember(d => d.DocumentType, m => m.MapFrom(s => s.DocumentType.ToString()))
                .ForMember(d => d.SerialNumber, m => m.ResolveUsing(s => s.Contractor.AlternateId))
                .ForMember(d => d.ConfirmationNumber, m => m.MapFrom(s => s.EFileConfirmationNumber))
                .ForMember(d => d.SalariesWagesCompensations, m => m.MapFrom(s => s.Data.AmountPaid.SalariesWagesCompensations))
                .ForMember(d => d.SalariesWagesCompensationsWh, m => m.MapFrom(s => s.Data.AmountWithheld.SalariesWagesCompensations))
                .ForMember(d => d.ServicesRenderedIndependentContractors, m => m.MapFrom(s => s.Data.AmountPaid.ServicesRenderedIndependentContractors))
                .ForMember(d => d.ServicesRenderedIndependentContractorsWh, m => m.MapFrom(s => s.Data.AmountWithheld.ServicesRenderedIndependentContractors))
                .ForMember(d => d.CompensationPaidByIntlAsscFedSportTeam, m => m.MapFrom(s => s.Data.AmountPaid.CompensationPaidByIntlAsscFedSportTeam))
                .ForMember(d => d.CompensationPaidByIntlAsscFedSportTeamWh, m => m.MapFrom(s => s.Data.AmountWithheld.CompensationPaidByIntlAsscFedSportTeam))
                .ForMember(d => d.SaleOfProperty, m => m.MapFrom(s => s.Data.AmountPaid.SaleOfProperty))
                .ForMember(d => d.SaleOfPropertyWh, m => m.MapFrom(s => s.Data.AmountWithheld.SaleOfProperty))
                .ForMember(d => d.Dividends, m => m.MapFrom(s => s.Data.AmountPaid.Dividends))
                .ForMember(d => d.DividendsWh, m => m.MapFrom(s => s.Data.AmountWithheld.Dividends))
                .ForMember(d => d.Dividends10, m => m.MapFrom(s => s.Data.AmountPaid.Dividends10))
                .ForMember(d => d.Dividends10Wh, m => m.MapFrom(s => s.Data.AmountWithheld.Dividends10))
                .ForMember(d => d.Dividends15, m => m.MapFrom(s => s.Data.AmountPaid.Dividends15))
                .ForMember(d => d.Dividends15Wh, m => m.MapFrom(s => s.Data.AmountWithheld.Dividends15))
                .ForMember(d => d.Royalties, m => m.MapFrom(s => s.Data.AmountPaid.Royalties))
                .ForMember(d => d.RoyaltiesWh, m => m.MapFrom(s => s.Data.AmountWithheld.Royalties))
                .ForMember(d => d.RoyaltiesGreater10Pct, m => m.MapFrom(s => s.Data.AmountPaid.RoyaltiesGreater10Pct))
                .ForMember(d => d.RoyaltiesGreater10PctWh, m => m.MapFrom(s => s.Data.AmountWithheld.RoyaltiesGreater10Pct))
                .ForMember(d => d.Interest, m => m.MapFrom(s => s.Data.AmountPaid.Interest))
                .ForMember(d => d.InterestWh, m => m.MapFrom(s => s.Data.AmountWithheld.Interest))
                .ForMember(d => d.Rents, m => m.MapFrom(s => s.Data.AmountPaid.Rents))
                .ForMember(d => d.RentsWh, m => m.MapFrom(s => s.Data.AmountWithheld.Rents))
                .ForMember(d => d.PublicShows, m => m.MapFrom(s => s.Data.AmountPaid.PublicShows))
                .ForMember(d => d.PublicShowsWh, m => m.MapFrom(s => s.Data.AmountWithheld.PublicShows))
                .ForMember(d => d.Others, m => m.MapFrom(s => s.Data.AmountPaid.Others))
                .ForMember(d => d.OthersWh, m => m.MapFrom(s => s.Data.AmountWithheld.Others))

                .ForMember(d => d.OthersWh, m => m.MapFrom(s => s.Data.AmountWithheld.Others))
                .ForMember(d => d.PaymentsForServicesRenderedOutsideOfPuertoRico, m => m.MapFrom(s => s.Data.AmountPaid.PaymentsForServicesRenderedOutsideOfPuertoRico))
                .ForMember(d => d.OtherPaymentsNotSubjectWithholding, m => m.MapFrom(s => s.Data.AmountPaid.OtherPaymentsNotSubjectWithholding))
                .ForMember(d => d.ProfesionalAndAdvisorAct48, m => m.MapFrom(s => s.Data.AmountWithheld.ProfesionalAndAdvisorAct48))

                ;

            #endregion

            #region Informativo 480.6D

            // Only a same-type map is registered for 480.6D in this method. Its records can be
            // copied instance to instance, but there is no report projection here.
            Mapper.CreateMap<Informative4806D, Informative4806D>();

            #endregion

            #region Informativo 480.6G

            // Like 480.6D, 480.6G gets only a same-type map in this method and no report
            // projection.
            Mapper.CreateMap<Informative4806G, Informative4806G>();

            #endregion

            #region Informativo 480.6SP

            // A same-type map for 480.6SP, used to copy one record's values into another 480.6SP
            // instance.
            Mapper.CreateMap<Informative4806SP, Informative4806SP>();

            // The header columns follow the same pattern as the other report maps. The six paid
            // service and expense amounts come from AmountPaid. The three columns prefixed with
            // Withheld read AmountWithheld, including the special contribution under the Act
            // 48-2013 field. ExemptCode is taken from the Contractor, not from Data, so it
            // reflects the contractor record and not the amounts on this form.
            Mapper.CreateMap<Informative4806SP, Models.Reports.Contractor.Informative4806SPReportModel>()
                .ForMember(d => d.Name, m => m.ResolveUsing(s => string.Join(" ", new[] { s.Contractor.FirstName, s.Contractor.LastName, s.Contractor.CompanyName }.Where(x => !string.IsNullOrEmpty(x)))))
                .ForMember(d => d.SocialSecurity, m => m.ResolveUsing(s => s.Contractor.SSN))
                .ForMember(d => d.DocumentType, m => m.MapFrom(s => s.DocumentType.ToString()))
                .ForMember(d => d.SerialNumber, m => m.ResolveUsing(s => s.Contractor.AlternateId))
                .ForMember(d => d.ConfirmationNumber, m => m.MapFrom(s => s.EFileConfirmationNumber))
                .ForMember(d => d.PaymentsServicesIndividualsNotWithholding, m => m.MapFrom(s => s.Data.AmountPaid.PaymentsServicesIndividualsNotWithholding))
                .ForMember(d => d.PaymentsServicesCorporationsPartnerships, m => m.MapFrom(s => s.Data.AmountPaid.PaymentsServicesCorporationsPartnerships))
                .ForMember(d => d.PaymentsServicesIndividualsWithholding, m => m.MapFrom(s => s.Data.AmountPaid.PaymentsServicesIndividualsWithholding))
                .ForMember(d => d.PaymentsServicesCorporationsPartnershipsWithholding, m => m.MapFrom(s => s.Data.AmountPaid.PaymentsServicesCorporationsPartnershipsWithholding))
                .ForMember(d => d.ReimbursedExpenses, m => m.MapFrom(s => s.Data.AmountPaid.ReimbursedExpenses))
                .ForMember(d => d.ResponsibilityPaymentHealthProviders, m => m.MapFrom(s => s.Data.AmountPaid.ResponsibilityPaymentHealthProviders))
                .ForMember(d => d.WithheldPaymentsServicesIndividualsWithholding, m => m.MapFrom(s => s.Data.AmountWithheld.PaymentsServicesIndividualsWithholding))
                .ForMember(d => d.WithheldPaymentsServicesCorporationsPartnershipsWithholding, m => m.MapFrom(s => s.Data.AmountWithheld.PaymentsServicesCorporationsPartnershipsWithholding))
                .ForMember(d => d.WithheldSpecialContributionProfessionalAdvisoryAct482013, m => m.MapFrom(s => s.Data.AmountWithheld.SpecialContributionProfessionalAdvisoryAct482013))
                .ForMember(d => d.ExemptCode, m => m.MapFrom(s => s.Contractor.ExemptCode))
                ;

            #endregion

            #region Informativo 480.7

            // The 480.7 family gets eight separate same-type maps, one for 480.7 and one for each
            // of A through G. AutoMapper registers maps per exact type pair, so each type needs
            // its own line. None of them gets a report projection in this method.
            Mapper.CreateMap<Informative4807, Informative4807>();
            Mapper.CreateMap<Informative4807A, Informative4807A>();
            Mapper.CreateMap<Informative4807B, Informative4807B>();
            Mapper.CreateMap<Informative4807C, Informative4807C>();
            Mapper.CreateMap<Informative4807D, Informative4807D>();
            Mapper.CreateMap<Informative4807E, Informative4807E>();
            Mapper.CreateMap<Informative4807F, Informative4807F>();
            Mapper.CreateMap<Informative4807G, Informative4807G>();

            #endregion
        }
    }
}
