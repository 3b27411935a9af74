/*
 * Builds the 480.30 e-file for one company and returns it as ASCII bytes. Handle loads the
 * company, the application year and the preparer. It then writes three fixed-layout records in
 * order through a FileHelpers MultiRecordEngine: the SU header, the PA record with form type 5 and
 * document code "E", and the 480.30 record. Get48030Record fills that last record from the
 * company's addresses, totals from CalculateInformative480_30, optional preparer details and the
 * summary reducer's form count. The totals come from the stored 480.30 model, or from the summary
 * reducer when none is stored.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using AutoMapper;
using FileHelpers;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Data.FileStructure.Informatives;
using RalmeVia.Module.PRPay22.Data.Reducers;
using RalmeVia.Module.PRPay22.Infrastructure;
using RalmeVia.Module.PRPay22.Infrastructure.Calculations;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers;
using RalmeVia.Utils.Extensions;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Saga;
using CompanyHelper = RalmeVia.Module.PRPay22.Infrastructure.Helpers.CompanyHelper;
using PaymentTypes = RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas.Informative.CreateEfile
{
    /// <summary>
    /// The handler's result is the file content itself, and nothing here stores to or saves the
    /// session.
    /// </summary>
    public class Informative48030_CreateEFileSagaHandler : SagaHandler<Informative48030_CreateEFileSaga, byte[]>
    {
        /// <summary>
        /// Used only to load the company and preparer documents.
        /// </summary>
        private readonly IDocumentSession _session;
        private const string FormType = "5"; // Alpha str value for the 480.30 in e-File.

        public Informative48030_CreateEFileSagaHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override byte[] Handle(Informative48030_CreateEFileSaga saga)
        {
            var companyId = _session.GetStringId<Company>(saga.CompanyId);
            Company company = _session.Load<Company>(companyId);
            Application application = Bus.Query<Application>(new ApplicationQuery());
            // A blank preparer id stops the file with an exception before any record is built,
            // because the SU and PA records and the optional preparer block all read from the
            // preparer.
            if (string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Preparer))
                throw new Exception("Missing Preparer Info");
            Preparer preparer = _session.Load<Preparer>(company.AnnualInformation.InformativeReturns.Preparer);

            var records = new List<object>();
            // The engine must be given every record type it will write, and the lines appear in
            // the file in the order they are added to records.
            var engine = new MultiRecordEngine(typeof (I480SURecordStructure), typeof (I480PARecordStructure),
                typeof (I48030_RecordStructure));

            records.Add(EFileCommon.GetI480SuRecord(company, preparer, saga.Resubmit));
            records.Add(EFileCommon.GetI480PaRecord(company, preparer, application.Year, FormType, "E"));
            records.Add(Get48030Record(company, application.Year, saga.FileType, saga.AmendmentReason, preparer));

            // StreamWriter buffers its output, so Flush must run before ToArray or the end of the
            // file could be missing.
            var ms = new MemoryStream();
            var sw = new StreamWriter(ms, Encoding.ASCII);
            engine.WriteStream(sw, records);
            sw.Flush();
            return ms.ToArray();
        }

        /// <summary>
        /// Maps company data, computed totals and preparer data onto the single 480.30 record.
        /// fileType decides original versus amended, and amendedReason is used only for amended
        /// files.
        /// </summary>
        private I48030_RecordStructure Get48030Record(Company company, string year, string fileType,
            string amendedReason, Preparer preparer)
        {
            // A fileType of exactly "O" gives an original document; any other value, null
            // included, gives "A". ReasonForChange is set only when fileType is exactly "A".
            var record = new I48030_RecordStructure
            {
                DocumentType = fileType == "O" ? "O" : "A",
                ReasonForChange =
                    fileType == "A" ? amendedReason : string.Empty,
                TaxYear = year,
                PayerIdType = CompanyHelper.GetPayerIdType(company),
                WithholdingAgentBusinessType =
                    company.IndustrialCodeId.HasValue ? company.IndustrialCodeId.Value.ToString() : string.Empty,
                WithholdingAgentEin = company.EIN,
                WithholdingAgentName = CompanyHelper.GetPayerName(company).ToEfileNoSpecialCharacterOrSymbol(30, false),
                WithholdingAgentPhone = company.Phone
            };
            // The formatted zip feeds both the five-digit and extension fields, and the same
            // variable is reused for the physical address below.
            var zip = EFileCommon.FormatZip(company.PostalAddress.Zip);
            record.WithholdingAgentPostalAddressLine1 = company.PostalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35, true);
            record.WithholdingAgentPostalAddressLine2 =
                company.PostalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35, true);
            record.WithholdingAgentPostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
            record.WithholdingAgentPostalState = company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper();
            record.WithholdingAgentPostalZip = EFileCommon.FormatPostalZip(zip);
            record.WithholdingAgentPostalZipExt = EFileCommon.FormatPostalZipExt(zip);
            zip = EFileCommon.FormatZip(company.PhysicalAddress.Zip);
            record.WithholdingAgentPhysicalAddressLine1 =
                company.PhysicalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35, true);
            record.WithholdingAgentPhysicalAddressLine2 =
                company.PhysicalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35, true);
            record.WithholdingAgentPhysicalCity = company.PhysicalAddress.City.ReplaceSpecialCharacters().ToUpper();
            record.WithholdingAgentPhysicalState = company.PhysicalAddress.State.ReplaceSpecialCharacters().ToUpper();
            record.WithholdingAgentPhysicalZip = EFileCommon.FormatPostalZip(zip);
            record.WithholdingAgentPhysicalZipExt = EFileCommon.FormatPostalZipExt(zip);
            record.WithholdingAgentEmail = company.Email;
            // The stored 480.30 model for the company is preferred; when the query returns null,
            // the model is rebuilt from the summary reducer instead.
            var model = Bus.Query<PaymentTypes.I480_30>(new I480_30Query(){ CompanyId = company.Id});
            var calculation = new CalculateInformative480_30();
            // Passed to CalculateTotals: true only when the stored model was found, false when the
            // reducer fallback was used.
            bool mapSummaryReducer = false;

            if (model == null)
            {
                model = Mappings.InformativeMapping.Map30FromReducer(Bus.Query<Informative48030SummaryReducer.Result>(new Informative48030SummaryQuery(){ CompanyId = company.Id}));
            }
            else
                mapSummaryReducer = true;

            // AutoMapper converts whichever model was chosen into I480_30NewModel, so both sources
            // go through the same calculation.
            var calculated480_30 = calculation.CalculateTotals(Mapper.Map<Models.I480.I480_30NewModel>(model), mapSummaryReducer);

            // Part1 holds the paid and withheld amounts per income category, and each pair is
            // copied straight to the matching record fields.
            record.SalariesWagesCompensationsAmountPaid =
                calculated480_30.Part1.SalariesWagesCompensations.AmountPaid;
            record.SalariesWagesCompensationsTaxWithheld =
                calculated480_30.Part1.SalariesWagesCompensations.TaxWithheld;
            record.ServicesRenderedIndependentContractorsAmountPaid =
                calculated480_30.Part1.ServicesRenderedIndependentContractors.AmountPaid;
            record.ServicesRenderedIndependentContractorsTaxWithheld =
                calculated480_30.Part1.ServicesRenderedIndependentContractors.TaxWithheld;
            record.CompensationPaidBySportTeamAmountPaid =
                calculated480_30.Part1.CompensationPaidByIntlAsscFedSportTeam.AmountPaid;
            record.CompensationPaidBySportTeamTaxWithheld =
                calculated480_30.Part1.CompensationPaidByIntlAsscFedSportTeam.TaxWithheld;
            record.SaleOfPropertyAmountPaid = calculated480_30.Part1.SaleOfProperty.AmountPaid;
            record.SaleOfPropertyTaxWithheld = calculated480_30.Part1.SaleOfProperty.TaxWithheld;
            record.DividendsAmountPaid = calculated480_30.Part1.Dividends.AmountPaid;
            record.DividendsTaxWithheld = calculated480_30.Part1.Dividends.TaxWithheld;
            record.Dividends10PrcAmountPaid = calculated480_30.Part1.Dividends10.AmountPaid;
            record.Dividends10PrcTaxWithheld = calculated480_30.Part1.Dividends10.TaxWithheld;
            record.Dividends15PrcAmountPaid = calculated480_30.Part1.Dividends15.AmountPaid;
            record.Dividends15PrcTaxWithheld = calculated480_30.Part1.Dividends15.TaxWithheld;
            record.RoyaltiesAmountPaid = calculated480_30.Part1.Royalties.AmountPaid;
            record.RoyaltiesTaxWithheld = calculated480_30.Part1.Royalties.TaxWithheld;
            record.RoyaltiesGreater10PctAmountPaid = calculated480_30.Part1.RoyaltiesGreater10Pct.AmountPaid;
            record.RoyaltiesGreater10PctTaxWithheld = calculated480_30.Part1.RoyaltiesGreater10Pct.TaxWithheld;
            record.InterestAmountPaid = calculated480_30.Part1.Interest.AmountPaid;
            record.InterestTaxWithheld = calculated480_30.Part1.Interest.TaxWithheld;
            record.RentsAmountPaid = calculated480_30.Part1.Rents.AmountPaid;
            record.RentsTaxWithheld = calculated480_30.Part1.Rents.TaxWithheld;
            record.PublicShowsAmountPaid = calculated480_30.Part1.PublicShows.AmountPaid;
            record.PublicShowsTaxWithheld = calculated480_30.Part1.PublicShows.TaxWithheld;
            record.OtherPaymentsAmountPaid = calculated480_30.Part1.Others.AmountPaid;
            record.OtherPaymentsTaxWithheld = calculated480_30.Part1.Others.TaxWithheld;
            record.TotalAmountPaid = calculated480_30.Part1.Total.AmountPaid;
            record.TotalTaxWithheld = calculated480_30.Part1.Total.TaxWithheld;
            // Part2 holds the monthly deposits, and its Total feeds both TotalAmountPaidMonthly
            // and TotalsTaxWithheld below.
            record.DepositsAndTaxWithheldJanuaryAmountPaid = calculated480_30.Part2.January.AmountPaid;
            record.DepositsAndTaxWithheldJanuaryTaxWithheld = calculated480_30.Part2.January.TaxWithheld;
            record.DepositsAndTaxWithheldFebruaryAmountPaid = calculated480_30.Part2.February.AmountPaid;
            record.DepositsAndTaxWithheldFebruaryTaxWithheld = calculated480_30.Part2.February.TaxWithheld;
            record.DepositsAndTaxWithheldMarchAmountPaid = calculated480_30.Part2.March.AmountPaid;
            record.DepositsAndTaxWithheldMarchTaxWithheld = calculated480_30.Part2.March.TaxWithheld;
            record.DepositsAndTaxWithheldAprilAmountPaid = calculated480_30.Part2.April.AmountPaid;
            record.DepositsAndTaxWithheldAprilTaxWithheld = calculated480_30.Part2.April.TaxWithheld;
            record.DepositsAndTaxWithheldMayAmountPaid = calculated480_30.Part2.May.AmountPaid;
            record.DepositsAndTaxWithheldMayTaxWithheld = calculated480_30.Part2.May.TaxWithheld;
            record.DepositsAndTaxWithheldJuneAmountPaid = calculated480_30.Part2.June.AmountPaid;
            record.DepositsAndTaxWithheldJuneTaxWithheld = calculated480_30.Part2.June.TaxWithheld;
            record.DepositsAndTaxWithheldJulyAmountPaid = calculated480_30.Part2.July.AmountPaid;
            record.DepositsAndTaxWithheldJulyTaxWithheld = calculated480_30.Part2.July.TaxWithheld;
            record.DepositsAndTaxWithheldAugustAmountPaid = calculated480_30.Part2.August.AmountPaid;
            record.DepositsAndTaxWithheldAugustTaxWithheld = calculated480_30.Part2.August.TaxWithheld;
            record.DepositsAndTaxWithheldSeptemberAmountPaid = calculated480_30.Part2.September.AmountPaid;
            record.DepositsAndTaxWithheldSeptemberTaxWithheld = calculated480_30.Part2.September.TaxWithheld;
            record.DepositsAndTaxWithheldOctoberAmountPaid = calculated480_30.Part2.October.AmountPaid;
            record.DepositsAndTaxWithheldOctoberTaxWithheld = calculated480_30.Part2.October.TaxWithheld;
            record.DepositsAndTaxWithheldNovemberAmountPaid = calculated480_30.Part2.November.AmountPaid;
            record.DepositsAndTaxWithheldNovemberTaxWithheld = calculated480_30.Part2.November.TaxWithheld;
            record.DepositsAndTaxWithheldDecemberAmountPaid = calculated480_30.Part2.December.AmountPaid;
            record.DepositsAndTaxWithheldDecemberTaxWithheld = calculated480_30.Part2.December.TaxWithheld;
            record.TotalAmountPaidMonthly = calculated480_30.Part2.Total.AmountPaid;
            record.PaymentsForServicesRenderedOutsideOfPuertoRico =
                calculated480_30.Part1.PaymentsForServicesRenderedOutsideOfPuertoRico.AmountPaid;
            record.OtherPaymentsNotSubjectWithholding =
                calculated480_30.Part1.OtherPaymentsNotSubjectWithholding.AmountPaid;
            record.TotalsTaxWithheld = calculated480_30.Part2.Total.TaxWithheld;
            record.DividendsCreditForTaxOrDeemedDividends106211 =
                calculated480_30.Part2.Dividends106213.TaxWithheld;
            record.DividendsCreditForTaxOrDeemedDividends106208 =
                calculated480_30.Part2.Dividends106213.TaxWithheld;
            // Clamped at zero: with a Part2 withheld total of 100 and a deemed-dividend credit of
            // 150, the difference is -50, so 0 is written; with 150 and 40 it is 110.
            record.TotalsTaxWithheldAfterTheCreditForTaxOnDeemedDividends =
                (calculated480_30.Part2.Total.TaxWithheld - calculated480_30.Part2.Dividends106213.TaxWithheld) < 0 ? 0 : (calculated480_30.Part2.Total.TaxWithheld - calculated480_30.Part2.Dividends106213.TaxWithheld);
            // Preparer fields are filled only when the company marks the preparation as paid to a
            // specialist; otherwise they keep their defaults.
            record.SpecialistPaidForPreparation = company.AnnualInformation.InformativeReturns.SpecialistPaidForPreparation ? 1 : 0;
            if (record.SpecialistPaidForPreparation == 1)
            {
                // 0 for a natural-person preparer, 1 for any other preparer type.
                record.SpecialistSelfEmployed = (preparer.PreparerType == PreparerType.NaturalPerson ? 0 : 1);
                // A null or "00000" registration number writes empty; otherwise it is left-padded
                // to seven characters, so "1234" becomes "0001234".
                record.RegistrationNo = (preparer.PINS.RegistrationNo == null || preparer.PINS.RegistrationNo == "00000") ? string.Empty : preparer.PINS.RegistrationNo.PadLeft(7, '0');
                record.PreparerCompanyName = preparer.CompleteName ?? string.Empty;
                record.PreparerFirstName = preparer.FirstName;
                record.PreparerMiddleName = preparer.MiddleName ?? string.Empty;
                // LastName is split on spaces: "Rivera Ortiz" gives Rivera as the last name and
                // Ortiz as the mother's maiden name. A third word is not written, and a single
                // word leaves the maiden name empty.
                record.PreparerLastName = preparer.LastName != null ? preparer.LastName.Split(' ').FirstOrDefault() : string.Empty;
                record.PreparerMotherMaidenLastName = preparer.LastName != null && preparer.LastName.Contains(' ') ? preparer.LastName.Split(' ')[1] : string.Empty;
                record.PreparerStreet1 = preparer.PINS.PhysicalAddress.Street;
                record.PreparerStreet2 = preparer.PINS.PhysicalAddress.Urbanization ?? string.Empty;
                record.PreparerTown = preparer.PINS.PhysicalAddress.City;
                record.PreparerState = preparer.PINS.PhysicalAddress.State;
                var preparerZip = EFileCommon.FormatZip(preparer.PINS.PhysicalAddress.Zip);
                // Both parts are parsed as integers, so leading zeros drop: a formatted zip of
                // "009011234" gives 901 and 1234, and a five-character zip gives extension 0. A
                // formatted zip shorter than five characters, or one with non-digits, makes
                // Substring or int.Parse throw.
                record.PreparerZipCode = int.Parse(preparerZip.Substring(0, 5));
                record.PreparerZipCodeExtension = int.Parse(preparerZip.Length > 5 ? preparerZip.Substring(5, preparerZip.Length - 5).PadLeft(4, '0') : "0000");
            }
            record.ProfesionalAndAdvisorAct48Withheld = calculated480_30.ProfesionalAndAdvisorAct48;
            // TotalForms comes from the summary reducer's count, which is queried here whichever
            // source supplied the totals.
            var summary = Bus.Query<Informative48030SummaryReducer.Result>(new Informative48030SummaryQuery() { CompanyId = company.Id});
            record.TotalForms = summary.TotalCount;
            return record;
        }
    }
}
