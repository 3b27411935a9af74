/*
 * Builds an electronic withholding-statement file for one company and returns it as ASCII bytes.
 * Handle loads the company, its preparer and the application year. It then assembles an ordered
 * list of record objects: a submitter record, a header record, one detail record per eligible form
 * fetched from the bus in pages of 1024, a summary record built from calculated totals, and a
 * control record built from a summary query. The private builders each turn loaded entities into
 * one record structure; they clean and uppercase most text and split ZIP codes into a
 * five-character base and an extension. Forms whose detail record cannot be built are collected by
 * contractor name and reported together in one exception after the session is saved. FileHelpers'
 * MultiRecordEngine then writes the list in order.
 */
namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;

    using AutoMapper;

    using FileHelpers;

    using RalmeVia.Data;
    using RalmeVia.Module.PRPay17.CQRS.Queries;
    using RalmeVia.Module.PRPay17.Data.Entities;
    using RalmeVia.Module.PRPay17.Data.Entities.Informatives;
    using RalmeVia.Module.PRPay17.Data.Entities.PaymentTypes;
    using RalmeVia.Module.PRPay17.Data.Enums;
    using RalmeVia.Module.PRPay17.Data.FileStructure.Informatives;
    using RalmeVia.Module.PRPay17.Data.Reducers;
    using RalmeVia.Module.PRPay17.Infrastructure.Calculations;
    using RalmeVia.Module.PRPay17.Infrastructure.Helpers.W2;
    using RalmeVia.Module.PRPay17.Mappings;
    using RalmeVia.Module.PRPay17.Models;
    using RalmeVia.Utils.Exceptions;
    using RalmeVia.Utils.Extensions;

    using Raven.Client;

    using simplyCQRS;
    using simplyCQRS.Saga;

    using Application = RalmeVia.Module.PRPay17.Data.Entities.Application;

    /// <summary>
    /// The e file creation saga handler.
    /// </summary>
    public class Informative4806C_CreateEFileSagaHandler : SagaHandler<Informative4806C_CreateEFileSaga, byte[]>
    {
        /// <summary>
        /// The session.
        /// </summary>
        private readonly IDocumentSession _session;

        /// <summary>
        /// Receives the document session that Handle and GetI480SURecord load the company and
        /// preparer from. Handle calls its SaveChanges once, after every page of forms has been
        /// processed.
        /// </summary>
        public Informative4806C_CreateEFileSagaHandler(IDocumentSession session)
        {
            _session = session;
        }

        /// <summary>
        /// The handle.
        /// </summary>
        /// <param name="saga">
        /// The saga.
        /// </param>
        /// <returns>
        /// The <see cref="byte[]"/>.
        /// </returns>
        public override byte[] Handle(Informative4806C_CreateEFileSaga saga)
        {
            // The saga carries the company id in the form GetStringId takes; it is converted to
            // the session's string document id before Load.
            string companyId = _session.GetStringId<Company>(saga.CompanyId);
            Company company = _session.Load<Company>(companyId);
            // The application's Year is the tax year written into the header, detail, summary and
            // control records. It is queried once here and passed down to each builder.
            Application application = Bus.Query<Application>(new ApplicationQuery());

            // A preparer reference is required before any record is built, because the submitter
            // and header records both read the preparer. Only a blank or whitespace id is rejected
            // here.
            if (string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Preparer))
            {
                throw new Exception("Missing Preparer Info");
            }
            
            // This preparer is handed to GetI480PARecord; GetI480SURecord loads the same id on its
            // own.
            Preparer preparer = _session.Load<Preparer>(company.AnnualInformation.InformativeReturns.Preparer);

            // Counts detail records built while RecordType is X. Get4805Records then uses this
            // number as the document count instead of the summary total. Forms that fail to build
            // are not counted.
            int totalDeletedRecords = 0;
            // Pages are one-based and advance after each batch.
            int page = 1;
            Informative4806C_SearchQueryResult informative4806Cs;
            // The order of this list is the order of lines in the output: submitter, header, every
            // detail record, summary (30), then control (4805).
            List<object> records = new List<object>();
            
            // The engine is given every record type that goes into records, and each object is
            // written with its own type's layout. A new kind of record added to the list also
            // needs its type registered here.
            MultiRecordEngine engine = new MultiRecordEngine(
                typeof(I4806CRecordStructure),
                typeof(I480SURecordStructure),
                typeof(I480PARecordStructure),
                typeof(I4805_RecordStructure),
                typeof(I48030_RecordStructure));

            // Resubmit only decides the submitter record's indicator, "1" when set and "0"
            // otherwise.
            records.Add(this.GetI480SURecord(company, saga.Resubmit));
            // FileType goes to the header record unchanged. The same value later picks the
            // document type of the summary and control records.
            records.Add(this.GetI480PARecord(company, preparer, application.Year, saga.FileType));
            // Overwritten by every form that builds, so after the loop it holds the amendment
            // reason of the last such form in serial-number order, possibly null or empty. This
            // one value feeds both trailing records.
            string amendedReason = string.Empty;
            // Collects display names of contractors whose forms threw while being turned into
            // records, so every problem is reported at once instead of stopping at the first.
            List<string> missingData = new List<string>();

            do
            {
                // Requests only forms that already have a serial number and no e-file confirmation
                // number, limited to the saga's document type and sorted by serial number. This
                // makes the detail records come out in control-number order. The page size of 1024
                // must match the loop condition below.
                informative4806Cs = Bus.Query<Informative4806C_SearchQueryResult>(
                    new Informative4806C_SearchQuery
                    {
                        CompanyId = company.Id,
                        OnlyFormsWithSerialNumber = true,
                        OnlyFormsWithoutEFileConfirmationlNumber = true,
                        FilterByDocumentType = true,
                        DocumentType = saga.DocumentType,
                        PagingModel = new InformativePagingModel()
                        {
                            currentPage = page,
                            orderBy =
                                 InformativeSortOptions.SerialNumber.ToString(),
                            status = "All",
                            pageSize = 1024
                        }
                    });

                // Evaluated on every page. When a page reports a total of zero, the method stops
                // before SaveChanges, so nothing is saved and no file is produced.
                if (informative4806Cs.Total == 0)
                {
                    throw new Exception("UI_Informatives_Message_NoFormsToAddToFile");
                }

                // Each form is handled on its own. An exception in one form does not stop the
                // others; it only adds that contractor's name to missingData.
                foreach (Informative4806C informative4806C in informative4806Cs.Informative4806C)
                {
                    try
                    {
                        // The form's contractor is passed both inside the form and as its own
                        // argument. GetInformative4806Cs reads the contractor type from the form
                        // and all other payee data from the argument; here they are the same
                        // object.
                        records.Add(this.GetInformative4806Cs(company, informative4806C, informative4806C.Contractor, saga.RecordType, application.Year));
                        amendedReason = informative4806C.AmendmentReason;
                        // The batch id is set only after the record has been built. A form whose
                        // record throws therefore keeps its previous batch id, and its amendment
                        // reason is not taken.
                        informative4806C.BatchId = saga.BatchId;

                        // RecordType is the saga-wide document type written into every detail
                        // record. With value X, each built record is also counted for the control
                        // record.
                        if (saga.RecordType == "X")
                        {
                            ++totalDeletedRecords;
                        }
                    }
                    catch (Exception)
                    {
                        // Individuals are reported as "First Last"; every other contractor type is
                        // reported by company name.
                        string name = informative4806C.Contractor.ContractorTypeId == ContractorType.Individual
                                          ? string.Format(
                                              "{0} {1}",
                                              informative4806C.Contractor.FirstName,
                                              informative4806C.Contractor.LastName) : informative4806C.Contractor.CompanyName;

                        missingData.Add(name);
                    }
                }

                // The do-while continues only while a page comes back with exactly 1024 forms.
                // When the number of eligible forms is an exact multiple of 1024, one further page
                // is requested before the loop ends.
                page++;
            }
            while (informative4806Cs.Informative4806C.ToList().Count == 1024);

            // SaveChanges runs before the missing-data check. Whatever the session tracks,
            // including any batch id stamps, is committed even when the method goes on to throw.
            _session.SaveChanges();

            // Any failed form aborts the file: no bytes are returned, and the exception carries
            // the names collected above.
            if (missingData.Count > 0)
            {
                throw new W2MissingDataException(missingData, "UI_Informative_Message_MissingData");
            }

            // The summary record comes after all detail records. It receives the last form's
            // amendment reason, which it uses only when the file type is A.
            records.Add(this.Get48030Record(company, application.Year, saga.FileType, amendedReason));

            // The control record goes last. It receives the count of X records so that a deletion
            // file reports how many detail records it actually holds.
            records.Add(this.Get4805Records(company, application.Year, saga.FileType, amendedReason, saga.RecordType, totalDeletedRecords));

            // The writer encodes with ASCII, so the encoder writes any character outside that set
            // that survives ReplaceSpecialCharacters as a question mark.
            var stream = new MemoryStream();
            var sw = new StreamWriter(stream, Encoding.ASCII);

            // Writes the objects in list order, one fixed-layout line per record.
            engine.WriteStream(sw, records);
            // Flush pushes the writer's buffered text into the memory stream. Without it, ToArray
            // could miss the end of the file.
            sw.Flush();

            // ToArray copies the stream's full contents regardless of its current position.
            return stream.ToArray();
        }

        /// <summary>
        /// The get i 48 0 su record.
        /// </summary>
        /// <param name="company">
        /// The company.
        /// </param>
        /// <param name="resubmit">
        /// The resubmit.
        /// </param>
        /// <returns>
        /// The <see cref="I480SURecordStructure"/>.
        /// </returns>
        private I480SURecordStructure GetI480SURecord(Company company, bool resubmit)
        {
            // Loads the preparer from the company's informative-returns reference, the same id
            // Handle checked and loaded.
            var preparer = _session.Load<Preparer>(company.AnnualInformation.InformativeReturns.Preparer);
            // The informatives contact supplies the contact name, phone, email and fax for this
            // record.
            var informativesContact = company.GetInformativesContact(true);

            // Company name, street, urbanization and city are cleaned with
            // ReplaceSpecialCharacters and uppercased; the state is only uppercased. The submitter
            // name is "FIRST LAST", with "-SECOND" appended only when a second last name is
            // present. Submitter address lines go through ToEfileStreetAddressLine, and the city
            // only through ReplaceSpecialCharacters, without uppercasing. Contact phone, email and
            // fax are copied as stored, and PreferredContactMethod is fixed at "2".
            var i480SURecord = new I480SURecordStructure
            {
                SubmitterEin = company.EIN,
                ResubIndicator = resubmit ? "1" : "0",
                CompanyName = company.Name.ReplaceSpecialCharacters().ToUpper(),
                CompanyAddressLine1 =
                    company.AnnualInformation.InformativeReturns.Address.Street
                    .ReplaceSpecialCharacters().ToUpper(),
                CompanyAddressLine2 =
                    company.AnnualInformation.InformativeReturns.Address.Urbanization.ReplaceSpecialCharacters()
                    .ToUpper(),
                CompanyCity =
                    company.AnnualInformation.InformativeReturns.Address.City
                    .ReplaceSpecialCharacters().ToUpper(),
                CompanyState =
                    company.AnnualInformation.InformativeReturns.Address.State.ToUpper(),
                SubmitterName =
                    string.Format(
                        "{0} {1}{2}{3}",
                        preparer.FirstName.ReplaceSpecialCharacters().ToUpper(),
                        preparer.LastName.ReplaceSpecialCharacters().ToUpper(),
                        string.IsNullOrWhiteSpace(preparer.SecondLastName) ? string.Empty : "-",
                        string.IsNullOrWhiteSpace(preparer.SecondLastName)
                            ? string.Empty
                            : preparer.SecondLastName.ReplaceSpecialCharacters().ToUpper()),
                SubmitterAddressLine1 =
                    preparer.PINS.PhysicalAddress.Street.ToEfileStreetAddressLine(),
                SubmitterAddressLine2 =
                    preparer.PINS.PhysicalAddress.Urbanization.ToEfileStreetAddressLine(),
                SubmitterCity =
                    preparer.PINS.PhysicalAddress.City.ReplaceSpecialCharacters(),
                SubmitterState =
                    preparer.PINS.PhysicalAddress.State,
                ContactName =
                    informativesContact.CompleteName.ReplaceSpecialCharacters(),
                ContactPhoneNumber = informativesContact.MainPhone,
                ContactEmail =
                    informativesContact.Email,
                ContactFax = informativesContact.Fax,
                PreferredContactMethod = "2"
            };

            // A blank ZIP becomes "00000". Otherwise the ZIP is trimmed and left-padded with zeros
            // to at least five characters. For example, "901" becomes "00901", and "009011234"
            // keeps all nine characters.
            var companyZip = string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Address.Zip)
                                 ? string.Empty.PadLeft(5, '0')
                                 : company.AnnualInformation.InformativeReturns.Address.Zip.Trim().PadLeft(5, '0');

            // The first five characters are the base ZIP. Substring cannot go out of range here
            // because the padding guarantees at least five characters.
            i480SURecord.CompanyZip = companyZip.Substring(0, 5);
            // Everything after the fifth character becomes the extension, with no padding.
            // "009011234" gives "1234", "00901-1234" gives "-1234", and a five-character ZIP gives
            // an empty extension. The detail, summary and control records instead pad the
            // extension to four zeros.
            i480SURecord.CompanyZipExt = companyZip.Length > 5 ? companyZip.Substring(5, companyZip.Length - 5) : string.Empty;

            // The submitter ZIP follows the same rule, using the preparer's physical address.
            var submitterZip = string.IsNullOrWhiteSpace(preparer.PINS.PhysicalAddress.Zip)
                                   ? string.Empty.PadLeft(5, '0')
                                   : preparer.PINS.PhysicalAddress.Zip.Trim().PadLeft(5, '0');

            // As above, the base is the first five characters, and the extension is whatever
            // follows, unpadded and possibly empty.
            i480SURecord.SubmitterZipCode = submitterZip.Substring(0, 5);
            i480SURecord.SubmitterZipCodeExt = submitterZip.Length > 5 ? submitterZip.Substring(5, submitterZip.Length - 5) : string.Empty;

            return i480SURecord;
        }

        /// <summary>
        /// The get 480 pa record.
        /// </summary>
        /// <param name="company">
        /// The company.
        /// </param>
        /// <param name="preparer">
        /// The preparer.
        /// </param>
        /// <param name="year">
        /// The year.
        /// </param>
        /// <param name="fileType">
        /// The file type.
        /// </param>
        /// <returns>
        /// The <see cref="I480PARecordStructure"/>.
        /// </returns>
        private I480PARecordStructure GetI480PARecord(Company company, Preparer preparer, string year, string fileType)
        {
            // Only the contact's email is used in this record.
            var informativesContact = company.GetInformativesContact(true);

            // PreparerCode is "1" only when the preparer type is Company and empty otherwise;
            // FormType is fixed at "5". The employer name is the informative-returns company name
            // as stored, without cleaning or uppercasing. The address lines come from the
            // informative-returns address and are cleaned and uppercased as in the submitter
            // record.
            var i480PARecord = new I480PARecordStructure
                {
                    TaxYear = year,
                    PreparerCode =
                         preparer.PreparerType == PreparerType.Company ? "1" : string.Empty,
                    EmployerEin = company.EIN,
                    FormType = "5",
                    FileType = fileType,
                    EmployerName = company.AnnualInformation.InformativeReturns.CompanyName,
                    EmployerPostalAddressLine1 =
                        company.AnnualInformation.InformativeReturns.Address.Street
                        .ReplaceSpecialCharacters().ToUpper(),
                    EmployerPostalAddressLine2 =
                        company.AnnualInformation.InformativeReturns.Address.Urbanization.ReplaceSpecialCharacters()
                        .ToUpper(),
                    EmployerPostalCity =
                        company.AnnualInformation.InformativeReturns.Address.City
                        .ReplaceSpecialCharacters().ToUpper(),
                    EmployerPostalState =
                        company.AnnualInformation.InformativeReturns.Address.State.ToUpper(),
                    ContactEmail = informativesContact.Email
                };

            // This is the same ZIP rule as the submitter record: a five-character base and an
            // unpadded remainder, empty for a plain five-digit ZIP.
            string zip = string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Address.Zip)
                ? string.Empty.PadLeft(5, '0')
                : company.AnnualInformation.InformativeReturns.Address.Zip.Trim().PadLeft(5, '0');

            i480PARecord.EmployerPostalZip = zip.Substring(0, 5);
            i480PARecord.EmployerPostalZipExt = zip.Length > 5 ? zip.Substring(5, zip.Length - 5) : string.Empty;

            return i480PARecord;
        }

        /// <summary>
        /// The get informative 4806 cs.
        /// </summary>
        /// <param name="company">
        /// The company.
        /// </param>
        /// <param name="i480_6C">
        /// The i 480 _ 6 c.
        /// </param>
        /// <param name="contractor">
        /// The contractor.
        /// </param>
        /// <param name="recordType">
        /// The record type.
        /// </param>
        /// <param name="year">
        /// The year.
        /// </param>
        /// <returns>
        /// The <see cref="I4806CRecordStructure"/>.
        /// </returns>
        private I4806CRecordStructure GetInformative4806Cs(Company company, Informative4806C i480_6C, Contractor contractor, string recordType, string year)
        {
            // The withholding-agent fields use the company's postal address, not the
            // informative-returns address. TypeIdPayee is 1 for companies and 2 for every other
            // contractor type. SSN is always copied, and PayeeId gets AlternateId only when SSN is
            // exactly "000000000". PayeeName is filled only for companies. Every amount defaults
            // to zero when AmountPaid or AmountWithheld is null, and the special-act pair reads
            // the plain Dividends fields. Each percentage passes through int.Parse, so an integer
            // part that cannot parse as an int throws, and Handle records that as missing data.
            var i4806C = new I4806CRecordStructure()
            {
                ControlNumber = i480_6C.SerialNumber,
                DocumentType = recordType,
                TaxYear = year,
                WithholdingAgentEin = company.EIN,
                WithholdingAgentName =
                    company.Name.ReplaceSpecialCharacters().ToUpper(),
                WithholdingAgentPostalAddressLine1 = company.PostalAddress.Street.ReplaceSpecialCharacters().ToUpper(),
                WithholdingAgentPostalAddressLine2 =
                    company.PostalAddress.Urbanization.ReplaceSpecialCharacters().ToUpper(),
                WithholdingAgentPostalCity =
                    company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper(),
                WithholdingAgentPostalState =
                    company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper(),
                TypeIdPayee =
                    contractor.ContractorTypeId == ContractorType.Company
                        ? 1
                        : 2,
                BankAccountNo = contractor.BankAccountNo,
                PayeeSSN = contractor.SSN,
                PayeeId =
                    contractor.SSN == "000000000"
                        ? contractor.AlternateId
                        : string.Empty,
                PayeeName =
                    i480_6C.Contractor.ContractorTypeId == ContractorType.Company ? contractor.CompanyName.ReplaceSpecialCharacters().ToUpper() : string.Empty,
                PayeePostalAddressLine1 =
                    contractor.PostalAddress.Street.ReplaceSpecialCharacters().ToUpper(),
                PayeePostalAddressLine2 =
                    contractor.PostalAddress.Urbanization.ReplaceSpecialCharacters().ToUpper(),
                PayeePostalCity =
                    contractor.PostalAddress.City.ReplaceSpecialCharacters().ToUpper(),
                PayeePostalState = contractor.PostalAddress.State.ReplaceSpecialCharacters().ToUpper(),
                SalariesWagesCompensations = i480_6C.Data.AmountPaid?.SalariesWagesCompensations ?? decimal.Zero,
                WithheldSalariesWagesCompensations = i480_6C.Data.AmountWithheld?.SalariesWagesCompensations ?? decimal.Zero,
                SaleOfProperty = i480_6C.Data.AmountPaid?.SaleOfProperty ?? decimal.Zero,
                WithheldSaleOfProperty = i480_6C.Data.AmountWithheld?.SaleOfProperty ?? decimal.Zero,
                Royalties = i480_6C.Data.AmountPaid?.Royalties ?? decimal.Zero,
                WithheldRoyalties = i480_6C.Data.AmountWithheld?.Royalties ?? decimal.Zero,
                Interest = i480_6C.Data.AmountPaid?.Interest ?? decimal.Zero,
                WithheldInterest = i480_6C.Data.AmountWithheld?.Interest ?? decimal.Zero,
                Rents = i480_6C.Data.AmountPaid?.Rents ?? decimal.Zero,
                WithheldRents = i480_6C.Data.AmountWithheld?.Rents ?? decimal.Zero,
                PublicShows = i480_6C.Data.AmountPaid?.PublicShows ?? decimal.Zero,
                WithheldPublicShows = i480_6C.Data.AmountWithheld?.PublicShows ?? decimal.Zero,
                Others = i480_6C.Data.AmountPaid?.Others ?? decimal.Zero,
                WithheldOthers = i480_6C.Data.AmountWithheld?.Others ?? decimal.Zero,
                RoyaltiesGreater10Pct = i480_6C.Data.AmountPaid?.RoyaltiesGreater10Pct ?? decimal.Zero,
                WithheldRoyaltiesGreater10Pct =
                    i480_6C.Data.AmountWithheld?.RoyaltiesGreater10Pct ?? decimal.Zero,
                CompensationPaidByIntlAsscFedSportTeam =
                    i480_6C.Data.AmountPaid?.CompensationPaidByIntlAsscFedSportTeam ?? decimal.Zero,
                WithheldCompensationPaidByIntlAsscFedSportTeam =
                    i480_6C.Data.AmountWithheld?.CompensationPaidByIntlAsscFedSportTeam ?? decimal.Zero,
                Dividends10 = i480_6C.Data.AmountPaid?.Dividends10 ?? decimal.Zero,
                WithheldDividends10 = i480_6C.Data.AmountWithheld?.Dividends10 ?? decimal.Zero,
                Dividends15 = i480_6C.Data.AmountPaid?.Dividends15 ?? decimal.Zero,
                WithheldDividends15 = i480_6C.Data.AmountWithheld?.Dividends15 ?? decimal.Zero,
                ServicesRenderedIndependentContractors =
                    i480_6C.Data.AmountPaid?.ServicesRenderedIndependentContractors ?? decimal.Zero,
                WithheldServicesRenderedIndependentContractors =
                    i480_6C.Data.AmountWithheld?.ServicesRenderedIndependentContractors ?? decimal.Zero,
                DividendsUnderSpecialAct = i480_6C.Data.AmountPaid?.Dividends ?? decimal.Zero,
                WithheldDividendsUnderSpecialAct = i480_6C.Data.AmountWithheld?.Dividends ?? decimal.Zero,
                DividendsPercent =
                     int.Parse(string.Format("{0}", i480_6C.Data.DividendsPercent.GetIntegerPart())),
                RoyaltiesPercent =
                     int.Parse(string.Format("{0}", i480_6C.Data.RoyaltiesPercent.GetIntegerPart()))
            };

            // Individuals get first, middle, last and second last names in separate fields,
            // cleaned and uppercased. Other contractor types leave these fields unset and rely on
            // PayeeName.
            if (i480_6C.Contractor.ContractorTypeId == ContractorType.Individual)
            {
                i4806C.PayeeFirstName = contractor.FirstName.ReplaceSpecialCharacters().ToUpper();
                i4806C.PayeeMiddleName = contractor.MiddleName.ReplaceSpecialCharacters().ToUpper();
                i4806C.PayeeLastName = contractor.LastName.ReplaceSpecialCharacters().ToUpper();
                i4806C.PayeeSecondLastName = contractor.SecondLastName.ReplaceSpecialCharacters().ToUpper();
            }

            // Amended forms and X records both point back to the original serial number; every
            // other record writes 0.
            i4806C.ControlNumberOfOriginal480s = i480_6C.Amended || recordType == "X" ? i480_6C.OriginalSerialNumber : 0;

            // Under the same condition, the reason is the form's amendment reason, or
            // "Correcciones" when that is null or empty. Original, non-X records leave it empty.
            i4806C.ReasonForChange = (i480_6C.Amended || recordType == "X") ? string.IsNullOrEmpty(i480_6C.AmendmentReason) ? "Correcciones" : i480_6C.AmendmentReason : string.Empty;

            // The withholding agent's ZIP comes from the company's postal address. A blank ZIP
            // becomes "00000", and anything else is trimmed and left-padded to five characters.
            var zip = string.IsNullOrWhiteSpace(company.PostalAddress.Zip)
                                 ? string.Empty.PadLeft(5, '0')
                                 : company.PostalAddress.Zip.Trim().PadLeft(5, '0');

            i4806C.WithholdingAgentPostalZip = zip.Substring(0, 5);
            // Unlike the submitter and header records, the extension is left-padded to four zeros
            // and defaults to "0000". For example, "0090112" gives "00901" and "0012", and "00901"
            // gives "00901" and "0000". Longer remainders are not cut, so "00901-1234" gives the
            // five-character extension "-1234".
            i4806C.WithholdingAgentPostalZipExt = zip.Length > 5 ? zip.Substring(5, zip.Length - 5).PadLeft(4, '0') : "0000";

            // The payee ZIP uses the same normalization, taken from the contractor's postal
            // address.
            zip = string.IsNullOrWhiteSpace(contractor.PostalAddress.Zip)
                                 ? string.Empty.PadLeft(5, '0')
                                 : contractor.PostalAddress.Zip.Trim().PadLeft(5, '0');

            i4806C.PayeePostalZip = zip.Substring(0, 5);
            // The payee extension is padded or defaulted exactly like the agent's above.
            i4806C.PayeePostalZipExt = zip.Length > 5 ? zip.Substring(5, zip.Length - 5).PadLeft(4, '0') : "0000";
            return i4806C;
        }

        /// <summary>
        /// The get 48 05 records.
        /// </summary>
        /// <param name="company">
        /// The company.
        /// </param>
        /// <param name="year">
        /// The year.
        /// </param>
        /// <param name="fileType">
        /// The file Type.
        /// </param>
        /// <param name="amendedReason">
        /// The amended reason.
        /// </param>
        /// <param name="recordType">
        /// The record type.
        /// </param>
        /// <param name="totalDeletedRecords">
        /// The total deleted records.
        /// </param>
        /// <returns>
        /// The <see cref="I4805_RecordStructure"/>.
        /// </returns>
        private I4805_RecordStructure Get4805Records(Company company, string year, string fileType, string amendedReason, string recordType, int totalDeletedRecords)
        {
            // DocumentType is "O" only when the file type is "O"; every other value gives "A".
            // ReasonForChange is filled when the file type is A or the record type is X, and falls
            // back to "Correcciones" for an empty reason. The summary record uses only the A test
            // and has no fallback. FormType "5" matches the header record.
            var i4805 = new I4805_RecordStructure
            {
                DocumentType = fileType == "O" ? "O" : "A",
                ReasonForChange = (fileType == "A" || recordType == "X")
                                      ? (string.IsNullOrEmpty(amendedReason) ? "Correcciones" : amendedReason)
                                      : string.Empty,
                FormType = "5",
                TaxYear = year,
                WithholdingAgentEin = company.EIN,
                WithholdingAgentName =
                    company.Name.ReplaceSpecialCharacters().ToUpper(),
                WithholdingAgentPostalAddressLine1 =
                    company.PostalAddress.Street.ReplaceSpecialCharacters().ToUpper(),
                WithholdingAgentPostalAddressLine2 =
                    company.PostalAddress.Urbanization.ReplaceSpecialCharacters().ToUpper(),
                WithholdingAgentPostalCity =
                    company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper(),
                WithholdingAgentPostalState =
                    company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper()
            };

             // The postal ZIP follows the same normalization as the detail records.
             var zip = string.IsNullOrWhiteSpace(company.PostalAddress.Zip)
                                 ? string.Empty.PadLeft(5, '0')
                                 : company.PostalAddress.Zip.Trim().PadLeft(5, '0');

            i4805.WithholdingAgentPostalZip = zip.Substring(0, 5);
            // The extension is padded to four characters and defaults to "0000", as in the detail
            // records.
            i4805.WithholdingAgentPostalZipExt = zip.Length > 5 ? zip.Substring(5, zip.Length - 5).PadLeft(4, '0') : "0000";

            // Paid and withheld totals and the document count come from a separate summary query
            // for the company's I480_6C informatives. They are not summed from the detail records
            // written in this file.
            var summary = Bus.Query<Informative4805SummaryQueryResult>(new Informative4805SummaryQuery { CompanyId = company.Id, InformativeType = InformativeType.I480_6C });

            // X files report the number of detail records built in Handle; other files take the
            // summary count.
            i4805.NumberOfDocuments = recordType == "X" ? totalDeletedRecords : summary.TotalCount;
            i4805.TotalAmountWithheld = summary.TotalWithheld;
            i4805.TotalAmountPaid = summary.TotalPaid;

             // The entity type id, or 0 when absent, is turned into numeric text and parsed into
             // EntityType. The first character of the resulting name is written as the taxpayer
             // type. Enum.TryParse accepts any numeric string, so an id without a named member
             // yields the first digit of its number, for example 12 gives "1".
             EntityType entityType;
            i4805.TaxPayerType = Enum.TryParse(
                ((int?)company.EntityTypeId).GetValueOrDefault().ToString(), out entityType)
                                     ? entityType.ToString()[0].ToString() : string.Empty;

            return i4805;
        }

        /// <summary>
        /// The get 48 0 30 record.
        /// </summary>
        /// <param name="company">
        /// The company.
        /// </param>
        /// <param name="year">
        /// The year.
        /// </param>
        /// <param name="fileType">
        /// The file type.
        /// </param>
        /// <param name="amendedReason">
        /// The amended reason.
        /// </param>
        /// <returns>
        /// The <see cref="I48030_RecordStructure"/>.
        /// </returns>
        private I48030_RecordStructure Get48030Record(
            Company company, string year, string fileType, string amendedReason)
        {
            // DocumentType follows the same O-or-A rule as the control record. ReasonForChange is
            // the amended reason only for file type A, with no X test and no default text. The
            // company phone is included, and the postal address lines are cleaned and uppercased.
            I48030_RecordStructure summaryRecord30 = new I48030_RecordStructure
                {
                    DocumentType = fileType == "O" ? "O" : "A",
                    ReasonForChange = fileType == "A" ? amendedReason : string.Empty,
                    TaxYear = year,
                    WithholdingAgentEin = company.EIN,
                    WithholdingAgentName =
                        company.Name.ReplaceSpecialCharacters().ToUpper(),
                    WithholdingAgentPhone = company.Phone,
                    WithholdingAgentPostalAddressLine1 =
                        company.PostalAddress.Street.ReplaceSpecialCharacters().ToUpper(),
                    WithholdingAgentPostalAddressLine2 =
                        company.PostalAddress.Urbanization.ReplaceSpecialCharacters().ToUpper(),
                    WithholdingAgentPostalCity =
                        company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper(),
                    WithholdingAgentPostalState =
                        company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper()
                };

            // The postal ZIP follows the same normalization and four-character extension rule as
            // the other trailing records.
            var zip = string.IsNullOrWhiteSpace(company.PostalAddress.Zip)
                                 ? string.Empty.PadLeft(5, '0')
                                 : company.PostalAddress.Zip.Trim().PadLeft(5, '0');

            summaryRecord30.WithholdingAgentPostalZip = zip.Substring(0, 5);
            summaryRecord30.WithholdingAgentPostalZipExt = zip.Length > 5 ? zip.Substring(5, zip.Length - 5).PadLeft(4, '0') : "0000";

            // The physical address is a second, separate set of fields in this record, cleaned and
            // uppercased like the postal lines.
            summaryRecord30.WithholdingAgentPhysicalAddressLine1 =
                company.PhysicalAddress.Street.ReplaceSpecialCharacters().ToUpper();
            summaryRecord30.WithholdingAgentPhysicalAddressLine2 =
                company.PhysicalAddress.Urbanization.ReplaceSpecialCharacters().ToUpper();
            summaryRecord30.WithholdingAgentPhysicalCity =
                company.PhysicalAddress.City.ReplaceSpecialCharacters().ToUpper();
            summaryRecord30.WithholdingAgentPhysicalState =
                company.PhysicalAddress.State.ReplaceSpecialCharacters().ToUpper();

            // The physical ZIP goes through the same steps, taken from the company's physical
            // address.
            zip = string.IsNullOrWhiteSpace(company.PhysicalAddress.Zip)
                                 ? string.Empty.PadLeft(5, '0')
                                 : company.PhysicalAddress.Zip.Trim().PadLeft(5, '0');

            summaryRecord30.WithholdingAgentPhysicalZip = zip.Substring(0, 5);
            summaryRecord30.WithholdingAgentPhysicalZipExt = zip.Length > 5 ? zip.Substring(5, zip.Length - 5).PadLeft(4, '0') : "0000";
            // The email is copied as stored.
            summaryRecord30.WithholdingAgentEmail = company.Email;

            // A stored 480.30 document for the company is used when the query returns one.
            I480_30 i4830 = Bus.Query<I480_30>(new I480_30Query { CompanyId = company.Id });

            CalculateInformative480_30 calculation = new CalculateInformative480_30();

            // When no stored document exists, the figures come from the summary reducer query and
            // are mapped into the same I480_30 shape, so the rest of the method handles either
            // source alike.
            if (i4830 == null)
            {
                i4830 = InformativeMapping.Map30FromReducer(Bus.Query<Informative48030SummaryReducer.Result>(new Informative48030SummaryQuery() { CompanyId = company.Id }));
            }

            // Static AutoMapper converts the document into the model, which needs a configured map
            // between these two types.
            I480_30NewModel model = Mapper.Map<I480_30NewModel>(i4830);
            // CalculateTotals returns a model that replaces the mapped one, so every value copied
            // below is read after the calculation.
            model = calculation.CalculateTotals(model);

            // For each income category, Part1 supplies seven values: amount paid, credit from
            // previous year, tax deposited, tax withheld, balance due, adjusted total withheld and
            // tax deposited in excess. The model's AdjustedTotalTaxWithheld goes into the record
            // fields ending in TaxWithheldAfterAdjusment.
            summaryRecord30.SalariesWagesCompensationsAmountPaid = model.Part1.SalariesWagesCompensations.AmountPaid;
            summaryRecord30.SalariesWagesCompensationsCreditFromPreviousYear = model.Part1.SalariesWagesCompensations.CreditFromPreviousYear;
            summaryRecord30.SalariesWagesCompensationsTaxDeposited = model.Part1.SalariesWagesCompensations.TaxDeposited;
            summaryRecord30.SalariesWagesCompensationsTaxWithheld = model.Part1.SalariesWagesCompensations.TaxWithheld;
            summaryRecord30.SalariesWagesCompensationsBalanceDue = model.Part1.SalariesWagesCompensations.BalanceDue;
            summaryRecord30.SalariesWagesCompensationsTaxWithheldAfterAdjusment = model.Part1.SalariesWagesCompensations.AdjustedTotalTaxWithheld;
            summaryRecord30.SalariesWagesCompensationsTaxDepositedInExcess = model.Part1.SalariesWagesCompensations.TaxDepositedInExcess;

            summaryRecord30.ServicesRenderedIndependentContractorsAmountPaid = model.Part1.ServicesRenderedIndependentContractors.AmountPaid;
            summaryRecord30.ServicesRenderedIndependentContractorsCreditFromPreviousYear = model.Part1.ServicesRenderedIndependentContractors.CreditFromPreviousYear;
            summaryRecord30.ServicesRenderedIndependentContractorsTaxDeposited = model.Part1.ServicesRenderedIndependentContractors.TaxDeposited;
            summaryRecord30.ServicesRenderedIndependentContractorsTaxWithheld = model.Part1.ServicesRenderedIndependentContractors.TaxWithheld;
            summaryRecord30.ServicesRenderedIndependentContractorsBalanceDue = model.Part1.ServicesRenderedIndependentContractors.BalanceDue;
            summaryRecord30.ServicesRenderedIndependentContractorsTaxWithheldAfterAdjusment = model.Part1.ServicesRenderedIndependentContractors.AdjustedTotalTaxWithheld;
            summaryRecord30.ServicesRenderedIndependentContractorsTaxDepositedInExcess = model.Part1.ServicesRenderedIndependentContractors.TaxDepositedInExcess;

            summaryRecord30.CompensationPaidBySportTeamAmountPaid = model.Part1.CompensationPaidByIntlAsscFedSportTeam.AmountPaid;
            summaryRecord30.CompensationPaidBySportTeamCreditFromPreviousYear = model.Part1.CompensationPaidByIntlAsscFedSportTeam.CreditFromPreviousYear;
            summaryRecord30.CompensationPaidBySportTeamTaxDeposited = model.Part1.CompensationPaidByIntlAsscFedSportTeam.TaxDeposited;
            summaryRecord30.CompensationPaidBySportTeamTaxWithheld = model.Part1.CompensationPaidByIntlAsscFedSportTeam.TaxWithheld;
            summaryRecord30.CompensationPaidBySportTeamBalanceDue = model.Part1.CompensationPaidByIntlAsscFedSportTeam.BalanceDue;
            summaryRecord30.CompensationPaidBySportTeamTaxWithheldAfterAdjusment = model.Part1.CompensationPaidByIntlAsscFedSportTeam.AdjustedTotalTaxWithheld;
            summaryRecord30.CompensationPaidBySportTeamTaxDepositedInExcess = model.Part1.CompensationPaidByIntlAsscFedSportTeam.TaxDepositedInExcess;

            summaryRecord30.SaleOfPropertyAmountPaid = model.Part1.SaleOfProperty.AmountPaid;
            summaryRecord30.SaleOfPropertyCreditFromPreviousYear = model.Part1.SaleOfProperty.CreditFromPreviousYear;
            summaryRecord30.SaleOfPropertyTaxDeposited = model.Part1.SaleOfProperty.TaxDeposited;
            summaryRecord30.SaleOfPropertyTaxWithheld = model.Part1.SaleOfProperty.TaxWithheld;
            summaryRecord30.SaleOfPropertyBalanceDue = model.Part1.SaleOfProperty.BalanceDue;
            summaryRecord30.SaleOfPropertyTaxWithheldAfterAdjusment = model.Part1.SaleOfProperty.AdjustedTotalTaxWithheld;
            summaryRecord30.SaleOfPropertyTaxDepositedInExcess = model.Part1.SaleOfProperty.TaxDepositedInExcess;

            summaryRecord30.DividendsAmountPaid = model.Part1.Dividends.AmountPaid;
            summaryRecord30.DividendsCreditFromPreviousYear = model.Part1.Dividends.CreditFromPreviousYear;
            summaryRecord30.DividendsTaxDeposited = model.Part1.Dividends.TaxDeposited;
            summaryRecord30.DividendsTaxWithheld = model.Part1.Dividends.TaxWithheld;
            summaryRecord30.DividendsBalanceDue = model.Part1.Dividends.BalanceDue;
            summaryRecord30.DividendsTaxWithheldAfterAdjusment = model.Part1.Dividends.AdjustedTotalTaxWithheld;
            summaryRecord30.DividendsTaxDepositedInExcess = model.Part1.Dividends.TaxDepositedInExcess;

            summaryRecord30.Dividends10PrcAmountPaid = model.Part1.Dividends10.AmountPaid;
            summaryRecord30.Dividends10PrcCreditFromPreviousYear = model.Part1.Dividends10.CreditFromPreviousYear;
            summaryRecord30.Dividends10PrcTaxDeposited = model.Part1.Dividends10.TaxDeposited;
            summaryRecord30.Dividends10PrcTaxWithheld = model.Part1.Dividends10.TaxWithheld;
            summaryRecord30.Dividends10PrcBalanceDue = model.Part1.Dividends10.BalanceDue;
            // The ten and fifteen percent dividend categories carry an eighth value, credit from
            // deemed dividends, placed between balance due and adjusted withholding.
            summaryRecord30.Dividends10PrcCreditForTaxOnDeemedDividends = model.Part1.Dividends10.CreditFromDeemedDividends;
            summaryRecord30.Dividends10PrcTaxWithheldAfterAdjusment = model.Part1.Dividends10.AdjustedTotalTaxWithheld;
            summaryRecord30.Dividends10PrcTaxDepositedInExcess = model.Part1.Dividends10.TaxDepositedInExcess;

            summaryRecord30.Dividends15PrcAmountPaid = model.Part1.Dividends15.AmountPaid;
            summaryRecord30.Dividends15PrcCreditFromPreviousYear = model.Part1.Dividends15.CreditFromPreviousYear;
            summaryRecord30.Dividends15PrcTaxDeposited = model.Part1.Dividends15.TaxDeposited;
            summaryRecord30.Dividends15PrcTaxWithheld = model.Part1.Dividends15.TaxWithheld;
            summaryRecord30.Dividends15PrcBalanceDue = model.Part1.Dividends15.BalanceDue;
            summaryRecord30.Dividends15PrcCreditForTaxOnDeemedDividends = model.Part1.Dividends15.CreditFromDeemedDividends;
            summaryRecord30.Dividends15PrcTaxWithheldAfterAdjusment = model.Part1.Dividends15.AdjustedTotalTaxWithheld;
            summaryRecord30.Dividends15PrcTaxDepositedInExcess = model.Part1.Dividends15.TaxDepositedInExcess;

            summaryRecord30.RoyaltiesAmountPaid = model.Part1.Royalties.AmountPaid;
            summaryRecord30.RoyaltiesCreditFromPreviousYear = model.Part1.Royalties.CreditFromPreviousYear;
            summaryRecord30.RoyaltiesTaxDeposited = model.Part1.Royalties.TaxDeposited;
            summaryRecord30.RoyaltiesTaxWithheld = model.Part1.Royalties.TaxWithheld;
            summaryRecord30.RoyaltiesBalanceDue = model.Part1.Royalties.BalanceDue;
            summaryRecord30.RoyaltiesTaxWithheldAfterAdjusment = model.Part1.Royalties.AdjustedTotalTaxWithheld;
            summaryRecord30.RoyaltiesTaxDepositedInExcess = model.Part1.Royalties.TaxDepositedInExcess;

            // This royalties category has six values; it has no credit from previous year.
            summaryRecord30.RoyaltiesGreater10PctAmountPaid = model.Part1.RoyaltiesGreater10Pct.AmountPaid;
            summaryRecord30.RoyaltiesGreater10PctTaxDeposited = model.Part1.RoyaltiesGreater10Pct.TaxDeposited;
            summaryRecord30.RoyaltiesGreater10PctTaxWithheld = model.Part1.RoyaltiesGreater10Pct.TaxWithheld;
            summaryRecord30.RoyaltiesGreater10PctBalanceDue = model.Part1.RoyaltiesGreater10Pct.BalanceDue;
            summaryRecord30.RoyaltiesGreater10PctTaxWithheldAfterAdjusment = model.Part1.RoyaltiesGreater10Pct.AdjustedTotalTaxWithheld;
            summaryRecord30.RoyaltiesGreater10PctTaxDepositedInExcess = model.Part1.RoyaltiesGreater10Pct.TaxDepositedInExcess;

            summaryRecord30.InterestAmountPaid = model.Part1.Interest.AmountPaid;
            summaryRecord30.InterestCreditFromPreviousYear = model.Part1.Interest.CreditFromPreviousYear;
            summaryRecord30.InterestTaxDeposited = model.Part1.Interest.TaxDeposited;
            summaryRecord30.InterestTaxWithheld = model.Part1.Interest.TaxWithheld;
            summaryRecord30.InterestBalanceDue = model.Part1.Interest.BalanceDue;
            summaryRecord30.InterestTaxWithheldAfterAdjusment = model.Part1.Interest.AdjustedTotalTaxWithheld;
            summaryRecord30.InterestTaxDepositedInExcess = model.Part1.Interest.TaxDepositedInExcess;

            summaryRecord30.RentsAmountPaid = model.Part1.Rents.AmountPaid;
            summaryRecord30.RentsCreditFromPreviousYear = model.Part1.Rents.CreditFromPreviousYear;
            summaryRecord30.RentsTaxDeposited = model.Part1.Rents.TaxDeposited;
            summaryRecord30.RentsTaxWithheld = model.Part1.Rents.TaxWithheld;
            summaryRecord30.RentsBalanceDue = model.Part1.Rents.BalanceDue;
            summaryRecord30.RentsTaxWithheldAfterAdjusment = model.Part1.Rents.AdjustedTotalTaxWithheld;
            summaryRecord30.RentsTaxDepositedInExcess = model.Part1.Rents.TaxDepositedInExcess;

            summaryRecord30.PublicShowsAmountPaid = model.Part1.PublicShows.AmountPaid;
            summaryRecord30.PublicShowsCreditFromPreviousYear = model.Part1.PublicShows.CreditFromPreviousYear;
            summaryRecord30.PublicShowsTaxDeposited = model.Part1.PublicShows.TaxDeposited;
            summaryRecord30.PublicShowsTaxWithheld = model.Part1.PublicShows.TaxWithheld;
            summaryRecord30.PublicShowsBalanceDue = model.Part1.PublicShows.BalanceDue;
            summaryRecord30.PublicShowsTaxWithheldAfterAdjusment = model.Part1.PublicShows.AdjustedTotalTaxWithheld;
            summaryRecord30.PublicShowsTaxDepositedInExcess = model.Part1.PublicShows.TaxDepositedInExcess;

            summaryRecord30.OtherPaymentsAmountPaid = model.Part1.Others.AmountPaid;
            summaryRecord30.OtherPaymentsCreditFromPreviousYear = model.Part1.Others.CreditFromPreviousYear;
            summaryRecord30.OtherPaymentsTaxDeposited = model.Part1.Others.TaxDeposited;
            summaryRecord30.OtherPaymentsTaxWithheld = model.Part1.Others.TaxWithheld;
            summaryRecord30.OtherPaymentsBalanceDue = model.Part1.Others.BalanceDue;
            summaryRecord30.OtherPaymentsTaxWithheldAfterAdjusment = model.Part1.Others.AdjustedTotalTaxWithheld;
            summaryRecord30.OtherPaymentsTaxDepositedInExcess = model.Part1.Others.TaxDepositedInExcess;

            // The Part1 total contributes only amount paid, tax deposited and tax withheld.
            summaryRecord30.TotalAmountPaid = model.Part1.Total.AmountPaid;
            summaryRecord30.TotalTaxDeposited = model.Part1.Total.TaxDeposited;
            summaryRecord30.TotalTaxWithheld = model.Part1.Total.TaxWithheld;

            // Part2 supplies four values for each month from January to December: amount paid, tax
            // withheld, tax deposited and their difference.
            summaryRecord30.DepositsAndTaxWithheldJanuaryAmountPaid = model.Part2.January.AmountPaid;
            summaryRecord30.DepositsAndTaxWithheldJanuaryTaxWithheld = model.Part2.January.TaxWithheld;
            summaryRecord30.DepositsAndTaxWithheldJanuaryTaxDeposited = model.Part2.January.TaxDeposited;
            summaryRecord30.DepositsAndTaxWithheldJanuaryDifference = model.Part2.January.Difference;

            summaryRecord30.DepositsAndTaxWithheldFebruaryAmountPaid = model.Part2.February.AmountPaid;
            summaryRecord30.DepositsAndTaxWithheldFebruaryTaxWithheld = model.Part2.February.TaxWithheld;
            summaryRecord30.DepositsAndTaxWithheldFebruaryTaxDeposited = model.Part2.February.TaxDeposited;
            summaryRecord30.DepositsAndTaxWithheldFebruaryDifference = model.Part2.February.Difference;

            summaryRecord30.DepositsAndTaxWithheldMarchAmountPaid = model.Part2.March.AmountPaid;
            summaryRecord30.DepositsAndTaxWithheldMarchTaxWithheld = model.Part2.March.TaxWithheld;
            summaryRecord30.DepositsAndTaxWithheldMarchTaxDeposited = model.Part2.March.TaxDeposited;
            summaryRecord30.DepositsAndTaxWithheldMarchDifference = model.Part2.March.Difference;

            summaryRecord30.DepositsAndTaxWithheldAprilAmountPaid = model.Part2.April.AmountPaid;
            summaryRecord30.DepositsAndTaxWithheldAprilTaxWithheld = model.Part2.April.TaxWithheld;
            summaryRecord30.DepositsAndTaxWithheldAprilTaxDeposited = model.Part2.April.TaxDeposited;
            summaryRecord30.DepositsAndTaxWithheldAprilDifference = model.Part2.April.Difference;

            summaryRecord30.DepositsAndTaxWithheldMayAmountPaid = model.Part2.May.AmountPaid;
            summaryRecord30.DepositsAndTaxWithheldMayTaxWithheld = model.Part2.May.TaxWithheld;
            summaryRecord30.DepositsAndTaxWithheldMayTaxDeposited = model.Part2.May.TaxDeposited;
            summaryRecord30.DepositsAndTaxWithheldMayDifference = model.Part2.May.Difference;

            summaryRecord30.DepositsAndTaxWithheldJuneAmountPaid = model.Part2.June.AmountPaid;
            summaryRecord30.DepositsAndTaxWithheldJuneTaxWithheld = model.Part2.June.TaxWithheld;
            summaryRecord30.DepositsAndTaxWithheldJuneTaxDeposited = model.Part2.June.TaxDeposited;
            summaryRecord30.DepositsAndTaxWithheldJuneDifference = model.Part2.June.Difference;

            summaryRecord30.DepositsAndTaxWithheldJulyAmountPaid = model.Part2.July.AmountPaid;
            summaryRecord30.DepositsAndTaxWithheldJulyTaxWithheld = model.Part2.July.TaxWithheld;
            summaryRecord30.DepositsAndTaxWithheldJulyTaxDeposited = model.Part2.July.TaxDeposited;
            summaryRecord30.DepositsAndTaxWithheldJulyDifference = model.Part2.July.Difference;

            summaryRecord30.DepositsAndTaxWithheldAugustAmountPaid = model.Part2.August.AmountPaid;
            summaryRecord30.DepositsAndTaxWithheldAugustTaxWithheld = model.Part2.August.TaxWithheld;
            summaryRecord30.DepositsAndTaxWithheldAugustTaxDeposited = model.Part2.August.TaxDeposited;
            summaryRecord30.DepositsAndTaxWithheldAugustDifference = model.Part2.August.Difference;

            summaryRecord30.DepositsAndTaxWithheldSeptemberAmountPaid = model.Part2.September.AmountPaid;
            summaryRecord30.DepositsAndTaxWithheldSeptemberTaxWithheld = model.Part2.September.TaxWithheld;
            summaryRecord30.DepositsAndTaxWithheldSeptemberTaxDeposited = model.Part2.September.TaxDeposited;
            summaryRecord30.DepositsAndTaxWithheldSeptemberDifference = model.Part2.September.Difference;

            summaryRecord30.DepositsAndTaxWithheldOctoberAmountPaid = model.Part2.October.AmountPaid;
            summaryRecord30.DepositsAndTaxWithheldOctoberTaxWithheld = model.Part2.October.TaxWithheld;
            summaryRecord30.DepositsAndTaxWithheldOctoberTaxDeposited = model.Part2.October.TaxDeposited;
            summaryRecord30.DepositsAndTaxWithheldOctoberDifference = model.Part2.October.Difference;

            summaryRecord30.DepositsAndTaxWithheldNovemberAmountPaid = model.Part2.November.AmountPaid;
            summaryRecord30.DepositsAndTaxWithheldNovemberTaxWithheld = model.Part2.November.TaxWithheld;
            summaryRecord30.DepositsAndTaxWithheldNovemberTaxDeposited = model.Part2.November.TaxDeposited;
            summaryRecord30.DepositsAndTaxWithheldNovemberDifference = model.Part2.November.Difference;

            summaryRecord30.DepositsAndTaxWithheldDecemberAmountPaid = model.Part2.December.AmountPaid;
            summaryRecord30.DepositsAndTaxWithheldDecemberTaxWithheld = model.Part2.December.TaxWithheld;
            summaryRecord30.DepositsAndTaxWithheldDecemberTaxDeposited = model.Part2.December.TaxDeposited;
            summaryRecord30.DepositsAndTaxWithheldDecemberDifference = model.Part2.December.Difference;

            // The Part2 total carries five values: amount to be paid, amount to be credited,
            // amount paid, tax withheld and tax deposited.
            summaryRecord30.TotalsAmountToBePaid = model.Part2.Total.ToBePaid;
            summaryRecord30.TotalsAmountToBeCredited = model.Part2.Total.ToBeCredited;
            summaryRecord30.TotalsAmountPaid = model.Part2.Total.AmountPaid;
            summaryRecord30.TotalsTaxWithheld = model.Part2.Total.TaxWithheld;
            summaryRecord30.TotalsTaxDeposited = model.Part2.Total.TaxDeposited;

            // The filled record goes back to Handle, which places it after the detail records and
            // before the control record.
            return summaryRecord30;
        }
    }
}
