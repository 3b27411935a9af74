/*
 * Builds a W-2 e-file as ASCII bytes for one company, in either the IRS or the Hacienda layout
 * depending on the saga's EFileType. Handle loads the company, the application state and the
 * preparer, then appends objects to one list in file order: the submitter (RA) record, the
 * employer (RE) record, then RW, RO and RS records for each form, and finally the RT, RU, RV and
 * RF footers. Employee forms are read in pages ordered by serial number, and each one is folded
 * into a running total W2 that later feeds the footers. Any form whose records cannot be built
 * stops the whole file with a W2MissingDataException that lists the employee names. FileHelpers'
 * MultiRecordEngine then writes the list to a memory stream.
 */
namespace RalmeVia.Module.PRPay22.CQRS.Sagas.W2.CreateEfile
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using Data;
    using Data.Entities;
    using Data.Enums;
    using Data.FileStructure.W2Form;
    using FileHelpers;
    using Infrastructure;
    using Infrastructure.Helpers.W2;
    using Models.W2;
    using RalmeVia.Data;
    using RalmeVia.Utils.Exceptions;
    using RalmeVia.Utils.Extensions;
    using Queries;
    using Raven.Client;
    using simplyCQRS;
    using simplyCQRS.Saga;

    /// <summary>
    /// Saga handler whose result is the finished e-file as a byte array. It holds no state across
    /// calls apart from the injected document session.
    /// </summary>
    public class
        W2CreateEFileSagaHandler : SagaHandler<W2CreateEFileSaga, byte[]>
    {
        /// <summary>
        /// Number of forms asked for per search query. The paging loop in Handle keeps going only
        /// while a page comes back exactly this full.
        /// </summary>
        private const int W2_QUERY_PAGE_SIZE = 1024;

        /// <summary>
        /// RavenDB session used to load the company and the preparer documents by id.
        /// </summary>
        private readonly IDocumentSession _session;

        /// <summary>
        /// Receives the document session that every load in this handler goes through.
        /// </summary>
        public W2CreateEFileSagaHandler(IDocumentSession session)
        {
            _session = session;
        }

        /// <summary>
        /// Any form that throws while being totalled or turned into records is caught here and
        /// reported in bulk before the footers are built. A company with no serial-numbered forms
        /// throws a plain exception instead. The returned bytes hold the records in the order they
        /// were added to fileData.
        /// </summary>
        public override byte[] Handle(W2CreateEFileSaga saga)
        {
            // data loading & declarations

            var companyId = _session.GetStringId<Company>(saga.CompanyId);
            // Later steps read company.AnnualInformation.W2CompanyInfo and IRSDepartment without
            // null checks, so the company must have that annual information.
            var company = _session.Load<Company>(companyId);
            // Supplies the tax year written into the RE record.
            var applicationStateData = Bus.Query<Application>(new ApplicationQuery());
            // Loaded once here and passed to the Hacienda builders. The IRS RA builder loads it
            // again by the same id.
            var preparer = _session.Load<Preparer>(company.AnnualInformation.W2CompanyInfo.Preparer);
            // One-based page counter shared by the paging loop. It is incremented after each page
            // is processed.
            var page = 1;
            var fileData = new List<object>();
            // Counts only forms whose records were built without an exception. It becomes the
            // record count in the RT, RU and RF footers.
            var numberOfW2S = 0;
            // The engine must know every record class it will write. Each branch registers the
            // nine structures for its layout, and EFileType values other than IRS all use the
            // Hacienda set.
            var recordsEngine =
                saga.EFileType == W2EFileType.IRS
                    ? new MultiRecordEngine(new[]
                    {
                        typeof(IRSRARecordStructure),
                        typeof(IRSRERecordStructure),
                        typeof(IRSRWRecordStructure),
                        typeof(IRSRORecordStructure),
                        typeof(IRSRSRecordStructure),
                        typeof(IRSRTRecordStructure),
                        typeof(IRSRURecordStructure),
                        typeof(IRSRVRecordStructure),
                        typeof(IRSRFRecordStructure),
                    })
                    : new MultiRecordEngine(new[]
                    {
                        typeof(HaciendaRARecordStructure),
                        typeof(HaciendaRERecordStructure),
                        typeof(HaciendaRWRecordStructure),
                        typeof(HaciendaRORecordStructure),
                        typeof(HaciendaRSRecordStructure),
                        typeof(HaciendaRTRecordStructure),
                        typeof(HaciendaRURecordStructure),
                        typeof(HaciendaRVRecordStructure),
                        typeof(HaciendaRFRecordStructure),
                    });
            W2SearchQueryResult w2SearchResults;
            var missingW2Data = new List<string>();
            W2 summaryForms;
            // Separate read of the first page only, used just to work out the resubmission
            // indicator. The paging loop below queries this same page again.
            var allForms = Bus.Query<W2SearchQueryResult>(new W2SearchQuery
                {
                    CompanyId = company.Id,
                    OnlyFormsWithSerialNumber = true,
                    PagingModel = new W2PagingModel
                    {
                        currentPage = page,
                        orderBy = W2SortOptions.SerialNumber.ToString(),
                        status = "All",
                        pageSize = W2_QUERY_PAGE_SIZE,
                    },
                }).W2S;

            // "0" when no form on the first page has an e-file confirmation number, including when
            // the page is empty, and "2" as soon as one does. The RA builders override this with
            // "1" when a resubmit id is given.
            var resubIndicator = allForms.All(w2 => string.IsNullOrWhiteSpace(w2.EFileConfirmationNumber)) ? "0" : "2";

			// W2 File construction

            fileData.Add(saga.EFileType == W2EFileType.IRS
                ? GetIRSRARecord(company, saga.ResubmitNumber, resubIndicator)
                : GetHaciendaRARecord(company, preparer, saga.ResubmitNumber, resubIndicator));

            // The RE record follows RA, carrying the year from the application state.
            fileData.Add(saga.EFileType == W2EFileType.IRS
                ? GetIRSRERecord(company, applicationStateData.Year)
                : GetHaciendaRERecord(company, applicationStateData.Year));

            // Starts as an empty W2 that SummarizeW2 adds each form's amounts into. The footers
            // read their totals from it.
            summaryForms = new W2();
            summaryForms.Data = new W2Data();

            do
            {
                // Same criteria as the first-page query, but with the current page number, so the
                // forms come out in serial-number order across pages.
                w2SearchResults = Bus.Query<W2SearchQueryResult>(new W2SearchQuery
                {
                    CompanyId = company.Id,
                    OnlyFormsWithSerialNumber = true,
                    PagingModel = new W2PagingModel
                    {
                        currentPage = page,
                        orderBy = W2SortOptions.SerialNumber.ToString(),
                        status = "All",
                        pageSize = W2_QUERY_PAGE_SIZE,
                    },
                });

                // Checked on every page, so a query that reports a Total of zero at any point
                // aborts the file with this message key.
                if (w2SearchResults.Total == 0)
                {
                    throw new Exception("UI_W2_Message_NoFormsToAddToFile");
                }

                foreach (var w2 in w2SearchResults.W2S)
                {
                    // Both summarising and record building sit inside the try. A form that fails
                    // after SummarizeW2 has already added its amounts into the totals, but any
                    // failure ends in the exception below before the totals are used.
                    try
                    {
                        // SummarizeW2 changes summaryForms in place and returns the same instance.
                        summaryForms = SummarizeW2(summaryForms, w2);

                        // Adds three records per form, in RW, RO, RS order.
                        fileData.AddRange(saga.EFileType == W2EFileType.IRS
                            ? GetIRSEmployeeRecords(w2)
                            : GetHaciendaEmployeeRecords(company, w2, preparer));

                        numberOfW2S++;
                    }
                    catch (Exception)
                    {
                        // Only the employee's first and last names are kept for the error message.
                        // With a null EmployeeFirstName the format yields " Last".
                        missingW2Data.Add(string.Format("{0} {1}", w2.Data.EmployeeFirstName, w2.Data.EmployeeLastName));
                    }
                }

                // With 2,500 forms, pages 1 and 2 return 1024 each and page 3 returns 452, so the
                // loop stops after three queries. When the count is an exact multiple of 1024, one
                // more query runs, and its shorter result ends the loop.
                page++;
            } while (w2SearchResults.W2S.Count == W2_QUERY_PAGE_SIZE);

            // Reported after all pages are scanned, so the exception lists every failing employee
            // and not just the first.
            if (missingW2Data.Count > 0)
            {
                throw new W2MissingDataException(missingW2Data, "UI_W2_Message_MissingData");
            }

            // Footers come last and use the accumulated totals and the count of successfully
            // processed forms.
            fileData.AddRange(saga.EFileType == W2EFileType.IRS
                ? GetIRSFooterRecords(summaryForms, numberOfW2S)
                : GetHaciendaFooterRecords(company, summaryForms, numberOfW2S));

            // File Generation

            var memoryStream = new MemoryStream();
            // ASCII encoding means characters outside ASCII are written as replacement bytes. This
            // is why the builders strip special characters from text fields beforehand.
            var writer = new StreamWriter(memoryStream, System.Text.Encoding.ASCII);
            recordsEngine.WriteStream(writer, fileData);
            // Flush pushes the writer's buffered text into the memory stream. Without it, ToArray
            // could return an incomplete file.
            writer.Flush();

            // Output
            return memoryStream.ToArray();
        }

        #region IRS

        /// <summary>
        /// Sets the records for the IRS W2 file submitter section (RA)
        /// </summary>
        /// <returns>File submitter records, IRS</returns>
        private object GetIRSRARecord(Company company, string resubmitId, string resubIndicator)
        {
            // Loads the preparer from the session using the id stored on the company, rather than
            // taking one as a parameter as the Hacienda builder does.
            var preparer = _session.Load<Preparer>(company.AnnualInformation.W2CompanyInfo.Preparer);
            // The true argument is passed through to MiscHelpers.GetW2Contact unchanged. The
            // contact supplies the name, phone, email and fax fields below.
            var companyContact = MiscHelpers.GetW2Contact(company, true);

            // The zip is split into a base part through EFileCommon.FormatPostalZip and an
            // extension made of every character after the fifth. For a formatted value of
            // "009011234" the extension is "1234". A value of five characters or fewer gives an
            // empty extension.
            var companyZipCode = company.AnnualInformation.W2CompanyInfo.Address.Zip.FormatZip();

            // Same zip split as for the company, applied to the preparer's physical address.
            var submitterZipCode = preparer.PINS.PhysicalAddress.Zip.FormatZip();

            var raRecord = new IRSRARecordStructure
            {
                #region File ID Information

                SubmitterEmployerEin = preparer.SSN, // EIN/ 9 position (Preparer's)
                UserId = preparer.PINS.SSAPIN, // ssa pin, requiered 8 pos.;
                ResubIndicator = string.IsNullOrWhiteSpace(resubmitId) ? resubIndicator : "1",
                ResubWageFileId = resubmitId ?? String.Empty,

                #endregion

                #region Employer Information

                CompanyName =
                    company.Name.ToEfileNoSpecialCharacterOrSymbol(57, true),
                CompanyAddressLine1 =
                    company.AnnualInformation.W2CompanyInfo.Address.Street.ToEfileNoSpecialCharacterOrSymbol(22, true)?.ToUpper(),
                CompanyAddressLine2 =
                    company.AnnualInformation.W2CompanyInfo.Address.Urbanization.ToEfileNoSpecialCharacterOrSymbol(22, true)?.ToUpper(),
                CompanyCity =
                    company.AnnualInformation.W2CompanyInfo.Address.City.ReplaceSpecialCharacters().ToUpper(),
                CompanyState =
                    company.AnnualInformation.W2CompanyInfo.Address.State.ToUpper(),
                CompanyZip =
                    EFileCommon.FormatPostalZip(companyZipCode),
                CompanyZipExt =
                    companyZipCode.Length > 5 ? companyZipCode.Substring(5, companyZipCode.Length - 5) : string.Empty,

                #endregion

                #region Receiver Information

                SubmitterName =
                    string.Format("{0} {1}{2}{3}",
                    preparer.FirstName.ToEfileNoSpecialCharacterOrSymbol(0, true),
                    preparer.LastName.ToEfileNoSpecialCharacterOrSymbol(0, true),
                    !string.IsNullOrWhiteSpace(preparer.SecondLastName) ? "-" : string.Empty,
                    !string.IsNullOrWhiteSpace(preparer.SecondLastName) ? preparer.SecondLastName.ToEfileNoSpecialCharacterOrSymbol(0, true) : string.Empty),
                SubmitterAddressLine1 =
                    preparer.PINS.PhysicalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(22, true)?.ToUpper(),
                SubmitterAddressLine2 =
                    preparer.PINS.PhysicalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(22, true)?.ToUpper(),
                SubmitterCity =
                    preparer.PINS.PhysicalAddress.City.ReplaceSpecialCharacters(),
                SubmitterState =
                    preparer.PINS.PhysicalAddress.State,
                SubmitterZipCode =
                    EFileCommon.FormatPostalZip(submitterZipCode),
                SubmitterZipCodeExt =
                    submitterZipCode.Length > 5 ? submitterZipCode.Substring(5, submitterZipCode.Length - 5) : String.Empty,

                #endregion

                #region Name and Phone(Contact)

                ContactName = companyContact.CompleteName.ToEfileNoSpecialCharacterOrSymbol(27, true),
                ContactPhoneNumber = companyContact.MainPhone,
                ContactEmail = companyContact.Email,
                ContactFax = companyContact.Fax,
                #endregion
            };

            // Returned as object so Handle can add either layout's RA record to the same list.
            return raRecord;
        }

        /// <summary>
        /// Sets the records for the Hacienda W2 file submitter section (RA)
        /// </summary>
        /// <returns>File submitter records, Hacienda</returns>
        private object GetHaciendaRARecord(Company company, Preparer preparer, string resubmitId, string resubIndicator)
        {
            // Takes the preparer from Handle instead of loading it, so both RA and the Hacienda
            // employee records use the same instance.
            var companyContact = MiscHelpers.GetW2Contact(company, true);

            // Extension is whatever follows the fifth character of the formatted zip, and is empty
            // when the zip has five characters or fewer.
            var companyZipCode = company.AnnualInformation.W2CompanyInfo.Address.Zip.FormatZip();

            // Preparer zip, split the same way for the submitter fields.
            var submitterZipCode = preparer.PINS.PhysicalAddress.Zip.FormatZip();

            var raRecord = new HaciendaRARecordStructure
            {
                #region File ID Information
                SubmitterEmployerEin = preparer.SSN, // EIN/ 9 position (Preparer's)
                UserId = preparer.PINS.SSAPIN, // ssa pin, requiered 8 pos.;
                ResubIndicator = string.IsNullOrWhiteSpace(resubmitId) ? resubIndicator : "1",
                ResubWageFileId = resubmitId ?? string.Empty,
                #endregion

                #region Employer Information
                CompanyName =
                    company.Name.ToEfileNoSpecialCharacterOrSymbol(57, true),
                CompanyAddressLine1 =
                    company.AnnualInformation.W2CompanyInfo.Address.Street.ToEfileNoSpecialCharacterOrSymbol(22, true),
                CompanyAddressLine2 =
                    company.AnnualInformation.W2CompanyInfo.Address.Urbanization.ToEfileNoSpecialCharacterOrSymbol(22, true),
                CompanyCity =
                    company.AnnualInformation.W2CompanyInfo.Address.City.ReplaceSpecialCharacters().ToUpper(),
                CompanyState =
                    company.AnnualInformation.W2CompanyInfo.Address.State.ToUpper(),
                CompanyZip =
                    EFileCommon.FormatPostalZip(companyZipCode),
                CompanyZipExt =
                    companyZipCode.Length > 5 ? companyZipCode.Substring(5, companyZipCode.Length - 5) : string.Empty,
                #endregion

                #region Receiver Information
                SubmitterName =
                    string.Format("{0} {1}{2}{3}",
                    preparer.FirstName.ToEfileNoSpecialCharacterOrSymbol(0, true),
                    preparer.LastName.ToEfileNoSpecialCharacterOrSymbol(0, true),
                    !string.IsNullOrWhiteSpace(preparer.SecondLastName) ? "-" : string.Empty,
                    !string.IsNullOrWhiteSpace(preparer.SecondLastName) ? preparer.SecondLastName.ToEfileNoSpecialCharacterOrSymbol(0, true) : string.Empty),
                SubmittedAddressLine1 =
                    preparer.PINS.PhysicalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(22, true),
                SubmitterAddressLine2 =
                    preparer.PINS.PhysicalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(22, true),
                SubmitterCity =
                    preparer.PINS.PhysicalAddress.City.ReplaceSpecialCharacters(),
                SubmitterState =
                    preparer.PINS.PhysicalAddress.State,
                SubmitterZipCode =
                    EFileCommon.FormatPostalZip(submitterZipCode),
                SubmitterZipCodeExt =
                    submitterZipCode.Length > 5 ? submitterZipCode.Substring(5, submitterZipCode.Length - 5) : string.Empty,
                #endregion

                #region Name and Phone(Contact)
                ContactName = companyContact.CompleteName.ToEfileNoSpecialCharacterOrSymbol(27, true),
                ContactPhoneNumber = companyContact.MainPhone,
                ContactEmail = companyContact.Email,
                ContactFax = companyContact.Fax,
                #endregion
            };

            // Set after the initializer. The code is "2" when the preparer chose postal-service
            // notification and "1" for any other choice.
            raRecord.PreferredContactMethod = preparer.PINS.PreferredMethodOfProblemNotification == PreferredMethodOfProblemNotification.USPostalServices ? "2" : "1";

            // Returned as object to fit the shared fileData list.
            return raRecord;
        }



        /// <summary>
        /// Sets the records for the employer information section (RE) for IRS
        /// </summary>
        /// <returns>Employer information, IRS</returns>
        private object GetIRSRERecord(Company company, string year)
        {
            // Contact details fill the employer contact fields at the end of the record.
            var companyContact = MiscHelpers.GetW2Contact(company, true);

            // Split into EmployerZip and EmployerZipExt below, the extension being everything past
            // the fifth character.
            var companyZipCode = company.AnnualInformation.W2CompanyInfo.Address.Zip.FormatZip();

            // TerminatingBusinessIndicator is "1" whenever an operations cease date is set and "0"
            // otherwise. Address lines go through ToEfileStreetAddressLine here, unlike the other
            // builders, which use ToEfileNoSpecialCharacterOrSymbol with a length of 22.
            var reRecord = new IRSRERecordStructure
            {
                TaxYear = year,
                EmployerEin = company.EIN,
                TerminatingBusinessIndicator = company.AnnualInformation.W2CompanyInfo.OperationsCeaseDate != null ? "1" : "0",
                OtherEinUsedThisYear = company.AnnualInformation.IRSDepartment.OtherEINUsed,

                #region Employer Information

                EmployerName =
                    company.Name.ToEfileNoSpecialCharacterOrSymbol(57, true),
                EmployerAddressLine1 =
                    company.AnnualInformation.W2CompanyInfo.Address.Street.ToEfileStreetAddressLine()?.ToUpper(),
                EmployerAddressLine2 =
                    company.AnnualInformation.W2CompanyInfo.Address.Urbanization.ToEfileStreetAddressLine()?.ToUpper(),
                EmployerCity =
                    company.AnnualInformation.W2CompanyInfo.Address.City.ReplaceSpecialCharacters().ToUpper(),
                EmployerState =
                    company.AnnualInformation.W2CompanyInfo.Address.State.ToUpper(),
                EmployerZip =
                    EFileCommon.FormatPostalZip(companyZipCode),
                EmployerZipExt =
                    companyZipCode.Length > 5 ? companyZipCode.Substring(5, companyZipCode.Length - 5) : string.Empty,
                EmploymentCode = company.AnnualInformation.IRSDepartment.EmploymentCode.ToUpper(),
                ThirdPartySickPayIndicator = company.AnnualInformation.IRSDepartment.ThirdPartySickPayIndicator ? "1" : "0",

                #endregion

                #region Name and Phone(Contact)
                EmployerContactName = companyContact.CompleteName.ToEfileNoSpecialCharacterOrSymbol(27, true),
                EmployerContactPhoneNumber = companyContact.MainPhone,
                EmployerContactFaxNumber = companyContact.Fax,
                EmployerContactEmail = companyContact.Email
                #endregion
            };

            // Returned as object for the shared record list.
            return reRecord;
        }

        /// <summary>
        /// Builds the Hacienda employer (RE) record, adding the agent indicator fields to the same
        /// employer, address and contact data used in the IRS version.
        /// </summary>
        private object GetHaciendaRERecord(Company company, string year)
        {
            // Supplies the contact name, phone, fax and email at the end of the record.
            var companyContact = MiscHelpers.GetW2Contact(company, true);

            // Formatted company zip, split into base and extension in the initializer.
            var companyZipCode = company.AnnualInformation.W2CompanyInfo.Address.Zip.FormatZip();

            // The agent code counts as set whenever its ToString form is anything other than "0".
            var isAgent = company.AnnualInformation.W2CompanyInfo.AgentIndicatorCode.ToString() != "0";
            // When set, the code is written as its underlying integer, for example "1" or "2", and
            // otherwise as an empty string.
            var agentIndicatorCode = isAgent ? ((int)company.AnnualInformation.W2CompanyInfo.AgentIndicatorCode).ToString() : string.Empty;

            // AgentForEin repeats the company EIN only when the agent code is exactly "1". For any
            // other code, or none, it stays empty.
            var reRecord = new HaciendaRERecordStructure
            {
                TaxYear = year,
                EmployerEin = company.EIN,
                AgentIndicatorCode = agentIndicatorCode,
                AgentForEin = string.IsNullOrEmpty(agentIndicatorCode) || agentIndicatorCode != "1" ? string.Empty : company.EIN,
                TerminatingBusinessIndicator = company.AnnualInformation.W2CompanyInfo.OperationsCeaseDate != null ? "1" : "0",

                #region Employer Information

                EmployerName =
                    company.Name.ToEfileNoSpecialCharacterOrSymbol(57, true),
                EmployerAddressLine1 =
                    company.AnnualInformation.W2CompanyInfo.Address.Street.ToEfileNoSpecialCharacterOrSymbol(22, true)?.ToUpper(),
                EmployerAddressLine2 =
                    company.AnnualInformation.W2CompanyInfo.Address.Urbanization.ToEfileNoSpecialCharacterOrSymbol(22, true)?.ToUpper(),
                EmployerCity =
                    company.AnnualInformation.W2CompanyInfo.Address.City.ReplaceSpecialCharacters().ToUpper(),
                EmployerState =
                    company.AnnualInformation.W2CompanyInfo.Address.State.ToUpper(),
                EmployerZip =
                    EFileCommon.FormatPostalZip(companyZipCode),
                EmployerZipExt =
                    companyZipCode.Length > 5 ? companyZipCode.Substring(5, companyZipCode.Length - 5) : string.Empty,
                EmploymentCode = company.AnnualInformation.IRSDepartment.EmploymentCode.ToUpper(),
                ThirdPartySickPayIndicator = company.AnnualInformation.IRSDepartment.ThirdPartySickPayIndicator ? "1" : "0",

                #endregion

                #region Name and Phone(Contact)
                EmployerContactName = companyContact.CompleteName.ToEfileNoSpecialCharacterOrSymbol(27, true),
                EmployerContactPhoneNumber = companyContact.MainPhone,
                EmployerContactFaxNumber = companyContact.Fax,
                EmployerContactEmail = companyContact.Email
                #endregion
            };

            // Returned as object for the shared record list.
            return reRecord;
        }

        /// <summary>
        /// Sets the records for the employee information section (RS, RW & RO) for IRS
        /// </summary>
        /// <returns>Employee records, IRS</returns>
        private List<object> GetIRSEmployeeRecords(W2 w2)
        {
            // Formatted employee zip, reused by both the RW and the RS records.
            var empZipCode = w2.Data.EmployeeAddress.Zip.FormatZip();

            // RW holds the employee's identity, address and social security and Medicare amounts.
            // Last names are cleaned and limited to 20 characters first, and then any remaining
            // spaces become hyphens, so "De Leon" is written as "De-Leon".
            var rwRecord = new IRSRWRecordStructure
            {
                SocialSecurityNumber = w2.Data.EmployeeSocialSecurity,
                FirstName = w2.Data.EmployeeFirstName.ToEfileNoSpecialCharacterOrSymbol(15, true),
                MiddleName = w2.Data.EmployeeMiddleName.ToEfileNoSpecialCharacterOrSymbol(15, true),
                LastName =
                    w2.Data.EmployeeLastName.ToEfileNoSpecialCharacterOrSymbol(20, true).Replace(' ', '-'),
                AddressLine1 = w2.Data.EmployeeAddress.Street.ToEfileNoSpecialCharacterOrSymbol(22, true)?.ToUpper(),
                AddressLine2 = w2.Data.EmployeeAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(22, true)?.ToUpper(),
                City = w2.Data.EmployeeAddress.City.ReplaceSpecialCharacters().ToUpper(),
                State = w2.Data.EmployeeAddress.State.ToUpper(),
                ZipCode = EFileCommon.FormatPostalZip(empZipCode),
                ZipCodeExt = empZipCode.Length > 5 ? empZipCode.Substring(5, empZipCode.Length - 5) : string.Empty,
                SocialSecurityWages = w2.Data.SocialSecurityWages,
                SocialSecurityTaxWithheld = w2.Data.SocialSecurity,
                MedicareWagesAndTips = w2.Data.MedicareWages,
                MedicareTaxWithheld = w2.Data.Medicare,
                SocialSecurityTips = w2.Data.SSTips
            };

            // RO reports the two uncollected tip taxes as one sum. For example, 12.00 Medicare
            // plus 30.00 social security gives 42.00.
            var roRecord = new IRSRORecordStructure
            {
                UncollectedEmployeeTaxOnTips = w2.Data.UncollectedMCTaxTips + w2.Data.UncollectedSSTaxTips,
                WagesSubjectToPRTax = w2.Data.Wages,
                CommissionsSubjectToPRTax = w2.Data.Commissions,
                AllowancesSubjectToPRTax = w2.Data.Allowances,
                TipsSubjectToPRTax = w2.Data.Tips,
                TotalSubjectToPRTax = w2.Data.Total,
                PRTaxWithheld = w2.Data.Withholding,
                RetirementFundContributions = w2.Data.OtherRetirement
            };

            // RS repeats the employee identity and address. Unlike RW, its address lines are not
            // upper-cased.
            var rsRecord = new IRSRSRecordStructure
            {
                SocialSecurityNumber = w2.Data.EmployeeSocialSecurity,
                FirstName = w2.Data.EmployeeFirstName.ToEfileNoSpecialCharacterOrSymbol(15, true),
                MiddleName = w2.Data.EmployeeMiddleName.ToEfileNoSpecialCharacterOrSymbol(15, true),
                LastName =
                    w2.Data.EmployeeLastName.ToEfileNoSpecialCharacterOrSymbol(20, true)
                        .Replace(' ', '-'),
                AddressLine1 = w2.Data.EmployeeAddress.Street.ToEfileNoSpecialCharacterOrSymbol(22, true),
                AddressLine2 = w2.Data.EmployeeAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(22, true),
                City = w2.Data.EmployeeAddress.City.ReplaceSpecialCharacters().ToUpper(),
                State = w2.Data.EmployeeAddress.State.ToUpper(),
                ZipCode = EFileCommon.FormatPostalZip(empZipCode),
                ZipCodeExtension = empZipCode.Length > 5 ? empZipCode.Substring(5, empZipCode.Length - 5) : string.Empty
            };

            // The order RW, RO, RS is the order in which these records appear in the file for each
            // employee.
            return new List<object> { rwRecord, roRecord, rsRecord };
        }

        /// <summary>
        /// Sets the records for the employee information section (RS, RW & RO) for Hacienda
        /// </summary>
        /// <returns>Employee records, Hacienda</returns>
        private List<object> GetHaciendaEmployeeRecords(Company company, W2 w2, Preparer preparer)
        {
            // Formatted employee zip. For foreign addresses it goes into ForeignPostalCode as is,
            // rather than being split.
            var empZipCode = w2.Data.EmployeeAddress.Zip.FormatZip();

            // Beyond the IRS fields, RW adds employer health coverage cost and the company-wide
            // third-party sick pay flag, which is "1" or "0".
            var rwRecord = new HaciendaRWRecordStructure
            {
                SocialSecurityNumber = w2.Data.EmployeeSocialSecurity,
                FirstName = w2.Data.EmployeeFirstName.ToEfileNoSpecialCharacterOrSymbol(15, true),
                MiddleName = w2.Data.EmployeeMiddleName.ToEfileNoSpecialCharacterOrSymbol(15, true),
                LastName =
                    w2.Data.EmployeeLastName.ToEfileNoSpecialCharacterOrSymbol(20, true).Replace(' ', '-'),
                AddressLine1 = w2.Data.EmployeeAddress.Street.ToEfileNoSpecialCharacterOrSymbol(22, true)?.ToUpper(),
                AddressLine2 = w2.Data.EmployeeAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(22, true)?.ToUpper(),
                City = w2.Data.EmployeeAddress.City.ReplaceSpecialCharacters().ToUpper(),
                State = w2.Data.EmployeeAddress.State.ToUpper(),
                ZipCode = EFileCommon.FormatPostalZip(empZipCode),
                ZipCodeExt = empZipCode.Length > 5 ? empZipCode.Substring(5, empZipCode.Length - 5) : string.Empty,
                SocialSecurityWages = w2.Data.SocialSecurityWages,
                SocialSecurityTaxWithheld = w2.Data.SocialSecurity,
                MedicareWagesAndTips = w2.Data.MedicareWages,
                MedicareTaxWithheld = w2.Data.Medicare,
                SocialSecurityTips = w2.Data.SSTips,
                CostOfEmployerSponsoredHealthCoverage = w2.Data.HealthPlan,
                ThirdPartySickPayIndicator = company.AnnualInformation.IRSDepartment.ThirdPartySickPayIndicator ? "1" : "0",
            };

            // Same RO content as the IRS layout, summing the Medicare and social security
            // uncollected tip taxes.
            var roRecord = new HaciendaRORecordStructure
            {
                UncollectedEmployeeTaxOnTips = w2.Data.UncollectedMCTaxTips + w2.Data.UncollectedSSTaxTips,
                WagesSubjectToPRTax = w2.Data.Wages,
                CommissionsSubjectToPRTax = w2.Data.Commissions,
                AllowancesSubjectToPRTax = w2.Data.Allowances,
                TipsSubjectToPRTax = w2.Data.Tips,
                TotalSubjectToPRTax = w2.Data.Total,
                PRTaxWithheld = w2.Data.Withholding,
                RetirementFundContributions = w2.Data.OtherRetirement
            };

            // For a foreign address, the domestic city, state and zip fields are blanked, and the
            // stored City, State and zip are moved into ForeignState, CountryCode and
            // ForeignPostalCode. The remuneration flags are "1" when true and empty otherwise.
            // DirectEmploymentHoursWorked drops the decimal point and left-pads to six digits, so
            // 40.5 becomes "000405", and non-direct employment gives "000000". The specialist
            // register number is padded to five digits, so "123" becomes "00123", and a missing
            // one becomes "00000".
            var rsRecord = new HaciendaRSRecordStructure
            {
                SocialSecurityNumber = w2.Data.EmployeeSocialSecurity,
                FirstName = w2.Data.EmployeeFirstName.ToEfileNoSpecialCharacterOrSymbol(15, true),
                MiddleName = w2.Data.EmployeeMiddleName.ToEfileNoSpecialCharacterOrSymbol(15, true),
                LastName =
                    w2.Data.EmployeeLastName.ToEfileNoSpecialCharacterOrSymbol(20, true)
                        .Replace(' ', '-'),
                AddressLine1 = w2.Data.EmployeeAddress.Street.ToEfileNoSpecialCharacterOrSymbol(22, true)?.ToUpper(),
                AddressLine2 = w2.Data.EmployeeAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(22, true)?.ToUpper(),
                City = w2.Data.EmployeeAddress.IsForeign ? string.Empty : w2.Data.EmployeeAddress.City.ReplaceSpecialCharacters().ToUpper(),
                State = w2.Data.EmployeeAddress.IsForeign ? string.Empty : w2.Data.EmployeeAddress.State.ToUpper(),
                ZipCode = w2.Data.EmployeeAddress.IsForeign ? string.Empty : EFileCommon.FormatPostalZip(empZipCode),
                ZipCodeExtension = w2.Data.EmployeeAddress.IsForeign ? string.Empty : empZipCode.Length > 5 ? empZipCode.Substring(5, empZipCode.Length - 5) : string.Empty,
                HealthProfessionalsUnderCC2001 = w2.Data.RemunerationPayments.HealthProfessionalsUnderCC2001 ? "1" : string.Empty,
                ForeignState = w2.Data.EmployeeAddress.IsForeign ? w2.Data.EmployeeAddress.City.ReplaceSpecialCharacters().ToUpper() : string.Empty,
                ForeignPostalCode = w2.Data.EmployeeAddress.IsForeign ? empZipCode : string.Empty,
                CountryCode = w2.Data.EmployeeAddress.IsForeign ? w2.Data.EmployeeAddress.State.ToUpper() : string.Empty,
                ServicesRenderedQualifiedPhysicianAct142017 = w2.Data.RemunerationPayments.ServicesRenderedQualifiedPhysicianAct142017 ? "1" : string.Empty,
                ServicesRenderedInAgriculturalLabor = w2.Data.RemunerationPayments.ServicesRenderedInAgriculturalLabor ? "1" : string.Empty,
                ServicesRenderedByMinisterOrMemberOfReligiousOrder = w2.Data.RemunerationPayments.ServicesRenderedByMinisterOrMemberOfReligiousOrder ? "1" : string.Empty,
                DomesticServices = w2.Data.RemunerationPayments.DomesticServices ? "1" : string.Empty,
                OthersSelection = string.IsNullOrWhiteSpace(w2.Data.RemunerationPayments.OthersSelection) ||
                w2.Data.RemunerationPayments.OthersSelection == "0" ? string.Empty : w2.Data.RemunerationPayments.OthersSelection,
                Others = string.IsNullOrWhiteSpace(w2.Data.RemunerationPayments.OthersSelection) || w2.Data.RemunerationPayments.OthersSelection != "4" ?
                string.Empty : w2.Data.RemunerationPayments.Others.ToEfileNoSpecialCharacterOrSymbol(40, true),
                DirectEmployment = w2.Data.RemunerationPayments.DirectEmployment ? "1" : string.Empty,
                DirectEmploymentEIN = w2.Data.RemunerationPayments.DirectEmployment ? w2.Data.RemunerationPayments.EIN : string.Empty,
                DirectEmploymentHoursWorked = w2.Data.RemunerationPayments.DirectEmployment ? w2.Data.RemunerationPayments.HoursWorked.ToString().Replace(".", string.Empty).PadLeft(6, '0') : "000000",
                CharitableContributions = w2.Data.CharityContribution,
                SavingsProgram = w2.Data.SavingProgram,
                ExemptSalariesB = w2.Data.Law324B,
                ExemptSalariesCodeB = w2.Data.ExemptSalaryCodeB,
                CeaseOperationsDate = company.AnnualInformation.W2CompanyInfo.OperationsCeaseDate,
                ControlNumber = w2.SerialNumber,
                CODAPlans = w2.Data.CODA401K,
                Reimbursements = w2.Data.Reimbursement,
                UncollectedSSTaxOnTips = w2.Data.UncollectedSSTaxTips,
                UncollectedMCTaxOnTips = w2.Data.UncollectedMCTaxTips,
                SpecialistRegisterNumber = string.IsNullOrEmpty(preparer.PINS.RegistrationNo) ? "00000" : preparer.PINS.RegistrationNo.PadLeft(5, '0'),
                ExemptSalaries = w2.Data.Law324,
                ExemptSalariesCode = w2.Data.ExemptSalaryCode,
                ExemptSalariesA = w2.Data.Law324A,
                ExemptSalariesCodeA = w2.Data.ExemptSalaryCodeA,                
            };

            // Birth date is written only for exempt salary codes containing "E". A null
            // ExemptSalaryCode throws here, and Handle records that employee as missing data.
            if (w2.Data.ExemptSalaryCode.Contains("E"))
                rsRecord.DateOfBirth = w2.Data.EmployeeBirthDate;

            // Same RW, RO, RS order as the IRS layout.
            return new List<object> { rwRecord, roRecord, rsRecord };
        }

        /// <summary>
        /// Sets the records for the file footer section (RT, RU, RV, & RF) for IRS
        /// </summary>
        /// <returns>IRS footer section</returns>
        private List<object> GetIRSFooterRecords(W2 totals, int totalEmployees)
        {
            // RT carries the number of forms processed successfully, together with the summed
            // social security and Medicare figures.
            var rtRecord = new IRSRTRecordStructure
            {
                NumberOfRWRecords = totalEmployees,
                SocialSecurityWages = totals.Data.SocialSecurityWages,
                SocialSecurityTaxWithheld = totals.Data.SocialSecurity,
                MedicareWagesAndTips = totals.Data.MedicareWages,
                MedicareTaxWithheld = totals.Data.Medicare,
                SocialSecurityTips = totals.Data.SSTips
            };

            // RU totals the Puerto Rico wage fields. Its uncollected tip tax is the sum of both
            // accumulated tip taxes.
            var ruRecord = new IRSRURecordStructure
            {
                NumberOfRORecords = totalEmployees,
                UncollectedEmployeeTaxOnTips = totals.Data.UncollectedMCTaxTips + totals.Data.UncollectedSSTaxTips,
                Wages = totals.Data.Wages,
                Commissions = totals.Data.Commissions,
                Allowances = totals.Data.Allowances,
                Tips = totals.Data.Tips,
                Total = totals.Data.Total,
                PRTaxWithheld = totals.Data.Withholding,
                RetirementFund = totals.Data.OtherRetirement
            };

            // The IRS layout writes an RV record with no fields set.
            var rvRecord = new IRSRVRecordStructure();

            // RF repeats the same form count given to RT.
            var rfRecord = new IRSRFRecordStructure {NumberOfRWRecords = totalEmployees};

            // Footer order RT, RU, RV, RF ends the file.
            return new List<object> { rtRecord, ruRecord, rvRecord, rfRecord };
        }

        /// <summary>
        /// Sets the records for the file footer section (RT, RU, RV, & RF) for Hacienda
        /// </summary>
        /// <returns>Hacienda footer section</returns>
        private List<object> GetHaciendaFooterRecords(Company company, W2 totals, int totalEmployees)
        {
            // Like the IRS RT record, with the total employer health coverage cost added.
            var rtRecord = new HaciendaRTRecordStructure
            {
                NumberOfRWRecords = totalEmployees,
                SocialSecurityWages = totals.Data.SocialSecurityWages,
                SocialSecurityTaxWithheld = totals.Data.SocialSecurity,
                MedicareWagesAndTips = totals.Data.MedicareWages,
                MedicareTaxWithheld = totals.Data.Medicare,
                SocialSecurityTips = totals.Data.SSTips,
                CostEmployerHealthCoverage = totals.Data.HealthPlan
            };

            // Same totals as the IRS RU record, using the accumulated W2.
            var ruRecord = new HaciendaRURecordStructure
            {
                NumberOfRORecords = totalEmployees,
                UncollectedEmployeeTaxOnTips = totals.Data.UncollectedMCTaxTips + totals.Data.UncollectedSSTaxTips,
                Wages = totals.Data.Wages,
                Commissions = totals.Data.Commissions,
                Allowances = totals.Data.Allowances,
                Tips = totals.Data.Tips,
                Total = totals.Data.Total,
                PRTaxWithheld = totals.Data.Withholding,
                RetirementFund = totals.Data.OtherRetirement
            };

            // ExemptSalaries combines the three exemption totals, so Law324 100, Law324A 50 and
            // Law324B 25 are written as 175. The employer phone comes straight from the company.
            var rvRecord = new HaciendaRVRecordStructure
            {
                EmployerPhoneNumber = company.Phone,
                Reimbursements = totals.Data.Reimbursement,
                CODAPlans = totals.Data.CODA401K,
                ExemptSalaries = totals.Data.Law324 + totals.Data.Law324A + totals.Data.Law324B,
                UncollectedSSTaxOnTips = totals.Data.UncollectedSSTaxTips,
                UncollectedMCTaxOnTips = totals.Data.UncollectedMCTaxTips,
                CharitableContributions = totals.Data.CharityContribution,
                SavingsProgram = totals.Data.SavingProgram
            };

            // RF gets the same successful-form count as RT and RU.
            var rfRecord = new HaciendaRFRecordStructure { NumberOfRWRecords = totalEmployees };

            // Returned in the order RT, RU, RV, RF, which is the order they are written.
            return new List<object> { rtRecord, ruRecord, rvRecord, rfRecord };
        }

        #endregion

        /// <summary>
        /// Adds each amount field of item into accumulated and returns that same object, so the
        /// caller's running total is changed in place. The item is only read.
        /// </summary>
        private W2 SummarizeW2(W2 accumulated, W2 item)
        {
            // This is an alias, not a copy, so every += below writes into the caller's
            // summaryForms.
            var sumary = accumulated;
            // The health plan total feeds the Hacienda RT employer coverage cost.
            sumary.Data.HealthPlan += item.Data.HealthPlan;
            sumary.Data.CharityContribution += item.Data.CharityContribution;
            sumary.Data.Wages += item.Data.Wages;
            sumary.Data.Commissions += item.Data.Commissions;
            sumary.Data.Allowances += item.Data.Allowances;
            sumary.Data.Tips += item.Data.Tips;
            sumary.Data.Total += item.Data.Total;
            // Reimbursement, CODA401K, the three Law324 fields, SavingProgram and
            // CharityContribution are read only by the Hacienda RV footer.
            sumary.Data.Reimbursement += item.Data.Reimbursement;
            sumary.Data.Withholding += item.Data.Withholding;
            sumary.Data.OtherRetirement += item.Data.OtherRetirement;
            sumary.Data.CODA401K += item.Data.CODA401K;
            sumary.Data.Law324 += item.Data.Law324;
            sumary.Data.Law324A += item.Data.Law324A;
            sumary.Data.Law324B += item.Data.Law324B;
            sumary.Data.SavingProgram += item.Data.SavingProgram;
            // The social security, Medicare and tips totals feed the RT footer in both layouts.
            sumary.Data.SocialSecurityWages += item.Data.SocialSecurityWages;
            sumary.Data.SocialSecurity += item.Data.SocialSecurity;
            sumary.Data.MedicareWages += item.Data.MedicareWages;
            sumary.Data.Medicare += item.Data.Medicare;
            sumary.Data.SSTips += item.Data.SSTips;
            // Both uncollected tip tax totals are kept separately. RU adds them together, while
            // the Hacienda RV reports them one by one.
            sumary.Data.UncollectedSSTaxTips += item.Data.UncollectedSSTaxTips;
            sumary.Data.UncollectedMCTaxTips += item.Data.UncollectedMCTaxTips;

            // This is the same instance that was passed in as accumulated.
            return sumary;
        }

        
    }
}
