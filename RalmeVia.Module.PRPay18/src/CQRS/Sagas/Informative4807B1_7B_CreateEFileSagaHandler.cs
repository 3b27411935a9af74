/*
 * Builds an ASCII electronic file for a company's informative return and returns its bytes. Handle
 * loads the company and the preparer named in its informative-return settings, stops early when no
 * preparer is set, and then asks three private builders for one record each. A FileHelpers
 * multi-record engine writes the records in list order, so the I480SU record is the first line,
 * the I480PA record the second and the form record the last. The form record's totals come from
 * bus queries, and one IDocumentSession is shared for loading the Company and Preparer documents.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using AutoMapper;
using FileHelpers;
using RalmeVia.Data;
using RalmeVia.Module.PRPay18.CQRS.Queries;
using RalmeVia.Module.PRPay18.Data.Entities;
using RalmeVia.Module.PRPay18.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay18.Data.FileStructure.Informatives;
using RalmeVia.Module.PRPay18.Data.Reducers;
using RalmeVia.Module.PRPay18.Data.Reducers.Common;
using RalmeVia.Module.PRPay18.Infrastructure.Calculations;
using RalmeVia.Module.PRPay18.Infrastructure.Helpers;
using RalmeVia.Module.PRPay18.Infrastructure.Helpers.W2;
using RalmeVia.Module.PRPay18.Mappings;
using RalmeVia.Module.PRPay18.Models;
using RalmeVia.Utils.Extensions;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay18.CQRS.Sagas
{
    /// <summary>
    /// Returns the finished file content as a byte array built in memory; nothing is written to
    /// disk here.
    /// </summary>
    public class Informative4807B1_7B_CreateEFileSagaHandler : SagaHandler<Informative4807B1_7B_CreateEFileSaga, byte[]>
    {
        /// <summary>
        /// Used by Handle and again by GetI480SURecord, which loads the preparer a second time with
        /// the same id.
        /// </summary>
        private readonly IDocumentSession _session;

        public Informative4807B1_7B_CreateEFileSagaHandler(IDocumentSession session)
        {
            _session = session;
        }


        /// <summary>
        /// The preparer check runs before any record is built, because the Load call and every
        /// builder rely on a non-blank preparer id.
        /// </summary>
        public override byte[] Handle(Informative4807B1_7B_CreateEFileSaga saga)
        {
            // The saga's CompanyId is converted with GetStringId, and Load is called with the
            // resulting string key.
            var companyStringId = _session.GetStringId<Company>(saga.CompanyId);
            var company = _session.Load<Company>(companyStringId);
            // Supplies the Year used as TaxYear in the PA record and the form record.
            var application = Bus.Query(new ApplicationQuery());

            // A null, empty or whitespace-only preparer id fails the whole request; no partial
            // bytes are returned.
            if (string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Preparer))
            {
                throw new Exception("Missing Preparer Info");
            }
            var preparer = _session.Load<Preparer>(company.AnnualInformation.InformativeReturns.Preparer);
           
            var records = new List<object>();
            // Every record type added to records must be registered here, since each object is
            // written using the layout of its own type.
            var engine = new MultiRecordEngine(typeof(I480SURecordStructure), typeof(I480PARecordStructure),
                                                typeof(I4807B1_7B_RecordStructure));

            // List order is output line order. "Correcciones" is the fixed reason text, used only
            // when FileType is exactly "A".
            records.Add(GetI480SURecord(company, saga.Resubmit));
            records.Add(GetI480PARecord(company, preparer, application.Year, saga.FileType));
            records.Add(Get4807B17BRecord(company, application.Year, saga.FileType, "Correcciones"));

            // The ASCII encoder writes '?' for any character outside ASCII that the text helpers
            // left in place.
            var stream = new MemoryStream();
            var sw = new StreamWriter(stream, Encoding.ASCII);
            engine.WriteStream(sw, records);
            // Flush moves the writer's buffered text into the MemoryStream; without it ToArray
            // could miss the end of the file.
            sw.Flush();
            
            return stream.ToArray();
        }

        
        /// <summary>
        /// Fills the first record from the company's informative-return address and the preparer's
        /// physical address. Company text is passed through ReplaceSpecialCharacters and
        /// upper-cased.
        /// </summary>
        private I480SURecordStructure GetI480SURecord(Company company, bool resubmit)
        {
            var preparer = _session.Load<Preparer>(company.AnnualInformation.InformativeReturns.Preparer);
            // This contact supplies the name, phone, email and fax set at the end of the record.
            var informativesContact = MiscHelpers.GetInformativesContact(company, true);


            var i480SuRecord = new I480SURecordStructure()
                               {
                                   SubmitterEin = company.EIN,
                                   ResubIndicator = resubmit ? "1" : "0",
                                   PayerIdType = CompanyHelper.GetPayerIdType(company),
                                   CompanyName = CompanyHelper.GetPayerName(company).ReplaceSpecialCharacters().ToUpper()
                               };

            // A blank zip becomes "00000"; otherwise it is trimmed and left-padded with zeros to
            // at least five characters. Example: "921" gives zip "00921" and an empty extension,
            // while "009681234" gives "00968" and extension "1234".
            var zip = string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Address.Zip) ? string.Empty.PadLeft(5, '0') : company.AnnualInformation.InformativeReturns.Address.Zip.Trim().PadLeft(5, '0');

            i480SuRecord.CompanyAddressLine1 = company.AnnualInformation.InformativeReturns.Address.Street.ReplaceSpecialCharacters().ToUpper();
            i480SuRecord.CompanyAddressLine2 = company.AnnualInformation.InformativeReturns.Address.Urbanization.ReplaceSpecialCharacters().ToUpper();
            i480SuRecord.CompanyCity = company.AnnualInformation.InformativeReturns.Address.City.ReplaceSpecialCharacters().ToUpper();
            i480SuRecord.CompanyState = company.AnnualInformation.InformativeReturns.Address.State.ToUpper();
            i480SuRecord.CompanyZip = zip.Substring(0, 5);
            i480SuRecord.CompanyZipExt = zip.Length > 5 ? zip.Substring(5, zip.Length - 5) : string.Empty;
            // Example: first "First", last "Last", second last "Second" gives "FIRST LAST-SECOND";
            // a blank second last name drops both the hyphen and the name, giving "FIRST LAST".
            i480SuRecord.SubmitterName = $"{preparer.FirstName.ReplaceSpecialCharacters().ToUpper()} {preparer.LastName.ReplaceSpecialCharacters().ToUpper()}{(!string.IsNullOrWhiteSpace(preparer.SecondLastName) ? "-" : string.Empty)}{(!string.IsNullOrWhiteSpace(preparer.SecondLastName) ? preparer.SecondLastName.ReplaceSpecialCharacters().ToUpper() : string.Empty)}";
            // The zip variable is reused for the preparer's physical address under the same
            // padding rule.
            zip = string.IsNullOrWhiteSpace(preparer.PINS.PhysicalAddress.Zip) ? string.Empty.PadLeft(5, '0') : preparer.PINS.PhysicalAddress.Zip.Trim().PadLeft(5, '0');

            // Unlike the company fields, submitter address lines go through
            // ToEfileStreetAddressLine, and city and state are not upper-cased.
            i480SuRecord.SubmitterAddressLine1 = preparer.PINS.PhysicalAddress.Street.ToEfileStreetAddressLine();
            i480SuRecord.SubmitterAddressLine2 = preparer.PINS.PhysicalAddress.Urbanization.ToEfileStreetAddressLine();
            i480SuRecord.SubmitterCity = preparer.PINS.PhysicalAddress.City.ReplaceSpecialCharacters();
            i480SuRecord.SubmitterState = preparer.PINS.PhysicalAddress.State;
            i480SuRecord.SubmitterZipCode = zip.Substring(0, 5);
            i480SuRecord.SubmitterZipCodeExt = zip.Length > 5 ? zip.Substring(5, zip.Length - 5) : string.Empty;

            i480SuRecord.ContactName = informativesContact.CompleteName.ReplaceSpecialCharacters();
            i480SuRecord.ContactPhoneNumber = informativesContact.MainPhone;
            i480SuRecord.ContactEmail = informativesContact.Email;
            i480SuRecord.ContactFax = informativesContact.Fax;
            i480SuRecord.PreferredContactMethod = "2";

            return i480SuRecord;
        }


        /// <summary>
        /// Fills the second record from the company's informative-return address; year and file
        /// type are passed through from Handle unchanged.
        /// </summary>
        private I480PARecordStructure GetI480PARecord(Company company, Preparer preparer, string year, string fileType)
        {
            var informativesContact = MiscHelpers.GetInformativesContact(company, true);
            var i480PaRecord = new I480PARecordStructure { TaxYear = year };

            // Only a preparer of type Company gets "1"; every other preparer type leaves the code
            // empty.
            i480PaRecord.PreparerCode = preparer.PreparerType == Data.Enums.PreparerType.Company ? "1" : string.Empty;
            i480PaRecord.PayerIdType = CompanyHelper.GetPayerIdType(company);
            i480PaRecord.EmployerEin = company.EIN;
            i480PaRecord.FormType = "7";
            i480PaRecord.FileType = fileType;
            var zip = string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Address.Zip) ? string.Empty.PadLeft(5, '0') : company.AnnualInformation.InformativeReturns.Address.Zip.Trim().PadLeft(5, '0');

            // This name comes from the GetPayerName overload that also takes the
            // informative-return settings, and unlike the other name fields it is not passed
            // through ReplaceSpecialCharacters or ToUpper.
            i480PaRecord.EmployerName = CompanyHelper.GetPayerName(company, company.AnnualInformation.InformativeReturns);
            i480PaRecord.EmployerPostalAddressLine1 = company.AnnualInformation.InformativeReturns.Address.Street.ReplaceSpecialCharacters().ToUpper();
            i480PaRecord.EmployerPostalAddressLine2 = company.AnnualInformation.InformativeReturns.Address.Urbanization.ReplaceSpecialCharacters().ToUpper();
            i480PaRecord.EmployerPostalCity = company.AnnualInformation.InformativeReturns.Address.City.ReplaceSpecialCharacters().ToUpper();
            i480PaRecord.EmployerPostalState = company.AnnualInformation.InformativeReturns.Address.State.ToUpper();
            i480PaRecord.EmployerPostalZip = zip.Substring(0, 5);
            i480PaRecord.EmployerPostalZipExt = zip.Length > 5 ? zip.Substring(5, zip.Length - 5) : string.Empty;
            i480PaRecord.ContactEmail = informativesContact.Email;

            return i480PaRecord;
        }

        /// <summary>
        /// Fills the form record from the company's own postal and physical addresses plus the
        /// computed informative totals.
        /// </summary>
        private I4807B1_7B_RecordStructure Get4807B17BRecord(Company company,string year, string fileType, string amendedReason)
        {
            // DocumentType is "O" only for fileType "O" and "A" otherwise, while ReasonForChange
            // is filled only for exactly "A"; so a value such as "C" gives "A" with an empty
            // reason. BusinessType is empty when IndustrialCodeId is null, and BusinessName uses
            // CommercialName only for payer type Company.
            var form = new I4807B1_7B_RecordStructure()
                       {
                           DocumentType = fileType == "O" ? "O" : "A",
                           ReasonForChange = fileType == "A" ? amendedReason : string.Empty,
                           TaxYear = year,
                           PayerIdType = CompanyHelper.GetPayerIdType(company),
                           WithholdingAgentBusinessType = company.IndustrialCodeId?.ToString() ?? string.Empty,
                           WithholdingAgentEin = company.EIN,
                           WithholdingAgentName = CompanyHelper.GetPayerName(company).ReplaceSpecialCharacters().ToUpper(),
                           WithholdingAgentBusinessName = company.PayerIdType == Data.Enums.PayerType.Company ? company.CommercialName.ReplaceSpecialCharacters().ToUpper() : CompanyHelper.GetPayerName(company).ReplaceSpecialCharacters().ToUpper(),
                           WithholdingAgentPhone = company.Phone
                       };

            var zip = string.IsNullOrWhiteSpace(company.PostalAddress.Zip) ? string.Empty.PadLeft(5, '0') : company.PostalAddress.Zip.Trim().PadLeft(5, '0');

            form.WithholdingAgentPostalAddressLine1 = company.PostalAddress.Street.ReplaceSpecialCharacters().ToUpper();
            form.WithholdingAgentPostalAddressLine2 = company.PostalAddress.Urbanization.ReplaceSpecialCharacters().ToUpper();
            form.WithholdingAgentPostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
            form.WithholdingAgentPostalState = company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper();
            form.WithholdingAgentPostalZip = zip.Substring(0, 5);
            // Here the extension is always four characters: a missing one becomes "0000" and a
            // short one is left-padded. Example: "009681" gives zip "00968" and extension "0001".
            form.WithholdingAgentPostalZipExt = zip.Length > 5 ? zip.Substring(5, zip.Length - 5).PadLeft(4, '0') : "0000";

            // The same steps repeat for the physical address, reusing the zip variable.
            zip = string.IsNullOrWhiteSpace(company.PhysicalAddress.Zip) ? string.Empty.PadLeft(5, '0') : company.PhysicalAddress.Zip.Trim().PadLeft(5, '0');

            form.WithholdingAgentPhysicalAddressLine1 = company.PhysicalAddress.Street.ReplaceSpecialCharacters().ToUpper();
            form.WithholdingAgentPhysicalAddressLine2 = company.PhysicalAddress.Urbanization.ReplaceSpecialCharacters().ToUpper();
            form.WithholdingAgentPhysicalCity = company.PhysicalAddress.City.ReplaceSpecialCharacters().ToUpper();
            form.WithholdingAgentPhysicalState = company.PhysicalAddress.State.ReplaceSpecialCharacters().ToUpper();
            form.WithholdingAgentPhysicalZip = zip.Substring(0, 5);
            form.WithholdingAgentPhysicalZipExt = zip.Length > 5 ? zip.Substring(5, zip.Length - 5).PadLeft(4, '0') : "0000";

            form.WithholdingAgentEmail = company.Email;


            // A stored form model is preferred; when this query returns null, the model is built
            // from the summary reducer through InformativeMapping.
            var model = Bus.Query(new I480_7B17BQuery { CompanyId = company.Id });
            
            var calculateInformative4807B = new CalculateInformative4807B17B();
            if (model == null)
            {
                model = InformativeMapping.Map7B17BFromReducer(Bus.Query(new Informative4807B17BSummaryQuery { CompanyId = company.Id }));
            }
            // Both sources are mapped with AutoMapper to the new-model type before
            // CalculateTotals, so totals are computed the same way on either path.
            var formViewModel = calculateInformative4807B.CalculateTotals(Mapper.Map<I480_7B17BNewModel>(model));

            // Only these three computed amounts are copied into the record.
            form.Interests17Prc = formViewModel.Interests17Prc;
            form.IncomeFromSourcesWithingPr17Prc = formViewModel.IncomeFromSourcesWithingPr17Prc;
            form.SubtotalTaxWithheldEducationalContributionAccounts = formViewModel.SubtotalTaxWithheldEducationalContributionAccounts;
            



            // TotalForms comes from the summary query's TotalCount, whichever source supplied the
            // totals above.
            var methodResult = Bus.Query(new Informative4807B17BSummaryQuery { CompanyId = company.Id });

            form.TotalForms = methodResult.TotalCount;
            
            return form;
        }
       
    }
}
