/*
 * Builds a W-2 electronic filing as an ASCII byte array, in either the IRS or the Hacienda layout
 * chosen by the saga's EFileType. Handle adds records to one ordered list: first a submitter RA
 * record and an employer RE record. Next come three records (RW, RO, RS) for each W-2 form, read
 * page by page in serial-number order. Last come the RT, RU, RV and RF footer records. While forms
 * are read, SummarizeW2 adds each form's amounts into one running W2 whose totals feed the
 * footers, and a counter of built forms supplies the footer record counts. A FileHelpers
 * multi-record engine, set up with the nine record types of the chosen layout, writes the list in
 * order.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using FileHelpers;
using Newtonsoft.Json.Linq;
using Raven.Client;
using simplyCQRS.Saga;
using simplyCQRS;
using RalmeVia.Data;
using RalmeVia.Utils.Extensions;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers.W2;
using RalmeVia.Module.PRPay22.Models.W2;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas.W2.CreateEfile
{
    using W2 = RalmeVia.Module.PRPay22.Data.Entities.W2;

    /// <summary>
    /// Answers a W2CreateEFileSaga with the finished file bytes. Bus, used for the application and
    /// W-2 queries, comes from the SagaHandler base.
    /// </summary>
    public class W2CreateEFileSagaHandler : SagaHandler<W2CreateEFileSaga, byte[]>
    {
        /// <summary>
        /// RavenDB session that loads the company and preparer documents, both in Handle and again
        /// inside GetIRSRARecord.
        /// </summary>
        private readonly IDocumentSession _session;

        public W2CreateEFileSagaHandler(IDocumentSession session)
        {
            _session = session;
        }

        #region -Handle

        /// <summary>
        /// Returns the whole file, or throws with a message key. It throws when a page of forms
        /// reports Total 0, or when any form's records failed to build.
        /// </summary>
        public override byte[] Handle(W2CreateEFileSaga saga)
        {
            // Company
            var companyId = _session.GetStringId<Company>(saga.CompanyId);
            // Load returns null for a key it cannot find, and every step below reads company
            // directly, so the saga's CompanyId must refer to an existing company.
            var company = _session.Load<Company>(companyId);

            // Application
            var app = Bus.Query<Application>(new ApplicationQuery());

            // Get the Preparer
            var preparer = _session.Load<Preparer>(company.AnnualInformation.W2CompanyInfo.Preparer);

            // Forms data
            var page = 1;
            // Declared outside the loop because the do-while condition reads the last page
            // fetched.
            W2SearchQueryResult queryResult;
            // Holds record objects of the chosen layout; list order is the order of lines in the
            // written file.
            var EFileContents = new List<object>();
            // Counts forms whose records were built; it becomes the RW, RO and RF record counts in
            // the footers.
            var analized = 0;
            // Fresh W2 that serves as the accumulator; SummarizeW2 adds every form's amounts into
            // its Data.
            var totalSummary = new W2 { Data = new W2Data() };

            // EFile Engine
            var engine = saga.EFileType == W2EFileType.IRS
                ? new MultiRecordEngine(
                    typeof(Data.FileStructure.W2Form.IRSRARecordStructure),
                    typeof(Data.FileStructure.W2Form.IRSRERecordStructure),
                    typeof(Data.FileStructure.W2Form.IRSRWRecordStructure),
                    typeof(Data.FileStructure.W2Form.IRSRORecordStructure),
                    typeof(Data.FileStructure.W2Form.IRSRSRecordStructure),
                    typeof(Data.FileStructure.W2Form.IRSRTRecordStructure),
                    typeof(Data.FileStructure.W2Form.IRSRURecordStructure),
                    typeof(Data.FileStructure.W2Form.IRSRVRecordStructure),
                    typeof(Data.FileStructure.W2Form.IRSRFRecordStructure)
                )
                : new MultiRecordEngine(
                    typeof(Data.FileStructure.W2Form.HaciendaRARecordStructure),
                    typeof(Data.FileStructure.W2Form.HaciendaRERecordStructure),
                    typeof(Data.FileStructure.W2Form.HaciendaRWRecordStructure),
                    typeof(Data.FileStructure.W2Form.HaciendaRORecordStructure),
                    typeof(Data.FileStructure.W2Form.HaciendaRSRecordStructure),
                    typeof(Data.FileStructure.W2Form.HaciendaRTRecordStructure),
                    typeof(Data.FileStructure.W2Form.HaciendaRURecordStructure),
                    typeof(Data.FileStructure.W2Form.HaciendaRVRecordStructure),
                    typeof(Data.FileStructure.W2Form.HaciendaRFRecordStructure)
                );

            // Add W2save common header for IRS and Hacienda
            EFileContents.Add(saga.EFileType == W2EFileType.IRS
                                  ? GetIRSRARecord(company, saga.ResubmitNumber)
                                  : GetHaciendaRARecord(company, preparer, saga.ResubmitNumber));

            // Add employer record for IRS and Hacienda
            EFileContents.Add(saga.EFileType == W2EFileType.IRS ? GetIRSRERecord(company, app.Year) : GetHaciendaRERecord(company, app.Year));

            // Forms paging
            var missingData = new List<string>();
            // Runs at least once and asks for another page only when the last one came back full.
            // For example, 2050 forms come back as pages of 1024, 1024 and 2, so three queries are
            // made.
            do
            {
                // Query forms
                queryResult = Bus.Query<W2SearchQueryResult>(new W2SearchQuery
                {
                    CompanyId = company.Id,
                    OnlyFormsWithSerialNumber = true,
                    PagingModel = new W2PagingModel
                    {
                        currentPage = page,
                        orderBy = W2SortOptions.SerialNumber.ToString(),
                        status = "All",
                        pageSize = 1024
                    }
                });

                // Checked on every page, not only the first; the thrown text is a message key, not
                // a sentence.
                if (queryResult.Total == 0)
                    throw new System.Exception("UI_W2_Message_NoFormsToAddToFile");

                // W2save each W2 forms
                foreach (var form in queryResult.W2S)
                {
                    // Any exception while summing or building one form is caught so the loop can
                    // go on and report every failing employee at once. The failing form's amounts
                    // may already be in totalSummary, but the file is refused whenever the list is
                    // not empty, so those totals are never written.
                    try
                    {
                        // SummarizeW2 changes totalSummary in place and returns the same instance,
                        // so this assignment keeps the reference unchanged.
                        totalSummary = SummarizeW2(totalSummary, form);
                        // The builders return a complete list, and AddRange runs only after that,
                        // so a form that throws adds none of its records.
                        EFileContents.AddRange(saga.EFileType == W2EFileType.IRS ? GetIRSEmployeeRecords(form) : GetHaciendaEmployeeRecords(company, form, preparer));
                        // Incremented only after both steps succeed, so it equals the number of
                        // forms whose RW, RO and RS records are in the list.
                        analized++;
                    }
                    catch (System.Exception)
                    {
                        // The employee is identified as "First Last" in the list passed to
                        // W2MissingDataException.
                        missingData.Add(string.Format("{0} {1}", form.Data.EmployeeFirstName, form.Data.EmployeeLastName));
                    }
                }

                // Page numbers start at 1 and advance once per query.
                page++;
            }
            while (queryResult.W2S.Count == 1024);

            // Missing data exception
            if (missingData.Count > 0)
                throw new Utils.Exceptions.W2MissingDataException(missingData, "UI_W2_Message_MissingData");

            // Add W2save common footer for IRS and Hacienda
            EFileContents.AddRange(saga.EFileType == W2EFileType.IRS ? GetIRSFooterRecords(totalSummary, analized) : GetHaciendaFooterRecords(company, totalSummary, analized));

            // Write it to file
            var result = new MemoryStream();

            // Encoding.ASCII writes any character outside ASCII as '?', so name and address text
            // reaches the file only through ReplaceSpecialCharacters or ToEfileStreetAddressLine.
            var sw = new StreamWriter(result, Encoding.ASCII);
            // The engine writes each object with the layout of its runtime type, in list order:
            // RA, RE, the RW/RO/RS triples, then RT, RU, RV, RF.
            engine.WriteStream(sw, EFileContents);
            // StreamWriter buffers its output; without this flush the last records would be
            // missing from the MemoryStream when it is copied.
            sw.Flush();

            // ToArray copies every byte written, whatever the stream's current position.
            return result.ToArray();
        }

        #endregion -Handle

        #region -IRS Records
        /// <summary>
        /// Builds the IRS submitter record from the preparer, the company's W-2 address and the W-2
        /// contact. Unlike the Hacienda version, it loads the preparer itself through the session
        /// instead of taking it as a parameter.
        /// </summary>
        private object GetIRSRARecord(Company company, string resubmitId)
        {
            // Get the Preparer (Physical Address for prep, Physical address for Contact...)
            var preparer = _session.Load<Preparer>(company.AnnualInformation.W2CompanyInfo.Preparer);

            // Employer Contact
            var contact = MiscHelpers.GetW2Contact(company, true);

            var rA = new Data.FileStructure.W2Form.IRSRARecordStructure();

            // Company Information
            rA.SubmitterEmployerEin = preparer.SSN;
            // The submitter EIN field receives the preparer's SSN, and the user id receives the
            // preparer's SSAPIN.
            rA.UserId = preparer.PINS.SSAPIN;
            // A non-blank resubmission id marks the file as a resubmission ("1"); null or
            // whitespace gives "0". A null id is written as an empty string.
            rA.ResubIndicator = string.IsNullOrWhiteSpace(resubmitId) ? "0" : "1";
            rA.ResubWageFileId = resubmitId ?? string.Empty;
            // The company name is cleaned with ReplaceSpecialCharacters and upper-cased here;
            // GetIRSRERecord writes the name without ToUpper.
            rA.CompanyName = company.Name.ReplaceSpecialCharacters().ToUpper();

            // A blank zip becomes "00000". Otherwise the zip is trimmed and left-padded to 5
            // digits, so "925" becomes "00925" and "009251234" keeps its length. The first five
            // characters then form the zip, and anything after them forms the extension.
            var comZip = string.IsNullOrWhiteSpace(company.AnnualInformation.W2CompanyInfo.Address.Zip) ? string.Empty.PadLeft(5, '0') : company.AnnualInformation.W2CompanyInfo.Address.Zip.Trim().PadLeft(5, '0');
            // ToEfileStreetAddressLine may yield null, and the null-conditional keeps that null
            // instead of calling ToUpper on it.
            rA.CompanyAddressLine1 = company.AnnualInformation.W2CompanyInfo.Address.Street.ToEfileStreetAddressLine()?.ToUpper();
            rA.CompanyAddressLine2 = company.AnnualInformation.W2CompanyInfo.Address.Urbanization.ToEfileStreetAddressLine()?.ToUpper();
            rA.CompanyCity = company.AnnualInformation.W2CompanyInfo.Address.City.ReplaceSpecialCharacters().ToUpper();
            rA.CompanyState = company.AnnualInformation.W2CompanyInfo.Address.State.ToUpper();
            rA.CompanyZip = comZip.Substring(0, 5);
            // For "009251234" the extension is "1234"; for a five-character zip it is empty.
            rA.CompanyZipExt = comZip.Length > 5 ? comZip.Substring(5, comZip.Length - 5) : string.Empty;

            // Prep Information
            rA.SubmitterName = string.Format("{0} {1}{2}{3}",
                                             preparer.FirstName.ReplaceSpecialCharacters().ToUpper(), preparer.LastName.ReplaceSpecialCharacters().ToUpper(),
                                             !string.IsNullOrWhiteSpace(preparer.SecondLastName) ? "-" : string.Empty,
                                             !string.IsNullOrWhiteSpace(preparer.SecondLastName) ? preparer.SecondLastName.ReplaceSpecialCharacters().ToUpper() : string.Empty);
            // The preparer's physical-address zip follows the same pad-and-split rule as the
            // company zip.
            var precZip = string.IsNullOrWhiteSpace(preparer.PINS.PhysicalAddress.Zip) ? string.Empty.PadLeft(5, '0') : preparer.PINS.PhysicalAddress.Zip.Trim().PadLeft(5, '0');
            rA.SubmitterAddressLine1 = preparer.PINS.PhysicalAddress.Street.ToEfileStreetAddressLine()?.ToUpper();
            rA.SubmitterAddressLine2 = preparer.PINS.PhysicalAddress.Urbanization.ToEfileStreetAddressLine()?.ToUpper();
            // Unlike the company fields, the submitter city and state are not upper-cased and keep
            // their stored casing.
            rA.SubmitterCity = preparer.PINS.PhysicalAddress.City.ReplaceSpecialCharacters();
            rA.SubmitterState = preparer.PINS.PhysicalAddress.State;
            rA.SubmitterZipCode = precZip.Substring(0, 5);
            rA.SubmitterZipCodeExt = precZip.Length > 5 ? precZip.Substring(5, precZip.Length - 5) : string.Empty;

            // Contact Information
            rA.ContactName = contact.CompleteName.ReplaceSpecialCharacters();
            // Phone, email and fax are copied as stored in the contact, with no cleaning or case
            // change.
            rA.ContactPhoneNumber = contact.MainPhone;
            rA.ContactEmail = contact.Email;
            rA.ContactFax = contact.Fax;

            // Returned as object so it can join the mixed-type list the engine writes.
            return rA;
        }

        /// <summary>
        /// Builds the IRS employer record. The tax year comes from the application, and the
        /// termination flag is "1" whenever the company has an operations cease date.
        /// </summary>
        private object GetIRSRERecord(Company company, string year)
        {
            // Employer Contact
            var contact = MiscHelpers.GetW2Contact(company, true);

            var rE = new Data.FileStructure.W2Form.IRSRERecordStructure { TaxYear = year, EmployerEin = company.EIN };

            // Company Information
            rE.TerminatingBusinessIndicator = company.AnnualInformation.W2CompanyInfo.OperationsCeaseDate.HasValue ? "1" : "0";
            // The IRS employer record also carries the other-EIN value, which the Hacienda RE
            // record does not set.
            rE.OtherEinUsedThisYear = company.AnnualInformation.IRSDepartment.OtherEINUsed;
            // The employer name here keeps its casing, while the RA record upper-cases the same
            // name.
            rE.EmployerName = company.Name.ReplaceSpecialCharacters();
            var comZip = string.IsNullOrWhiteSpace(company.AnnualInformation.W2CompanyInfo.Address.Zip) ? string.Empty.PadLeft(5, '0') : company.AnnualInformation.W2CompanyInfo.Address.Zip.Trim().PadLeft(5, '0');
            rE.EmployerAddressLine1 = company.AnnualInformation.W2CompanyInfo.Address.Street.ToEfileStreetAddressLine()?.ToUpper();
            rE.EmployerAddressLine2 = company.AnnualInformation.W2CompanyInfo.Address.Urbanization.ToEfileStreetAddressLine()?.ToUpper();
            rE.EmployerCity = company.AnnualInformation.W2CompanyInfo.Address.City.ReplaceSpecialCharacters().ToUpper();
            rE.EmployerState = company.AnnualInformation.W2CompanyInfo.Address.State.ToUpper();
            rE.EmployerZip = comZip.Substring(0, 5);
            rE.EmployerZipExt = comZip.Length > 5 ? comZip.Substring(5, comZip.Length - 5) : string.Empty;
            // EmploymentCode is read without a null check, so every company filed must have one
            // set.
            rE.EmploymentCode = company.AnnualInformation.IRSDepartment.EmploymentCode.ToUpper();
            // The boolean is written as the text "1" or "0".
            rE.ThirdPartySickPayIndicator = company.AnnualInformation.IRSDepartment.ThirdPartySickPayIndicator ? "1" : "0";

            // Contact Information
            rE.EmployerContactName = contact.CompleteName.ReplaceSpecialCharacters();
            // Same contact as the RA record, loaded again by a separate GetW2Contact call.
            rE.EmployerContactPhoneNumber = contact.MainPhone;
            rE.EmployerContactFaxNumber = contact.Fax;
            rE.EmployerContactEmail = contact.Email;

            return rE;
        }

        /// <summary>
        /// Returns the three IRS records for one form, in the order RW, RO, RS. Handle appends them
        /// as one block, so each employee's records stay together in the file.
        /// </summary>
        private List<object> GetIRSEmployeeRecords(W2 w2)
        {
            var ret = new List<object>(3);
            var rW = new Data.FileStructure.W2Form.IRSRWRecordStructure();
            var rO = new Data.FileStructure.W2Form.IRSRORecordStructure();
            var rS = new Data.FileStructure.W2Form.IRSRSRecordStructure();

            // Employee Personal information
            rW.SocialSecurityNumber = w2.Data.EmployeeSocialSecurity;
            rW.FirstName = w2.Data.EmployeeFirstName.ReplaceSpecialCharacters().ToUpper();
            rW.MiddleName = w2.Data.EmployeeMiddleName.ReplaceSpecialCharacters().ToUpper();
            // Spaces in the last name become hyphens after cleaning, so "a b" is written as "A-B".
            rW.LastName = w2.Data.EmployeeLastName.ReplaceSpecialCharacters().Replace(' ', '-').ToUpper();
            rW.AddressLine1 = w2.Data.EmployeeAddress.Street.ToEfileStreetAddressLine()?.ToUpper();
            rW.AddressLine2 = w2.Data.EmployeeAddress.Urbanization.ToEfileStreetAddressLine()?.ToUpper();
            rW.City = w2.Data.EmployeeAddress.City.ReplaceSpecialCharacters().ToUpper();
            rW.State = w2.Data.EmployeeAddress.State.ToUpper();
            var emplZip = string.IsNullOrWhiteSpace(w2.Data.EmployeeAddress.Zip) ? string.Empty.PadLeft(5, '0') : w2.Data.EmployeeAddress.Zip.Trim().PadLeft(5, '0');
            rW.ZipCode = emplZip.Substring(0, 5);
            rW.ZipCodeExt = emplZip.Length > 5 ? emplZip.Substring(5, emplZip.Length - 5) : string.Empty;

            // Amounts
            rW.SocialSecurityWages = w2.Data.SocialSecurityWages;
            rW.SocialSecurityTaxWithheld = w2.Data.SocialSecurity;
            rW.MedicareWagesAndTips = w2.Data.MedicareWages;
            rW.MedicareTaxWithheld = w2.Data.Medicare;
            rW.SocialSecurityTips = w2.Data.SSTips;

            // The single uncollected-tax-on-tips field is the sum of the Medicare and Social
            // Security parts, for example 12.50 + 3.00 = 15.50.
            rO.UncollectedEmployeeTaxOnTips = w2.Data.UncollectedMCTaxTips + w2.Data.UncollectedSSTaxTips;
            // The RO record holds the Puerto Rico taxable amounts and withholding from the same
            // form.
            rO.WagesSubjectToPRTax = w2.Data.Wages;
            rO.CommissionsSubjectToPRTax = w2.Data.Commissions;
            rO.AllowancesSubjectToPRTax = w2.Data.Allowances;
            rO.TipsSubjectToPRTax = w2.Data.Tips;
            rO.TotalSubjectToPRTax = w2.Data.Total;
            rO.PRTaxWithheld = w2.Data.Withholding;
            rO.RetirementFundContributions = w2.Data.OtherRetirement;

            // The RS record repeats the employee's identity and address from the same form data.
            rS.SocialSecurityNumber = w2.Data.EmployeeSocialSecurity;
            rS.FirstName = w2.Data.EmployeeFirstName.ReplaceSpecialCharacters().ToUpper();
            rS.MiddleName = w2.Data.EmployeeMiddleName.ReplaceSpecialCharacters().ToUpper();
            rS.LastName = w2.Data.EmployeeLastName.ReplaceSpecialCharacters().Replace(' ', '-').ToUpper();
            // In the IRS RS record the address lines go through ReplaceSpecialCharacters rather
            // than ToEfileStreetAddressLine, unlike the RW record just built.
            rS.AddressLine1 = w2.Data.EmployeeAddress.Street.ReplaceSpecialCharacters().ToUpper();
            rS.AddressLine2 = w2.Data.EmployeeAddress.Urbanization.ReplaceSpecialCharacters().ToUpper();
            rS.City = w2.Data.EmployeeAddress.City.ReplaceSpecialCharacters().ToUpper();
            rS.State = w2.Data.EmployeeAddress.State.ToUpper();
            // Recomputed from the same zip, so RS gets the same zip and extension as RW.
            emplZip = string.IsNullOrWhiteSpace(w2.Data.EmployeeAddress.Zip) ? string.Empty.PadLeft(5, '0') : w2.Data.EmployeeAddress.Zip.Trim().PadLeft(5, '0');
            rS.ZipCode = emplZip.Substring(0, 5);
            rS.ZipCodeExtension = emplZip.Length > 5 ? emplZip.Substring(5, emplZip.Length - 5) : string.Empty;

            // The add order here fixes the RW, RO, RS line order in the file.
            ret.Add(rW);
            ret.Add(rO);
            ret.Add(rS);
            return ret;
        }

        /// <summary>
        /// Builds the four IRS trailer records from the summed W2 and the count of built forms.
        /// Handle calls it only when no form failed, so totalEmployees equals the number of RW
        /// records written.
        /// </summary>
        private List<object> GetIRSFooterRecords(W2 totals, int totalEmployees)
        {
            var ret = new List<object>(4);
            var rT = new Data.FileStructure.W2Form.IRSRTRecordStructure();
            var rU = new Data.FileStructure.W2Form.IRSRURecordStructure();
            var rV = new Data.FileStructure.W2Form.IRSRVRecordStructure();
            var rF = new Data.FileStructure.W2Form.IRSRFRecordStructure();

            // The same count serves as the RW count here, the RO count in RU and the RW count in
            // RF, because each built form adds exactly one RW and one RO.
            rT.NumberOfRWRecords = totalEmployees;
            rT.SocialSecurityWages = totals.Data.SocialSecurityWages;
            rT.SocialSecurityTaxWithheld = totals.Data.SocialSecurity;
            rT.MedicareWagesAndTips = totals.Data.MedicareWages;
            rT.MedicareTaxWithheld = totals.Data.Medicare;
            rT.SocialSecurityTips = totals.Data.SSTips;

            rU.NumberOfRORecords = totalEmployees;
            // The total is built the same way as each RO field: Medicare plus Social Security
            // parts. Because addition distributes, it equals the sum of the per-form RO values.
            rU.UncollectedEmployeeTaxOnTips = totals.Data.UncollectedMCTaxTips + totals.Data.UncollectedSSTaxTips;
            rU.Wages = totals.Data.Wages;
            rU.Commissions = totals.Data.Commissions;
            rU.Allowances = totals.Data.Allowances;
            rU.Tips = totals.Data.Tips;
            rU.Total = totals.Data.Total;
            rU.PRTaxWithheld = totals.Data.Withholding;
            rU.RetirementFund = totals.Data.OtherRetirement;

            // The final record carries only the RW count.
            rF.NumberOfRWRecords = totalEmployees;

            ret.Add(rT);
            ret.Add(rU);
            // rV is added as created, with no fields assigned in this method.
            ret.Add(rV);
            ret.Add(rF);
            return ret;
        }

        #endregion -IRS Records

        #region -Hacienda Records
        /// <summary>
        /// Builds the Hacienda submitter record. It receives the preparer loaded in Handle and,
        /// unlike the IRS version, also sets a preferred contact method.
        /// </summary>
        private object GetHaciendaRARecord(Company company, Preparer preparer, string resubmitId)
        {
            // Employer Contact
            var contact = MiscHelpers.GetW2Contact(company, true);

            var rA = new Data.FileStructure.W2Form.HaciendaRARecordStructure();

            // Company Information
            rA.SubmitterEmployerEin = preparer.SSN;
            rA.UserId = preparer.PINS.SSAPIN;
            rA.ResubIndicator = string.IsNullOrWhiteSpace(resubmitId) ? "0" : "1";
            rA.ResubWageFileId = resubmitId ?? string.Empty;
            rA.CompanyName = company.Name.ReplaceSpecialCharacters().ToUpper();
            var comZip = string.IsNullOrWhiteSpace(company.AnnualInformation.W2CompanyInfo.Address.Zip) ? string.Empty.PadLeft(5, '0') : company.AnnualInformation.W2CompanyInfo.Address.Zip.Trim().PadLeft(5, '0');
            // Here the company address lines go through ReplaceSpecialCharacters, while the
            // Hacienda RE record uses ToEfileStreetAddressLine for the same fields.
            rA.CompanyAddressLine1 = company.AnnualInformation.W2CompanyInfo.Address.Street.ReplaceSpecialCharacters().ToUpper();
            rA.CompanyAddressLine2 = company.AnnualInformation.W2CompanyInfo.Address.Urbanization.ReplaceSpecialCharacters().ToUpper();
            rA.CompanyCity = company.AnnualInformation.W2CompanyInfo.Address.City.ReplaceSpecialCharacters().ToUpper();
            rA.CompanyState = company.AnnualInformation.W2CompanyInfo.Address.State.ToUpper();
            rA.CompanyZip = comZip.Substring(0, 5);
            rA.CompanyZipExt = comZip.Length > 5 ? comZip.Substring(5, comZip.Length - 5) : string.Empty;

            // Prep Information
            rA.SubmitterName = string.Format("{0} {1}{2}{3}",
                                              preparer.FirstName.ReplaceSpecialCharacters().ToUpper(), preparer.LastName.ReplaceSpecialCharacters().ToUpper(),
                                              !string.IsNullOrWhiteSpace(preparer.SecondLastName) ? "-" : string.Empty,
                                              !string.IsNullOrWhiteSpace(preparer.SecondLastName) ? preparer.SecondLastName.ReplaceSpecialCharacters().ToUpper() : string.Empty);
            // The preparer's physical-address zip follows the same pad-and-split rule, for example
            // "925" becomes zip "00925" with an empty extension.
            var precZip = string.IsNullOrWhiteSpace(preparer.PINS.PhysicalAddress.Zip) ? string.Empty.PadLeft(5, '0') : preparer.PINS.PhysicalAddress.Zip.Trim().PadLeft(5, '0');
            // Submitter address lines are not upper-cased here and may be null when
            // ToEfileStreetAddressLine yields null.
            rA.SubmittedAddressLine1 = preparer.PINS.PhysicalAddress.Street.ToEfileStreetAddressLine();
            rA.SubmitterAddressLine2 = preparer.PINS.PhysicalAddress.Urbanization.ToEfileStreetAddressLine();
            rA.SubmitterCity = preparer.PINS.PhysicalAddress.City.ReplaceSpecialCharacters();
            rA.SubmitterState = preparer.PINS.PhysicalAddress.State;
            rA.SubmitterZipCode = precZip.Substring(0, 5);
            rA.SubmitterZipCodeExt = precZip.Length > 5 ? precZip.Substring(5, precZip.Length - 5) : string.Empty;

            // Contact Information
            rA.ContactName = contact.CompleteName.ReplaceSpecialCharacters();
            rA.ContactPhoneNumber = contact.MainPhone;
            rA.ContactEmail = contact.Email;
            rA.ContactFax = contact.Fax;
            // "2" only for postal notification; every other preference, including any other enum
            // value, gives "1".
            rA.PreferredContactMethod = preparer.PINS.PreferredMethodOfProblemNotification == PreferredMethodOfProblemNotification.USPostalServices ? "2" : "1";
            return rA;
        }

        /// <summary>
        /// Builds the Hacienda employer record. It has no contact or other-EIN fields, and its
        /// termination flag follows the same cease-date rule as the IRS record.
        /// </summary>
        private object GetHaciendaRERecord(Company company, string year)
        {
            var rE = new Data.FileStructure.W2Form.HaciendaRERecordStructure { TaxYear = year, EmployerEin = company.EIN };

            // Company Information
            rE.TerminatingBusinessIndicator = company.AnnualInformation.W2CompanyInfo.OperationsCeaseDate.HasValue ? "1" : "0";
            rE.EmployerName = company.Name.ReplaceSpecialCharacters();
            // The null-conditional keeps a null address line from ToEfileStreetAddressLine instead
            // of throwing on ToUpper.
            rE.EmployerAddressLine1 = company.AnnualInformation.W2CompanyInfo.Address.Street.ToEfileStreetAddressLine()?.ToUpper();
            rE.EmployerAddressLine2 = company.AnnualInformation.W2CompanyInfo.Address.Urbanization.ToEfileStreetAddressLine()?.ToUpper();
            rE.EmployerCity = company.AnnualInformation.W2CompanyInfo.Address.City.ReplaceSpecialCharacters().ToUpper();
            rE.EmployerState = company.AnnualInformation.W2CompanyInfo.Address.State.ToUpper();
            // The company zip is split into five characters plus extension, as in the RA record.
            var comZip = string.IsNullOrWhiteSpace(company.AnnualInformation.W2CompanyInfo.Address.Zip) ? string.Empty.PadLeft(5, '0') : company.AnnualInformation.W2CompanyInfo.Address.Zip.Trim().PadLeft(5, '0');
            rE.EmployerZip = comZip.Substring(0, 5);
            rE.EmployerZipExt = comZip.Length > 5 ? comZip.Substring(5, comZip.Length - 5) : string.Empty;
            rE.EmploymentCode = company.AnnualInformation.IRSDepartment.EmploymentCode.ToUpper();
            // The company-level sick-pay flag is written as "1" or "0" here and again on every
            // Hacienda RW record.
            rE.ThirdPartySickPayIndicator = company.AnnualInformation.IRSDepartment.ThirdPartySickPayIndicator ? "1" : "0";
            return rE;
        }

        /// <summary>
        /// Returns the three Hacienda records for one form, RW, RO, RS. Compared with the IRS
        /// version, it uses the company for the sick-pay flag and cease date and the preparer for
        /// the register number. It also adds Puerto Rico specific amounts, codes and the form's
        /// serial number.
        /// </summary>
        private List<object> GetHaciendaEmployeeRecords(Company company, W2 w2, Preparer preparer)
        {
            var ret = new List<object>(3);
            var rW = new Data.FileStructure.W2Form.HaciendaRWRecordStructure();
            var rO = new Data.FileStructure.W2Form.HaciendaRORecordStructure();
            var rS = new Data.FileStructure.W2Form.HaciendaRSRecordStructure();

            // Employee Personal information
            rW.SocialSecurityNumber = w2.Data.EmployeeSocialSecurity;
            rW.FirstName = w2.Data.EmployeeFirstName.ReplaceSpecialCharacters().ToUpper();
            rW.MiddleName = w2.Data.EmployeeMiddleName.ReplaceSpecialCharacters().ToUpper();
            rW.LastName = w2.Data.EmployeeLastName.ReplaceSpecialCharacters().Replace(' ', '-').ToUpper();
            rW.AddressLine1 = w2.Data.EmployeeAddress.Street.ToEfileStreetAddressLine()?.ToUpper();
            rW.AddressLine2 = w2.Data.EmployeeAddress.Urbanization.ToEfileStreetAddressLine()?.ToUpper();
            rW.City = w2.Data.EmployeeAddress.City.ReplaceSpecialCharacters().ToUpper();
            rW.State = w2.Data.EmployeeAddress.State.ToUpper();
            var emplZip = string.IsNullOrWhiteSpace(w2.Data.EmployeeAddress.Zip) ? string.Empty.PadLeft(5, '0') : w2.Data.EmployeeAddress.Zip.Trim().PadLeft(5, '0');
            rW.ZipCode = emplZip.Substring(0, 5);
            rW.ZipCodeExt = emplZip.Length > 5 ? emplZip.Substring(5, emplZip.Length - 5) : string.Empty;

            // Amounts
            rW.SocialSecurityWages = w2.Data.SocialSecurityWages;
            rW.SocialSecurityTaxWithheld = w2.Data.SocialSecurity;
            rW.MedicareWagesAndTips = w2.Data.MedicareWages;
            rW.MedicareTaxWithheld = w2.Data.Medicare;
            rW.SocialSecurityTips = w2.Data.SSTips;
            // Health coverage cost appears only in the Hacienda layout, per form here and summed
            // in the RT footer.
            rW.CostOfEmployerSponsoredHealthCoverage = w2.Data.HealthPlan;
            // Company-wide value, so every employee record in the file carries the same flag.
            rW.ThirdPartySickPayIndicator = company.AnnualInformation.IRSDepartment.ThirdPartySickPayIndicator ? "1" : "0";

            // Sum of the Medicare and Social Security uncollected parts, as in the IRS RO record;
            // RS below also reports the two parts separately.
            rO.UncollectedEmployeeTaxOnTips = w2.Data.UncollectedMCTaxTips + w2.Data.UncollectedSSTaxTips;
            rO.WagesSubjectToPRTax = w2.Data.Wages;
            rO.CommissionsSubjectToPRTax = w2.Data.Commissions;
            rO.AllowancesSubjectToPRTax = w2.Data.Allowances;
            rO.TipsSubjectToPRTax = w2.Data.Tips;
            rO.TotalSubjectToPRTax = w2.Data.Total;
            rO.PRTaxWithheld = w2.Data.Withholding;
            rO.RetirementFundContributions = w2.Data.OtherRetirement;

            // The RS record repeats the employee's identity from the same form data.
            rS.SocialSecurityNumber = w2.Data.EmployeeSocialSecurity;
            rS.FirstName = w2.Data.EmployeeFirstName.ReplaceSpecialCharacters().ToUpper();
            rS.MiddleName = w2.Data.EmployeeMiddleName.ReplaceSpecialCharacters().ToUpper();
            rS.LastName = w2.Data.EmployeeLastName.ReplaceSpecialCharacters().Replace(' ', '-').ToUpper();
            rS.AddressLine1 = w2.Data.EmployeeAddress.Street.ToEfileStreetAddressLine()?.ToUpper();
            rS.AddressLine2 = w2.Data.EmployeeAddress.Urbanization.ToEfileStreetAddressLine()?.ToUpper();
            rS.City = w2.Data.EmployeeAddress.City.ReplaceSpecialCharacters().ToUpper();
            rS.State = w2.Data.EmployeeAddress.State.ToUpper();
            emplZip = string.IsNullOrWhiteSpace(w2.Data.EmployeeAddress.Zip) ? string.Empty.PadLeft(5, '0') : w2.Data.EmployeeAddress.Zip.Trim().PadLeft(5, '0');
            rS.ZipCode = emplZip.Substring(0, 5);
            rS.ZipCodeExtension = emplZip.Length > 5 ? emplZip.Substring(5, emplZip.Length - 5) : string.Empty;
            rS.CharitableContributions = w2.Data.CharityContribution;
            rS.SavingsProgram = w2.Data.SavingProgram;
            // Taken from the company, so every RS record carries the same cease date or none.
            rS.CeaseOperationsDate = company.AnnualInformation.W2CompanyInfo.OperationsCeaseDate;
            // The control number is the form's serial number; Handle asks only for forms that have
            // one.
            rS.ControlNumber = w2.SerialNumber;
            rS.CODAPlans = w2.Data.CODA401K;
            rS.Reimbursements = w2.Data.Reimbursement;
            rS.UncollectedSSTaxOnTips = w2.Data.UncollectedSSTaxTips;
            rS.UncollectedMCTaxOnTips = w2.Data.UncollectedMCTaxTips;
            // An empty registration number gives "00000". Otherwise it is parsed as an integer and
            // padded, so "42" becomes "00042" and "007" becomes "00007". A value int.Parse cannot
            // read throws FormatException, which Handle catches and reports as missing data for
            // this employee.
            rS.SpecialistRegisterNumber = string.IsNullOrEmpty(preparer.PINS.RegistrationNo) ? "00000" : int.Parse(preparer.PINS.RegistrationNo).ToString().PadLeft(5, '0');
            // Two exempt amounts are kept separately, each paired with its own code; the RV footer
            // stores only their sum.
            rS.ExemptSalaries = w2.Data.Law324;
            rS.ExemptSalariesCode = w2.Data.ExemptSalaryCode;
            rS.ExemptSalariesA = w2.Data.Law324A;
            rS.ExemptSalariesCodeA = w2.Data.ExemptSalaryCodeA;

            // EmployeeBirthDate is required when exemption code is "E"
            if (w2.Data.ExemptSalaryCode.Contains("E") || w2.Data.ExemptSalaryCodeA.Contains("E"))
                rS.DateOfBirth = w2.Data.EmployeeBirthDate;

            // The add order here fixes the RW, RO, RS line order for the Hacienda layout.
            ret.Add(rW);
            ret.Add(rO);
            ret.Add(rS);
            return ret;
        }

        /// <summary>
        /// Builds the four Hacienda trailer records. Unlike the IRS version, rV is filled with
        /// employer data and summed Puerto Rico amounts.
        /// </summary>
        private List<object> GetHaciendaFooterRecords(Company company, W2 totals, int totalEmployees)
        {
            var ret = new List<object>(4);
            var rT = new Data.FileStructure.W2Form.HaciendaRTRecordStructure();
            var rU = new Data.FileStructure.W2Form.HaciendaRURecordStructure();
            var rV = new Data.FileStructure.W2Form.HaciendaRVRecordStructure();
            var rF = new Data.FileStructure.W2Form.HaciendaRFRecordStructure();

            // totalEmployees is Handle's count of built forms, which equals the number of RW and
            // RO records written.
            rT.NumberOfRWRecords = totalEmployees;
            rT.SocialSecurityWages = totals.Data.SocialSecurityWages;
            rT.SocialSecurityTaxWithheld = totals.Data.SocialSecurity;
            rT.MedicareWagesAndTips = totals.Data.MedicareWages;
            rT.MedicareTaxWithheld = totals.Data.Medicare;
            rT.SocialSecurityTips = totals.Data.SSTips;
            // Summed health coverage cost, matching the per-form RW field.
            rT.CostEmployerHealthCoverage = totals.Data.HealthPlan;

            rU.NumberOfRORecords = totalEmployees;
            rU.UncollectedEmployeeTaxOnTips = totals.Data.UncollectedMCTaxTips + totals.Data.UncollectedSSTaxTips;
            rU.Wages = totals.Data.Wages;
            rU.Commissions = totals.Data.Commissions;
            rU.Allowances = totals.Data.Allowances;
            rU.Tips = totals.Data.Tips;
            rU.Total = totals.Data.Total;
            rU.PRTaxWithheld = totals.Data.Withholding;
            rU.RetirementFund = totals.Data.OtherRetirement;

            // The employer phone and the company's W-2 access code are taken from the company, not
            // the totals.
            rV.EmployerPhoneNumber = company.Phone;
            rV.AccessCode = company.AnnualInformation.W2AccessCode;
            rV.Reimbursements = totals.Data.Reimbursement;
            rV.CODAPlans = totals.Data.CODA401K;
            // Both exemption amounts are added into one field, for example 1,000 from Law324 and
            // 250 from Law324A give 1,250.
            rV.ExemptSalaries = totals.Data.Law324 + totals.Data.Law324A;
            rV.UncollectedSSTaxOnTips = totals.Data.UncollectedSSTaxTips;
            rV.UncollectedMCTaxOnTips = totals.Data.UncollectedMCTaxTips;
            rV.CharitableContributions = totals.Data.CharityContribution;
            rV.SavingsProgram = totals.Data.SavingProgram;

            // As in the IRS footer, the final record carries only the RW count.
            rF.NumberOfRWRecords = totalEmployees;

            ret.Add(rT);
            ret.Add(rU);
            ret.Add(rV);
            ret.Add(rF);

            return ret;
        }

        #endregion -Hacienda Records

        #region -Hepers
        /// <summary>
        /// Adds every amount field that the footer builders read from one form into the
        /// accumulator. It changes the accumulator in place and returns that same instance.
        /// Identity, address and code fields are not touched, so only the amounts in the result are
        /// meaningful.
        /// </summary>
        private W2 SummarizeW2(W2 accumulated, W2 item)
        {
            // total is the same object as accumulated, not a copy, so each += below changes the
            // caller's W2 directly.
            var total = accumulated;
            total.Data.HealthPlan += item.Data.HealthPlan;
            total.Data.CharityContribution += item.Data.CharityContribution;
            total.Data.Wages += item.Data.Wages;
            total.Data.Commissions += item.Data.Commissions;
            total.Data.Allowances += item.Data.Allowances;
            total.Data.Tips += item.Data.Tips;
            total.Data.Total += item.Data.Total;
            total.Data.Reimbursement += item.Data.Reimbursement;
            total.Data.Withholding += item.Data.Withholding;
            total.Data.OtherRetirement += item.Data.OtherRetirement;
            total.Data.CODA401K += item.Data.CODA401K;
            total.Data.Law324 += item.Data.Law324;
            total.Data.Law324A += item.Data.Law324A;
            total.Data.SavingProgram += item.Data.SavingProgram;
            // The Social Security and Medicare amounts summed here feed the RT record.
            total.Data.SocialSecurityWages += item.Data.SocialSecurityWages;
            total.Data.SocialSecurity += item.Data.SocialSecurity;
            total.Data.MedicareWages += item.Data.MedicareWages;
            total.Data.Medicare += item.Data.Medicare;
            total.Data.SSTips += item.Data.SSTips;
            // The two uncollected parts are summed separately. The footers add them together for
            // RU and report them one by one in the Hacienda RV.
            total.Data.UncollectedSSTaxTips += item.Data.UncollectedSSTaxTips;
            total.Data.UncollectedMCTaxTips += item.Data.UncollectedMCTaxTips;
            // Returns the accumulator for the caller's assignment in Handle.
            return total;
        }

        #endregion -Hepers
    }
}
