/*
 * Produces an ASCII e-file for a company's 4806B1 informative return. The handler loads the
 * company and its preparer from the session and gets the application year from the bus. It then
 * builds three records in order: an SU record, a PA record and a 4806B1 detail record. The detail
 * record holds the withholding agent's identity and addresses, category and monthly totals
 * computed from a saved statement or a summary reducer result, and preparer details when a paid
 * specialist is flagged. FileHelpers' MultiRecordEngine writes the records in list order, and the
 * handler returns the bytes.
 */
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using simplyCQRS;
using simplyCQRS.Saga;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay22.Data.FileStructure.Informatives;
using RalmeVia.Module.PRPay22.Infrastructure;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers;
using RalmeVia.Module.PRPay22.Infrastructure.Calculations;
using RalmeVia.Module.PRPay22.Mappings;
using RalmeVia.Module.PRPay22.Models.I480;
using RalmeVia.Module.PRPay22.Data.Reducers;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Utils.Extensions;
using Raven.Abstractions.Data;
using Raven.Client;
using Raven.Client.Document;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using FileHelpers;
using AutoMapper;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas.Informative.CreateEfile
{
    /// <summary>
    /// Its only state is the injected session, so each Handle call loads fresh documents and builds
    /// a new file.
    /// </summary>
    public class Informative4806B1Amended_CreateEFileSagaHandler : SagaHandler<Informative4806B1Amended_CreateEFileSaga, byte[]>
    {
        private readonly IDocumentSession _session;
        /// <summary>
        /// This form type goes only to the PA record; the detail record sets its own FormType of
        /// "8" in Get4806B1Record.
        /// </summary>
        private const string FormType = "3";

        public Informative4806B1Amended_CreateEFileSagaHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override byte[] Handle(Informative4806B1Amended_CreateEFileSaga saga)
        {
            // Turns the saga's company identifier into the full document key the session needs
            // before Load.
            var companyId = _session.GetStringId<Company>(saga.CompanyId);
            var company = _session.Load<Company>(companyId);
            var application = Bus.Query<Application>(new ApplicationQuery());
            // The preparer key is required because the preparer document feeds the SU, PA and
            // detail records, so the handler throws before building anything.
            if (string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Preparer))
            {
                throw new Exception("Missing Preparer Info");
            }
            var preparer = _session.Load<Preparer>(company.AnnualInformation.InformativeReturns.Preparer);

            var fileContents = new List<object>();
            // The engine must be given every record type it may write; any new record type added
            // to fileContents has to be registered here too.
            var engine = new MultiRecordEngine
                (
                    typeof(I480SURecordStructure),
                    typeof(I480PARecordStructure),
                    typeof(I4806B1_RecordStructure)
                );


            var informativeSu = EFileCommon.GetI480SuRecord(company, preparer, saga.Resubmit);
            var informativePa = EFileCommon.GetI480PaRecord(company, preparer, application.Year, FormType, "E");
            // The saga's FileType and AmendmentReason become the detail record's DocumentType and
            // ReasonForChange.
            var informative = Get4806B1Record(company, application.Year, saga.FileType, saga.AmendmentReason, preparer);

            // The file is written in list order, so the SU record comes first, then PA, then the
            // 4806B1 detail.
            fileContents.Add(informativeSu);
            fileContents.Add(informativePa);
            fileContents.Add(informative);

            var stream = new MemoryStream();
            // With ASCII encoding, any non-ASCII character left in a field is written as '?'.
            var writer = new StreamWriter(stream, Encoding.ASCII);
            engine.WriteStream(writer, fileContents);
            // Flush moves the writer's buffered text into the MemoryStream; without it ToArray
            // could return a short or empty array.
            writer.Flush();

            // ToArray copies the whole written buffer, whatever the stream's current position.
            return stream.ToArray();
        }

        /// <summary>
        /// Fills the detail record in three stages: agent identity and addresses, amounts from the
        /// calculation, then preparer fields when a paid specialist is flagged.
        /// </summary>
        private I4806B1_RecordStructure Get4806B1Record(Company company, string year, string fileType, string amendedReason, Preparer preparer)
        {
            // Only "O" stays "O"; any other fileType, null included, gives "A", so "X" produces an
            // amended record.
            var information4806B1 = new I4806B1_RecordStructure
            {
                DocumentType = fileType == "O" ? "O" : "A",
                ReasonForChange = amendedReason,
                FormType = "8",
                TaxYear = year,
                PayerIdType = CompanyHelper.GetPayerIdType(company),

                WithholdingAgentBusinessType = company.IndustrialCodeId == null ? string.Empty : company.IndustrialCodeId.ToString(),
                WithholdingAgentEin = company.EIN,
                WithholdingAgentName = CompanyHelper.GetPayerName(company, company.AnnualInformation.InformativeReturns).ToEfileNoSpecialCharacterOrSymbol(30, true),
                WithholdingAgentBusinessName = CompanyHelper.GetBusinessName(company)
            };

            // Postal Address
            var postalZip = EFileCommon.FormatZip(company.PostalAddress.Zip);
            // Street and urbanization lines are cleaned and cut to 35 characters; city and state
            // only have special characters replaced and are upper-cased, with no length limit
            // here.
            information4806B1.WithholdingAgentPostalAddressLine1 = company.PostalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35, true);
            information4806B1.WithholdingAgentPostalAddressLine2 = company.PostalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35, true);
            information4806B1.WithholdingAgentPostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
            information4806B1.WithholdingAgentPostalState = company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper();
            // One formatted zip feeds both helpers, which split it into the main zip and the
            // extension fields.
            information4806B1.WithholdingAgentPostalZip = EFileCommon.FormatPostalZip(postalZip);
            information4806B1.WithholdingAgentPostalZipExt = EFileCommon.FormatPostalZipExt(postalZip);

            // Physical Address
            var physicalZip = EFileCommon.FormatZip(company.PhysicalAddress.Zip);
            information4806B1.WithholdingAgentPhysicalAddressLine1 = company.PhysicalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35, true);
            information4806B1.WithholdingAgentPhysicalAddressLine2 = company.PhysicalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35, true);
            information4806B1.WithholdingAgentPhysicalCity = company.PhysicalAddress.City.ReplaceSpecialCharacters().ToUpper();
            information4806B1.WithholdingAgentPhysicalState = company.PhysicalAddress.State.ReplaceSpecialCharacters().ToUpper();
            information4806B1.WithholdingAgentPhysicalZip = EFileCommon.FormatPostalZip(physicalZip);
            information4806B1.WithholdingAgentPhysicalZipExt = EFileCommon.FormatPostalZipExt(physicalZip);

            information4806B1.WithholdingAgentEmail = company.Email;

            // A saved statement for the company takes priority; when the query returns null, the
            // reducer summary is mapped into a statement and hasData stays false.
            var statement = Bus.Query<I480_6B1>(new I480_6B1Query
            {
                CompanyId = company.Id
            });

            var calculate = new CalculateInformative4806B1();
            bool hasData = false;

            if (statement == null)
            {
                statement = InformativeMapping.Map6B1FromReducer(
                    Bus.Query<Informative4806B1SummaryReducer.Result>(new Informative4806B1SummaryQuery { CompanyId = company.Id }));
            }
            else
            {
                hasData = true;
            }
            

            // The statement is mapped to the calculation model, and hasData tells CalculateTotals
            // whether it came from a saved statement or from the reducer.
            var data = calculate.CalculateTotals(Mapper.Map<I480_6B1NewModel>(statement), hasData);

            // Part 1 holds one amount-paid and tax-withheld pair per payment category, plus a
            // total pair copied last.
            information4806B1.PaymentsJudicial = data.Part1.PaymentsJudicial.AmountPaid;
            information4806B1.WithheldPaymentsJudicial = data.Part1.PaymentsJudicial.TaxWithheld;
            information4806B1.DividendsWithhold15 = data.Part1.DividendsWithhold15.AmountPaid;
            information4806B1.WithheldDividendsWithhold15 = data.Part1.DividendsWithhold15.TaxWithheld;
            information4806B1.DividendsSubjectPreferentialRateSpecialAct =
                data.Part1.DividendsSubjectPreferentialRateSpecialAct.AmountPaid;
            information4806B1.WithheldDividendsSubjectPreferentialRateSpecialAct =
                data.Part1.DividendsSubjectPreferentialRateSpecialAct.TaxWithheld;
            information4806B1.CompensationPaidSport = data.Part1.CompensationPaidSport.AmountPaid;
            information4806B1.WithheldCompensationPaidSport = data.Part1.CompensationPaidSport.TaxWithheld;
            information4806B1.InterestSection04 = data.Part1.InterestSection04.AmountPaid;
            information4806B1.WithheldInterestSection04 = data.Part1.InterestSection04.TaxWithheld;
            information4806B1.InterestSection05B = data.Part1.InterestSection05B.AmountPaid;
            information4806B1.WithheldInterestSection05B = data.Part1.InterestSection05B.TaxWithheld;
            information4806B1.DividendsIndustrial = data.Part1.DividendsIndustrial.AmountPaid;
            information4806B1.WithheldDividendsIndustrial = data.Part1.DividendsIndustrial.TaxWithheld;
            information4806B1.DividendsAct142017 = data.Part1.DividendsAct142017.AmountPaid;
            information4806B1.WithheldDividendsAct142017 = data.Part1.DividendsAct142017.TaxWithheld;
            information4806B1.OtherPayments = data.Part1.OtherPayments.AmountPaid;
            information4806B1.WithheldOtherPayments = data.Part1.OtherPayments.TaxWithheld;
            information4806B1.TotalAmountPaid = data.Part1.Total.AmountPaid;
            information4806B1.TotalTaxWithheld = data.Part1.Total.TaxWithheld;
            // Part 2 holds one amount and withholding pair for each month, January through
            // December, copied in calendar order.
            information4806B1.DepositsAndTaxWithheldJanuaryAmountPaid = data.Part2.January.AmountPaid;
            information4806B1.DepositsAndTaxWithheldJanuaryTaxWithheld = data.Part2.January.TaxWithheld;
            information4806B1.DepositsAndTaxWithheldFebruaryAmountPaid = data.Part2.February.AmountPaid;
            information4806B1.DepositsAndTaxWithheldFebruaryTaxWithheld = data.Part2.February.TaxWithheld;
            information4806B1.DepositsAndTaxWithheldMarchAmountPaid = data.Part2.March.AmountPaid;
            information4806B1.DepositsAndTaxWithheldMarchTaxWithheld = data.Part2.March.TaxWithheld;
            information4806B1.DepositsAndTaxWithheldAprilAmountPaid = data.Part2.April.AmountPaid;
            information4806B1.DepositsAndTaxWithheldAprilTaxWithheld = data.Part2.April.TaxWithheld;
            information4806B1.DepositsAndTaxWithheldMayAmountPaid = data.Part2.May.AmountPaid;
            information4806B1.DepositsAndTaxWithheldMayTaxWithheld = data.Part2.May.TaxWithheld;
            information4806B1.DepositsAndTaxWithheldJuneAmountPaid = data.Part2.June.AmountPaid;
            information4806B1.DepositsAndTaxWithheldJuneTaxWithheld = data.Part2.June.TaxWithheld;
            information4806B1.DepositsAndTaxWithheldJulyAmountPaid = data.Part2.July.AmountPaid;
            information4806B1.DepositsAndTaxWithheldJulyTaxWithheld = data.Part2.July.TaxWithheld;
            information4806B1.DepositsAndTaxWithheldAugustAmountPaid = data.Part2.August.AmountPaid;
            information4806B1.DepositsAndTaxWithheldAugustTaxWithheld = data.Part2.August.TaxWithheld;
            information4806B1.DepositsAndTaxWithheldSeptemberAmountPaid = data.Part2.September.AmountPaid;
            information4806B1.DepositsAndTaxWithheldSeptemberTaxWithheld = data.Part2.September.TaxWithheld;
            information4806B1.DepositsAndTaxWithheldOctoberAmountPaid = data.Part2.October.AmountPaid;
            information4806B1.DepositsAndTaxWithheldOctoberTaxWithheld = data.Part2.October.TaxWithheld;
            information4806B1.DepositsAndTaxWithheldNovemberAmountPaid = data.Part2.November.AmountPaid;
            information4806B1.DepositsAndTaxWithheldNovemberTaxWithheld = data.Part2.November.TaxWithheld;
            information4806B1.DepositsAndTaxWithheldDecemberAmountPaid = data.Part2.December.AmountPaid;
            information4806B1.DepositsAndTaxWithheldDecemberTaxWithheld = data.Part2.December.TaxWithheld;
            // The credit field holds only the tax withheld on the Dividends106213 line of Part 2.
            information4806B1.DividendsCreditForTaxOrDeemedDividends = data.Part2.Dividends106213.TaxWithheld;
            // The credit is subtracted from total withholding and the result is floored at zero:
            // 1000 withheld with a 1200 credit gives 0, and with a 300 credit it gives 700.
            information4806B1.TotalsTaxWithheldAfterTheCreditForTaxOnDeemedDividends =
                (data.Part2.Total.TaxWithheld - data.Part2.Dividends106213.TaxWithheld) < decimal.Zero ? decimal.Zero :
                (data.Part2.Total.TaxWithheld - data.Part2.Dividends106213.TaxWithheld);
            // This is the unadjusted Part 2 total, before the credit is subtracted.
            information4806B1.TotalsTaxWithheld = data.Part2.Total.TaxWithheld;

            // The preparer fields are filled only when this flag is 1; otherwise they keep the
            // record's default values.
            information4806B1.SpecialistPaidForPreparation = company.AnnualInformation.InformativeReturns.SpecialistPaidForPreparation ? 1 : 0;
            if (information4806B1.SpecialistPaidForPreparation == 1)
            {
                // The specialist counts as self-employed only for the SeEmployee preparer type.
                information4806B1.SpecialistSelfEmployed = preparer.PreparerType == PreparerType.SeEmployee ? 1 : 0;
                // A null or "00000" registration gives an empty string; otherwise it is
                // left-padded to seven digits, so "12345" becomes "0012345".
                information4806B1.RegistrationNo = preparer.PINS.RegistrationNo == null || preparer.PINS.RegistrationNo == "00000" ? string.Empty : preparer.PINS.RegistrationNo.PadLeft(7, '0');
                information4806B1.PreparerCompanyName = preparer.CompleteName ?? string.Empty;
                information4806B1.PreparerFirstName = preparer.FirstName;
                information4806B1.PreparerMiddleName = preparer.MiddleName ?? string.Empty;
                // Only the first space-separated word is kept, so "De La Cruz" becomes "De"; the
                // same rule applies to the second last name.
                information4806B1.PreparerLastName = preparer.LastName != null ? preparer.LastName.Split(' ').FirstOrDefault() : string.Empty;
                information4806B1.PreparerMotherMaidenLastName = preparer.SecondLastName != null ? preparer.SecondLastName.Split(' ').FirstOrDefault() : string.Empty;
                information4806B1.PreparerStreet1 = preparer.PINS.PhysicalAddress.Street;
                information4806B1.PreparerStreet2 = preparer.PINS.PhysicalAddress.Urbanization ?? string.Empty;
                information4806B1.PreparerTown = preparer.PINS.PhysicalAddress.City;
                information4806B1.PreparerState = preparer.PINS.PhysicalAddress.State;
                // Reads the first five characters of the formatted zip as a number.
                var preparerZip = EFileCommon.FormatZip(preparer.PINS.PhysicalAddress.Zip);
                information4806B1.PreparerZipCode = int.Parse(preparerZip.Substring(0, 5));
                // The extension is whatever follows the fifth character, left-padded to four
                // digits and parsed: "009011234" gives 1234 and "00901" gives 0. Non-numeric text
                // makes int.Parse throw.
                information4806B1.PreparerZipCodeExtension = int.Parse((preparerZip.Length > 5 ? preparerZip.Substring(5, preparerZip.Length - 5).PadLeft(4, '0') : "0000"));
            }

            return information4806B1;
        }
    }
}
