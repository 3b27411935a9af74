/*
 * Builds one amended 480.6B.1 informative-return e-file for a company and returns it as ASCII
 * bytes. Handle loads the company, the preparer it references and the application year, then calls
 * three private builders, each producing one fixed-width record: submitter, payer and form. The
 * records are written through FileHelpers' MultiRecordEngine in that fixed order. The form builder
 * also asks the bus for totals, either from a saved form or, when there is none, from a summary
 * reducer, and recalculates them before copying each figure across. The handler reads through the
 * session and writes nothing back to it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using FileHelpers;
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Module.PRPay17.Data.FileStructure.Informatives;
using RalmeVia.Module.PRPay17.Data.Reducers;
using RalmeVia.Module.PRPay17.Infrastructure.Calculations;
using RalmeVia.Module.PRPay17.Infrastructure.Helpers.W2;
using RalmeVia.Module.PRPay17.Mappings;
using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Utils.Extensions;
using Raven.Client;
using simplyCQRS.Saga;
using simplyCQRS;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    /// <summary>
    /// Saga handler whose result is the finished file as a byte array; of the saga's data, only
    /// CompanyId, Resubmit and FileType are read.
    /// </summary>
    public class Informative4806B1Amended_CreateEFileSagaHandler : SagaHandler<Informative4806B1Amended_CreateEFileSaga, byte[]>
    {
        /// <summary>
        /// Document session used to resolve the company key and to load the company and preparer
        /// documents; the handler only reads through it.
        /// </summary>
        private readonly IDocumentSession _session;
        
        /// <summary>
        /// The session comes from the caller and is kept for the handler's lifetime, so every
        /// Handle call and every builder loads through this same session.
        /// </summary>
        public Informative4806B1Amended_CreateEFileSagaHandler(IDocumentSession session)
        {
            _session = session;
        }

        /// <summary>
        /// Resolves the company, requires a preparer reference, builds the three records in order
        /// and serialises them. All records are built before anything is written, so an exception
        /// in any builder leaves no output at all.
        /// </summary>
        public override byte[] Handle(Informative4806B1Amended_CreateEFileSaga saga)
        {
            // GetStringId turns the saga's CompanyId into the Company document key that Load
            // expects.
            string companyId = _session.GetStringId<Company>(saga.CompanyId);
            var company = _session.Load<Company>(companyId);
            // The application query supplies the tax year stamped on both the payer record and the
            // form record.
            var application = Bus.Query<Application>(new ApplicationQuery());



            // The submitter and payer records are built from preparer data, so a missing, empty or
            // whitespace-only preparer reference stops the file before any record is made.
            if (string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Preparer))
                throw new Exception("Missing Preparer Info");

            // This preparer instance goes only to the payer record; the submitter builder loads
            // its own copy by the same reference.
            var preparer = _session.Load<Preparer>(company.AnnualInformation.InformativeReturns.Preparer);

            // Records are held as object so records of different types can share one list; the
            // engine chooses each record's layout from its runtime type.
            List<object> objects = new List<object>();
            // Only these three record types are registered, so a new record type must be added
            // here as well as to the list.
            var engine = new MultiRecordEngine(typeof (I480SURecordStructure), typeof(I480PARecordStructure),typeof (I4806B1_RecordStructure) );
            
            // Records are written in list order: the submitter record first, the payer record
            // second and the form record last.
            objects.Add(GetI480SURecord(company , saga.Resubmit));
            objects.Add(GetI480PARecord(company , preparer , application.Year));
            // The reason for change is the same fixed text on every call; the file type only
            // decides the document type inside the builder.
            objects.Add(Get4806B1Record(company, application.Year, saga.FileType, "Correcciones"));
            

            // The stream lives only in memory; ToArray returns its whole content whatever the
            // current position is.
            MemoryStream strean = new MemoryStream();
            // With ASCII encoding, any character outside the ASCII range is written as '?'.
            StreamWriter writer = new StreamWriter(strean ,System.Text.Encoding.ASCII);
            engine.WriteStream(writer, objects);
            // StreamWriter buffers its output; without this Flush the last bytes would still sit
            // in the writer and ToArray would return a truncated file.
            writer.Flush();

            return strean.ToArray();
        }   

        /// <summary>
        /// Retrieves an <see cref="I480SURecordStructure"/> instance of the provided <see cref="Company"/>
        /// </summary>
        /// <param name="company">The specified <see cref="Company"/></param>
        /// <param name="resubmit">Is resubmission</param>
        /// <returns>The <see cref="I480SURecordStructure"/> instance</returns>
        private I480SURecordStructure GetI480SURecord(Company company, bool resubmit)
        {
            // Loads the preparer by the same reference Handle already checked, because this
            // builder is not handed Handle's instance.
            var preparer = _session.Load<Preparer>(company.AnnualInformation.InformativeReturns.Preparer);
            var informativesContact = MiscHelpers.GetInformativesContact(company, true);
            // Company name and address come from the informative-returns address and are
            // uppercased; submitter fields come from the preparer's physical address. The
            // submitter name is "FIRST LAST", or "FIRST LAST-SECOND" when a second last name is
            // present, so first "x", last "y", second "z" gives "X Y-Z".
            var record = new I480SURecordStructure
            {
                SubmitterEin = company.EIN,
                ResubIndicator = (resubmit ? "1" : "0"),
                CompanyName = company.Name.ReplaceSpecialCharacters().ToUpper(),
                CompanyAddressLine1 =
                    company.AnnualInformation.InformativeReturns.Address.Street
                        .ReplaceSpecialCharacters().ToUpper(),
                CompanyAddressLine2 =
                    company.AnnualInformation.InformativeReturns.Address.Urbanization.
                        ReplaceSpecialCharacters().ToUpper(),
                CompanyCity = company.AnnualInformation.InformativeReturns.Address.City.ReplaceSpecialCharacters().ToUpper(),
                CompanyState = company.AnnualInformation.InformativeReturns.Address.State.ToUpper(),
                CompanyZip = company.AnnualInformation.InformativeReturns.Address.Zip,
                SubmitterName = string.Format("{0} {1}{2}{3}",
                                              preparer.FirstName.ReplaceSpecialCharacters().ToUpper(),
                                              preparer.LastName.ReplaceSpecialCharacters().ToUpper(),
                                              !string.IsNullOrWhiteSpace(preparer.SecondLastName) ? "-" : string.Empty,
                                              !string.IsNullOrWhiteSpace(preparer.SecondLastName) ? preparer.SecondLastName.ReplaceSpecialCharacters().ToUpper() : string.Empty),
                SubmitterAddressLine1 = preparer.PINS.PhysicalAddress.Street.ToEfileStreetAddressLine(),
                SubmitterAddressLine2 = preparer.PINS.PhysicalAddress.Urbanization.ToEfileStreetAddressLine(),
                SubmitterCity = preparer.PINS.PhysicalAddress.City.ReplaceSpecialCharacters(),
                SubmitterState = preparer.PINS.PhysicalAddress.State,
                SubmitterZipCode = preparer.PINS.PhysicalAddress.Zip,
                ContactName = informativesContact.CompleteName.ReplaceSpecialCharacters(),
                ContactPhoneNumber = informativesContact.MainPhone,
                ContactEmail = informativesContact.Email,
                ContactFax = informativesContact.Fax,
                PreferredContactMethod = "2"
            };

            // The zip must have at least five characters after trimming, because the Substring(0,
            // 5) below needs them.
            record.CompanyZip = record.CompanyZip.Trim();

            // The extension is read before the zip is cut to five characters; swapping the two
            // steps would always leave the extension empty. For example, "009261234" gives zip
            // "00926" and extension "1234", and "00926-1234" gives extension "-1234".
            record.CompanyZipExt = record.CompanyZip.Length > 5 ? record.CompanyZip.Substring(5, record.CompanyZip.Length - 5) : string.Empty;
            record.CompanyZip = record.CompanyZip.Substring(0, 5);

            // The submitter zip gets the same trim-and-split, with the same five-character
            // requirement.
            record.SubmitterZipCode = record.SubmitterZipCode.Trim();
            record.SubmitterZipCodeExt = record.SubmitterZipCode.Length > 5 ? record.SubmitterZipCode.Substring(5, record.SubmitterZipCode.Length - 5) : string.Empty;
            // Cuts the submitter zip to its first five characters only after its extension has
            // been taken.
            record.SubmitterZipCode = record.SubmitterZipCode.Substring(0, 5);

            return record;
        }


        /// <summary>
        /// Retrieves an <see cref="I480PARecordStructure"/> instance of the provided <see cref="Company"/>
        /// </summary>
        /// <param name="company">The specified <see cref="Company"/></param>
        /// <param name="preparer">The <see cref="Preparer"/> of the informative returns</param>
        /// <param name="year">year</param>
        /// <returns>The <see cref="I480PARecordStructure"/> instance</returns>
        private I480PARecordStructure GetI480PARecord(Company company, Preparer preparer, string year)
        {
            // Only the contact's email is used in this record.
            var informativesContact = MiscHelpers.GetInformativesContact(company, true);

            // PreparerCode is "1" only for a company-type preparer and empty for every other type.
            // A blank zip becomes "00000"; any other zip is trimmed and left-padded with zeros, so
            // "926" becomes "00926".
            var record = new I480PARecordStructure
                {
                    TaxYear = year,
                    PreparerCode = (preparer.PreparerType == PreparerType.Company) ? "1" : string.Empty,
                    EmployerEin = company.EIN,
                    FormType = "3",
                    FileType = "E",
                    EmployerPostalZip = string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Address.Zip) ? string.Empty.PadLeft(5, '0') : company.AnnualInformation.InformativeReturns.Address.Zip.Trim().PadLeft(5, '0'),
                    EmployerName = company.AnnualInformation.InformativeReturns.CompanyName.ReplaceSpecialCharacters(),
                    EmployerPostalAddressLine1 = company.AnnualInformation.InformativeReturns.Address.Street.ReplaceSpecialCharacters().ToUpper(),
                    EmployerPostalAddressLine2 = company.AnnualInformation.InformativeReturns.Address.Urbanization.ReplaceSpecialCharacters().ToUpper(),
                    EmployerPostalCity = company.AnnualInformation.InformativeReturns.Address.City.ReplaceSpecialCharacters().ToUpper(),
                    EmployerPostalState = company.AnnualInformation.InformativeReturns.Address.State.ToUpper(),
                    ContactEmail = informativesContact.Email


                };



            // Because of the padding the value always has at least five characters, so
            // Substring(0, 5) cannot fail here.
            string zip = record.EmployerPostalZip.Trim();
            record.EmployerPostalZip = zip.Substring(0, 5);
            // "009261234" gives extension "1234"; unlike in the form record, a missing extension
            // stays empty here rather than becoming "0000".
            record.EmployerPostalZipExt = zip.Length > 5 ? zip.Substring(5, zip.Length - 5) : string.Empty;

            return record;
        }


        /// <summary>
        /// Builds the 480.6B.1 form record from company identification fields and from a
        /// recalculated totals model. DocumentType is "O" only when fileType is exactly "O"; any
        /// other value, null included, gives "A". Unlike the other two records, its addresses come
        /// from the company's postal and physical addresses, and the agent name and business name
        /// both use the informative-returns company name.
        /// </summary>
        private I4806B1_RecordStructure Get4806B1Record(Company company , string year , string  fileType, string amendedReason)
        {
            // Both zips follow the same rule as in the payer record: blank becomes "00000", and
            // anything else is trimmed and left-padded to at least five characters.
            var i4806B1 = new I4806B1_RecordStructure
{
    DocumentType = fileType == "O" ? "O" : "A",
    ReasonForChange = amendedReason,
    FormType = "8",
    TaxYear =  year,
    WithholdingAgentEin = company.EIN,
    WithholdingAgentName = company.AnnualInformation.InformativeReturns.CompanyName.ReplaceSpecialCharacters().ToUpper(),
    WithholdingAgentBusinessName = company.AnnualInformation.InformativeReturns.CompanyName.ReplaceSpecialCharacters().ToUpper(),
    WithholdingAgentPhone = company.Phone,
    WithholdingAgentPostalZip = string.IsNullOrWhiteSpace(company.PostalAddress.Zip) ? string.Empty.PadLeft(5, '0') : company.PostalAddress.Zip.Trim().PadLeft(5, '0'),
    WithholdingAgentPostalAddressLine1 = company.PostalAddress.Street.ReplaceSpecialCharacters().ToUpper(),
    WithholdingAgentPostalAddressLine2 = company.PostalAddress.Urbanization.ReplaceSpecialCharacters().ToUpper(),
    WithholdingAgentPostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper(),
    WithholdingAgentPostalState = company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper(),
    WithholdingAgentPhysicalZip = string.IsNullOrWhiteSpace(company.PhysicalAddress.Zip) ? string.Empty.PadLeft(5, '0') : company.PhysicalAddress.Zip.Trim().PadLeft(5, '0'),
    WithholdingAgentPhysicalAddressLine1 = company.PhysicalAddress.Street.ReplaceSpecialCharacters().ToUpper(),
    WithholdingAgentPhysicalAddressLine2 = company.PhysicalAddress.Urbanization.ReplaceSpecialCharacters().ToUpper(),
    WithholdingAgentPhysicalCity = company.PhysicalAddress.City.ReplaceSpecialCharacters().ToUpper(),
    WithholdingAgentPhysicalState = company.PhysicalAddress.State.ReplaceSpecialCharacters().ToUpper(),
    WithholdingAgentEmail = company.Email
    
};

            // The padding guarantees five characters, so the split cannot fail. The extension is
            // left-padded to four digits, so "0092612" gives zip "00926" and extension "0012", and
            // a bare five-digit zip gives "0000"; this field is never empty.
            string postalZip = i4806B1.WithholdingAgentPostalZip;
            i4806B1.WithholdingAgentPostalZip = postalZip.Substring(0, 5);
            i4806B1.WithholdingAgentPostalZipExt = postalZip.Length > 5 ? postalZip.Substring(5, postalZip.Length - 5).PadLeft(4, '0') : "0000";

            // The physical zip is split by the same rule, so "00926" gives zip "00926" and
            // extension "0000".
            string physicalZip = i4806B1.WithholdingAgentPhysicalZip;
            i4806B1.WithholdingAgentPhysicalZip = physicalZip.Substring(0, 5);
            i4806B1.WithholdingAgentPhysicalZipExt = physicalZip.Length > 5 ? physicalZip.Substring(5, physicalZip.Length - 5).PadLeft(4, '0') : "0000";


            // Uses the company's saved 480.6B.1 form if there is one; a null result means there is
            // none.
            var result = Bus.Query<I480_6B1>(new I480_6B1Query { CompanyId = company.Id });
            var calculate = new CalculateInformative4806B1();

            if (result == null)
            {
                // Without a saved form, the totals come from the summary reducer and are mapped
                // into the same I480_6B1 shape, so both paths feed one calculation.
                var summary = Bus.Query<Informative4806B1SummaryReducer.Result>(new Informative4806B1SummaryQuery { CompanyId = company .Id});
                result =  InformativeMapping.Map6B1FromReducer(summary);
            }
         
           // The result is mapped to the newer model and passed through CalculateTotals; every
           // figure below is read from what that returns, not from the saved form directly.
           I480_6B1NewModel model =            
           calculate.CalculateTotals(AutoMapper.Mapper.Map<I480_6B1NewModel>(result));

           // Each Part 1 category supplies seven figures: amount paid, credit from previous year,
           // tax deposited, tax withheld, balance due, adjusted total tax withheld (written to the
           // "AfterAdjusment" field) and tax deposited in excess.
           i4806B1.SvcRendByIndAmountPaid = model.Part1.ServicesRenderedByIndividuals.AmountPaid;
           i4806B1.SvcRendByIndCreditFromPreviousYear = model.Part1.ServicesRenderedByIndividuals.CreditFromPreviousYear;
           i4806B1.SvcRendByIndTaxDeposited = model.Part1.ServicesRenderedByIndividuals.TaxDeposited;
           i4806B1.SvcRendByIndTaxWithheld = model.Part1.ServicesRenderedByIndividuals.TaxWithheld;
           i4806B1.SvcRendByIndBalanceDue = model.Part1.ServicesRenderedByIndividuals.BalanceDue;
           i4806B1.SvcRendByIndTaxWithheldAfterAdjusment = model.Part1.ServicesRenderedByIndividuals.AdjustedTotalTaxWithheld;
           i4806B1.SvcRendByIndTaxDepositedInExcess = model.Part1.ServicesRenderedByIndividuals.TaxDepositedInExcess;
           // The corporations-and-partnerships category copies the same seven figures as the
           // individuals category.
           i4806B1.SvcRendByCorpAndPartnAmountPaid = model.Part1.ServicesRenderedByCorporationsAndPartnership.AmountPaid;
           i4806B1.SvcRendByCorpAndPartnCreditFromPreviousYear = model.Part1.ServicesRenderedByCorporationsAndPartnership.CreditFromPreviousYear;
           i4806B1.SvcRendByCorpAndPartnTaxDeposited = model.Part1.ServicesRenderedByCorporationsAndPartnership.TaxDeposited;
           i4806B1.SvcRendByCorpAndPartnTaxWithheld = model.Part1.ServicesRenderedByCorporationsAndPartnership.TaxWithheld;
           i4806B1.SvcRendByCorpAndPartnBalanceDue = model.Part1.ServicesRenderedByCorporationsAndPartnership.BalanceDue;
           i4806B1.SvcRendByCorpAndPartnTaxWithheldAfterAdjusment = model.Part1.ServicesRenderedByCorporationsAndPartnership.AdjustedTotalTaxWithheld;
           i4806B1.SvcRendByCorpAndPartnTaxDepositedInExcess = model.Part1.ServicesRenderedByCorporationsAndPartnership.TaxDepositedInExcess;
           // Judicial or extrajudicial indemnification: the same seven figures.
           i4806B1.JudicialOrExtIndemAmountPaid = model.Part1.JudicialOrExtrajudicialIndemnification.AmountPaid;
           i4806B1.JudicialOrExtIndemCreditFromPreviousYear = model.Part1.JudicialOrExtrajudicialIndemnification.CreditFromPreviousYear;
           i4806B1.JudicialOrExtIndemTaxDeposited = model.Part1.JudicialOrExtrajudicialIndemnification.TaxDeposited;
           i4806B1.JudicialOrExtIndemTaxWithheld = model.Part1.JudicialOrExtrajudicialIndemnification.TaxWithheld;
           i4806B1.JudicialOrExtIndemBalanceDue = model.Part1.JudicialOrExtrajudicialIndemnification.BalanceDue;
           i4806B1.JudicialOrExtIndemTaxWithheldAfterAdjusment = model.Part1.JudicialOrExtrajudicialIndemnification.AdjustedTotalTaxWithheld;
           i4806B1.JudicialOrExtIndemTaxDepositedInExcess = model.Part1.JudicialOrExtrajudicialIndemnification.TaxDepositedInExcess;
           // Interest under section 1023_04: the same seven figures, in the same order.
           i4806B1.InterestUnderSection1023_04AmountPaid = model.Part1.InterestUnderSection1023_04.AmountPaid;
           i4806B1.InterestUnderSection1023_04CreditFromPreviousYear = model.Part1.InterestUnderSection1023_04.CreditFromPreviousYear;
           i4806B1.InterestUnderSection1023_04TaxDeposited = model.Part1.InterestUnderSection1023_04.TaxDeposited;
           i4806B1.InterestUnderSection1023_04TaxWithheld = model.Part1.InterestUnderSection1023_04.TaxWithheld;
           i4806B1.InterestUnderSection1023_04BalanceDue = model.Part1.InterestUnderSection1023_04.BalanceDue;
           i4806B1.InterestUnderSection1023_04TaxWithheldAfterAdjusment = model.Part1.InterestUnderSection1023_04.AdjustedTotalTaxWithheld;
           i4806B1.InterestUnderSection1023_04TaxDepositedInExcess = model.Part1.InterestUnderSection1023_04.TaxDepositedInExcess;
           // The 15% dividends category: the same seven figures; its deemed-dividends credit is
           // copied separately further down.
           i4806B1.DividendsSubjectTo15PrcAmountPaid = model.Part1.DividendsWithhold15.AmountPaid;
           i4806B1.DividendsSubjectTo15PrcCreditFromPreviousYear = model.Part1.DividendsWithhold15.CreditFromPreviousYear;
           i4806B1.DividendsSubjectTo15PrcTaxDeposited = model.Part1.DividendsWithhold15.TaxDeposited;
           i4806B1.DividendsSubjectTo15PrcTaxWithheld = model.Part1.DividendsWithhold15.TaxWithheld;
           i4806B1.DividendsSubjectTo15PrcBalanceDue = model.Part1.DividendsWithhold15.BalanceDue;
           i4806B1.DividendsSubjectTo15PrcTaxWithheldAfterAdjusment = model.Part1.DividendsWithhold15.AdjustedTotalTaxWithheld;
           i4806B1.DividendsSubjectTo15PrcTaxDepositedInExcess = model.Part1.DividendsWithhold15.TaxDepositedInExcess;
           // Dividends from industrial development income: the same seven figures.
           i4806B1.DividendsFromIndustrialDevIncAmountPaid = model.Part1.DividendsFromIndustrialDevelopmentIncome.AmountPaid;
           i4806B1.DividendsFromIndustrialDevIncCreditFromPreviousYear = model.Part1.DividendsFromIndustrialDevelopmentIncome.CreditFromPreviousYear;
           i4806B1.DividendsFromIndustrialDevIncTaxDeposited =    model.Part1.DividendsFromIndustrialDevelopmentIncome.TaxDeposited;
           i4806B1.DividendsFromIndustrialDevIncTaxWithheld =   model.Part1.DividendsFromIndustrialDevelopmentIncome.TaxWithheld;
           i4806B1.DividendsFromIndustrialDevIncBalanceDue = model.Part1.DividendsFromIndustrialDevelopmentIncome.BalanceDue;
           i4806B1.DividendsFromIndustrialDevIncTaxWithheldAfterAdjusment   = model.Part1.DividendsFromIndustrialDevelopmentIncome.AdjustedTotalTaxWithheld;
           i4806B1.DividendsFromIndustrialDevIncTaxDepositedInExcess  =  model.Part1.DividendsFromIndustrialDevelopmentIncome.TaxDepositedInExcess;
           // Interest under section 1023_05b: the same seven figures.
           i4806B1.InterestUnderSection1023_05bAmountPaid =    model.Part1.InterestUnderSection1023_05b.AmountPaid;
           i4806B1.InterestUnderSection1023_05bCreditFromPreviousYear =  model.Part1.InterestUnderSection1023_05b.CreditFromPreviousYear;
           i4806B1.InterestUnderSection1023_05bTaxDeposited = model.Part1.InterestUnderSection1023_05b.TaxDeposited;
           i4806B1.InterestUnderSection1023_05bTaxWithheld =  model.Part1.InterestUnderSection1023_05b.TaxWithheld;
           i4806B1.InterestUnderSection1023_05bBalanceDue =  model.Part1.InterestUnderSection1023_05b.BalanceDue;
           i4806B1.InterestUnderSection1023_05bTaxWithheldAfterAdjusment =  model.Part1.InterestUnderSection1023_05b.AdjustedTotalTaxWithheld;
           i4806B1.InterestUnderSection1023_05bTaxDepositedInExcess   =  model.Part1.InterestUnderSection1023_05b.TaxDepositedInExcess;
           // The sports compensation category is written to the SportsTeams fields.
           i4806B1.SportsTeamsAmountPaid  = model.Part1.CompensationPaidSport.AmountPaid;
           i4806B1.SportsTeamsCreditFromPreviousYear =   model.Part1.CompensationPaidSport.CreditFromPreviousYear;
           i4806B1.SportsTeamsTaxDeposited   =   model.Part1.CompensationPaidSport.TaxDeposited;
           i4806B1.SportsTeamsTaxWithheld =   model.Part1.CompensationPaidSport.TaxWithheld;
           i4806B1.SportsTeamsBalanceDue =   model.Part1.CompensationPaidSport.BalanceDue;
           i4806B1.SportsTeamsTaxWithheldAfterAdjusment =   model.Part1.CompensationPaidSport.AdjustedTotalTaxWithheld;
           i4806B1.SportsTeamsTaxDepositedInExcess =   model.Part1.CompensationPaidSport.TaxDepositedInExcess;
           // Other payments: the same seven figures.
           i4806B1.OtherPaymentsAmountPaid =   model.Part1.OtherPayments.AmountPaid;
           i4806B1.OtherPaymentsCreditFromPreviousYear =   model.Part1.OtherPayments.CreditFromPreviousYear;
           i4806B1.OtherPaymentsTaxDeposited =   model.Part1.OtherPayments.TaxDeposited;
           i4806B1.OtherPaymentsTaxWithheld =   model.Part1.OtherPayments.TaxWithheld;
           i4806B1.OtherPaymentsBalanceDue =   model.Part1.OtherPayments.BalanceDue;
           i4806B1.OtherPaymentsTaxWithheldAfterAdjusment =   model.Part1.OtherPayments.AdjustedTotalTaxWithheld;
           i4806B1.OtherPaymentsTaxDepositedInExcess =   model.Part1.OtherPayments.TaxDepositedInExcess;
           // The Part 1 total carries only amount paid, tax deposited and tax withheld; no credit,
           // balance or adjusted figures are written for it.
           i4806B1.TotalAmountPaid = model.Part1.Total.AmountPaid;
           i4806B1.TotalTaxDeposited = model.Part1.Total.TaxDeposited;
           i4806B1.TotalTaxWithheld = model.Part1.Total.TaxWithheld;
           // Part 2 has one row per month, January to December, each with amount paid, tax
           // withheld, tax deposited and a difference.
           i4806B1.DepositsAndTaxWithheldJanuaryAmountPaid = model.Part2.January.AmountPaid;
           i4806B1.DepositsAndTaxWithheldJanuaryTaxWithheld = model.Part2.January.TaxWithheld;
           i4806B1.DepositsAndTaxWithheldJanuaryTaxDeposited = model.Part2.January.TaxDeposited;
           // Only the monthly difference goes through SetHaciendaDifference; the other three
           // monthly amounts are copied unchanged.
           i4806B1.DepositsAndTaxWithheldJanuaryDifference = model.Part2.January.Difference.SetHaciendaDifference();
           i4806B1.DepositsAndTaxWithheldFebruaryAmountPaid = model.Part2.February.AmountPaid;
           i4806B1.DepositsAndTaxWithheldFebruaryTaxWithheld = model.Part2.February.TaxWithheld;
           i4806B1.DepositsAndTaxWithheldFebruaryTaxDeposited = model.Part2.February.TaxDeposited;
           i4806B1.DepositsAndTaxWithheldFebruaryDifference = model.Part2.February.Difference.SetHaciendaDifference();
           i4806B1.DepositsAndTaxWithheldMarchAmountPaid = model.Part2.March.AmountPaid;
           i4806B1.DepositsAndTaxWithheldMarchTaxWithheld = model.Part2.March.TaxWithheld;
           i4806B1.DepositsAndTaxWithheldMarchTaxDeposited = model.Part2.March.TaxDeposited;
           i4806B1.DepositsAndTaxWithheldMarchDifference = model.Part2.March.Difference.SetHaciendaDifference();
           i4806B1.DepositsAndTaxWithheldAprilAmountPaid = model.Part2.April.AmountPaid;
           i4806B1.DepositsAndTaxWithheldAprilTaxWithheld = model.Part2.April.TaxWithheld;
           i4806B1.DepositsAndTaxWithheldAprilTaxDeposited = model.Part2.April.TaxDeposited;
           i4806B1.DepositsAndTaxWithheldAprilDifference = model.Part2.April.Difference.SetHaciendaDifference();
           i4806B1.DepositsAndTaxWithheldMayAmountPaid = model.Part2.May.AmountPaid;
           i4806B1.DepositsAndTaxWithheldMayTaxWithheld = model.Part2.May.TaxWithheld;
           i4806B1.DepositsAndTaxWithheldMayTaxDeposited = model.Part2.May.TaxDeposited;
           i4806B1.DepositsAndTaxWithheldMayDifference = model.Part2.May.Difference.SetHaciendaDifference();
           i4806B1.DepositsAndTaxWithheldJuneAmountPaid = model.Part2.June.AmountPaid;
           i4806B1.DepositsAndTaxWithheldJuneTaxWithheld = model.Part2.June.TaxWithheld;
           i4806B1.DepositsAndTaxWithheldJuneTaxDeposited = model.Part2.June.TaxDeposited;
           i4806B1.DepositsAndTaxWithheldJuneDifference =  model.Part2.June.Difference.SetHaciendaDifference();
           i4806B1.DepositsAndTaxWithheldJulyAmountPaid = model.Part2.July.AmountPaid;
           i4806B1.DepositsAndTaxWithheldJulyTaxWithheld =  model.Part2.July.TaxWithheld;
           i4806B1.DepositsAndTaxWithheldJulyTaxDeposited = model.Part2.July.TaxDeposited;
           i4806B1.DepositsAndTaxWithheldJulyDifference =  model.Part2.July.Difference.SetHaciendaDifference();
           i4806B1.DepositsAndTaxWithheldAugustAmountPaid =   model.Part2.August.AmountPaid;
           i4806B1.DepositsAndTaxWithheldAugustTaxWithheld  =  model.Part2.August.TaxWithheld;
           i4806B1.DepositsAndTaxWithheldAugustTaxDeposited = model.Part2.August.TaxDeposited;
           i4806B1.DepositsAndTaxWithheldAugustDifference =   model.Part2.August.Difference.SetHaciendaDifference();
           i4806B1.DepositsAndTaxWithheldSeptemberAmountPaid  = model.Part2.September.AmountPaid;
           i4806B1.DepositsAndTaxWithheldSeptemberTaxWithheld =  model.Part2.September.TaxWithheld;
           i4806B1.DepositsAndTaxWithheldSeptemberTaxDeposited = model.Part2.September.TaxDeposited;
           i4806B1.DepositsAndTaxWithheldSeptemberDifference = model.Part2.September.Difference.SetHaciendaDifference();
           i4806B1.DepositsAndTaxWithheldOctoberAmountPaid =  model.Part2.October.AmountPaid;
           i4806B1.DepositsAndTaxWithheldOctoberTaxWithheld =  model.Part2.October.TaxWithheld;
           i4806B1.DepositsAndTaxWithheldOctoberTaxDeposited = model.Part2.October.TaxDeposited;
           i4806B1.DepositsAndTaxWithheldOctoberDifference =  model.Part2.October.Difference.SetHaciendaDifference();
           i4806B1.DepositsAndTaxWithheldNovemberAmountPaid = model.Part2.November.AmountPaid;
           i4806B1.DepositsAndTaxWithheldNovemberTaxWithheld = model.Part2.November.TaxWithheld;
           i4806B1.DepositsAndTaxWithheldNovemberTaxDeposited = model.Part2.November.TaxDeposited;
           i4806B1.DepositsAndTaxWithheldNovemberDifference =  model.Part2.November.Difference.SetHaciendaDifference();
           i4806B1.DepositsAndTaxWithheldDecemberAmountPaid =  model.Part2.December.AmountPaid;
           i4806B1.DepositsAndTaxWithheldDecemberTaxWithheld = model.Part2.December.TaxWithheld;
           i4806B1.DepositsAndTaxWithheldDecemberTaxDeposited = model.Part2.December.TaxDeposited;
           i4806B1.DepositsAndTaxWithheldDecemberDifference =  model.Part2.December.Difference.SetHaciendaDifference();
           // The to-be-paid and to-be-credited totals come from the Part 2 total, not from Part 1.
           i4806B1.TotalsAmountToBePaid =  model.Part2.Total.ToBePaid;
           i4806B1.TotalsAmountToBeCredited =  model.Part2.Total.ToBeCredited;
           // The deemed-dividends credit is taken from the 15% dividends category of Part 1,
           // although it is assigned among the Part 2 totals.
           i4806B1.DividendsCreditForTaxOrDeemedDividends =  model.Part1.DividendsWithhold15.CreditFromDeemedDividends;
           // The Part 2 totals for amount paid, tax withheld and tax deposited are kept apart from
           // the Part 1 totals written earlier.
           i4806B1.TotalsAmountPaid =  model.Part2.Total.AmountPaid;
           i4806B1.TotalsTaxWithheld =  model.Part2.Total.TaxWithheld;
           i4806B1.TotalsTaxDeposited =  model.Part2.Total.TaxDeposited;
           // The preferential-rate special-act dividends category: the same seven Part 1 figures.
           i4806B1.DividendsPreferentialRateSpecialActAmountPaid =   model.Part1.DividendsPreferentialRateSpecialAct.AmountPaid;
           i4806B1.DividendsPreferentialRateSpecialActCreditFromPreviousYear =   model.Part1.DividendsPreferentialRateSpecialAct.CreditFromPreviousYear;
           i4806B1.DividendsPreferentialRateSpecialActTaxDeposited =   model.Part1.DividendsPreferentialRateSpecialAct.TaxDeposited;
           i4806B1.DividendsPreferentialRateSpecialActTaxWithheld =   model.Part1.DividendsPreferentialRateSpecialAct.TaxWithheld;
           i4806B1.DividendsPreferentialRateSpecialActBalanceDue =   model.Part1.DividendsPreferentialRateSpecialAct.BalanceDue;
           i4806B1.DividendsPreferentialRateSpecialActTaxWithheldAfterAdjusment =   model.Part1.DividendsPreferentialRateSpecialAct.AdjustedTotalTaxWithheld;
           i4806B1.DividendsPreferentialRateSpecialActTaxDepositedInExcess =   model.Part1.DividendsPreferentialRateSpecialAct.TaxDepositedInExcess;
           // Only the two services categories have an expenses figure; no other category writes
           // one.
           i4806B1.IndividualExpenses =   model.Part1.ServicesRenderedByIndividuals.Expenses;
           i4806B1.CorporationExpenses = model.Part1.ServicesRenderedByCorporationsAndPartnership.Expenses;
           // Act 14-2017 dividends: the same seven figures, the last category copied.
           i4806B1.DividendsAct142017AmountPaid = model.Part1.DividendsAct142017.AmountPaid;
           i4806B1.DividendsAct142017CreditFromPreviousYear = model.Part1.DividendsAct142017.CreditFromPreviousYear;
           i4806B1.DividendsAct142017TaxDeposited = model.Part1.DividendsAct142017.TaxDeposited;
           i4806B1.DividendsAct142017TaxWithheld = model.Part1.DividendsAct142017.TaxWithheld;
           i4806B1.DividendsAct142017BalanceDue = model.Part1.DividendsAct142017.BalanceDue;
           i4806B1.DividendsAct142017TaxWithheldAfterAdjusment = model.Part1.DividendsAct142017.AdjustedTotalTaxWithheld;
           i4806B1.DividendsAct142017TaxDepositedInExcess = model.Part1.DividendsAct142017.TaxDepositedInExcess;




            // Returns the form record with identification, zip splits and every totals field
            // filled in.
            return i4806B1;
        }


    }
}
