/*
 * Builds an ASCII fixed-width e-file for a company's 480.7A informative forms and returns it as
 * bytes. Handle first adds a submitter (480SU) record and a header (480PA) record. It then pages
 * through the matching forms 1024 at a time, turning each form into one detail record and setting
 * its BatchId. Last it adds a 4805 summary footer. A FileHelpers MultiRecordEngine writes the list
 * in insertion order, so the order of Add calls is the record order in the file. Forms whose
 * conversion throws are collected by contractor name and reported together before the footer is
 * built.
 */
using FileHelpers;
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Entities.Informatives;
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Module.PRPay17.Data.FileStructure.HeaderRecordStructure;
using RalmeVia.Module.PRPay17.Data.FileStructure.Informatives;
using RalmeVia.Module.PRPay17.Infrastructure.Helpers.W2;
using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Utils.Exceptions;
using RalmeVia.Utils.Extensions;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Saga;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    public class Informative4807A_CreateEFileSagaHandler : SagaHandler<Informative4807A_CreateEFileSaga, byte[]>
    {
        /// <summary>
        /// Raven session used to load the Company and Preparer documents; the queries go through
        /// Bus instead.
        /// </summary>
        readonly IDocumentSession _session;

        public Informative4807A_CreateEFileSagaHandler(IDocumentSession session)
        {
            _session = session;
        }

        /// <summary>
        /// Throws if the preparer id is blank, if the search reports no forms, or if any form fails
        /// to convert; otherwise returns the complete file.
        /// </summary>
        public override byte[] Handle(Informative4807A_CreateEFileSaga saga)
        {
            // Turns the saga's CompanyId into the session's document id for a Company before
            // loading.
            var companyId = _session.GetStringId<Company>(saga.CompanyId);
            var company = _session.Load<Company>(companyId);
            // The application year becomes TaxYear in the header, detail and footer records alike.
            var year = Bus.Query<Application>(new ApplicationQuery()).Year;
            // Checked before any record is built, because GetI480SURecord loads the same preparer
            // id again.
            if (String.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Preparer))
            {
                throw new Exception("Missing Preparer Info");
            }

            var preparer = _session.Load<Preparer>(company.AnnualInformation.InformativeReturns.Preparer);
            // Despite its name, this is the 1-based page number sent as currentPage, not a form
            // serial number.
            var serialNumber = 1;
            Informative4807A_SearchQueryResult informativeResult;
            var fileHelperObjList = new List<object>();
            // Counts only forms converted while RecordType is "X"; the footer uses it as its
            // document count for that record type.
            int totalDeletedRecords = 0;
            // The types listed here are the record layouts the engine can write; output order
            // comes from fileHelperObjList, not from this list.
            var multiEngine = new MultiRecordEngine(typeof(I4807ARecordStructure), typeof(I480SURecordStructure), typeof(I480PARecordStructure), typeof(I4805_RecordStructure));

            //add the 480SURecord
            fileHelperObjList.Add(GetI480SURecord(company, saga.Resubmit));
            // The header must follow the submitter record and come before any detail record, so
            // these two Adds come first.
            fileHelperObjList.Add(GetI480PARecord(company, preparer, year, saga.FileType));

            // Ends up holding the AmendmentReason of the last form that converted successfully;
            // the footer uses it as its reason for change.
            string lastAmendmentReason = string.Empty;
            var errorContractors = new List<string>();
            // The do-while always fetches at least one page and stops at the first page with fewer
            // than 1024 forms. With 2500 forms, pages 1 and 2 return 1024 each and page 3 returns
            // 452, which ends the loop. With exactly 2048 forms, a third page is still requested.
            do
            {
                // Selects only forms of the saga's DocumentType that have a serial number and no
                // e-file confirmation number, sorted by serial number, so detail records come out
                // in serial order.
                informativeResult = Bus.Query<Informative4807A_SearchQueryResult>(new Informative4807A_SearchQuery
                {
                    CompanyId = company.Id,
                    OnlyFormsWithSerialNumber = true,
                    OnlyFormsWithoutEFileConfirmationlNumber = true,
                    FilterByDocumentType = true,
                    DocumentType = saga.DocumentType,
                    PagingModel = new InformativePagingModel()
                    {
                        currentPage = serialNumber,
                        orderBy = InformativeSortOptions.SerialNumber.ToString(),
                        status = "All",
                        pageSize = 1024
                    }
                });

                // Checked on every page; it throws a message key, not display text.
                if (informativeResult.Total == 0)
                {
                    throw new Exception("UI_Informatives_Message_NoFormsToAddToFile");
                }

                foreach (var informative4807A in informativeResult.Informative4807A)
                {
                    // A failure on one form is caught so the remaining forms are still checked and
                    // every bad contractor can be reported at once.
                    try
                    {
                        // saga.RecordType becomes each detail record's DocumentType.
                        fileHelperObjList.AddRange(GetInformative4807As(company, informative4807A, informative4807A.Contractor, saga.RecordType, year));
                        informative4807A.BatchId = saga.BatchId;
                        lastAmendmentReason = informative4807A.AmendmentReason;
                        if (saga.RecordType == "X")
                        {
                            totalDeletedRecords++;
                        }
                    }
                    catch (Exception)
                    {
                        // Individuals are reported as "FirstName LastName"; every other contractor
                        // type is reported by CompanyName.
                        string name = informative4807A.Contractor.ContractorTypeId == ContractorType.Individual ? string.Format("{0} {1}", informative4807A.Contractor.FirstName, informative4807A.Contractor.LastName) : informative4807A.Contractor.CompanyName;
                        errorContractors.Add(name);
                    }
                }

                serialNumber++;
            }
            while (informativeResult.Informative4807A.ToList().Count == 1024);

            // When any form failed, the exception is thrown here, so neither a footer nor any
            // bytes are produced.
            if (errorContractors.Count > 0)
            {
                throw new W2MissingDataException(errorContractors, "UI_Informative_Message_MissingData");
            }

            // Add footer
            fileHelperObjList.Add(Get4805Records(company, year, saga.FileType, lastAmendmentReason, saga.RecordType, totalDeletedRecords));

            var ms = new MemoryStream();
            // ASCII encoding writes any non-ASCII character as '?', which is why most text fields
            // pass through ReplaceSpecialCharacters first.
            var sw = new StreamWriter(ms, Encoding.ASCII);
            multiEngine.WriteStream(sw, fileHelperObjList);
            // Without Flush, text still buffered in the StreamWriter would be missing from
            // ms.ToArray().
            sw.Flush();

            return ms.ToArray();
        }

        /// <summary>
        /// The company side uses the informative-returns address, uppercased. The submitter side
        /// uses the preparer's physical address. The contact comes from the informatives contact,
        /// with the company contact preferred.
        /// </summary>
        private object GetI480SURecord(Company company, bool resubmit)
        {
            var preparer = _session.Load<Preparer>(company.AnnualInformation.InformativeReturns.Preparer);            
            var companyContact = MiscHelpers.GetInformativesContact(company, isCompanyContactPrefered: true);

            var informative480SU = new I480SURecordStructure();
            informative480SU.SubmitterEin = company.EIN;
            // Resubmission is encoded as "1", a first submission as "0".
            informative480SU.ResubIndicator = resubmit ? "1" : "0";
            informative480SU.CompanyName = company.Name.ReplaceSpecialCharacters().ToUpper();
            // A blank zip becomes "00000"; otherwise the zip is trimmed and left-padded to at
            // least 5 characters. "0901" gives zip "00901" and no extension, and "009011234" gives
            // "00901" plus extension "1234". Unlike the detail and footer records, the extension
            // here stays empty rather than "0000".
            var zip = string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Address.Zip) ? string.Empty.PadLeft(5, '0') : company.AnnualInformation.InformativeReturns.Address.Zip.Trim().PadLeft(5, '0');
            informative480SU.CompanyAddressLine1 = company.AnnualInformation.InformativeReturns.Address.Street.ReplaceSpecialCharacters().ToUpper();
            informative480SU.CompanyAddressLine2 = company.AnnualInformation.InformativeReturns.Address.Urbanization.ReplaceSpecialCharacters().ToUpper();
            informative480SU.CompanyCity = company.AnnualInformation.InformativeReturns.Address.City.ReplaceSpecialCharacters().ToUpper();
            informative480SU.CompanyState = company.AnnualInformation.InformativeReturns.Address.State.ToUpper();
            informative480SU.CompanyZip = zip.Substring(0, 5);
            informative480SU.CompanyZipExt = zip.Length > 5 ? zip.Substring(5, zip.Length - 5) : string.Empty;

            // Produces "FIRST LAST" and appends "-SECONDLAST" only when a second last name is
            // present; first name "A", last "B" and second last "C" give "A B-C".
            informative480SU.SubmitterName = $"{preparer.FirstName.ReplaceSpecialCharacters().ToUpper()} {preparer.LastName.ReplaceSpecialCharacters().ToUpper()}{(!string.IsNullOrWhiteSpace(preparer.SecondLastName) ? "-" : String.Empty)}{(!string.IsNullOrWhiteSpace(preparer.SecondLastName) ? preparer.SecondLastName.ReplaceSpecialCharacters().ToUpper() : String.Empty)}";
            // Same zip rule as above, applied to the preparer's physical address. City gets only
            // ReplaceSpecialCharacters and State is copied as is, with neither uppercased.
            zip = string.IsNullOrWhiteSpace(preparer.PINS.PhysicalAddress.Zip) ? string.Empty.PadLeft(5, '0') : preparer.PINS.PhysicalAddress.Zip.Trim().PadLeft(5, '0');
            informative480SU.SubmitterAddressLine1 = preparer.PINS.PhysicalAddress.Street.ToEfileStreetAddressLine();
            informative480SU.SubmitterAddressLine2 = preparer.PINS.PhysicalAddress.Urbanization.ToEfileStreetAddressLine();
            informative480SU.SubmitterCity = preparer.PINS.PhysicalAddress.City.ReplaceSpecialCharacters();
            informative480SU.SubmitterState = preparer.PINS.PhysicalAddress.State;
            informative480SU.SubmitterZipCode = zip.Substring(0, 5);
            informative480SU.SubmitterZipCodeExt = zip.Length > 5 ? zip.Substring(5, zip.Length - 5) : string.Empty;

            informative480SU.ContactName = companyContact.CompleteName.ReplaceSpecialCharacters();
            informative480SU.ContactPhoneNumber = companyContact.MainPhone;
            informative480SU.ContactEmail = companyContact.Email;
            informative480SU.ContactFax = companyContact.Fax;
            informative480SU.PreferredContactMethod = "2"; //email

            return informative480SU;
        }

        /// <summary>
        /// Builds the header record from the same informative-returns address as the submitter
        /// record. EmployerName is copied from InformativeReturns.CompanyName without uppercasing.
        /// </summary>
        private object GetI480PARecord(Company company, Preparer preparer, string year, string fileType)
        {
            var companyContact = MiscHelpers.GetInformativesContact(company, isCompanyContactPrefered: true);

            var informative480SU = new I480PARecordStructure { TaxYear = year };
            // A company preparer is coded "1"; any other preparer type leaves the code empty.
            informative480SU.PreparerCode = preparer.PreparerType == PreparerType.Company ? "1" : String.Empty;
            informative480SU.EmployerEin = company.EIN;
            // The footer sets the same FormType, so the two values must change together.
            informative480SU.FormType = "6";
            informative480SU.FileType = fileType;
            var zip = string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Address.Zip) ? string.Empty.PadLeft(5, '0') : company.AnnualInformation.InformativeReturns.Address.Zip.Trim().PadLeft(5, '0');
            informative480SU.EmployerName = company.AnnualInformation.InformativeReturns.CompanyName;
            informative480SU.EmployerPostalAddressLine1 = company.AnnualInformation.InformativeReturns.Address.Street.ReplaceSpecialCharacters().ToUpper();
            informative480SU.EmployerPostalAddressLine2 = company.AnnualInformation.InformativeReturns.Address.Urbanization.ReplaceSpecialCharacters().ToUpper();
            informative480SU.EmployerPostalCity = company.AnnualInformation.InformativeReturns.Address.City.ReplaceSpecialCharacters().ToUpper();
            informative480SU.EmployerPostalState = company.AnnualInformation.InformativeReturns.Address.State.ToUpper();
            informative480SU.EmployerPostalZip = zip.Substring(0, 5);
            informative480SU.EmployerPostalZipExt = zip.Length > 5 ? zip.Substring(5, zip.Length - 5) : string.Empty;

            informative480SU.ContactEmail = companyContact.Email;
            return informative480SU;
        }

        /// <summary>
        /// Always returns a one-element list. The recipient fields come from the company's postal
        /// address and the borrower fields come from the contractor.
        /// </summary>
        private List<object> GetInformative4807As(Company company, Informative4807A i4807A, Contractor contractor, string recordType, string year)
        {
            var informative4807AList = new List<object>(1);
            //Informative480 record
            var informative4807 = new I4807ARecordStructure();

            informative4807.ControlNumber = i4807A.SerialNumber;
            informative4807.DocumentType = recordType;
            informative4807.TaxYear = year;
            informative4807.RecipientEin = company.EIN;
            informative4807.RecipientName = company.Name.ReplaceSpecialCharacters().ToUpper();
            informative4807.RecipientPostalAddressLine1 = company.PostalAddress.Street.ReplaceSpecialCharacters().ToUpper();
            informative4807.RecipientPostalAddressLine2 = company.PostalAddress.Urbanization.ReplaceSpecialCharacters().ToUpper();
            informative4807.RecipientPostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
            informative4807.RecipientPostalState = company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper();
            var zip = string.IsNullOrWhiteSpace(company.PostalAddress.Zip) ? string.Empty.PadLeft(5, '0') : company.PostalAddress.Zip.Trim().PadLeft(5, '0');
            informative4807.RecipientPostalZip = zip.Substring(0, 5);
            // Here the extension is always four characters: "009011" gives zip "00901" and
            // extension "0001", and a zip of five or fewer characters gives "0000".
            informative4807.RecipientPostalZipExt = zip.Length > 5 ? zip.Substring(5, zip.Length - 5).PadLeft(4, '0') : "0000";

            // Uses the contractor parameter, while the fields below read i4807A.Contractor; Handle
            // passes the same object for both.
            informative4807.TypeIdBorrower = contractor.ContractorTypeId == ContractorType.Company ? 1 : 2;

            informative4807.BorrowerSSN = i4807A.Contractor.SSN;
            // Only company borrowers get a name here; individuals get the split name fields filled
            // further down instead.
            informative4807.BorrowerName = i4807A.Contractor.ContractorTypeId == ContractorType.Company ? i4807A.Contractor.CompanyName.ReplaceSpecialCharacters().ToUpper() : string.Empty;
            informative4807.BorrowerPostalAddressLine1 = i4807A.Contractor.PostalAddress.Street.ReplaceSpecialCharacters().ToUpper();
            informative4807.BorrowerPostalAddressLine2 = i4807A.Contractor.PostalAddress.Urbanization.ReplaceSpecialCharacters().ToUpper();
            informative4807.BorrowerPostalCity = i4807A.Contractor.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
            informative4807.BorrowerPostalState = i4807A.Contractor.PostalAddress.State.ReplaceSpecialCharacters().ToUpper();

            var contractorZip = string.IsNullOrWhiteSpace(contractor.PostalAddress.Zip) ? string.Empty.PadLeft(5, '0') : contractor.PostalAddress.Zip.Trim().PadLeft(5, '0');
            informative4807.BorrowerPostalZip = contractorZip.Substring(0, 5);
            informative4807.BorrowerPostalZipExt = contractorZip.Length > 5 ? contractorZip.Substring(5, contractorZip.Length - 5).PadLeft(4, '0') : "0000";

            // Empty when there is no joint borrower type; "Corporation" maps to "1" and any other
            // value to "2".
            informative4807.TypeIdJointBorrower = string.IsNullOrEmpty(i4807A.Data.JointBorrowerType) ? string.Empty : i4807A.Data.JointBorrowerType == "Corporation" ? "1" : "2";
            informative4807.JointBorrowerSSN = i4807A.Data.JointBorrowerSSN;
            // The parts are joined with no separator, so first "A", empty middle and last "B" give
            // "AB".
            informative4807.JointBorrowerName = $"{i4807A.Data.JointBorrowerFirstName}{i4807A.Data.JointBorrowerMiddleName}{i4807A.Data.JointBorrowerLastName}{i4807A.Data.JointBorrowerSecondLastName}";
            informative4807.JointBorrowerFirstName = i4807A.Data.JointBorrowerFirstName;
            informative4807.JointBorrowerMiddleName = i4807A.Data.JointBorrowerMiddleName;
            informative4807.JointBorrowerLastName = i4807A.Data.JointBorrowerLastName;
            informative4807.JointBorrowerSecondLastName = i4807A.Data.JointBorrowerSecondLastName;
            informative4807.InterestPaidByBorrower = i4807A.Data.Amount.InterestPaidByBorrower;
            informative4807.LoanOriginationFeesPaid = i4807A.Data.Amount.LoanOriginationFeesPaid;
            // Paid maps to "P", Financed to "F", and anything else to empty; discount fees below
            // follow the same rule.
            informative4807.LoanOriginationFeesPaidOrFinanced = i4807A.Data.Amount.LoanOriginationFeesPaidOrFinanced == LoanPaidDirectlyByBorrower.Paid ? "P" : i4807A.Data.Amount.LoanOriginationFeesPaidOrFinanced == LoanPaidDirectlyByBorrower.Financed ? "F" : string.Empty;
            informative4807.LoanDiscountFeesPaid = i4807A.Data.Amount.LoanDiscountFeesPaid;
            informative4807.LoanDiscountFeesPaidOrFinanced = i4807A.Data.Amount.LoanDiscountFeesPaidOrFinanced == LoanPaidDirectlyByBorrower.Paid ? "P" : i4807A.Data.Amount.LoanDiscountFeesPaidOrFinanced == LoanPaidDirectlyByBorrower.Financed ? "F" : string.Empty;
            informative4807.RefundInterest = i4807A.Data.Amount.RefundInterest;
            informative4807.PropertyTaxes = i4807A.Data.Amount.PropertyTaxes;
            informative4807.PrincipalBalance = i4807A.Data.Amount.PrincipalBalance;
            informative4807.LoanAccountNumber = i4807A.Data.LoanAccountNumber;
            // A blank term becomes "000", and "12" becomes "012"; values longer than three
            // characters are left as they are.
            informative4807.LoanTerm = string.IsNullOrWhiteSpace(i4807A.Data.LoanTerm) ? "000" : i4807A.Data.LoanTerm.PadLeft(3, '0');
            if (i4807A.Contractor.ContractorTypeId == ContractorType.Individual)
            {
                informative4807.BorrowerFirstName = i4807A.Contractor.FirstName;
                informative4807.BorrowerMiddleName = i4807A.Contractor.MiddleName;
                informative4807.BorrowerLastName = i4807A.Contractor.LastName;
                informative4807.BorrowerSecondLastName = i4807A.Contractor.SecondLastName;
            }

            // The original control number and the reason apply to amended forms and to "X"
            // records. Otherwise they are 0 and empty, and a missing reason defaults to
            // "Correcciones".
            informative4807.ControlNumberOfOriginal480s = i4807A.Amended || recordType == "X" ? i4807A.OriginalSerialNumber : 0;
            informative4807.ReasonForChange = i4807A.Amended || recordType == "X" ? string.IsNullOrEmpty(i4807A.AmendmentReason) ? "Correcciones" : i4807A.AmendmentReason : string.Empty;

            informative4807AList.Add(informative4807);
            return informative4807AList;
        }

        /// <summary>
        /// Builds the 4805 summary footer. It is coded "O" only for file type "O"; any other file
        /// type is coded "A".
        /// </summary>
        private I4805_RecordStructure Get4805Records(Company company, string year, string fileType, string amendedReason, string recordType, int totalDeletedRecords)
        {
            var informative4805 = new I4805_RecordStructure
            {
                DocumentType = fileType == "O" ? "O" : "A"
                , ReasonForChange = fileType == "A" || recordType == "X" ? string.IsNullOrEmpty(amendedReason) ? "Correcciones" : amendedReason : string.Empty
                , FormType = "6"
                , TaxYear = year
                , WithholdingAgentEin = company.EIN
                , WithholdingAgentName = company.Name.ReplaceSpecialCharacters().ToUpper()
                , WithholdingAgentPostalAddressLine1 = company.PostalAddress.Street.ReplaceSpecialCharacters().ToUpper()
                , WithholdingAgentPostalAddressLine2 = company.PostalAddress.Urbanization.ReplaceSpecialCharacters().ToUpper()
                , WithholdingAgentPostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper()
                , WithholdingAgentPostalState = company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper()
            };
            // Same zip rule as the detail records, so a missing extension becomes "0000".
            var zip = string.IsNullOrWhiteSpace(company.PostalAddress.Zip) ? string.Empty.PadLeft(5, '0') : company.PostalAddress.Zip.Trim().PadLeft(5, '0');
            informative4805.WithholdingAgentPostalZip = zip.Substring(0, 5);
            informative4805.WithholdingAgentPostalZipExt = zip.Length > 5 ? zip.Substring(5, zip.Length - 5).PadLeft(4, '0') : "0000";

            // Totals come from a separate summary query over the company's 480.7A forms, not from
            // the records collected in Handle.
            var informative4805Summary = Bus.Query<Informative4805SummaryQueryResult>(new Informative4805SummaryQuery { CompanyId = company.Id, InformativeType = InformativeType.I480_7A });
            // For "X" files the count is the number of deletion records written; for any other
            // record type it is the summary's TotalCount.
            informative4805.NumberOfDocuments = recordType == "X" ? totalDeletedRecords : informative4805Summary.TotalCount;
            informative4805.TotalAmountWithheld = informative4805Summary.TotalWithheld;
            informative4805.TotalAmountPaid = informative4805Summary.TotalPaid;

            // A null EntityTypeId becomes its default before parsing. On success the code is the
            // first character of the enum member's name, so a member named starting with "C" gives
            // "C"; a failed parse leaves it empty.
            informative4805.TaxPayerType = Enum.TryParse<EntityType>(company.EntityTypeId.GetValueOrDefault().ToString(), out var entityType) ? entityType.ToString()[0].ToString() : string.Empty;

            return informative4805;
        }
    }
}
