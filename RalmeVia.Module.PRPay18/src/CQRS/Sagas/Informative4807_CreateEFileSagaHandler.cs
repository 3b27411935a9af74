/*
 * Builds a fixed-width ASCII e-file, returned as bytes, from a company's 480.7-type informative
 * forms. Handle loads the company, application settings and preparer, then adds records to one
 * list in file order: a submitter record, a payer record, one detail record per form, a 480.7B1-7
 * summary and a 480.5 summary. Forms are read in pages of 1024, ordered by serial number. The loop
 * feeds the summaries through the _totalPenaltyWithheld field, the last amendment reason and the
 * count of deleted records, so both summary builders must run after the loop. A FileHelpers
 * MultiRecordEngine then writes the whole list to a memory stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using AutoMapper;
using FileHelpers;
using RalmeVia.Data;
using RalmeVia.Module.PRPay18.CQRS.Queries;
using RalmeVia.Module.PRPay18.Data;
using RalmeVia.Module.PRPay18.Data.Entities;
using RalmeVia.Module.PRPay18.Data.Entities.Informatives;
using RalmeVia.Module.PRPay18.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay18.Data.Enums;
using RalmeVia.Module.PRPay18.Data.FileStructure;
using RalmeVia.Module.PRPay18.Data.FileStructure.Informatives;
using RalmeVia.Module.PRPay18.Data.Reducers;
using RalmeVia.Module.PRPay18.Infrastructure.Calculations;
using RalmeVia.Module.PRPay18.Infrastructure.Helpers;
using RalmeVia.Module.PRPay18.Infrastructure.Helpers.W2;
using RalmeVia.Module.PRPay18.Mappings;
using RalmeVia.Module.PRPay18.Models;
using RalmeVia.Utils.Exceptions;
using RalmeVia.Utils.Extensions;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Saga;
namespace RalmeVia.Module.PRPay18.CQRS.Sagas {
    /// <summary>
    /// Saga handler whose result is the finished file as a byte array; the only dependency is a
    /// Raven document session, used to load the company and preparer.
    /// </summary>
    public class Informative4807_CreateEFileSagaHandler : SagaHandler<Informative4807_CreateEFileSaga, byte[]> {
        private readonly IDocumentSession _session;
        /// <summary>
        /// Running sum of PenaltyWithheld over each form whose detail record was built. Handle adds
        /// to it and Get4805Records reads it, so it is only meaningful after the paging loop has
        /// finished.
        /// </summary>
        private decimal _totalPenaltyWithheld;
        public Informative4807_CreateEFileSagaHandler(IDocumentSession session) {
            _session = session;
        }
        /// <summary>
        /// Throws when the preparer id is blank, when a page reports a total of zero, or after all
        /// pages when any form failed to build; in those cases no bytes are returned. Otherwise it
        /// returns the encoded file.
        /// </summary>
        public override byte[] Handle(Informative4807_CreateEFileSaga saga) {
            //Get record of the company
            string companyId = _session.GetStringId<Company>(saga.CompanyId);
            var company = _session.Load<Company>(companyId);
            //Get info about the application configuration
            var app = Bus.Query<Application>(new ApplicationQuery());
            // A blank or whitespace-only preparer id stops the run before any form is queried or
            // record built.
            if (string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Preparer)) {
                throw new Exception("Missing Preparer Info");
            }
            //Get info about the preparer registered in the company
            var preparer = _session.Load<Preparer>(company.AnnualInformation.InformativeReturns.Preparer);
            //Start batching information
            var iteration = 1;
            // Holds only the most recent page; the loop condition reads its size to decide whether
            // to ask for another page.
            Informative4807_SearchQueryResult models;
            // Order of this list is the order of lines in the file: submitter, payer, details in
            // serial-number order, then the two summary records.
            var result = new List<dynamic>();
            // Rises by one per successful form only when the saga's record type is "X". Because
            // the record type is fixed for the whole run, this ends up either zero or the number
            // of detail records.
            var totalDeletedRecords = 0;
            //Bind every record registered into the engine
            var multiEngineEngine = new MultiRecordEngine(
                typeof(I4807_RecordStructure),
                typeof(I480SURecordStructure),
                typeof(I480PARecordStructure),
                typeof(I4807B1_7_RecordStructure),
                typeof(I4805_RecordStructure));
            //Generate the submitter and payer records
            result.Add(GetI480SURecord(company, saga.Resubmit));
            result.Add(GetI480PARecord(company, preparer, app.Year, saga.FileType));

            // Overwritten by each successful form, so it ends as the amendment reason of the last
            // form in serial-number order. It stays empty when no form succeeded or the last one
            // had none, and it is passed to both summary records.
            string lastAmendedReason = string.Empty;
            // Display names of forms whose detail record threw; they are gathered so every failing
            // payee is reported in one exception instead of stopping at the first.
            List<string> nonexistingTaxReturns = new List<string>();
            //Generate the 480.7 records for each form
            do {
                // Get forms in chunks of 1024
                models = Bus.Query<Informative4807_SearchQueryResult>(new Informative4807_SearchQuery() {
                    CompanyId = company.Id,
                    OnlyFormsWithSerialNumber = true,
                    OnlyFormsWithoutEFileConfirmationlNumber = true,
                    FilterByDocumentType = true,
                    DocumentType = saga.DocumentType,
                    PagingModel = new InformativePagingModel() {
                        currentPage = iteration,
                        orderBy = InformativeSortOptions.SerialNumber.ToString(),
                        status = "All",
                        pageSize = 1024
                    }
                });

                // The check runs on every page, so a company with no matching forms (serial number
                // present, no e-file confirmation, matching document type) never produces a file.
                if (models.Total == 0) {
                    throw new Exception("UI_Informatives_Message_NoFormsToAddToFile");
                }
                // Each step after GetInformative4807s runs only if that call did not throw, so a
                // failed form adds nothing to the penalty sum, batch id or deletion count.
                foreach (var model in models.Informative4807) {
                    try {
                        result.AddRange(GetInformative4807s(company, model, model.Contractor, saga.RecordType, app.Year));

                        // A form with no Data or no Amount adds 0 to the sum.
                        _totalPenaltyWithheld += model.Data?.Amount?.PenaltyWithheld ?? 0;

                        // Marks the form with this saga's batch id; the id is set only on forms
                        // whose record was built.
                        model.BatchId = saga.BatchId;

                        lastAmendedReason = model.AmendmentReason;

                        // "X" is the record type that is counted as a deletion and later drives
                        // the original control number in each detail record.
                        if (saga.RecordType == "X") {
                            totalDeletedRecords += 1;
                        }
                    } catch (Exception) {
                        // Individuals are listed as "First Last"; every other contractor type is
                        // listed by its company name.
                        var fullName = model.Contractor.ContractorTypeId == ContractorType.Individual ? string.Format("{0} {1}", model.Contractor.FirstName, model.Contractor.LastName) : model.Contractor.CompanyName;
                        nonexistingTaxReturns.Add(fullName);
                    }
                }

                // Paging stops once a page returns fewer than 1024 forms. For example, 2500 forms
                // are read as pages 1 (1024), 2 (1024) and 3 (452), and the loop ends after page
                // 3.
                iteration++;
            } while (models.Informative4807.ToList().Count == 1024);

            // Raised only after every page has been read, so the message carries all failing names
            // and no partial file is produced.
            if(nonexistingTaxReturns.Count > 0) {
                throw new W2MissingDataException(nonexistingTaxReturns, "UI_Informative_Message_MissingData");
            }

            // The summaries come after the loop because they use the last amendment reason, the
            // deletion count and the accumulated penalty gathered there.
            result.Add(Get4807B17Record(company, app.Year, saga.FileType, lastAmendedReason));
            result.Add(Get4805Records(company, app.Year, saga.FileType, lastAmendedReason, saga.RecordType, totalDeletedRecords));

            // Records are written as ASCII, so any character outside that range is not kept as-is
            // in the output.
            var memoryStream = new MemoryStream();
            var stringWriter = new StreamWriter(memoryStream, Encoding.ASCII);
            multiEngineEngine.WriteStream(stringWriter, result);
            // Flush pushes the writer's buffered text into the memory stream; without it ToArray
            // could return a truncated or empty file.
            stringWriter.Flush();
            //Return result
            return memoryStream.ToArray();
        }

        /// <summary>
        /// Builds the submitter record from the company's informative-return address and the
        /// preparer's PINS physical address. The preparer is loaded again by the same id that
        /// Handle used.
        /// </summary>
        private object GetI480SURecord(Company company, bool resubmit) {
            var preparer = _session.Load<Preparer>(company.AnnualInformation.InformativeReturns.Preparer);
            // Contact details (name, phone, email, fax) come from the company's informatives
            // contact.
            var contact = MiscHelpers.GetInformativesContact(company, true);

            var record = new I480SURecordStructure();
            record.SubmitterEin = company.EIN;
            // The resubmission flag is written as the text "1" or "0".
            record.ResubIndicator = resubmit ? "1" : "0";
            record.PayerIdType = CompanyHelper.GetPayerIdType(company);
            record.CompanyName = CompanyHelper.GetPayerName(company).ReplaceSpecialCharacters().ToUpper();
            // Zip handling: blank gives "00000"; "901" is padded to "00901"; "009011234" splits
            // into zip "00901" and extension "1234". The extension here is the leftover text
            // as-is, without padding.
            var postalCode = string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Address.Zip) ? string.Empty.PadLeft(5, '0') : company.AnnualInformation.InformativeReturns.Address.Zip.Trim().PadLeft(5, '0');
            record.CompanyAddressLine1 = company.AnnualInformation.InformativeReturns.Address.Street.ReplaceSpecialCharacters().ToUpper();
            record.CompanyAddressLine2 = company.AnnualInformation.InformativeReturns.Address.Urbanization.ReplaceSpecialCharacters().ToUpper();
            record.CompanyCity = company.AnnualInformation.InformativeReturns.Address.City.ReplaceSpecialCharacters().ToUpper();
            record.CompanyState = company.AnnualInformation.InformativeReturns.Address.State.ToUpper();
            record.CompanyZip = postalCode.Substring(0, 5);
            record.CompanyZipExt = postalCode.Length > 5 ? postalCode.Substring(5, postalCode.Length - 5) : string.Empty;
            // Formats the name as "FIRST LAST", adding "-SECONDLAST" only when a second last name
            // exists, for example "ANA RUIZ-GIL".
            record.SubmitterName = string.Format("{0} {1}{2}{3}", preparer.FirstName.ReplaceSpecialCharacters().ToUpper(), preparer.LastName.ReplaceSpecialCharacters().ToUpper(), !string.IsNullOrWhiteSpace(preparer.SecondLastName) ? "-" : string.Empty, !string.IsNullOrWhiteSpace(preparer.SecondLastName) ? preparer.SecondLastName.ReplaceSpecialCharacters().ToUpper() : string.Empty);
            postalCode = string.IsNullOrWhiteSpace(preparer.PINS.PhysicalAddress.Zip) ? string.Empty.PadLeft(5, '0') : preparer.PINS.PhysicalAddress.Zip.Trim().PadLeft(5, '0');
            // Submitter address lines go through ToEfileStreetAddressLine, while the city is only
            // stripped of special characters and the state is copied unchanged.
            record.SubmitterAddressLine1 = preparer.PINS.PhysicalAddress.Street.ToEfileStreetAddressLine();
            record.SubmitterAddressLine2 = preparer.PINS.PhysicalAddress.Urbanization.ToEfileStreetAddressLine();
            record.SubmitterCity = preparer.PINS.PhysicalAddress.City.ReplaceSpecialCharacters();
            record.SubmitterState = preparer.PINS.PhysicalAddress.State;
            record.SubmitterZipCode = postalCode.Substring(0, 5);
            record.SubmitterZipCodeExt = postalCode.Length > 5 ? postalCode.Substring(5, postalCode.Length - 5) : string.Empty;
            record.ContactName = contact.CompleteName.ReplaceSpecialCharacters();
            record.ContactPhoneNumber = contact.MainPhone;
            record.ContactEmail = contact.Email;
            record.ContactFax = contact.Fax;
            record.PreferredContactMethod = "2";
            return record;
        }

        /// <summary>
        /// Builds the payer record for the given tax year and file type from the same
        /// informative-return address as the submitter record. The preparer code is "1" only when
        /// the preparer is a company and empty otherwise.
        /// </summary>
        private object GetI480PARecord(Company company, Preparer preparer, string year, string fileType) {
            var contact = MiscHelpers.GetInformativesContact(company, true);
            var record = new I480PARecordStructure
            {
                TaxYear = year
            };
            record.PreparerCode = preparer.PreparerType == PreparerType.Company ? "1" : string.Empty;
            record.PayerIdType = CompanyHelper.GetPayerIdType(company);
            record.EmployerEin = company.EIN;
            record.FormType = "4";
            record.FileType = fileType;
            var postalCode = string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Address.Zip) ? string.Empty.PadLeft(5, '0') : company.AnnualInformation.InformativeReturns.Address.Zip.Trim().PadLeft(5, '0');

            // This uses the GetPayerName overload that also takes the informative-return settings,
            // and the result is not uppercased or stripped like the other names.
            record.EmployerName = CompanyHelper.GetPayerName(company, company.AnnualInformation.InformativeReturns);
            record.EmployerPostalAddressLine1 = company.AnnualInformation.InformativeReturns.Address.Street.ReplaceSpecialCharacters().ToUpper();
            record.EmployerPostalAddressLine2 = company.AnnualInformation.InformativeReturns.Address.Urbanization.ReplaceSpecialCharacters().ToUpper();
            record.EmployerPostalCity = company.AnnualInformation.InformativeReturns.Address.City.ReplaceSpecialCharacters().ToUpper();
            record.EmployerPostalState = company.AnnualInformation.InformativeReturns.Address.State.ToUpper();
            record.EmployerPostalZip = postalCode.Substring(0, 5);
            record.EmployerPostalZipExt = postalCode.Length > 5 ? postalCode.Substring(5, postalCode.Length - 5) : string.Empty;
            record.ContactEmail = contact.Email;
            return record;
        }

        /// <summary>
        /// Builds one detail record for a single form. The withholding agent comes from the
        /// company's postal address, and the payee comes from the contractor. Missing form data
        /// becomes zeros or empty text, and the total is recomputed here. The list always holds
        /// exactly one record.
        /// </summary>
        private List<dynamic> GetInformative4807s(Company company, Informative4807 i4807, Contractor contractor, string recordType, string year) {
            var result = new List<dynamic>(1);
            var record = new I4807_RecordStructure
            {
                ControlNumber = i4807.SerialNumber,
                DocumentType = recordType,
                TaxYear = year,
                PayerIdType = CompanyHelper.GetPayerIdType(company),
                WithholdingAgentEin = company.EIN,
                WithholdingAgentName = CompanyHelper.GetPayerName(company).ReplaceSpecialCharacters().ToUpper(),
                WithholdingAgentPostalAddressLine1 = company.PostalAddress.Street.ReplaceSpecialCharacters().ToUpper(),
                WithholdingAgentPostalAddressLine2 = company.PostalAddress.Urbanization.ReplaceSpecialCharacters().ToUpper(),
                WithholdingAgentPostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper(),
                WithholdingAgentPostalState = company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper()
            };
            var postalCode = string.IsNullOrWhiteSpace(company.PostalAddress.Zip) ? string.Empty.PadLeft(5, '0') : company.PostalAddress.Zip.Trim().PadLeft(5, '0');
            record.WithholdingAgentPostalZip = postalCode.Substring(0, 5);
            // Unlike the submitter record, the extension is left-padded to four digits and
            // defaults to "0000"; for example, "00901123" becomes zip "00901" and extension
            // "0123".
            record.WithholdingAgentPostalZipExt = postalCode.Length > 5 ? postalCode.Substring(5, postalCode.Length - 5).PadLeft(4, '0') : "0000";
            // Payee id type is 1 for company contractors and 2 for every other type.
            record.TypeIdPayee = contractor.ContractorTypeId == ContractorType.Company ? 1 : 2;
            record.PayeeSSN = contractor.SSN;
            // Only company payees get a single payee name; individuals get separate name parts
            // further down, and other types get neither.
            record.PayeeName = i4807.Contractor.ContractorTypeId == ContractorType.Company ? contractor.CompanyName.ReplaceSpecialCharacters().ToUpper() : string.Empty;
            record.PayeePostalAddressLine1 = contractor.PostalAddress.Street.ReplaceSpecialCharacters().ToUpper();
            record.PayeePostalAddressLine2 = contractor.PostalAddress.Urbanization.ReplaceSpecialCharacters().ToUpper();
            record.PayeePostalCity = contractor.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
            record.PayeePostalState = contractor.PostalAddress.State.ReplaceSpecialCharacters().ToUpper();
            postalCode = string.IsNullOrWhiteSpace(contractor.PostalAddress.Zip) ? string.Empty.PadLeft(5, '0') : contractor.PostalAddress.Zip.Trim().PadLeft(5, '0');
            record.PayeePostalZip = postalCode.Substring(0, 5);
            record.PayeePostalZipExt = postalCode.Length > 5 ? postalCode.Substring(5, postalCode.Length - 5).PadLeft(4, '0') : "0000";
            // Each amount falls back to 0 when the form's data, the amount block or a nested block
            // is null, so a form without data still yields a record of zeros.
            record.IraAccountNo = i4807.Data?.IRANumber ?? string.Empty;
            record.TotalBalanceBeginningYear = i4807.Data?.Amount?.TotalBalanceBeginningYear ?? 0;
            record.ContributionsTaxableYear = i4807.Data?.Amount?.ContributionsTaxableYear ?? 0;
            record.RolloverContributions = i4807.Data?.Amount?.RolloverContributions ?? 0;
            record.RolloverWithdrawals = i4807.Data?.Amount?.RolloverWithdrawals ?? 0;
            record.RefundExcessContributions = i4807.Data?.Amount?.RefundExcessContributions ?? 0;

            record.PenaltyWithheld = i4807.Data?.Amount?.PenaltyWithheld ?? 0;
            record.TaxWithheldFromInterest = i4807.Data?.Amount?.TaxWithheldFromInterest ?? 0;
            record.TaxWithheldIncomeFromSourcesWithinPuertoRico = i4807.Data?.Amount?.TaxWithheldIncomeFromSourcesWithinPuertoRico ?? 0;
            record.TaxWithheldIncomeFromGovernmentPensioners = i4807.Data?.Amount?.TaxWithheldIncomeFromGovernmentPensioners ?? 0;
            record.TaxWithheldSourceNonResidents = i4807.Data?.Amount?.TaxWithheldSourceNonResidents ?? 0;

            //Income
            record.Contributions = i4807.Data?.Distributions?.Contributions ?? 0;
            record.VoluntaryContributions = i4807.Data?.Distributions?.VoluntaryContributions ?? 0;
            record.ExemptInterest = i4807.Data?.Distributions?.ExemptInterest ?? 0;
            record.InterestFinancialInstitution = i4807.Data?.Distributions?.InterestFinancialInstitution ?? 0;
            record.IncomeWithinPR = i4807.Data?.Distributions?.IncomeWithinPR ?? 0;
            record.OtherIncome = i4807.Data?.Distributions?.OtherIncome ?? 0;
            record.GovernmentPensionersContributions = i4807.Data?.Distributions?.GovernmentPensioners?.Contributions ?? 0;
            record.ElegibleInterest = i4807.Data?.Distributions?.GovernmentPensioners?.ElegibleInterest ?? 0;
            record.GovernmentPensionersOtherIncome = i4807.Data?.Distributions?.GovernmentPensioners?.OtherIncome ?? 0;
            record.GovernmentPensionersTotal = i4807.Data?.Distributions?.GovernmentPensioners?.Subtotal ?? 0;
            record.Prepaid10PctSection1081_06 = i4807.Data?.Distributions?.Prepaid10PctSection1081_06 ?? 0;
            record.TaxWithheldEconomicEmergency = i4807.Data?.Amount?.TaxWithheldEconomicEmergency ?? 0;
            record.EconomicEmergencyTaxableAmount = i4807.Data?.Distributions?.EconomicEmergency?.TaxableAmount ?? 0;
            record.EconomicEmergencyExemptAmount = i4807.Data?.Distributions?.EconomicEmergency?.ExemptAmount ?? 0;
            record.EconomicEmergencyExemptInterest = i4807.Data?.Distributions?.EconomicEmergency?.ExemptInterest ?? 0;
            record.EconomicEmergencyTotal = i4807.Data?.Distributions?.EconomicEmergency?.Subtotal ?? 0;

            // When the form has no distributions, a new empty object stands in. Otherwise Total is
            // written back onto the form's own distributions object.
            var distribution = i4807.Data?.Distributions ?? new I480_7Distributions();
            // Total is the rounded sum of eleven distribution parts, including both subtotals and
            // the three prepaid amounts. For example, contributions 1000 plus other income 250.50,
            // with all other parts zero, gives 1250.50.
            distribution.Total = (distribution.Contributions + distribution.VoluntaryContributions + distribution.ExemptInterest + distribution.InterestFinancialInstitution + distribution.OtherIncome + distribution.IncomeWithinPR + distribution.GovernmentPensioners.Subtotal + distribution.Prepaid5PctSection1081_06 + distribution.Prepaid10PctSection1081_06 + distribution.Prepaid8PctSection1023_23 + distribution.EconomicEmergency.Subtotal).RoundAway(2);

            record.Total = distribution.Total;
            // The 5% and 8% prepaid fields are read from the same distributions object as the
            // total, so they are zero when the fallback object was used.
            record.Prepaid5PctSection1081_06 = distribution.Prepaid5PctSection1081_06;

            // Name parts are filled only for individual contractors; for company payees they stay
            // at their defaults.
            if (contractor.ContractorTypeId == ContractorType.Individual) {
                record.PayeeFirstName = contractor.FirstName.ReplaceSpecialCharacters().ToUpper();
                record.PayeeMiddleName = contractor.MiddleName.ReplaceSpecialCharacters().ToUpper();
                record.PayeeLastName = contractor.LastName.ReplaceSpecialCharacters().ToUpper();
                record.PayeeSecondLastName = contractor.SecondLastName.ReplaceSpecialCharacters().ToUpper();
            }

            record.Prepaid8PctSection1023_23 = distribution.Prepaid8PctSection1023_23;

            // The original form's serial number is kept for amended forms and for record type "X";
            // every other form sends 0.
            record.ControlNumberOfOriginal480s = i4807.Amended || recordType == "X"
                ? i4807.OriginalSerialNumber
                : 0;
            // A reason is sent only for amended forms that are not "X". An empty amendment reason
            // is sent as "Correcciones", and "X" forms always send empty text.
            record.ReasonForChange = recordType != "X" && i4807.Amended ? string.IsNullOrEmpty(i4807.AmendmentReason) ? "Correcciones" : i4807.AmendmentReason : string.Empty;
            result.Add(record);

            return result;
        }

        /// <summary>
        /// Builds the 480.5 summary record. DocumentType is "O" only for file type "O" and "A" for
        /// any other value. A reason is added only when the file type is exactly "A", so another
        /// value gets "A" with no reason.
        /// </summary>
        private I4805_RecordStructure Get4805Records(Company company, string year, string fileType, string amendedReason, string recordType, int totalDeletedRecords) {
            var record = new I4805_RecordStructure();
            record.DocumentType = fileType == "O" ? "O" : "A";

            if(fileType == "A") {
                // An empty reason is sent as "Correcciones", the same default the detail records
                // use.
                record.ReasonForChange = (string.IsNullOrEmpty(amendedReason) ? "Correcciones" : amendedReason);
            }

            record.FormType = "4";
            record.TaxYear = year;
            record.PayerIdType = CompanyHelper.GetPayerIdType(company);
            record.WithholdingAgentEin = company.EIN;
            record.WithholdingAgentName = CompanyHelper.GetPayerName(company).ReplaceSpecialCharacters().ToUpper();
            record.WithholdingAgentPostalAddressLine1 = company.PostalAddress.Street.ReplaceSpecialCharacters().ToUpper();
            record.WithholdingAgentPostalAddressLine2 = company.PostalAddress.Urbanization.ReplaceSpecialCharacters().ToUpper();
            record.WithholdingAgentPostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
            record.WithholdingAgentPostalState = company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper();
            var postalCode = string.IsNullOrWhiteSpace(company.PostalAddress.Zip) ? string.Empty.PadLeft(5, '0') : company.PostalAddress.Zip.Trim().PadLeft(5, '0');
            record.WithholdingAgentPostalZip = postalCode.Substring(0, 5);
            record.WithholdingAgentPostalZipExt = postalCode.Length > 5 ? postalCode.Substring(5, postalCode.Length - 5).PadLeft(4, '0') : "0000";
            // Document count and totals come from a company-wide 480.7 summary query, not from the
            // records built in this run. Only the penalty amount comes from the loop.
            var result = Bus.Query<Informative4805SummaryQueryResult>(new Informative4805SummaryQuery() {
                CompanyId = company.Id,
                InformativeType = InformativeType.I480_7
            });

            record.NumberOfDocuments = result.TotalCount;

            //Money
            record.PenaltyWithheld = _totalPenaltyWithheld;
            record.TotalAmountWithheld = result.TotalWithheld;
            record.TotalAmountPaid = result.TotalPaid;
            record.TaxPayerType = CompanyHelper.GetTaxPayerType(company);
            
            return record;
        }

        /// <summary>
        /// Builds the 480.7B1-7 summary from the company's postal and physical addresses plus
        /// totals calculated from a stored or derived report. The reason is the one passed in,
        /// unchanged and without a default, and it is used only for file type "A".
        /// </summary>
        private I4807B1_7_RecordStructure Get4807B17Record(Company company, string year, string fileType, string amendedReason) {
            var record = new I4807B1_7_RecordStructure
            {
                DocumentType = fileType == "O" ? "O" : "A",
                ReasonForChange = fileType == "A" ? amendedReason : string.Empty,
                TaxYear = year,
                PayerIdType = CompanyHelper.GetPayerIdType(company),
                WithholdingAgentBusinessType = company.IndustrialCodeId?.ToString() ?? string.Empty,
                WithholdingAgentEin = company.EIN,
                WithholdingAgentName = CompanyHelper.GetPayerName(company).ReplaceSpecialCharacters().ToUpper(),
                WithholdingAgentBusinessName = company.PayerIdType == PayerType.Company ? company.CommercialName.ReplaceSpecialCharacters().ToUpper() : CompanyHelper.GetPayerName(company).ReplaceSpecialCharacters().ToUpper(),
                WithholdingAgentPhone = company.Phone
            };
            var postalCode = string.IsNullOrWhiteSpace(company.PostalAddress.Zip) ? string.Empty.PadLeft(5, '0') : company.PostalAddress.Zip.Trim().PadLeft(5, '0');
            record.WithholdingAgentPostalAddressLine1 = company.PostalAddress.Street.ReplaceSpecialCharacters().ToUpper();
            record.WithholdingAgentPostalAddressLine2 = company.PostalAddress.Urbanization.ReplaceSpecialCharacters().ToUpper();
            record.WithholdingAgentPostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
            record.WithholdingAgentPostalState = company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper();
            record.WithholdingAgentPostalZip = postalCode.Substring(0, 5);
            record.WithholdingAgentPostalZipExt = postalCode.Length > 5 ? postalCode.Substring(5, postalCode.Length - 5).PadLeft(4, '0') : "0000";
            // The physical address gets the same zip handling as the postal address, with "0000"
            // as the default extension.
            postalCode = string.IsNullOrWhiteSpace(company.PhysicalAddress.Zip) ? string.Empty.PadLeft(5, '0') : company.PhysicalAddress.Zip.Trim().PadLeft(5, '0');
            record.WithholdingAgentPhysicalAddressLine1 = company.PhysicalAddress.Street.ReplaceSpecialCharacters().ToUpper();
            record.WithholdingAgentPhysicalAddressLine2 = company.PhysicalAddress.Urbanization.ReplaceSpecialCharacters().ToUpper();
            record.WithholdingAgentPhysicalCity = company.PhysicalAddress.City.ReplaceSpecialCharacters().ToUpper();
            record.WithholdingAgentPhysicalState = company.PhysicalAddress.State.ReplaceSpecialCharacters().ToUpper();
            record.WithholdingAgentPhysicalZip = postalCode.Substring(0, 5);
            record.WithholdingAgentPhysicalZipExt = postalCode.Length > 5 ? postalCode.Substring(5, postalCode.Length - 5).PadLeft(4, '0') : "0000";
            record.WithholdingAgentEmail = company.Email;
            var report = Bus.Query<I480_7B17>(new I480_7B17Query() { CompanyId = company.Id });

            var calcs = new CalculateInformative4807B17();

            // When no stored report exists, one is built from the summary reducer result, so the
            // totals below always have a source.
            if(report == null) {
                report = InformativeMapping.Map7B17FromReducer(Bus.Query<Informative4807B17SummaryReducer.Result>(new Informative4807B17SummaryQuery() { CompanyId = company.Id }));
            }
            
            // The report is mapped to the new model and passed through CalculateTotals, so the
            // amounts in the record are the calculated values, not raw stored ones.
            var model = calcs.CalculateTotals(Mapper.Map<I480_7B17NewModel>(report));

            record.Interests17Prc = model.Interests17Prc;
            record.IncomeFromSourcesWithingPr17Prc = model.IncomeFromSourcesWithingPr17Prc;
            record.IncomeFromGovermentPensioners = model.IncomeFromGovermentPensioners;
            record.IncomeFromEligibleDistributionsReasonExtremeEconomicEmergency = model.IncomeFromEligibleDistributionsReasonExtremeEconomicEmergency;
            record.Nonresidents = model.Nonresidents;
            record.PenaltyWithheld = model.PenaltyWithheld;
            record.Total = model.Total;

            // The form count always comes from the reducer summary, even when a stored report
            // supplied the amounts above.
            var result = Bus.Query<Informative4807B17SummaryReducer.Result>(new Informative4807B17SummaryQuery() {
                CompanyId = company.Id
            });

            record.TotalForms = result.TotalCount;

            return record;
        }
    }
}
