/*
 * Builds a fixed-layout ASCII correction e-file for a company's W-2C forms and returns it as
 * bytes. Handle loads the company, its preparer and the application year. GetHaciendaEFile then
 * collects records in file order: one SU submitter record, one PA employer record, four employee
 * records per W-2C from GetHaciendaEmployeeRecords, and a closing RFC record with the form count.
 * Forms are read page by page in serial-number order. The PA record's 499-R3 amounts come from two
 * index queries, and its form count is replaced later with the count of printed forms. A
 * FileHelpers MultiRecordEngine writes the whole list in one pass.
 */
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
using RalmeVia.Module.PRPay22.Infrastructure;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers.W2;
using RalmeVia.Module.PRPay22.Models.W2;
using RalmeVia.Utils.Extensions;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas.W2.CreateEfile
{
    /// <summary>
    /// Saga handler whose result is the finished file content as a byte array, read from the
    /// document session and from queries and sagas sent over the Bus.
    /// </summary>
    public class W2CCreateHaciendaEFileSagaHandler : SagaHandler<W2CCreateHaciendaEFileSaga, byte[]>
    {
        /// <summary>
        /// Session given to the constructor; used to load the company and the preparer and to query
        /// the two 499-R3 reducer indexes.
        /// </summary>
        private readonly IDocumentSession _session;

        public W2CCreateHaciendaEFileSagaHandler(IDocumentSession session)
        {
            _session = session;
        }

        /// <summary>
        /// Converts the saga's CompanyId to a document id, loads the company, requires a first date
        /// of operations, and passes the company, its preparer and the application's Year to
        /// GetHaciendaEFile. Failures surface as exceptions whose messages are UI resource keys.
        /// </summary>
        public override byte[] Handle(W2CCreateHaciendaEFileSaga saga)
        {
            // Load takes the document id string, so CompanyId is converted through the session
            // first.
            string id = _session.GetStringId<RalmeVia.Module.PRPay22.Data.Entities.Company>(saga.CompanyId);
            RalmeVia.Module.PRPay22.Data.Entities.Company company = _session.Load<RalmeVia.Module.PRPay22.Data.Entities.Company>(id);

            // Both checks are needed. W2CompanyInfo is read throughout the record builders, and
            // FirstDateOfOperations feeds the PA record's BeginOperationsDate.
            if (company.AnnualInformation.W2CompanyInfo == null || company.AnnualInformation.W2CompanyInfo.FirstDateOfOperations == null)
                throw new Exception("UI_W2C_Message_NoFirstDateOfOperationsError");

            // The application supplies the tax year that goes into the SU record.
            RalmeVia.Module.PRPay22.Data.Entities.Application application = Bus.Query<RalmeVia.Module.PRPay22.Data.Entities.Application>(new ApplicationQuery());
            // The preparer id is stored on the company's W2 info; the preparer's SSN becomes the
            // SU record's SubmitterEin.
            RalmeVia.Module.PRPay22.Data.Entities.Preparer preparer = _session.Load<RalmeVia.Module.PRPay22.Data.Entities.Preparer>(company.AnnualInformation.W2CompanyInfo.Preparer);
            return GetHaciendaEFile(company, preparer, application.Year);
        }

        /// <summary>
        /// Collects every record into resultList in the order the file needs: SU, PA, then E0, E1,
        /// E2 and E3 for each form, then RFC. Only after the loop and the printed-form count does
        /// it serialize the list.
        /// </summary>
        private byte[] GetHaciendaEFile(RalmeVia.Module.PRPay22.Data.Entities.Company company, RalmeVia.Module.PRPay22.Data.Entities.Preparer preparer, string year)
        {
            // Pages are numbered from 1 and advanced after each page is processed.
            int currentPage = 1;
            W2CSearchWithoutReducerQueryResult result;

            List<object> resultList = new List<object>();
            // Counts forms, not records. Three W-2Cs add twelve employee records, and the RFC
            // record reports 3.
            int e0RecordsCount = 0;

            // WriteStream picks each object's layout from its runtime type, so every record type
            // added to resultList must appear in this list.
            MultiRecordEngine engine = new MultiRecordEngine(
                typeof(HaciendaSURecordStructure),
                typeof(HaciendaPARecordStructure),
                typeof(HaciendaE0RecordStructure),
                typeof(HaciendaE1RecordStructure),
                typeof(HaciendaE2RecordStructure),
                typeof(HaciendaE3RecordStructure),
                typeof(HaciendaRFCRecordStructure));

            // The SU record must come first in the file.
            resultList.Add(GetHaciendaSURecord(company, preparer, year));
            // A reference to the PA record is kept so that its TotalW2FormsIn499R3 can be set
            // after the forms are counted.
            HaciendaPARecordStructure paRecord = GetHaciendaPARecord(company);
            resultList.Add(paRecord);

            do
            {
                // Asks for forms that already have a serial number and are not yet printed, sorted
                // by serial number, 1024 per page.
                result = Bus.Query<W2CSearchWithoutReducerQueryResult>(new W2CSearchWithoutReducerQuery()
                {
                    CompanyId = company.Id,
                    OnlyFormsWithSerialNumber = true,
                    PagingModel = new W2PagingModel()
                    {
                        currentPage = currentPage,
                        orderBy = W2SortOptions.SerialNumber.ToString(),
                        status = W2ShowOptions.NotPrinted.ToString(),
                        pageSize = 1024
                    }
                });

                // A reported Total of zero stops the build, so no file is produced without forms.
                if (result.Total == 0)
                    throw new Exception("UI_W2_Message_NoFormsToAddToFile");

                // Each form's records stay together as E0, E1, E2, E3, and forms follow the
                // serial-number order of the query.
                foreach (var form in result.W2Cs)
                {
                    // Order must be maintened
                    resultList.AddRange(GetHaciendaEmployeeRecords(form));
                    e0RecordsCount++;
                }
                // The loop ends on the first page with fewer than 1024 forms. With 1500 forms,
                // page 1 returns 1024 and page 2 returns 476, which ends the loop. With exactly
                // 2048 forms, a third page is requested.
                currentPage++;
            } while (result.W2Cs.Count == 1024);

            // The RFC closing record goes last and holds the number of forms written, not the
            // number of employee records.
            resultList.Add(new HaciendaRFCRecordStructure
            {
                NumberOfE0Records = e0RecordsCount
            });

            // Counts the company's forms with Printed status through a separate saga; only its
            // Total is used.
            W2SearchSagaResult formsPrinted = Bus.Execute<W2SearchSagaResult>(new W2SearchSaga
            {
                CompanyId = company.Id,
                PagingModel = new W2PagingModel
                {
                    status = W2ShowOptions.Printed.ToString()
                }
            });

            // Overwrites the amended-index count set in GetHaciendaPARecord. This runs after the
            // PA record joined resultList and before WriteStream serializes it.
            paRecord.TotalW2FormsIn499R3 = (int)formsPrinted.Total;

            // With ASCII encoding, any character outside the ASCII range is written as a question
            // mark.
            MemoryStream ms = new MemoryStream();
            StreamWriter writer = new StreamWriter(ms, Encoding.ASCII);
            // Writes each object in list order, using the layout of its own record type.
            engine.WriteStream(writer, resultList);
            // Flush moves the writer's buffered text into the stream; without it, ToArray could
            // miss the end of the file. ToArray copies the whole buffer whatever the stream
            // position.
            writer.Flush();
            return ms.ToArray();
        }

        /// <summary>
        /// Builds the submitter record from the company's W2 address and contact and from the
        /// preparer. Text is cleaned of special characters and cut to a width: 57 for the name, 40
        /// for each address line, 27 for the contact name. The ?. guards allow the cleanup helper
        /// to return null before ToUpper.
        /// </summary>
        private object GetHaciendaSURecord(RalmeVia.Module.PRPay22.Data.Entities.Company company, RalmeVia.Module.PRPay22.Data.Entities.Preparer preparer, string year)
        {
            RalmeVia.Module.PRPay22.Data.Entities.CompanyContact w2Contact = company.GetW2Contact(true);
            // The formatted zip is split in two. FormatPostalZip gives the main part, and anything
            // past five characters becomes the extension. A nine-character value 123456789 gives
            // extension 6789; a five-character value gives an empty extension.
            string companyZip = EFileCommon.FormatZip(company.AnnualInformation.W2CompanyInfo.Address.Zip);

            return new HaciendaSURecordStructure()
            {
                TaxYear = year,
                SubmitterEin = preparer.SSN,
                CompanyName = company.Name.ToEfileNoSpecialCharacterOrSymbol(57),
                CompanyAddressLine1 = company.AnnualInformation.W2CompanyInfo.Address.Street.ToEfileNoSpecialCharacterOrSymbol(40)?.ToUpper(),
                CompanyAddressLine2 = company.AnnualInformation.W2CompanyInfo.Address.Urbanization.ToEfileNoSpecialCharacterOrSymbol(40)?.ToUpper(),
                CompanyCity = company.AnnualInformation.W2CompanyInfo.Address.City.ReplaceSpecialCharacters().ToUpper(),
                CompanyState = company.AnnualInformation.W2CompanyInfo.Address.State.ToUpper(),
                CompanyZip = EFileCommon.FormatPostalZip(companyZip),
                CompanyZipExt = companyZip.Length > 5 ? companyZip.Substring(5, companyZip.Length - 5) : string.Empty,
                ContactName = w2Contact.CompleteName.ToEfileNoSpecialCharacterOrSymbol(27),
                ContactPhoneNumber = w2Contact.MainPhone,
                ContactEmail = w2Contact.Email,
                ContactFax = w2Contact.Fax
            };
        }

        /// <summary>
        /// Builds the employer record. It reuses the address and contact data of the SU record and
        /// repeats the mailing address as the physical address. Each 499-R3 amount is the sum of
        /// the two index results for this company.
        /// </summary>
        private HaciendaPARecordStructure GetHaciendaPARecord(RalmeVia.Module.PRPay22.Data.Entities.Company company)
        {
            // Each index is searched for the first result with this company id. Both must exist,
            // or the method throws with a UI resource key.
            H499R3Reducer.Result t499R3Result = _session.Query<H499R3Reducer.Result, H499R3Reducer>().FirstOrDefault(x => x.CompanyId == company.Id);
            H499R3AmendedDifferenceReducer.Result t499R3Amended = _session.Query<H499R3AmendedDifferenceReducer.Result, H499R3AmendedDifferenceReducer>().FirstOrDefault(x => x.CompanyId == company.Id);


            if (t499R3Result == null || t499R3Amended == null)
                throw new Exception("UI_W2_Message_NoW2cIndexError");

            // In this record the contact's full name goes in as stored, without the
            // special-character cleanup used in the SU record.
            RalmeVia.Module.PRPay22.Data.Entities.CompanyContact w2Contact = company.GetW2Contact(true);
            // Split the same way as the SU zip and used for both the postal and the physical zip.
            string employerPostalZip = EFileCommon.FormatZip(company.AnnualInformation.W2CompanyInfo.Address.Zip);

            // Each 499-R3 amount adds the base value and the amended difference, so Wages of
            // 50000.00 with a difference of -1200.00 give 48800.00. The amended indicator is
            // always Y. TotalW2FormsIn499R3 starts as the amended count until GetHaciendaEFile
            // overwrites it.
            return new HaciendaPARecordStructure()
            {
                EmployerEin = company.EIN,
                EmployerName = company.Name.ToEfileNoSpecialCharacterOrSymbol(57)?.ToUpper(),
                EmployerPostalAddressLine1 = company.AnnualInformation.W2CompanyInfo.Address.Street.ToEfileNoSpecialCharacterOrSymbol(40)?.ToUpper(),
                EmployerPostalAddressLine2 = company.AnnualInformation.W2CompanyInfo.Address.Urbanization.ToEfileNoSpecialCharacterOrSymbol(40)?.ToUpper(),
                EmployerPostalCity = company.AnnualInformation.W2CompanyInfo.Address.City.ReplaceSpecialCharacters().ToUpper(),
                EmployerPostalState = company.AnnualInformation.W2CompanyInfo.Address.State.ToUpper(),
                EmployerPostalZip = EFileCommon.FormatPostalZip(employerPostalZip),
                EmployerPostalZipExt = employerPostalZip.Length > 5 ? employerPostalZip.Substring(5, employerPostalZip.Length - 5) : string.Empty,
                ContactName = w2Contact.CompleteName,
                Phone = w2Contact.MainPhone,
                BeginOperationsDate = company.AnnualInformation.W2CompanyInfo.FirstDateOfOperations,
                CeaseOperationsDate = company.AnnualInformation.W2CompanyInfo.OperationsCeaseDate,
                EmployerPhysicalAddressLine1 = company.AnnualInformation.W2CompanyInfo.Address.Street.ToEfileNoSpecialCharacterOrSymbol(40)?.ToUpper(),
                EmployerPhysicalAddressLine2 = company.AnnualInformation.W2CompanyInfo.Address.Urbanization.ToEfileNoSpecialCharacterOrSymbol(40)?.ToUpper(),
                EmployerPhysicalCity = company.AnnualInformation.W2CompanyInfo.Address.City.ReplaceSpecialCharacters().ToUpper(),
                EmployerPhysicalState = company.AnnualInformation.W2CompanyInfo.Address.State.ToUpper(),
                EmployerPhysicalZip = EFileCommon.FormatPostalZip(employerPostalZip),
                EmployerPhysicalZipExt = employerPostalZip.Length > 5 ? employerPostalZip.Substring(5, employerPostalZip.Length - 5) : string.Empty,
                ContactEmail = w2Contact.Email,
                // 499-R3
                Amended499R3Indicator = "Y",
                Wages499R3 = t499R3Result.Wages + t499R3Amended.Wages,
                Commissions499R3 = t499R3Result.Commissions + t499R3Amended.Commissions,
                Allowances499R3 = t499R3Result.Allowances + t499R3Amended.Allowances,
                Tips499R3 = t499R3Result.Tips + t499R3Amended.Tips,
                Total499R3 = t499R3Result.Total + t499R3Amended.Total,
                Reimbursement499R3 = t499R3Result.Reimbursement + t499R3Amended.Reimbursement,
                Withholding499R3 = t499R3Result.Withholding + t499R3Amended.Withholding,
                Retirement499R3 = t499R3Result.OtherRetirement + t499R3Amended.OtherRetirement,
                Coda499R3 = t499R3Result.CODA401K + t499R3Amended.CODA401K,
                ExemptSalaries499R3 = t499R3Result.Law324 + t499R3Amended.Law324,
                SavingProgram499R3 = t499R3Result.SavingProgram + t499R3Amended.SavingProgram,
                TotalW2FormsIn499R3 = t499R3Amended.Count // It is replaced with printed forms.
            };
        }

        /// <summary>
        /// Turns one W-2C into four records: E0 for identity, address and checkboxes, E1 for
        /// original amounts, E2 for corrected amounts and E3 for signed differences. It first
        /// checks the 401K CODA amounts against the plan maximum.
        /// </summary>
        private List<object> GetHaciendaEmployeeRecords(RalmeVia.Module.PRPay22.Data.Entities.W2C w2C)
        {
            // ApplicationCreateSaga runs once for each form, and its payroll values supply the
            // CODA maximum.
            var sagaResult = Bus.Execute<RalmeVia.Module.PRPay22.Data.Entities.Application>(
                    new ApplicationCreateSaga()
                );
            int codaMaxAmount = sagaResult.Payroll.Values.CODAPlansMaximumAmount;

            // Validating
            if (w2C.Data.CODA401K.OriginalAmount > codaMaxAmount ||
               w2C.Data.CODA401K.CorrectAmount > codaMaxAmount)
            {
                // An original or corrected CODA amount above the maximum rejects the whole file. A
                // missing corrected amount compares as false and passes.
                throw new Exception("UI_W2C_Message_CodaPlansExceedAmount");
            }

            // The zip is split like the employer zip. For a foreign address, the same formatted
            // zip also fills ForeignPostalCode, the city value goes to ForeignState and the state
            // value to CountryCode; otherwise those three stay empty. The corrected birth date is
            // written as yyyyMMdd, or left empty when missing.
            string employeeZip = EFileCommon.FormatZip(w2C.Data.EmployeeAddress.Zip);

            // An Incorrect identity field holds the original value only when a corrected value
            // exists, and each Correct field falls back to the original. With a corrected last
            // name De Jesus, LastNameCorrect becomes De-Jesus, because spaces left after the
            // 20-character cleanup turn into hyphens. Checkbox flags become 1 or empty.
            // OthersSelection is dropped when blank or 0, and the Others text is kept only for
            // selection 4. Hours worked lose the decimal point and are padded to six digits, so
            // 40.5 becomes 000405; without direct employment they are 000000.
            HaciendaE0RecordStructure e0Record = new HaciendaE0RecordStructure()
            {
                SocialSecurityNumberIncorrect = !string.IsNullOrWhiteSpace(w2C.Data.CorrectEmployeeSocialSecurity) ? w2C.Data.OriginalEmployeeSocialSecurity : string.Empty,
                FirstNameIncorrect = !string.IsNullOrWhiteSpace(w2C.Data.CorrectEmployeeFirstName) ? w2C.Data.OriginalEmployeeFirstName.ToEfileNoSpecialCharacterOrSymbol(15) : string.Empty,
                MiddleNameIncorrect = !string.IsNullOrWhiteSpace(w2C.Data.CorrectEmployeeMiddleName) ? w2C.Data.OriginalEmployeeMiddleName.ToEfileNoSpecialCharacterOrSymbol(15) : string.Empty,
                LastNameIncorrect = !string.IsNullOrWhiteSpace(w2C.Data.CorrectEmployeeLastName) ? w2C.Data.OriginalEmployeeLastName.ToEfileNoSpecialCharacterOrSymbol(20).Replace(' ', '-') : string.Empty,
                SocialSecurityNumberCorrect = !string.IsNullOrWhiteSpace(w2C.Data.CorrectEmployeeSocialSecurity) ? w2C.Data.CorrectEmployeeSocialSecurity : w2C.Data.OriginalEmployeeSocialSecurity,
                FirstNameCorrect = !string.IsNullOrWhiteSpace(w2C.Data.CorrectEmployeeFirstName) ? w2C.Data.CorrectEmployeeFirstName.ToEfileNoSpecialCharacterOrSymbol(15) : w2C.Data.OriginalEmployeeFirstName.ToEfileNoSpecialCharacterOrSymbol(15),
                MiddleNameCorrect = !string.IsNullOrWhiteSpace(w2C.Data.CorrectEmployeeMiddleName) ? w2C.Data.CorrectEmployeeMiddleName.ToEfileNoSpecialCharacterOrSymbol(15) : w2C.Data.OriginalEmployeeMiddleName.ToEfileNoSpecialCharacterOrSymbol(15),
                LastNameCorrect = !string.IsNullOrWhiteSpace(w2C.Data.CorrectEmployeeLastName) ? w2C.Data.CorrectEmployeeLastName.ToEfileNoSpecialCharacterOrSymbol(20).Replace(' ', '-') : w2C.Data.OriginalEmployeeLastName.ToEfileNoSpecialCharacterOrSymbol(20).Replace(' ', '-'),
                AddressLine1 = w2C.Data.EmployeeAddress.Street.ToEfileNoSpecialCharacterOrSymbol(40)?.ToUpper(),
                AddressLine2 = w2C.Data.EmployeeAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(40)?.ToUpper(),
                City = w2C.Data.EmployeeAddress.City.ReplaceSpecialCharacters().ToUpper(),
                State = w2C.Data.EmployeeAddress.State.ToUpper(),
                ZipCode = EFileCommon.FormatPostalZip(employeeZip),
                ZipCodeExt = employeeZip.Length > 5 ? employeeZip.Substring(5, employeeZip.Length - 5) : string.Empty,
                HealthProfessionalsUnderCC2001 = w2C.Data.RemunerationPayments.HealthProfessionalsUnderCC2001 ? "1" : string.Empty,
                ForeignState = w2C.Data.EmployeeAddress.IsForeign ? w2C.Data.EmployeeAddress.City.ReplaceSpecialCharacters().ToUpper() : string.Empty,
                ForeignPostalCode = w2C.Data.EmployeeAddress.IsForeign ? EFileCommon.FormatPostalZip(employeeZip) : string.Empty,
                CountryCode = w2C.Data.EmployeeAddress.IsForeign ? w2C.Data.EmployeeAddress.State.ToUpper() : string.Empty,
                ReasonForChange = w2C.ReasonForChange,
                ControlNumber = w2C.SerialNumber,
                ControlNumberOfOriginalW2 = w2C.OriginalSerialNumber,
                DateOfBirth = w2C.Data.CorrectEmployeeBirthDate?.ToString("yyyyMMdd") ?? string.Empty,
                ServicesRenderedQualifiedPhysicianAct142017 = w2C.Data.RemunerationPayments.ServicesRenderedQualifiedPhysicianAct142017 ? "1" : string.Empty,
                DomesticServices = w2C.Data.RemunerationPayments.DomesticServices ? "1" : string.Empty,
                OthersSelection = !string.IsNullOrWhiteSpace(w2C.Data.RemunerationPayments.OthersSelection) && w2C.Data.RemunerationPayments.OthersSelection != "0" ? w2C.Data.RemunerationPayments.OthersSelection : string.Empty,
                Others = (!string.IsNullOrWhiteSpace(w2C.Data.RemunerationPayments.OthersSelection) && w2C.Data.RemunerationPayments.OthersSelection == "4") ? w2C.Data.RemunerationPayments.Others.ToEfileNoSpecialCharacterOrSymbol(40) : string.Empty,
                ServicesRenderedInAgriculturalLabor = w2C.Data.RemunerationPayments.ServicesRenderedInAgriculturalLabor ? "1" : string.Empty,
                ServicesRenderedByMinisterOrMemberOfReligiousOrder = w2C.Data.RemunerationPayments.ServicesRenderedByMinisterOrMemberOfReligiousOrder ? "1" : string.Empty,
                DirectEmployment = w2C.Data.RemunerationPayments.DirectEmployment ? "1" : string.Empty,
                DirectEmploymentEIN = w2C.Data.RemunerationPayments.DirectEmployment ? w2C.Data.RemunerationPayments.EIN : string.Empty,
                DirectEmploymentHoursWorked = w2C.Data.RemunerationPayments.DirectEmployment ? w2C.Data.RemunerationPayments.HoursWorked.ToString().Replace(".".ToString(), string.Empty).PadLeft(6, '0') : "000000"
            };

            // E1 copies the original amount of each box and the original exempt salary codes.
            HaciendaE1RecordStructure e1Record = new HaciendaE1RecordStructure()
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
                ExemptSalaryCodeA = w2C.Data.OriginalExemptSalaryCodeA,
                ExemptSalariesB = w2C.Data.Law324B.OriginalAmount,
                ExemptSalaryCodeB = w2C.Data.OriginalExemptSalaryCodeB,
            };

            // E2 copies the corrected amounts, writing 0 where none was entered, and the corrected
            // exempt salary codes as they are.
            HaciendaE2RecordStructure e2Record = new HaciendaE2RecordStructure()
            {
                WagesSubjectToPRTax = w2C.Data.Wages.CorrectAmount ?? 0,
                CommissionsSubjectToPRTax = w2C.Data.Commissions.CorrectAmount ?? 0,
                AllowancesSubjectToPRTax = w2C.Data.Allowances.CorrectAmount ?? 0,
                TipsSubjectToPRTax = w2C.Data.Tips.CorrectAmount ?? 0,
                TotalSubjectToPRTax = w2C.Data.Total.CorrectAmount ?? 0,
                ReimbursementSubjectToPRTax = w2C.Data.Reimbursement.CorrectAmount ?? 0,
                PRTaxWithheld = w2C.Data.Withholding.CorrectAmount ?? 0,
                RetirementFundContributions = w2C.Data.OtherRetirement.CorrectAmount ?? 0,
                CodaPlans = w2C.Data.CODA401K.CorrectAmount ?? 0,
                ExemptSalaries = w2C.Data.Law324.CorrectAmount ?? 0,
                SocialSecurityWages = w2C.Data.SocialSecurityWages.CorrectAmount ?? 0,
                SSTaxWithheld = w2C.Data.SocialSecurity.CorrectAmount ?? 0,
                MedicareWages = w2C.Data.MedicareWages.CorrectAmount ?? 0,
                MCTaxWithheld = w2C.Data.Medicare.CorrectAmount ?? 0,
                SocialSecurityTips = w2C.Data.SSTips.CorrectAmount ?? 0,
                UncollectedSSTaxOnTips = w2C.Data.UncollectedSSTaxTips.CorrectAmount ?? 0,
                UncollectedMCTaxOnTips = w2C.Data.UncollectedMCTaxTips.CorrectAmount ?? 0,
                HealthPlan = w2C.Data.HealthPlan.CorrectAmount ?? 0,
                CharitableContributions = w2C.Data.CharityContribution.CorrectAmount ?? 0,
                SavingProgram = w2C.Data.SavingProgram.CorrectAmount ?? 0,
                ExemptSalaryCode = w2C.Data.CorrectExemptSalaryCode,
                ExemptSalariesA = w2C.Data.Law324A.CorrectAmount ?? 0,
                ExemptSalaryCodeA = w2C.Data.CorrectExemptSalaryCodeA,
                ExemptSalariesB = w2C.Data.Law324B.CorrectAmount ?? 0,
                ExemptSalaryCodeB = w2C.Data.CorrectExemptSalaryCodeB,
            };

            // E3 splits each box's difference into a sign character and a size. A difference of
            // -150.25 gives - and 150.25, while zero or a missing difference gives + and 0.
            HaciendaE3RecordStructure e3Record = new HaciendaE3RecordStructure()
            {
                WagesSubjectToPRTaxSign = (w2C.Data.Wages.Difference ?? 0) < 0 ? "-" : "+",
                WagesSubjectToPRTax = Math.Abs((w2C.Data.Wages.Difference ?? 0)),

                CommissionsSubjectToPRTaxSign = (w2C.Data.Commissions.Difference ?? 0) < 0 ? "-" : "+",
                CommissionsSubjectToPRTax = Math.Abs((w2C.Data.Commissions.Difference ?? 0)),

                AllowancesSubjectToPRTaxSign = (w2C.Data.Allowances.Difference ?? 0) < 0 ? "-" : "+",
                AllowancesSubjectToPRTax = Math.Abs((w2C.Data.Allowances.Difference ?? 0)),

                TipsSubjectToPRTaxSign = (w2C.Data.Tips.Difference ?? 0) < 0 ? "-" : "+",
                TipsSubjectToPRTax = Math.Abs((w2C.Data.Tips.Difference ?? 0)),

                TotalSubjectToPRTaxSign = (w2C.Data.Total.Difference ?? 0) < 0 ? "-" : "+",
                TotalSubjectToPRTax = Math.Abs((w2C.Data.Total.Difference ?? 0)),

                ReimbursementSubjectToPRTaxSign = (w2C.Data.Reimbursement.Difference ?? 0) < 0 ? "-" : "+",
                ReimbursementSubjectToPRTax = Math.Abs((w2C.Data.Reimbursement.Difference ?? 0)),

                PRTaxWithheld = Math.Abs((w2C.Data.Withholding.Difference ?? 0)),
                PRTaxWithheldSign = (w2C.Data.Withholding.Difference ?? 0) < 0 ? "-" : "+",

                RetirementSign = (w2C.Data.OtherRetirement.Difference ?? 0) < 0 ? "-" : "+",
                RetirementFundContributions = Math.Abs((w2C.Data.OtherRetirement.Difference ?? 0)),

                CodaPlansSign = (w2C.Data.CODA401K.Difference ?? 0) < 0 ? "-" : "+",
                CodaPlans = Math.Abs((w2C.Data.CODA401K.Difference ?? 0)),

                ExemptSalariesSign = (w2C.Data.Law324.Difference ?? 0) < 0 ? "-" : "+",
                ExemptSalaries = Math.Abs((w2C.Data.Law324.Difference ?? 0)),

                SocialSecurityWagesSign = (w2C.Data.SocialSecurityWages.Difference ?? 0) < 0 ? "-" : "+",
                SocialSecurityWages = Math.Abs((w2C.Data.SocialSecurityWages.Difference ?? 0)),

                SSTaxWithheldSign = (w2C.Data.SocialSecurity.Difference ?? 0) < 0 ? "-" : "+",
                SSTaxWithheld = Math.Abs((w2C.Data.SocialSecurity.Difference ?? 0)),

                MedicareWagesSign = (w2C.Data.MedicareWages.Difference ?? 0) < 0 ? "-" : "+",
                MedicareWages = Math.Abs((w2C.Data.MedicareWages.Difference ?? 0)),

                MXTaxWithheldSign = (w2C.Data.Medicare.Difference ?? 0) < 0 ? "-" : "+",
                MCTaxWithheld = Math.Abs((w2C.Data.Medicare.Difference ?? 0)),

                SocialSecurityTipsSign = (w2C.Data.SSTips.Difference ?? 0) < 0 ? "-" : "+",
                SocialSecurityTips = Math.Abs((w2C.Data.SSTips.Difference ?? 0)),

                UncollectedSSTaxOnTipsSign = (w2C.Data.UncollectedSSTaxTips.Difference ?? 0) < 0 ? "-" : "+",
                UncollectedSSTaxOnTips = Math.Abs((w2C.Data.UncollectedSSTaxTips.Difference ?? 0)),

                UncollectedMCTaxOnTipsSign = (w2C.Data.UncollectedMCTaxTips.Difference ?? 0) < 0 ? "-" : "+",
                UncollectedMCTaxOnTips = Math.Abs((w2C.Data.UncollectedMCTaxTips.Difference ?? 0)),

                HealthPlanSign = (w2C.Data.HealthPlan.Difference ?? 0) < 0 ? "-" : "+",
                HealthPlan = Math.Abs((w2C.Data.HealthPlan.Difference ?? 0)),

                CharitableContributionsSign = (w2C.Data.CharityContribution.Difference ?? 0) < 0 ? "-" : "+",
                CharitableContributions = Math.Abs((w2C.Data.CharityContribution.Difference ?? 0)),

                SavingsProgramSign = (w2C.Data.SavingProgram.Difference ?? 0) < 0 ? "-" : "+",
                SavingProgram = Math.Abs((w2C.Data.SavingProgram.Difference ?? 0)),

                ExemptSalariesASign = (w2C.Data.Law324A.Difference ?? 0) < 0 ? "-" : "+",
                ExemptSalariesA = Math.Abs((w2C.Data.Law324A.Difference ?? 0)),

                ExemptSalariesBSign = (w2C.Data.Law324B.Difference ?? 0) < 0 ? "-" : "+",
                ExemptSalariesB = Math.Abs((w2C.Data.Law324B.Difference ?? 0))
            };

            // The four records are returned in E0, E1, E2, E3 order, which GetHaciendaEFile adds
            // to the file unchanged.
            return new List<object>(3)
            {
                e0Record,
                e1Record,
                e2Record,
                e3Record
            };
        }
    }
}
