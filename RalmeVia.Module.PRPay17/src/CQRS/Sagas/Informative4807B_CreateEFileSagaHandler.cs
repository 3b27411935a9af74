/*
 * Builds a fixed-width e-file for a company's Informative4807B forms and returns it as ASCII
 * bytes. Handle loads the company, its preparer and the current application year. It adds a
 * submitter record and a header record, then pages through the company's forms that have a serial
 * number and no e-file confirmation number, turning each into a detail record, and finally appends
 * a summary record. Forms whose detail record fails to build are collected by contractor name and
 * reported together in a W2MissingDataException after the session is saved. The FileHelpers
 * MultiRecordEngine writes the records in list order, so the order of the adds is the order of the
 * file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using FileHelpers;
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Entities.Informatives;
using RalmeVia.Module.PRPay17.Data.FileStructure.Informatives;
using RalmeVia.Module.PRPay17.Infrastructure.Helpers.W2;
using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Utils.Extensions;
using RalmeVia.Utils.Helpers;
using RalmeVia.Utils.Exceptions;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    /// <summary>
    /// Saga handler whose result is the file contents as a byte array. It uses the injected RavenDB
    /// session for loads and saves, and the Bus inherited from SagaHandler for queries.
    /// </summary>
    public class Informative4807B_CreateEFileSagaHandler : SagaHandler<Informative4807B_CreateEFileSaga, byte[]>
    {
        private readonly IDocumentSession _session;

        public Informative4807B_CreateEFileSagaHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override byte[] Handle(Informative4807B_CreateEFileSaga saga)
        {
            // saga.CompanyId is turned into the session's full Company document id before loading.
            var companyId = _session.GetStringId<Company>(saga.CompanyId);
            var company = _session.Load<Company>(companyId);
            var currentApp = Bus.Query<Application>(new ApplicationQuery());

            // A blank Preparer id stops the handler before any record is built, because both the
            // submitter and header records need preparer data.
            if(string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Preparer))
                throw new Exception("Missing Preparer Info");

            var preparer = _session.Load<Preparer>(company.AnnualInformation.InformativeReturns.Preparer);

            // Incremented only when saga.RecordType is "X". Get4805Records then reports this count
            // as NumberOfDocuments instead of the summary query's count.
            int i480bCount = 0;

            var page = 1;

            Informative4807B_SearchQueryResult result;
            var records = new List<object>();
            var fileHelperTypes = new[]
            {
                typeof(I4807BRecordStructure),
                typeof(I480SURecordStructure),
                typeof(I480PARecordStructure),
                typeof(I4805_RecordStructure)
            };
            // The engine is built with the four record classes above, one for each kind of record
            // that is added to records.
            var engine = new MultiRecordEngine(fileHelperTypes);
            
            // The submitter record goes first and the header record second. Detail records follow
            // from the loop, and the summary record is appended after it.
            records.Add(GetI480SURecord(company, saga.Resubmit));
            records.Add(GetI480PARecord(company, preparer, currentApp.Year, saga.FileType));

            // Each successfully converted form overwrites this value, so the summary record gets
            // the AmendmentReason of the last such form in serial-number order.
            var amendmentReason = string.Empty;
            var missingDataRecords = new List<string>();
            // Pages of up to 1024 forms, ordered by serial number, are fetched until a page holds
            // fewer than 1024. For example, 1500 matching forms take two queries (1024, then 476),
            // while exactly 2048 forms take a third query.
            do
            {
                result =
                    Bus.Query<Informative4807B_SearchQueryResult>(new Informative4807B_SearchQuery
                    {
                        CompanyId = company.Id,
                        OnlyFormsWithSerialNumber = true,
                        OnlyFormsWithoutEFileConfirmationlNumber = true,
                        FilterByDocumentType = true,
                        DocumentType = saga.DocumentType,
                        PagingModel = new InformativePagingModel
                        {
                            currentPage = page,
                            orderBy = InformativeSortOptions.SerialNumber.ToString(),
                            status = "All",
                            pageSize = 1024
                        }
                    });

                // No file is produced when the query reports a Total of zero; the exception
                // message is a UI key string.
                if(result.Total == 0)
                    throw new Exception("UI_Informatives_Message_NoFormsToAddToFile");

                foreach (var i4807B in result.Informative4807B)
                {
                    // An exception while building one form's record is caught here, so the
                    // remaining forms are still processed and the failing contractor's name is
                    // collected instead.
                    try
                    {
                        records.Add(GetInformative4807Bs(company, i4807B, i4807B.Contractor, saga.RecordType, currentApp.Year));

                        // Only forms whose record was built get this batch's id, because a throw
                        // on the previous line skips these assignments.
                        i4807B.BatchId = saga.BatchId;
                        amendmentReason = i4807B.AmendmentReason;

                        if (saga.RecordType == "X")
                            i480bCount ++; 
                    }
                    catch (Exception)
                    {
                        // Individual contractors are listed by first and last name; every other
                        // type is listed by company name.
                        var name = i4807B.Contractor.ContractorTypeId == ContractorType.Individual
                                          ? string.Format("{0} {1}", i4807B.Contractor.FirstName, i4807B.Contractor.LastName)
                                          : i4807B.Contractor.CompanyName;
                        missingDataRecords.Add(name);
                    }
                }

                page++;

            } while (result.Informative4807B.ToList().Count == 1024);

            // Saving happens before the missing-data check, so it takes place even when the
            // handler throws just after.
            _session.SaveChanges();

            // All failing contractors are reported at once, after every page has been processed,
            // rather than stopping at the first failure.
            if (missingDataRecords.Count > 0)
                throw new W2MissingDataException(missingDataRecords, "UI_Informative_Message_MissingData");

            //It needs to be added last so records can be properly counted
            records.Add(Get4805Records(company, currentApp.Year, saga.FileType, amendmentReason, saga.RecordType, i480bCount));

            //write the file on a stream
            var stream = new MemoryStream();
            // Encoding.ASCII writes any character outside the ASCII range as '?'.
            var writer = new StreamWriter(stream, Encoding.ASCII);

            engine.WriteStream(writer, records);
            // Flush pushes the writer's buffered text into the memory stream. Without it, ToArray
            // could return a truncated or empty file.
            writer.Flush();

            //return the file
            return stream.ToArray();
        }

        /// <summary>
        /// Builds the submitter record. Company fields come from the informative-returns address
        /// and are uppercased after special-character replacement. Submitter fields come from the
        /// preparer's PINS physical address, and the preparer is loaded again here from the same
        /// stored id.
        /// </summary>
        private I480SURecordStructure GetI480SURecord(Company company, bool resubmit)
        {
            var preparer = _session.Load<Preparer>(company.AnnualInformation.InformativeReturns.Preparer);
            var contact = MiscHelpers.GetInformativesContact(company, true);
            // The zip is trimmed and left-padded with '0' to at least five characters, then split
            // into zip and extension. For example, "901" gives "00901" with no extension,
            // "009011234" gives "00901" and "1234", and a blank zip gives "00000".
            var companyZip = string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Address.Zip)
                                 ? string.Empty.PadLeft(5, '0')
                                 : company.AnnualInformation.InformativeReturns.Address.Zip.Trim().PadLeft(5, '0');
            var submitterZip = string.IsNullOrWhiteSpace(preparer.PINS.PhysicalAddress.Zip)
                                   ? string.Empty.PadLeft(5, '0')
                                   : preparer.PINS.PhysicalAddress.Zip.Trim().PadLeft(5, '0');
            // SubmitterName joins the first and last names and adds "-" plus the second last name
            // only when one is present: first A, last B, second last C gives "A B-C", and with no
            // second last name it gives "A B". ResubIndicator is "1" when resubmitting, otherwise
            // "0".
            var i480SuRecordStructure = new I480SURecordStructure
            {
                SubmitterEin = company.EIN,
                ResubIndicator = resubmit ? "1" : "0",
                CompanyName = company.Name.ReplaceSpecialCharacters().ToUpper(),
                CompanyAddressLine1 = company.AnnualInformation.InformativeReturns.Address.Street.ReplaceSpecialCharacters().ToUpper(),
                CompanyAddressLine2 = company.AnnualInformation.InformativeReturns.Address.Urbanization.ReplaceSpecialCharacters().ToUpper(),
                CompanyCity = company.AnnualInformation.InformativeReturns.Address.City.ReplaceSpecialCharacters().ToUpper(),
                CompanyState = company.AnnualInformation.InformativeReturns.Address.State.ToUpper(),
                CompanyZip = companyZip.Substring(0, 5),
                CompanyZipExt = companyZip.Length > 5 ? companyZip.Substring(5, companyZip.Length - 5) : string.Empty,
                SubmitterName = string.Format("{0} {1}{2}{3}",
                                          preparer.FirstName.ReplaceSpecialCharacters().ToUpper(),
                                          preparer.LastName.ReplaceSpecialCharacters().ToUpper(),
                                          !string.IsNullOrWhiteSpace(preparer.SecondLastName)
                                              ? "-"
                                              : string.Empty,
                                          !string.IsNullOrWhiteSpace(preparer.SecondLastName)
                                              ? preparer.SecondLastName.ReplaceSpecialCharacters().ToUpper()
                                              : string.Empty),
                SubmitterAddressLine1 = preparer.PINS.PhysicalAddress.Street.ToEfileStreetAddressLine(),
                SubmitterAddressLine2 = preparer.PINS.PhysicalAddress.Urbanization.ToEfileStreetAddressLine(),
                SubmitterCity = preparer.PINS.PhysicalAddress.City.ReplaceSpecialCharacters(),
                SubmitterState = preparer.PINS.PhysicalAddress.State,
                SubmitterZipCode = submitterZip.Substring(0, 5),
                SubmitterZipCodeExt = submitterZip.Length > 5 ? submitterZip.Substring(5, submitterZip.Length - 5) : string.Empty,
                ContactName = contact.CompleteName.ReplaceSpecialCharacters(),
                ContactPhoneNumber = contact.MainPhone,
                PreferredContactMethod = "2",
                ContactEmail = contact.Email,
                ContactFax = contact.Fax
            };

            return i480SuRecordStructure;
        }

        /// <summary>
        /// Builds the header record with the year and fileType passed in. PreparerCode is "1" only
        /// for a preparer of type Company and is empty otherwise. EmployerName is taken as stored,
        /// without the replacement and uppercasing applied to the address fields. The zip is split
        /// the same way as in GetI480SURecord.
        /// </summary>
        private I480PARecordStructure GetI480PARecord(Company company, Preparer preparer, string year, string fileType)
        {
            var contact = MiscHelpers.GetInformativesContact(company, true);
            var employerZip = string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Address.Zip)
                                  ? string.Empty.PadLeft(5, '0')
                                  : company.AnnualInformation.InformativeReturns.Address.Zip.Trim().PadLeft(5, '0');
            var i480PaRecord = new I480PARecordStructure
                                   {
                                       TaxYear = year,
                                       PreparerCode = preparer.PreparerType == PreparerType.Company ? "1" : string.Empty,
                                       EmployerEin = company.EIN,
                                       FormType = "7",
                                       FileType = fileType,
                                       EmployerName = company.AnnualInformation.InformativeReturns.CompanyName,
                                       EmployerPostalAddressLine1 =
                                           company.AnnualInformation.InformativeReturns.Address.Street.ReplaceSpecialCharacters().ToUpper(),
                                       EmployerPostalAddressLine2 =
                                           company.AnnualInformation.InformativeReturns.Address.Urbanization.ReplaceSpecialCharacters().ToUpper(),
                                       EmployerPostalCity = company.AnnualInformation.InformativeReturns.Address.City.ReplaceSpecialCharacters().ToUpper(),
                                       EmployerPostalState = company.AnnualInformation.InformativeReturns.Address.State.ToUpper(),
                                       EmployerPostalZip = employerZip.Substring(0, 5),
                                       EmployerPostalZipExt = employerZip.Length > 5 ? employerZip.Substring(5, employerZip.Length - 5) : string.Empty,
                                       ContactEmail = contact.Email
                                   };

            return i480PaRecord;
        }

        /// <summary>
        /// Builds one detail record from a form and its contractor. Only ContributorInformation,
        /// Amount and Distributions are null-checked, and those parts fall back to empty strings or
        /// zeros. Any other null it dereferences, such as a missing address part, throws, and
        /// Handle turns that throw into a missing-data entry for this contractor.
        /// </summary>
        private I4807BRecordStructure GetInformative4807Bs(Company company, Informative4807B i4807B, Contractor contractor, string recordType, string year)
        {
            var i4807BRecordStructure = new I4807BRecordStructure();

            i4807BRecordStructure.ControlNumber = i4807B.SerialNumber;
            // The saga's record type code is written as the detail record's DocumentType.
            i4807BRecordStructure.DocumentType = recordType;
            i4807BRecordStructure.TaxYear = year;
            i4807BRecordStructure.WithholdingAgentEin = company.EIN;
            i4807BRecordStructure.WithholdingAgentName = company.Name.ReplaceSpecialCharacters().ToUpper();
            // Withholding agent fields use the company's PostalAddress, not the
            // informative-returns address used by the submitter and header records.
            i4807BRecordStructure.WithholdingAgentPostalAddressLine1 =
                company.PostalAddress.Street.ReplaceSpecialCharacters().ToUpper();
            i4807BRecordStructure.WithholdingAgentPostalAddressLine2 =
                company.PostalAddress.Urbanization.ReplaceSpecialCharacters().ToUpper();
            i4807BRecordStructure.WithholdingAgentPostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
            i4807BRecordStructure.WithholdingAgentPostalState = company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper();
            var companyZip = string.IsNullOrWhiteSpace(company.PostalAddress.Zip)
                                 ? string.Empty.PadLeft(5, '0')
                                 : company.PostalAddress.Zip.Trim().PadLeft(5, '0');
            // Only the first five characters of the padded zip are kept; this record has no zip
            // extension field.
            i4807BRecordStructure.WithholdingAgentPostalZip = companyZip.Substring(0, 5);
            // The beneficiary type is 1 for Company contractors and 2 for any other type.
            i4807BRecordStructure.TypeIdBeneficiary = contractor.ContractorTypeId == ContractorType.Company ? 1 : 2;
            i4807BRecordStructure.BeneficiarySSN = contractor.SSN;
            // Birth date parts are written as unpadded numbers; for example, March 5 gives month
            // "3" and day "5".
            i4807BRecordStructure.BeneficiaryBirthYear = i4807B.Data.Birthday.Year.ToString();
            i4807BRecordStructure.BeneficiaryBirthMonth = i4807B.Data.Birthday.Month.ToString();
            i4807BRecordStructure.BeneficiaryBirthDay = i4807B.Data.Birthday.Day.ToString();
            // BeneficiaryName holds the company name only for non-individual contractors. The
            // first, middle, last and second last name fields below are emptied only for Company
            // contractors, so a type that is neither Individual nor Company fills both sets.
            i4807BRecordStructure.BeneficiaryName = contractor.ContractorTypeId == ContractorType.Individual
                                                        ? string.Empty
                                                        : contractor.CompanyName.ReplaceSpecialCharacters().ToUpper();
            i4807BRecordStructure.BeneficiaryPostalAddressLine1 =
                contractor.PostalAddress.Street.ReplaceSpecialCharacters().ToUpper();
            i4807BRecordStructure.BeneficiaryPostalAddressLine2 =
                contractor.PostalAddress.Urbanization.ReplaceSpecialCharacters().ToUpper();
            i4807BRecordStructure.BeneficiaryPostalCity = contractor.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
            i4807BRecordStructure.BeneficiaryPostalState = contractor.PostalAddress.State.ReplaceSpecialCharacters().ToUpper();
            var beneficiaryZip = string.IsNullOrWhiteSpace(contractor.PostalAddress.Zip)
                                     ? string.Empty.PadLeft(5, '0')
                                     : contractor.PostalAddress.Zip.Trim().PadLeft(5, '0');
            i4807BRecordStructure.BeneficiaryPostalZip = beneficiaryZip.Substring(0, 5);
            // The form's own bank account number takes precedence. When it is blank, the
            // contractor's number is used, and when both are blank the field is empty.
            i4807BRecordStructure.BeneficiaryBankAccountNo = string.IsNullOrWhiteSpace(i4807B.Data.BankAccountNo) ? string.IsNullOrWhiteSpace(contractor.BankAccountNo) ? string.Empty : contractor.BankAccountNo : i4807B.Data.BankAccountNo;
            // The contributor type is fixed at 2 for every record.
            i4807BRecordStructure.TypeIdContributor = 2;
            i4807BRecordStructure.ContributorSSN = i4807B.Data.ContributorInformation == null
                                                       ? string.Empty
                                                       : i4807B.Data.ContributorInformation.SSN;
            i4807BRecordStructure.ContributorRelationship = i4807B.Data.ContributorInformation == null
                                                               ? string.Empty
                                                               : i4807B.Data.ContributorInformation.Relationship;
            // ContributorName is empty when there is no contributor information or when the
            // contractor is an Individual.
            i4807BRecordStructure.ContributorName = i4807B.Data.ContributorInformation == null
                                                       ? string.Empty
                                                       : contractor.ContractorTypeId == ContractorType.Individual
                                                             ? string.Empty
                                                             : i4807B.Data.ContributorInformation.Name;
            i4807BRecordStructure.ContributorPostalAddressLine1 = i4807B.Data.ContributorInformation == null
                                                                     ? string.Empty
                                                                     : i4807B.Data.ContributorInformation.Address
                                                                         .Street.ReplaceSpecialCharacters().ToUpper();
            i4807BRecordStructure.ContributorPostalAddressLine2 = i4807B.Data.ContributorInformation == null
                                                                     ? string.Empty
                                                                     : i4807B.Data.ContributorInformation.Address
                                                                         .Urbanization.ReplaceSpecialCharacters().ToUpper();
            i4807BRecordStructure.ContributorPostalCity = i4807B.Data.ContributorInformation == null
                                                             ? string.Empty
                                                             : i4807B.Data.ContributorInformation.Address.City.ReplaceSpecialCharacters().ToUpper
                                                                   ();
            i4807BRecordStructure.ContributorPostalState = i4807B.Data.ContributorInformation == null
                                                              ? string.Empty
                                                              : i4807B.Data.ContributorInformation.Address.State.ReplaceSpecialCharacters().ToUpper();
            // contributorZip is empty when there is no contributor information, "00000" when the
            // contributor's zip is blank, and the padded zip otherwise.
            var contributorZip = i4807B.Data.ContributorInformation == null
                                     ? string.Empty
                                     : string.IsNullOrWhiteSpace(i4807B.Data.ContributorInformation.Address.Zip)
                                           ? string.Empty.PadLeft(5, '0')
                                           : i4807B.Data.ContributorInformation.Address.Zip.Trim().PadLeft(5, '0');
            // An empty contributorZip yields an empty field; any padded value yields its first
            // five characters.
            i4807BRecordStructure.ContributorPostalZip = string.IsNullOrEmpty(contributorZip) && contributorZip.Length < 5
                                                            ? string.Empty
                                                            : contributorZip.Substring(0, 5);
            // When the Amount block is missing, every amount field from it is written as 0.
            i4807BRecordStructure.TotalBalanceOfAccount = i4807B.Data.Amount == null
                                                             ? 0
                                                             : i4807B.Data.Amount.TotalBalanceOfAccount;
            i4807BRecordStructure.ContributionsDuringTaxableYear = i4807B.Data.Amount == null
                                                                      ? 0
                                                                      : i4807B.Data.Amount.
                                                                            ContributionsDuringTaxableYear;
            i4807BRecordStructure.RolloverContributions = i4807B.Data.Amount == null
                                                             ? 0
                                                             : i4807B.Data.Amount.RolloverContributions;
            i4807BRecordStructure.RolloverWithdrawals = i4807B.Data.Amount == null
                                                           ? 0
                                                           : i4807B.Data.Amount.RolloverWithdrawals;
            i4807BRecordStructure.RefundExcessContributions = i4807B.Data.Amount == null
                                                                 ? 0
                                                                 : i4807B.Data.Amount.RefundExcessContributions;
            i4807BRecordStructure.TaxWithheldInterest = i4807B.Data.Amount == null
                                                           ? 0
                                                           : i4807B.Data.Amount.TaxWithheldInterest;
            i4807BRecordStructure.TaxWithheldDistributions = i4807B.Data.Amount == null
                                                                ? 0
                                                                : i4807B.Data.Amount.TaxWithheldDistributions;
            // When the Distributions block is missing, its fields are written as 0.
            // TaxableInterest, ExemptInterest and the two income-source fields are read from the
            // Increase-prefixed properties.
            i4807BRecordStructure.Contributions = i4807B.Data.Distributions == null
                                                     ? 0
                                                     : i4807B.Data.Distributions.Contributions;
            i4807BRecordStructure.TaxableInterest = i4807B.Data.Distributions == null
                                                       ? 0
                                                       : i4807B.Data.Distributions.IncreaseTaxableInterest;
            i4807BRecordStructure.ExemptInterest = i4807B.Data.Distributions == null
                                                      ? 0
                                                      : i4807B.Data.Distributions.IncreaseExemptInterest;
            i4807BRecordStructure.IncomeSourcesInPR = i4807B.Data.Distributions == null
                                                         ? 0
                                                         : i4807B.Data.Distributions.IncreaseIncomeSourcesInPR;
            i4807BRecordStructure.IncomeSourcesOutPR = i4807B.Data.Distributions == null
                                                          ? 0
                                                          : i4807B.Data.Distributions.IncreaseIncomeSourcesOutPR;
            i4807BRecordStructure.Total = i4807B.Data.Distributions == null ? 0 : i4807B.Data.Distributions.Total;
            i4807BRecordStructure.Prepaid = i4807B.Data.Distributions == null ? 0 : i4807B.Data.Distributions.Prepaid;
            i4807BRecordStructure.BeneficiaryFirstName = contractor.ContractorTypeId == ContractorType.Company
                                                            ? string.Empty
                                                            : contractor.FirstName.ReplaceSpecialCharacters().ToUpper();
            i4807BRecordStructure.BeneficiaryMiddleName = contractor.ContractorTypeId == ContractorType.Company
                                                             ? string.Empty
                                                             : contractor.MiddleName.ReplaceSpecialCharacters().ToUpper();
            i4807BRecordStructure.BeneficiaryLastName = contractor.ContractorTypeId == ContractorType.Company
                                                           ? string.Empty
                                                           : contractor.LastName.ReplaceSpecialCharacters().ToUpper();
            i4807BRecordStructure.BeneficiarySecondLastName = contractor.ContractorTypeId == ContractorType.Company
                                                                 ? string.Empty
                                                                 : contractor.SecondLastName.ReplaceSpecialCharacters
                                                                       ().ToUpper();

            if (i4807B.Data.ContributorInformation != null)
            {
                // The split name is read at indexes 0 to 3 as first, middle, last and second last
                // name. A null part stays null through ?. and is assigned as null. Without
                // contributor information, these four fields keep their defaults.
                var splittedContributorName =
                    NameSplitter.SplitCompleteName(i4807B.Data.ContributorInformation.Name);
                i4807BRecordStructure.ContributorFirstName = splittedContributorName[0]?.ReplaceSpecialCharacters().ToUpper();
                i4807BRecordStructure.ContributorMiddleName =
                    splittedContributorName[1]?.ReplaceSpecialCharacters().ToUpper();
                i4807BRecordStructure.ContributorLastName = splittedContributorName[2]?.ReplaceSpecialCharacters().ToUpper();
                i4807BRecordStructure.ContributorSecondLastName =
                    splittedContributorName[3]?.ReplaceSpecialCharacters().ToUpper();
            }

            // The original control number and the reason are filled only when the form is Amended
            // or recordType is "X"; otherwise they are 0 and empty. A blank AmendmentReason
            // becomes "Correcciones".
            i4807BRecordStructure.ControlNumberOfOriginal480s = i4807B.Amended || recordType == "X" ? i4807B.OriginalSerialNumber : 0;
            i4807BRecordStructure.ReasonForChange = i4807B.Amended || recordType == "X" ? string.IsNullOrEmpty(i4807B.AmendmentReason) ? "Correcciones" : i4807B.AmendmentReason : string.Empty;

            return i4807BRecordStructure;
        }

        /// <summary>
        /// Builds the summary record that closes the file. DocumentType is "O" only for fileType
        /// "O"; any other value gives "A". ReasonForChange is set when fileType is "A" or
        /// recordType is "X", and defaults to "Correcciones". The zip extension is padded to four
        /// digits: "0090112" gives "0012", and a five-digit zip gives "0000".
        /// </summary>
        private I4805_RecordStructure Get4805Records(Company company, string year, string fileType, string amendedReason, string recordType, int totalDeletedRecords)
        {
            var zip = string.IsNullOrWhiteSpace(company.PostalAddress.Zip)
                          ? string.Empty.PadLeft(5, '0')
                          : company.PostalAddress.Zip.Trim().PadLeft(5, '0');
            var i4805 = new I4805_RecordStructure
                        {
                            DocumentType = fileType == "O" ? "O" : "A",
                            ReasonForChange =
                                fileType == "A" || recordType == "X"
                                    ? string.IsNullOrEmpty(amendedReason) ? "Correcciones" : amendedReason
                                    : string.Empty,
                            FormType = "7",
                            TaxYear = year,
                            WithholdingAgentEin = company.EIN,
                            WithholdingAgentName = company.Name.ReplaceSpecialCharacters().ToUpper(),
                            WithholdingAgentPostalAddressLine1 =
                                company.PostalAddress.Street.ReplaceSpecialCharacters().ToUpper(),
                            WithholdingAgentPostalAddressLine2 =
                                company.PostalAddress.Urbanization.ReplaceSpecialCharacters().ToUpper(),
                            WithholdingAgentPostalCity =
                                company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper(),
                            WithholdingAgentPostalState =
                                company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper(),
                            WithholdingAgentPostalZip = zip.Substring(0, 5),
                            WithholdingAgentPostalZipExt = zip.Length > 5 ? zip.Substring(5, zip.Length - 5).PadLeft(4, '0') : "0000"
                        };

            // Totals come from a separate summary query keyed only by company and
            // InformativeType.I480_7B, not from the detail records written above. The withheld and
            // paid totals are always taken from this query.
            var totals =
                Bus.Query<Informative4805SummaryQueryResult>(new Informative4805SummaryQuery
                          {
                              CompanyId = company.Id,
                              InformativeType = InformativeType.I480_7B
                          });

            // For recordType "X", the count comes from the detail records built in Handle;
            // otherwise it comes from the summary query.
            i4805.NumberOfDocuments = recordType == "X" ? totalDeletedRecords : totals.TotalCount;
            i4805.TotalAmountWithheld = totals.TotalWithheld;
            i4805.TotalAmountPaid = totals.TotalPaid;

            EntityType entityType;

            // A null EntityTypeId becomes 0, and its numeric text is parsed into EntityType. The
            // field is the first character of the parsed value's ToString text, and is empty when
            // parsing fails.
            i4805.TaxPayerType = Enum.TryParse(company.EntityTypeId.GetValueOrDefault().ToString(), out entityType)
                                     ? entityType.ToString()[0].ToString()
                                     : string.Empty;

            return i4805;
        }
    }
}
