/*
 * Registers three AutoMapper maps, each turning an informative entity into its report model. The
 * maps go on the static Mapper, so Config has to run before any Mapper.Map call for these pairs.
 * All three maps follow the same pattern. Name, SocialSecurity and SerialNumber are ignored, so
 * the mapper leaves them at their defaults. DocumentType becomes its ToString text, and
 * ConfirmationNumber comes from EFileConfirmationNumber. After these shared members, each map
 * reads its amounts from a different shape of source.
 */
using AutoMapper;
using RalmeVia.Module.PRPay17.Data.Entities.Informatives;
using RalmeVia.Module.PRPay17.Models;

namespace RalmeVia.Module.PRPay17.Mappings
{
    public static partial class InformativeMapping
    {
        /// <summary>
        /// Configuration goes only through static calls, with no instance state, so every map
        /// defined here is shared by every caller of the static Mapper. Any new pair of entity and
        /// report model should be registered in this method. That way it is ready at the same time
        /// as the others.
        /// </summary>
        public static void Config()
        {
            // The 4806A source is flat, and each amount is a direct property. Several members,
            // such as Rents, Dividends and GrossProceeds, have the same name on both sides.
            // AutoMapper's naming convention would already match them, so their MapFrom lines only
            // make the link explicit. PaymentsIndividual, PaymentsCorporation and Commissions need
            // MapFrom because their source names differ. ExemptCode is the only value taken from
            // the related Contractor rather than from the entity itself.
            Mapper.CreateMap<Informative4806A, Informative4806AReportModel>()
                .ForMember(d => d.Name, m => m.Ignore())
                .ForMember(d => d.SocialSecurity, m => m.Ignore())
                .ForMember(d => d.DocumentType, m => m.MapFrom(s => s.DocumentType.ToString()))
                .ForMember(d => d.SerialNumber, m => m.Ignore())
                .ForMember(d => d.ConfirmationNumber, m => m.MapFrom(s => s.EFileConfirmationNumber))
                .ForMember(d => d.PaymentsIndividual, m => m.MapFrom(s => s.PmtsSvrsRendByIndividuals))
                .ForMember(d => d.PaymentsCorporation, m => m.MapFrom(s => s.PmtsSvrsRendByCorporationsAndPartnerships))
                .ForMember(d => d.Commissions, m => m.MapFrom(s => s.CommissionsAndFees))
                .ForMember(d => d.Rents, m => m.MapFrom(s => s.Rents))
                .ForMember(d => d.InterestSection04, m => m.MapFrom(s => s.InterestSection04))
                .ForMember(d => d.InterestSection05B, m => m.MapFrom(s => s.InterestSection05B))
                .ForMember(d => d.Dividends, m => m.MapFrom(s => s.Dividends))
                .ForMember(d => d.CapitalGainDistributions, m => m.MapFrom(s => s.CapitalGainDistributions))
                .ForMember(d => d.DebtDischarge, m => m.MapFrom(s => s.DebtDischarge))
                .ForMember(d => d.OtherPayments, m => m.MapFrom(s => s.OtherPayments))
                .ForMember(d => d.GrossProceeds, m => m.MapFrom(s => s.GrossProceeds))
                .ForMember(d => d.ExemptCode, m => m.MapFrom(s => s.Contractor.ExemptCode));

            // The 4806B source holds two parallel objects with the same members, AmountPaid and
            // AmountWithheld. Each report field comes in a pair, and the one with the Wh suffix
            // takes the withheld value. For example, PaymentsJudicial reads
            // AmountPaid.PmtsJudicialOrExtraJudicialIndemn and PaymentsJudicialWh reads
            // AmountWithheld.PmtsJudicialOrExtraJudicialIndemn. The expense totals at the start
            // are the only members read from the entity's top level.
            Mapper.CreateMap<Informative4806B, Informative4806BReportModel>()
                .ForMember(d => d.Name, m => m.Ignore())
                .ForMember(d => d.SocialSecurity, m => m.Ignore())
                .ForMember(d => d.DocumentType, m => m.MapFrom(s => s.DocumentType.ToString()))
                .ForMember(d => d.SerialNumber, m => m.Ignore())
                .ForMember(d => d.ConfirmationNumber, m => m.MapFrom(s => s.EFileConfirmationNumber))

                // Expenses 
                .ForMember(d => d.IndividualExpenses, m => m.MapFrom(s => s.IndividualExpenses))
                .ForMember(d => d.CorporationExpenses, m => m.MapFrom(s => s.CorporationExpenses))

                // Amount paid and withheld
                .ForMember(d => d.PaymentsIndividual, m => m.MapFrom(s => s.AmountPaid.PmtsSvrsRendByIndividuals))
                .ForMember(d => d.PaymentsIndividualWh, m => m.MapFrom(s => s.AmountWithheld.PmtsSvrsRendByIndividuals))
                .ForMember(d => d.PaymentsCorporation, m => m.MapFrom(s => s.AmountPaid.PmtsSvrsRendByCorporationsAndPartnerships))
                .ForMember(d => d.PaymentsCorporationWh, m => m.MapFrom(s => s.AmountWithheld.PmtsSvrsRendByCorporationsAndPartnerships))
                .ForMember(d => d.PaymentsJudicial, m => m.MapFrom(s => s.AmountPaid.PmtsJudicialOrExtraJudicialIndemn))
                .ForMember(d => d.PaymentsJudicialWh, m => m.MapFrom(s => s.AmountWithheld.PmtsJudicialOrExtraJudicialIndemn))
                
                .ForMember(d => d.Dividends5, m => m.MapFrom(s => s.AmountPaid.Dividends5))
                .ForMember(d => d.Dividends5Wh, m => m.MapFrom(s => s.AmountWithheld.Dividends5))
                .ForMember(d => d.Dividends15, m => m.MapFrom(s => s.AmountPaid.Dividends15))
                .ForMember(d => d.Dividends15Wh, m => m.MapFrom(s => s.AmountWithheld.Dividends15))
                .ForMember(d => d.DividendsAct142017, m => m.MapFrom(s => s.AmountPaid.DividendsAct142017))
                .ForMember(d => d.DividendsAct142017Wh, m => m.MapFrom(s => s.AmountWithheld.DividendsAct142017))

                .ForMember(d => d.OtherPayments, m => m.MapFrom(s => s.AmountPaid.OtherPayments))
                .ForMember(d => d.OtherPaymentsWh, m => m.MapFrom(s => s.AmountWithheld.OtherPayments))

                .ForMember(d => d.Sports, m => m.MapFrom(s => s.AmountPaid.CompensationPaidByIntlAsscFedSportTeam))
                .ForMember(d => d.SportsWh, m => m.MapFrom(s => s.AmountWithheld.CompensationPaidByIntlAsscFedSportTeam))

                .ForMember(d => d.Interest102304, m => m.MapFrom(s => s.AmountPaid.InterestUnderSection1023_04))
                .ForMember(d => d.Interest102304Wh, m => m.MapFrom(s => s.AmountWithheld.InterestUnderSection1023_04))

                .ForMember(d => d.Interest102305, m => m.MapFrom(s => s.AmountPaid.InterestUnderSection1023_05b))
                .ForMember(d => d.Interest102305Wh, m => m.MapFrom(s => s.AmountWithheld.InterestUnderSection1023_05b))

                .ForMember(d => d.DividendsIndustrial, m => m.MapFrom(s => s.AmountPaid.DividendsIndustrialDevelopIncome))
                .ForMember(d => d.DividendsIndustrialWh, m => m.MapFrom(s => s.AmountWithheld.DividendsIndustrialDevelopIncome));

            // The 4806C amounts sit one level deeper, under Data.AmountPaid and
            // Data.AmountWithheld. The same Wh-suffix pairing applies here, for example Royalties
            // and RoyaltiesWh. The report field names match the leaf names of the source, but
            // AutoMapper flattening would look for names like DataAmountPaidRoyalties instead.
            // This is why every amount has its own explicit MapFrom.
            Mapper.CreateMap<Informative4806C, Informative4806CReportModel>()
                .ForMember(d => d.Name, m => m.Ignore())
                .ForMember(d => d.SocialSecurity, m => m.Ignore())
                .ForMember(d => d.DocumentType, m => m.MapFrom(s => s.DocumentType.ToString()))
                .ForMember(d => d.SerialNumber, m => m.Ignore())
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
                .ForMember(d => d.OthersWh, m => m.MapFrom(s => s.Data.AmountWithheld.Others));
        }
    }
}
