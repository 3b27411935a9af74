/*
 * Produces an ASCII e-file of a company's 4807G forms as a byte array. Handle checks for a
 * preparer, queues the SU and PA records, and pages through the forms that have a serial number
 * but no e-file confirmation number. Each form is converted by GetInformative4807Gs and stored
 * under the saga's batch id. If any form fails, its contractor is listed and the run stops with
 * W2MissingDataException before writing or saving. Otherwise a closing 4805 record is added,
 * FileHelpers writes all records in list order, and the session changes are saved.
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
    public class Informative4807G_CreateEFileSagaHandler : SagaHandler<Informative4807G_CreateEFileSaga, byte[]>
    {
        private readonly IDocumentSession _session;
        /// <summary>
        /// Form type code given to the PA and 4805 records of this file.
        /// </summary>
        private const string FormType = "N";

        public Informative4807G_CreateEFileSagaHandler(IDocumentSession session)
        {
            _session = session;
            // Removes RavenDB's per-session request limit, because one call may touch any number
            // of forms through this session.
            _session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
        }

        public override byte[] Handle(Informative4807G_CreateEFileSaga saga)
        {
            var companyId = _session.GetStringId<Company>(saga.CompanyId);
            var company = _session.Load<Company>(companyId);
            var application = Bus.Query<Application>(new ApplicationQuery());
            // Checked before any paging, because the preparer document is needed for the SU, PA
            // and 4805 records.
            if (string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Preparer))
                throw new Exception("Missing Preparer Info");

            var preparerInfo = _session.Load<Preparer>(company.AnnualInformation.InformativeReturns.Preparer);

            int page = 1;
            Informative4807G_SearchQueryResult resultInformative4807G;
            // Filled in write order: SU, PA, one 4807G record per form, and finally the 4805
            // record.
            var eFileContractors = new List<object>();
            var records = new MultiRecordEngine(typeof(I4807GRecordStructure), typeof(I480SURecordStructure), typeof(I480PARecordStructure),
                typeof(I4805_RecordStructure));

            eFileContractors.Add(EFileCommon.GetI480SuRecord(company, preparerInfo, saga.Resubmit));
            eFileContractors.Add(EFileCommon.GetI480PaRecord(company, preparerInfo, application.Year, FormType, saga.FileType));

            var contractorMissingData = new List<string>();
            // Keeps the AmendmentReason of the last successfully converted form, which the 4805
            // record receives; it stays empty when no form is processed.
            var reason = string.Empty;
            do
            {
                // Each page holds up to 1024 forms ordered by serial number and filtered by the
                // saga's document type.
                resultInformative4807G =
                    Bus.Query<Informative4807G_SearchQueryResult>(new Informative4807G_SearchQuery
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
                // An empty first page means there is nothing to file and fails with this message
                // key; a later empty page only ends the loop.
                if (page == 1 && resultInformative4807G.Total == 0)
                    throw new Exception("UI_Informatives_Message_NoFormsToAddToFile");
                foreach (var informative480_7G in resultInformative4807G.Informative480)
                {
                    // Failures are caught per form, so that all contractors with problems are
                    // gathered into one error.
                    try
                    {
                        // Amended forms take the saga's amendment reason, null or empty included;
                        // other forms keep their own.
                        informative480_7G.AmendmentReason = informative480_7G.Amended ? saga.AmendmentReason : informative480_7G.AmendmentReason;
                        eFileContractors.Add(GetInformative4807Gs(
                            company,
                            informative480_7G,
                            informative480_7G.Contractor,
                            saga.RecordType,
                            application.Year,
                            saga.FileType));

                        reason = informative480_7G.AmendmentReason;
                        informative480_7G.BatchId = saga.BatchId;
                        _session.Store(informative480_7G);
                    }
                    catch (Exception)
                    {
                        // An individual is named by first and last name, and any other contractor
                        // by company name.
                        var contractorName = informative480_7G.Contractor.ContractorTypeId == ContractorType.Individual
                            ? $"{informative480_7G.Contractor.FirstName} {informative480_7G.Contractor.LastName}" : informative480_7G.Contractor.CompanyName;
                        contractorMissingData.Add(contractorName);
                    }
                }
                // Paging continues only after a full page of 1024. For example, 1024 forms need a
                // second query that returns none, while 900 forms finish after page 1.
                page++;
            } while (resultInformative4807G.Informative480.ToList().Count == 1024);

            // Any failure discards the whole run, so neither a file nor saved changes come out of
            // it.
            if (contractorMissingData.Count > 0)
                throw new W2MissingDataException(contractorMissingData, "UI_Informative_Message_MissingData");

            eFileContractors.Add(EFileCommon.Get4805Records(company, application.Year, FormType, saga.FileType, reason, InformativeType.I480_7G, preparerInfo));
            var ms = new MemoryStream();
            // Non-ASCII characters left in a field become question marks under ASCII encoding.
            var sw = new StreamWriter(ms, Encoding.ASCII);
            records.WriteStream(sw, eFileContractors);
            // Without this flush, buffered text may not reach the memory stream before ToArray
            // copies it.
            sw.Flush();

            // Reloads the last fetched page's forms through the session by id, and for amended
            // ones restores the AmendmentReason from the query results, so that it is persisted by
            // SaveChanges.
            foreach (var informative in _session.Load<Informative4807G>(resultInformative4807G.Informative480.Select(i => i.Id)).Where(x => x.Amended))
            {
                informative.AmendmentReason = resultInformative4807G.Informative480.Find((x) => x.Id == informative.Id).AmendmentReason;
            }
            _session.SaveChanges();

            return ms.ToArray();
        }

        /// <summary>
        /// Maps a 4807G form onto its record. It takes the agent and payee data as in the 4807E
        /// mapping, but with no payer account or merchant number fields, and with its own line set.
        /// </summary>
        private I4807GRecordStructure GetInformative4807Gs(Company company, Informative4807G i4807G, Contractor contractor, string recordType, string year, string fileType)
        {
            var i4807Grecord = new I4807GRecordStructure
            {
                ControlNumber = i4807G.SerialNumber,
                DocumentType = recordType,
                TaxYear = year,
                PayerIdType = CompanyHelper.GetPayerIdType(company),
                WithholdingAgentEin = company.EIN,
                WithholdingAgentName = CompanyHelper.GetPayerName(company).ToEfileNoSpecialCharacterOrSymbol(30),
                WithholdingAgentPostalAddressLine1 = company.PostalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35),
                WithholdingAgentPostalAddressLine2 = company.PostalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35),
                WithholdingAgentPostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper(),
                WithholdingAgentPostalState = company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper(),
            };

            var zip = EFileCommon.FormatZip(company.PostalAddress.Zip);

            i4807Grecord.WithholdingAgentPostalZip = EFileCommon.FormatPostalZip(zip);
            i4807Grecord.WithholdingAgentPostalZipExt = EFileCommon.FormatPostalZipExt(zip);


            // A missing company email is written as an empty string, not null.
            i4807Grecord.PayerEmail = company.Email ?? string.Empty;
            i4807Grecord.PayerPhoneNumber = company.Phone;

            i4807Grecord.TypeIdPayee = CompanyHelper.GetTypeIdPayeeIncludingAlternateId(contractor);
            // Payee id type 3 leaves the SSN blank; every other type sends the contractor's SSN.
            i4807Grecord.PayeeSSN = i4807Grecord.TypeIdPayee == 3 ? string.Empty : contractor.SSN;

            i4807Grecord.PayeeName = CompanyHelper.GetPayeeName(contractor, i4807G.Contractor.ContractorTypeId);
            i4807Grecord.PayeePostalAddressLine1 = contractor.PostalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35);
            i4807Grecord.PayeePostalAddressLine2 = contractor.PostalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35);
            i4807Grecord.PayeePostalCity = contractor.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
            i4807Grecord.PayeePostalState = contractor.PostalAddress.State.ReplaceSpecialCharacters().ToUpper();
            var payeePostalZip = EFileCommon.FormatZip(contractor.PostalAddress.Zip);
            i4807Grecord.PayeePostalZip = EFileCommon.FormatPostalZip(payeePostalZip);
            i4807Grecord.PayeePostalZipExt = EFileCommon.FormatPostalZipExt(payeePostalZip);

            // Line1 and Line3 are yes/no flags written as "1" or "0".
            i4807Grecord.Line1 = i4807G.Data.Line1 ? "1" : "0";
            i4807Grecord.Line2 = i4807G.Data.Line2;
            // Line2Other is taken only when Line1 is set; otherwise it is sent empty even if the
            // form holds text.
            i4807Grecord.Line2Other = i4807G.Data.Line1 ? i4807G.Data.Line2Other : "";
            i4807Grecord.Line3 = i4807G.Data.Line3 ? "1" : "0";
            i4807Grecord.Line4 = i4807G.Data.AmountPaid?.Line4 ?? 0;
            i4807Grecord.Line5 = i4807G.Data.AmountPaid?.Line5 ?? 0;
            i4807Grecord.Line6 = i4807G.Data.AmountPaid?.Line6 ?? 0;
            i4807Grecord.Line7 = i4807G.Data.Line7;
            // Name parts are set only for individual contractors and stay unset for others.
            if (i4807G.Contractor.ContractorTypeId == ContractorType.Individual)
            {
                i4807Grecord.PayeeFirstName = contractor.FirstName.ToEfileNoSpecialCharacterOrSymbol();
                i4807Grecord.PayeeMiddleName = contractor.MiddleName.ToEfileNoSpecialCharacterOrSymbol();
                i4807Grecord.PayeeLastName = contractor.LastName.ToEfileNoSpecialCharacterOrSymbol();
                i4807Grecord.PayeeSecondLastName = contractor.SecondLastName.ToEfileNoSpecialCharacterOrSymbol();
            }

            // The original payee id type and id come from the shared helper, based on the form and
            // the file type.
            var payeeOriginal = InformativeCreateEFileCommon.GetOriginalPayee(i4807G, fileType);
            i4807Grecord.PayeeIdTypeOriginal = payeeOriginal.PayeeIdType;
            i4807Grecord.PayeeIdOriginal = payeeOriginal.PayeeId;

            // The original serial number is included when the form is amended or the record type
            // is "X", and 0 otherwise.
            i4807Grecord.ControlNumberOfOriginal480s = i4807G.Amended || recordType == "X" ? i4807G.OriginalSerialNumber : 0;
            // Only amended forms outside record type "X" carry a reason, with "Correcciones"
            // standing in for an empty one. For example, under "X" an amended form sends an empty
            // reason.
            if (recordType != "X" && i4807G.Amended)
                i4807Grecord.ReasonForChange = string.IsNullOrEmpty(i4807G.AmendmentReason) ?
                    "Correcciones" :
                    i4807G.AmendmentReason;
            else i4807Grecord.ReasonForChange = string.Empty;
            return i4807Grecord;
        }

    }
}
