/*
 * Registers seven 480 informative layouts. For each one it adds an AutoMapper map from the form to
 * its export record, plus import and export delegates keyed by InformativeType in MapImport and
 * MapExport. Where a form keeps its amounts in one group named like the layout's columns, an
 * AfterMap maps that group onto the record. Where Paid and Withheld groups share member names, or
 * amounts sit in month groups, each column is mapped by hand. Imports go through ImportI480, which
 * maps the shared payment columns and then calls a per-layout form builder.
 */
using System;
using AutoMapper;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Data.FileStructure.Export;
using RalmeVia.Module.PRPay22.Data.FileStructure.Import;

namespace RalmeVia.Module.PRPay22.Mappings
{
    public static partial class PaymentImportExportMapping
    {
        /// <summary>
        /// The text layouts TextImporter and TextExporter offer that Config (written for the 2017
        /// forms) lacks: 480.6A, 480.6B, 480.6G, 480.6SP, 480.7E, 480.7F and 480.7G. Run after
        /// Config, which creates the two tables. A group of the form whose members carry the
        /// layout's column names (480.6A, 480.7E, 480.7F, 480.7G amounts) is mapped by name; the
        /// Paid/Withheld and month columns are mapped one by one.
        /// </summary>
        internal static void ConfigTextLayouts()
        {
            // The first map copies the form's top members by name. AfterMap then maps the
            // AmountPaid group onto the same target t, so its members fill the columns of the same
            // names. That call needs a map from the group's type to this export structure. Because
            // it runs last, its values win over anything the main map set on the same members.
            Mapper.CreateMap<I480_6A, PaymentI480_6ATextExportStructure>()
                .AfterMap((s, t) => Mapper.Map(s.AmountPaid, t));

            // Both 480.6B groups use the same member names, such as PaymentsJudicial, so a by-name
            // map could fill only one column of each pair. For that reason each Paid and Withheld
            // column is mapped from its own group. A new 480.6B amount has to be added here and in
            // the import builder below.
            Mapper.CreateMap<I480_6B, PaymentI480_6BTextExportStructure>()
                .ForMember(t => t.PaidPaymentsJudicial, o => o.MapFrom(s => s.AmountPaid.PaymentsJudicial))
                .ForMember(t => t.WithheldPaymentsJudicial, o => o.MapFrom(s => s.AmountWithheld.PaymentsJudicial))
                .ForMember(t => t.PaidDividendsWithhold15, o => o.MapFrom(s => s.AmountPaid.DividendsWithhold15))
                .ForMember(t => t.WithheldDividendsWithhold15, o => o.MapFrom(s => s.AmountWithheld.DividendsWithhold15))
                .ForMember(t => t.PaidDividendsSubjectPreferentialRateSpecialAct, o => o.MapFrom(s => s.AmountPaid.DividendsSubjectPreferentialRateSpecialAct))
                .ForMember(t => t.WithheldDividendsSubjectPreferentialRateSpecialAct, o => o.MapFrom(s => s.AmountWithheld.DividendsSubjectPreferentialRateSpecialAct))
                .ForMember(t => t.PaidCompensationPaidSport, o => o.MapFrom(s => s.AmountPaid.CompensationPaidSport))
                .ForMember(t => t.WithheldCompensationPaidSport, o => o.MapFrom(s => s.AmountWithheld.CompensationPaidSport))
                .ForMember(t => t.PaidInterestSection04, o => o.MapFrom(s => s.AmountPaid.InterestSection04))
                .ForMember(t => t.WithheldInterestSection04, o => o.MapFrom(s => s.AmountWithheld.InterestSection04))
                .ForMember(t => t.PaidInterestSection05B, o => o.MapFrom(s => s.AmountPaid.InterestSection05B))
                .ForMember(t => t.WithheldInterestSection05B, o => o.MapFrom(s => s.AmountWithheld.InterestSection05B))
                .ForMember(t => t.PaidDividendsIndustrial, o => o.MapFrom(s => s.AmountPaid.DividendsIndustrial))
                .ForMember(t => t.WithheldDividendsIndustrial, o => o.MapFrom(s => s.AmountWithheld.DividendsIndustrial))
                .ForMember(t => t.PaidDividendsAct142017, o => o.MapFrom(s => s.AmountPaid.DividendsAct142017))
                .ForMember(t => t.WithheldDividendsAct142017, o => o.MapFrom(s => s.AmountWithheld.DividendsAct142017))
                .ForMember(t => t.PaidOtherPayments, o => o.MapFrom(s => s.AmountPaid.OtherPayments))
                .ForMember(t => t.WithheldOtherPayments, o => o.MapFrom(s => s.AmountWithheld.OtherPayments));

            // Each month has a cards column and an other-transactions column, each read from its
            // own group. The two Total columns take the groups' own Total, while the import
            // builder below reads only the twelve months back.
            Mapper.CreateMap<I480_6G, PaymentI480_6GTextExportStructure>()
                .ForMember(t => t.JanuaryCreditOrDebitCards, o => o.MapFrom(s => s.CreditOrDebitCards.January))
                .ForMember(t => t.JanuaryOtherTransactions, o => o.MapFrom(s => s.OtherTransactions.January))
                .ForMember(t => t.FebruaryCreditOrDebitCards, o => o.MapFrom(s => s.CreditOrDebitCards.February))
                .ForMember(t => t.FebruaryOtherTransactions, o => o.MapFrom(s => s.OtherTransactions.February))
                .ForMember(t => t.MarchCreditOrDebitCards, o => o.MapFrom(s => s.CreditOrDebitCards.March))
                .ForMember(t => t.MarchOtherTransactions, o => o.MapFrom(s => s.OtherTransactions.March))
                .ForMember(t => t.AprilCreditOrDebitCards, o => o.MapFrom(s => s.CreditOrDebitCards.April))
                .ForMember(t => t.AprilOtherTransactions, o => o.MapFrom(s => s.OtherTransactions.April))
                .ForMember(t => t.MayCreditOrDebitCards, o => o.MapFrom(s => s.CreditOrDebitCards.May))
                .ForMember(t => t.MayOtherTransactions, o => o.MapFrom(s => s.OtherTransactions.May))
                .ForMember(t => t.JuneCreditOrDebitCards, o => o.MapFrom(s => s.CreditOrDebitCards.June))
                .ForMember(t => t.JuneOtherTransactions, o => o.MapFrom(s => s.OtherTransactions.June))
                .ForMember(t => t.JulyCreditOrDebitCards, o => o.MapFrom(s => s.CreditOrDebitCards.July))
                .ForMember(t => t.JulyOtherTransactions, o => o.MapFrom(s => s.OtherTransactions.July))
                .ForMember(t => t.AugustCreditOrDebitCards, o => o.MapFrom(s => s.CreditOrDebitCards.August))
                .ForMember(t => t.AugustOtherTransactions, o => o.MapFrom(s => s.OtherTransactions.August))
                .ForMember(t => t.SeptemberCreditOrDebitCards, o => o.MapFrom(s => s.CreditOrDebitCards.September))
                .ForMember(t => t.SeptemberOtherTransactions, o => o.MapFrom(s => s.OtherTransactions.September))
                .ForMember(t => t.OctoberCreditOrDebitCards, o => o.MapFrom(s => s.CreditOrDebitCards.October))
                .ForMember(t => t.OctoberOtherTransactions, o => o.MapFrom(s => s.OtherTransactions.October))
                .ForMember(t => t.NovemberCreditOrDebitCards, o => o.MapFrom(s => s.CreditOrDebitCards.November))
                .ForMember(t => t.NovemberOtherTransactions, o => o.MapFrom(s => s.OtherTransactions.November))
                .ForMember(t => t.DecemberCreditOrDebitCards, o => o.MapFrom(s => s.CreditOrDebitCards.December))
                .ForMember(t => t.DecemberOtherTransactions, o => o.MapFrom(s => s.OtherTransactions.December))
                .ForMember(t => t.TotalCreditOrDebitCards, o => o.MapFrom(s => s.CreditOrDebitCards.Total))
                .ForMember(t => t.TotalOtherTransactions, o => o.MapFrom(s => s.OtherTransactions.Total));

            // The 480.6SP columns do not mirror the group names one for one.
            // PaidServicesCorporationsPartnershipsNotWithholding reads
            // PaymentsServicesCorporationsPartnerships, and the special contribution comes from
            // the withheld group. Reimbursed expenses and the health providers payment come from
            // the paid group. The import builder below reverses these same pairs.
            Mapper.CreateMap<I480_6SP, PaymentI480_6SPTextExportStructure>()
                .ForMember(t => t.PaidServicesIndividualsNotWithholding, o => o.MapFrom(s => s.AmountPaid.PaymentsServicesIndividualsNotWithholding))
                .ForMember(t => t.PaidServicesCorporationsPartnershipsNotWithholding, o => o.MapFrom(s => s.AmountPaid.PaymentsServicesCorporationsPartnerships))
                .ForMember(t => t.PaidServicesIndividualsWithholding, o => o.MapFrom(s => s.AmountPaid.PaymentsServicesIndividualsWithholding))
                .ForMember(t => t.WithheldServicesIndividualsWithholding, o => o.MapFrom(s => s.AmountWithheld.PaymentsServicesIndividualsWithholding))
                .ForMember(t => t.PaidServicesCorporationsPartnershipsWithholding, o => o.MapFrom(s => s.AmountPaid.PaymentsServicesCorporationsPartnershipsWithholding))
                .ForMember(t => t.WithheldServicesCorporationsPartnershipsWithholding, o => o.MapFrom(s => s.AmountWithheld.PaymentsServicesCorporationsPartnershipsWithholding))
                .ForMember(t => t.SpecialContributionProfessionalAdvisoryAct482013, o => o.MapFrom(s => s.AmountWithheld.SpecialContributionProfessionalAdvisoryAct482013))
                .ForMember(t => t.ReimbursedExpenses, o => o.MapFrom(s => s.AmountPaid.ReimbursedExpenses))
                .ForMember(t => t.ResponsibilityPaymentHealthProviders, o => o.MapFrom(s => s.AmountPaid.ResponsibilityPaymentHealthProviders));

            // The 480.7E, 480.7F and 480.7G follow the 480.6A pattern: top members by name, then
            // the AmountPaid group mapped onto the same record.
            Mapper.CreateMap<I480_7E, PaymentI480_7ETextExportStructure>()
                .AfterMap((s, t) => Mapper.Map(s.AmountPaid, t));
            Mapper.CreateMap<I480_7F, PaymentI480_7FTextExportStructure>()
                .AfterMap((s, t) => Mapper.Map(s.AmountPaid, t));
            Mapper.CreateMap<I480_7G, PaymentI480_7GTextExportStructure>()
                .AfterMap((s, t) => Mapper.Map(s.AmountPaid, t));

            // The other way, the amounts of 480.6A, 480.7E, 480.7F and 480.7G come from the columns of
            // their names; the 480.7F type of client is read by name (blank: none).
            MapImport.Add(InformativeType.I480_6A, (rawSource) => ImportI480<PaymentI480_6ATextImportStructure>(rawSource, InformativeType.I480_6A,
                cSrc => new I480_6A { AmountPaid = Mapper.Map<I480_6A_AmountPaid>(cSrc) }));
            // The 480.6B import rebuilds the two groups column by column, the reverse of its
            // export map. It copies the dividends percent and the capital asset mark as they
            // stand.
            MapImport.Add(InformativeType.I480_6B, (rawSource) => ImportI480<PaymentI480_6BTextImportStructure>(rawSource, InformativeType.I480_6B,
                cSrc => new I480_6B
                {
                    DividendsPercent = cSrc.DividendsPercent,
                    CapitalAsset = cSrc.CapitalAsset,
                    AmountPaid = new I480_6BAmountPaid
                    {
                        PaymentsJudicial = cSrc.PaidPaymentsJudicial,
                        DividendsWithhold15 = cSrc.PaidDividendsWithhold15,
                        DividendsSubjectPreferentialRateSpecialAct = cSrc.PaidDividendsSubjectPreferentialRateSpecialAct,
                        CompensationPaidSport = cSrc.PaidCompensationPaidSport,
                        InterestSection04 = cSrc.PaidInterestSection04,
                        InterestSection05B = cSrc.PaidInterestSection05B,
                        DividendsIndustrial = cSrc.PaidDividendsIndustrial,
                        DividendsAct142017 = cSrc.PaidDividendsAct142017,
                        OtherPayments = cSrc.PaidOtherPayments
                    },
                    AmountWithheld = new I480_6BAmountWithheld
                    {
                        PaymentsJudicial = cSrc.WithheldPaymentsJudicial,
                        DividendsWithhold15 = cSrc.WithheldDividendsWithhold15,
                        DividendsSubjectPreferentialRateSpecialAct = cSrc.WithheldDividendsSubjectPreferentialRateSpecialAct,
                        CompensationPaidSport = cSrc.WithheldCompensationPaidSport,
                        InterestSection04 = cSrc.WithheldInterestSection04,
                        InterestSection05B = cSrc.WithheldInterestSection05B,
                        DividendsIndustrial = cSrc.WithheldDividendsIndustrial,
                        DividendsAct142017 = cSrc.WithheldDividendsAct142017,
                        OtherPayments = cSrc.WithheldOtherPayments
                    }
                }));
            // Only the twelve monthly columns are read into each group. No Total column of the
            // record is copied, so the groups get no total from the file here. The top members,
            // such as the identification, accounts, fee and transaction count, are copied one by
            // one.
            MapImport.Add(InformativeType.I480_6G, (rawSource) => ImportI480<PaymentI480_6GTextImportStructure>(rawSource, InformativeType.I480_6G,
                cSrc => new I480_6G
                {
                    IdentificationNo = cSrc.IdentificationNo,
                    ReceiverAccountNumber = cSrc.ReceiverAccountNumber,
                    MerchantCategoryCode = cSrc.MerchantCategoryCode,
                    MerchantAccount = cSrc.MerchantAccount,
                    PaymentsProcessingFee = cSrc.PaymentsProcessingFee,
                    NumberOfPaymentTransactions = cSrc.NumberOfPaymentTransactions,
                    CreditOrDebitCards = new I480_6G_CreditOrDebitCards
                    {
                        January = cSrc.JanuaryCreditOrDebitCards, February = cSrc.FebruaryCreditOrDebitCards, March = cSrc.MarchCreditOrDebitCards,
                        April = cSrc.AprilCreditOrDebitCards, May = cSrc.MayCreditOrDebitCards, June = cSrc.JuneCreditOrDebitCards,
                        July = cSrc.JulyCreditOrDebitCards, August = cSrc.AugustCreditOrDebitCards, September = cSrc.SeptemberCreditOrDebitCards,
                        October = cSrc.OctoberCreditOrDebitCards, November = cSrc.NovemberCreditOrDebitCards, December = cSrc.DecemberCreditOrDebitCards
                    },
                    OtherTransactions = new I480_6G_OtherTransactions
                    {
                        January = cSrc.JanuaryOtherTransactions, February = cSrc.FebruaryOtherTransactions, March = cSrc.MarchOtherTransactions,
                        April = cSrc.AprilOtherTransactions, May = cSrc.MayOtherTransactions, June = cSrc.JuneOtherTransactions,
                        July = cSrc.JulyOtherTransactions, August = cSrc.AugustOtherTransactions, September = cSrc.SeptemberOtherTransactions,
                        October = cSrc.OctoberOtherTransactions, November = cSrc.NovemberOtherTransactions, December = cSrc.DecemberOtherTransactions
                    }
                }));
            // The special contribution goes into the withheld group, the same pairing the export
            // map uses. A record written by the export therefore reads back into the members it
            // came from.
            MapImport.Add(InformativeType.I480_6SP, (rawSource) => ImportI480<PaymentI480_6SPTextImportStructure>(rawSource, InformativeType.I480_6SP,
                cSrc => new I480_6SP
                {
                    HealthServices = cSrc.HealthServices,
                    PhysiciansAct142017 = cSrc.PhysiciansAct142017,
                    SwornStatementProvider = cSrc.SwornStatementProvider,
                    OutsourcedServices = cSrc.OutsourcedServices,
                    HealthProfessionalsLett201 = cSrc.HealthProfessionalsLett201,
                    AmountPaid = new I480_6SPAmountPaid
                    {
                        PaymentsServicesIndividualsNotWithholding = cSrc.PaidServicesIndividualsNotWithholding,
                        PaymentsServicesCorporationsPartnerships = cSrc.PaidServicesCorporationsPartnershipsNotWithholding,
                        PaymentsServicesIndividualsWithholding = cSrc.PaidServicesIndividualsWithholding,
                        PaymentsServicesCorporationsPartnershipsWithholding = cSrc.PaidServicesCorporationsPartnershipsWithholding,
                        ReimbursedExpenses = cSrc.ReimbursedExpenses,
                        ResponsibilityPaymentHealthProviders = cSrc.ResponsibilityPaymentHealthProviders
                    },
                    AmountWithheld = new I480_6SPAmountWithheld
                    {
                        PaymentsServicesIndividualsWithholding = cSrc.WithheldServicesIndividualsWithholding,
                        PaymentsServicesCorporationsPartnershipsWithholding = cSrc.WithheldServicesCorporationsPartnershipsWithholding,
                        SpecialContributionProfessionalAdvisoryAct482013 = cSrc.SpecialContributionProfessionalAdvisoryAct482013
                    }
                }));
            // As with the 480.6A, the whole AmountPaid group is mapped by name from the record.
            // This needs a map from this import structure to I480_7EAmountPaid.
            MapImport.Add(InformativeType.I480_7E, (rawSource) => ImportI480<PaymentI480_7ETextImportStructure>(rawSource, InformativeType.I480_7E,
                cSrc => new I480_7E { AmountPaid = Mapper.Map<I480_7EAmountPaid>(cSrc) }));
            MapImport.Add(InformativeType.I480_7F, (rawSource) => ImportI480<PaymentI480_7FTextImportStructure>(rawSource, InformativeType.I480_7F,
                cSrc =>
                {
                    // The form's top members come from the record by name first. AmountPaid is
                    // assigned afterwards, so the group built from the amount columns replaces
                    // anything the first map left there.
                    var informative = Mapper.Map<I480_7F>(cSrc);
                    informative.AmountPaid = Mapper.Map<I480_7FAmountPaid>(cSrc);
                    return informative;
                }));
            MapImport.Add(InformativeType.I480_7G, (rawSource) => ImportI480<PaymentI480_7GTextImportStructure>(rawSource, InformativeType.I480_7G,
                cSrc =>
                {
                    // The order matches the 480.7F: top members first, then the amounts group set
                    // over them.
                    var informative = Mapper.Map<I480_7G>(cSrc);
                    informative.AmountPaid = Mapper.Map<I480_7GAmountPaid>(cSrc);
                    return informative;
                }));

            // Export goes through the generic ExportI480, given the export structure and form type
            // of each layout. The seven entries match the seven import delegates above.
            MapExport.Add(InformativeType.I480_6A, ExportI480<PaymentI480_6ATextExportStructure, I480_6A>);
            MapExport.Add(InformativeType.I480_6B, ExportI480<PaymentI480_6BTextExportStructure, I480_6B>);
            MapExport.Add(InformativeType.I480_6G, ExportI480<PaymentI480_6GTextExportStructure, I480_6G>);
            MapExport.Add(InformativeType.I480_6SP, ExportI480<PaymentI480_6SPTextExportStructure, I480_6SP>);
            MapExport.Add(InformativeType.I480_7E, ExportI480<PaymentI480_7ETextExportStructure, I480_7E>);
            MapExport.Add(InformativeType.I480_7F, ExportI480<PaymentI480_7FTextExportStructure, I480_7F>);
            MapExport.Add(InformativeType.I480_7G, ExportI480<PaymentI480_7GTextExportStructure, I480_7G>);
        }

        /// <summary>
        /// Import counterpart of ExportI480: the shared columns (pay date, business unit,
        /// reference) by name, then the form built from the record. Null when the record is not of
        /// the layout, as the other import maps answer.
        /// </summary>
        private static Payment ImportI480<TPaymentI480ImportStructure>(object rawSource, InformativeType informativeType,
            Func<TPaymentI480ImportStructure, object> informative) where TPaymentI480ImportStructure : class
        {
            // The as cast yields null for a record of any other type instead of throwing, so a
            // mismatched record ends in a null payment rather than an exception.
            var cSrc = rawSource as TPaymentI480ImportStructure;
            if (cSrc == null)
            {
                return null;
            }

            // The shared columns go to a new Payment by name, which needs a map from this import
            // structure to Payment.
            var payment = Mapper.Map<TPaymentI480ImportStructure, Payment>(cSrc);
            // The type is set after the map and from the argument, so the payment is tagged with
            // the layout that read it, whatever the record itself holds.
            payment.InformativeTypeId = informativeType;
            // The layout's builder reads the same record a second time to fill the form's own
            // members and amount groups, and the result is stored as the payment's Informative.
            payment.Informative = informative(cSrc);
            return payment;
        }
    }
}
