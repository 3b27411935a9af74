/*
 * Builds an ASCII e-file for a company's 480.6D informative forms and returns it as bytes. Handle
 * loads the company, its preparer and the application year. It then writes, in this order, one
 * submitter record, one payer record, one 480.6D record per form found by paging the search query,
 * and a closing 480.5 summary record, all through a FileHelpers multi-record engine. Each form
 * whose record is built gets the saga's BatchId, and the session is saved before any missing-data
 * error is raised. Forms whose record cannot be built are collected by contractor name and
 * reported together in a W2MissingDataException instead of a file.
 */
using FileHelpers;
using RalmeVia.Data;
using RalmeVia.Module.PRPay18.Admin;
using RalmeVia.Module.PRPay18.CQRS.Queries;
using RalmeVia.Module.PRPay18.Data.Entities;
using RalmeVia.Module.PRPay18.Data.Entities.Informatives;
using RalmeVia.Module.PRPay18.Data.FileStructure.Informatives;
using RalmeVia.Module.PRPay18.Infrastructure.Helpers;
using RalmeVia.Module.PRPay18.Infrastructure.Helpers.W2;
using RalmeVia.Utils;
using RalmeVia.Utils.Exceptions;
using RalmeVia.Utils.Extensions;

using RalmeVia.Module.PRPay18.Models;
using Raven.Client;

using simplyCQRS;
using simplyCQRS.Saga;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace RalmeVia.Module.PRPay18.CQRS.Sagas
{
    public class Informative4806D_CreateEFileSagaHandler : SagaHandler<Informative4806D_CreateEFileSaga, byte[]>
    {
        /// <summary>
        /// Session used to load the company and the preparer; its SaveChanges runs once, after all
        /// pages are processed.
        /// </summary>
        private readonly IDocumentSession _session;

        public Informative4806D_CreateEFileSagaHandler(IDocumentSession session)
        {
            _session = session;
        }

        /// <summary>
        /// Requires the company's informative-returns Preparer to be set and throws before building
        /// any record otherwise. The Year from ApplicationQuery becomes the tax year of every
        /// record that carries one.
        /// </summary>
        public override byte[] Handle(Informative4806D_CreateEFileSaga saga)
        {


            var companyId = _session.GetStringId<Company>(saga.CompanyId);
            var company = _session.Load<Company>(companyId);
            var application = Bus.Query<Data.Entities.Application>(new ApplicationQuery());


            if (String.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Preparer))
            {
                throw new Exception("Missing Preparer Info");
            }


            var preparer = _session.Load<Preparer>(company.AnnualInformation.InformativeReturns.Preparer);

            // Search for forms

            var page = 1;

            Informative4806D_SearchQueryResult result;

            var records = new List<object>();
            var deletedRecords = 0;

            // The engine is given every record type the file mixes. Records are written in the
            // order they are added to the records list, so submitter and payer come first and the
            // 480.5 summary comes last.
            var engine
                = new MultiRecordEngine(typeof(I4806DRecordStructure),
                                        typeof(I480SURecordStructure),
                                        typeof(I480PARecordStructure),
                                        typeof(I4805_RecordStructure));


            records.Add(GetI480SURecord(company, saga.Resubmit));
            records.Add(GetI480PARecord(company, preparer, application.Year, saga.FileType));

            var withoutSerial = new List<string>();

            var amendmentReason = string.Empty;


            // Pages of 1024 ordered by serial number; the loop repeats while a page comes back
            // full. For example, 2,500 forms take pages 1, 2 and 3 (1024, 1024, 452), while
            // exactly 1024 forms cause one more query for page 2.
            do
            {
                // Only forms that already have a serial number, have no e-file confirmation number
                // and match the saga's DocumentType are returned.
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
                        orderBy = Data.Enums.InformativeSortOptions.SerialNumber.ToString(),
                        status = "All",
                        pageSize = 1024
                    }
                });

                // A search with no matching forms throws with a message key instead of returning a
                // file holding only header and summary records.
                if (result.Total == 0)
                {
                    throw new Exception("UI_Informatives_Message_NoFormsToAddToFile");
                }
                foreach (var item in result.Informative4806D)
                {
                    // A failure building one form does not stop the loop: the contractor's name is
                    // collected and the remaining forms are still processed.
                    try
                    {
                        records.Add(GetInformative4806Ds(company, item, item.Contractor, saga.RecordType, application.Year));

                        // Overwritten on each success, so the 480.5 record gets the amendment
                        // reason of the last form processed.
                        amendmentReason = item.AmendmentReason;

                        // Set only after the record is built, so forms that fail are not tagged
                        // with this batch.
                        item.BatchId = saga.BatchId;

                        // deletedRecords counts the forms written while the saga's RecordType is
                        // X.
                        if (saga.RecordType == "X")
                        {
                            deletedRecords++;
                        }
                    }
                    catch (Exception)
                    {

                        // Individuals are listed as FirstName followed by LastName; any other
                        // contractor type is listed by CompanyName.
                        var name = item.Contractor.ContractorTypeId == Data.Enums.ContractorType.Individual ? $"{item.Contractor.FirstName} {item.Contractor.LastName}" : item.Contractor.CompanyName;

                        withoutSerial.Add(name);
                    }

                }

                page++;

            } while (result.Informative4806D.ToList().Count == 1024);

            // Saved before the missing-data check, so pending session changes are stored even when
            // the method then throws.
            _session.SaveChanges();

            if (withoutSerial.Count > 0)
            {

                // All failed contractors are reported in one exception, and no file bytes are
                // returned.
                throw new W2MissingDataException(withoutSerial, "UI_Informative_Message_MissingData");

            }



            // The summary record is built after the loop so it can use the amendment reason
            // collected there.
            records.Add(Get4805Records(company, application.Year, saga.FileType, amendmentReason, saga.RecordType, deletedRecords));

            var stream = new System.IO.MemoryStream();
            // With ASCII encoding, any non-ASCII character still present after
            // ReplaceSpecialCharacters is written as '?'.
            var writer = new System.IO.StreamWriter(stream, Encoding.ASCII);
            engine.WriteStream(writer, records);
            // Flush pushes the writer's buffered text into the MemoryStream; without it ToArray
            // could miss the end of the file.
            writer.Flush();

            return stream.ToArray();

        }

        /// <summary>
        /// Builds the submitter record from the company's informative-returns address and the
        /// preparer's physical address. ResubIndicator is "1" for a resubmission and "0" otherwise.
        /// </summary>
        private object GetI480SURecord(Company company, bool resubmit)
        {
            var preparer = _session.Load<Preparer>(company.AnnualInformation.InformativeReturns.Preparer);

            var contact = MiscHelpers.GetInformativesContact(company, true);

            var i480SU = new I480SURecordStructure();

            i480SU.SubmitterEin = company.EIN;

            i480SU.ResubIndicator = resubmit ? "1" : "0";

            i480SU.PayerIdType = CompanyHelper.GetPayerIdType(company);

            i480SU.CompanyName = CompanyHelper.GetPayerName(company).ReplaceSpecialCharacters().ToUpper();

            // Like the other records, this zip is left-padded, so a zip shorter than five
            // characters becomes five digits before Substring.
            var zip = string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Address.Zip) ? string.Empty.PadLeft(5, '0') : company.AnnualInformation.InformativeReturns.Address.Zip.Trim().PadLeft(5, '0');

            i480SU.CompanyAddressLine1 = company.AnnualInformation.InformativeReturns.Address.Street.ReplaceSpecialCharacters().ToUpper();

            i480SU.CompanyAddressLine2 = company.AnnualInformation.InformativeReturns.Address.Urbanization.ReplaceSpecialCharacters().ToUpper();

            i480SU.CompanyCity = company.AnnualInformation.InformativeReturns.Address.City.ReplaceSpecialCharacters().ToUpper();

            i480SU.CompanyState = company.AnnualInformation.InformativeReturns.Address.State.ToUpper();

            i480SU.CompanyZip = zip.Substring(0, 5);

            // A zip of "009251234" gives "00925" and "1234"; a zip of five or fewer characters
            // leaves the extension empty.
            i480SU.CompanyZipExt = zip.Length > 5 ? zip.Substring(5, zip.Length - 5) : string.Empty;

            // Joins first and last name with a space and appends "-" plus the second last name
            // only when one is present: "First", "Last", "Second" gives "FIRST LAST-SECOND", and
            // without a second last name gives "FIRST LAST".
            i480SU.SubmitterName = $"{preparer.FirstName.ReplaceSpecialCharacters().ToUpper()} {preparer.LastName.ReplaceSpecialCharacters().ToUpper()}{(!string.IsNullOrWhiteSpace(preparer.SecondLastName) ? "-" : string.Empty)}{(!string.IsNullOrWhiteSpace(preparer.SecondLastName) ? preparer.SecondLastName.ReplaceSpecialCharacters().ToUpper() : string.Empty)}";

            // The zip variable is reused for the preparer's address with the same padding rule.
            zip = string.IsNullOrWhiteSpace(preparer.PINS.PhysicalAddress.Zip) ? string.Empty.PadLeft(5, '0') : preparer.PINS.PhysicalAddress.Zip.Trim().PadLeft(5, '0');

            i480SU.SubmitterAddressLine1 = preparer.PINS.PhysicalAddress.Street.ToEfileStreetAddressLine();

            i480SU.SubmitterAddressLine2 = preparer.PINS.PhysicalAddress.Urbanization.ToEfileStreetAddressLine();

            i480SU.SubmitterCity = preparer.PINS.PhysicalAddress.City.ReplaceSpecialCharacters();

            i480SU.SubmitterState = preparer.PINS.PhysicalAddress.State;

            i480SU.SubmitterZipCode = zip.Substring(0, 5);

            i480SU.SubmitterZipCodeExt = zip.Length > 5 ? zip.Substring(5, zip.Length - 5) : string.Empty;

            i480SU.ContactName = contact.CompleteName.ReplaceSpecialCharacters();

            i480SU.ContactPhoneNumber = contact.MainPhone;

            i480SU.ContactEmail = contact.Email;

            i480SU.ContactFax = contact.Fax;

            i480SU.PreferredContactMethod = "2";

            return i480SU;

        }

        /// <summary>
        /// Builds the payer record. Unlike the submitter record, it takes the preparer as an
        /// argument and the tax year from Handle.
        /// </summary>
        private I480PARecordStructure GetI480PARecord(Company company, Preparer preparer, string year, string fileType)
        {
            var contact = MiscHelpers.GetInformativesContact(company, true);

            var i480PARecord = new I480PARecordStructure
            {
                TaxYear = year
            };

            // PreparerCode is "1" only for company preparers and blank for any other preparer
            // type.
            i480PARecord.PreparerCode = preparer.PreparerType == Data.Enums.PreparerType.Company ? "1" : string.Empty;

            i480PARecord.EmployerEin = company.EIN;

            i480PARecord.FormType = "X";

            i480PARecord.PayerIdType = CompanyHelper.GetPayerIdType(company);

            i480PARecord.FileType = fileType;

            var zip = string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Address.Zip) ? string.Empty.PadLeft(5, '0') : company.AnnualInformation.InformativeReturns.Address.Zip.Trim().PadLeft(5, '0');

            // The name is stored as GetPayerName returns it, without the special-character
            // replacement and upper-casing applied to the address fields.
            i480PARecord.EmployerName = CompanyHelper.GetPayerName(company, company.AnnualInformation.InformativeReturns);

            i480PARecord.EmployerPostalAddressLine1 = company.AnnualInformation.InformativeReturns.Address.Street.ReplaceSpecialCharacters().ToUpper();

            i480PARecord.EmployerPostalAddressLine2 = company.AnnualInformation.InformativeReturns.Address.Urbanization.ReplaceSpecialCharacters().ToUpper();

            i480PARecord.EmployerPostalCity = company.AnnualInformation.InformativeReturns.Address.City.ReplaceSpecialCharacters().ToUpper();

            i480PARecord.EmployerPostalState = company.AnnualInformation.InformativeReturns.Address.State.ToUpper();

            i480PARecord.EmployerPostalZip = zip.Substring(0, 5);

            i480PARecord.EmployerPostalZipExt = zip.Length > 5 ? zip.Substring(5, zip.Length - 5) : string.Empty;

            i480PARecord.ContactEmail = contact.Email;




            return i480PARecord;
        }

        /// <summary>
        /// Maps one 480.6D form to its record. Addresses come from the company's and the
        /// contractor's PostalAddress, not from the informative-returns address used in the header
        /// records. Any exception here is caught by Handle and reported under the contractor's
        /// name.
        /// </summary>
        private I4806DRecordStructure GetInformative4806Ds(Company company, Informative4806D i4806D, Contractor contractor, string recordType, string year)
        {


            var i4806DRecord = new I4806DRecordStructure();

            i4806DRecord.ControlNumber = i4806D.SerialNumber;

            i4806DRecord.DocumentType = recordType;

            i4806DRecord.TaxYear = year;

            i4806DRecord.PayerIdType = CompanyHelper.GetPayerIdType(company);

            i4806DRecord.WithholdingAgentEin = company.EIN;

            i4806DRecord.WithholdingAgentName = CompanyHelper.GetPayerName(company).ReplaceSpecialCharacters().ToUpper();

            var zip = string.IsNullOrWhiteSpace(company.PostalAddress.Zip) ? string.Empty.PadLeft(5, '0') : company.PostalAddress.Zip.Trim().PadLeft(5, '0');

            i4806DRecord.WithholdingAgentPostalAddressLine1 = company.PostalAddress.Street.ReplaceSpecialCharacters().ToUpper();

            i4806DRecord.WithholdingAgentPostalAddressLine2 = company.PostalAddress.Urbanization.ReplaceSpecialCharacters().ToUpper();

            i4806DRecord.WithholdingAgentPostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();

            i4806DRecord.WithholdingAgentPostalState = company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper();

            i4806DRecord.WithholdingAgentPostalZip = zip.Substring(0, 5);

            // Here the extension is always four characters: "0092512" gives "00925" and "0012",
            // and a zip of five or fewer characters gives "0000".
            i4806DRecord.WithholdingAgentPostalZipExt = zip.Length > 5 ? zip.Substring(5, zip.Length - 5).PadLeft(4, '0') : "0000";

            // 1 for company payees, 2 for any other contractor type.
            i4806DRecord.TypeIdPayee = contractor.ContractorTypeId == Data.Enums.ContractorType.Company ? 1 : 2;

            i4806DRecord.PayeeSSN = contractor.SSN;

            // The form's own bank account is used first, then the contractor's, and otherwise an
            // empty string. i4806D.Data is read here without '?.', so a form whose Data is null
            // throws at this line and Handle reports it as missing data.
            i4806DRecord.BankAccountNo = string.IsNullOrWhiteSpace(i4806D.Data.BankAccountNo) ? string.IsNullOrWhiteSpace(contractor.BankAccountNo) ? string.Empty : contractor.BankAccountNo : i4806D.Data.BankAccountNo;

            // Company payees fill PayeeName; individual payees leave it empty and fill the
            // separate name fields further down.
            i4806DRecord.PayeeName = i4806D.Contractor.ContractorTypeId == Data.Enums.ContractorType.Company ? contractor.CompanyName.ReplaceSpecialCharacters().ToUpper() : string.Empty;

            zip = string.IsNullOrWhiteSpace(contractor.PostalAddress.Zip) ? string.Empty.PadLeft(5, '0') : contractor.PostalAddress.Zip.Trim().PadLeft(5, '0');

            i4806DRecord.PayeePostalAddressLine1 = contractor.PostalAddress.Street.ReplaceSpecialCharacters().ToUpper();

            i4806DRecord.PayeePostalAddressLine2 = contractor.PostalAddress.Urbanization.ReplaceSpecialCharacters().ToUpper();

            i4806DRecord.PayeePostalCity = contractor.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();

            i4806DRecord.PayeePostalState = contractor.PostalAddress.State.ReplaceSpecialCharacters().ToUpper();

            i4806DRecord.PayeePostalZip = zip.Substring(0, 5);

            i4806DRecord.PayeePostalZipExt = zip.Length > 5 ? zip.Substring(5, zip.Length - 5).PadLeft(4, '0') : "0000";

            // Each amount falls back to 0 when the '?.' chain yields null.
            i4806DRecord.AccumulatedGain = i4806D.Data?.AccumulatedGain ?? 0m;

            i4806DRecord.DistributionsAmountsSection1023_06j = i4806D.Data?.DistributionsAmountsSection1023_06j ?? 0m;

            i4806DRecord.CompensationInjuriesSection1031_01b = i4806D.Data?.CompensationInjuriesSection1031_01b ?? 0m;

            i4806DRecord.DistributionsNonDeductibleRetirementAccts = i4806D.Data?.DistributionsNonDeductibleRetirementAccts ?? 0m;

            i4806DRecord.RentResidentialProperty = i4806D.Data?.RentResidentialProperty ?? 0m;

            i4806DRecord.OtherPayments = i4806D.Data?.OtherPayments ?? 0m;

            i4806DRecord.OtherPaymentsAlternativeTax = i4806D.Data?.OtherPaymentsAlternativeTax ?? 0m;

            i4806DRecord.InterestObligationsUSA = i4806D.Data?.InterestObligationsUSA ?? 0m;

            i4806DRecord.InterestObligationsPR = i4806D.Data?.InterestObligationsPR ?? 0m;

            i4806DRecord.InterestMortgage = i4806D.Data?.InterestMortgage ?? 0m;

            i4806DRecord.OtherInterest = i4806D.Data?.OtherInterest ?? 0m;

            i4806DRecord.DividendsCooperative = i4806D.Data?.DividendsCooperative ?? 0m;

            i4806DRecord.DividendsInternationalInsurer = i4806D.Data?.DividendsInternationalInsurer ?? 0m;

            i4806DRecord.DebtDischarge = i4806D.Data?.DebtDischarge ?? 0m;

            i4806DRecord.OtherInterestNotSubjectAlternateBasicTax = i4806D.Data?.OtherInterestNotSubjectAlternateBasicTax ?? 0m;

            i4806DRecord.DividendsExemptBusinessesNotAlternateBasicTax = i4806D.Data?.DividendsExemptBusinessesNotAlternateBasicTax ?? 0m;

            i4806DRecord.OtherDividends = i4806D.Data?.OtherDividends ?? 0m;

            i4806DRecord.OtherDividendsAlternateBasicTax = i4806D.Data?.OtherDividendsAlternateBasicTax ?? 0m;

            i4806DRecord.OtherDividendsNotAlternateBasicTax = i4806D.Data?.OtherDividendsNotAlternateBasicTax ?? 0m;

            i4806DRecord.OtherPaymentsNotAlternativeTax = i4806D.Data?.OtherPaymentsNotAlternativeTax ?? 0m;

            // Only individuals get the separate name fields; other contractor types leave them
            // unset.
            if (i4806D.Contractor.ContractorTypeId == Data.Enums.ContractorType.Individual)
            {
                i4806DRecord.PayeeFirstName = contractor.FirstName.ReplaceSpecialCharacters().ToUpper();
                i4806DRecord.PayeeMiddleName = contractor.MiddleName.ReplaceSpecialCharacters().ToUpper();
                i4806DRecord.PayeeLastName = contractor.LastName.ReplaceSpecialCharacters().ToUpper();
                i4806DRecord.PayeeSecondLastName = contractor.SecondLastName.ReplaceSpecialCharacters().ToUpper();
            }

            var code1 = i4806D.Data?.Bankruptcy == true ? "A" : string.Empty;

            var code2 = i4806D.Data?.Insolvence == true ? "B" : string.Empty;

            var code3 = i4806D.Data?.StudentLoan == true ? "C" : string.Empty;

            var code4 = i4806D.Data?.MortgageLoan == true ? "D" : string.Empty;

            // Each true flag adds its letter in A-D order: Bankruptcy and StudentLoan true give
            // "AC", and no flags give an empty code.
            i4806DRecord.ExemptionCode = $"{code1}{code2}{code3}{code4}".Replace(" ", string.Empty);

            i4806DRecord.DividendsAct142017 = i4806D.Data?.DividendsAct142017 ?? 0m;

            // The original form's serial number is sent for amended forms and for X records;
            // otherwise the value is 0.
            i4806DRecord.ControlNumberOfOriginal480s = (i4806D.Amended || recordType == "X") ? i4806D.OriginalSerialNumber : 0;

            // A reason is given only for amended forms outside X records, and it defaults to
            // "Correcciones" when the form has none.
            if (recordType != "X" && i4806D.Amended)
            {
                i4806DRecord.ReasonForChange = string.IsNullOrEmpty(i4806D.AmendmentReason) ? "Correcciones" : i4806D.AmendmentReason;
            }
            else
            {
                i4806DRecord.ReasonForChange = string.Empty;
            }


            return i4806DRecord;

        }

        /// <summary>
        /// Builds the closing summary record. Its document count and paid total come from a
        /// separate summary query over the company's 480.6D forms, not from the records written to
        /// this file.
        /// </summary>
        private I4805_RecordStructure Get4805Records(Company company, string year, string fileType, string amendedReason, string recordType, int totalDeletedRecords)
        {


            var i4805 = new I4805_RecordStructure();

            // Any fileType other than "O" yields "A", but ReasonForChange is set only when
            // fileType is exactly "A".
            i4805.DocumentType = fileType == "O" ? "O" : "A";

            if (fileType == "A")
            {
                i4805.ReasonForChange = string.IsNullOrEmpty(amendedReason) ? "Correcciones" : amendedReason;
            }

            i4805.FormType = "X";
            i4805.TaxYear = year;
            i4805.PayerIdType = CompanyHelper.GetPayerIdType(company);

            i4805.WithholdingAgentEin = company.EIN;
            i4805.WithholdingAgentName = CompanyHelper.GetPayerName(company).ReplaceSpecialCharacters().ToUpper();

            i4805.WithholdingAgentPostalAddressLine1 = company.PostalAddress.Street.ReplaceSpecialCharacters().ToUpper();

            i4805.WithholdingAgentPostalAddressLine2 = company.PostalAddress.Urbanization.ReplaceSpecialCharacters().ToUpper();

            i4805.WithholdingAgentPostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();

            i4805.WithholdingAgentPostalState = company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper();

            var zip = string.IsNullOrWhiteSpace(company.PostalAddress.Zip) ? string.Empty.PadLeft(5, '0') : company.PostalAddress.Zip.Trim().PadLeft(5, '0');

            i4805.WithholdingAgentPostalZip = zip.Substring(0, 5);

            i4805.WithholdingAgentPostalZipExt = zip.Length > 5 ? zip.Substring(5, zip.Length - 5).PadLeft(4, '0') : "0000";

            var count = Bus.Query<Informative4805SummaryQueryResult>(new Informative4805SummaryQuery
            {
                CompanyId = company.Id,
                InformativeType = Data.Enums.InformativeType.I480_6D
            });

            i4805.NumberOfDocuments = count.TotalCount;

            // The withheld total is fixed at zero, while TotalAmountPaid comes from the summary
            // query.
            i4805.TotalAmountWithheld = 0m;

            i4805.TotalAmountPaid = count.TotalPaid;

            i4805.TaxPayerType = CompanyHelper.GetTaxPayerType(company);


            return i4805;

        }


    }
}
