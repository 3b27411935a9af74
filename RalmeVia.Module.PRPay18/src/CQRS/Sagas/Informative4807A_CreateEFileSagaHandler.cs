/*
 * Builds an ASCII fixed-layout e-file for a company's 480.7A informative forms and returns it as
 * bytes. Handle first writes one submitter record and one payer record. It then pages through the
 * forms that have a serial number but no e-file confirmation number, turning each into a detail
 * record. It ends with one summary record whose totals come from a separate summary query. The
 * file keeps the order in which records are added to the list, and forms that fail to convert are
 * reported together by contractor name instead of stopping at the first one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using FileHelpers;
using RalmeVia.Data;
using RalmeVia.Module.PRPay18.CQRS.Queries;
using RalmeVia.Module.PRPay18.Data.Entities;
using RalmeVia.Module.PRPay18.Data.Entities.Informatives;
using RalmeVia.Module.PRPay18.Data.Enums;
using RalmeVia.Module.PRPay18.Data.FileStructure.Informatives;
using RalmeVia.Module.PRPay18.Infrastructure.Helpers;
using RalmeVia.Module.PRPay18.Infrastructure.Helpers.W2;
using RalmeVia.Module.PRPay18.Models;
using RalmeVia.Utils.Exceptions;
using RalmeVia.Utils.Extensions;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay18.CQRS.Sagas
{
    public class Informative4807A_CreateEFileSagaHandler : SagaHandler<Informative4807A_CreateEFileSaga, byte[]>
    {
        private readonly IDocumentSession _session;

        public Informative4807A_CreateEFileSagaHandler(IDocumentSession session)
        {
            _session = session;
        }

        /// <summary>
        /// Returns the file bytes. It throws before anything is written when no preparer is set,
        /// when no form matches, or when any form fails to convert.
        /// </summary>
        public override byte[] Handle(Informative4807A_CreateEFileSaga saga)
        {
            string cid = _session.GetStringId<Company>(saga.CompanyId);
            Company company = _session.Load<Company>(cid);
            // The application's Year becomes the tax year on the payer, detail and summary
            // records.
            Application application = Bus.Query<Application>(new ApplicationQuery());

            // A preparer ID is required up front because the submitter and payer records both read
            // preparer data.
            if (string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Preparer))
                throw new Exception("Missing Preparer Info");

            Preparer preparer = _session.Load<Preparer>(company.AnnualInformation.InformativeReturns.Preparer);

            List<object> records = new List<object>();
            int paging = 1;
            int totalDeletedRecords = 0;
            Informative4807A_SearchQueryResult result;

            // The engine knows the four record layouts and writes each object in the list with the
            // layout that matches its type. Despite its name, it is only used here to write the
            // file.
            var recordsToDelete = new MultiRecordEngine (
                typeof(I4807ARecordStructure),
                typeof(I480SURecordStructure),
                typeof(I480PARecordStructure),
                typeof(I4805_RecordStructure)
                );
            // The header records go first, submitter then payer, so they come before every detail
            // record.
            records.Add(GetI480SURecord(company, saga.Resubmit));
            records.Add(GetI480PARecord(company, preparer, application.Year, saga.FileType));
            // Holds the amendment reason of the last form converted, which the summary record
            // reuses for amended files.
            string amendedReason=string.Empty;
            // Collects the names of contractors whose forms failed to convert.
            List<string> validationMessages = new List<string>();

            do
            {
                // Forms come 1024 per page in serial-number order and are limited to the requested
                // document type, so detail records are written sorted by control number.
                result = Bus.Query<Informative4807A_SearchQueryResult>(new Informative4807A_SearchQuery()
                {
                    CompanyId = company.Id,
                    OnlyFormsWithSerialNumber = true,
                    OnlyFormsWithoutEFileConfirmationlNumber = true,
                    FilterByDocumentType = true,
                    DocumentType = saga.DocumentType,
                    PagingModel = new InformativePagingModel()
                    {
                        currentPage = paging,
                        orderBy = InformativeSortOptions.SerialNumber.ToString(),
                        status = "All",
                        pageSize = 1024
                    }
                });

                // Aborts the whole file when the query reports no matching forms. The message is a
                // UI resource key.
                if (result.Total == 0)
                    throw new Exception("UI_Informatives_Message_NoFormsToAddToFile");


                foreach (var i4807A in result.Informative4807A)
                {
                    try
                    {
                        // Any exception while building a record moves this form into the
                        // missing-data list instead of aborting the loop.
                        records.AddRange(GetInformative4807As(company, i4807A, i4807A.Contractor, saga.RecordType, application.Year));
                        // The batch ID is stamped on the form only after its record was built
                        // successfully.
                        i4807A.BatchId = saga.BatchId;
                        amendedReason = i4807A.AmendmentReason;
                        // For record type X, each converted form is counted so that the summary
                        // can report this count instead of the query total.
                        if (saga.RecordType == "X")
                            totalDeletedRecords++;
                    }
                    catch (Exception)
                    {
                        string name;
                        // Individuals are listed by first and last name, and everyone else by
                        // company name.
                        if (i4807A.Contractor.ContractorTypeId == ContractorType.Individual)
                            name = string.Format("{0} {1}", i4807A.Contractor.FirstName, i4807A.Contractor.LastName);
                        else
                            name = i4807A.Contractor.CompanyName;

                        validationMessages.Add(name);
                    }
                }

                // Another page is fetched only when this one was full. For example, 1500 forms end
                // after page two returns 476, while 2048 forms give two full pages and then an
                // empty third page that ends the loop.
                paging++;
            } while (result.Informative4807A.ToList().Count == 1024);

            // All failures are thrown together after every page has been read, so no file is
            // produced if any form failed.
            if (validationMessages.Count > 0)
                throw new W2MissingDataException(validationMessages, "UI_Informative_Message_MissingData");

            // The summary record goes last, after all detail records.
            records.Add(Get4805Records(company, application.Year, saga.FileType, amendedReason, saga.RecordType, totalDeletedRecords));

            var ms = new MemoryStream();
            using (var streamWriter = new StreamWriter(ms, Encoding.ASCII))
            {
                recordsToDelete.WriteStream(streamWriter, records);
                streamWriter.Flush();
                // ToArray is taken after Flush and while the writer is still open, so the bytes
                // include everything that was written.
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Builds the submitter header from the company's informative-returns address, the
        /// preparer's physical address, and the contact returned by MiscHelpers. It loads the
        /// preparer again from the session.
        /// </summary>
        private object GetI480SURecord(Company company, bool resubmit)
        {
            Preparer preparer = _session.Load<Preparer>(company.AnnualInformation.InformativeReturns.Preparer);
            CompanyContact workerContact = MiscHelpers.GetInformativesContact(company, true);

            I480SURecordStructure record = new I480SURecordStructure();
            record.SubmitterEin = company.EIN;
            record.PayerIdType = CompanyHelper.GetPayerIdType(company);
            // The resubmit flag is written as "1" or "0".
            record.ResubIndicator = resubmit ? "1" : "0";
            record.CompanyName = CompanyHelper.GetPayerName(company).ReplaceSpecialCharacters().ToUpper();
            // A blank zip becomes "00000" and "901" pads to "00901". A nine-digit "009011234"
            // splits below into zip "00901" and extension "1234", while five digits leave an empty
            // extension.
            string zipCode = string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Address.Zip) ? string.Empty.PadLeft(5, '0') : company.AnnualInformation.InformativeReturns.Address.Zip.Trim().PadLeft(5, '0');
            record.CompanyAddressLine1 = company.AnnualInformation.InformativeReturns.Address.Street.ReplaceSpecialCharacters().ToUpper();
            record.CompanyAddressLine2 = company.AnnualInformation.InformativeReturns.Address.Urbanization.ReplaceSpecialCharacters().ToUpper();
            record.CompanyCity = company.AnnualInformation.InformativeReturns.Address.City.ReplaceSpecialCharacters().ToUpper();
            record.CompanyState = company.AnnualInformation.InformativeReturns.Address.State.ToUpper();
            record.CompanyZip = zipCode.Substring(0, 5);
            record.CompanyZipExt = zipCode.Length > 5 ? zipCode.Substring(5, zipCode.Length - 5) : string.Empty;
            // Produces "FIRST LAST", or "FIRST LAST-SECOND" when a second last name exists, all
            // uppercased.
            record.SubmitterName = string.Format("{0} {1}{2}{3}", preparer.FirstName.ReplaceSpecialCharacters().ToUpper(), preparer.LastName.ReplaceSpecialCharacters().ToUpper(), !string.IsNullOrWhiteSpace(preparer.SecondLastName) ? "-" : string.Empty, !string.IsNullOrWhiteSpace(preparer.SecondLastName) ? preparer.SecondLastName.ReplaceSpecialCharacters().ToUpper() : string.Empty);
            zipCode = string.IsNullOrWhiteSpace(preparer.PINS.PhysicalAddress.Zip) ? string.Empty.PadLeft(5, '0') : preparer.PINS.PhysicalAddress.Zip.Trim().PadLeft(5, '0');
            // Unlike the company fields above, the submitter address fields are not uppercased
            // here.
            record.SubmitterAddressLine1 = preparer.PINS.PhysicalAddress.Street.ToEfileStreetAddressLine();
            record.SubmitterAddressLine2 = preparer.PINS.PhysicalAddress.Urbanization.ToEfileStreetAddressLine();
            record.SubmitterCity = preparer.PINS.PhysicalAddress.City.ReplaceSpecialCharacters();
            record.SubmitterState = preparer.PINS.PhysicalAddress.State;
            record.SubmitterZipCode = zipCode.Substring(0, 5);
            record.SubmitterZipCodeExt = zipCode.Length > 5 ? zipCode.Substring(5, zipCode.Length - 5) : string.Empty;
            record.ContactName = workerContact.CompleteName.ReplaceSpecialCharacters();
            record.ContactPhoneNumber = workerContact.MainPhone;
            record.ContactEmail = workerContact.Email;
            record.ContactFax = workerContact.Fax;
            record.PreferredContactMethod = "2";

            return record;
        }

        /// <summary>
        /// Builds the payer header for the given tax year and file type, using the preparer already
        /// loaded in Handle.
        /// </summary>
        private object GetI480PARecord(Company company, Preparer preparer, string year, string fileType)
        {
            CompanyContact workerContact = MiscHelpers.GetInformativesContact(company, true);

            I480PARecordStructure record = new I480PARecordStructure()
            {
                TaxYear = year
            };

            // Only company preparers get code "1"; any other preparer type leaves the field empty.
            record.PreparerCode = preparer.PreparerType == PreparerType.Company ? "1" : string.Empty;
            record.PayerIdType = CompanyHelper.GetPayerIdType(company);
            record.EmployerEin = company.EIN;
            record.FormType = "6";
            record.FileType = fileType;
            string zipCode = string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Address.Zip) ? string.Empty.PadLeft(5, '0') : company.AnnualInformation.InformativeReturns.Address.Zip.Trim().PadLeft(5, '0');
            // This name comes from the overload that also takes the informative-returns settings,
            // and it is not uppercased here, unlike the submitter record.
            record.EmployerName = CompanyHelper.GetPayerName(company, company.AnnualInformation.InformativeReturns);
            record.EmployerPostalAddressLine1 = company.AnnualInformation.InformativeReturns.Address.Street.ReplaceSpecialCharacters().ToUpper();
            record.EmployerPostalAddressLine2 = company.AnnualInformation.InformativeReturns.Address.Urbanization.ReplaceSpecialCharacters().ToUpper();
            record.EmployerPostalCity = company.AnnualInformation.InformativeReturns.Address.City.ReplaceSpecialCharacters().ToUpper();
            record.EmployerPostalState = company.AnnualInformation.InformativeReturns.Address.State.ToUpper();
            record.EmployerPostalZip = zipCode.Substring(0, 5);
            record.EmployerPostalZipExt = zipCode.Length > 5 ? zipCode.Substring(5, zipCode.Length - 5) : string.Empty;
            record.ContactEmail = workerContact.Email;

            return record;
        }

        /// <summary>
        /// Maps one 480.7A form to one detail record. The company fills the recipient fields, the
        /// contractor fills the borrower fields, and the form's data fills the property,
        /// joint-borrower and amount fields. Returns a one-element list.
        /// </summary>
        private List<object> GetInformative4807As(Company company, Informative4807A i4807A, Contractor contractor, string recordType, string year)
        {
            var records = new List<object>(1);
            I4807ARecordStructure record = new I4807ARecordStructure();
            record.ControlNumber = i4807A.SerialNumber;
            record.DocumentType = recordType;
            record.TaxYear = year;
            record.PayerIdType = CompanyHelper.GetPayerIdType(company);
            record.RecipientEin = company.EIN;
            record.RecipientName = CompanyHelper.GetPayerName(company).ReplaceSpecialCharacters().ToUpper();
            record.RecipientPostalAddressLine1 = company.PostalAddress.Street.ReplaceSpecialCharacters().ToUpper();
            record.RecipientPostalAddressLine2 = company.PostalAddress.Urbanization.ReplaceSpecialCharacters().ToUpper();
            record.RecipientPostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
            record.RecipientPostalState = company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper();
            string zipCode = string.IsNullOrWhiteSpace(company.PostalAddress.Zip) ? string.Empty.PadLeft(5, '0') : company.PostalAddress.Zip.Trim().PadLeft(5, '0');
            record.RecipientPostalZip = zipCode.Substring(0, 5);
            // Unlike the header records, the extension here is zero-padded to four digits and
            // defaults to "0000". For example, "00901" gives "0000" and "009011234" gives "1234".
            record.RecipientPostalZipExt = zipCode.Length > 5 ? zipCode.Substring(5, zipCode.Length - 5).PadLeft(4, '0') : "0000";
            // Company contractors are borrower type 1; every other contractor type is 2.
            record.TypeIdBorrower = contractor.ContractorTypeId == ContractorType.Company ? 1 : 2;
            record.BorrowerSSN = i4807A.Contractor.SSN;
            // Only company borrowers get a name here. Individual names go to the separate name
            // fields set further down.
            record.BorrowerName = i4807A.Contractor.ContractorTypeId == ContractorType.Company ? i4807A.Contractor.CompanyName.ReplaceSpecialCharacters().ToUpper() : string.Empty;
            record.BorrowerPostalAddressLine1 = i4807A.Contractor.PostalAddress.Street.ReplaceSpecialCharacters().ToUpper();
            record.BorrowerPostalAddressLine2 = i4807A.Contractor.PostalAddress.Urbanization.ReplaceSpecialCharacters().ToUpper();
            record.BorrowerPostalCity = i4807A.Contractor.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
            record.BorrowerPostalState = i4807A.Contractor.PostalAddress.State.ReplaceSpecialCharacters().ToUpper();
            zipCode = string.IsNullOrWhiteSpace(contractor.PostalAddress.Zip) ? string.Empty.PadLeft(5, '0') : contractor.PostalAddress.Zip.Trim().PadLeft(5, '0');
            record.BorrowerPostalZip = zipCode.Substring(0, 5);
            record.BorrowerPostalZipExt = zipCode.Length > 5 ? zipCode.Substring(5, zipCode.Length - 5).PadLeft(4, '0') : "0000";
            record.PropertyAddress1 = i4807A.Data.Address.Street.ReplaceSpecialCharacters().ToUpper();
            record.PropertyAddress2 = i4807A.Data.Address.Urbanization.ReplaceSpecialCharacters().ToUpper();
            record.PropertyCity = i4807A.Data.Address.City.ReplaceSpecialCharacters().ToUpper();
            record.PropertyState = i4807A.Data.Address.State.ReplaceSpecialCharacters().ToUpper();
            // Only the property zip has its dashes removed first, so "00901-1234" becomes zip
            // "00901" with extension "1234".
            zipCode = string.IsNullOrWhiteSpace(i4807A.Data.Address.Zip) ? string.Empty.PadLeft(5, '0') : i4807A.Data.Address.Zip.Replace("-", "").Trim().PadLeft(5, '0');
            record.PropertyZip = zipCode.Substring(0, 5);
            record.PropertyZipCodeExtension = zipCode.Length > 5 ? zipCode.Substring(5, zipCode.Length - 5).PadLeft(4, '0') : "0000";
            // An empty type stays empty, "Corporation" maps to "1", and any other value maps to
            // "2".
            record.TypeIdJointBorrower = string.IsNullOrEmpty(i4807A.Data.JointBorrowerType) ? string.Empty : (i4807A.Data.JointBorrowerType == "Corporation" ? "1" : "2");
            record.JointBorrowerSSN = i4807A.Data.JointBorrowerSSN;
            // The four name parts are joined with no separator between them.
            record.JointBorrowerName = string.Format("{0}{1}{2}{3}", i4807A.Data.JointBorrowerFirstName, i4807A.Data.JointBorrowerMiddleName, i4807A.Data.JointBorrowerLastName, i4807A.Data.JointBorrowerSecondLastName);
            record.JointBorrowerFirstName = i4807A.Data.JointBorrowerFirstName;
            record.JointBorrowerMiddleName = i4807A.Data.JointBorrowerMiddleName;
            record.JointBorrowerLastName = i4807A.Data.JointBorrowerLastName;
            record.JointBorrowerSecondLastName = i4807A.Data.JointBorrowerSecondLastName;
            record.InterestPaidByBorrower = i4807A.Data.Amount.InterestPaidByBorrower;
            record.LoanOriginationFeesPaid = i4807A.Data.Amount.LoanOriginationFeesPaid;
            // Paid maps to "P", Financed to "F", and any other value to an empty field.
            record.LoanOriginationFeesPaidOrFinanced = i4807A.Data.Amount.LoanOriginationFeesPaidOrFinanced == LoanPaidDirectlyByBorrower.Paid ? "P" : (i4807A.Data.Amount.LoanOriginationFeesPaidOrFinanced == LoanPaidDirectlyByBorrower.Financed ? "F" : string.Empty);
            record.LoanDiscountFeesPaid = i4807A.Data.Amount.LoanDiscountFeesPaid;
            record.LoanDiscountFeesPaidOrFinanced = i4807A.Data.Amount.LoanDiscountFeesPaidOrFinanced == LoanPaidDirectlyByBorrower.Paid ? "P" : (i4807A.Data.Amount.LoanDiscountFeesPaidOrFinanced == LoanPaidDirectlyByBorrower.Financed ? "F" : string.Empty);
            record.RefundInterest = i4807A.Data.Amount.RefundInterest;
            record.PropertyTaxes = i4807A.Data.Amount.PropertyTaxes;
            record.PrincipalBalance = i4807A.Data.Amount.PrincipalBalance;
            record.LoanAccountNumber = i4807A.Data.LoanAccountNumber;
            // The term is left-padded to three digits, so "30" becomes "030" and a blank term
            // becomes "000".
            record.LoanTerm = string.IsNullOrWhiteSpace(i4807A.Data.LoanTerm) ? "000" : i4807A.Data.LoanTerm.PadLeft(3, '0');

            if (i4807A.Contractor.ContractorTypeId == ContractorType.Individual)
            {
                record.BorrowerFirstName = i4807A.Contractor.FirstName;
                record.BorrowerMiddleName = i4807A.Contractor.MiddleName;
                record.BorrowerLastName = i4807A.Contractor.LastName;
                record.BorrowerSecondLastName = i4807A.Contractor.SecondLastName;
            }
            // Amended records and X records point back to the original form's serial number; all
            // others carry 0.
            record.ControlNumberOfOriginal480s = (i4807A.Amended || recordType == "X") ? i4807A.OriginalSerialNumber : 0;
            // Only amended records that are not type X carry a reason, defaulting to
            // "Correcciones" when none was entered.
            if (recordType != "X" && i4807A.Amended)
                record.ReasonForChange = string.IsNullOrEmpty(i4807A.AmendmentReason) ? "Correcciones" : i4807A.AmendmentReason;
            else
                record.ReasonForChange = string.Empty;
            records.Add(record);

            return records;
        }

        /// <summary>
        /// Builds the closing summary record for the whole file from the company's postal address
        /// and the summary query totals.
        /// </summary>
        private I4805_RecordStructure Get4805Records(Company company, string year, string fileType, string amendedReason, string recordType, int totalDeletedRecords)
        {
            var record = new I4805_RecordStructure();
            // Any file type other than "O" is written as "A".
            record.DocumentType = fileType == "O" ? "O" : "A";
            if (recordType == "X")
                record.ReasonForChange = string.Empty;
            // This check runs after the X check, so for file type "A" the amendment reason
            // replaces the cleared value even on X records. In other cases the field keeps
            // whatever the X check left.
            if (fileType == "A")
                record.ReasonForChange = string.IsNullOrEmpty(amendedReason) ? "Correcciones" : amendedReason;
            record.FormType = "6";
            record.TaxYear = year;
            record.PayerIdType = CompanyHelper.GetPayerIdType(company);
            record.WithholdingAgentEin = company.EIN;
            record.WithholdingAgentName = CompanyHelper.GetPayerName(company).ReplaceSpecialCharacters().ToUpper();
            record.WithholdingAgentPostalAddressLine1 = company.PostalAddress.Street.ReplaceSpecialCharacters().ToUpper();
            record.WithholdingAgentPostalAddressLine2 = company.PostalAddress.Urbanization.ReplaceSpecialCharacters().ToUpper();
            record.WithholdingAgentPostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
            record.WithholdingAgentPostalState = company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper();
            string zipCode = string.IsNullOrWhiteSpace(company.PostalAddress.Zip) ? string.Empty.PadLeft(5, '0') : company.PostalAddress.Zip.Trim().PadLeft(5, '0');
            record.WithholdingAgentPostalZip = zipCode.Substring(0, 5);
            record.WithholdingAgentPostalZipExt = zipCode.Length > 5 ? zipCode.Substring(5, zipCode.Length - 5).PadLeft(4, '0') : "0000";

            // The totals come from a separate summary query over all of the company's 480.7A
            // forms; only record type X counts the deleted records written above.
            var totals = Bus.Query<Informative4805SummaryQueryResult>(new Informative4805SummaryQuery() { CompanyId = company.Id, InformativeType = InformativeType.I480_7A });
            // For example, three converted X forms report 3 documents here, while the withheld and
            // paid totals still come from the query.
            record.NumberOfDocuments = recordType == "X" ? totalDeletedRecords : totals.TotalCount;
            record.TotalAmountWithheld = totals.TotalWithheld;
            record.TotalAmountPaid = totals.TotalPaid;
            record.TaxPayerType = CompanyHelper.GetTaxPayerType(company);

            return record;
        }
    }
}
