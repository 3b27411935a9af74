/*
 * Builds a 480.7A electronic filing for one company and returns it as ASCII bytes. Handle loads
 * the company, its informative-returns preparer and the application year. It then writes one
 * submitter record and one employer record, pages through the qualifying forms adding one 480.7A
 * record per form, and ends with one 480.5 summary record. FileHelpers writes these heterogeneous
 * records in list order through a MultiRecordEngine into an in-memory stream. Forms whose record
 * cannot be built do not stop the loop; their contractor names are gathered and reported together
 * after the last page.
 */
using RalmeVia.Module.PRPay15.Data.Entities.Informatives;
using System.Collections.Generic;
using System.Text;
using RalmeVia.Module.PRPay15.Data.FileStructure.Informatives;
using Raven.Client;
using RalmeVia.Data;
using System.Linq;
using RalmeVia.Module.PRPay15.Data.Enums;
using RalmeVia.Module.PRPay15.Models;
using RalmeVia.Module.PRPay15.CQRS.Queries;
using FileHelpers;
using RalmeVia.Module.PRPay15.Data.Entities;
using simplyCQRS;
using simplyCQRS.Saga;
using System.IO;
using RalmeVia.Module.PRPay15.Infrastructure.Helpers.W2;
using RalmeVia.Utils.Exceptions;
using RalmeVia.Utils.Extensions;
using System;

namespace RalmeVia.Module.PRPay15.CQRS.Sagas {
    /// <summary>
    /// Saga handler whose result is the finished e-file content, not a stored document.
    /// </summary>
    public class Informative4807A_CreateEFileSagaHandler : SagaHandler<Informative4807A_CreateEFileSaga, byte[]> {
        /// <summary>
        /// RavenDB session used to load the company and the preparer, both in Handle and in the
        /// submitter-record builder.
        /// </summary>
        private readonly IDocumentSession _session;

        public Informative4807A_CreateEFileSagaHandler(IDocumentSession session) : base() {
            this._session = session;
        }

        public override byte[] Handle(Informative4807A_CreateEFileSaga saga) {

            // Converts the saga's company id into the session's string document id before loading.
            var id = _session.GetStringId<Company>(saga.CompanyId);
            
            Company company = _session.Load<Company>(id);
            Application application = Bus.Query<Application>(new ApplicationQuery());
            // The preparer is stored as a document id on the company, so a blank id means there is
            // nothing to load and the file cannot be built.
            if(string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Preparer)) {
                throw new Exception("Missing Preparer Info");
            }
            Preparer preparer = _session.Load<Preparer>(company.AnnualInformation.InformativeReturns.Preparer);
            // One-based page counter for the search query, advanced after each page.
            int pagingNumber = 1;
            Informative4807A_SearchQueryResult searchResult;
            List<object> informativeRecords = new List<object>();
            // Counts forms added while the saga's record type is "X"; the 480.5 summary uses it as
            // its document count in that case.
            int deletedRecors = 0;
            // Every record class placed in the list must be registered here, or the engine cannot
            // write it.
            var fileHelperEngine = new MultiRecordEngine(typeof(I4807ARecordStructure),
                typeof(I480SURecordStructure), typeof(I480PARecordStructure), typeof(I4805_RecordStructure));
            // Header records go first so the output order is submitter, employer, forms and then
            // summary.
            informativeRecords.Add(GetI480SURecord(company, saga.Resubmit));
            informativeRecords.Add(GetI480PARecord(company, preparer, application.Year, saga.FileType));
            // Holds the amendment reason of the last form processed; the summary record uses it as
            // its reason for change.
            string amendedReason = string.Empty;
            List<string> missingDataContractors = new List<string>();
            do {
                // Requests 1024 forms per page, ordered by serial number, keeping only forms of
                // the saga's document type that have a serial number and no e-file confirmation
                // number.
                searchResult = Bus.Query<Informative4807A_SearchQueryResult>(new Informative4807A_SearchQuery() {
                    CompanyId = company.Id,
                    OnlyFormsWithSerialNumber = true,
                    OnlyFormsWithoutEFileConfirmationlNumber = true,
                    FilterByDocumentType = true,
                    DocumentType = saga.DocumentType,
                    PagingModel = new InformativePagingModel() {
                        currentPage = pagingNumber,
                        orderBy = InformativeSortOptions.SerialNumber.ToString(),
                        status = "All",
                        pageSize = 1024
                    }
                });

                // This check runs on every page, not just the first, and aborts the whole build.
                if(searchResult.Total == 0) {
                    throw new Exception("UI_Informatives_Message_NoFormsToAddToFile");
                }

                foreach (var dbItem in searchResult.Informative4807A) {
                    try {
                        // The form's records are added before BatchId is stamped, so a form that
                        // throws neither contributes records nor gets the batch id.
                        informativeRecords.AddRange(GetInformative4807As(company, dbItem, dbItem.Contractor, saga.RecordType, application.Year));
                        dbItem.BatchId = saga.BatchId;
                        amendedReason = dbItem.AmendmentReason;
                        if(saga.RecordType == "X") {
                            deletedRecors++;
                        }
                    }
                    catch (Exception) {
                        // Individuals are reported as "First Last" and any other contractor type
                        // by company name.
                        string contractorName = dbItem.Contractor.ContractorTypeId == ContractorType.Individual ?
                            $"{ dbItem.Contractor.FirstName } { dbItem.Contractor.LastName }" : dbItem.Contractor.CompanyName;
                        missingDataContractors.Add(contractorName);
                    }
                }
                pagingNumber++;
            } while (searchResult.Informative4807A.ToList().Count == 1024);
            // Raised only after all pages are read, so one exception lists every contractor with
            // incomplete data.
            if(missingDataContractors.Count > 0) {
                throw new W2MissingDataException(missingDataContractors, "UI_Informative_Message_MissingData");
            }
            informativeRecords.Add(Get4805Records(company, application.Year, saga.FileType, amendedReason, saga.RecordType, deletedRecors));
            // The stream holds the plain e-file text, not a compressed archive.
            MemoryStream zipStream = new MemoryStream();
            StreamWriter eFileStreamWriter = new StreamWriter(zipStream, Encoding.ASCII);
            fileHelperEngine.WriteStream(eFileStreamWriter, informativeRecords);
            // Flushing pushes the writer's buffered characters into the stream; without it ToArray
            // could miss the tail of the file.
            eFileStreamWriter.Flush();
            return zipStream.ToArray();
        }

        /// <summary>
        /// Builds the submitter record from the company's informative-returns address and the
        /// preparer, which is loaded again here by the same id Handle checked.
        /// </summary>
        private object GetI480SURecord(Company company, bool resubmit) {
            Preparer preparer = _session.Load<Preparer>(company.AnnualInformation.InformativeReturns.Preparer);
            CompanyContact contact = MiscHelpers.GetInformativesContact(company, true);
            I480SURecordStructure structure = new I480SURecordStructure() {
                SubmitterEin = company.EIN,
                ResubIndicator = resubmit ? "1" : "0",
                CompanyName = company.Name.ReplaceSpecialCharacters().ToUpper(),
            };
            // Blank zips become "00000" and others are trimmed and left-padded to five, e.g. "901"
            // becomes "00901" and "009011234" keeps all nine characters.
            string zip = string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Address.Zip)
                ? string.Empty.PadLeft(5, '0') : company.AnnualInformation.InformativeReturns.Address.Zip.Trim().PadLeft(5, '0');
            structure.CompanyAddressLine1 = company.AnnualInformation.InformativeReturns.Address.Street.ReplaceSpecialCharacters().ToUpper();
            structure.CompanyAddressLine2 = company.AnnualInformation.InformativeReturns.Address.Urbanization.ReplaceSpecialCharacters().ToUpper();
            structure.CompanyCity = company.AnnualInformation.InformativeReturns.Address.City.ReplaceSpecialCharacters().ToUpper();
            structure.CompanyState = company.AnnualInformation.InformativeReturns.Address.State.ToUpper();
            // The first five characters form the zip and any remainder is the extension, e.g.
            // "009011234" gives "00901" and "1234", while "00901" gives an empty extension.
            structure.CompanyZip = zip.Substring(0, 5);
            structure.CompanyZipExt = zip.Length > 5 ? zip.Substring(5, zip.Length - 5) : string.Empty;
            // Joins first and last name with a space and appends "-" plus the second last name
            // only when one is present, e.g. A, B, C gives "A B-C".
            structure.SubmitterName = $"{preparer.FirstName.ReplaceSpecialCharacters().ToUpper()} " +
                             $"{preparer.LastName.ReplaceSpecialCharacters().ToUpper()}" +
                             $"{(!string.IsNullOrWhiteSpace(preparer.SecondLastName) ? "-" : string.Empty)}" +
                             $"{(!string.IsNullOrWhiteSpace(preparer.SecondLastName) ? preparer.SecondLastName.ReplaceSpecialCharacters().ToUpper() : string.Empty)}";

            // Same zip handling as above, applied to the preparer's physical address.
            zip = string.IsNullOrWhiteSpace(preparer.PINS.PhysicalAddress.Zip)
               ? string.Empty.PadLeft(5, '0') : preparer.PINS.PhysicalAddress.Zip.Trim().PadLeft(5, '0');
            structure.SubmitterAddressLine1 = preparer.PINS.PhysicalAddress.Street.ToEfileStreetAddressLine();
            structure.SubmitterAddressLine2 = preparer.PINS.PhysicalAddress.Urbanization.ToEfileStreetAddressLine();
            structure.SubmitterCity = preparer.PINS.PhysicalAddress.City.ReplaceSpecialCharacters();
            structure.SubmitterState = preparer.PINS.PhysicalAddress.State;
            structure.SubmitterZipCode = zip.Substring(0, 5);
            structure.SubmitterZipCodeExt = zip.Length > 5 ? zip.Substring(5, zip.Length - 5) : string.Empty;
            structure.ContactName = contact.CompleteName.ReplaceSpecialCharacters();
            structure.ContactPhoneNumber = contact.MainPhone;
            structure.ContactEmail = contact.Email;
            structure.ContactFax = contact.Fax;
            structure.PreferredContactMethod = "2";
            return structure;
        }

        /// <summary>
        /// Builds the employer record from the company's informative-returns data and the passed-in
        /// preparer and tax year.
        /// </summary>
        private object GetI480PARecord(Company company, Preparer preparer, string year, string fileType) {
            CompanyContact contact = MiscHelpers.GetInformativesContact(company, true);
            I480PARecordStructure structure = new I480PARecordStructure() {
                TaxYear = year
            };
            // Only a preparer of the Company type gets code "1"; every other type leaves the field
            // empty.
            structure.PreparerCode = preparer.PreparerType == PreparerType.Company ? "1" : string.Empty;
            structure.EmployerEin = company.EIN;
            // Same form type code as the 480.5 summary record.
            structure.FormType = "6";
            structure.FileType = fileType;
            // Same five-digit padding and split as in the submitter record; the extension is left
            // empty when the zip has five characters or fewer.
            string zip = string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Address.Zip)
                ? string.Empty.PadLeft(5, '0') : company.AnnualInformation.InformativeReturns.Address.Zip.Trim().PadLeft(5, '0');
            structure.EmployerName = company.AnnualInformation.InformativeReturns.CompanyName;
            structure.EmployerPostalAddressLine1 = company.AnnualInformation.InformativeReturns.Address.Street.ReplaceSpecialCharacters().ToUpper();
            structure.EmployerPostalAddressLine2 = company.AnnualInformation.InformativeReturns.Address.Urbanization.ReplaceSpecialCharacters().ToUpper();
            structure.EmployerPostalCity = company.AnnualInformation.InformativeReturns.Address.City.ReplaceSpecialCharacters().ToUpper();
            structure.EmployerPostalState = company.AnnualInformation.InformativeReturns.Address.State.ToUpper();
            structure.EmployerPostalZip = zip.Substring(0, 5);
            structure.EmployerPostalZipExt = zip.Length > 5 ? zip.Substring(5, zip.Length - 5) : string.Empty;
            structure.ContactEmail = contact.Email;
            return structure;
        }

        /// <summary>
        /// Maps one 480.7A form to a one-element record list, with the company as recipient and the
        /// form's contractor as borrower.
        /// </summary>
        private List<object> GetInformative4807As(Company company, Informative4807A i4807A, Contractor contractor, string recordType, string year) {
            List<object> records = new List<object>(1);
            I4807ARecordStructure record1 = new I4807ARecordStructure();
            record1.ControlNumber = i4807A.SerialNumber;
            record1.DocumentType = recordType;
            record1.TaxYear = year;
            record1.RecipientEin = company.EIN;
            record1.RecipientName = company.Name.ReplaceSpecialCharacters().ToUpper();
            record1.RecipientPostalAddressLine1 = company.PostalAddress.Street.ReplaceSpecialCharacters().ToUpper();
            record1.RecipientPostalAddressLine2 = company.PostalAddress.Urbanization.ReplaceSpecialCharacters().ToUpper();
            record1.RecipientPostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
            record1.RecipientPostalState = company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper();
            // Unlike the header records, an extension here is left-padded to four digits, and a
            // missing one becomes "0000", e.g. "0090112" gives "00901" and "0012".
            string zip = string.IsNullOrWhiteSpace(company.PostalAddress.Zip)
                ? string.Empty.PadLeft(5, '0') : company.PostalAddress.Zip.Trim().PadLeft(5, '0');
            record1.RecipientPostalZip = zip.Substring(0, 5);
            record1.RecipientPostalZipExt = zip.Length > 5 ? zip.Substring(5, zip.Length - 5).PadLeft(4, '0') : "0000";
            record1.BorrowerSSN = i4807A.Contractor.SSN;
            // A borrower name is filled only for company contractors; individuals are written as
            // separate name parts further down.
            record1.BorrowerName = i4807A.Contractor.ContractorTypeId == ContractorType.Company ?
                i4807A.Contractor.CompanyName.ReplaceSpecialCharacters().ToUpper() : string.Empty;
            record1.BorrowerPostalAddressLine1 = i4807A.Contractor.PostalAddress.Street.ReplaceSpecialCharacters().ToUpper();
            record1.BorrowerPostalAddressLine2 = i4807A.Contractor.PostalAddress.Urbanization.ReplaceSpecialCharacters().ToUpper();

            record1.BorrowerPostalCity = i4807A.Contractor.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
            record1.BorrowerPostalState = i4807A.Contractor.PostalAddress.State.ReplaceSpecialCharacters().ToUpper();
            // Reads the zip from the contractor argument while the other borrower fields use the
            // form's own contractor; Handle passes the form's contractor, so both refer to it.
            zip = string.IsNullOrWhiteSpace(contractor.PostalAddress.Zip)
                ? string.Empty.PadLeft(5, '0') : contractor.PostalAddress.Zip.Trim().PadLeft(5, '0');
            record1.BorrowerPostalZip = zip.Substring(0, 5);
            record1.BorrowerPostalZipExt = zip.Length > 5 ? zip.Substring(5, zip.Length - 5).PadLeft(4, '0') : "0000";
            record1.JointBorrowerSSN = i4807A.Data.JointBorrowerSSN;
            record1.JointBorrowerName = i4807A.Data.JointBorrowerName;
            record1.InterestPaidByBorrower = i4807A.Data.Amount.InterestPaidByBorrower;
            record1.LoanOriginationFeesPaid = i4807A.Data.Amount.LoanOriginationFeesPaid;
            // Paid maps to "P", Financed to "F" and any other value to an empty string; the
            // discount fee flag below follows the same mapping.
            record1.LoanOriginationFeesPaidOrFinanced = i4807A.Data.Amount.LoanOriginationFeesPaidOrFinanced == LoanPaidDirectlyByBorrower.Paid
               ? "P" : i4807A.Data.Amount.LoanOriginationFeesPaidOrFinanced == LoanPaidDirectlyByBorrower.Financed ? "F" : string.Empty;
            record1.LoanDiscountFeesPaid = i4807A.Data.Amount.LoanDiscountFeesPaid;
            record1.LoanDiscountFeesPaidOrFinanced = i4807A.Data.Amount.LoanDiscountFeesPaidOrFinanced == LoanPaidDirectlyByBorrower.Paid
                ? "P" : i4807A.Data.Amount.LoanDiscountFeesPaidOrFinanced == LoanPaidDirectlyByBorrower.Financed ? "F" : string.Empty;
            record1.RefundInterest = i4807A.Data.Amount.RefundInterest;
            record1.PropertyTaxes = i4807A.Data.Amount.PropertyTaxes;
            record1.PrincipalBalance = i4807A.Data.Amount.PrincipalBalance;
            record1.LoanAccountNumber = i4807A.Data.LoanAccountNumber;
            // Pads the loan term to three digits, e.g. "30" becomes "030", and a blank term
            // becomes "000".
            record1.LoanTerm = string.IsNullOrWhiteSpace(i4807A.Data.LoanTerm) ? "000" : i4807A.Data.LoanTerm.PadLeft(3, '0');
            if (i4807A.Contractor.ContractorTypeId == ContractorType.Individual) {
                record1.BorrowerFirstName = i4807A.Contractor.FirstName;
                record1.BorrowerMiddleName = i4807A.Contractor.MiddleName;
                record1.BorrowerLastName = i4807A.Contractor.LastName;
                record1.BorrowerSecondLastName = i4807A.Contractor.SecondLastName;
            }
            // Amended forms and record type "X" carry the original serial number and a reason,
            // which defaults to "Correcciones" when empty; other forms get 0 and an empty reason.
            record1.ControlNumberOfOriginal480s = i4807A.Amended || recordType == "X" ? i4807A.OriginalSerialNumber : 0;
            record1.ReasonForChange = i4807A.Amended || recordType == "X" ? (string.IsNullOrEmpty(i4807A.AmendmentReason) ? "Correcciones" : i4807A.AmendmentReason) : "";
            // The amended date is set only for amended forms, even when the record type is "X".
            record1.AmendedDate = i4807A.Amended ? i4807A.AmendedDate : (DateTime?)null;
            records.Add(record1);
            return records;
        }

        /// <summary>
        /// Builds the closing 480.5 summary record from the company's postal address and a
        /// per-company 480.7A summary query.
        /// </summary>
        private I4805_RecordStructure Get4805Records(Company company, string year, string fileType, string amendedReason, string recordType, int totalDeletedRecords) {
            I4805_RecordStructure structure = new I4805_RecordStructure() {
                DocumentType = fileType == "O" ? "O" : "A",
                AmendedDate = fileType == "A" ? DateTime.Now : (DateTime?)null,
                ReasonForChange = fileType == "A" || recordType == "X" ? (string.IsNullOrEmpty(amendedReason) ? "Correcciones" : amendedReason) : "",
                FormType = "6",
                TaxYear = year,
                WithholdingAgentEin = company.EIN,
                WithholdingAgentName = company.Name.ReplaceSpecialCharacters().ToUpper(),
                WithholdingAgentPostalAddressLine1 = company.PostalAddress.Street.ReplaceSpecialCharacters().ToUpper(),
                WithholdingAgentPostalAddressLine2 = company.PostalAddress.Urbanization.ReplaceSpecialCharacters().ToUpper(),
                WithholdingAgentPostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper(),
                WithholdingAgentPostalState = company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper()
            };
            var zip = string.IsNullOrWhiteSpace(company.PostalAddress.Zip)
                ? string.Empty.PadLeft(5, '0') : company.PostalAddress.Zip.Trim().PadLeft(5, '0');
            structure.WithholdingAgentPostalZip = zip.Substring(0, 5);
            // Same four-digit extension padding as the 480.7A records.
            structure.WithholdingAgentPostalZipExt = zip.Length > 5 ? zip.Substring(5, zip.Length - 5).PadLeft(4, '0') : "0000";

            // The summary query is filtered only by company and informative type, not by document
            // type or batch.
            var query = Bus.Query<Informative4805SummaryQueryResult>(new Informative4805SummaryQuery() { CompanyId = company.Id, InformativeType = InformativeType.I480_7A });
            // With record type "X" the count is the number of forms added in Handle; otherwise it
            // is the query's total, while the amounts come from the query in both cases.
            structure.NumberOfDocuments = recordType == "X" ? totalDeletedRecords : query.TotalCount;
            structure.TotalAmountWithheld = query.TotalWithheld;
            structure.TotalAmountPaid = query.TotalPaid;
            // A null entity type becomes 0; Enum.TryParse accepts the numeric string, so the code
            // is the first character of the matching member name, or of the number itself when no
            // member has that value.
            structure.TaxPayerType = Enum.TryParse((company.EntityTypeId).GetValueOrDefault().ToString(), out EntityType entityType) ?
                entityType.ToString()[0].ToString() : string.Empty;
            return structure;
        }
    }
}
