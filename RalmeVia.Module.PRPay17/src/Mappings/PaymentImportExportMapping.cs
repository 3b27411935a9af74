/*
 * Converts informative payments between flat text-file import and export structures and the
 * Payment entity, which holds a typed Informative object. Each of the eight form types in
 * InformativeType has one import conversion and one export conversion. Config first registers
 * AutoMapper maps on the static Mapper, then fills MapImport and MapExport with one function per
 * form type. Both dictionaries stay null until Config runs. An import function casts its raw
 * record, lets AutoMapper fill the Payment fields and builds the Informative by hand. An export
 * function passes the payment through InformativeJsonDocumentConverter, maps the result flat and
 * copies PayDate from the payment.
 */
using AutoMapper;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Data.FileStructure;
using RalmeVia.Module.PRPay22.Data.FileStructure.Export;
using RalmeVia.Module.PRPay22.Data.FileStructure.Import;
using RalmeVia.Module.PRPay22.Mappings.Resolvers.Payment;
using RalmeVia.Utils.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace RalmeVia.Module.PRPay22.Mappings
{
    public static partial class PaymentImportExportMapping
    {

        #region Configuration

        /// <summary>
        /// Run this before MapImport or MapExport is read. Each call assigns new dictionaries, so
        /// the Add calls below never meet a key that is already present. The AutoMapper maps go on
        /// the static Mapper and are shared by the whole process. The maps are registered first,
        /// but the functions stored below call Mapper.Map only when they are invoked, not while
        /// Config runs.
        /// </summary>
        public static void Config()
        {
            #region Auto Mapper

            #region Import Mappings

            // Each import structure maps onto Payment by AutoMapper's name matching. Informative
            // is ignored so AutoMapper leaves it unset, because the matching function in MapImport
            // builds the typed informative by hand and assigns it right after Mapper.Map returns.
            // If the ignore is removed, AutoMapper may try to fill Informative from the flat
            // record.
            Mapper.CreateMap<PaymentI480_6ABTextImportStructure, Payment>()
                .ForMember((m) => m.Informative, (m) =>
                {
                    m.Ignore();
                });
            // Same rule for the I480_6C layout. Its form-specific amounts reach Payment only
            // through the I480_6C object built in the import function.
            Mapper.CreateMap<PaymentI480_6CTextImportStructure, Payment>()
                .ForMember((m) => m.Informative, (m) =>
                {
                    m.Ignore();
                });
            Mapper.CreateMap<PaymentI480_6DTextImportStructure, Payment>()
                .ForMember((m) => m.Informative, (m) =>
                {
                    m.Ignore();
                });
            // The I480_7 family of layouts follows the same pattern. Their nested Amount and
            // Distributions groups are assembled in the import functions, not by these maps.
            Mapper.CreateMap<PaymentI480_7TextImportStructure, Payment>()
                .ForMember((m) => m.Informative, (m) =>
                {
                    m.Ignore();
                });
            Mapper.CreateMap<PaymentI480_7ATextImportStructure, Payment>()
                .ForMember((m) => m.Informative, (m) =>
                {
                    m.Ignore();
                });
            Mapper.CreateMap<PaymentI480_7BTextImportStructure, Payment>()
                .ForMember((m) => m.Informative, (m) =>
                {
                    m.Ignore();
                });
            Mapper.CreateMap<PaymentI480_7CTextImportStructure, Payment>()
                .ForMember((m) => m.Informative, (m) =>
                {
                    m.Ignore();
                });
            Mapper.CreateMap<PaymentI480_7DTextImportStructure, Payment>()
                .ForMember((m) => m.Informative, (m) =>
                {
                    m.Ignore();
                });
            // This layout gets the same Payment map with Informative ignored. The import functions
            // in this method cast only to the Text structures.
            Mapper.CreateMap<PaymentI480_6ABTuChequeraImportStructure, Payment>()
                .ForMember((m) => m.Informative, (m) =>
                {
                    m.Ignore();
                });
            #endregion

            #region Export Mappings

            // Export maps run from the typed informative to the flat text structure. I480_6AB
            // keeps its amounts in two nested groups, AmountPaid and AmountWithheld, and the flat
            // record prefixes each name with Paid or Withheld, so every such member is spelled out
            // here. Members not listed are left to AutoMapper's name matching. These rules mirror
            // the I480_6AB import function, so a field added on one side needs its pair on the
            // other or it will not survive a round trip.
            Mapper.CreateMap<I480_6AB, PaymentI480_6ABTextExportStructure>()
                .ForMember(t => t.PaidPaymentsIndividual, o => o.MapFrom(s => s.AmountPaid.PaymentsIndividual))
                .ForMember(t => t.PaidPaymentsCorporation, o => o.MapFrom(s => s.AmountPaid.PaymentsCorporation))
                .ForMember(t => t.PaidPaymentsJudicial, o => o.MapFrom(s => s.AmountPaid.PaymentsJudicial))
                .ForMember(t => t.PaidCommissions, o => o.MapFrom(s => s.AmountPaid.Commissions))
                .ForMember(t => t.PaidRents, o => o.MapFrom(s => s.AmountPaid.Rents))
                .ForMember(t => t.PaidDividendsNoWithholding, o => o.MapFrom(s => s.AmountPaid.DividendsNoWithholding))
                .ForMember(t => t.PaidDividendsWithhold10, o => o.MapFrom(s => s.AmountPaid.DividendsWithhold10))
                .ForMember(t => t.PaidDividendsWithhold15, o => o.MapFrom(s => s.AmountPaid.DividendsWithhold15))
                .ForMember(t => t.PaidDividendsIndustrial, o => o.MapFrom(s => s.AmountPaid.DividendsIndustrial))
                .ForMember(t => t.PaidInterestSection04, o => o.MapFrom(s => s.AmountPaid.InterestSection04))
                .ForMember(t => t.PaidInterestSection05B, o => o.MapFrom(s => s.AmountPaid.InterestSection05B))
                .ForMember(t => t.PaidCompensationPaidSport, o => o.MapFrom(s => s.AmountPaid.CompensationPaidSport))
                .ForMember(t => t.PaidDividendsAct142017, o => o.MapFrom(s => s.AmountPaid.DividendsAct142017))
                .ForMember(t => t.PaidOtherPayments, o => o.MapFrom(s => s.AmountPaid.OtherPayments))
                .ForMember(t => t.PaidGrossProceeds, o => o.MapFrom(s => s.AmountPaid.GrossProceeds))
                .ForMember(t => t.PaidDebtDischarge, o => o.MapFrom(s => s.AmountPaid.DebtDischarge))
                .ForMember(t => t.WithheldPaymentsIndividual, o => o.MapFrom(s => s.AmountWithheld.PaymentsIndividual))
                .ForMember(t => t.WithheldPaymentsCorporation, o => o.MapFrom(s => s.AmountWithheld.PaymentsCorporation))
                .ForMember(t => t.WithheldPaymentsJudicial, o => o.MapFrom(s => s.AmountWithheld.PaymentsJudicial))
                .ForMember(t => t.WithheldDividendsWithhold10, o => o.MapFrom(s => s.AmountWithheld.DividendsWithhold10))
                .ForMember(t => t.WithheldDividendsWithhold15, o => o.MapFrom(s => s.AmountWithheld.DividendsWithhold15))
                .ForMember(t => t.WithheldDividendsIndustrial, o => o.MapFrom(s => s.AmountWithheld.DividendsIndustrial))
                .ForMember(t => t.WithheldInterestSection04, o => o.MapFrom(s => s.AmountWithheld.InterestSection04))
                .ForMember(t => t.WithheldInterestSection05B, o => o.MapFrom(s => s.AmountWithheld.InterestSection05B))
                .ForMember(t => t.WithheldCompensationPaidSport, o => o.MapFrom(s => s.AmountWithheld.CompensationPaidSport))
                .ForMember(t => t.WithheldDividendsAct142017, o => o.MapFrom(s => s.AmountWithheld.DividendsAct142017))
                .ForMember(t => t.WithheldOtherPayments, o => o.MapFrom(s => s.AmountWithheld.OtherPayments))
                .ForMember(t => t.DividendsPercent, o => o.MapFrom(s => s.DividendsPercent))
                .ForMember(t => t.PaidCapitalGainDistributions, o => o.MapFrom(s => s.AmountPaid.CapitalGainDistributions))
            ;

            // Same Paid/Withheld split for I480_6C. Three flat members have no prefix and are read
            // from the groups by meaning. PaymentsForServicesRenderedOutsideOfPuertoRico and
            // OtherPaymentsNotSubjectWithholding come from AmountPaid, and
            // ProfesionalAndAdvisorAct48 comes from AmountWithheld. The import function puts each
            // back in the same group. DividendsPercent and RoyaltiesPercent sit on the informative
            // itself.
            Mapper.CreateMap<I480_6C, PaymentI480_6CTextExportStructure>()
                .ForMember(t => t.PaidSalariesWagesCompensations, o => o.MapFrom(s => s.AmountPaid.SalariesWagesCompensations))
                .ForMember(t => t.PaidCompensationPaidByIntlAsscFedSportTeam, o => o.MapFrom(s => s.AmountPaid.CompensationPaidByIntlAsscFedSportTeam))
                .ForMember(t => t.PaidSaleOfProperty, o => o.MapFrom(s => s.AmountPaid.SaleOfProperty))
                .ForMember(t => t.PaidDividends, o => o.MapFrom(s => s.AmountPaid.Dividends))
                .ForMember(t => t.PaidRoyalties, o => o.MapFrom(s => s.AmountPaid.Royalties))
                .ForMember(t => t.PaidRoyaltiesGreater10Pct, o => o.MapFrom(s => s.AmountPaid.RoyaltiesGreater10Pct))
                .ForMember(t => t.PaidInterest, o => o.MapFrom(s => s.AmountPaid.Interest))
                .ForMember(t => t.PaidRents, o => o.MapFrom(s => s.AmountPaid.Rents))
                .ForMember(t => t.PaidPublicShows, o => o.MapFrom(s => s.AmountPaid.PublicShows))
                .ForMember(t => t.PaidOthers, o => o.MapFrom(s => s.AmountPaid.Others))
                .ForMember(t => t.PaidDividends10, o => o.MapFrom(s => s.AmountPaid.Dividends10))
                .ForMember(t => t.PaidDividends15, o => o.MapFrom(s => s.AmountPaid.Dividends15))
                .ForMember(t => t.WithheldSalariesWagesCompensations, o => o.MapFrom(s => s.AmountWithheld.SalariesWagesCompensations))
                .ForMember(t => t.WithheldCompensationPaidByIntlAsscFedSportTeam, o => o.MapFrom(s => s.AmountWithheld.CompensationPaidByIntlAsscFedSportTeam))
                .ForMember(t => t.WithheldSaleOfProperty, o => o.MapFrom(s => s.AmountWithheld.SaleOfProperty))
                .ForMember(t => t.WithheldDividends, o => o.MapFrom(s => s.AmountWithheld.Dividends))
                .ForMember(t => t.WithheldRoyalties, o => o.MapFrom(s => s.AmountWithheld.Royalties))
                .ForMember(t => t.WithheldRoyaltiesGreater10Pct, o => o.MapFrom(s => s.AmountWithheld.RoyaltiesGreater10Pct))
                .ForMember(t => t.WithheldInterest, o => o.MapFrom(s => s.AmountWithheld.Interest))
                .ForMember(t => t.WithheldRents, o => o.MapFrom(s => s.AmountWithheld.Rents))
                .ForMember(t => t.WithheldPublicShows, o => o.MapFrom(s => s.AmountWithheld.PublicShows))
                .ForMember(t => t.WithheldOthers, o => o.MapFrom(s => s.AmountWithheld.Others))
                .ForMember(t => t.WithheldDividends10, o => o.MapFrom(s => s.AmountWithheld.Dividends10))
                .ForMember(t => t.WithheldDividends15, o => o.MapFrom(s => s.AmountWithheld.Dividends15))
                .ForMember(t => t.PaidServicesRenderedIndependentContractors, o => o.MapFrom(s => s.AmountPaid.ServicesRenderedIndependentContractors))
                .ForMember(t => t.WithheldServicesRenderedIndependentContractors, o => o.MapFrom(s => s.AmountWithheld.ServicesRenderedIndependentContractors))
                .ForMember(t => t.DividendsPercent, o => o.MapFrom(s => s.DividendsPercent))
                .ForMember(t => t.RoyaltiesPercent, o => o.MapFrom(s => s.RoyaltiesPercent))
                .ForMember(t => t.PaymentsForServicesRenderedOutsideOfPuertoRico, o => o.MapFrom(s => s.AmountPaid.PaymentsForServicesRenderedOutsideOfPuertoRico))
                .ForMember(t => t.OtherPaymentsNotSubjectWithholding, o => o.MapFrom(s => s.AmountPaid.OtherPaymentsNotSubjectWithholding))
                .ForMember(t => t.ProfesionalAndAdvisorAct48, o => o.MapFrom(s => s.AmountWithheld.ProfesionalAndAdvisorAct48))
            ;

            // No member rules here. The I480_6D import function copies every column to the member
            // of the same name on a flat informative, so name matching covers the export. Renaming
            // a member on either side needs a matching ForMember here.
            Mapper.CreateMap<I480_6D, PaymentI480_6DTextExportStructure>();

            // Only seven members are spelled out. The rest are left to AutoMapper's name matching
            // and flattening, which can resolve a flat name made of a path, such as a group name
            // followed by one of its members. DistributionsGovernmentPensionersTotal reads
            // GovernmentPensioners.Subtotal, while the import function assigns only Contributions,
            // ElegibleInterest and OtherIncome in that group, never Subtotal.
            Mapper.CreateMap<I480_7, PaymentI480_7TextExportStructure>()
                .ForMember(t => t.DistributionsPrepaid10PctSection1081_06, o => o.MapFrom(s => s.Distributions.Prepaid10PctSection1081_06))
                .ForMember(t => t.DistributionsPrepaid5PctSection1081_06, o => o.MapFrom(s => s.Distributions.Prepaid5PctSection1081_06))
                .ForMember(t => t.DistributionsPrepaid8PctSection1023_23, o => o.MapFrom(s => s.Distributions.Prepaid8PctSection1023_23))
                .ForMember(t => t.DistributionsGovernmentPensionersTotal, o => o.MapFrom(s => s.Distributions.GovernmentPensioners.Subtotal))
                .ForMember(t => t.EconomicEmergencyTaxableAmount, o => o.MapFrom(s => s.Distributions.EconomicEmergency.TaxableAmount))
                .ForMember(t => t.EconomicEmergencyExemptAmount, o => o.MapFrom(s => s.Distributions.EconomicEmergency.ExemptAmount))
                .ForMember(t => t.EconomicEmergencyExemptInterest, o => o.MapFrom(s => s.Distributions.EconomicEmergency.ExemptInterest))
            ;

            // Each stored LoanPaidDirectlyByBorrower value becomes two booleans. Paid sets only
            // the Paid flag, Financed sets only the Financed flag, and None leaves both false.
            // JointBorrowerType returns to the file code as follows: null or empty gives null,
            // exactly "Corporation" gives "1", and any other text gives "2". The comparison is
            // case-sensitive, so "corporation" would export as "2".
            Mapper.CreateMap<I480_7A, PaymentI480_7ATextExportStructure>()
                .ForMember(t => t.AmountIsLoanOriginationFeesFinanced, o => o.MapFrom(s => s.Amount.LoanOriginationFeesPaidOrFinanced == LoanPaidDirectlyByBorrower.Financed))
                .ForMember(t => t.AmountIsLoanOriginationFeesPaid, o => o.MapFrom(s => s.Amount.LoanOriginationFeesPaidOrFinanced == LoanPaidDirectlyByBorrower.Paid))
                .ForMember(t => t.AmountIsLoanDiscountFeesFinanced, o => o.MapFrom(s => s.Amount.LoanDiscountFeesPaidOrFinanced == LoanPaidDirectlyByBorrower.Financed))
                .ForMember(t => t.AmountIsLoanDiscountFeesPaid, o => o.MapFrom(s => s.Amount.LoanDiscountFeesPaidOrFinanced == LoanPaidDirectlyByBorrower.Paid))
                .ForMember(t => t.JointBorrowerTypeId, o => o.MapFrom(s => String.IsNullOrEmpty(s.JointBorrowerType) ? null : (s.JointBorrowerType == "Corporation" ? "1" : "2")))
            ;

            // Contributor fields sit under ContributorInformation and its Address, and the flat
            // names do not follow that path, hence the explicit rules. PreparedForId becomes two
            // booleans: Beneficiary sets only IsBeneficiarysInformation, Contributor sets only
            // IsContributorsInformation, and any other value leaves both false. Prepaid comes from
            // the Distributions group.
            Mapper.CreateMap<I480_7B, PaymentI480_7BTextExportStructure>()
                .ForMember(t => t.ContributorAddress1, o => o.MapFrom(s => s.ContributorInformation.Address.Street))
                .ForMember(t => t.ContributorAddress2, o => o.MapFrom(s => s.ContributorInformation.Address.Urbanization))
                .ForMember(t => t.ContributorsCity, o => o.MapFrom(s => s.ContributorInformation.Address.City))
                .ForMember(t => t.ContributorsState, o => o.MapFrom(s => s.ContributorInformation.Address.State))
                .ForMember(t => t.ContributorsZip, o => o.MapFrom(s => s.ContributorInformation.Address.Zip))
                .ForMember(t => t.ContributorName, o => o.MapFrom(s => s.ContributorInformation.Name))
                .ForMember(t => t.ContributorRelationship, o => o.MapFrom(s => s.ContributorInformation.Relationship))
                .ForMember(t => t.ContributorSocSecNo, o => o.MapFrom(s => s.ContributorInformation.SSN))
                .ForMember(t => t.IsBeneficiarysInformation, o => o.MapFrom(s => s.PreparedForId == PreparedFor.Beneficiary))
                .ForMember(t => t.IsContributorsInformation, o => o.MapFrom(s => s.PreparedForId == PreparedFor.Contributor))
                .ForMember(t => t.Prepaid, o => o.MapFrom(s => s.Distributions.Prepaid))
            ;

            // Only the prepaid distribution needs a rule. FormOfDistributionId,
            // PlanOrAnnuityTypeId and both distribution codes are rewritten by the I480_7C export
            // function after this map runs.
            Mapper.CreateMap<I480_7C, PaymentI480_7CTextExportStructure>()
                .ForMember(t => t.DistributionsAmountPrepaidSect108_01b9Or1012Db, o => o.MapFrom(s => s.Distributions.AmountPrepaidSect108_01b9Or1012Db))
            ;

            // TypeId is stored as a single letter. The export takes the first name in
            // Enum.GetNames(EntityType) whose first character equals that letter. The match is
            // case-sensitive and yields null when no name starts with the letter. If two names
            // share a first letter, the earlier one in GetNames order always wins, so the later
            // one cannot come back out after an import. The ten payment lines are flattened into
            // numbered account, interest and total members.
            Mapper.CreateMap<I480_7D, PaymentI480_7DTextExportStructure>()
                .ForMember(t => t.TypeId, o => o.MapFrom(s => Enum.GetNames(typeof(EntityType)).FirstOrDefault(n => n[0].ToString() == s.TypeId)))
                .ForMember(t => t.AccountNumber1, o => o.MapFrom(s => s.PaymentReceivedLine1.AccountNumber))
                .ForMember(t => t.AccountNumber2, o => o.MapFrom(s => s.PaymentReceivedLine2.AccountNumber))
                .ForMember(t => t.AccountNumber3, o => o.MapFrom(s => s.PaymentReceivedLine3.AccountNumber))
                .ForMember(t => t.AccountNumber4, o => o.MapFrom(s => s.PaymentReceivedLine4.AccountNumber))
                .ForMember(t => t.AccountNumber5, o => o.MapFrom(s => s.PaymentReceivedLine5.AccountNumber))
                .ForMember(t => t.AccountNumber6, o => o.MapFrom(s => s.PaymentReceivedLine6.AccountNumber))
                .ForMember(t => t.AccountNumber7, o => o.MapFrom(s => s.PaymentReceivedLine7.AccountNumber))
                .ForMember(t => t.AccountNumber8, o => o.MapFrom(s => s.PaymentReceivedLine8.AccountNumber))
                .ForMember(t => t.AccountNumber9, o => o.MapFrom(s => s.PaymentReceivedLine9.AccountNumber))
                .ForMember(t => t.AccountNumber10, o => o.MapFrom(s => s.PaymentReceivedLine10.AccountNumber))
                .ForMember(t => t.AmountConstituteInterest1, o => o.MapFrom(s => s.PaymentReceivedLine1.AmountConstituteInterest))
                .ForMember(t => t.AmountConstituteInterest2, o => o.MapFrom(s => s.PaymentReceivedLine2.AmountConstituteInterest))
                .ForMember(t => t.AmountConstituteInterest3, o => o.MapFrom(s => s.PaymentReceivedLine3.AmountConstituteInterest))
                .ForMember(t => t.AmountConstituteInterest4, o => o.MapFrom(s => s.PaymentReceivedLine4.AmountConstituteInterest))
                .ForMember(t => t.AmountConstituteInterest5, o => o.MapFrom(s => s.PaymentReceivedLine5.AmountConstituteInterest))
                .ForMember(t => t.AmountConstituteInterest6, o => o.MapFrom(s => s.PaymentReceivedLine6.AmountConstituteInterest))
                .ForMember(t => t.AmountConstituteInterest7, o => o.MapFrom(s => s.PaymentReceivedLine7.AmountConstituteInterest))
                .ForMember(t => t.AmountConstituteInterest8, o => o.MapFrom(s => s.PaymentReceivedLine8.AmountConstituteInterest))
                .ForMember(t => t.AmountConstituteInterest9, o => o.MapFrom(s => s.PaymentReceivedLine9.AmountConstituteInterest))
                .ForMember(t => t.AmountConstituteInterest10, o => o.MapFrom(s => s.PaymentReceivedLine10.AmountConstituteInterest))
                .ForMember(t => t.TotalPaymentReceivedLine1, o => o.MapFrom(s => s.PaymentReceivedLine1.TotalPaymentReceived))
                .ForMember(t => t.TotalPaymentReceivedLine2, o => o.MapFrom(s => s.PaymentReceivedLine2.TotalPaymentReceived))
                .ForMember(t => t.TotalPaymentReceivedLine3, o => o.MapFrom(s => s.PaymentReceivedLine3.TotalPaymentReceived))
                .ForMember(t => t.TotalPaymentReceivedLine4, o => o.MapFrom(s => s.PaymentReceivedLine4.TotalPaymentReceived))
                .ForMember(t => t.TotalPaymentReceivedLine5, o => o.MapFrom(s => s.PaymentReceivedLine5.TotalPaymentReceived))
                .ForMember(t => t.TotalPaymentReceivedLine6, o => o.MapFrom(s => s.PaymentReceivedLine6.TotalPaymentReceived))
                .ForMember(t => t.TotalPaymentReceivedLine7, o => o.MapFrom(s => s.PaymentReceivedLine7.TotalPaymentReceived))
                .ForMember(t => t.TotalPaymentReceivedLine8, o => o.MapFrom(s => s.PaymentReceivedLine8.TotalPaymentReceived))
                .ForMember(t => t.TotalPaymentReceivedLine9, o => o.MapFrom(s => s.PaymentReceivedLine9.TotalPaymentReceived))
                .ForMember(t => t.TotalPaymentReceivedLine10, o => o.MapFrom(s => s.PaymentReceivedLine10.TotalPaymentReceived))
            ;
            #endregion

            #endregion

            #region Import Maps
            // Functions take the raw record as object so one dictionary can hold every import
            // layout. Each entry is keyed by the form type it produces.
            MapImport = new Dictionary<InformativeType, Func<object, Payment>>();
            MapImport.Add(InformativeType.I480_6AB, (rawSource) => 
            {
                // The as cast gives null both for a null record and for a record of another type.
                var cSrc = rawSource as PaymentI480_6ABTextImportStructure;

                if (cSrc == null)
                {
                    // A rejected record returns before AutoMapper is called, so a null result
                    // means the record was null or not this form's structure. It does not mean a
                    // mapping failed.
                    return null;
                }
                

                // AutoMapper fills the Payment fields from same-named members. Informative stays
                // unset because the map ignores it.
                var payment = Mapper.Map<PaymentI480_6ABTextImportStructure, Payment>(cSrc);
                // Set after mapping, so it overrides anything name matching put there. The stored
                // payment records which form it came from.
                payment.InformativeTypeId = InformativeType.I480_6AB;


                // The flat Paid and Withheld columns are regrouped into AmountPaid and
                // AmountWithheld, the reverse of the I480_6AB export map. Six paid amounts have no
                // withheld counterpart in this regrouping: Commissions, Rents,
                // DividendsNoWithholding, GrossProceeds, DebtDischarge and
                // CapitalGainDistributions.
                payment.Informative = new I480_6AB
                {
                    DividendsPercent = cSrc.DividendsPercent,
                    AmountPaid = new I480_6ABAmountPaid
                    {
                        PaymentsIndividual = cSrc.PaidPaymentsIndividual,
                        PaymentsCorporation = cSrc.PaidPaymentsCorporation,
                        PaymentsJudicial = cSrc.PaidPaymentsJudicial,
                        Commissions = cSrc.PaidCommissions,
                        Rents = cSrc.PaidRents,
                        DividendsNoWithholding = cSrc.PaidDividendsNoWithholding,
                        DividendsWithhold10 = cSrc.PaidDividendsWithhold10,
                        DividendsWithhold15 = cSrc.PaidDividendsWithhold15,
                        DividendsIndustrial = cSrc.PaidDividendsIndustrial,
                        InterestSection04 = cSrc.PaidInterestSection04,
                        InterestSection05B = cSrc.PaidInterestSection05B,
                        CompensationPaidSport = cSrc.PaidCompensationPaidSport,
                        DividendsAct142017 = cSrc.PaidDividendsAct142017,
                        OtherPayments = cSrc.PaidOtherPayments,
                        GrossProceeds = cSrc.PaidGrossProceeds,
                        DebtDischarge = cSrc.PaidDebtDischarge,
                        CapitalGainDistributions = cSrc.PaidCapitalGainDistributions
                    },
                    AmountWithheld = new I480_6ABAmountWithheld
                    {
                        PaymentsIndividual = cSrc.WithheldPaymentsIndividual,
                        PaymentsCorporation = cSrc.WithheldPaymentsCorporation,
                        PaymentsJudicial = cSrc.WithheldPaymentsJudicial,
                        DividendsWithhold10 = cSrc.WithheldDividendsWithhold10,
                        DividendsWithhold15 = cSrc.WithheldDividendsWithhold15,
                        DividendsIndustrial = cSrc.WithheldDividendsIndustrial,
                        InterestSection04 = cSrc.WithheldInterestSection04,
                        InterestSection05B = cSrc.WithheldInterestSection05B,
                        CompensationPaidSport = cSrc.WithheldCompensationPaidSport,
                        DividendsAct142017 = cSrc.WithheldDividendsAct142017,
                        OtherPayments = cSrc.WithheldOtherPayments,
                    }
                };

                return payment;
            });
            // Same cast and null guard as the I480_6AB function; only the target types differ.
            MapImport.Add(InformativeType.I480_6C, (rawSource) =>
            {
                var cSrc = rawSource as PaymentI480_6CTextImportStructure;

                if (cSrc == null)
                {
                    return null;
                }


                var payment = Mapper.Map<PaymentI480_6CTextImportStructure, Payment>(cSrc);
                payment.InformativeTypeId = InformativeType.I480_6C;

                // Besides the Paid/Withheld regrouping, the two percentages are copied to the
                // informative itself. The three unprefixed columns are placed by meaning: the two
                // payment totals go under AmountPaid and ProfesionalAndAdvisorAct48 goes under
                // AmountWithheld, matching where the export map reads them.
                payment.Informative = new I480_6C
                {
                    DividendsPercent = cSrc.DividendsPercent,
                    RoyaltiesPercent = cSrc.RoyaltiesPercent,
                    AmountPaid = new I480_6CAmountPaid
                    {
                        SalariesWagesCompensations = cSrc.PaidSalariesWagesCompensations,
                        CompensationPaidByIntlAsscFedSportTeam = cSrc.PaidCompensationPaidByIntlAsscFedSportTeam,
                        SaleOfProperty = cSrc.PaidSaleOfProperty,
                        Dividends = cSrc.PaidDividends,
                        Royalties = cSrc.PaidRoyalties,
                        RoyaltiesGreater10Pct = cSrc.PaidRoyaltiesGreater10Pct,
                        Interest = cSrc.PaidInterest,
                        Rents = cSrc.PaidRents,
                        PublicShows = cSrc.PaidPublicShows,
                        Others = cSrc.PaidOthers,
                        Dividends10 = cSrc.PaidDividends10,
                        Dividends15 = cSrc.PaidDividends15,
                        ServicesRenderedIndependentContractors = cSrc.PaidServicesRenderedIndependentContractors,
                        PaymentsForServicesRenderedOutsideOfPuertoRico = cSrc.PaymentsForServicesRenderedOutsideOfPuertoRico,
                        OtherPaymentsNotSubjectWithholding = cSrc.OtherPaymentsNotSubjectWithholding
                    },
                    AmountWithheld = new I480_6CAmountWithheld
                    {
                        SalariesWagesCompensations = cSrc.WithheldSalariesWagesCompensations,
                        CompensationPaidByIntlAsscFedSportTeam = cSrc.WithheldCompensationPaidByIntlAsscFedSportTeam,
                        SaleOfProperty = cSrc.WithheldSaleOfProperty,
                        Dividends = cSrc.WithheldDividends,
                        Royalties = cSrc.WithheldRoyalties,
                        RoyaltiesGreater10Pct = cSrc.WithheldRoyaltiesGreater10Pct,
                        Interest = cSrc.WithheldInterest,
                        Rents = cSrc.WithheldRents,
                        PublicShows = cSrc.WithheldPublicShows,
                        Others = cSrc.WithheldOthers,
                        Dividends10 = cSrc.WithheldDividends10,
                        Dividends15 = cSrc.WithheldDividends15,
                        ServicesRenderedIndependentContractors = cSrc.WithheldServicesRenderedIndependentContractors,
                        ProfesionalAndAdvisorAct48 = cSrc.ProfesionalAndAdvisorAct48
                    }
                };

                return payment;
            });
            MapImport.Add(InformativeType.I480_6D, (rawSource) =>
            {
                var cSrc = rawSource as PaymentI480_6DTextImportStructure;

                if (cSrc == null)
                {
                    return null;
                }



                var payment = Mapper.Map<PaymentI480_6DTextImportStructure, Payment>(cSrc);
                payment.InformativeTypeId = InformativeType.I480_6D;

                // I480_6D has no nested groups, so each column goes to the member of the same
                // name. This one-to-one naming is what lets the I480_6D export map work without
                // member rules.
                payment.Informative = new I480_6D
                {
                    BankAccountNo = cSrc.BankAccountNo,
                    AccumulatedGain = cSrc.AccumulatedGain,
                    DistributionsAmountsSection1023_06j = cSrc.DistributionsAmountsSection1023_06j,
                    CompensationInjuriesSection1031_01b = cSrc.CompensationInjuriesSection1031_01b,
                    DistributionsNonDeductibleRetirementAccts = cSrc.DistributionsNonDeductibleRetirementAccts,
                    RentResidentialProperty = cSrc.RentResidentialProperty,
                    InterestObligationsUSA = cSrc.InterestObligationsUSA,
                    InterestObligationsPR = cSrc.InterestObligationsPR,
                    InterestMortgage = cSrc.InterestMortgage,
                    InterestMortgageSubjectAlternativeTax = cSrc.InterestMortgageSubjectAlternativeTax,
                    OtherInterest = cSrc.OtherInterest,
                    OtherInterestSubjectAlternativeTax = cSrc.OtherInterestSubjectAlternativeTax,
                    DividendsCooperative = cSrc.DividendsCooperative,
                    DividendsCooperativeAlternativeTax = cSrc.DividendsCooperativeAlternativeTax,
                    DividendsInternationalInsurer = cSrc.DividendsInternationalInsurer,
                    DividendsAct142017 = cSrc.DividendsAct142017,
                    DebtDischarge = cSrc.DebtDischarge,
                    OtherPayments = cSrc.OtherPayments,
                    OtherPaymentsAlternativeTax = cSrc.OtherPaymentsAlternativeTax,
                    Bankruptcy = cSrc.Bankruptcy,
                    Insolvence = cSrc.Insolvence,
                    StudentLoan = cSrc.StudentLoan,
                    MortgageLoan = cSrc.MortgageLoan,
                    OtherInterestNotSubjectAlternateBasicTax = cSrc.OtherInterestNotSubjectAlternateBasicTax,
                    DividendsExemptBusinessesNotAlternateBasicTax = cSrc.DividendsExemptBusinessesNotAlternateBasicTax,
                    OtherDividends = cSrc.OtherDividends,
                    OtherDividendsAlternateBasicTax = cSrc.OtherDividendsAlternateBasicTax,
                    OtherDividendsNotAlternateBasicTax = cSrc.OtherDividendsNotAlternateBasicTax,
                    OtherPaymentsNotAlternativeTax = cSrc.OtherPaymentsNotAlternativeTax,
                    InterestOnBondsNotesOrOtherSection607056H = cSrc.InterestOnBondsNotesOrOtherSection607056H,
                    DividendsFromExemptBusinessUnderSection607056E = cSrc.DividendsFromExemptBusinessUnderSection607056E,
                    Line20 = cSrc.Line20,
                    Line21 = cSrc.Line21
                };

                return payment;
            });
            MapImport.Add(InformativeType.I480_7, (rawSource) =>
            {
                var cSrc = rawSource as PaymentI480_7TextImportStructure;

                if (cSrc == null)
                {
                    return null;
                }


                var payment = Mapper.Map<PaymentI480_7TextImportStructure, Payment>(cSrc);
                payment.InformativeTypeId = InformativeType.I480_7;

                // IRANumber stays at the top level. The Amount columns go under Amount, the
                // Distributions columns go under Distributions, and the government pensioner and
                // economic emergency columns each get their own group one level further down.
                // GovernmentPensioners.Subtotal is not assigned here, although the export map
                // reads it.
                payment.Informative = new I480_7
                {
                    IRANumber = cSrc.IRANumber,
                    Amount = new I480_7Amount
                    {
                        TotalBalanceBeginningYear = cSrc.AmountTotalBalanceBeginningYear,
                        ContributionsTaxableYear = cSrc.AmountContributionsTaxableYear,
                        RolloverContributions = cSrc.AmountRolloverContributions,
                        RolloverWithdrawals = cSrc.AmountRolloverWithdrawals,
                        RefundExcessContributions = cSrc.AmountRefundExcessContributions,
                        PenaltyWithheld = cSrc.AmountPenaltyWithheld,
                        TaxWithheldFromInterest = cSrc.AmountTaxWithheldFromInterest,
                        TaxWithheldIncomeFromSourcesWithinPuertoRico = cSrc.AmountTaxWithheldIncomeFromSourcesWithinPuertoRico,
                        TaxWithheldIncomeFromGovernmentPensioners = cSrc.AmountTaxWithheldIncomeFromGovernmentPensioners,
                        TaxWithheldSourceNonResidents = cSrc.AmountTaxWithheldSourceNonResidents,
                        TaxWithheldEconomicEmergency = cSrc.AmountTaxWithheldEconomicEmergency
                    },
                    Distributions = new I480_7Distributions
                    {
                        Contributions = cSrc.DistributionsContributions,
                        VoluntaryContributions = cSrc.DistributionsVoluntaryContributions,
                        ExemptInterest = cSrc.DistributionsExemptInterest,
                        InterestFinancialInstitution = cSrc.DistributionsInterestFinancialInstitution,
                        IncomeWithinPR = cSrc.DistributionsIncomeWithinPR,
                        OtherIncome = cSrc.DistributionsOtherIncome,
                        GovernmentPensioners = new I480_7GovernmentPensioners
                        {
                            Contributions = cSrc.DistributionsGovernmentPensionersContributions,
                            ElegibleInterest = cSrc.DistributionsGovernmentPensionersElegibleInterest,
                            OtherIncome = cSrc.DistributionsGovernmentPensionersOtherIncome
                        },
                        Prepaid10PctSection1081_06 = cSrc.DistributionsPrepaid10PctSection1081_06,
                        Prepaid5PctSection1081_06 = cSrc.DistributionsPrepaid5PctSection1081_06,
                        Prepaid8PctSection1023_23 = cSrc.DistributionsPrepaid8PctSection1023_23,
                        EconomicEmergency = new I480_7EconomicEmergency
                        {
                            TaxableAmount = cSrc.EconomicEmergencyTaxableAmount,
                            ExemptAmount = cSrc.EconomicEmergencyExemptAmount,
                            ExemptInterest = cSrc.EconomicEmergencyExemptInterest
                        }
                    }
                };

                return payment;
            });
            MapImport.Add(InformativeType.I480_7A, (rawSource) =>
            {
                var cSrc = rawSource as PaymentI480_7ATextImportStructure;

                if (cSrc == null)
                {
                    return null;
                }


                var payment = Mapper.Map<PaymentI480_7ATextImportStructure, Payment>(cSrc);
                payment.InformativeTypeId = InformativeType.I480_7A;

                // JointBorrowerTypeId "1" becomes "Corporation" and any other non-empty code
                // becomes "Individual". A code such as "9" is therefore stored as Individual and
                // exports as "2", and null or empty stays null. Each fee's
                // LoanPaidDirectlyByBorrower value is chosen from two file flags, with the Paid
                // flag checked first. Both flags true gives Paid, only Financed gives Financed,
                // and neither gives None.
                payment.Informative = new I480_7A
                {
                    LoanAccountNumber = cSrc.LoanAccountNumber,
                    LoanTerm = cSrc.LoanTerm,
                    JointBorrowerType = String.IsNullOrEmpty(cSrc.JointBorrowerTypeId) ? null : (cSrc.JointBorrowerTypeId == "1" ? "Corporation" : "Individual"),
                    JointBorrowerSSN = cSrc.JointBorrowerSSN.ToSSN().FormatNumbers(),
                    JointBorrowerFirstName = cSrc.JointBorrowerFirstName,
                    JointBorrowerMiddleName = cSrc.JointBorrowerMiddleName,
                    JointBorrowerLastName = cSrc.JointBorrowerLastName,
                    JointBorrowerSecondLastName = cSrc.JointBorrowerSecondLastName,
                    Amount = new I480_7AAmount
                    {
                        InterestPaidByBorrower = cSrc.AmountInterestPaidByBorrower,
                        RefundInterest = cSrc.AmountRefundInterest,
                        PropertyTaxes = cSrc.AmountPropertyTaxes,
                        PrincipalBalance = cSrc.AmountPrincipalBalance,

                        LoanOriginationFeesPaid = cSrc.AmountLoanOriginationFeesPaid,
                        LoanOriginationFeesPaidOrFinanced = cSrc.AmountIsLoanOriginationFeesPaid ? LoanPaidDirectlyByBorrower.Paid : (cSrc.AmountIsLoanOriginationFeesFinanced ? LoanPaidDirectlyByBorrower.Financed : LoanPaidDirectlyByBorrower.None),

                        LoanDiscountFeesPaid = cSrc.AmountLoanDiscountFeesPaid,
                        LoanDiscountFeesPaidOrFinanced = cSrc.AmountIsLoanDiscountFeesPaid ? LoanPaidDirectlyByBorrower.Paid : (cSrc.AmountIsLoanDiscountFeesFinanced ? LoanPaidDirectlyByBorrower.Financed : LoanPaidDirectlyByBorrower.None)
                    }
                };

                return payment;
            });
            MapImport.Add(InformativeType.I480_7B, (rawSource) =>
            {
                var cSrc = rawSource as PaymentI480_7BTextImportStructure;

                if (cSrc == null)
                {
                    return null;
                }


                var payment = Mapper.Map<PaymentI480_7BTextImportStructure, Payment>(cSrc);
                payment.InformativeTypeId = InformativeType.I480_7B;

                // PreparedForId depends only on IsContributorsInformation: true gives Contributor
                // and false gives Beneficiary. This holds even when IsBeneficiarysInformation is
                // also false, so a record with neither flag set exports with
                // IsBeneficiarysInformation true. The contributor SSN and zip pass through the
                // ToSSN, ToZipCode and FormatNumbers extensions before they are stored. Name,
                // relationship, city, state and the two address lines are copied as read.
                payment.Informative = new I480_7B
                {
                    PreparedForId = cSrc.IsContributorsInformation ? PreparedFor.Contributor : PreparedFor.Beneficiary,
                    Birthday = cSrc.Birthday,
                    Amount = new I480_7BAmount
                    {
                        TotalBalanceOfAccount = cSrc.AmountTotalBalanceOfAccount,
                        ContributionsDuringTaxableYear = cSrc.AmountContributionsDuringTaxableYear,
                        RolloverContributions = cSrc.AmountRolloverContributions,
                        RolloverWithdrawals = cSrc.AmountRolloverWithdrawals,
                        RefundExcessContributions = cSrc.AmountRefundExcessContributions,
                        TaxWithheldInterest = cSrc.AmountTaxWithheldInterest,
                        TaxWithheldDistributions = cSrc.AmountTaxWithheldDistributions
                    },
                    Distributions = new I480_7BDistributions
                    {
                        Contributions = cSrc.DistributionsContributions,
                        IncreaseTaxableInterest = cSrc.DistributionsIncreaseTaxableInterest,
                        IncreaseExemptInterest = cSrc.DistributionsIncreaseExemptInterest,
                        IncreaseIncomeSourcesInPR = cSrc.DistributionsIncreaseIncomeSourcesInPR,
                        IncreaseIncomeSourcesOutPR = cSrc.DistributionsIncreaseIncomeSourcesOutPR,
                        Prepaid = cSrc.Prepaid,
                        Total = cSrc.DistributionsTotal
                    },
                    ContributorInformation = new I480_7BContributorInformation
                    {
                        SSN = cSrc.ContributorSocSecNo.ToSSN().FormatNumbers(),
                        Relationship = cSrc.ContributorRelationship,
                        Name = cSrc.ContributorName,
                        Address = new RalmeVia.Module.PRPay22.Data.Entities.Address
                        {
                            City = cSrc.ContributorsCity,
                            State = cSrc.ContributorsState,
                            Zip = cSrc.ContributorsZip.ToZipCode().FormatNumbers(),
                            Street = cSrc.ContributorAddress1,
                            Urbanization = cSrc.ContributorAddress2
                        }
                    },
                    BankAccountNo = cSrc.BankAccountNo
                };

                return payment;
            });
            MapImport.Add(InformativeType.I480_7C, (rawSource) =>
            {
                var cSrc = rawSource as PaymentI480_7CTextImportStructure;

                if (cSrc == null)
                {
                    return null;
                }


                var payment = Mapper.Map<PaymentI480_7CTextImportStructure, Payment>(cSrc);
                payment.InformativeTypeId = InformativeType.I480_7C;



                // The value starts at 0 and stays 0 when the code matches none of L, P or E.
                FormOfDistribution formOfD = 0;
                // The code is lowercased in place, which changes the record the caller passed in.
                // The checks below upper-case it again, so "l" and "L" both give LumpSum. A null
                // FormOfDistributionId throws a NullReferenceException here, after the Payment
                // fields have already been mapped.
                cSrc.FormOfDistributionId = cSrc.FormOfDistributionId.ToLower();
                if (cSrc.FormOfDistributionId.ToUpper() == "L")
                    formOfD = FormOfDistribution.LumpSum;

                if (cSrc.FormOfDistributionId.ToUpper() == "P")
                    formOfD = FormOfDistribution.Partial;

                if (cSrc.FormOfDistributionId.ToUpper() == "E")
                    formOfD = FormOfDistribution.AnnuityOrPeriodicPayments;


                // This code is compared upper-cased but not rewritten. Letters other than G, N, P,
                // F and V leave the value at 0, and a null code throws a NullReferenceException on
                // ToUpper. The export switch turns these five enum names back into the same
                // letters.
                PlanOrAnnuityType planTypeA = 0;
                if (cSrc.PlanOrAnnuityTypeId.ToUpper() == "G")
                    planTypeA = PlanOrAnnuityType.Governmental;

                if (cSrc.PlanOrAnnuityTypeId.ToUpper() == "N")
                    planTypeA = PlanOrAnnuityType.NonQualified;

                if (cSrc.PlanOrAnnuityTypeId.ToUpper() == "P")
                    planTypeA = PlanOrAnnuityType.QualifiedPrivate;

                if (cSrc.PlanOrAnnuityTypeId.ToUpper() == "F")
                    planTypeA = PlanOrAnnuityType.Annuity;

                if (cSrc.PlanOrAnnuityTypeId.ToUpper() == "V")
                    planTypeA = PlanOrAnnuityType.VariableAnnuity;

                // The distribution codes are reordered by hand. With file codes "7" and "N", the
                // stored Code1 is "N" and the stored Code2 is "7". When the file's second code is
                // anything but "N", the first code is copied and Code2 is stored as null, so the
                // file's second column is not kept.
                payment.Informative = new I480_7C()
                {
                    PlanOrAnnuityTypeId = planTypeA,
                    FormOfDistributionId = formOfD,
                    AccountNumber = cSrc.AccountNumber,
                    DatePensionStarted = cSrc.DatePensionStarted,
                    PlanEid = cSrc.PlanEid,
                    PlanName = cSrc.PlanName,
                    PlanSponsorName = cSrc.PlanSponsorName,
                    Amount = new I480_7CAmount
                    {
                        RolloverContributions = cSrc.AmountRolloverContributions,
                        RolloverDistribution = cSrc.AmountRolloverDistribution,
                        CostOfPensionOrAnnuity = cSrc.AmountCostOfPensionOrAnnuity,
                        GovernmentalRetirementFund = cSrc.AmountGovernmentalRetirementFund,
                        TaxWithheldAnnuityOrPeriodicPayments = cSrc.AmountTaxWithheldAnnuityOrPeriodicPayments,
                        TaxWithheldLumpSumDistributions20Pct = cSrc.AmountTaxWithheldLumpSumDistributions20Pct,
                        TaxWithheldLumpSumDistributions10Pct = cSrc.AmountTaxWithheldLumpSumDistributions10Pct,
                        TaxWithheldOtherDistributionsOfQualifiedPlans10Pct = cSrc.AmountTaxWithheldOtherDistributionsOfQualifiedPlans10Pct,
                        TaxWithheldRolloverOfQualifiedPlanToNonDeductibleIRA = cSrc.AmountTaxWithheldRolloverOfQualifiedPlanToNonDeductibleIRA,
                        TaxWithheldDistributionsFromRetirementSavingsAccountProgram10Pct = cSrc.AmountTaxWithheldDistributionsFromRetirementSavingsAccountProgram10Pct,
                        TaxWithheldRolloverRetirementSavingsAccountProgram = cSrc.AmountTaxWithheldRolloverRetirementSavingsAccountProgram,
                        TaxWithheldNonresidentDistributions = cSrc.AmountTaxWithheldNonresidentDistributions,
                        TaxWithheldOtherDistributions = cSrc.AmountTaxWithheldOtherDistributions,
                        TaxWithheldPeriodicPaymentsNonQualifiedPlans = cSrc.AmountTaxWithheldPeriodicPaymentsNonQualifiedPlans,
                        TaxWithheldAnnuities = cSrc.AmountTaxWithheldAnnuities
                    },
                    Distributions = new I480_7CDistributions()
                    {
                        AmountDistributed = cSrc.DistributionsAmountDistributed,
                        TaxableAmount = cSrc.DistributionsTaxableAmount,
                        AmountPrepaidSect108_01b9Or1012Db = cSrc.DistributionsAmountPrepaidSect108_01b9Or1012Db,
                        AfterTaxContributions = cSrc.DistributionsAfterTaxContributions,
                        EconomicEmergency = new I480_7CEconomicEmergency()
                        {
                            Exempt = cSrc.DistributionsEconomicEmergencyExempt,
                            Taxable = cSrc.DistributionsEconomicEmergencyTaxable,
                            Prepayment = cSrc.DistributionsEconomicEmergencyPrepayment,
                            AfterTaxContributions = cSrc.DistributionsEconomicEmergencyAfterTaxContributions
                        },
                        TaxWithheldEconomicEmergency = cSrc.DistributionsTaxWithheldEconomicEmergency,
                        //Inverted code, Automapper can't do this
                        DistributionCode1 = cSrc.DistributionsDistributionCode2 == "N" ? "N" : cSrc.DistributionsDistributionCode1,
                        DistributionCode2 = cSrc.DistributionsDistributionCode2 == "N" ? cSrc.DistributionsDistributionCode1 : null
                    }
                };

                return payment;
            });
            MapImport.Add(InformativeType.I480_7D, (rawSource) =>
            {
                // Same cast and null guard as the other import functions.
                var cSrc = rawSource as PaymentI480_7DTextImportStructure;

                if (cSrc == null)
                {
                    return null;
                }

                // Mapping runs before Enum.Parse. A bad TypeId therefore throws after the shared
                // fields are mapped, and no Payment is returned.
                var payment = Mapper.Map<PaymentI480_7DTextImportStructure, Payment>(cSrc);
                payment.InformativeTypeId = InformativeType.I480_7D;

                // Enum.Parse is case-sensitive and throws if TypeId is null, empty or not a member
                // name. It also accepts a numeric string, even one that matches no defined member.
                // The form keeps the name's first letter, as the payment screens store it; the
                // export writes the name back.
                var type = (EntityType)Enum.Parse(typeof(EntityType), cSrc.TypeId);

                // Only the first character of the parsed name is stored, and the export map
                // expands it again with Enum.GetNames. A payment line is created only when its
                // account number is non-empty. Otherwise the line is null, and its interest and
                // total columns are dropped even if they hold amounts.
                payment.Informative = new I480_7D
                {
                    TypeId = type.ToString()[0].ToString(),
                    CustomerNumber = cSrc.CustomerNumber,
                    PaymentReceivedLine1 = (!String.IsNullOrEmpty(cSrc.AccountNumber1) ? new I480_7DPaymentReceived() { AccountNumber = cSrc.AccountNumber1, AmountConstituteInterest = cSrc.AmountConstituteInterest1, TotalPaymentReceived = cSrc.TotalPaymentReceivedLine1 } : null),
                    PaymentReceivedLine2 = (!String.IsNullOrEmpty(cSrc.AccountNumber2) ? new I480_7DPaymentReceived() { AccountNumber = cSrc.AccountNumber2, AmountConstituteInterest = cSrc.AmountConstituteInterest2, TotalPaymentReceived = cSrc.TotalPaymentReceivedLine2 } : null),
                    PaymentReceivedLine3 = (!String.IsNullOrEmpty(cSrc.AccountNumber3) ? new I480_7DPaymentReceived() { AccountNumber = cSrc.AccountNumber3, AmountConstituteInterest = cSrc.AmountConstituteInterest3, TotalPaymentReceived = cSrc.TotalPaymentReceivedLine3 } : null),
                    PaymentReceivedLine4 = (!String.IsNullOrEmpty(cSrc.AccountNumber4) ? new I480_7DPaymentReceived() { AccountNumber = cSrc.AccountNumber4, AmountConstituteInterest = cSrc.AmountConstituteInterest4, TotalPaymentReceived = cSrc.TotalPaymentReceivedLine4 } : null),
                    PaymentReceivedLine5 = (!String.IsNullOrEmpty(cSrc.AccountNumber5) ? new I480_7DPaymentReceived() { AccountNumber = cSrc.AccountNumber5, AmountConstituteInterest = cSrc.AmountConstituteInterest5, TotalPaymentReceived = cSrc.TotalPaymentReceivedLine5 } : null),
                    PaymentReceivedLine6 = (!String.IsNullOrEmpty(cSrc.AccountNumber6) ? new I480_7DPaymentReceived() { AccountNumber = cSrc.AccountNumber6, AmountConstituteInterest = cSrc.AmountConstituteInterest6, TotalPaymentReceived = cSrc.TotalPaymentReceivedLine6 } : null),
                    PaymentReceivedLine7 = (!String.IsNullOrEmpty(cSrc.AccountNumber7) ? new I480_7DPaymentReceived() { AccountNumber = cSrc.AccountNumber7, AmountConstituteInterest = cSrc.AmountConstituteInterest7, TotalPaymentReceived = cSrc.TotalPaymentReceivedLine7 } : null),
                    PaymentReceivedLine8 = (!String.IsNullOrEmpty(cSrc.AccountNumber8) ? new I480_7DPaymentReceived() { AccountNumber = cSrc.AccountNumber8, AmountConstituteInterest = cSrc.AmountConstituteInterest8, TotalPaymentReceived = cSrc.TotalPaymentReceivedLine8 } : null),
                    PaymentReceivedLine9 = (!String.IsNullOrEmpty(cSrc.AccountNumber9) ? new I480_7DPaymentReceived() { AccountNumber = cSrc.AccountNumber9, AmountConstituteInterest = cSrc.AmountConstituteInterest9, TotalPaymentReceived = cSrc.TotalPaymentReceivedLine9 } : null),
                    PaymentReceivedLine10 = (!String.IsNullOrEmpty(cSrc.AccountNumber10) ? new I480_7DPaymentReceived() { AccountNumber = cSrc.AccountNumber10, AmountConstituteInterest = cSrc.AmountConstituteInterest10, TotalPaymentReceived = cSrc.TotalPaymentReceivedLine10 } : null)
                };

                return payment;
            });
            #endregion

            #region Export Maps
            // Functions return the flat structure as object so one dictionary can serve every
            // form's export type.
            MapExport = new Dictionary<InformativeType, Func<Payment, object>>();
            MapExport.Add(InformativeType.I480_6AB, (payment) => 
            {
                // Mapper.Map with only a destination type picks the map from the runtime type of
                // its source. Whatever Convert returns must therefore be an I480_6AB for the
                // export rules above to apply. The payment is not null-checked before it reaches
                // Convert.
                var car = Mapper.Map<PaymentI480_6ABTextExportStructure>(
                    InformativeJsonDocumentConverter<I480_6AB>.Convert(payment)
                );

                // PayDate is a Payment field, not part of the converted informative. It is copied
                // after mapping and overrides anything the map set.
                car.PayDate = payment.PayDate;

                return car;
            });
            MapExport.Add(InformativeType.I480_6C, (payment) =>
            {
                var car = Mapper.Map<PaymentI480_6CTextExportStructure>(
                    InformativeJsonDocumentConverter<I480_6C>.Convert(payment)
                );

                car.PayDate = payment.PayDate;

                return car;
            });
            // Uses the I480_6D map without member rules, so each flat field comes from a
            // same-named member of the converted informative.
            MapExport.Add(InformativeType.I480_6D, (payment) =>
            {
                var car = Mapper.Map<PaymentI480_6DTextExportStructure>(
                    InformativeJsonDocumentConverter<I480_6D>.Convert(payment)
                );

                car.PayDate = payment.PayDate;

                return car;
            });
            // Most I480_7 fields come from name matching. Only the seven rules in the I480_7 map
            // read nested groups explicitly.
            MapExport.Add(InformativeType.I480_7, (payment) =>
            {
                var car = Mapper.Map<PaymentI480_7TextExportStructure>(
                    InformativeJsonDocumentConverter<I480_7>.Convert(payment)
                );

                car.PayDate = payment.PayDate;

                return car;
            });
            // The loan fee flags and the joint borrower code come from the I480_7A map rules.
            // Nothing further is rewritten here.
            MapExport.Add(InformativeType.I480_7A, (payment) =>
            {
                var car = Mapper.Map<PaymentI480_7ATextExportStructure>(
                    InformativeJsonDocumentConverter<I480_7A>.Convert(payment)
                );

                car.PayDate = payment.PayDate;

                return car;
            });
            // PreparedForId and the contributor address leave the I480_7B map already flattened.
            MapExport.Add(InformativeType.I480_7B, (payment) =>
            {
                var car = Mapper.Map<PaymentI480_7BTextExportStructure>(
                    InformativeJsonDocumentConverter<I480_7B>.Convert(payment)
                );

                car.PayDate = payment.PayDate;

                return car;
            });
            // Besides PayDate, this is the one export that rewrites fields after mapping, because
            // the stored enums and distribution codes differ from the file's form.
            MapExport.Add(InformativeType.I480_7C, (payment) =>
            {

                var car = Mapper.Map<PaymentI480_7CTextExportStructure>(
                    InformativeJsonDocumentConverter<I480_7C>.Convert(payment)
                );

                car.PayDate = payment.PayDate;

                // AutoMapper turns an enum into a string with its name, so the cases are names.
                // Each one is replaced with the letter the import reads: LumpSum gives "L",
                // Partial gives "P", AnnuityOrPeriodicPayments gives "E". Any other text passes
                // through unchanged.
                switch (car.FormOfDistributionId)
                {
                    case "LumpSum":
                        {
                            car.FormOfDistributionId = "L";
                            break;
                        }
                    case "Partial":
                        {
                            car.FormOfDistributionId = "P";
                            break;
                        }
                    case "AnnuityOrPeriodicPayments":
                        {
                            car.FormOfDistributionId = "E";
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }

                // These are the same letters the import checks for PlanOrAnnuityTypeId, so a value
                // round-trips. For example, "g" on import becomes Governmental and exports as "G".
                // Names not listed stay as mapped.
                switch (car.PlanOrAnnuityTypeId)
                {
                    case "Governmental":
                        {
                            car.PlanOrAnnuityTypeId = "G";
                            break;
                        }
                    case "QualifiedPrivate":
                        {
                            car.PlanOrAnnuityTypeId = "P";
                            break;
                        }
                    case "NonQualified":
                        {
                            car.PlanOrAnnuityTypeId = "N";
                            break;
                        }
                    case "Annuity":
                        {
                            car.PlanOrAnnuityTypeId = "F";
                            break;
                        }
                    case "VariableAnnuity":
                        {
                            car.PlanOrAnnuityTypeId = "V";
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }

                // The codes are read from a second conversion of the payment mapped to I480_7C,
                // not from car, because the next two statements overwrite car's code fields.
                var informative = Mapper.Map<I480_7C>(
                    InformativeJsonDocumentConverter<I480_7C>.Convert(payment)
                );

                // This reverses the import reordering: stored "N" and "7" export as Code1 "7" and
                // Code2 "N". When stored Code1 is not "N", or Code2 is null, empty or whitespace,
                // Code1 exports as stored. So a lone stored "N" exports as "N".
                car.DistributionsDistributionCode1 = informative.Distributions.DistributionCode1 == "N" &&
                    !String.IsNullOrWhiteSpace(informative.Distributions.DistributionCode2) ?
                    informative.Distributions.DistributionCode2 : informative.Distributions.DistributionCode1;
                // Code2 is never null on export. It is "N" in the swapped case and an empty string
                // otherwise.
                car.DistributionsDistributionCode2 = 
                    informative.Distributions.DistributionCode1 == "N" && 
                    !String.IsNullOrWhiteSpace(informative.Distributions.DistributionCode2) ?
                        "N" : "";
                return car;
            });
            MapExport.Add(InformativeType.I480_7D, (payment) =>
            {
                // By this point the I480_7D map has expanded the stored letter in TypeId back to a
                // full EntityType name, or to null when no name starts with it.
                var car = Mapper.Map<PaymentI480_7DTextExportStructure>(
                    InformativeJsonDocumentConverter<I480_7D>.Convert(payment)
                );

                car.PayDate = payment.PayDate;

                return car;
            });
            #endregion
        }
        #endregion

        #region Properties
        /// <summary>
        /// Null until Config runs. The setter is public, so replacing the dictionary changes the
        /// functions for every caller. An entry returns null for a null or mismatched record. It
        /// throws for a null or unparsable I480_7D TypeId and for a null I480_7C form or plan code.
        /// </summary>
        public static Dictionary<InformativeType, Func<object, Payment>> MapImport { get; set; }
        /// <summary>
        /// Null until Config runs. An entry does not check the payment's InformativeTypeId. It
        /// always converts with the informative class of its own key, so the caller must choose the
        /// key from the payment's form.
        /// </summary>
        public static Dictionary<InformativeType, Func<Payment, object>> MapExport { get; set; }
        #endregion
    }
}
