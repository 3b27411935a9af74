/*
 * Produces, for one company, an ASCII byte array holding three fixed-layout records: a submitter
 * record, a payer record and a withholding form record. Handle loads the company, the application
 * year and the preparer, then calls the three builders in a fixed order, so the records land in
 * the file in that order. The submitter and payer builders take the company address from its
 * informative-returns address. The form builder uses the company's postal and physical addresses
 * instead, and fills its dollar fields from a stored form document, or from a summary reducer
 * result when no stored document exists, after running them through a totals calculation. All
 * builders read from the one document session injected in the constructor.
 */
using AutoMapper;
using FileHelpers;
using RalmeVia.Data;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Saga;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using RalmeVia.Module.PRPay18.CQRS.Queries;
using RalmeVia.Module.PRPay18.Data;
using RalmeVia.Module.PRPay18.Data.Entities;
using RalmeVia.Module.PRPay18.Data.Entities.Informatives;
using RalmeVia.Module.PRPay18.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay18.Data.Enums;
using RalmeVia.Module.PRPay18.Data.FileStructure.Informatives;
using RalmeVia.Module.PRPay18.Data.Reducers;
using RalmeVia.Module.PRPay18.Infrastructure.Calculations;
using RalmeVia.Module.PRPay18.Infrastructure.Helpers;
using RalmeVia.Module.PRPay18.Infrastructure.Helpers.W2;
using RalmeVia.Module.PRPay18.Mappings;
using RalmeVia.Module.PRPay18.Models;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay18.CQRS.Sagas
{
    /// <summary>
    /// Saga handler whose result is the finished file contents as bytes rather than a stream or a
    /// path.
    /// </summary>
    public class Informative4806B1Amended_CreateEFileSagaHandler : SagaHandler<Informative4806B1Amended_CreateEFileSaga, byte[]>
    {
        /// <summary>
        /// Document session used to load the Company and Preparer documents and to turn the saga's
        /// company id into a stored document id.
        /// </summary>
        private readonly IDocumentSession _session;


        public Informative4806B1Amended_CreateEFileSagaHandler(IDocumentSession session)
        {
            _session = session;
        }

        /// <summary>
        /// Loads the inputs, builds the three records and serializes them through one multi-record
        /// engine. Any failure in loading or building propagates, and no bytes are returned.
        /// </summary>
        public override byte[] Handle(Informative4806B1Amended_CreateEFileSaga saga)
        {
            // The saga carries a company id that GetStringId converts to the session's document id
            // before the load.
            var company = _session.Load<Company>(_session.GetStringId<Company>(saga.CompanyId));
            var applicationInfo = Bus.Query<Application>(new ApplicationQuery());

            // The preparer check runs before any record is built. GetI480SURecord loads the
            // preparer again from this same id, so a blank id never reaches either load.
            if (string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Preparer))
            {
                throw new Exception("Missing Preparer Info");
            }

            var preparer = _session.Load<Preparer>(company.AnnualInformation.InformativeReturns.Preparer);

            var formRecords = new List<object>();

            var recordType = typeof(I4806B1_RecordStructure);

            // The engine is given every record type that is added to formRecords below, so it can
            // pick the layout for each object it writes.
            var fileHelperEngine = new MultiRecordEngine(typeof(I480SURecordStructure),
                                                         typeof(I480PARecordStructure),
                                                         recordType);

            // The submitter record goes first, then the payer record, then the form record, and
            // the engine writes them in list order.
            formRecords.Add(GetI480SURecord(company, saga.Resubmit));
            formRecords.Add(GetI480PARecord(company, preparer, applicationInfo.Year));
            // The fixed literal passed here becomes ReasonForChange on the form record.
            formRecords.Add(Get4806B1Record(company, applicationInfo.Year, saga.FileType, "Correcciones"));

            var outputStream = new MemoryStream();
            // With ASCII encoding, any character outside ASCII is written as '?'. Many text fields
            // pass through ReplaceSpecialCharacters before they reach this writer.
            var writerStram = new StreamWriter(outputStream, Encoding.ASCII);

            fileHelperEngine.WriteStream(writerStram, formRecords);
            // StreamWriter buffers its output. Without this Flush, part or all of the records
            // could still be in the writer when the memory stream is read.
            writerStram.Flush();

            // ToArray copies the whole buffer no matter where the stream position is, so no rewind
            // is needed.
            return outputStream.ToArray();
        }

        /// <summary>
        /// Fills the submitter record from the company's informative-returns address and name, the
        /// preparer's physical address and name, and the informatives contact.
        /// </summary>
        private I480SURecordStructure GetI480SURecord(Company company, bool resubmit)
        {
            // Loads the preparer by the same id that Handle has already checked is not blank.
            var preparer = _session.Load<Preparer>(company.AnnualInformation.InformativeReturns.Preparer);
            var contact = MiscHelpers.GetInformativesContact(company, true);
            var i480SU = new I480SURecordStructure();

            i480SU.SubmitterEin = company.EIN;
            i480SU.PayerIdType = CompanyHelper.GetPayerIdType(company);
            // Resubmission is written as the text flag "1" when true and "0" otherwise.
            i480SU.ResubIndicator = resubmit ? "1" : "0";

            //
            // Reportador
            //
            i480SU.CompanyName = CompanyHelper.GetPayerName(company).ReplaceSpecialCharacters().ToUpper();
            // As in the other records, a blank zip becomes "00000" and a short zip is left-padded
            // with zeros, so Substring(0, 5) cannot throw.
            var companyZip = string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Address.Zip) ? string.Empty.PadLeft(5, '0') : company.AnnualInformation.InformativeReturns.Address.Zip.Trim().PadLeft(5, '0');
            i480SU.CompanyAddressLine1 = company.AnnualInformation.InformativeReturns.Address.Street.ReplaceSpecialCharacters().ToUpper();
            i480SU.CompanyAddressLine2 = company.AnnualInformation.InformativeReturns.Address.Urbanization.ReplaceSpecialCharacters().ToUpper();
            i480SU.CompanyCity = company.AnnualInformation.InformativeReturns.Address.City.ReplaceSpecialCharacters().ToUpper();
            i480SU.CompanyState = (company.AnnualInformation.InformativeReturns.Address.State).ToUpper();
            i480SU.CompanyZip = companyZip.Substring(0, 5);
            // Whatever follows the first five characters becomes the extension. For example,
            // "009011234" gives zip "00901" and extension "1234", and "901" padded to "00901"
            // gives an empty extension.
            i480SU.CompanyZipExt = companyZip.Length > 5 ? companyZip.Substring(5, companyZip.Length - 5) : string.Empty;

            //
            // Preparador
            //
            i480SU.SubmitterName = String.Format("{0} {1}{2}{3}",
                                               preparer.FirstName.ReplaceSpecialCharacters().ToUpper(),
                                               preparer.LastName.ReplaceSpecialCharacters().ToUpper(),
                                               !String.IsNullOrWhiteSpace(preparer.SecondLastName) ? "-" : String.Empty,
                                               !String.IsNullOrWhiteSpace(preparer.SecondLastName) ? preparer.SecondLastName.ReplaceSpecialCharacters().ToUpper() : String.Empty);

            // The preparer zip is also left-padded with zeros, and a blank zip becomes "00000", so
            // Substring(0, 5) cannot throw.
            var submitterZip = string.IsNullOrWhiteSpace(preparer.PINS.PhysicalAddress.Zip) ? string.Empty.PadLeft(5, '0') : preparer.PINS.PhysicalAddress.Zip.Trim().PadLeft(5, '0');

            // Preparer street lines go through ToEfileStreetAddressLine rather than the
            // special-character and uppercase steps used for the company lines.
            i480SU.SubmitterAddressLine1 = preparer.PINS.PhysicalAddress.Street.ToEfileStreetAddressLine();
            i480SU.SubmitterAddressLine2 = preparer.PINS.PhysicalAddress.Urbanization.ToEfileStreetAddressLine();
            // City has special characters replaced but keeps its case, and State is copied exactly
            // as stored.
            i480SU.SubmitterCity = preparer.PINS.PhysicalAddress.City.ReplaceSpecialCharacters();
            i480SU.SubmitterState = preparer.PINS.PhysicalAddress.State;
            i480SU.SubmitterZipCode = submitterZip.Substring(0, 5);
            // Uses the same split as the company zip. For example, "00969" gives zip "00969" and
            // an empty extension.
            i480SU.SubmitterZipCodeExt = submitterZip.Length > 5 ? submitterZip.Substring(5, submitterZip.Length - 5) : string.Empty;

            // Contact name, phone, email and fax come from the contact returned by
            // GetInformativesContact with the flag true, the same call the payer record makes.
            i480SU.ContactName = contact.CompleteName.ReplaceSpecialCharacters();
            i480SU.ContactPhoneNumber = contact.MainPhone;
            i480SU.ContactEmail = contact.Email;
            i480SU.ContactFax = contact.Fax;
            // Fixed code written for every file. The builder never varies it.
            i480SU.PreferredContactMethod = "2";

            return i480SU;
        }

        /// <summary>
        /// Fills the payer record. The year comes from the application info in Handle, and the
        /// address comes from the informative-returns address, as in the submitter record.
        /// </summary>
        private I480PARecordStructure GetI480PARecord(Company company, Preparer preparer, string year)
        {
            var contact = MiscHelpers.GetInformativesContact(company, true);
            var i480PA = new I480PARecordStructure
            {
                TaxYear = year
            };

            // Only a preparer whose type is Company gets code "1". Every other preparer type
            // leaves the field empty.
            i480PA.PreparerCode = (preparer.PreparerType == PreparerType.Company ? "1" : string.Empty);
            i480PA.PayerIdType = CompanyHelper.GetPayerIdType(company);

            i480PA.EmployerEin = company.EIN;
            // FormType and FileType are constants here, fixed for every file this handler
            // produces.
            i480PA.FormType = "3";
            i480PA.FileType = "E";

            // Same zip normalization as the submitter record: blank becomes "00000", and shorter
            // values are trimmed and left-padded so Substring(0, 5) cannot throw.
            var companyZip = string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Address.Zip) ? string.Empty.PadLeft(5, '0') : company.AnnualInformation.InformativeReturns.Address.Zip.Trim().PadLeft(5, '0');

            // The employer name comes from the GetPayerName overload that also takes the
            // informative-returns data, and it is assigned without the special-character and
            // uppercase steps applied to the address lines.
            i480PA.EmployerName = CompanyHelper.GetPayerName(company, company.AnnualInformation.InformativeReturns);
            i480PA.EmployerPostalAddressLine1 = company.AnnualInformation.InformativeReturns.Address.Street.ReplaceSpecialCharacters().ToUpper();
            i480PA.EmployerPostalAddressLine2 = company.AnnualInformation.InformativeReturns.Address.Urbanization.ReplaceSpecialCharacters().ToUpper();
            i480PA.EmployerPostalCity = company.AnnualInformation.InformativeReturns.Address.City.ReplaceSpecialCharacters().ToUpper();
            i480PA.EmployerPostalState = (company.AnnualInformation.InformativeReturns.Address.State).ToUpper();
            i480PA.EmployerPostalZip = companyZip.Substring(0, 5);
            // Any characters after the fifth become the extension, unpadded, so "009011234" yields
            // "1234" and a five-character zip yields an empty extension.
            i480PA.EmployerPostalZipExt = companyZip.Length > 5 ? companyZip.Substring(5, companyZip.Length - 5) : string.Empty;

            // Only the contact's email is used in this record.
            i480PA.ContactEmail = contact.Email;

            return i480PA;
        }

        /// <summary>
        /// Builds the form record. The identity and address fields come from the company, and every
        /// money field comes from the calculated informative model.
        /// </summary>
        private I4806B1_RecordStructure Get4806B1Record(Company company, string year, string fileType, string amendedReason)
        {
            string companyZip;

            // DocumentType is "O" only when fileType is exactly "O". Any other value, including
            // null, produces "A".
            var record = new I4806B1_RecordStructure
            {
                DocumentType = fileType == "O" ? "O" : "A",
                ReasonForChange = amendedReason,
                FormType = "8",
                TaxYear = year,
                PayerIdType = CompanyHelper.GetPayerIdType(company)
            };
            // A null IndustrialCodeId leaves the business type empty. Otherwise its ToString text
            // is written.
            record.WithholdingAgentBusinessType = company.IndustrialCodeId != null ? company.IndustrialCodeId.ToString() : string.Empty;
            record.WithholdingAgentEin = company.EIN;
            record.WithholdingAgentName = CompanyHelper.GetPayerName(company, company.AnnualInformation.InformativeReturns);

            // A payer of type Company uses its commercial name. Any other payer type uses
            // GetPayerName, and both branches are cleaned and uppercased.
            record.WithholdingAgentBusinessName = company.PayerIdType == PayerType.Company ? company.CommercialName.ReplaceSpecialCharacters().ToUpper() : CompanyHelper.GetPayerName(company).ReplaceSpecialCharacters().ToUpper();
            record.WithholdingAgentPhone = company.Phone;

            #region Mailing Address

            // The mailing block reads company.PostalAddress, not the informative-returns address
            // used by the other two records, and companyZip is reused for the physical block
            // below.
            companyZip = string.IsNullOrWhiteSpace(company.PostalAddress.Zip) ? string.Empty.PadLeft(5, '0') : company.PostalAddress.Zip.Trim().PadLeft(5, '0');
            record.WithholdingAgentPostalAddressLine1 = company.PostalAddress.Street.ReplaceSpecialCharacters().ToUpper();
            record.WithholdingAgentPostalAddressLine2 = company.PostalAddress.Urbanization.ReplaceSpecialCharacters().ToUpper();
            record.WithholdingAgentPostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
            record.WithholdingAgentPostalState = company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper();
            record.WithholdingAgentPostalZip = companyZip.Substring(0, 5);
            // Unlike the other records, this extension is always four characters. For example,
            // "009011" gives "0001", and a five-character zip gives "0000".
            record.WithholdingAgentPostalZipExt = companyZip.Length > 5 ? companyZip.Substring(5, companyZip.Length - 5).PadLeft(4, '0') : "0000";

            #endregion

            #region Physical Address

            // The physical block repeats the mailing rules on company.PhysicalAddress, overwriting
            // companyZip.
            companyZip = string.IsNullOrWhiteSpace(company.PhysicalAddress.Zip) ? string.Empty.PadLeft(5, '0') : company.PhysicalAddress.Zip.Trim().PadLeft(5, '0');
            record.WithholdingAgentPhysicalAddressLine1 = company.PhysicalAddress.Street.ReplaceSpecialCharacters().ToUpper();
            record.WithholdingAgentPhysicalAddressLine2 = company.PhysicalAddress.Urbanization.ReplaceSpecialCharacters().ToUpper();
            record.WithholdingAgentPhysicalCity = company.PhysicalAddress.City.ReplaceSpecialCharacters().ToUpper();
            record.WithholdingAgentPhysicalState = company.PhysicalAddress.State.ReplaceSpecialCharacters().ToUpper();
            record.WithholdingAgentPhysicalZip = companyZip.Substring(0, 5);
            // Same four-character extension rule as the mailing block, so a bare five-digit zip
            // yields "0000".
            record.WithholdingAgentPhysicalZipExt = companyZip.Length > 5 ? companyZip.Substring(5, companyZip.Length - 5).PadLeft(4, '0') : "0000";

            record.WithholdingAgentEmail = company.Email;

            #endregion

            // A stored form document for the company takes priority over the summary reducer
            // result.
            var queryResult = Bus.Query<I480_6B1>(new I480_6B1Query { CompanyId = company.Id });

            var calculateInformative = new CalculateInformative4806B1();
            var previousResult = false;

            // When nothing is stored, the reducer summary is mapped into the same shape, and
            // previousResult stays false.
            if (queryResult == null)
            {
                queryResult = InformativeMapping.Map6B1FromReducer(Bus.Query<Informative4806B1SummaryReducer.Result>(new Informative4806B1SummaryQuery { CompanyId = company.Id }));
            }
            else
            {
                // previousResult tells CalculateTotals that the figures came from a stored
                // document rather than from the reducer.
                previousResult = true;
            }

            // AutoMapper converts whichever source was chosen into the model CalculateTotals
            // expects, and every money field below is read from its returned Part1 and Part2.
            var informativeModel = calculateInformative.CalculateTotals(Mapper.Map<I480_6B1NewModel>(queryResult), previousResult);

            // Part1 category amounts paid and taxes withheld are copied one to one into matching
            // record fields.
            record.SvcRendByIndAmountPaid = informativeModel.Part1.ServicesRenderedByIndividuals.AmountPaid;
            record.SvcRendByIndTaxWithheld = informativeModel.Part1.ServicesRenderedByIndividuals.TaxWithheld;
            record.SvcRendByCorpAndPartnAmountPaid = informativeModel.Part1.ServicesRenderedByCorporationsAndPartnership.AmountPaid;
            record.SvcRendByCorpAndPartnTaxWithheld = informativeModel.Part1.ServicesRenderedByCorporationsAndPartnership.TaxWithheld;
            record.JudicialOrExtIndemAmountPaid = informativeModel.Part1.JudicialOrExtrajudicialIndemnification.AmountPaid;
            record.JudicialOrExtIndemTaxWithheld = informativeModel.Part1.JudicialOrExtrajudicialIndemnification.TaxWithheld;
            record.InterestUnderSection1023_04AmountPaid = informativeModel.Part1.InterestUnderSection1023_04.AmountPaid;
            record.InterestUnderSection1023_04TaxWithheld = informativeModel.Part1.InterestUnderSection1023_04.TaxWithheld;
            record.DividendsSubjectTo15PrcAmountPaid = informativeModel.Part1.DividendsWithhold15.AmountPaid;
            record.DividendsSubjectTo15PrcTaxWithheld = informativeModel.Part1.DividendsWithhold15.TaxWithheld;
            record.DividendsFromIndustrialDevIncAmountPaid = informativeModel.Part1.DividendsFromIndustrialDevelopmentIncome.AmountPaid;
            record.DividendsFromIndustrialDevIncTaxWithheld = informativeModel.Part1.DividendsFromIndustrialDevelopmentIncome.TaxWithheld;
            record.InterestUnderSection1023_05bAmountPaid = informativeModel.Part1.InterestUnderSection1023_05b.AmountPaid;
            record.InterestUnderSection1023_05bTaxWithheld = informativeModel.Part1.InterestUnderSection1023_05b.TaxWithheld;
            record.SportsTeamsAmountPaid = informativeModel.Part1.CompensationPaidSport.AmountPaid;
            record.SportsTeamsTaxWithheld = informativeModel.Part1.CompensationPaidSport.TaxWithheld;
            record.OtherPaymentsAmountPaid = informativeModel.Part1.OtherPayments.AmountPaid;
            record.OtherPaymentsTaxWithheld = informativeModel.Part1.OtherPayments.TaxWithheld;
            record.TotalAmountPaid = informativeModel.Part1.Total.AmountPaid;
            record.TotalTaxWithheld = informativeModel.Part1.Total.TaxWithheld;
            // Part2 holds one amount-paid and tax-withheld pair for each month, January through
            // December.
            record.DepositsAndTaxWithheldJanuaryAmountPaid = informativeModel.Part2.January.AmountPaid;
            record.DepositsAndTaxWithheldJanuaryTaxWithheld = informativeModel.Part2.January.TaxWithheld;
            record.DepositsAndTaxWithheldFebruaryAmountPaid = informativeModel.Part2.February.AmountPaid;
            record.DepositsAndTaxWithheldFebruaryTaxWithheld = informativeModel.Part2.February.TaxWithheld;
            record.DepositsAndTaxWithheldMarchAmountPaid = informativeModel.Part2.March.AmountPaid;
            record.DepositsAndTaxWithheldMarchTaxWithheld = informativeModel.Part2.March.TaxWithheld;
            record.DepositsAndTaxWithheldAprilAmountPaid = informativeModel.Part2.April.AmountPaid;
            record.DepositsAndTaxWithheldAprilTaxWithheld = informativeModel.Part2.April.TaxWithheld;
            record.DepositsAndTaxWithheldMayAmountPaid = informativeModel.Part2.May.AmountPaid;
            record.DepositsAndTaxWithheldMayTaxWithheld = informativeModel.Part2.May.TaxWithheld;
            record.DepositsAndTaxWithheldJuneAmountPaid = informativeModel.Part2.June.AmountPaid;
            record.DepositsAndTaxWithheldJuneTaxWithheld = informativeModel.Part2.June.TaxWithheld;
            record.DepositsAndTaxWithheldJulyAmountPaid = informativeModel.Part2.July.AmountPaid;
            record.DepositsAndTaxWithheldJulyTaxWithheld = informativeModel.Part2.July.TaxWithheld;
            record.DepositsAndTaxWithheldAugustAmountPaid = informativeModel.Part2.August.AmountPaid;
            record.DepositsAndTaxWithheldAugustTaxWithheld = informativeModel.Part2.August.TaxWithheld;
            record.DepositsAndTaxWithheldSeptemberAmountPaid = informativeModel.Part2.September.AmountPaid;
            record.DepositsAndTaxWithheldSeptemberTaxWithheld = informativeModel.Part2.September.TaxWithheld;
            record.DepositsAndTaxWithheldOctoberAmountPaid = informativeModel.Part2.October.AmountPaid;
            record.DepositsAndTaxWithheldOctoberTaxWithheld = informativeModel.Part2.October.TaxWithheld;
            record.DepositsAndTaxWithheldNovemberAmountPaid = informativeModel.Part2.November.AmountPaid;
            record.DepositsAndTaxWithheldNovemberTaxWithheld = informativeModel.Part2.November.TaxWithheld;
            record.DepositsAndTaxWithheldDecemberAmountPaid = informativeModel.Part2.December.AmountPaid;
            record.DepositsAndTaxWithheldDecemberTaxWithheld = informativeModel.Part2.December.TaxWithheld;
            // The Dividends106213 entry supplies only its tax withheld, used as a credit here and
            // subtracted on the next line.
            record.DividendsCreditForTaxOrDeemedDividends = informativeModel.Part2.Dividends106213.TaxWithheld;
            // The total withheld after the credit is clamped at zero. For example, 700 withheld
            // with a 200 credit gives 500, and 500 withheld with a 700 credit gives 0 rather than
            // -200.
            record.TotalsTaxWithheldAfterTheCreditForTaxOnDeemedDividends = informativeModel.Part2.Total.TaxWithheld - informativeModel.Part2.Dividends106213.TaxWithheld < decimal.Zero ? decimal.Zero:informativeModel.Part2.Total.TaxWithheld - informativeModel.Part2.Dividends106213.TaxWithheld;
            record.TotalsTaxWithheld = informativeModel.Part2.Total.TaxWithheld;
            record.DividendsPreferentialRateSpecialActAmountPaid = informativeModel.Part1.DividendsPreferentialRateSpecialAct.AmountPaid;
            record.DividendsPreferentialRateSpecialActTaxWithheld = informativeModel.Part1.DividendsPreferentialRateSpecialAct.TaxWithheld;
            // Reimbursed expenses and the health-provider payment take only AmountPaid, while the
            // special contribution below takes only TaxWithheld.
            record.ReimbursedExpenses = informativeModel.Part1.ReimbursedExpenses.AmountPaid;
            record.DividendsAct142017AmountPaid = informativeModel.Part1.DividendsAct142017.AmountPaid;
            record.DividendsAct142017TaxWithheld = informativeModel.Part1.DividendsAct142017.TaxWithheld;
            record.ResponsibilityPaymentHealthProviders = informativeModel.Part1.ResponsibilityPaymentHealthProviders.AmountPaid;
            record.SpecialContributionProfessionalAdvisoryAct482013 = informativeModel.Part1.SpecialContributionProfessionalAdvisoryAct482013.TaxWithheld;

            return record;
        }
    }
}
