/*
 * Produces an ASCII electronic file for a company's informative return and hands back its bytes.
 * Handle loads the company and the preparer referenced by the company's informative-return
 * settings, throws when that reference is blank, and then gathers one record from each of three
 * private builders. The FileHelpers multi-record engine writes them in the order they were added:
 * I480SU record, I480PA record, form record. The form builder computes its amounts from a stored
 * form model or, failing that, from a summary reducer, and takes the form count from the summary
 * query.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Web.UI.WebControls;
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
    /// The handler's result is the complete file content as a byte array assembled in memory.
    /// </summary>
    public class Informative4807B1_7_CreateEFileSagaHandler : SagaHandler<Informative4807B1_7_CreateEFileSaga, byte[]>
    {
        /// <summary>
        /// Shared by Handle and GetI480SURecord; both load the same Preparer document by id.
        /// </summary>
        private readonly IDocumentSession _session;

        public Informative4807B1_7_CreateEFileSagaHandler(IDocumentSession session)
        {
            _session = session;
        }


        /// <summary>
        /// Steps must stay in this order: the preparer check guards the Load call and all three
        /// builders that read the preparer id.
        /// </summary>
        public override byte[] Handle(Informative4807B1_7_CreateEFileSaga saga)
        {
            // CompanyId from the saga is turned into a string key with GetStringId before the
            // Company is loaded.
            var companyStringId = _session.GetStringId<Company>(saga.CompanyId);
            var company = _session.Load<Company>(companyStringId);
            // The application's Year becomes TaxYear in both the PA and the form records.
            var application = Bus.Query(new ApplicationQuery());

            // Null, empty or whitespace-only preparer ids raise an exception before any output is
            // produced.
            if (string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Preparer))
            {
                throw new Exception("Missing Preparer Info");
            }
            var preparer = _session.Load<Preparer>(company.AnnualInformation.InformativeReturns.Preparer);
           
            var records = new List<object>();
            // All three record types written below must be listed here; each object is written
            // with its own type's layout.
            var engine = new MultiRecordEngine(typeof(I480SURecordStructure), typeof(I480PARecordStructure),
                                                typeof(I4807B1_7_RecordStructure));

            // Output lines follow this list order. The literal "Correcciones" only reaches the
            // record when FileType is exactly "A".
            records.Add(GetI480SURecord(company, saga.Resubmit));
            records.Add(GetI480PARecord(company, preparer, application.Year, saga.FileType));
            records.Add(Get4807B17Record(company, application.Year, saga.FileType, "Correcciones"));

            // Characters outside ASCII that survive the text helpers come out as '?' through this
            // encoder.
            var stream = new MemoryStream();
            var sw = new StreamWriter(stream, Encoding.ASCII);
            engine.WriteStream(sw, records);
            // Without this Flush the writer's buffered text may not have reached the MemoryStream
            // when ToArray copies it.
            sw.Flush();
            
            return stream.ToArray();
        }

        
        /// <summary>
        /// Combines the company's informative-return address with the preparer's physical address
        /// and the informatives contact into the first record.
        /// </summary>
        private I480SURecordStructure GetI480SURecord(Company company, bool resubmit)
        {
            var preparer = _session.Load<Preparer>(company.AnnualInformation.InformativeReturns.Preparer);
            // The contact fills the name, phone, email and fax fields near the end of the record.
            var informativesContact = MiscHelpers.GetInformativesContact(company, true);


            var i480SuRecord = new I480SURecordStructure()
                               {
                                   SubmitterEin = company.EIN,
                                   ResubIndicator = resubmit ? "1" : "0",
                                   PayerIdType = CompanyHelper.GetPayerIdType(company),
                                   CompanyName = CompanyHelper.GetPayerName(company).ReplaceSpecialCharacters().ToUpper()
                               };

            // Blank zip gives "00000"; otherwise trim and left-pad with zeros to five. The first
            // five characters are the zip and any rest is the extension, e.g. "00968123" gives
            // "00968" and "123", and "968" gives "00968" with no extension.
            var zip = string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Address.Zip) ? string.Empty.PadLeft(5, '0') : company.AnnualInformation.InformativeReturns.Address.Zip.Trim().PadLeft(5, '0');

            i480SuRecord.CompanyAddressLine1 = company.AnnualInformation.InformativeReturns.Address.Street.ReplaceSpecialCharacters().ToUpper();
            i480SuRecord.CompanyAddressLine2 = company.AnnualInformation.InformativeReturns.Address.Urbanization.ReplaceSpecialCharacters().ToUpper();
            i480SuRecord.CompanyCity = company.AnnualInformation.InformativeReturns.Address.City.ReplaceSpecialCharacters().ToUpper();
            i480SuRecord.CompanyState = company.AnnualInformation.InformativeReturns.Address.State.ToUpper();
            i480SuRecord.CompanyZip = zip.Substring(0, 5);
            i480SuRecord.CompanyZipExt = zip.Length > 5 ? zip.Substring(5, zip.Length - 5) : string.Empty;
            // Builds "FIRST LAST" and appends "-SECOND" only when a non-blank second last name
            // exists, e.g. "First", "Last", "Second" gives "FIRST LAST-SECOND".
            i480SuRecord.SubmitterName = $"{preparer.FirstName.ReplaceSpecialCharacters().ToUpper()} {preparer.LastName.ReplaceSpecialCharacters().ToUpper()}{(!string.IsNullOrWhiteSpace(preparer.SecondLastName) ? "-" : string.Empty)}{(!string.IsNullOrWhiteSpace(preparer.SecondLastName) ? preparer.SecondLastName.ReplaceSpecialCharacters().ToUpper() : string.Empty)}";
            // Same zip padding, now applied to the preparer's physical address.
            zip = string.IsNullOrWhiteSpace(preparer.PINS.PhysicalAddress.Zip) ? string.Empty.PadLeft(5, '0') : preparer.PINS.PhysicalAddress.Zip.Trim().PadLeft(5, '0');

            // The submitter address lines are formatted with ToEfileStreetAddressLine; city keeps
            // its case and state is copied as stored.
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
        /// Second record: company identity and informative-return address, with the year and file
        /// type from Handle.
        /// </summary>
        private I480PARecordStructure GetI480PARecord(Company company, Preparer preparer, string year, string fileType)
        {
            var informativesContact = MiscHelpers.GetInformativesContact(company, true);
            var i480PaRecord = new I480PARecordStructure { TaxYear = year };

            // "1" only for a Company-type preparer, empty for any other type.
            i480PaRecord.PreparerCode = preparer.PreparerType == Data.Enums.PreparerType.Company ? "1" : string.Empty;
            i480PaRecord.PayerIdType = CompanyHelper.GetPayerIdType(company);
            i480PaRecord.EmployerEin = company.EIN;
            i480PaRecord.FormType = "4";
            i480PaRecord.FileType = fileType;
            var zip = string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Address.Zip) ? string.Empty.PadLeft(5, '0') : company.AnnualInformation.InformativeReturns.Address.Zip.Trim().PadLeft(5, '0');

            // Built with the GetPayerName overload that takes the informative-return settings;
            // this value is not run through ReplaceSpecialCharacters or ToUpper.
            i480PaRecord.EmployerName = CompanyHelper.GetPayerName(company,company.AnnualInformation.InformativeReturns);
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
        /// Third record: the company's postal and physical addresses followed by the computed
        /// amounts and the form count.
        /// </summary>
        private I4807B1_7_RecordStructure Get4807B17Record(Company company,string year, string fileType, string amendedReason)
        {
            // DocumentType is "O" only for fileType "O" and "A" for any other value, while the
            // reason is set only for exactly "A". BusinessType is empty when IndustrialCodeId is
            // null, and BusinessName is CommercialName only for payer type Company, otherwise the
            // payer name.
            var form = new I4807B1_7_RecordStructure()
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

            // Same five-character zip rule as above, applied to the company's postal address.
            var zip = string.IsNullOrWhiteSpace(company.PostalAddress.Zip) ? string.Empty.PadLeft(5, '0') : company.PostalAddress.Zip.Trim().PadLeft(5, '0');

            form.WithholdingAgentPostalAddressLine1 = company.PostalAddress.Street.ReplaceSpecialCharacters().ToUpper();
            form.WithholdingAgentPostalAddressLine2 = company.PostalAddress.Urbanization.ReplaceSpecialCharacters().ToUpper();
            form.WithholdingAgentPostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
            form.WithholdingAgentPostalState = company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper();
            form.WithholdingAgentPostalZip = zip.Substring(0, 5);
            // Extension is forced to four characters here: "0000" when absent, left-padded
            // otherwise, e.g. "0096812" gives "00968" and "0012".
            form.WithholdingAgentPostalZipExt = zip.Length > 5 ? zip.Substring(5, zip.Length - 5).PadLeft(4, '0') : "0000";

            // The zip variable is reused for the physical address with the same rules.
            zip = string.IsNullOrWhiteSpace(company.PhysicalAddress.Zip) ? string.Empty.PadLeft(5, '0') : company.PhysicalAddress.Zip.Trim().PadLeft(5, '0');

            form.WithholdingAgentPhysicalAddressLine1 = company.PhysicalAddress.Street.ReplaceSpecialCharacters().ToUpper();
            form.WithholdingAgentPhysicalAddressLine2 = company.PhysicalAddress.Urbanization.ReplaceSpecialCharacters().ToUpper();
            form.WithholdingAgentPhysicalCity = company.PhysicalAddress.City.ReplaceSpecialCharacters().ToUpper();
            form.WithholdingAgentPhysicalState = company.PhysicalAddress.State.ReplaceSpecialCharacters().ToUpper();
            form.WithholdingAgentPhysicalZip = zip.Substring(0, 5);
            form.WithholdingAgentPhysicalZipExt = zip.Length > 5 ? zip.Substring(5, zip.Length - 5).PadLeft(4, '0') : "0000";

            form.WithholdingAgentEmail = company.Email;


            // The stored form model is used when present; a null result falls back to mapping the
            // summary reducer.
            var model = Bus.Query(new I480_7B17Query { CompanyId = company.Id });
            
            var calculateInformative4807B = new CalculateInformative4807B17();
            // The fallback goes through InformativeMapping so both sources share the model type
            // that AutoMapper maps below.
            if (model == null)
            {
                model = InformativeMapping.Map7B17FromReducer(Bus.Query(new Informative4807B17SummaryQuery { CompanyId = company.Id }));
            }
             // CalculateTotals runs on the mapped new model, so both paths get their totals
             // computed the same way.
             var formViewModel = calculateInformative4807B.CalculateTotals(Mapper.Map<I480_7B17NewModel>(model));

             // Seven computed amounts are copied into the record, ending with Total.
             form.Interests17Prc = formViewModel.Interests17Prc;
             form.IncomeFromSourcesWithingPr17Prc = formViewModel.IncomeFromSourcesWithingPr17Prc;
             form.IncomeFromGovermentPensioners = formViewModel.IncomeFromGovermentPensioners;
             form.IncomeFromEligibleDistributionsReasonExtremeEconomicEmergency = formViewModel.IncomeFromEligibleDistributionsReasonExtremeEconomicEmergency;
             form.Nonresidents = formViewModel.Nonresidents;
             form.PenaltyWithheld = formViewModel.PenaltyWithheld;
             form.Total = formViewModel.Total;



            // The form count is the summary query's TotalCount, whichever source produced the
            // amounts above.
            var methodResult = Bus.Query(new Informative4807B17SummaryQuery { CompanyId = company.Id });

            form.TotalForms = methodResult.TotalCount;
            
            return form;
        }
       
    }
}
