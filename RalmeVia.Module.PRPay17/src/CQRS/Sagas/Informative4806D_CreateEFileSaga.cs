/*
 * Builds an ASCII e-file of I4806D informative records for one company and returns it as a byte
 * array. Handle loads the company and its preparer and queues a submitter (SU) record and a PA
 * record. It then pages through unfiled forms, turns each into a detail record and stamps it with
 * the batch id. A summary record goes last. The FileHelpers engine writes the list in that order.
 * Payees whose records fail to build are gathered by name and reported after the batch ids are
 * saved.
 */
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Base;
using simplyCQRS.Saga;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.Data;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Entities.Informatives;
using RalmeVia.Module.PRPay17.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Module.PRPay17.Data.FileStructure.Informatives;
using RalmeVia.Module.PRPay17.Infrastructure.Helpers.W2;
using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Utils.Exceptions;
using RalmeVia.Utils.Extensions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using RalmeVia.Data;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    /// <summary>
    /// Request for one e-file. CompanyId is resolved to a document key. Resubmit sets the SU
    /// indicator. BatchId is stamped on each converted form. FileType feeds the PA record and picks
    /// the summary document type. RecordType is copied to every detail record, and "X" switches the
    /// summary count. DocumentType filters which forms are searched.
    /// </summary>
    public class Informative4806D_CreateEFileSaga : ISaga
    {
        public string CompanyId { get; set; }
        public bool Resubmit { get; set; }
        public string BatchId { get; set; }
        public string FileType { get; set; }
        public string RecordType { get; set; }
        public DocumentType DocumentType { get; set; }
    }


    public class Informative4806D_CreateEFileSagaHandler : SagaHandler<Informative4806D_CreateEFileSaga, byte[]>
    {
        /// <summary>
        /// Raven session that loads the company and preparer and tracks the forms whose BatchId is
        /// changed, so SaveChanges can persist them.
        /// </summary>
        private readonly IDocumentSession _session;

        public Informative4806D_CreateEFileSagaHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override byte[] Handle(Informative4806D_CreateEFileSaga saga)
        {
            // GetStringId turns the saga's id into the full document key that Load expects.
            var companyId = _session.GetStringId<Company>(saga.CompanyId);
            var company = _session.Load<Company>(companyId);

            // The application's Year is used as the tax year in the PA, detail and summary
            // records.
            var application = Bus.Query<Application>(new ApplicationQuery());

            // A preparer reference is required before anything else, because both the SU and PA
            // records read the preparer.
            if (string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Preparer))
                throw new Exception("Missing Preparer Info");

            var preparer = _session.Load<Preparer>(company.AnnualInformation.InformativeReturns.Preparer);

            var page = 1;
            Informative4806D_SearchQueryResult result;
            var data = new List<object>();
            // Counts only records converted while RecordType is "X". For deletion files it
            // replaces the queried total in the summary record.
            var totalDeletedRecords = 0;


            // The engine picks the layout from each object's runtime type, so the order of the
            // data list is the line order of the file: SU, PA, details, summary.
            var engine = new FileHelpers.MultiRecordEngine(
                typeof(I4806DRecordStructure),
                typeof(I480SURecordStructure),
                typeof(I480PARecordStructure),
                typeof(I4805_RecordStructure)
                );

            data.Add(GetI480SURecord(company, saga.Resubmit));
            data.Add(GetI480PARecord(company, preparer, application.Year, saga.FileType));


            // Display names of payees whose detail record threw during conversion.
            var result2 = new List<string>();
            // Overwritten by each converted form, so the summary record receives the
            // AmendmentReason of the last successful form.
            var amendedReason = string.Empty;

            do
            {
                // Only forms that have a serial number and no e-file confirmation number are
                // fetched, filtered by the saga's DocumentType, ordered by serial number, 1024 per
                // page.
                result = Bus.Query<Informative4806D_SearchQueryResult>(new Informative4806D_SearchQuery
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

                // A zero Total aborts with a message key before any batch id is saved.
                if (result.Total == 0)
                {
                    throw new Exception("UI_Informatives_Message_NoFormsToAddToFile");
                }

                foreach (var i4806d in result.Informative4806D)
                {
                    // Each form is converted on its own, so one failing form does not stop the
                    // rest. Its payee name is recorded instead.
                    try
                    {
                        data.Add(GetInformative4806Ds(company, i4806d, i4806d.Contractor, saga.RecordType, application.Year));
                        amendedReason = i4806d.AmendmentReason;
                        // BatchId is set only after the record built without error. The change is
                        // stored by SaveChanges below.
                        i4806d.BatchId = saga.BatchId;

                        if (saga.RecordType == "X") totalDeletedRecords++;
                    }
                    catch (Exception)
                    {
                        // Individuals are named "First Last" and other contractor types by company
                        // name.
                        var result2Name = i4806d.Contractor.ContractorTypeId == ContractorType.Individual
                                    ? string.Format("{0} {1}", i4806d.Contractor.FirstName, i4806d.Contractor.LastName)
                                    : i4806d.Contractor.CompanyName;

                        result2.Add(result2Name);
                    }
                }

                // The loop repeats only while a page comes back full. For 2050 forms the pages
                // hold 1024, 1024 and 2 items, so three queries run. For exactly 2048 a third,
                // empty page ends the loop without throwing, because Total is not zero.
                page++;
            } while (result.Informative4806D.ToList().Count == 1024);

            // Saving runs before the missing-data check, so converted forms keep their BatchId
            // even when the exception below is thrown.
            _session.SaveChanges();

            if (result2.Count > 0)
            {
                // The exception carries every collected payee name, so the caller can list all of
                // them at once.
                throw new W2MissingDataException(result2, "UI_Informative_Message_MissingData");
            }

            // The summary record must be appended after all detail records so it is written as the
            // file's last line.
            data.Add(Get4805Records(company, application.Year, saga.FileType, amendedReason, saga.RecordType, totalDeletedRecords));

            // Flush pushes the writer's buffered ASCII text into the MemoryStream before ToArray
            // copies its bytes.
            var outputStream = new MemoryStream();
            var writer = new StreamWriter(outputStream, Encoding.ASCII);
            engine.WriteStream(writer, data);
            writer.Flush();
            return outputStream.ToArray();
        }

        /// <summary>
        /// Builds the submitter record. Company data comes from the informative-returns address,
        /// submitter data from the preparer's PINS physical address, and contact fields from the
        /// informatives contact.
        /// </summary>
        private object GetI480SURecord(Company company, bool resubmit)
        {
            var preparer = _session.Load<Preparer>(company.AnnualInformation.InformativeReturns.Preparer);
            var contact = MiscHelpers.GetInformativesContact(company, true);

            var record = new I480SURecordStructure
            {
                SubmitterEin = company.EIN,
                ResubIndicator = resubmit ? "1" : "0",
                CompanyName = company.Name.ReplaceSpecialCharacters().ToUpper(),
            };

            // A blank zip becomes "00000". Otherwise it is trimmed and left-padded to at least
            // five characters. "907" gives "00907", and "009071234" gives zip "00907" with
            // extension "1234".
            var postalCode1 = string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Address.Zip)
                            ? string.Empty.PadLeft(5, '0')
                            : company.AnnualInformation.InformativeReturns.Address.Zip.Trim().PadLeft(5, '0');

            record.CompanyAddressLine1 = company.AnnualInformation.InformativeReturns.Address.Street.ReplaceSpecialCharacters().ToUpper();
            record.CompanyAddressLine2 = company.AnnualInformation.InformativeReturns.Address.Urbanization.ReplaceSpecialCharacters().ToUpper();
            record.CompanyCity = company.AnnualInformation.InformativeReturns.Address.City.ReplaceSpecialCharacters().ToUpper();
            record.CompanyState = company.AnnualInformation.InformativeReturns.Address.State.ToUpper();
            record.CompanyZip = postalCode1.Substring(0, 5);
            record.CompanyZipExt = postalCode1.Length > 5 ? postalCode1.Substring(5, postalCode1.Length - 5) : string.Empty;
            // Yields "FIRST LAST", with "-SECOND" appended only when a second last name exists,
            // e.g. "ANA RIVERA-SOTO".
            record.SubmitterName = string.Format("{0} {1}{2}{3}",
                preparer.FirstName.ReplaceSpecialCharacters().ToUpper(),
                preparer.LastName.ReplaceSpecialCharacters().ToUpper(),
                !string.IsNullOrWhiteSpace(preparer.SecondLastName) ? "-" : string.Empty,
                !string.IsNullOrWhiteSpace(preparer.SecondLastName) ? preparer.SecondLastName.ReplaceSpecialCharacters().ToUpper() : string.Empty
            );
            // The preparer zip is only trimmed, not padded, so Substring(0, 5) below needs at
            // least five characters.
            var postalCode2 = preparer.PINS.PhysicalAddress.Zip.Trim();

            // The submitter street lines go through ToEfileStreetAddressLine instead of the
            // ReplaceSpecialCharacters/ToUpper pair used for the company lines.
            record.SubmitterAddressLine1 = preparer.PINS.PhysicalAddress.Street.ToEfileStreetAddressLine();
            record.SubmitterAddressLine2 = preparer.PINS.PhysicalAddress.Urbanization.ToEfileStreetAddressLine();
            record.SubmitterCity = preparer.PINS.PhysicalAddress.City.ReplaceSpecialCharacters();
            record.SubmitterState = preparer.PINS.PhysicalAddress.State;
            record.SubmitterZipCode = postalCode2.Substring(0, 5);
            record.SubmitterZipCodeExt = postalCode2.Length > 5 ? postalCode2.Substring(5, postalCode2.Length - 5) : string.Empty;
            record.ContactName = contact.CompleteName.ReplaceSpecialCharacters();
            record.ContactPhoneNumber = contact.MainPhone;
            record.ContactEmail = contact.Email;
            record.ContactFax = contact.Fax;
            record.PreferredContactMethod = "2";

            return record;
        }

        /// <summary>
        /// Builds the PA record for the filing company. FormType is fixed to "X", and fileType is
        /// copied through as given.
        /// </summary>
        private I480PARecordStructure GetI480PARecord(Company company, Preparer preparer, string year, string fileType)
        {
            var companyContact = MiscHelpers.GetInformativesContact(company, true);

            var record = new I480PARecordStructure
            {
                TaxYear = year,
            };

            // Only a company-type preparer gets code "1". Every other preparer type leaves the
            // field empty.
            record.PreparerCode = preparer.PreparerType == PreparerType.Company ? "1" : string.Empty;
            record.EmployerEin = company.EIN;
            record.FormType = "X";
            record.FileType = fileType;

            var postalCode = string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Address.Zip)
                            ? string.Empty.PadLeft(5, '0')
                            : company.AnnualInformation.InformativeReturns.Address.Zip.Trim().PadLeft(5, '0');

            // The employer name is taken from the informative-returns CompanyName as stored,
            // without the special-character replacement or upper-casing applied to the address
            // fields.
            record.EmployerName = company.AnnualInformation.InformativeReturns.CompanyName;
            record.EmployerPostalAddressLine1 = company.AnnualInformation.InformativeReturns.Address.Street.ReplaceSpecialCharacters().ToUpper();
            record.EmployerPostalAddressLine2 = company.AnnualInformation.InformativeReturns.Address.Urbanization.ReplaceSpecialCharacters().ToUpper();
            record.EmployerPostalCity = company.AnnualInformation.InformativeReturns.Address.City.ReplaceSpecialCharacters().ToUpper();
            record.EmployerPostalState = company.AnnualInformation.InformativeReturns.Address.State.ToUpper();
            record.EmployerPostalZip = postalCode.Substring(0, 5);
            record.EmployerPostalZipExt = postalCode.Length > 5
                                        ? postalCode.Substring(5, postalCode.Length - 5)
                                        : string.Empty;
            record.ContactEmail = companyContact.Email;

            return record;
        }

        /// <summary>
        /// Builds one detail record. The withholding agent comes from the company's PostalAddress
        /// and the payee from the contractor. Amounts come from the form's Data.
        /// </summary>
        private I4806DRecordStructure GetInformative4806Ds(Company company, Informative4806D i4806D, Contractor contractor, string recordType, string year)
        {
            var record = new I4806DRecordStructure();
            record.ControlNumber = i4806D.SerialNumber;
            record.DocumentType = recordType;
            record.TaxYear = year;
            record.WithholdingAgentEin = company.EIN;
            record.WithholdingAgentName = company.Name.ReplaceSpecialCharacters().ToUpper();

            // Same zip normalization as the SU record. Here the extension is also left-padded to
            // four digits, and "0000" is used when there is none. "0090712" gives "00907" and
            // "0012".
            var postalCode = string.IsNullOrWhiteSpace(company.PostalAddress.Zip) ? string.Empty.PadLeft(5, '0') : company.PostalAddress.Zip.Trim().PadLeft(5, '0');
            record.WithholdingAgentPostalAddressLine1 = company.PostalAddress.Street.ReplaceSpecialCharacters().ToUpper();
            record.WithholdingAgentPostalAddressLine2 = company.PostalAddress.Urbanization.ReplaceSpecialCharacters().ToUpper();
            record.WithholdingAgentPostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
            record.WithholdingAgentPostalState = company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper();
            record.WithholdingAgentPostalZip = postalCode.Substring(0, 5);
            record.WithholdingAgentPostalZipExt = postalCode.Length > 5 ? postalCode.Substring(5, postalCode.Length - 5).PadLeft(4, '0') : "0000";
            // Company payees are type 1. Any other contractor type is type 2.
            record.TypeIdPayee = contractor.ContractorTypeId == ContractorType.Company ? 1 : 2;
            record.PayeeSSN = contractor.SSN;
            // Uses the form's own bank account first, then the contractor's, and leaves the field
            // empty when neither is set.
            record.BankAccountNo = string.IsNullOrWhiteSpace(i4806D.Data.BankAccountNo)
            ? string.IsNullOrWhiteSpace(contractor.BankAccountNo)
            ? string.Empty
            : contractor.BankAccountNo : i4806D.Data.BankAccountNo;

            // The single PayeeName field is filled only for company payees. Individuals are
            // written through the split name fields further down.
            record.PayeeName = i4806D.Contractor.ContractorTypeId == ContractorType.Company
                            ? contractor.CompanyName.ReplaceSpecialCharacters().ToUpper()
                            : string.Empty;

            var postalCode2 = string.IsNullOrWhiteSpace(contractor.PostalAddress.Zip)
                            ? string.Empty.PadLeft(5, '0')
                            : contractor.PostalAddress.Zip.Trim().PadLeft(5, '0');

            record.PayeePostalAddressLine1 = contractor.PostalAddress.Street.ReplaceSpecialCharacters().ToUpper();
            record.PayeePostalAddressLine2 = contractor.PostalAddress.Urbanization.ReplaceSpecialCharacters().ToUpper();
            record.PayeePostalCity = contractor.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
            record.PayeePostalState = contractor.PostalAddress.State.ReplaceSpecialCharacters().ToUpper();
            record.PayeePostalZip = postalCode2.Substring(0, 5);
            record.PayeePostalZipExt = postalCode2.Length > 5 ? postalCode2.Substring(5, postalCode2.Length - 5).PadLeft(4, '0') : "0000";


            // Each amount falls back to 0 when Data is null or the amount itself is null.
            record.AccumulatedGain = i4806D.Data?.AccumulatedGain ?? 0M;
            record.DistributionsAmountsSection1023_06j = i4806D.Data?.DistributionsAmountsSection1023_06j ?? 0M;
            record.CompensationInjuriesSection1031_01b = i4806D.Data?.CompensationInjuriesSection1031_01b ?? 0M;
            record.DistributionsNonDeductibleRetirementAccts = i4806D.Data?.DistributionsNonDeductibleRetirementAccts ?? 0M;
            record.CompensationLiquidationCloseBusinessAct80_May30_1976 = i4806D.Data?.CompensationLiquidationCloseBusinessAct80_May30_1976 ?? 0M;
            record.RentResidentialProperty = i4806D.Data?.RentResidentialProperty ?? 0M;
            record.OtherPayments = i4806D.Data?.OtherPayments ?? 0M;
            record.OtherPaymentsAlternativeTax = i4806D.Data?.OtherPaymentsAlternativeTax ?? 0M;
            record.InterestObligationsUSA = i4806D.Data?.InterestObligationsUSA ?? 0M;
            record.InterestObligationsPR = i4806D.Data?.InterestObligationsPR ?? 0M;
            record.InterestMortgage = i4806D.Data?.InterestMortgage ?? 0M;
            record.OtherInterest = i4806D.Data?.OtherInterest ?? 0M;
            record.DividendsCooperative = i4806D.Data?.DividendsCooperative ?? 0M;
            record.DividendsInternationalInsurer = i4806D.Data?.DividendsInternationalInsurer ?? 0M;
            record.DebtDischarge = i4806D.Data?.DebtDischarge ?? 0M;
            record.OtherInterestNotSubjectAlternateBasicTax = i4806D.Data?.OtherInterestNotSubjectAlternateBasicTax ?? 0M;
            record.DividendsExemptBusinessesNotAlternateBasicTax = i4806D.Data?.DividendsExemptBusinessesNotAlternateBasicTax ?? 0M;
            record.OtherDividends = i4806D.Data?.OtherDividends ?? 0M;
            record.OtherDividendsAlternateBasicTax = i4806D.Data?.OtherDividendsAlternateBasicTax ?? 0M;
            record.OtherDividendsNotAlternateBasicTax = i4806D.Data?.OtherDividendsNotAlternateBasicTax ?? 0M;
            record.OtherPaymentsNotAlternativeTax = i4806D.Data?.OtherPaymentsNotAlternativeTax ?? 0M;

            if (i4806D.Contractor.ContractorTypeId == ContractorType.Individual)
            {
                record.PayeeFirstName = contractor.FirstName.ReplaceSpecialCharacters().ToUpper();
                record.PayeeMiddleName = contractor.MiddleName.ReplaceSpecialCharacters().ToUpper();
                record.PayeeLastName = contractor.LastName.ReplaceSpecialCharacters().ToUpper();
                record.PayeeSecondLastName = contractor.SecondLastName.ReplaceSpecialCharacters().ToUpper();
            }

            // Each true flag contributes its letter in the fixed order A, B, C, D. Bankruptcy plus
            // StudentLoan gives "AC", and no flags give an empty code.
            var exemptionCodeA = i4806D.Data?.Bankruptcy == true ? "A" : string.Empty;
            var exemptionCodeB = i4806D.Data?.Insolvence == true ? "B" : string.Empty;
            var exemptionCodeC = i4806D.Data?.StudentLoan == true ? "C" : string.Empty;
            var exemptionCodeD = i4806D.Data?.MortgageLoan == true ? "D" : string.Empty;

            record.ExemptionCode = string.Format("{0}{1}{2}{3}", exemptionCodeA, exemptionCodeB, exemptionCodeC, exemptionCodeD).Replace(" ", string.Empty);
            record.DividendsAct142017 = i4806D.Data?.DividendsAct142017 ?? 0M;
            // Only amended forms, or any form in an "X" file, refer to the original serial number
            // and carry a reason. A blank reason becomes "Correcciones".
            record.ControlNumberOfOriginal480s = (i4806D.Amended || recordType == "X") ?
                i4806D.OriginalSerialNumber : 0;
            record.ReasonForChange = (i4806D.Amended || recordType == "X") ?
                string.IsNullOrEmpty(i4806D.AmendmentReason) ? "Correcciones" : i4806D.AmendmentReason
                : string.Empty;

            return record;
        }

        /// <summary>
        /// Builds the closing summary record. Counts and totals come from a separate summary query
        /// over all I480_6D forms of the company, not from the records written above.
        /// </summary>
        private I4805_RecordStructure Get4805Records(Company company, string year, string fileType, string amendedReason, string recordType, int totalDeletedRecords)
        {
            var recordsQuery = Bus.Query<Informative4805SummaryQueryResult>(new Informative4805SummaryQuery
            {
                CompanyId = company.Id,
                InformativeType = InformativeType.I480_6D
            });

            // Any fileType other than "O" is written as "A". A reason is given for "A" files or
            // "X" records, defaulting to "Correcciones" when the passed reason is blank.
            var record = new I4805_RecordStructure
            {
                DocumentType = fileType == "O" ? "O" : "A",
                ReasonForChange = (fileType == "A" || recordType == "X") ? string.IsNullOrEmpty(amendedReason) ? "Correcciones" : amendedReason : string.Empty,
                FormType = "X",
                TaxYear = year,
                WithholdingAgentEin = company.EIN,
                WithholdingAgentName = company.Name.ReplaceSpecialCharacters().ToUpper(),
                WithholdingAgentPostalAddressLine1 = company.PostalAddress.Street.ReplaceSpecialCharacters().ToUpper(),
                WithholdingAgentPostalAddressLine2 = company.PostalAddress.Urbanization.ReplaceSpecialCharacters().ToUpper(),
                WithholdingAgentPostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper(),
                WithholdingAgentPostalState = company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper()
            };

            var postalCode = string.IsNullOrWhiteSpace(company.PostalAddress.Zip) ? string.Empty.PadLeft(5, '0') : company.PostalAddress.Zip.Trim().PadLeft(5, '0');
            record.WithholdingAgentPostalZip = postalCode.Substring(0, 5);
            record.WithholdingAgentPostalZipExt = postalCode.Length > 5 ? postalCode.Substring(5, postalCode.Length - 5).PadLeft(4, '0') : "0000";
            // For "X" files the count is the number of detail records actually converted.
            // Otherwise it is the query's TotalCount.
            record.NumberOfDocuments = (recordType == "X") ? totalDeletedRecords : recordsQuery.TotalCount;
            record.TotalAmountWithheld = 0.0m;
            record.TotalAmountPaid = recordsQuery.TotalPaid;

            EntityType entityTypeEnum;
            // A null EntityTypeId parses as 0. The first character of the enum name becomes the
            // code, and a failed parse leaves it empty. For an integer with no matching member,
            // the name is the number itself, so its first digit is used.
            var result = Enum.TryParse((company.EntityTypeId ?? 0).ToString(), out entityTypeEnum) ? entityTypeEnum.ToString()[0].ToString() : string.Empty;
            record.TaxPayerType = result;
            
            return record;
        }
    }
}
