/*
 * Builds an electronic 480.6A informative-return file for one company and returns it as ASCII
 * bytes. Handle loads the company, its preparer and the application year, then adds records to one
 * list in file order: a submitter (SU) record, a payer (PA) record, one 480.6A record per matching
 * form, and a closing 480.5 summary record. Forms are fetched page by page through the bus, and
 * each converted form gets the saga's BatchId. FileHelpers' MultiRecordEngine then writes every
 * record using the fixed layout of its own record type.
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
using RalmeVia.Utils;
using RalmeVia.Utils.Exceptions;
using RalmeVia.Utils.Extensions;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay18.CQRS.Sagas
{

    /// <summary>
    /// Saga handler that turns an Informative4806A_CreateEFileSaga into the bytes of the e-file.
    /// </summary>
    public class Informative4806A_CreateEFileSagaHandler : SagaHandler<Informative4806A_CreateEFileSaga, byte[]>
    {
        /// <summary>
        /// Session used to load the company and preparer and to save the changes made to the
        /// fetched forms.
        /// </summary>
        private readonly IDocumentSession _session;

        public Informative4806A_CreateEFileSagaHandler(IDocumentSession session)
        {
            _session = session;
        }

        /// <summary>
        /// Runs the whole build. It throws if the company has no preparer id, if the search reports
        /// no forms, or if any form cannot be converted. In the last case the names of the failing
        /// payees are collected first, so one exception lists all of them.
        /// </summary>
        public override byte[] Handle(Informative4806A_CreateEFileSaga saga)
        {
            //get info
            var companyId = _session.GetStringId<Company>(saga.CompanyId);
            var company = _session.Load<Company>(companyId);
            var application = Bus.Query<Application>(new ApplicationQuery());

            // The preparer id is needed for both the SU and PA records, so the handler stops
            // before writing anything if it is blank.
            if (string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Preparer))
                throw new Exception("Missing Preparer Info");

            var preparer = _session.Load<Preparer>(company.AnnualInformation.InformativeReturns.Preparer);

            // Counts the forms written while RecordType is "X". Get4805Records receives this
            // count.
            var totalDeletedRecords = 0;
            var currentPage = 1;
            Informative4806A_SearchQueryResult search;
            var records = new List<object>();


            // Each type listed here is a record layout the engine may meet in the records list.
            // Adding a record of an unlisted type would not match any layout.
            var engine = new MultiRecordEngine(
                typeof(I4806ARecordStructure),
                typeof(I480SURecordStructure),
                typeof(I480PARecordStructure),
                typeof(I4805_RecordStructure));

            // The order of Add calls is the order of lines in the file: SU first, then PA, then
            // the forms, then the 480.5 record last.
            records.Add(this.GetI480SURecord(company, saga.Resubmit));
            records.Add(this.GetI480PARecord(company, preparer, application.Year, saga.FileType));

            // Overwritten by every successfully converted form, so the 480.5 record gets the
            // amendment reason of the last form processed.
            var amendedreason = string.Empty;
            var corruptedRecords = new List<string>();

            // Fetches the forms in pages of 1024, sorted by serial number. It keeps only forms
            // that have a serial number, have no e-file confirmation number and match the saga's
            // document type. The loop asks for another page only while the last page came back
            // full, so 2,500 forms take pages of 1024, 1024 and 452.
            do
            {
                search = Bus.Query<Informative4806A_SearchQueryResult>(
                    new Informative4806A_SearchQuery
                    {
                        CompanyId = company.Id,
                        OnlyFormsWithSerialNumber = true,
                        OnlyFormsWithoutEFileConfirmationNumber = true,
                        FilterByDocumentType = true,
                        DocumentType = saga.DocumentType,
                        PagingModel = new InformativePagingModel
                        {
                            currentPage = currentPage,
                            orderBy = InformativeSortOptions.SerialNumber.ToString(),
                            status = "All",
                            pageSize = 1024
                        }
                    });

                // This check runs on every page, not only the first.
                if (search.Total == 0)
                    throw new Exception("UI_Informatives_Message_NoFormsToAddToFile");

                // A failure on one form does not stop the loop. The payee is recorded and the rest
                // of the forms are still converted.
                foreach (var informative in search.Informative4806A)
                {
                    try
                    {
                        records.Add(this.GetInformative4806As(company, informative, informative.Contractor,
                            saga.RecordType, application.Year));
                        // BatchId is set only after the record was built, so forms that threw keep
                        // their previous BatchId.
                        informative.BatchId = saga.BatchId;
                        amendedreason = informative.AmendmentReason;

                        if (saga.RecordType == "X")
                            totalDeletedRecords++;
                    }
                    catch (Exception)
                    {
                        // Individuals are listed as "first last", and all other contractors by
                        // company name. This is the list the missing-data exception reports.
                        var payeeName = informative.Contractor.ContractorTypeId == ContractorType.Individual ? string.Format("{0} {1}", informative.Contractor.FirstName, informative.Contractor.LastName) : informative.Contractor.CompanyName;
                        corruptedRecords.Add(payeeName);
                    }
                }

                currentPage++;
            } while (search.Informative4806A.ToList().Count == 1024);


            // SaveChanges runs before the missing-data check, so changes to the forms that
            // converted are saved even when the method then throws.
            _session.SaveChanges();


            if (corruptedRecords.Count > 0)
                throw new W2MissingDataException(corruptedRecords, "UI_Informative_Message_MissingData");


            // The summary record is added only after every form converted without error.
            records.Add(this.Get4805Records(company, application.Year, saga.FileType, amendedreason,
                    saga.RecordType, totalDeletedRecords));

            // The StreamWriter uses ASCII, so any character outside ASCII is written as '?'.
            using (MemoryStream memoryStream = new MemoryStream())
            using (StreamWriter writer = new StreamWriter(memoryStream, Encoding.ASCII))
            {
                engine.WriteStream(writer, records);
                // StreamWriter buffers its output. Without Flush, ToArray could return a file
                // missing its last bytes.
                writer.Flush();
                return memoryStream.ToArray();
            }
        }

        /// <summary>
        /// Builds the submitter record. Company fields come from the informative-returns address,
        /// and submitter fields come from the preparer's PINS physical address.
        /// </summary>
        private I480SURecordStructure GetI480SURecord(Company company, bool resubmit)
        {
            // Loads the preparer by the same id that Handle already checked for blank.
            var preparer = _session.Load<Preparer>(company.AnnualInformation.InformativeReturns.Preparer);
            var contact = MiscHelpers.GetInformativesContact(company, true);
            var record = new I480SURecordStructure();

            record.SubmitterEin = company.EIN;

            record.PayerIdType = CompanyHelper.GetPayerIdType(company);
            // Resubmission is written as the flag "1", and a first submission as "0".
            record.ResubIndicator = resubmit ? "1" : "0";
            record.CompanyName = CompanyHelper.GetPayerName(company).ReplaceSpecialCharacters().ToUpper();

            // A blank zip becomes "00000". Otherwise the zip is trimmed and left-padded to at
            // least five digits, so "901" becomes "00901" and "009011234" is unchanged.
            var companyPostalZip = string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Address.Zip)
                ? string.Empty.PadLeft(5, '0')
                : company.AnnualInformation.InformativeReturns.Address.Zip.Trim().PadLeft(5, '0');

            record.CompanyAddressLine1 = company.AnnualInformation.InformativeReturns.Address.Street
                .ReplaceSpecialCharacters().ToUpper();

            record.CompanyAddressLine2 = company.AnnualInformation.InformativeReturns.Address.Urbanization
                .ReplaceSpecialCharacters().ToUpper();

            record.CompanyCity = company.AnnualInformation.InformativeReturns.Address.City.ReplaceSpecialCharacters()
                .ToUpper();

            record.CompanyState = company.AnnualInformation.InformativeReturns.Address.State.ToUpper();

            // Takes the first five characters as the zip, and any rest as the extension. For
            // "009011234" that gives "00901" and "4567"… the extension is "1234". A five-character
            // zip gives an empty extension here, not "0000".
            record.CompanyZip = companyPostalZip.Substring(0, 5);

            record.CompanyZipExt = companyPostalZip.Length > 5
                ? companyPostalZip.Substring(5, companyPostalZip.Length - 5)
                : string.Empty;

            // Formats the name as "FIRST LAST", adding "-SECOND" only when a second last name is
            // present, for example "FIRST LAST-SECOND".
            record.SubmitterName =
                string.Format("{0} {1}{2}{3}",
                    preparer.FirstName.ReplaceSpecialCharacters().ToUpper(),
                    preparer.LastName.ReplaceSpecialCharacters().ToUpper(),
                    !string.IsNullOrWhiteSpace(preparer.SecondLastName) ? "-" : string.Empty,
                    !string.IsNullOrWhiteSpace(preparer.SecondLastName)
                        ? preparer.SecondLastName.ReplaceSpecialCharacters().ToUpper()
                        : string.Empty);

            // Uses the same zip padding and split as the company zip above, applied to the
            // preparer's physical address.
            var submitterPostalZip = string.IsNullOrWhiteSpace(preparer.PINS.PhysicalAddress.Zip) ? string.Empty.PadLeft(5, '0') : preparer.PINS.PhysicalAddress.Zip.Trim().PadLeft(5, '0');

            record.SubmitterAddressLine1 = preparer.PINS.PhysicalAddress.Street.ToEfileStreetAddressLine();

            record.SubmitterAddressLine2 = preparer.PINS.PhysicalAddress.Urbanization.ToEfileStreetAddressLine();

            record.SubmitterCity = preparer.PINS.PhysicalAddress.City.ReplaceSpecialCharacters();

            record.SubmitterState = preparer.PINS.PhysicalAddress.State;

            record.SubmitterZipCode = submitterPostalZip.Substring(0, 5);

            record.SubmitterZipCodeExt = submitterPostalZip.Length > 5 ? submitterPostalZip.Substring(5, submitterPostalZip.Length - 5) : string.Empty;

            record.ContactName = contact.CompleteName.ReplaceSpecialCharacters();

            record.ContactPhoneNumber = contact.MainPhone;

            record.ContactEmail = contact.Email;
            record.ContactFax = contact.Fax;

            record.PreferredContactMethod = "2";

            return record;
        }

        /// <summary>
        /// Builds the payer record for the given tax year and file type. The address comes from the
        /// company's informative-returns address, and the contact email from the informatives
        /// contact.
        /// </summary>
        private I480PARecordStructure GetI480PARecord(Company company, Preparer preparer, string year, string fileType)
        {
            var contact = MiscHelpers.GetInformativesContact(company, true);

            var record = new I480PARecordStructure
            {
                TaxYear = year
            };

            // The preparer code is "1" for a company preparer and blank otherwise.
            record.PreparerCode = preparer.PreparerType == PreparerType.Company ? "1" : string.Empty;
            record.PayerIdType = CompanyHelper.GetPayerIdType(company);
            record.EmployerEin = company.EIN;
            record.FormType = "2";
            record.FileType = fileType;

            var companyPostalZip = string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Address.Zip)
                ? string.Empty.PadLeft(5, '0')
                : company.AnnualInformation.InformativeReturns.Address.Zip.Trim().PadLeft(5, '0');

            // This uses the overload that takes the informative-returns section. Unlike the other
            // name fields, the result is neither uppercased nor passed through
            // ReplaceSpecialCharacters here.
            record.EmployerName = CompanyHelper.GetPayerName(company, company.AnnualInformation.InformativeReturns);

            record.EmployerPostalAddressLine1 =
                company.AnnualInformation.InformativeReturns.Address.Street
                    .ReplaceSpecialCharacters().ToUpper();

            record.EmployerPostalAddressLine2 =
                company.AnnualInformation.InformativeReturns.Address.Urbanization
                    .ReplaceSpecialCharacters().ToUpper();

            record.EmployerPostalCity =
                company.AnnualInformation.InformativeReturns.Address.City.ReplaceSpecialCharacters().ToUpper();

            record.EmployerPostalState = company.AnnualInformation.InformativeReturns.Address.State.ToUpper();

            record.EmployerPostalZip = companyPostalZip.Substring(0, 5);

            record.EmployerPostalZipExt = companyPostalZip.Length > 5
                ? companyPostalZip.Substring(5, companyPostalZip.Length - 5)
                : string.Empty;

            record.ContactEmail = contact.Email;

            return record;
        }

        /// <summary>
        /// Maps one stored 480.6A form and its contractor to a file record. Payer address fields
        /// come from the company's postal address, not the informative-returns address. Any
        /// exception thrown here is caught in Handle, and the payee is reported as missing data.
        /// </summary>
        private I4806ARecordStructure GetInformative4806As(Company company, Informative4806A i4806A,
            Contractor contractor, string recordType, string year)
        {
            var record = new I4806ARecordStructure();

            record.ControlNumber = i4806A.SerialNumber;
            record.DocumentType = recordType;
            record.TaxYear = year;
            record.PayerIdType = CompanyHelper.GetPayerIdType(company);
            record.PayerEin = company.EIN;
            record.PayerName =
                CompanyHelper.GetPayerName(company)
                    .ReplaceSpecialCharacters().ToUpper();

            record.PayerPostalAddressLine1 = company.PostalAddress.Street
                .ReplaceSpecialCharacters().ToUpper();

            record.PayerPostalAddressLine2 = company.PostalAddress.Urbanization
                .ReplaceSpecialCharacters().ToUpper();

            record.PayerPostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();

            record.PayerPostalState = company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper();

            var payerPostalZip = string.IsNullOrWhiteSpace(company.PostalAddress.Zip) ? string.Empty.PadLeft(5, '0') : company.PostalAddress.Zip.Trim().PadLeft(5, '0');

            record.PayerPostalZip = payerPostalZip.Substring(0, 5);

            // Unlike the SU and PA records, a missing extension is written as "0000", and a
            // shorter one is left-padded to four digits.
            record.PayerPostalZipExt = payerPostalZip.Length > 5 ? payerPostalZip.Substring(5, payerPostalZip.Length - 5).PadLeft(4, '0') : "0000";

            // Payee id type is 1 for a company contractor and 2 for every other type.
            record.TypeIdPayee = contractor.ContractorTypeId == ContractorType.Company ? 1 : 2;
            record.PayeeSSN = contractor.SSN;

            // PayeeName is filled only for companies. For individuals the name goes into the
            // first, middle and last name fields set further below.
            record.PayeeName = i4806A.Contractor.ContractorTypeId == ContractorType.Company
                ? contractor.CompanyName.ReplaceSpecialCharacters().ToUpper()
                : string.Empty;

            record.PayeePostalAddressLine1 = contractor.PostalAddress.Street
                .ReplaceSpecialCharacters().ToUpper();

            record.PayeePostalAddressLine2 = contractor.PostalAddress.Urbanization
                .ReplaceSpecialCharacters().ToUpper();

            record.PayeePostalCity = contractor.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
            record.PayeePostalState = contractor.PostalAddress.State.ReplaceSpecialCharacters().ToUpper();

            var payeePostalZip = string.IsNullOrWhiteSpace(contractor.PostalAddress.Zip) ? string.Empty.PadLeft(5, '0') : contractor.PostalAddress.Zip.Trim().PadLeft(5, '0');

            record.PayeePostalZip = payeePostalZip.Substring(0, 5);

            record.PayeePostalZipExt = payeePostalZip.Length > 5 ? payeePostalZip.Substring(5, payeePostalZip.Length - 5).PadLeft(4, '0') : "0000";

            // The bank account number is written only when dividends, section 04 interest or
            // section 05B interest is positive.
            record.BankAccountNo = (i4806A.Dividends > 0 || i4806A.InterestSection04 > 0 || i4806A.InterestSection05B > 0) ? contractor.BankAccountNo : string.Empty;
            record.PmtsSvrsRendByIndividuals = i4806A.PmtsSvrsRendByIndividuals;
            record.PmtsSvrsRendByCorporationsAndPartnerships =
                i4806A.PmtsSvrsRendByCorporationsAndPartnerships;

            record.CommissionsAndFees = i4806A.CommissionsAndFees;
            record.Rents = i4806A.Rents;
            record.InterestSection04 = i4806A.InterestSection04;
            record.Dividends = i4806A.Dividends;
            record.OtherPayments = i4806A.OtherPayments;
            record.GrossProceeds = i4806A.GrossProceeds;
            record.DebtDischarge = i4806A.DebtDischarge;

            if (i4806A.Contractor.ContractorTypeId == ContractorType.Individual)
            {
                record.PayeeFirstName = contractor.FirstName.ReplaceSpecialCharacters().ToUpper();
                record.PayeeMiddleName = contractor.MiddleName.ReplaceSpecialCharacters().ToUpper();
                record.PayeeLastName = contractor.LastName.ReplaceSpecialCharacters().ToUpper();
                record.PayeeSecondLastName = contractor.SecondLastName.ReplaceSpecialCharacters().ToUpper();
            }

            record.CapitalGainDistributions = i4806A.CapitalGainDistributions;

            // The exemption code goes to the individual field or the corporation field according
            // to contractor type, and both stay empty when HasExemptCode is false.
            record.ExemptionCodeIndividual =
                (contractor.HasExemptCode && contractor.ContractorTypeId == ContractorType.Individual) ? contractor.ExemptCode?.ToUpper() : string.Empty;

            record.ExemptionCodeCorporation =
                (contractor.HasExemptCode && contractor.ContractorTypeId == ContractorType.Company) ? contractor.ExemptCode?.ToUpper() : string.Empty;

            record.InterestSection05B = i4806A.InterestSection05B;
            record.SpecialContributionProfessionalAdvisoryAct482013 =
                i4806A.SpecialContributionProfessionalAdvisoryAct482013;

            record.ReimbursedExpenses = i4806A.ReimbursedExpenses;
            record.ResponsibilityPaymentHealthProviders = i4806A.ResponsibilityPaymentHealthProviders;
            record.HealthServicesIndividuals = i4806A.HealthServicesIndividuals ? "1" : string.Empty;
            record.HealthServicesCorporations =
                i4806A.HealthServicesCorporations ? "1" : string.Empty;

            record.InsurancePremiumsPaid = i4806A.InsurancePremiumsPaid;
            record.TelecommunicationServicesPaid = i4806A.TelecommunicationServicesPaid;
            record.AdvertisingPaid = i4806A.AdvertisingPaid;
            record.PaymentsInternetCableSatelliteTelevision =
                i4806A.PaymentsInternetCableSatelliteTelevision;
            record.Royalties = i4806A.Royalties;
            // The original control number is set for amended forms and for record type "X", and is
            // 0 otherwise.
            record.ControlNumberOfOriginal480s = (i4806A.Amended || recordType == "X") ? i4806A.OriginalSerialNumber : 0;

            // A reason for change is written only for amended forms when the record type is not
            // "X". An empty reason defaults to "Correcciones".
            if (recordType != "X" && i4806A.Amended)
            {
                record.ReasonForChange = string.IsNullOrEmpty(i4806A.AmendmentReason) ? "Correcciones" : i4806A.AmendmentReason;
            }
            else
            {
                record.ReasonForChange = string.Empty;
            }

            return record;
        }

        /// <summary>
        /// Builds the closing 480.5 summary record. Its document count and total paid come from a
        /// summary query over all 480.6A forms of the company, not from the records built in this
        /// run.
        /// </summary>
        private I4805_RecordStructure Get4805Records(Company company, string year, string fileType, string amendedReason, string recordType, int totalDeletedRecords)
        {
            var record = new I4805_RecordStructure();

            // Any file type other than "O" is written as document type "A".
            record.DocumentType = (fileType == "O")
                ? "O"
                : "A";


            // The reason is set only when the file type is exactly "A", and it defaults to
            // "Correcciones" when the last form had no amendment reason.
            if (fileType == "A")
            {
                record.ReasonForChange = string.IsNullOrEmpty(amendedReason) ? "Correcciones" : amendedReason;
            }

            record.FormType = "2";
            record.TaxYear = year;
            record.PayerIdType = CompanyHelper.GetPayerIdType(company);
            record.WithholdingAgentEin = company.EIN;
            record.WithholdingAgentName = CompanyHelper.GetPayerName(company).ReplaceSpecialCharacters().ToUpper();

            record.WithholdingAgentPostalAddressLine1 = company.PostalAddress.Street.ReplaceSpecialCharacters()
                .ToUpper();

            record.WithholdingAgentPostalAddressLine2 = company.PostalAddress.Urbanization.ReplaceSpecialCharacters()
                .ToUpper();

            record.WithholdingAgentPostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
            record.WithholdingAgentPostalState = company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper();

            var payerPostalZip = string.IsNullOrWhiteSpace(company.PostalAddress.Zip) ? string.Empty.PadLeft(5, '0') : company.PostalAddress.Zip.Trim().PadLeft(5, '0');

            record.WithholdingAgentPostalZip = payerPostalZip.Substring(0, 5);

            record.WithholdingAgentPostalZipExt = payerPostalZip.Length > 5 ? payerPostalZip.Substring(5, payerPostalZip.Length - 5).PadLeft(4, '0') : "0000";

            var summary = Bus.Query<Informative4805SummaryQueryResult>(
                    new Informative4805SummaryQuery
                    {
                        CompanyId = company.Id,
                        InformativeType = InformativeType.I480_6A
                    });

            record.NumberOfDocuments = summary.TotalCount;
            // The total amount withheld is always written as 0.
            record.TotalAmountWithheld = 0;
            record.TotalAmountPaid = summary.TotalPaid;
            record.TaxPayerType = CompanyHelper.GetTaxPayerType(company);

            return record;
        }
    }
}
