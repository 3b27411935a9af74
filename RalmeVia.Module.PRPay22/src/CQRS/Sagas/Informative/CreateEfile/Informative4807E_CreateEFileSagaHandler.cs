/*
 * Builds one ASCII e-file from a company's 4807E forms and returns its bytes. Handle loads the
 * company and its preparer and queues the SU and PA records. It then pages through the forms that
 * have a serial number and no e-file confirmation number, and turns each one into a record through
 * GetInformative4807Es. If any form fails to convert, the run stops with W2MissingDataException
 * before anything is written or saved. Otherwise a 4805 record is appended and FileHelpers writes
 * every record in list order. Each converted form is stored with the saga's batch id, and the
 * session changes are saved.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using FileHelpers;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Data.FileStructure.Informatives;
using RalmeVia.Module.PRPay22.Infrastructure;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers;
using RalmeVia.Utils.Exceptions;
using RalmeVia.Utils.Extensions;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas.Informative.CreateEfile
{
    public class Informative4807E_CreateEFileSagaHandler : SagaHandler<Informative4807E_CreateEFileSaga, byte[]>
    {
        private readonly IDocumentSession _session;
        /// <summary>
        /// Form type code passed into the PA and 4805 records of this file.
        /// </summary>
        private const string FormType = "K";


        public Informative4807E_CreateEFileSagaHandler(IDocumentSession session)
        {
            _session = session;
            // Lifts RavenDB's per-session request cap, because the number of forms, and so the
            // number of loads and stores in one Handle call, has no bound here.
            _session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
        }

        public override byte[] Handle(Informative4807E_CreateEFileSaga saga)
        {
            var companyId = _session.GetStringId<Company>(saga.CompanyId);
            var company = _session.Load<Company>(companyId);
            var application = Bus.Query<Application>(new ApplicationQuery());
            // A company with no preparer reference is rejected before any form query runs, because
            // the preparer feeds the SU, PA and 4805 records.
            if (string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Preparer))
                throw new Exception("Missing Preparer Info");

            var preparerInfo = _session.Load<Preparer>(company.AnnualInformation.InformativeReturns.Preparer);

            int page = 1;
            Informative4807E_SearchQueryResult resultInformative4807E;

            // Records in the order they are written: SU, then PA, then one 4807E record per form,
            // with the 4805 record appended last.
            var eFileContractors = new List<object>();
            // Each object added to eFileContractors must be one of these four registered types for
            // the engine to write it.
            var records = new MultiRecordEngine(typeof(I4807ERecordStructure), typeof(I480SURecordStructure), typeof(I480PARecordStructure),
                typeof(I4805_RecordStructure));

            eFileContractors.Add(EFileCommon.GetI480SuRecord(company, preparerInfo, saga.Resubmit));
            eFileContractors.Add(EFileCommon.GetI480PaRecord(company, preparerInfo, application.Year, FormType, saga.FileType));

            var contractorMissingData = new List<string>();
            // Ends up holding the AmendmentReason of the last form that converted without error,
            // and that value goes into the 4805 record; it stays empty if no form is processed.
            var reason = string.Empty;
            do
            {
                // Fetches pages of up to 1024 forms, ordered by serial number and limited to the
                // saga's document type.
                resultInformative4807E =
                    Bus.Query<Informative4807E_SearchQueryResult>(new Informative4807E_SearchQuery
                    {
                        CompanyId = company.Id,
                        OnlyFormsWithSerialNumber = true,
                        OnlyFormsWithoutEFileConfirmationlNumber = true,
                        FilterByDocumentType = true,
                        DocumentType = saga.DocumentType,
                        PagingModel =
                            new Models.I480.InformativePagingModel()
                            {
                                currentPage = page,
                                orderBy = InformativeSortOptions.SerialNumber.ToString(),
                                status = "All",
                                pageSize = 1024
                            },
                        UntrackedCollection = true
                    });

                // Only the first page is checked for an empty result, so a company with no
                // matching forms fails with this message key; a later empty page just ends the
                // loop.
                if (page == 1 && resultInformative4807E.Total == 0)
                    throw new Exception("UI_Informatives_Message_NoFormsToAddToFile");

                foreach (var informative480_7E in resultInformative4807E.Informative480)
                {
                    // Any exception while building or storing this form's record is caught, so
                    // that every failing contractor can be reported together instead of stopping
                    // at the first one.
                    try
                    {
                        // An amended form takes the saga's reason even when that reason is null or
                        // empty; a form that is not amended keeps its own reason.
                        informative480_7E.AmendmentReason = informative480_7E.Amended ? saga.AmendmentReason : informative480_7E.AmendmentReason;
                        eFileContractors.Add(GetInformative4807Es(
                        company,
                        informative480_7E,
                        informative480_7E.Contractor,
                        saga.RecordType,
                        application.Year,
                        saga.FileType));
                        
                        reason = informative480_7E.AmendmentReason;
                        informative480_7E.BatchId = saga.BatchId;
                        _session.Store(informative480_7E);
                    }
                    catch (Exception)
                    {
                        // Individuals are reported by first and last name, and any other
                        // contractor type by company name.
                        var contractorName = informative480_7E.Contractor.ContractorTypeId == ContractorType.Individual
                            ? $"{informative480_7E.Contractor.FirstName} {informative480_7E.Contractor.LastName}" : informative480_7E.Contractor.CompanyName;
                        contractorMissingData.Add(contractorName);
                    }
                }
                // The loop repeats only while a page comes back full. For example, 2048 forms fill
                // pages 1 and 2, then page 3 returns none and the loop ends; 1500 forms end after
                // page 2 with 476.
                page++;
            } while (resultInformative4807E.Informative480.ToList().Count == 1024);

            // One failed form aborts the whole file, so no partial file is returned and
            // SaveChanges is never reached.
            if (contractorMissingData.Count > 0)
                throw new W2MissingDataException(contractorMissingData, "UI_Informative_Message_MissingData");

            eFileContractors.Add(EFileCommon.Get4805Records(company, application.Year, FormType, saga.FileType, reason, InformativeType.I480_7E, preparerInfo));
            var ms = new MemoryStream();
            // ASCII encoding replaces any non-ASCII character still in a field with a question
            // mark.
            var sw = new StreamWriter(ms, Encoding.ASCII);
            records.WriteStream(sw, eFileContractors);
            // Flush moves the writer's buffered text into the memory stream; without it, ToArray
            // could miss the end of the file.
            sw.Flush();

            // Loads, through the session, the forms of the last fetched page by id. For amended
            // ones it copies the AmendmentReason held on the query results, so SaveChanges
            // persists the reason that was used.
            foreach (var informative in _session.Load<Informative4807E>(resultInformative4807E.Informative480.Select(i => i.Id)).Where(x => x.Amended))
            {
                informative.AmendmentReason = resultInformative4807E.Informative480.Find((x)=>x.Id == informative.Id).AmendmentReason;
            }
            _session.SaveChanges();

            return ms.ToArray();
        }

        /// <summary>
        /// Maps one form, its contractor and the company onto a 4807E record. Name and address text
        /// is cleaned with ToEfileNoSpecialCharacterOrSymbol, given 30 for the agent name and 35
        /// for address lines. City and state have special characters replaced and are upper-cased.
        /// </summary>
        private I4807ERecordStructure GetInformative4807Es(Company company, Informative4807E i4807E, Contractor contractor, string recordType, string year, string fileType)
        {
            var i4807Erecord = new I4807ERecordStructure()
            {
                ControlNumber = i4807E.SerialNumber,
                DocumentType = recordType,
                TaxYear = year,
                PayerIdType = CompanyHelper.GetPayerIdType(company),
                WithholdingAgentEin = company.EIN,
                WithholdingAgentName = CompanyHelper.GetPayerName(company).ToEfileNoSpecialCharacterOrSymbol(30),
                WithholdingAgentPostalAddressLine1 = company.PostalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35),
                WithholdingAgentPostalAddressLine2 = company.PostalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35),
                WithholdingAgentPostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper(),
                WithholdingAgentPostalState = company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper()
            };

            // The zip is normalized once and then split into the main zip and extension fields;
            // the payee zip below is handled the same way.
            var zip = EFileCommon.FormatZip(company.PostalAddress.Zip);

            i4807Erecord.WithholdingAgentPostalZip = EFileCommon.FormatPostalZip(zip);
            i4807Erecord.WithholdingAgentPostalZipExt = EFileCommon.FormatPostalZipExt(zip);
            i4807Erecord.PayerEmail = company.Email;
            i4807Erecord.PayerPhoneNumber = company.Phone;
            i4807Erecord.PayerAccountNumber = contractor.BankAccountNo;
            i4807Erecord.TypeIdPayee = CompanyHelper.GetTypeIdPayeeIncludingAlternateId(contractor);
            // When the payee id type is 3, the SSN is left blank and the contractor's AlternateId
            // goes into the merchant number field. For any other type, the SSN is sent and the
            // merchant number is blank.
            i4807Erecord.PayeeSSN = i4807Erecord.TypeIdPayee == 3 ? string.Empty : contractor.SSN;
            i4807Erecord.PayeeMerchantNumber = i4807Erecord.TypeIdPayee == 3 ? contractor.AlternateId : string.Empty;
            i4807Erecord.PayeeName = CompanyHelper.GetPayeeName(contractor, i4807E.Contractor.ContractorTypeId);
            i4807Erecord.PayeePostalAddressLine1 = contractor.PostalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35);
            i4807Erecord.PayeePostalAddressLine2 = contractor.PostalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35);
            i4807Erecord.PayeePostalCity = contractor.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
            i4807Erecord.PayeePostalState = contractor.PostalAddress.State.ReplaceSpecialCharacters().ToUpper();
            var payeePostalZip = EFileCommon.FormatZip(contractor.PostalAddress.Zip);
            i4807Erecord.PayeePostalZip = EFileCommon.FormatPostalZip(payeePostalZip);
            i4807Erecord.PayeePostalZipExt = EFileCommon.FormatPostalZipExt(payeePostalZip);

            // A form with no AmountPaid data reports 0 on each of the six amount lines.
            i4807Erecord.Line1 = i4807E.Data.AmountPaid?.Line1 ?? 0;
            i4807Erecord.Line2 = i4807E.Data.AmountPaid?.Line2 ?? 0;
            i4807Erecord.Line3 = i4807E.Data.AmountPaid?.Line3 ?? 0;
            i4807Erecord.Line4 = i4807E.Data.AmountPaid?.Line4 ?? 0;
            i4807Erecord.Line5 = i4807E.Data.AmountPaid?.Line5 ?? 0;
            i4807Erecord.Line6 = i4807E.Data.AmountPaid?.Line6 ?? 0;
            // The separate name parts are filled only for individual contractors; for other types
            // these fields stay unset.
            if (i4807E.Contractor.ContractorTypeId == ContractorType.Individual)
            {
                i4807Erecord.PayeeFirstName = contractor.FirstName.ToEfileNoSpecialCharacterOrSymbol();
                i4807Erecord.PayeeMiddleName = contractor.MiddleName.ToEfileNoSpecialCharacterOrSymbol();
                i4807Erecord.PayeeLastName = contractor.LastName.ToEfileNoSpecialCharacterOrSymbol();
                i4807Erecord.PayeeSecondLastName = contractor.SecondLastName.ToEfileNoSpecialCharacterOrSymbol();
            }
            
            var payeeOriginal = InformativeCreateEFileCommon.GetOriginalPayee(i4807E, fileType);
            i4807Erecord.PayeeIdTypeOriginal = payeeOriginal.PayeeIdType;
            i4807Erecord.PayeeIdOriginal = payeeOriginal.PayeeId;

            // The original control number is sent for amended forms and for any form under record
            // type "X"; otherwise it is 0.
            i4807Erecord.ControlNumberOfOriginal480s = i4807E.Amended || recordType == "X" ? i4807E.OriginalSerialNumber : 0;
            // The reason for change is filled only for amended forms whose record type isn't "X",
            // with "Correcciones" used when the form has no reason. For example, an amended form
            // with an empty reason and any other type gets "Correcciones". Under type "X", the
            // same form gets an empty reason but keeps its original serial number.
            if (recordType != "X" && i4807E.Amended)
                i4807Erecord.ReasonForChange = string.IsNullOrEmpty(i4807E.AmendmentReason) ?
                    "Correcciones" :
                    i4807E.AmendmentReason;
            else i4807Erecord.ReasonForChange = string.Empty;
            return i4807Erecord;
        }

    }
}
