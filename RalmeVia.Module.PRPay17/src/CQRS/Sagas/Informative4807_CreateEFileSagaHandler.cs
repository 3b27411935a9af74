/*
 * Builds the fixed-width electronic file for 480.7 informative returns and returns it as ASCII
 * bytes. Handle loads the company and its preparer, then writes a submitter (SU) record and an
 * employer (PA) record. It pages through the matching forms 1024 at a time, turning each into one
 * 4807 record and setting its BatchId, and ends with a single 4805 summary record. Forms that fail
 * conversion are gathered by contractor name and reported together in one exception, before any
 * bytes are produced. The helpers share the injected document session and the message bus, and the
 * engine writes records in list order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using FileHelpers;
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.Infrastructure.Helpers.W2;
using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Utils.Exceptions;
using RalmeVia.Utils.Extensions;
using RalmeVia.Module.PRPay17.Data.FileStructure.Informatives;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Entities.Informatives;
using RalmeVia.Module.PRPay17.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay17.Data.Enums;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas {
    /// <summary>
    /// Saga handler whose result is the complete file content; the caller gets the bytes, and no
    /// file is written to disk here.
    /// </summary>
    public class Informative4807_CreateEFileSagaHandler : SagaHandler<Informative4807_CreateEFileSaga, byte[]> {
        /// <summary>
        /// Document session used by Handle and GetI480SURecord to load the company and preparer
        /// documents.
        /// </summary>
        private readonly IDocumentSession _session;
        
        public Informative4807_CreateEFileSagaHandler(IDocumentSession session) {
            _session = session;
        }
        
        /// <summary>
        /// Record order in the output is fixed: SU, PA, one 4807 per converted form, then 4805. The
        /// company must have a preparer id in its informative return settings.
        /// </summary>
        public override byte[] Handle(Informative4807_CreateEFileSaga saga) {
            var companyId = _session.GetStringId<Company>(saga.CompanyId);
            var company = _session.Load<Company>(companyId);
            // The application's Year is the tax year written into the PA, 4807 and 4805 records.
            var application = Bus.Query(new ApplicationQuery());
            // This check runs before any record is built, so a missing preparer id stops the run
            // with no partial output. GetI480SURecord loads the same preparer id again.
            if (string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Preparer)) {
                throw new Exception("Missing Preparer Info");
            }
            var preparer = _session.Load<Preparer>(company.AnnualInformation.InformativeReturns.Preparer);

            var currentPage = 1;
            Informative4807_SearchQueryResult informative4807S;
            var deletedRecordsCount = 0;
            // All four record layouts are registered so the engine can write a mixed list, each
            // object in its own type's layout.
            var engine = new MultiRecordEngine(
                typeof(I4807_RecordStructure),
                typeof(I480SURecordStructure),
                typeof(I480PARecordStructure),
                typeof(I4805_RecordStructure)
            );
            
            // These two header records are always first in the list, ahead of every form record.
            var records = new List<object> {
                GetI480SURecord(company, saga.Resubmit),
                GetI480PARecord(company, preparer, application.Year, saga.FileType)
            };

            // Overwritten by each successfully converted form, so the 4805 record gets the
            // amendment reason of the last form processed in serial-number order.
            var reason = string.Empty;
            var errorGeneratingContractorInfo = new List<string>();
            // Pages are requested one by one until a page comes back short. With exactly 2048
            // matching forms, pages 1 and 2 return 1024 each, so page 3 is also queried before the
            // loop ends.
            do {
                // Selects only forms of the saga's document type that already have a serial number
                // but no e-file confirmation number, ordered by serial number.
                informative4807S = Bus.Query(new Informative4807_SearchQuery {
                    CompanyId = company.Id,
                    OnlyFormsWithSerialNumber = true,
                    OnlyFormsWithoutEFileConfirmationlNumber = true,
                    FilterByDocumentType = true,
                    DocumentType = saga.DocumentType,
                    PagingModel = new InformativePagingModel {
                            currentPage = currentPage,
                            orderBy = InformativeSortOptions.SerialNumber.ToString(),
                            status = "All",
                            pageSize = 1024
                        }
                });
                // The message is a resource key, not display text. The check runs on every page,
                // including pages after the first.
                if (informative4807S.Total == 0) {
                    throw new Exception("UI_Informatives_Message_NoFormsToAddToFile");
                }
                foreach (var informative4807 in informative4807S.Informative4807) {
                    // A failure on one form does not stop the run. The form is skipped, its
                    // contractor name is recorded and the loop continues, so all failing
                    // contractors are reported at once.
                    try {
                        records.AddRange(
                            GetInformative4807s(company, informative4807, informative4807.Contractor,
                                saga.RecordType, application.Year));
                        // Set only after the record was built, so forms that failed keep their
                        // previous BatchId.
                        informative4807.BatchId = saga.BatchId;
                        reason = informative4807.AmendmentReason;
                        // RecordType comes from the saga, so for a delete run every converted form
                        // is counted, and for any other run none is. The count feeds the 4805
                        // document total.
                        if (saga.RecordType == "X") {
                            deletedRecordsCount++;
                        }
                    }
                    catch (Exception) {
                        // Individuals are reported as "First Last"; every other contractor type is
                        // reported by company name.
                        var contractorName = informative4807.Contractor.ContractorTypeId == ContractorType.Individual ? string.Format("{0} {1}", informative4807.Contractor.FirstName, informative4807.Contractor.LastName) : informative4807.Contractor.CompanyName;
                        errorGeneratingContractorInfo.Add(contractorName);
                    }
                }
                currentPage++;
            } while (informative4807S.Informative4807.ToList().Count == 1024);

            // Thrown before the summary record is added and before anything is written, so the
            // caller gets either a complete file or the full list of failing contractors.
            if (errorGeneratingContractorInfo.Count > 0) {
                throw new W2MissingDataException(errorGeneratingContractorInfo, "UI_Informative_Message_MissingData");
            }
            
            // The summary record goes last, after all form records.
            records.Add(Get4805Records(company, application.Year, saga.FileType, reason, saga.RecordType, deletedRecordsCount));
            
            var stream = new MemoryStream();
            // Encoding.ASCII writes any character outside ASCII as '?'.
            var stramWriter = new StreamWriter(stream, Encoding.ASCII);
            engine.WriteStream(stramWriter, records);            
            // StreamWriter buffers its output; without this flush ToArray would miss the end of
            // the file.
            stramWriter.Flush();
            return stream.ToArray();
        }

        /// <summary>
        /// Fills the submitter record from the company's informative return address and the
        /// preparer's physical address. Zip handling: trim, left-pad with '0' to 5 characters, then
        /// split. "901" gives "00901" with an empty extension, "009011234" gives "00901" and
        /// "1234", and a blank zip gives "00000". The submitter name is "FIRST LAST", or "FIRST
        /// LAST-SECOND" when a second last name is present.
        /// </summary>
        private object GetI480SURecord(Company company, bool resubmit) {
            var preparer = _session.Load<Preparer>(company.AnnualInformation.InformativeReturns.Preparer);
            var informativesContact = MiscHelpers.GetInformativesContact(company, true);
            return new I480SURecordStructure {
                SubmitterEin = company.EIN,
                ResubIndicator = resubmit ? "1" : "0",
                CompanyName = company.Name.ReplaceSpecialCharacters().ToUpper(),
                CompanyZip = (string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Address.Zip) ? string.Empty.PadLeft(5, '0') : company.AnnualInformation.InformativeReturns.Address.Zip.Trim().PadLeft(5, '0')).Substring(0, 5),
                CompanyZipExt = (string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Address.Zip) ? string.Empty.PadLeft(5, '0') : company.AnnualInformation.InformativeReturns.Address.Zip.Trim().PadLeft(5, '0')).Length > 5 ? (string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Address.Zip) ? string.Empty.PadLeft(5, '0') : company.AnnualInformation.InformativeReturns.Address.Zip.Trim().PadLeft(5, '0')).Substring(5, (string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Address.Zip) ? string.Empty.PadLeft(5, '0') : company.AnnualInformation.InformativeReturns.Address.Zip.Trim().PadLeft(5, '0')).Length - 5) : string.Empty,
                CompanyAddressLine1 = company.AnnualInformation.InformativeReturns.Address.Street.ReplaceSpecialCharacters().ToUpper(),
                CompanyAddressLine2 = company.AnnualInformation.InformativeReturns.Address.Urbanization.ReplaceSpecialCharacters().ToUpper(),
                CompanyCity = company.AnnualInformation.InformativeReturns.Address.City.ReplaceSpecialCharacters().ToUpper(),
                CompanyState = company.AnnualInformation.InformativeReturns.Address.State.ToUpper(),
                SubmitterName = string.Format("{0} {1}{2}{3}", 
                    preparer.FirstName.ReplaceSpecialCharacters().ToUpper(), 
                    preparer.LastName.ReplaceSpecialCharacters().ToUpper(), 
                    !string.IsNullOrWhiteSpace(preparer.SecondLastName) ? "-" : string.Empty, 
                    !string.IsNullOrWhiteSpace(preparer.SecondLastName) ? preparer.SecondLastName.ReplaceSpecialCharacters().ToUpper() : string.Empty
                ),
                SubmitterZipCode = (string.IsNullOrWhiteSpace(preparer.PINS.PhysicalAddress.Zip) ? string.Empty.PadLeft(5, '0') : preparer.PINS.PhysicalAddress.Zip.Trim().PadLeft(5, '0')).Substring(0, 5),
                SubmitterZipCodeExt = (string.IsNullOrWhiteSpace(preparer.PINS.PhysicalAddress.Zip) ? string.Empty.PadLeft(5, '0') : preparer.PINS.PhysicalAddress.Zip.Trim().PadLeft(5, '0')).Length > 5 ? (string.IsNullOrWhiteSpace(preparer.PINS.PhysicalAddress.Zip) ? string.Empty.PadLeft(5, '0') : preparer.PINS.PhysicalAddress.Zip.Trim().PadLeft(5, '0')).Substring(5, (string.IsNullOrWhiteSpace(preparer.PINS.PhysicalAddress.Zip) ? string.Empty.PadLeft(5, '0') : preparer.PINS.PhysicalAddress.Zip.Trim().PadLeft(5, '0')).Length - 5) : string.Empty,
                SubmitterAddressLine1 = preparer.PINS.PhysicalAddress.Street.ToEfileStreetAddressLine(),
                SubmitterAddressLine2 = preparer.PINS.PhysicalAddress.Urbanization.ToEfileStreetAddressLine(),
                SubmitterCity = preparer.PINS.PhysicalAddress.City.ReplaceSpecialCharacters(),
                SubmitterState = preparer.PINS.PhysicalAddress.State,
                ContactName = informativesContact.CompleteName.ReplaceSpecialCharacters(),
                ContactPhoneNumber = informativesContact.MainPhone,
                ContactEmail = informativesContact.Email,
                ContactFax = informativesContact.Fax,
                PreferredContactMethod = "2",
            };
        }

        /// <summary>
        /// Builds the employer record from the company's informative return settings. PreparerCode
        /// is "1" only when the preparer is a company and blank otherwise. FormType is fixed at
        /// "4", and FileType is passed through from the saga. The zip is split as in the submitter
        /// record, with an empty extension when none is given.
        /// </summary>
        private object GetI480PARecord(Company company, Preparer preparer, string year, string fileType) {
            var informativesContact = MiscHelpers.GetInformativesContact(company, true);
            return new I480PARecordStructure {
                PreparerCode = preparer.PreparerType == PreparerType.Company ? "1" : string.Empty,
                TaxYear = year,
                EmployerEin = company.EIN,
                FormType = "4",
                FileType = fileType,
                EmployerName = company.AnnualInformation.InformativeReturns.CompanyName,
                EmployerPostalAddressLine1 = company.AnnualInformation.InformativeReturns.Address.Street.ReplaceSpecialCharacters().ToUpper(),
                EmployerPostalAddressLine2 = company.AnnualInformation.InformativeReturns.Address.Urbanization.ReplaceSpecialCharacters().ToUpper(),
                EmployerPostalCity = company.AnnualInformation.InformativeReturns.Address.City.ReplaceSpecialCharacters().ToUpper(),
                EmployerPostalState = company.AnnualInformation.InformativeReturns.Address.State.ToUpper(),
                EmployerPostalZip = (string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Address.Zip) ? string.Empty.PadLeft(5, '0') : company.AnnualInformation.InformativeReturns.Address.Zip.Trim().PadLeft(5, '0')).Substring(0, 5),
                EmployerPostalZipExt = (string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Address.Zip) ? string.Empty.PadLeft(5, '0') : company.AnnualInformation.InformativeReturns.Address.Zip.Trim().PadLeft(5, '0')).Length > 5 ? (string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Address.Zip) ? string.Empty.PadLeft(5, '0') : company.AnnualInformation.InformativeReturns.Address.Zip.Trim().PadLeft(5, '0')).Substring(5, (string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Address.Zip) ? string.Empty.PadLeft(5, '0') : company.AnnualInformation.InformativeReturns.Address.Zip.Trim().PadLeft(5, '0')).Length - 5) : string.Empty,
                ContactEmail = informativesContact.Email
            };
        }
        
        /// <summary>
        /// Returns a list holding exactly one 4807 record for the form. Every amount read through
        /// Data defaults to 0 when Data or an intermediate object is null. In this record the zip
        /// extension is left-padded to 4 digits, or set to "0000" when there is none: "00901" gives
        /// "0000" and "0090112" gives "0012". Payee type is 1 for companies and 2 for all others.
        /// </summary>
        private List<object> GetInformative4807s(Company company, Informative4807 i4807, Contractor contractor, string recordType, string year) {
            var records = new List<object>(1);
            var record = new I4807_RecordStructure {
                ControlNumber = i4807.SerialNumber,
                DocumentType = recordType,
                TaxYear = year,
                WithholdingAgentEin = company.EIN,
                WithholdingAgentName = company.Name.ReplaceSpecialCharacters().ToUpper(),
                WithholdingAgentPostalAddressLine1 = company.PostalAddress.Street.ReplaceSpecialCharacters().ToUpper(),
                WithholdingAgentPostalAddressLine2 = company.PostalAddress.Urbanization.ReplaceSpecialCharacters().ToUpper(),
                WithholdingAgentPostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper(),
                WithholdingAgentPostalState = company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper(),
                WithholdingAgentPostalZip = (string.IsNullOrWhiteSpace(company.PostalAddress.Zip) ? string.Empty.PadLeft(5, '0') : company.PostalAddress.Zip.Trim().PadLeft(5, '0')).Substring(0, 5),
                WithholdingAgentPostalZipExt = (string.IsNullOrWhiteSpace(company.PostalAddress.Zip) ? string.Empty.PadLeft(5, '0') : company.PostalAddress.Zip.Trim().PadLeft(5, '0')).Length > 5 ? (string.IsNullOrWhiteSpace(company.PostalAddress.Zip) ? string.Empty.PadLeft(5, '0') : company.PostalAddress.Zip.Trim().PadLeft(5, '0')).Substring(5, (string.IsNullOrWhiteSpace(company.PostalAddress.Zip) ? string.Empty.PadLeft(5, '0') : company.PostalAddress.Zip.Trim().PadLeft(5, '0')).Length - 5).PadLeft(4, '0') : "0000",
                TypeIdPayee = contractor.ContractorTypeId == ContractorType.Company ? 1 : 2,
                PayeeSSN = contractor.SSN,
                PayeeName = i4807.Contractor.ContractorTypeId == ContractorType.Company ? contractor.CompanyName.ReplaceSpecialCharacters().ToUpper() : string.Empty,   // if individual, do not send business name
                PayeePostalAddressLine1 = contractor.PostalAddress.Street.ReplaceSpecialCharacters().ToUpper(),
                PayeePostalAddressLine2 = contractor.PostalAddress.Urbanization.ReplaceSpecialCharacters().ToUpper(),
                PayeePostalCity = contractor.PostalAddress.City.ReplaceSpecialCharacters().ToUpper(),
                PayeePostalState = contractor.PostalAddress.State.ReplaceSpecialCharacters().ToUpper(),
                PayeePostalZip = (string.IsNullOrWhiteSpace(contractor.PostalAddress.Zip) ? string.Empty.PadLeft(5, '0') : contractor.PostalAddress.Zip.Trim().PadLeft(5, '0')).Substring(0, 5),
                PayeePostalZipExt = (string.IsNullOrWhiteSpace(contractor.PostalAddress.Zip) ? string.Empty.PadLeft(5, '0') : contractor.PostalAddress.Zip.Trim().PadLeft(5, '0')).Length > 5 ? (string.IsNullOrWhiteSpace(contractor.PostalAddress.Zip) ? string.Empty.PadLeft(5, '0') : contractor.PostalAddress.Zip.Trim().PadLeft(5, '0')).Substring(5, (string.IsNullOrWhiteSpace(contractor.PostalAddress.Zip) ? string.Empty.PadLeft(5, '0') : contractor.PostalAddress.Zip.Trim().PadLeft(5, '0')).Length - 5).PadLeft(4, '0') : "0000",
                IraAccountNo = i4807.Data?.IRANumber ?? string.Empty,
                TotalBalanceBeginningYear = i4807.Data?.Amount?.TotalBalanceBeginningYear ?? 0.0M,
                ContributionsTaxableYear = i4807.Data?.Amount?.ContributionsTaxableYear ?? 0.0M,
                RolloverContributions = i4807.Data?.Amount?.RolloverContributions ?? 0.0M,
                RolloverWithdrawals = i4807.Data?.Amount?.RolloverWithdrawals ?? 0.0M,
                RefundExcessContributions = i4807.Data?.Amount?.RefundExcessContributions ?? 0.0M,
                PenaltyWithheld = i4807.Data?.Amount?.PenaltyWithheld ?? 0.0M,
                TaxWithheldFromInterest = i4807.Data?.Amount?.TaxWithheldFromInterest ?? 0.0M,
                TaxWithheldIncomeFromSourcesWithinPuertoRico = i4807.Data?.Amount?.TaxWithheldIncomeFromSourcesWithinPuertoRico ?? 0.0M,
                TaxWithheldIncomeFromGovernmentPensioners = i4807.Data?.Amount?.TaxWithheldIncomeFromGovernmentPensioners ?? 0.0M,
                TaxWithheldSourceNonResidents = i4807.Data?.Amount?.TaxWithheldSourceNonResidents ?? 0.0M,
                Contributions = i4807.Data?.Distributions?.Contributions ?? 0.0M,
                VoluntaryContributions = i4807.Data?.Distributions?.VoluntaryContributions ?? 0.0M,
                ExemptInterest = i4807.Data?.Distributions?.ExemptInterest ?? 0.0M,
                InterestFinancialInstitution = i4807.Data?.Distributions?.InterestFinancialInstitution ?? 0.0M,
                IncomeWithinPR = i4807.Data?.Distributions?.IncomeWithinPR ?? 0.0M,
                OtherIncome = i4807.Data?.Distributions?.OtherIncome ?? 0.0M,
                GovernmentPensionersContributions = i4807.Data?.Distributions?.GovernmentPensioners?.Contributions ?? 0.0M,
                ElegibleInterest = i4807.Data?.Distributions?.GovernmentPensioners?.ElegibleInterest ?? 0.0M,
                GovernmentPensionersOtherIncome = i4807.Data?.Distributions?.GovernmentPensioners?.OtherIncome ?? 0.0M,
                GovernmentPensionersTotal = i4807.Data?.Distributions?.GovernmentPensioners?.Subtotal ?? 0.0M,
                Prepaid10PctSection1081_06  = i4807.Data?.Distributions?.Prepaid10PctSection1081_06 ?? 0.0M
            };
            // A form without Data or Distributions gets a fresh distributions object, so the total
            // below is still computed. When the form does have distributions, Total is written
            // back onto that form's own object.
            var distributions = i4807.Data?.Distributions ?? new I480_7Distributions();

            // GovernmentPensioners and EconomicEmergency are read here without null checks, so a
            // null one throws and Handle reports the contractor as missing data. The sum also
            // includes the 5% and 8% prepaid amounts, which are copied onto the record separately.
            // The sum is rounded to two decimals by RoundAway.
            distributions.Total = (distributions.Contributions + distributions.VoluntaryContributions +
                           distributions.ExemptInterest + distributions.InterestFinancialInstitution +
                           distributions.OtherIncome + distributions.IncomeWithinPR + 
                           distributions.GovernmentPensioners.Subtotal +
                           distributions.Prepaid5PctSection1081_06 +
                           distributions.Prepaid10PctSection1081_06 +
                           distributions.Prepaid8PctSection1023_23 +
                           distributions.EconomicEmergency.Subtotal).RoundAway(2);
            record.Total = distributions.Total;
            record.Prepaid5PctSection1081_06 = distributions.Prepaid5PctSection1081_06;

            // Only individuals get split name fields. Companies carry their name in PayeeName
            // instead, which is left blank for individuals.
            if (contractor.ContractorTypeId == ContractorType.Individual) {
                record.PayeeFirstName = contractor.FirstName.ReplaceSpecialCharacters().ToUpper();
                record.PayeeMiddleName = contractor.MiddleName.ReplaceSpecialCharacters().ToUpper();
                record.PayeeLastName = contractor.LastName.ReplaceSpecialCharacters().ToUpper();
                record.PayeeSecondLastName = contractor.SecondLastName.ReplaceSpecialCharacters().ToUpper();
            }

            record.Prepaid8PctSection1023_23 = distributions.Prepaid8PctSection1023_23;
            // Amended forms and delete records point to the original form's serial number and
            // carry a reason, which defaults to "Correcciones" when empty. Original records get 0
            // and a blank reason.
            record.ControlNumberOfOriginal480s = (i4807.Amended || recordType == "X") ? i4807.OriginalSerialNumber : 0;
            record.ReasonForChange = (i4807.Amended || recordType == "X") ? (string.IsNullOrEmpty(i4807.AmendmentReason)) ? "Correcciones" : i4807.AmendmentReason : string.Empty;
            record.EconomicEmergencyTaxableAmount = i4807.Data?.Distributions?.EconomicEmergency?.TaxableAmount ?? 0.0M;
            record.EconomicEmergencyExemptAmount = i4807.Data?.Distributions?.EconomicEmergency?.ExemptAmount ?? 0.0M;
            record.EconomicEmergencyExemptInterest = i4807.Data?.Distributions?.EconomicEmergency?.ExemptInterest ?? 0.0M;
            record.EconomicEmergencyTotal = i4807.Data?.Distributions?.EconomicEmergency?.Subtotal ?? 0.0M;
            record.TaxWithheldEconomicEmergency = i4807.Data?.Amount?.TaxWithheldEconomicEmergency ?? 0.0M;
            
            records.Add(record);
            return records;
        }

        /// <summary>
        /// Builds the closing summary record. Any file type other than "O" is written as "A". A
        /// reason is included for amended files or delete records and falls back to "Correcciones".
        /// The zip is split as in the 4807 record.
        /// </summary>
        private I4805_RecordStructure Get4805Records(Company company, string year, string fileType, string amendedReason, string recordType, int totalDeletedRecords) {
            var record = new I4805_RecordStructure {
                DocumentType = fileType == "O" ? fileType : "A",
                ReasonForChange = (fileType == "A" || recordType == "X") ? (string.IsNullOrEmpty(amendedReason)) ? "Correcciones" : amendedReason : string.Empty,
                FormType = "4",
                TaxYear = year,
                WithholdingAgentEin = company.EIN,
                WithholdingAgentName = company.Name.ReplaceSpecialCharacters().ToUpper(),
                WithholdingAgentPostalAddressLine1 = company.PostalAddress.Street.ReplaceSpecialCharacters().ToUpper(),
                WithholdingAgentPostalAddressLine2 = company.PostalAddress.Urbanization.ReplaceSpecialCharacters().ToUpper(),
                WithholdingAgentPostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper(),
                WithholdingAgentPostalState = company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper(),
                WithholdingAgentPostalZip = (string.IsNullOrWhiteSpace(company.PostalAddress.Zip) ? string.Empty.PadLeft(5, '0') : company.PostalAddress.Zip.Trim().PadLeft(5, '0')).Substring(0, 5),
                WithholdingAgentPostalZipExt = (string.IsNullOrWhiteSpace(company.PostalAddress.Zip) ? string.Empty.PadLeft(5, '0') : company.PostalAddress.Zip.Trim().PadLeft(5, '0')).Length > 5 ? (string.IsNullOrWhiteSpace(company.PostalAddress.Zip) ? string.Empty.PadLeft(5, '0') : company.PostalAddress.Zip.Trim().PadLeft(5, '0')).Substring(5, (string.IsNullOrWhiteSpace(company.PostalAddress.Zip) ? string.Empty.PadLeft(5, '0') : company.PostalAddress.Zip.Trim().PadLeft(5, '0')).Length - 5).PadLeft(4, '0') : "0000",
            };
            
            // The summary query receives only the company id and the 480.7 type, with none of the
            // batch, paging or serial-number filters used for the form records.
            var informativeTotals = Bus.Query(new Informative4805SummaryQuery {
                CompanyId = company.Id,
                InformativeType = InformativeType.I480_7
            });
            
            // A delete run reports how many forms were converted in this run. Any other run
            // reports the summary's total count. Withheld and paid totals always come from the
            // summary.
            record.NumberOfDocuments = recordType == "X" ? totalDeletedRecords : informativeTotals.TotalCount;
            record.TotalAmountWithheld = informativeTotals.TotalWithheld;
            record.TotalAmountPaid = informativeTotals.TotalPaid;
            EntityType entity;
            // A null EntityTypeId becomes 0. The number is parsed as an EntityType and the first
            // character of its name is written. TryParse accepts any numeric string, so a value
            // with no named member yields its first digit. A blank is written only when parsing
            // fails.
            record.TaxPayerType = Enum.TryParse<EntityType>(company.EntityTypeId.GetValueOrDefault().ToString(), out entity) ? entity.ToString()[0].ToString() : string.Empty;

            return record;
        }
    }
}
