/*
 * Builds an ASCII e-file for a company's Informative4807D forms and returns it as bytes. Handle
 * loads the company, its preparer and the application year. It then collects records in a fixed
 * order: one I480SU record, one I480PA record, one I4807D record for each matching form that
 * builds, and one I4805 summary record. Forms are read in pages of 1024, sorted by serial number.
 * Each form that builds is stamped with the saga's BatchId, and the session is saved once after
 * paging. The FileHelpers MultiRecordEngine then writes the collected records, in that order, into
 * a memory stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

using FileHelpers;

using RalmeVia.Data;
using RalmeVia.Module.PRPay15.CQRS.Queries;
using RalmeVia.Module.PRPay15.Data.Entities;
using RalmeVia.Module.PRPay15.Data.Entities.Informatives;
using RalmeVia.Module.PRPay15.Data.Enums;

using RalmeVia.Module.PRPay15.Data.FileStructure.Informatives;
using RalmeVia.Module.PRPay15.Infrastructure.Helpers.W2;

using RalmeVia.Module.PRPay15.Models;

using RalmeVia.Utils.Extensions;
using RalmeVia.Utils.Exceptions;

using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay15.CQRS.Sagas
{
    /// <summary>
    /// Saga handler whose result is the whole file content. Every Company and Preparer load in its
    /// methods goes through the one injected document session, and Handle's SaveChanges is the only
    /// write it issues.
    /// </summary>
    public class Informative4807D_CreateEFileSagaHandler : SagaHandler<Informative4807D_CreateEFileSaga, byte[]>
    {
        #region Private Members

        private readonly Raven.Client.IDocumentSession _session;

        #endregion Private Members

        #region Constructors

        public Informative4807D_CreateEFileSagaHandler(Raven.Client.IDocumentSession session)
        {            
            this._session = session;
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// The order of the steps matters. The I480SU and I480PA records are added before paging
        /// and the I4805 summary after it, because the summary needs the amendment reason and the
        /// deleted count gathered in the loop. Nothing is returned if the preparer is missing, if
        /// no forms match, or if any form fails to build; each of these ends in an exception.
        /// </summary>
        public override byte[] Handle(Informative4807D_CreateEFileSaga saga)
        {
            // The saga's CompanyId is converted to the session's string id before loading. The
            // application query supplies the tax year used in the PA, 4807D and 4805 records.
            var company = this._session.Load<Company>(this._session.GetStringId<Company>(saga.CompanyId));
            var application = Bus.Query<Application>(new ApplicationQuery());

            // The preparer reference is required because both the SU submitter name and address
            // and the PA preparer code come from that preparer.
            if (string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Preparer))
            {                
                throw new System.Exception("Missing Preparer Info");
            }

            // Loaded here only for the PA record. GetI480SURecord loads the same reference again
            // on its own.
            Preparer preparer = this._session.Load<Preparer>(company.AnnualInformation.InformativeReturns.Preparer);

            int currentPage = 1;
            Informative4807D_SearchQueryResult results;
            var plainLines = new List<object>();
            // The engine is given the four record types that plainLines can hold, and it chooses
            // each object's layout by its type when writing.
            var fileHelperEngine = new MultiRecordEngine(
                typeof(I4807DRecordStructure),
                typeof(I480SURecordStructure),
                typeof(I480PARecordStructure),
                typeof(I4805_RecordStructure));

            // I480SU
            plainLines.Add(this.GetI480SURecord(company, saga.Resubmit));

            // I480PA
            plainLines.Add(this.GetI480PARecord(company, preparer, application.Year, saga.FileType));

            // These values are accumulated across all pages: the deleted count for record type
            // "X", the amendment reason of the last form that built, and the display names of
            // forms that failed.
            int totalDeletedRecords = 0;
            string amendedReason = string.Empty;
            var recordsWithError = new List<string>();

            do
            {
                // Only forms that already have a serial number and no e-file confirmation number,
                // and whose document type matches the saga, are fetched. The pageSize of 1024 must
                // stay equal to the count tested in the loop condition.
                results = Bus.Query<Informative4807D_SearchQueryResult>(
                    new Informative4807D_SearchQuery
                    {
                        CompanyId = company.Id,
                        OnlyFormsWithSerialNumber = true,
                        OnlyFormsWithoutEFileConfirmationlNumber = true,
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

                // Checked on every page. A zero total stops the whole file before anything has
                // been saved.
                if (results.Total == 0)
                {
                    throw new Exception("UI_Informatives_Message_NoFormsToAddToFile");
                }

                foreach (Informative4807D form in results.Informative4807D)
                {
                    // A failure while building one form does not stop the run. The contractor's
                    // name is recorded and the loop goes on, so every problem form is reported
                    // together after paging. For example, a payment line that is present but has a
                    // null TotalPaymentReceived makes .Value throw, and the form lands in the
                    // catch.
                    try
                    {
                        plainLines.Add(this.GetInformative4807Ds(company, form, form.Contractor, saga.RecordType, application.Year));                      
                        // Set only after the record has built, so forms that fail are not stamped
                        // with the batch.
                        form.BatchId = saga.BatchId;
                        // Overwritten for each form, so the I4805 summary uses the reason of the
                        // last form that built, even if it is empty.
                        amendedReason = form.AmendmentReason;

                        // With record type "X", every form that builds is counted. That count
                        // becomes the I4805 NumberOfDocuments.
                        if (saga.RecordType == "X")
                        {
                            totalDeletedRecords += 1;
                        }
                    }
                    catch (Exception)
                    {
                        // For an individual contractor the name is "FirstName LastName"; for any
                        // other type it is the company name.
                        string employeeName = (form.Contractor.ContractorTypeId == ContractorType.Individual) ? string.Format("{0} {1}", form.Contractor.FirstName, form.Contractor.LastName) : form.Contractor.CompanyName;
                        recordsWithError.Add(employeeName);
                    }
                }

                // A page of exactly 1024 forms means more may follow. For example, with 1500
                // forms, page 1 returns 1024 and the loop repeats; page 2 returns 476 and the loop
                // ends.
                currentPage++;
            } while (results.Informative4807D.ToList().Count == 1024);

            // Saved before the missing-data check. Forms that built keep their BatchId even when
            // the method then throws.
            this._session.SaveChanges();

            if (recordsWithError.Count > 0)
            {
                // Carries the names of all the forms that failed, collected across every page.
                throw new W2MissingDataException(recordsWithError, "UI_Informative_Message_MissingData");
            }

            // I4805
            plainLines.Add(this.Get4805Records(company, application.Year, saga.FileType, amendedReason, saga.RecordType, totalDeletedRecords));

            // Encoding.ASCII writes any character outside ASCII as '?'. The
            // ReplaceSpecialCharacters calls upstream run on many of the text fields first.
            var stream = new MemoryStream();
            var sw = new StreamWriter(stream, Encoding.ASCII);

            fileHelperEngine.WriteStream(sw, plainLines);
            // Flush pushes the StreamWriter's buffered text into the MemoryStream. Without it,
            // ToArray could return an incomplete file.
            sw.Flush();

            // ToArray copies the whole stream content no matter where the stream's position is.
            return stream.ToArray();
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Builds the submitter record. Company fields come from the informative-returns address,
        /// submitter fields from the preparer's physical address, and contact fields from
        /// MiscHelpers.GetInformativesContact.
        /// </summary>
        private I480SURecordStructure GetI480SURecord(Company company, bool resubmit)
        {
            Preparer companyPreparer = this._session.Load<Preparer>(company.AnnualInformation.InformativeReturns.Preparer);
            CompanyContact contact = MiscHelpers.GetInformativesContact(company, true);                        

            // ResubIndicator is "1" when resubmitting and "0" otherwise. SubmitterName joins the
            // upper-cased first and last names with a space and appends "-SecondLastName" only
            // when a second last name exists. For example, first A, last B and second last C give
            // "A B-C", and with no second last name the result is "A B".
            var i480SU = new I480SURecordStructure
             {
                 SubmitterEin = company.EIN,
                 ResubIndicator = resubmit ? "1" : "0",

                 CompanyName = company.Name.ReplaceSpecialCharacters().ToUpper(),
                 CompanyAddressLine1 = company.AnnualInformation.InformativeReturns.Address.Street.ReplaceSpecialCharacters().ToUpper(),
                 CompanyAddressLine2 = company.AnnualInformation.InformativeReturns.Address.Urbanization.ReplaceSpecialCharacters().ToUpper(),
                 CompanyCity = company.AnnualInformation.InformativeReturns.Address.City.ReplaceSpecialCharacters().ToUpper(),
                 CompanyState = company.AnnualInformation.InformativeReturns.Address.State.ToUpper(),
                 SubmitterName = string.Format("{0} {1}{2}{3}", companyPreparer.FirstName.ReplaceSpecialCharacters().ToUpper(), companyPreparer.LastName.ReplaceSpecialCharacters().ToUpper(), !string.IsNullOrWhiteSpace(companyPreparer.SecondLastName) ? "-" : string.Empty, !string.IsNullOrWhiteSpace(companyPreparer.SecondLastName) ? companyPreparer.SecondLastName.ReplaceSpecialCharacters().ToUpper() : string.Empty),
                 SubmitterAddressLine1 = companyPreparer.PINS.PhysicalAddress.Street.ToEfileStreetAddressLine(),
                 SubmitterAddressLine2 = companyPreparer.PINS.PhysicalAddress.Urbanization.ToEfileStreetAddressLine(),
                 SubmitterCity = companyPreparer.PINS.PhysicalAddress.City.ReplaceSpecialCharacters(),
                 SubmitterState = companyPreparer.PINS.PhysicalAddress.State,                 
                 ContactName = contact.CompleteName.ReplaceSpecialCharacters(),
                 ContactPhoneNumber = contact.MainPhone,
                 ContactEmail = contact.Email,
                 ContactFax = contact.Fax,
                 PreferredContactMethod = "2"
             };

            // A blank zip becomes "00000"; any other zip is trimmed and left-padded to five
            // characters. The first five characters are the zip and the rest is the extension. For
            // example, "123456789" gives "12345" and "6789", while "901" gives "00901" with an
            // empty extension.
            string zip = string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Address.Zip) ? string.Empty.PadLeft(5, '0') : company.AnnualInformation.InformativeReturns.Address.Zip.Trim().PadLeft(5, '0');
            i480SU.CompanyZip = zip.Substring(0, 5);
            i480SU.CompanyZipExt = zip.Length > 5 ? zip.Substring(5, zip.Length - 5) : string.Empty;

            // The same split is applied to the preparer's physical-address zip, and the variable
            // is reused for it.
            zip = string.IsNullOrWhiteSpace(companyPreparer.PINS.PhysicalAddress.Zip) ? string.Empty.PadLeft(5, '0') : companyPreparer.PINS.PhysicalAddress.Zip.Trim().PadLeft(5, '0');            
            i480SU.SubmitterZipCode = zip.Substring(0, 5);
            i480SU.SubmitterZipCodeExt = zip.Length > 5 ? zip.Substring(5, zip.Length - 5) : string.Empty;

            return i480SU;
        }

        /// <summary>
        /// Builds the employer record. PreparerCode is "1" only for a company-type preparer and
        /// empty for any other type, and FormType is fixed at "Z". EmployerName is used as stored,
        /// without the character replacement and upper-casing that the address fields get.
        /// </summary>
        private I480PARecordStructure GetI480PARecord(Company company, Preparer preparer, string year, string fileType)
        {
            // From this contact only the email is used.
            CompanyContact contact = MiscHelpers.GetInformativesContact(company, true);

            var i480PA = new I480PARecordStructure
             {
                 TaxYear = year,
                 PreparerCode = preparer.PreparerType == PreparerType.Company ? "1" : string.Empty,
                 EmployerEin = company.EIN,
                 FormType = "Z",
                 FileType = fileType,
                 EmployerName = company.AnnualInformation.InformativeReturns.CompanyName,
                 EmployerPostalAddressLine1 = company.AnnualInformation.InformativeReturns.Address.Street.ReplaceSpecialCharacters().ToUpper(),
                 EmployerPostalAddressLine2 = company.AnnualInformation.InformativeReturns.Address.Urbanization.ReplaceSpecialCharacters().ToUpper(),
                 EmployerPostalCity = company.AnnualInformation.InformativeReturns.Address.City.ReplaceSpecialCharacters().ToUpper(),
                 EmployerPostalState = company.AnnualInformation.InformativeReturns.Address.State.ToUpper(),
                 ContactEmail = contact.Email
             };

            // Same zip split as in the SU record: a missing extension stays empty rather than
            // being zero-filled.
            string zip = string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Address.Zip) ? string.Empty.PadLeft(5, '0') : company.AnnualInformation.InformativeReturns.Address.Zip.Trim().PadLeft(5, '0');
            i480PA.EmployerPostalZip = zip.Substring(0, 5);
            i480PA.EmployerPostalZipExt = zip.Length > 5 ? zip.Substring(5, zip.Length - 5) : string.Empty;

            return i480PA;
        }

        /// <summary>
        /// Builds one form's record. The company's postal address fills the Payee fields and the
        /// contractor fills the Payer fields, except that an individual contractor's name parts go
        /// into the Payee name fields.
        /// </summary>
        private I4807DRecordStructure GetInformative4807Ds(Company company, Informative4807D i4807D, Contractor contractor, string recordType, string year)
        {
            // PayerType is the upper-cased first letter of the TypeId value's text. PayerName is
            // filled only for company contractors. Each of the ten payment lines gives an empty
            // account number and zero amounts when the line is null. Otherwise its nullable
            // amounts are read with .Value, which throws when an amount is missing.
            var i4807DRecord = new I4807DRecordStructure
            {
                ControlNumber = i4807D.SerialNumber,
                DocumentType = recordType,
                TaxYear = year,
                PayeeEin = company.EIN,
                PayeeName = company.Name.ReplaceSpecialCharacters().ToUpper(),
                PayeePostalAddressLine1 = company.PostalAddress.Street.ReplaceSpecialCharacters().ToUpper(),
                PayeePostalAddressLine2 = company.PostalAddress.Urbanization.ReplaceSpecialCharacters().ToUpper(),
                PayeePostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper(),
                PayeePostalState = company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper(),
                PayerSSN = contractor.SSN,
                PayerType = i4807D.Data.TypeId.ToString().Substring(0, 1).ToUpper(),
                PayerCustomerNo = i4807D.Data.CustomerNumber,                                
                PayerName = i4807D.Contractor.ContractorTypeId == ContractorType.Company ? contractor.CompanyName.ReplaceSpecialCharacters().ToUpper() : string.Empty,
                PayerPostalAddressLine1 = contractor.PostalAddress.Street.ReplaceSpecialCharacters().ToUpper(),
                PayerPostalAddressLine2 = contractor.PostalAddress.Urbanization.ReplaceSpecialCharacters().ToUpper(),
                PayerPostalCity = contractor.PostalAddress.City.ReplaceSpecialCharacters().ToUpper(),
                PayerPostalState = contractor.PostalAddress.State.ReplaceSpecialCharacters().ToUpper(),

                AccountNumber1 = i4807D.Data.PaymentReceivedLine1 == null ? string.Empty : StringExtensions.ReplaceSpecialSymbols(i4807D.Data.PaymentReceivedLine1.AccountNumber, false),
                TotalPaymentReceived1 = i4807D.Data.PaymentReceivedLine1 == null ? decimal.Zero : i4807D.Data.PaymentReceivedLine1.TotalPaymentReceived.Value,
                AmountConstituteInterest1 = i4807D.Data.PaymentReceivedLine1 == null ? decimal.Zero : i4807D.Data.PaymentReceivedLine1.AmountConstituteInterest.Value,
                AccountNumber2 = i4807D.Data.PaymentReceivedLine2 == null ? string.Empty : StringExtensions.ReplaceSpecialSymbols(i4807D.Data.PaymentReceivedLine2.AccountNumber, false),
                TotalPaymentReceived2 = i4807D.Data.PaymentReceivedLine2 == null ? decimal.Zero : i4807D.Data.PaymentReceivedLine2.TotalPaymentReceived.Value,
                AmountConstituteInterest2 = i4807D.Data.PaymentReceivedLine2 == null ? decimal.Zero : i4807D.Data.PaymentReceivedLine2.AmountConstituteInterest.Value,
                AccountNumber3 = i4807D.Data.PaymentReceivedLine3 == null ? string.Empty : StringExtensions.ReplaceSpecialSymbols(i4807D.Data.PaymentReceivedLine3.AccountNumber, false),
                TotalPaymentReceived3 = i4807D.Data.PaymentReceivedLine3 == null ? decimal.Zero : i4807D.Data.PaymentReceivedLine3.TotalPaymentReceived.Value,
                AmountConstituteInterest3 = i4807D.Data.PaymentReceivedLine3 == null ? decimal.Zero : i4807D.Data.PaymentReceivedLine3.AmountConstituteInterest.Value,
                AccountNumber4 = i4807D.Data.PaymentReceivedLine4 == null ? string.Empty : StringExtensions.ReplaceSpecialSymbols(i4807D.Data.PaymentReceivedLine4.AccountNumber, false),
                TotalPaymentReceived4 = i4807D.Data.PaymentReceivedLine4 == null ? decimal.Zero : i4807D.Data.PaymentReceivedLine4.TotalPaymentReceived.Value,
                AmountConstituteInterest4 = i4807D.Data.PaymentReceivedLine4 == null ? decimal.Zero : i4807D.Data.PaymentReceivedLine4.AmountConstituteInterest.Value,
                AccountNumber5 = i4807D.Data.PaymentReceivedLine5 == null ? string.Empty : StringExtensions.ReplaceSpecialSymbols(i4807D.Data.PaymentReceivedLine5.AccountNumber, false),
                TotalPaymentReceived5 = i4807D.Data.PaymentReceivedLine5 == null ? decimal.Zero : i4807D.Data.PaymentReceivedLine5.TotalPaymentReceived.Value,
                AmountConstituteInterest5 = i4807D.Data.PaymentReceivedLine5 == null ? decimal.Zero : i4807D.Data.PaymentReceivedLine5.AmountConstituteInterest.Value,
                AccountNumber6 = i4807D.Data.PaymentReceivedLine6 == null ? string.Empty : StringExtensions.ReplaceSpecialSymbols(i4807D.Data.PaymentReceivedLine6.AccountNumber, false),
                TotalPaymentReceived6 = i4807D.Data.PaymentReceivedLine6 == null ? decimal.Zero : i4807D.Data.PaymentReceivedLine6.TotalPaymentReceived.Value,
                AmountConstituteInterest6 = i4807D.Data.PaymentReceivedLine6 == null ? decimal.Zero : i4807D.Data.PaymentReceivedLine6.AmountConstituteInterest.Value,
                AccountNumber7 = i4807D.Data.PaymentReceivedLine7 == null ? string.Empty : StringExtensions.ReplaceSpecialSymbols(i4807D.Data.PaymentReceivedLine7.AccountNumber, false),
                TotalPaymentReceived7 = i4807D.Data.PaymentReceivedLine7 == null ? decimal.Zero : i4807D.Data.PaymentReceivedLine7.TotalPaymentReceived.Value,
                AmountConstituteInterest7 = i4807D.Data.PaymentReceivedLine7 == null ? decimal.Zero : i4807D.Data.PaymentReceivedLine7.AmountConstituteInterest.Value,
                AccountNumber8 = i4807D.Data.PaymentReceivedLine8 == null ? string.Empty : StringExtensions.ReplaceSpecialSymbols(i4807D.Data.PaymentReceivedLine8.AccountNumber, false),
                TotalPaymentReceived8 = i4807D.Data.PaymentReceivedLine8 == null ? decimal.Zero : i4807D.Data.PaymentReceivedLine8.TotalPaymentReceived.Value,
                AmountConstituteInterest8 = i4807D.Data.PaymentReceivedLine8 == null ? decimal.Zero : i4807D.Data.PaymentReceivedLine8.AmountConstituteInterest.Value,
                AccountNumber9 = i4807D.Data.PaymentReceivedLine9 == null ? string.Empty : StringExtensions.ReplaceSpecialSymbols(i4807D.Data.PaymentReceivedLine9.AccountNumber, false),
                TotalPaymentReceived9 = i4807D.Data.PaymentReceivedLine9 == null ? decimal.Zero : i4807D.Data.PaymentReceivedLine9.TotalPaymentReceived.Value,
                AmountConstituteInterest9 = i4807D.Data.PaymentReceivedLine9 == null ? decimal.Zero : i4807D.Data.PaymentReceivedLine9.AmountConstituteInterest.Value,
                AccountNumber10 = i4807D.Data.PaymentReceivedLine10 == null ? string.Empty : StringExtensions.ReplaceSpecialSymbols(i4807D.Data.PaymentReceivedLine10.AccountNumber, false),
                TotalPaymentReceived10 = i4807D.Data.PaymentReceivedLine10 == null ? decimal.Zero : i4807D.Data.PaymentReceivedLine10.TotalPaymentReceived.Value,
                AmountConstituteInterest10 = i4807D.Data.PaymentReceivedLine10 == null ? decimal.Zero : i4807D.Data.PaymentReceivedLine10.AmountConstituteInterest.Value
            };

            // An individual's first, middle, last and second last names are copied as stored,
            // without replacement or upper-casing.
            if (i4807D.Contractor.ContractorTypeId == ContractorType.Individual)
            {
                i4807DRecord.PayeeFirstName = contractor.FirstName;
                i4807DRecord.PayeeMiddleName = contractor.MiddleName;
                i4807DRecord.PayeeLastName = contractor.LastName;
                i4807DRecord.PayeeSecondLastName = contractor.SecondLastName;
            }

            // Unlike the SU and PA records, the extension here is left-padded to four digits and
            // defaults to "0000". For example, "1234567" gives "12345" and "0067", and "00901"
            // gives "00901" and "0000".
            string zip = string.IsNullOrWhiteSpace(company.PostalAddress.Zip) ? string.Empty.PadLeft(5, '0') : company.PostalAddress.Zip.Trim().PadLeft(5, '0');
            i4807DRecord.PayeePostalZip = zip.Substring(0, 5);
            i4807DRecord.PayeePostalZipExt = zip.Length > 5 ? zip.Substring(5, zip.Length - 5).PadLeft(4, '0') : "0000";

            // The same split with zero-filled extension is applied to the contractor's postal zip.
            zip = string.IsNullOrWhiteSpace(contractor.PostalAddress.Zip) ? string.Empty.PadLeft(5, '0') : contractor.PostalAddress.Zip.Trim().PadLeft(5, '0');
            i4807DRecord.PayerPostalZip = zip.Substring(0, 5);
            i4807DRecord.PayerPostalZipExt = zip.Length > 5 ? zip.Substring(5, zip.Length - 5).PadLeft(4, '0') : "0000";

            // The original serial number is reported only for amended forms or record type "X";
            // otherwise it is 0.
            i4807DRecord.ControlNumberOfOriginal480s = i4807D.Amended || recordType == "X" ? i4807D.OriginalSerialNumber : 0;
            // Under the same condition an empty reason is replaced with "Correcciones". Otherwise
            // the field is empty.
            i4807DRecord.ReasonForChange = i4807D.Amended || recordType == "X" ? (string.IsNullOrEmpty(i4807D.AmendmentReason) ? "Correcciones" : i4807D.AmendmentReason) : string.Empty;
            // An amended form with no AmendedDate gets DateTime.MinValue from GetValueOrDefault.
            i4807DRecord.AmendedDate = i4807D.Amended ? i4807D.AmendedDate.GetValueOrDefault() : (DateTime?)null;

            return i4807DRecord;
        }

        /// <summary>
        /// Builds the closing summary record from the company's postal data and an I480_7D summary
        /// query, using the reason and deleted count that Handle gathered.
        /// </summary>
        private I4805_RecordStructure Get4805Records(Company company, string year, string fileType, string amendedReason, string recordType, int totalDeletedRecords)
        {
            // DocumentType is "O" only for fileType "O", and any other value, null included, gives
            // "A". AmendedDate is the current time only for exactly "A", so a fileType such as "C"
            // gives "A" with no date.
            var i4805 = new I4805_RecordStructure
             {
                 DocumentType = fileType == "O" ? "O" : "A",
                 AmendedDate = fileType == "A" ? DateTime.Now : (DateTime?)null,
                 ReasonForChange = fileType == "A" || recordType == "X" ? (string.IsNullOrEmpty(amendedReason) ? "Correcciones" : amendedReason) : string.Empty,
                 FormType = "Z",
                 TaxYear = year,
                 WithholdingAgentEin = company.EIN,
                 WithholdingAgentName = company.Name.ReplaceSpecialCharacters().ToUpper(),
                 WithholdingAgentPostalAddressLine1 = company.PostalAddress.Street.ReplaceSpecialCharacters().ToUpper(),
                 WithholdingAgentPostalAddressLine2 = company.PostalAddress.Urbanization.ReplaceSpecialCharacters().ToUpper(),
                 WithholdingAgentPostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper(),
                 WithholdingAgentPostalState = company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper()
             };

            // Same zero-filled zip split as in the 4807D records, using the company postal
            // address.
            string zip = string.IsNullOrWhiteSpace(company.PostalAddress.Zip) ? string.Empty.PadLeft(5, '0') : company.PostalAddress.Zip.Trim().PadLeft(5, '0');
            i4805.WithholdingAgentPostalZip = zip.Substring(0, 5);
            i4805.WithholdingAgentPostalZipExt = zip.Length > 5 ? zip.Substring(5, zip.Length - 5).PadLeft(4, '0') : "0000";

            // The shown query is filtered only by company and informative type, not by batch or
            // document type.
            var query = Bus.Query<Informative4805SummaryQueryResult>(
                    new Informative4805SummaryQuery
                    {
                        CompanyId = company.Id,
                        InformativeType = InformativeType.I480_7D
                    });

            // For record type "X" the count is the number of forms built in this run; otherwise it
            // is the summary's TotalCount.
            i4805.NumberOfDocuments = recordType == "X" ? totalDeletedRecords : query.TotalCount;
            // The amount withheld is always written as 0.
            i4805.TotalAmountWithheld = 0;
            i4805.TotalAmountPaid = query.TotalPaid;

            EntityType taxPayerType;
            // A missing EntityTypeId becomes its default value before parsing. Enum.TryParse
            // accepts names and numeric strings, and on success the first character of the parsed
            // value's text is used. When parsing fails the field is empty.
            i4805.TaxPayerType = Enum.TryParse(company.EntityTypeId.GetValueOrDefault().ToString(), out taxPayerType) ? taxPayerType.ToString()[0].ToString() : string.Empty;            

            return i4805;
        }

        #endregion Private Methods        
    }
}
