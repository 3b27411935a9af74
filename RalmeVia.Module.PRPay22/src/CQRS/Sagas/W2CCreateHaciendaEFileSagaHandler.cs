/*
 * Builds a fixed-width ASCII e-file of corrected W-2 forms (W2C) for one company and returns it as
 * bytes. Handle resolves the company, its preparer and the application year, then GetHaciendaEFile
 * assembles an ordered list of records. The list holds one SU submitter record, one PA employer
 * record, four records (E0, E1, E2, E3) per W2C form fetched page by page, and a closing RFC
 * record that carries the form count. The PA record is built first, but its form total is assigned
 * again after the form loop, so the value written is the one assigned last. FileHelpers'
 * MultiRecordEngine then serializes the list in order, each record using the layout of its own
 * type.
 */
#region

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using FileHelpers;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Data.FileStructure.W2CForm;
using RalmeVia.Module.PRPay22.Data.Reducers;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers.W2;
using RalmeVia.Module.PRPay22.Models.W2;
using RalmeVia.Utils.Extensions;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Saga;

#endregion

namespace RalmeVia.Module.PRPay22.CQRS.Sagas.W2.CreateEfile
{
    /// <summary>
    /// Saga handler whose result is the finished file content. It reads through the injected
    /// RavenDB session and issues further queries and sagas through the base class's Bus.
    /// </summary>
    public class
        W2CCreateHaciendaEFileSagaHandler : SagaHandler<W2CCreateHaciendaEFileSaga, byte[]>
    {
        /// <summary>
        /// Document session used to load the company and the preparer and to query the two 499R3
        /// index results.
        /// </summary>
        private readonly IDocumentSession _session;

        public W2CCreateHaciendaEFileSagaHandler(IDocumentSession session)
        {
            _session = session;
        }

        /// <summary>
        /// Resolves the inputs for the file and hands all record building to GetHaciendaEFile. The
        /// preparer is loaded from the key stored on the company's W2 company info, not from the
        /// saga.
        /// </summary>
        public override byte[] Handle(W2CCreateHaciendaEFileSaga saga)
        {
            // The saga's company id is turned into the string key that Load takes.
            string companyHandle = _session.GetStringId<Company>(saga.CompanyId);
            Company company = _session.Load<Company>(companyHandle);

            // The tax year written into the SU record comes from the application-wide result of
            // this query, not from the saga.
            var application = Bus.Query<Application>(new ApplicationQuery());

            var preparer =
                _session.Load<Preparer>(company.AnnualInformation.W2CompanyInfo.Preparer);

            return GetHaciendaEFile(company, preparer, application.Year);
        }

        /// <summary>
        /// Builds every record in file order and serializes them. Records share one object list
        /// because MultiRecordEngine picks the layout from each element's runtime type. The list
        /// order is the line order of the output, so SU and PA are added before the employee
        /// records and RFC comes last.
        /// </summary>
        private byte[] GetHaciendaEFile(Company company, Preparer preparer, string year)
        {
            // Pages are 1-based: the first query asks for page 1.
            int page = 1;
            W2CSearchWithoutReducerQueryResult result;
            // Holds records of mixed types in the exact order they will be written.
            var records = new List<object>();
            // Counts W2C forms processed, one per E0 record, for the RFC trailer.
            int employeeCount = 0;

            // The engine is given each record type that this method places in records: SU, PA, the
            // four employee types and RFC.
            MultiRecordEngine engine = new MultiRecordEngine(typeof(HaciendaSURecordStructure),
                                                             typeof(HaciendaPARecordStructure),
                                                             typeof(HaciendaE0RecordStructure),
                                                             typeof(HaciendaE1RecordStructure),
                                                             typeof(HaciendaE2RecordStructure),
                                                             typeof(HaciendaE3RecordStructure),
                                                             typeof(HaciendaRFCRecordStructure));

            // SU goes in first and PA second, because the engine writes in list order.
            records.Add(GetHaciendaSURecord(company, preparer, year));
            // The PA reference is kept so its form total can be reassigned after the loop. Since
            // the same object sits in the list, that later change is what gets written.
            HaciendaPARecordStructure pa = GetHaciendaPARecord(company);
            records.Add(pa);

            //Fetch W2C forms 1024 at a time and generate their E0/E1/E2/E3 records.
            do
            {
                // Only not-printed forms that already have a serial number are requested, sorted
                // by serial number, so the employee record groups follow serial order. Example
                // with 2,500 forms: pages 1, 2 and 3 return 1,024, 1,024 and 452 forms, and the
                // loop stops after page 3.
                result =
                    Bus.Query<W2CSearchWithoutReducerQueryResult>(new W2CSearchWithoutReducerQuery
                        {
                            CompanyId = company.Id,
                            OnlyFormsWithSerialNumber = true,
                            PagingModel = new W2PagingModel
                                {
                                    currentPage = page,
                                    orderBy = W2SortOptions.SerialNumber.ToString(),
                                    status = W2ShowOptions.NotPrinted.ToString(),
                                    pageSize = 1024
                                }
                        });

                // A reported total of zero aborts the whole file with a message key. The check
                // runs on every page and tests the query's total, not the page's own count.
                if (result.Total == 0)
                    throw new Exception("UI_W2_Message_NoFormsToAddToFile");

                // Each form yields its four employee records in E0, E1, E2, E3 order and counts
                // once toward the trailer.
                foreach (W2C w2C in result.W2Cs)
                {
                    records.AddRange(GetHaciendaEmployeeRecords(w2C));
                    employeeCount++;
                }

                // Paging ends once a page returns fewer than 1024 forms. When the total is an
                // exact multiple of 1024, one further page is still requested.
                page++;
            } while (result.W2Cs.Count == 1024);

            // The trailer reports how many forms, and so how many E0 records, were added above.
            records.Add(new HaciendaRFCRecordStructure
                {
                    NumberOfE0Records = employeeCount
                });

            // Counts the company's printed W-2 forms through a separate search. Only the total is
            // used, so the paging model sets just the status filter.
            W2SearchSagaResult printed = Bus.Execute<W2SearchSagaResult>(new W2SearchSaga
                {
                    CompanyId = company.Id,
                    PagingModel = new W2PagingModel
                        {
                            status = W2ShowOptions.Printed.ToString()
                        },
                });
            // Replaces the amended-difference count set in GetHaciendaPARecord, so the PA record
            // in the file carries this printed total, narrowed to int by the cast.
            pa.TotalW2FormsIn499R3 = (int)printed.Total;

            // In-memory target for the whole file; its content is copied out as the result.
            MemoryStream ms = new MemoryStream();

            // .NET's ASCII encoding writes any character outside the ASCII range as a question
            // mark, so accented text reaching this point appears that way in the file.
            using (StreamWriter streamWriter = new StreamWriter(ms, Encoding.ASCII))
            {
                // Each element is written with the layout registered for its type, one line per
                // record, in list order.
                engine.WriteStream(streamWriter, records);
                // Flush pushes the writer's buffered text into the memory stream; without it
                // ToArray would miss the tail of the file.
                streamWriter.Flush();

                // The bytes are copied out before the using block disposes the writer, which also
                // closes the memory stream.
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Builds the submitter header. The submitter EIN field is filled from the preparer's SSN.
        /// The address fields come from the company's W2 address: street lines go through
        /// ToEfileStreetAddressLine, and the null-conditional ToUpper keeps a null line null, while
        /// the name and city pass through ReplaceSpecialCharacters and are upper-cased.
        /// </summary>
        private HaciendaSURecordStructure GetHaciendaSURecord(Company company, Preparer preparer, string year)
        {
            var contact = MiscHelpers.GetW2Contact(company, true);
            // Zip and extension both start from the trimmed zip left-padded with zeros to five
            // characters, or from five zeros when the zip is null, empty or whitespace. The first
            // five characters become the zip and anything after them the extension. For example,
            // "009071234" gives "00907" and "1234", "907" gives "00907" with an empty extension,
            // and a blank zip gives "00000".
            HaciendaSURecordStructure su = new HaciendaSURecordStructure
                {
                    TaxYear = year,
                    SubmitterEin = preparer.SSN,
                    CompanyName = company.Name.ReplaceSpecialCharacters().ToUpper(),
                    CompanyAddressLine1 =
                        company.AnnualInformation.W2CompanyInfo.Address.Street.ToEfileStreetAddressLine()
                               ?.ToUpper(),
                    CompanyAddressLine2 =
                        company.AnnualInformation.W2CompanyInfo.Address.Urbanization.ToEfileStreetAddressLine()
                               ?.ToUpper(),
                    CompanyCity =
                        company.AnnualInformation.W2CompanyInfo.Address.City.ReplaceSpecialCharacters().ToUpper(),
                    CompanyState = company.AnnualInformation.W2CompanyInfo.Address.State.ToUpper(),
                    CompanyZip =
                        (string.IsNullOrWhiteSpace(company.AnnualInformation.W2CompanyInfo.Address.Zip)
                             ? string.Empty.PadLeft(5, '0')
                             : company.AnnualInformation.W2CompanyInfo.Address.Zip.Trim().PadLeft(5, '0'))
                           .Substring(0, 5),
                    CompanyZipExt =
                        (string.IsNullOrWhiteSpace(company.AnnualInformation.W2CompanyInfo.Address.Zip)
                             ? string.Empty.PadLeft(5, '0')
                             : company.AnnualInformation.W2CompanyInfo.Address.Zip.Trim().PadLeft(5, '0')).
                            Length > 5
                            ? (string.IsNullOrWhiteSpace(
                                   company.AnnualInformation.W2CompanyInfo.Address.Zip)
                                   ? string.Empty.PadLeft(5, '0')
                                   : company.AnnualInformation.W2CompanyInfo.Address.Zip.Trim().PadLeft(5, '0'))
                              .Substring(5,
                                         (string.IsNullOrWhiteSpace(
                                              company.AnnualInformation.W2CompanyInfo.Address.Zip)
                                              ? string.Empty.PadLeft(5, '0')
                                              : company.AnnualInformation.W2CompanyInfo.Address.Zip.Trim().PadLeft(5,
                                                        '0'))
                                             .Length - 5)
                            : string.Empty,
                    ContactName = contact.CompleteName.ReplaceSpecialCharacters(),
                    ContactPhoneNumber = contact.MainPhone,
                    ContactEmail = contact.Email,
                    ContactFax = contact.Fax,
                };

            return su;
        }

        /// <summary>
        /// Builds the employer record. Postal and physical address fields are both filled from the
        /// same W2 company address, using the same zip split as the SU record. The begin-operations
        /// date falls back to the PR treasury department's date when the W2 company info has none.
        /// The record is marked as an amended 499R3 with "Y".
        /// </summary>
        private HaciendaPARecordStructure GetHaciendaPARecord(Company company)
        {
            // Same contact lookup as the SU record; only its phone and email are used here.
            var contact = MiscHelpers.GetW2Contact(company, true);

            HaciendaPARecordStructure pa = new HaciendaPARecordStructure
            {
                EmployerEin = company.EIN,
                EmployerName = company.Name.ReplaceSpecialCharacters().ToUpper(),
                EmployerPostalAddressLine1 = company
                    .AnnualInformation.W2CompanyInfo.Address.Street.ToEfileStreetAddressLine()
                    ?.ToUpper(),
                EmployerPostalAddressLine2 = company
                    .AnnualInformation.W2CompanyInfo.Address.Urbanization.ToEfileStreetAddressLine()
                    ?.ToUpper(),
                EmployerPostalCity = company
                    .AnnualInformation.W2CompanyInfo.Address.City.ReplaceSpecialCharacters().ToUpper(),
                EmployerPostalState = company.AnnualInformation.W2CompanyInfo.Address.State.ToUpper(),
                EmployerPostalZip =
                    (string.IsNullOrWhiteSpace(company.AnnualInformation.W2CompanyInfo.Address.Zip)
                         ? string.Empty.PadLeft(5, '0')
                         : company.AnnualInformation.W2CompanyInfo.Address.Zip.Trim().PadLeft(5, '0'))
                    .Substring(0, 5),
                EmployerPostalZipExt =
                    (string.IsNullOrWhiteSpace(company.AnnualInformation.W2CompanyInfo.Address.Zip)
                         ? string.Empty.PadLeft(5, '0')
                         : company.AnnualInformation.W2CompanyInfo.Address.Zip.Trim().PadLeft(5, '0')).
                        Length > 5
                        ? (string.IsNullOrWhiteSpace(
                               company.AnnualInformation.W2CompanyInfo.Address.Zip)
                               ? string.Empty.PadLeft(5, '0')
                               : company.AnnualInformation.W2CompanyInfo.Address.Zip.Trim().PadLeft(5, '0'))
                          .Substring(5,
                                     (string.IsNullOrWhiteSpace(
                                          company.AnnualInformation.W2CompanyInfo.Address.Zip)
                                          ? string.Empty.PadLeft(5, '0')
                                          : company.AnnualInformation.W2CompanyInfo.Address.Zip.Trim().PadLeft(5, '0'))
                                         .Length - 5)
                        : string.Empty,
                Phone = contact.MainPhone,
                BeginOperationsDate =
                    company.AnnualInformation.W2CompanyInfo.FirstDateOfOperations ??
                    company.AnnualInformation.PRTreasuryDepartment?.FirstDateOfOperations,
                CeaseOperationsDate =
                    company.AnnualInformation.W2CompanyInfo.OperationsCeaseDate,
                EmployerPhysicalAddressLine1 = company
                    .AnnualInformation.W2CompanyInfo.Address.Street.ToEfileStreetAddressLine()
                    ?.ToUpper(),
                EmployerPhysicalAddressLine2 = company
                    .AnnualInformation.W2CompanyInfo.Address.Urbanization.ToEfileStreetAddressLine()
                    ?.ToUpper(),
                EmployerPhysicalCity = company
                    .AnnualInformation.W2CompanyInfo.Address.City.ReplaceSpecialCharacters().ToUpper(),
                EmployerPhysicalState = company.AnnualInformation.W2CompanyInfo.Address.State.ToUpper(),
                EmployerPhysicalZip =
                    (string.IsNullOrWhiteSpace(company.AnnualInformation.W2CompanyInfo.Address.Zip)
                         ? string.Empty.PadLeft(5, '0')
                         : company.AnnualInformation.W2CompanyInfo.Address.Zip.Trim().PadLeft(5, '0'))
                    .Substring(0, 5),
                EmployerPhysicalZipExt =
                    (string.IsNullOrWhiteSpace(company.AnnualInformation.W2CompanyInfo.Address.Zip)
                         ? string.Empty.PadLeft(5, '0')
                         : company.AnnualInformation.W2CompanyInfo.Address.Zip.Trim().PadLeft(5, '0')).
                        Length > 5
                        ? (string.IsNullOrWhiteSpace(
                               company.AnnualInformation.W2CompanyInfo.Address.Zip)
                               ? string.Empty.PadLeft(5, '0')
                               : company.AnnualInformation.W2CompanyInfo.Address.Zip.Trim().PadLeft(5, '0'))
                          .Substring(5,
                                     (string.IsNullOrWhiteSpace(
                                          company.AnnualInformation.W2CompanyInfo.Address.Zip)
                                          ? string.Empty.PadLeft(5, '0')
                                          : company.AnnualInformation.W2CompanyInfo.Address.Zip.Trim().PadLeft(5, '0'))
                                         .Length - 5)
                        : string.Empty,
                ContactEmail = contact.Email,
                Amended499R3Indicator = "Y",
            };

            // The 499R3 totals need two index results for the company: the filed totals and the
            // amended differences. FirstOrDefault takes the first match if an index returns more
            // than one for the company.
            var h499R3 = _session.Query<H499R3Reducer.Result, H499R3Reducer>()
                                 .FirstOrDefault(x => x.CompanyId == company.Id);
            var amendedDifference = _session.Query<H499R3AmendedDifferenceReducer.Result, H499R3AmendedDifferenceReducer>()
                                            .FirstOrDefault(x => x.CompanyId == company.Id);

            // If either index result is missing for the company, the file stops with a message key
            // before any amounts are summed.
            if (h499R3 == null || amendedDifference == null)
                throw new Exception("UI_W2_Message_NoW2cIndexError");

            // Each 499R3 amount is the filed amount plus the amended difference. For example,
            // wages of 50,000.00 with a difference of -1,200.00 become 48,800.00.
            pa.Wages499R3 = h499R3.Wages + amendedDifference.Wages;
            pa.Commissions499R3 = h499R3.Commissions + amendedDifference.Commissions;
            pa.Allowances499R3 = h499R3.Allowances + amendedDifference.Allowances;
            pa.Tips499R3 = h499R3.Tips + amendedDifference.Tips;
            pa.Total499R3 = h499R3.Total + amendedDifference.Total;
            pa.Reimbursement499R3 = h499R3.Reimbursement + amendedDifference.Reimbursement;
            pa.Withholding499R3 = h499R3.Withholding + amendedDifference.Withholding;
            // Field names differ across the two sides: retirement takes OtherRetirement, Coda
            // takes CODA401K and exempt salaries take Law324.
            pa.Retirement499R3 = h499R3.OtherRetirement + amendedDifference.OtherRetirement;
            pa.Coda499R3 = h499R3.CODA401K + amendedDifference.CODA401K;
            pa.ExemptSalaries499R3 = h499R3.Law324 + amendedDifference.Law324;
            pa.SavingProgram499R3 = h499R3.SavingProgram + amendedDifference.SavingProgram;
            // Provisional form count; GetHaciendaEFile assigns the printed-form total to this
            // field after all pages are read.
            pa.TotalW2FormsIn499R3 = amendedDifference.Count;

            return pa;
        }

        /// <summary>
        /// Builds the four records for one W2C and returns them in file order. E0 holds identity
        /// and address, E1 the original amounts, E2 the corrected amounts and E3 the signed
        /// differences.
        /// </summary>
        private List<object> GetHaciendaEmployeeRecords(W2C w2C)
        {
            // A form with an original or corrected CODA 401K amount above 24,000 stops the whole
            // file. A null corrected amount compares as false and passes.
            if (w2C.Data.CODA401K.OriginalAmount > 24000 ||
                w2C.Data.CODA401K.CorrectAmount > 24000)
                throw new Exception("UI_W2C_Message_CodaPlansExceedAmount");

            // For the SSN and each name, the incorrect field carries the original value only when
            // a correction was entered, and is empty otherwise. The correct field carries the
            // correction when present and falls back to the original. Last names have spaces
            // turned into hyphens after ReplaceSpecialCharacters and before upper-casing. The
            // birth date uses only the corrected date, formatted as yyyyMMdd, for example 7 March
            // 1985 as "19850307", and is empty when none is set.
            HaciendaE0RecordStructure e0 = new HaciendaE0RecordStructure
                {
                    SocialSecurityNumberIncorrect =
                        !string.IsNullOrWhiteSpace(w2C.Data.CorrectEmployeeSocialSecurity)
                            ? w2C.Data.OriginalEmployeeSocialSecurity
                            : string.Empty,

                    FirstNameIncorrect =
                        !string.IsNullOrWhiteSpace(w2C.Data.CorrectEmployeeFirstName)
                            ? w2C.Data.OriginalEmployeeFirstName.ReplaceSpecialCharacters().ToUpper()
                            : string.Empty,

                    MiddleNameIncorrect =
                        !string.IsNullOrWhiteSpace(w2C.Data.CorrectEmployeeMiddleName)
                            ? w2C.Data.OriginalEmployeeMiddleName.ReplaceSpecialCharacters().ToUpper()
                            : string.Empty,

                    LastNameIncorrect =
                        !string.IsNullOrWhiteSpace(w2C.Data.CorrectEmployeeLastName)
                            ? w2C.Data.OriginalEmployeeLastName.ReplaceSpecialCharacters().Replace(' ', '-').ToUpper()
                            : string.Empty,

                    SocialSecurityNumberCorrect =
                        !string.IsNullOrWhiteSpace(w2C.Data.CorrectEmployeeSocialSecurity)
                            ? w2C.Data.CorrectEmployeeSocialSecurity
                            : w2C.Data.OriginalEmployeeSocialSecurity,

                    FirstNameCorrect =
                        !string.IsNullOrWhiteSpace(w2C.Data.CorrectEmployeeFirstName)
                            ? w2C.Data.CorrectEmployeeFirstName.ReplaceSpecialCharacters().ToUpper()
                            : w2C.Data.OriginalEmployeeFirstName.ReplaceSpecialCharacters().ToUpper(),

                    MiddleNameCorrect =
                        !string.IsNullOrWhiteSpace(w2C.Data.CorrectEmployeeMiddleName)
                            ? w2C.Data.CorrectEmployeeMiddleName.ReplaceSpecialCharacters().ToUpper()
                            : w2C.Data.OriginalEmployeeMiddleName.ReplaceSpecialCharacters().ToUpper(),

                    LastNameCorrect =
                        !string.IsNullOrWhiteSpace(w2C.Data.CorrectEmployeeLastName)
                            ? w2C.Data.CorrectEmployeeLastName.ReplaceSpecialCharacters().Replace(' ', '-').ToUpper()
                            : w2C.Data.OriginalEmployeeLastName.ReplaceSpecialCharacters().Replace(' ', '-').ToUpper(),

                    AddressLine1 = w2C.Data.EmployeeAddress.Street.ToEfileStreetAddressLine(40)?.ToUpper(),
                    AddressLine2 = w2C.Data.EmployeeAddress.Urbanization.ToEfileStreetAddressLine(40)?.ToUpper(),
                    City = w2C.Data.EmployeeAddress.City.ReplaceSpecialCharacters().ToUpper(),
                    State = w2C.Data.EmployeeAddress.State.ToUpper(),
                    ZipCode = (string.IsNullOrWhiteSpace(w2C.Data.EmployeeAddress.Zip)
                                   ? string.Empty.PadLeft(5, '0')
                                   : w2C.Data.EmployeeAddress.Zip.Trim().PadLeft(5, '0')).Substring(0, 5),
                    ZipCodeExt = (string.IsNullOrWhiteSpace(w2C.Data.EmployeeAddress.Zip)
                                      ? string.Empty.PadLeft(5, '0')
                                      : w2C.Data.EmployeeAddress.Zip.Trim().PadLeft(5, '0')).Length > 5
                                     ? (string.IsNullOrWhiteSpace(w2C.Data.EmployeeAddress.Zip)
                                            ? string.Empty.PadLeft(5, '0')
                                            : w2C.Data.EmployeeAddress.Zip.Trim().PadLeft(5, '0'))
                                           .Substring(5,
                                                     (string.IsNullOrWhiteSpace(w2C.Data.EmployeeAddress.Zip)
                                                          ? string.Empty.PadLeft(5, '0')
                                                          : w2C.Data.EmployeeAddress.Zip.Trim().PadLeft(5, '0'))
                                                         .Length - 5)
                                     : string.Empty,

                    ReasonForChange = w2C.ReasonForChange,
                    ControlNumber = w2C.SerialNumber,
                    ControlNumberOfOriginalW2 = w2C.OriginalSerialNumber,

                    DateOfBirth =
                        w2C.Data.CorrectEmployeeBirthDate?.ToString("yyyyMMdd") ??
                        string.Empty
                };

            // E1 copies the original amounts as stored, with no null handling, and the original
            // exempt salary codes.
            HaciendaE1RecordStructure e1 = new HaciendaE1RecordStructure
                {
                    WagesSubjectToPRTax = w2C.Data.Wages.OriginalAmount,
                    CommissionsSubjectToPRTax = w2C.Data.Commissions.OriginalAmount,
                    AllowancesSubjectToPRTax = w2C.Data.Allowances.OriginalAmount,
                    TipsSubjectToPRTax = w2C.Data.Tips.OriginalAmount,
                    TotalSubjectToPRTax = w2C.Data.Total.OriginalAmount,
                    ReimbursementSubjectToPRTax = w2C.Data.Reimbursement.OriginalAmount,
                    PRTaxWithheld = w2C.Data.Withholding.OriginalAmount,
                    RetirementFundContributions = w2C.Data.OtherRetirement.OriginalAmount,
                    CodaPlans = w2C.Data.CODA401K.OriginalAmount,
                    ExemptSalaries = w2C.Data.Law324.OriginalAmount,
                    SocialSecurityWages = w2C.Data.SocialSecurityWages.OriginalAmount,
                    SSTaxWithheld = w2C.Data.SocialSecurity.OriginalAmount,
                    MedicareWages = w2C.Data.MedicareWages.OriginalAmount,
                    MCTaxWithheld = w2C.Data.Medicare.OriginalAmount,
                    SocialSecurityTips = w2C.Data.SSTips.OriginalAmount,
                    UncollectedSSTaxOnTips = w2C.Data.UncollectedSSTaxTips.OriginalAmount,
                    UncollectedMCTaxOnTips = w2C.Data.UncollectedMCTaxTips.OriginalAmount,
                    HealthPlan = w2C.Data.HealthPlan.OriginalAmount,
                    CharitableContributions = w2C.Data.CharityContribution.OriginalAmount,
                    SavingProgram = w2C.Data.SavingProgram.OriginalAmount,
                    ExemptSalaryCode = w2C.Data.OriginalExemptSalaryCode,
                    ExemptSalariesA = w2C.Data.Law324A.OriginalAmount,
                    ExemptSalaryCodeA = w2C.Data.OriginalExemptSalaryCodeA
                };

            // A corrected amount left null is written as 0 and does not fall back to the original
            // amount.
            HaciendaE2RecordStructure e2 = new HaciendaE2RecordStructure
                {
                    WagesSubjectToPRTax = w2C.Data.Wages.CorrectAmount ?? 0,
                    CommissionsSubjectToPRTax = w2C.Data.Commissions.CorrectAmount ?? 0,
                    AllowancesSubjectToPRTax = w2C.Data.Allowances.CorrectAmount ?? 0,
                    TipsSubjectToPRTax = w2C.Data.Tips.CorrectAmount ?? 0,
                    TotalSubjectToPRTax = w2C.Data.Total.CorrectAmount ?? 0,
                    ReimbursementSubjectToPRTax = w2C.Data.Reimbursement.CorrectAmount ?? 0,
                    PRTaxWithheld = w2C.Data.Withholding.CorrectAmount ?? 0,
                    RetirementFundContributions =
                        w2C.Data.OtherRetirement.CorrectAmount ?? 0,
                    CodaPlans = w2C.Data.CODA401K.CorrectAmount ?? 0,
                    ExemptSalaries = w2C.Data.Law324.CorrectAmount ?? 0,
                    SocialSecurityWages = w2C.Data.SocialSecurityWages.CorrectAmount ?? 0,
                    SSTaxWithheld = w2C.Data.SocialSecurity.CorrectAmount ?? 0,
                    MedicareWages = w2C.Data.MedicareWages.CorrectAmount ?? 0,
                    MCTaxWithheld = w2C.Data.Medicare.CorrectAmount ?? 0,
                    SocialSecurityTips = w2C.Data.SSTips.CorrectAmount ?? 0,
                    UncollectedSSTaxOnTips = w2C.Data.UncollectedSSTaxTips
                                                .CorrectAmount ?? 0,
                    UncollectedMCTaxOnTips = w2C.Data.UncollectedMCTaxTips
                                                .CorrectAmount ?? 0,
                    HealthPlan = w2C.Data.HealthPlan.CorrectAmount ?? 0,
                    CharitableContributions =
                        w2C.Data.CharityContribution.CorrectAmount ?? 0,
                    SavingProgram = w2C.Data.SavingProgram.CorrectAmount ?? 0,
                    ExemptSalaryCode = w2C.Data.CorrectExemptSalaryCode,
                    ExemptSalariesA = w2C.Data.Law324A.CorrectAmount ?? 0,
                    ExemptSalaryCodeA = w2C.Data.CorrectExemptSalaryCodeA,
                };

            // Each difference is split into a sign and a magnitude: -150.25 becomes "-" and
            // 150.25, while a positive or zero value becomes "+" and the value itself. A null
            // difference compares false against zero, so it is written as "+" with 0.
            HaciendaE3RecordStructure e3 = new HaciendaE3RecordStructure
                {
                    WagesSubjectToPRTaxSign =
                        w2C.Data.Wages.Difference < 0 ? "-" : "+",
                    WagesSubjectToPRTax = Math.Abs(w2C.Data.Wages.Difference ?? 0),
                    CommissionsSubjectToPRTaxSign =
                        w2C.Data.Commissions.Difference < 0 ? "-" : "+",
                    CommissionsSubjectToPRTax =
                        Math.Abs(w2C.Data.Commissions.Difference ?? 0),
                    AllowancesSubjectToPRTaxSign =
                        w2C.Data.Allowances.Difference < 0 ? "-" : "+",
                    AllowancesSubjectToPRTax =
                        Math.Abs(w2C.Data.Allowances.Difference ?? 0),
                    TipsSubjectToPRTaxSign =
                        w2C.Data.Tips.Difference < 0 ? "-" : "+",
                    TipsSubjectToPRTax = Math.Abs(w2C.Data.Tips.Difference ?? 0),
                    TotalSubjectToPRTaxSign =
                        w2C.Data.Total.Difference < 0 ? "-" : "+",
                    TotalSubjectToPRTax = Math.Abs(w2C.Data.Total.Difference ?? 0),
                    ReimbursementSubjectToPRTaxSign =
                        w2C.Data.Reimbursement.Difference < 0 ? "-" : "+",
                    ReimbursementSubjectToPRTax =
                        Math.Abs(w2C.Data.Reimbursement.Difference ?? 0),
                    PRTaxWithheld = Math.Abs(w2C.Data.Withholding.Difference ?? 0),
                    PRTaxWithheldSign =
                        w2C.Data.Withholding.Difference < 0 ? "-" : "+",
                    RetirementSign =
                        w2C.Data.OtherRetirement.Difference < 0 ? "-" : "+",
                    RetirementFundContributions =
                        Math.Abs(w2C.Data.OtherRetirement.Difference ?? 0),
                    CodaPlansSign = w2C.Data.CODA401K.Difference < 0 ? "-" : "+",
                    CodaPlans = Math.Abs(w2C.Data.CODA401K.Difference ?? 0),
                    ExemptSalariesSign =
                        w2C.Data.Law324.Difference < 0 ? "-" : "+",
                    ExemptSalaries = Math.Abs(w2C.Data.Law324.Difference ?? 0),
                    SocialSecurityWagesSign =
                        w2C.Data.SocialSecurityWages.Difference < 0 ? "-" : "+",
                    SocialSecurityWages =
                        Math.Abs(w2C.Data.SocialSecurityWages.Difference ?? 0),
                    SSTaxWithheldSign = w2C.Data.SocialSecurity.Difference < 0 ? "-" : "+",
                    SSTaxWithheld = Math.Abs(w2C.Data.SocialSecurity.Difference ?? 0),
                    MedicareWagesSign =
                        w2C.Data.MedicareWages.Difference < 0 ? "-" : "+",
                    MedicareWages = Math.Abs(w2C.Data.MedicareWages.Difference ?? 0),
                    MXTaxWithheldSign =
                        w2C.Data.Medicare.Difference < 0 ? "-" : "+",
                    MCTaxWithheld = Math.Abs(w2C.Data.Medicare.Difference ?? 0),
                    SocialSecurityTipsSign =
                        w2C.Data.SSTips.Difference < 0 ? "-" : "+",
                    SocialSecurityTips = Math.Abs(w2C.Data.SSTips.Difference ?? 0),
                    UncollectedSSTaxOnTipsSign =
                        w2C.Data.UncollectedSSTaxTips.Difference < 0 ? "-" : "+",
                    UncollectedSSTaxOnTips =
                        Math.Abs(w2C.Data.UncollectedSSTaxTips.Difference ?? 0),
                    UncollectedMCTaxOnTipsSign =
                        w2C.Data.UncollectedMCTaxTips.Difference < 0 ? "-" : "+",
                    UncollectedMCTaxOnTips =
                        Math.Abs(w2C.Data.UncollectedMCTaxTips.Difference ?? 0),
                    HealthPlanSign =
                        w2C.Data.HealthPlan.Difference < 0 ? "-" : "+",
                    HealthPlan = Math.Abs(w2C.Data.HealthPlan.Difference ?? 0),
                    CharitableContributionsSign =
                        w2C.Data.CharityContribution.Difference < 0 ? "-" : "+",
                    CharitableContributions =
                        Math.Abs(w2C.Data.CharityContribution.Difference ?? 0),
                    SavingsProgramSign =
                        w2C.Data.SavingProgram.Difference < 0 ? "-" : "+",
                    SavingProgram = Math.Abs(w2C.Data.SavingProgram.Difference ?? 0),
                    ExemptSalariesASign = w2C.Data.Law324A.Difference < 0 ? "-" : "+",
                    ExemptSalariesA = Math.Abs(w2C.Data.Law324A.Difference ?? 0)
                };

            // Order in this list is the order in the file. The initial capacity of three only
            // sizes the list's first buffer; all four records are added.
            var employeeRecords = new List<object>(3) { e0, e1, e2, e3 };

            return employeeRecords;
        }
    }
}
