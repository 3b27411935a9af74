/*
 * Builds an ASCII e-file for 480.7F informative forms and returns its bytes. Handle loads the
 * company, the application year and the company's preparer, then queues records in the order they
 * must appear in the file: an SU record, a PA record, one 480.7F record per eligible form, and a
 * closing 4805 record. The 480.7F records come from GetInformative4807Fs. Eligible forms are read
 * page by page from the query bus. Each form whose record builds is stamped with the saga's batch
 * id and stored in the same Raven session. A single SaveChanges at the end commits these changes.
 * FileHelpers' MultiRecordEngine then writes the mixed record list.
 */
namespace RalmeVia.Module.PRPay22.CQRS.Sagas.Informative.CreateEfile
{
    // Framework References
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;

    // System References
    using simplyCQRS;
    using simplyCQRS.Saga;

    // External References
    using Data.Entities;
    using Data.Entities.Informatives;
    using Data.FileStructure.Informatives;
    using Data.Enums;
    using FileHelpers;
    using Infrastructure;
    using Infrastructure.Helpers;
    using Queries;
    using Raven.Client;
    using Models.I480;

    using RalmeVia.Data;
    using RalmeVia.Utils.Exceptions;
    using RalmeVia.Utils.Extensions;

    public class Informative4807F_CreateEFileSagaHandler : SagaHandler<Informative4807F_CreateEFileSaga, byte[]>
    {
        readonly IDocumentSession _session;
        private const string FormType = "L"; //This is Puerto Rico specific code
        
        public Informative4807F_CreateEFileSagaHandler(IDocumentSession session)
        {
            this._session = session;
            // Lifts the session's request cap, because Handle issues a query per page plus several
            // loads through this session.
            this._session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
        }

        public override byte[] Handle(Informative4807F_CreateEFileSaga saga)
        {
            //Pick stuff from the dabatase
            string id = _session.GetStringId<Company>(saga.CompanyId);
            var company = _session.Load<Company>(id);
            var application = Bus.Query<Application>(new ApplicationQuery());

            // The preparer id is required, because the SU, PA and 4805 records are all built from
            // the loaded Preparer.
            if (string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Preparer))
            {
                throw new Exception("Missing Preparer Info");
            }
            var preparer = this._session.Load<Preparer>(company.AnnualInformation.InformativeReturns.Preparer);

            // Options for informatives
            int currentPage = 1;
            Informative4807F_SearchQueryResult searchResults;
            // Holds records of different structure types; the engine writes them in list order, so
            // the order of the Add calls is the file's record order.
            List<object> informativesRecords = new List<object>();

            // Each of the four registered types supplies the layout for the objects of that type
            // in the list.
            MultiRecordEngine engine = new MultiRecordEngine(
                typeof (I4807FRecordStructure),
                typeof (I480SURecordStructure),
                typeof (I480PARecordStructure),
                typeof (I4805_RecordStructure));

            // Add the starting records
            // The "RT record" has been eliminated in 2017 releases
            informativesRecords.Add(EFileCommon.GetI480SuRecord(company, preparer, saga.Resubmit));
            // FormType "L" and the saga's FileType go into the PA record; the same pair is passed
            // to the 4805 record later.
            informativesRecords.Add(EFileCommon.GetI480PaRecord(company, preparer, application.Year, FormType, saga.FileType));

            // Names of contractors whose record could not be built, collected so that all of them
            // are reported together after the loop.
            var contractorMissingData = new List<string>();
            // Ends up holding the AmendmentReason of the last form processed; this value is passed
            // to the 4805 record.
            var amendmentReason = string.Empty;

            // Iterate every FC from the DB and add them to the queue
            do
            {
                // Only forms that have a serial number, lack an e-file confirmation number and
                // match the saga's document type are returned, ordered by serial number, 1024 per
                // page.
                searchResults =
                    Bus.Query<Informative4807F_SearchQueryResult>(new Informative4807F_SearchQuery()
                    {
                        CompanyId = company.Id,
                        OnlyFormsWithSerialNumber = true,
                        OnlyFormsWithoutEFileConfirmationlNumber = true,
                        FilterByDocumentType = true,
                        DocumentType = saga.DocumentType,
                        PagingModel = new InformativePagingModel()
                        {
                            currentPage = currentPage,
                            orderBy = InformativeSortOptions.SerialNumber.ToString(),
                            status = "All",
                            pageSize = 1024
                        },
                        UntrackedCollection = true
                    });

                // Only an empty first page is an error; a later empty page just ends the loop. The
                // message is a UI resource key.
                if (currentPage == 1 && searchResults.Total == 0)
                {
                    throw new Exception("UI_Informatives_Message_NoFormsToAddToFile");
                }

                foreach (var i4807F in searchResults.Informative480)
                {
                    try
                    {
                        // For an amended form, the saga's reason replaces the stored one; other
                        // forms keep their own reason.
                        i4807F.AmendmentReason = i4807F.Amended ? saga.AmendmentReason : i4807F.AmendmentReason;
                        // The record is built before BatchId is set and before Store. If building
                        // throws, the form is neither stamped nor stored, and it lands in the
                        // catch.
                        informativesRecords.Add(GetInformative4807Fs(company, i4807F, i4807F.Contractor, saga.RecordType, application.Year, saga.FileType));
                        amendmentReason = i4807F.AmendmentReason;
                        i4807F.BatchId = saga.BatchId;
                        _session.Store(i4807F);
                    }
                    catch (Exception)
                    {
                        // Any exception while building counts as missing data. Individuals are
                        // reported as "First Last"; every other contractor type is reported by
                        // company name.
                        var contractorName = i4807F.Contractor.ContractorTypeId == ContractorType.Individual
                            ? string.Format("{0} {1}", i4807F.Contractor.FirstName, i4807F.Contractor.LastName)
                            : i4807F.Contractor.CompanyName;

                        contractorMissingData.Add(contractorName);
                    }
                }

                // Paging continues while a page comes back full. With 2048 forms, pages 1 and 2
                // hold 1024 each, page 3 returns none, and the loop stops without throwing.
                currentPage++;

            } while (searchResults.Informative480.ToList().Count == 1024);

            // Check for missing data and throw exception for better handling
            if (contractorMissingData.Count > 0)
            {
                // Thrown before the 4805 record and before SaveChanges, so nothing stored in this
                // session is committed by this call.
                throw new W2MissingDataException(contractorMissingData, "UI_Informative_Message_MissingData");
            }

            // 4805 Records

            informativesRecords.Add(
                EFileCommon.Get4805Records(company,
                application.Year,
                FormType,
                saga.FileType,
                amendmentReason,
                InformativeType.I480_7F,
                preparer));

            // The stream is built in memory and read back whole with ToArray.
            MemoryStream memoryStream = new MemoryStream();
            StreamWriter writer = new StreamWriter(memoryStream, Encoding.ASCII);
            engine.WriteStream(writer, informativesRecords);
            // Without Flush, text still buffered in the StreamWriter would be missing from the
            // returned bytes.
            writer.Flush();

            // searchResults holds the page fetched last. Its forms are reloaded through the
            // session, and each amended one gets the amendment reason assigned in the loop.
            var amendedInformatives = _session.Load<Informative4807F>(searchResults.Informative480.Select(i => i.Id))
                .Where(x => x.Amended);
            foreach (var informative in amendedInformatives)
            {
                informative.AmendmentReason =
                    searchResults.Informative480.Find(x => x.Id == informative.Id).AmendmentReason;
            }

            // One commit writes the batch ids and amendment reasons gathered above.
            _session.SaveChanges();

            return memoryStream.ToArray();
        }

        /// <summary>
        /// Maps one form into a 480.7F record. The company's data fills the Payee* fields and the
        /// contractor's data fills the Payer* fields, as the record structure names them.
        /// Exceptions from here are caught by Handle and reported as missing data.
        /// </summary>
        private I4807FRecordStructure GetInformative4807Fs(Company company, Informative4807F i4807F, Contractor contractor, string recordType, string year, string fileType)
        {
            var informative = new I4807FRecordStructure();
            informative.ControlNumber = i4807F.SerialNumber;
            informative.DocumentType = recordType;
            informative.TaxYear = year;
            informative.PayeeIdType = CompanyHelper.GetPayerIdType(company);
            informative.PayeeEin = company.EIN;
            // Names and street lines go through ToEfileNoSpecialCharacterOrSymbol, while city and
            // state use ReplaceSpecialCharacters and are upper-cased.
            informative.PayeeName = CompanyHelper.GetPayerName(company).ToEfileNoSpecialCharacterOrSymbol(30, true);
            informative.PayeePostalAddressLine1 = company.PostalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35, true);
            informative.PayeePostalAddressLine2 = company.PostalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35, true);
            informative.PayeePostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
            informative.PayeePostalState = company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper();
            // The zip is normalised once, then split into the main zip and its extension fields.
            var postalCopy = EFileCommon.FormatZip(company.PostalAddress.Zip);
            informative.PayeePostalZip = EFileCommon.FormatPostalZip(postalCopy);
            informative.PayeePostalZipExt = EFileCommon.FormatPostalZipExt(postalCopy);
            informative.PayeeEmail = company.Email;
            informative.PayeePhoneNumber = company.Phone;

            informative.PayerType = CompanyHelper.GetTypeIdPayeeIncludingAlternateId(contractor).ToString();
            // Type "3" takes the contractor's AlternateId, and any other type takes the SSN. The
            // value is zero-padded on the left to 11 characters, e.g. "123456789" becomes
            // "00123456789".
            informative.PayerSSN = (informative.PayerType == "3" ? contractor.AlternateId : contractor.SSN).PadLeft(11, '0');
            informative.PayerName = CompanyHelper.GetPayeeName(contractor, i4807F.Contractor.ContractorTypeId);

            // Separate name parts are filled only for individual contractors; for others these
            // fields stay unset.
            if (i4807F.Contractor.ContractorTypeId == ContractorType.Individual)
            {
                informative.PayerFirstName = contractor.FirstName.ToEfileNoSpecialCharacterOrSymbol(0, false);
                informative.PayerMiddleName = contractor.MiddleName.ToEfileNoSpecialCharacterOrSymbol(0, false);
                informative.PayerLastName = contractor.LastName.ToEfileNoSpecialCharacterOrSymbol(0, false);
                informative.PayerSecondLastName = contractor.SecondLastName.ToEfileNoSpecialCharacterOrSymbol(0, false);
            }

            // The original payee id type and id come back empty when the form's document type is
            // Amended or no original is found.
            var payee = InformativeCreateEFileCommon.GetOriginalPayee(i4807F, fileType);
            informative.PayeeIdTypeOriginal = payee.PayeeIdType;
            informative.PayeeIdOriginal = payee.PayeeId;
            informative.PayerPostalAddressLine1 = contractor.PostalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35, true);
            informative.PayerPostalAddressLine2 = contractor.PostalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35, true);
            informative.PayerPostalCity = contractor.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
            informative.PayerPostalState = contractor.PostalAddress.State.ReplaceSpecialCharacters().ToUpper();
            var payerPostalCopy = EFileCommon.FormatZip(contractor.PostalAddress.Zip);
            informative.PayerPostalZip = EFileCommon.FormatPostalZip(payerPostalCopy);
            informative.PayerPostalZipExt = EFileCommon.FormatPostalZipExt(payerPostalCopy);
            // Flag fields are written as "1" when set and as an empty string otherwise.
            informative.TypeOfClientBusiness = (i4807F.Data.TypeOfClient == TypeOfClient.Business) ? "1" : string.Empty;
            informative.TypeOfClientResidential = (i4807F.Data.TypeOfClient == TypeOfClient.Residential) ? "1" : string.Empty;
            informative.PayerAccountNumber = contractor.BankAccountNo;
            informative.Intermediary = i4807F.Data.Intermediary ? "1" : string.Empty;

            if (i4807F.Data.Intermediary)
            {
                informative.IntermediaryTypeId = ContractorHelper.GetContractorTypeNumber(i4807F.Data.ContractorTypeId);
                // Int32.Parse throws on a value that is not all digits, for example "123-45-6789".
                // Handle then reports this contractor as missing data.
                informative.IntermediaryId = Int32.Parse(i4807F.Data.SSN);
                informative.IntermediaryName = i4807F.Data.ContractorTypeId == ContractorType.Company ? i4807F.Data.CompanyName : String.Format("{0} {1} {2} {3}", i4807F.Data.FirstName, i4807F.Data.MiddleName, i4807F.Data.LastName, i4807F.Data.SecondLastName);
            }

            informative.Line1 = i4807F.Data.AmountPaid.Line1;
            informative.Line1GroupPolicy = i4807F.Data.Line1GroupPolicy ? "1" : string.Empty;
            informative.Line2 = i4807F.Data.AmountPaid.Line2;
            informative.Line2GroupPolicy = i4807F.Data.Line2GroupPolicy ? "1" : string.Empty;
            informative.Line3 = i4807F.Data.AmountPaid.Line3;
            informative.Line4 = i4807F.Data.AmountPaid.Line4;
            informative.Line5 = i4807F.Data.AmountPaid.Line5;
            informative.Line6 = i4807F.Data.AmountPaid.Line6;
            informative.Line7 = i4807F.Data.AmountPaid.Line7;
            informative.FinancedPayment = i4807F.Data.FinancedPayment ? "1" : string.Empty;

            // The original form's serial number is written only for amended forms or record type
            // "X"; otherwise the field is 0.
            informative.ControlNumberOfOriginal480s = (i4807F.Amended || recordType == "X") ? i4807F.OriginalSerialNumber : 0;
            if (recordType != "X" && i4807F.Amended)
            {
                // A reason is written only for amended forms outside record type "X". An empty
                // reason defaults to "Correcciones".
                informative.ReasonForChange = string.IsNullOrEmpty(i4807F.AmendmentReason) ? "Correcciones" : i4807F.AmendmentReason;
            }
            else
            {
                informative.ReasonForChange = string.Empty;
            }

            return informative;
        }
    }
}
