/*
 * Builds a fixed-width ASCII e-file of 480.7C informative forms and returns its bytes. Handle
 * loads the company, its preparer and the application year, then queues one SU record and one PA
 * record. It then pages through the company's forms that have a serial number and no e-file
 * confirmation number, turns each form into a detail record and stamps it with the saga's batch
 * id. Forms whose record cannot be built are collected by payee name. After the session is saved,
 * any such names raise a missing-data exception; otherwise a 480.5 summary record is appended and
 * a FileHelpers MultiRecordEngine writes every queued record in order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Data.FileStructure.Informatives;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers.W2;
using RalmeVia.Module.PRPay22.Models.I480;
using RalmeVia.Utils.Exceptions;
using RalmeVia.Utils.Extensions;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Saga;
using FileHelpers;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas.Informative.CreateEfile
{
    public class Informative4807C_CreateEFileSagaHandler : SagaHandler<Informative4807C_CreateEFileSaga, byte[]>
    {
        /// <summary>
        /// Session used to load the company and preparer, and saved once after all pages have been
        /// processed.
        /// </summary>
        private readonly IDocumentSession _session;

        public Informative4807C_CreateEFileSagaHandler(IDocumentSession session)
        {
            _session = session;
        }

        /// <summary>
        /// Returns the file bytes. Throws when the company has no preparer reference, when a page
        /// query reports a Total of zero, or when any form fails to convert.
        /// </summary>
        public override byte[] Handle(Informative4807C_CreateEFileSaga saga)
        {
            var stringId = _session.GetStringId<Company>(saga.CompanyId);
            var company = _session.Load<Company>(stringId);
            // The application's Year becomes the tax year in the PA, detail and 480.5 records.
            var application = Bus.Query<Application>(new ApplicationQuery());

            // The preparer reference is checked here because it is used as the document id for
            // Load just below, and again inside GetI480SURecord.
            if (string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Preparer))
            {
                throw new Exception("Missing Preparer Info");
            }

            var preparer = _session.Load<Preparer>(company.AnnualInformation.InformativeReturns.Preparer);
            // Counts converted forms only when RecordType is "X"; Get4805Records reports this
            // count as the number of documents in that case.
            var selectedInformatives = 0;
            var currentPage = 1;
            Informative4807C_SearchQueryResult Informative4807CQuery;
            // Records are written in the order added, so the file reads SU, PA, the details, then
            // 480.5. The list is typed as object because the engine writes several record types.
            var records = new List<object>();

            //Define the records, SU = Payer Submitter Info, PA = Payer Address Info
            var engine = new MultiRecordEngine(typeof (I4807CRecordStructure), typeof (I480SURecordStructure),
                typeof (I480PARecordStructure), typeof (I4805_RecordStructure));

            //Create SU record
            records.Add(GetI480SURecord(company, saga.Resubmit));

            //Create PA record
            records.Add(GetI480PARecord(company, preparer, application.Year, saga.FileType));

            // Each successfully converted form overwrites this value, so the 480.5 record gets the
            // amendment reason of the last form that converted.
            var formsAmendReason = string.Empty;
            var missingDataRecipients = new List<string>();
            // Pages are fetched until one returns fewer than 1024 forms. For example, 2,050 forms
            // take three passes (1024, 1024, 2); a page of exactly 1024 always triggers one more
            // query.
            do
            {
                // Pages are sorted by serial number with a page size of 1024, which the loop
                // condition below relies on.
                Informative4807CQuery =
                    Bus.Query<Informative4807C_SearchQueryResult>(new Informative4807C_SearchQuery
                    {
                        CompanyId = company.Id,
                        OnlyFormsWithSerialNumber = true,
                        OnlyFormsWithoutEFileConfirmationlNumber = true,
                        FilterByDocumentType = true,
                        DocumentType = saga.DocumentType,
                        PagingModel = new InformativePagingModel
                        {
                            currentPage = currentPage,
                            orderBy =
                                InformativeSortOptions.SerialNumber.ToString(),
                            status = "All",
                            pageSize = 1024
                        }
                    });

                //If there are 0 rows marked, throw error
                if (Informative4807CQuery.Total == 0)
                {
                    // The message key is thrown as the exception text when the query reports no
                    // matching forms.
                    throw new Exception("UI_Informatives_Message_NoFormsToAddToFile");
                }

                //Add detailed records to file
                foreach (var form4807C in Informative4807CQuery.Informative480)
                {
                    // If building the record throws, for example on a null address field or an
                    // unmapped enum in GetInformative4807Cs, the form is not stamped with the
                    // batch id and its payee is recorded instead.
                    try
                    {
                        records.Add(GetInformative4807Cs(company, form4807C, form4807C.Contractor, saga.RecordType, application.Year));

                        //Assign batch number
                        form4807C.BatchId = saga.BatchId;
                        formsAmendReason = form4807C.AmendmentReason;

                        // Deletion records are counted separately because the 480.5 record reports
                        // their count rather than the summary total.
                        if (saga.RecordType == "X")
                        {
                            selectedInformatives++;
                        }
                    }
                    catch (Exception)
                    {
                        // Individuals are reported as first and last name; every other contractor
                        // type is reported by company name.
                        string validName = form4807C.Contractor.ContractorTypeId ==
                                           ContractorType.Individual
                            ? $"{form4807C.Contractor.FirstName} {form4807C.Contractor.LastName}"
                            : form4807C.Contractor.CompanyName;

                        missingDataRecipients.Add(validName);
                    }
                }

                //Update info on page
                currentPage++;
            } while (Informative4807CQuery.Informative480.ToList().Count == 1024);

            //Update entities marking batch number
            _session.SaveChanges();

            // This check runs after SaveChanges, so forms stamped before the failure keep the
            // batch id even though the exception is thrown.
            if (missingDataRecipients.Count > 0)
            {
                throw new W2MissingDataException(missingDataRecipients, "UI_Informative_Message_MissingData");
            }

            //Create 480.5 record
            records.Add(Get4805Records(company, application.Year, saga.FileType, formsAmendReason, saga.RecordType, selectedInformatives));

            //Create memory stream and write to file
            var ms = new MemoryStream();
            // The ASCII encoder writes characters outside ASCII as '?'; most text fields pass
            // through ReplaceSpecialCharacters beforehand.
            var sw = new StreamWriter(ms, Encoding.ASCII);
            engine.WriteStream(sw, records);
            // Flush pushes the writer's buffered text into the memory stream; without it ToArray
            // could return a truncated file.
            sw.Flush();

            return ms.ToArray();
        }

        /// <summary>
        /// Builds the submitter record from the company's informative-returns address and the
        /// preparer's physical address. A blank zip becomes "00000". A non-blank zip is trimmed and
        /// left-padded to five digits, for example "927" becomes "00927" with an empty extension.
        /// Any characters past the fifth become the extension, so "009271234" gives "00927" and
        /// "1234".
        /// </summary>
        private I480SURecordStructure GetI480SURecord(Company company, bool resubmit)
        {
            var preparer = _session.Load<Preparer>(company.AnnualInformation.InformativeReturns.Preparer);
            var informativesContact = MiscHelpers.GetInformativesContact(company, true);

            var companyZip = string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Address.Zip)
                ? string.Empty.PadLeft(5, '0')
                : company.AnnualInformation.InformativeReturns.Address.Zip.Trim().PadLeft(5, '0');
            var submitterZip = string.IsNullOrWhiteSpace(preparer.PINS.PhysicalAddress.Zip)
                ? string.Empty.PadLeft(5, '0')
                : preparer.PINS.PhysicalAddress.Zip.Trim().PadLeft(5, '0');

            // SubmitterName is "FIRST LAST", with "-SECONDLAST" appended only when a second last
            // name is present. ResubIndicator is "1" for a resubmission and "0" otherwise.
            // PreferredContactMethod is always "2".
            var i480SuRecordStructure = new I480SURecordStructure
            {
                SubmitterEin = company.EIN,
                ResubIndicator = resubmit ? "1" : "0",
                CompanyName = company.Name.ReplaceSpecialCharacters().ToUpper(),
                CompanyAddressLine1 = company.AnnualInformation.InformativeReturns.Address.Street.ReplaceSpecialCharacters().ToUpper(),
                CompanyAddressLine2 = company.AnnualInformation.InformativeReturns.Address.Urbanization.ReplaceSpecialCharacters().ToUpper(),
                CompanyCity = company.AnnualInformation.InformativeReturns.Address.City.ReplaceSpecialCharacters().ToUpper(),
                CompanyState = company.AnnualInformation.InformativeReturns.Address.State.ToUpper(),
                CompanyZip = companyZip.Substring(0, 5),
                CompanyZipExt = companyZip.Length > 5 ? companyZip.Substring(5, companyZip.Length - 5) : string.Empty,
                SubmitterName = $"{preparer.FirstName.ReplaceSpecialCharacters().ToUpper()} {preparer.LastName.ReplaceSpecialCharacters().ToUpper()}{(!string.IsNullOrWhiteSpace(preparer.SecondLastName) ? "-" : string.Empty)}{(!string.IsNullOrWhiteSpace(preparer.SecondLastName) ? preparer.SecondLastName.ReplaceSpecialCharacters().ToUpper() : string.Empty)}",
                SubmitterAddressLine1 = preparer.PINS.PhysicalAddress.Street.ToEfileStreetAddressLine(),
                SubmitterAddressLine2 = preparer.PINS.PhysicalAddress.Urbanization.ToEfileStreetAddressLine(),
                SubmitterCity = preparer.PINS.PhysicalAddress.City.ReplaceSpecialCharacters(),
                SubmitterState = preparer.PINS.PhysicalAddress.State,
                SubmitterZipCode = submitterZip.Substring(0, 5),
                SubmitterZipCodeExt = submitterZip.Length > 5 ? submitterZip.Substring(5, submitterZip.Length - 5) : string.Empty,
                ContactName = informativesContact.CompleteName.ReplaceSpecialCharacters(),
                ContactPhoneNumber = informativesContact.MainPhone,
                ContactEmail = informativesContact.Email,
                ContactFax = informativesContact.Fax,
                PreferredContactMethod = "2"
            };
            return i480SuRecordStructure;
        }

        /// <summary>
        /// Builds the payer-address record. PreparerCode is "1" for a company preparer and empty
        /// otherwise, and FormType is fixed to "Y". EmployerName is copied as stored, while the
        /// address fields are cleaned and upper-cased. The zip is split the same way as in the SU
        /// record.
        /// </summary>
        private I480PARecordStructure GetI480PARecord(Company company, Preparer preparer, string year, string fileType)
        {
            var informativesContact = MiscHelpers.GetInformativesContact(company, true);
            var employerZip = string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Address.Zip)
                ? string.Empty.PadLeft(5, '0')
                : company.AnnualInformation.InformativeReturns.Address.Zip.Trim().PadLeft(5, '0');
            var i480PaRecordStructure = new I480PARecordStructure
            {
                TaxYear = year,
                PreparerCode = preparer.PreparerType == PreparerType.Company ? "1" : string.Empty,
                EmployerEin = company.EIN,
                FormType = "Y",
                FileType = fileType,
                EmployerName = company.AnnualInformation.InformativeReturns.CompanyName,
                EmployerPostalAddressLine1 = company.AnnualInformation.InformativeReturns.Address.Street.ReplaceSpecialCharacters().ToUpper(),
                EmployerPostalAddressLine2 = company.AnnualInformation.InformativeReturns.Address.Urbanization.ReplaceSpecialCharacters().ToUpper(),
                EmployerPostalCity = company.AnnualInformation.InformativeReturns.Address.City.ReplaceSpecialCharacters().ToUpper(),
                EmployerPostalState = company.AnnualInformation.InformativeReturns.Address.State.ToUpper(),
                EmployerPostalZip = employerZip.Substring(0, 5),
                EmployerPostalZipExt = employerZip.Length > 5 ? employerZip.Substring(5, employerZip.Length - 5) : string.Empty,
                ContactEmail = informativesContact.Email,
            };
            return i480PaRecordStructure;
        }

        /// <summary>
        /// Builds one detail record. Payer address data comes from the company's postal address,
        /// unlike the SU and PA records, which use the informative-returns address. Zip extensions
        /// are left-padded to four zeros, or set to "0000" when absent; for example "009271" gives
        /// "00927" and "0001". TypeIdPayee is 1 for a company contractor and 2 for any other type.
        /// </summary>
        private I4807CRecordStructure GetInformative4807Cs(Company company, Informative4807C i4807C, Contractor contractor, string recordType, string year)
        {
            var payerZip = string.IsNullOrWhiteSpace(company.PostalAddress.Zip)
                ? string.Empty.PadLeft(5, '0')
                : company.PostalAddress.Zip.Trim().PadLeft(5, '0');
            var payeeZip = string.IsNullOrWhiteSpace(contractor.PostalAddress.Zip)
                ? string.Empty.PadLeft(5, '0')
                : contractor.PostalAddress.Zip.Trim().PadLeft(5, '0');
            var i4807CRecordStructure = new I4807CRecordStructure
            {
                ControlNumber = i4807C.SerialNumber,
                DocumentType = recordType,
                TaxYear = year,
                PayerEin = company.EIN,
                PayerName = company.Name.ReplaceSpecialCharacters().ToUpper(),
                PayerPostalAddressLine1 = company.PostalAddress.Street.ReplaceSpecialCharacters().ToUpper(),
                PayerPostalAddressLine2 = company.PostalAddress.Urbanization.ReplaceSpecialCharacters().ToUpper(),
                PayerPostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper(),
                PayerPostalState = company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper(),
                PayerPostalZip = payerZip.Substring(0, 5),
                PayerPostalZipExt = payerZip.Length > 5 ? payerZip.Substring(5, payerZip.Length - 5).PadLeft(4, '0') : "0000",
                TypeIdPayee = contractor.ContractorTypeId == ContractorType.Company ? 1 : 2,
                PayeeSSN = contractor.SSN,
                AccountNo = i4807C.Data.AccountNumber,
                PayeeName = i4807C.Contractor.ContractorTypeId == ContractorType.Company ? contractor.CompanyName.ReplaceSpecialCharacters().ToUpper() : string.Empty,
                PayeePostalAddressLine1 = contractor.PostalAddress.Street.ReplaceSpecialCharacters().ToUpper(),
                PayeePostalAddressLine2 = contractor.PostalAddress.Urbanization.ReplaceSpecialCharacters().ToUpper(),
                PayeePostalCity = contractor.PostalAddress.City.ReplaceSpecialCharacters().ToUpper(),
                PayeePostalState = contractor.PostalAddress.State.ReplaceSpecialCharacters().ToUpper(),
                PayeePostalZip = payeeZip.Substring(0, 5),
                PayeePostalZipExt = payeeZip.Length > 5 ? payeeZip.Substring(5, payeeZip.Length - 5).PadLeft(4, '0') : "0000",
                PlanEin = i4807C.Data.PlanEid,
                PlanName = i4807C.Data.PlanName,
                PlanSponsorsName = i4807C.Data.PlanSponsorName
            };
            // Indexing these maps throws KeyNotFoundException for any distribution form or plan
            // type not listed. Handle catches that exception and reports the payee as missing
            // data.
            var FormOfDistributiondb = new Dictionary<FormOfDistribution, string>
            {
                {FormOfDistribution.LumpSum, "L"},
                {FormOfDistribution.Partial, "P"},
                {FormOfDistribution.AnnuityOrPeriodicPayments, "E"}
            };
            i4807CRecordStructure.FormOfDistribution = FormOfDistributiondb[i4807C.Data.FormOfDistributionId];

            var PlanOrAnnuityTypedb = new Dictionary<PlanOrAnnuityType, string>
            {
                {PlanOrAnnuityType.Governmental, "G"},
                {PlanOrAnnuityType.Annuity, "A"},
                {PlanOrAnnuityType.QualifiedPrivate, "P"},
                {PlanOrAnnuityType.NonQualified, "N"},
                {PlanOrAnnuityType.VariableAnnuity, "AV"}
            };
            i4807CRecordStructure.PlanOrAnnuityType = PlanOrAnnuityTypedb[i4807C.Data.PlanOrAnnuityTypeId];
            // A null Amount or Distributions block makes every dependent amount 0 rather than
            // throwing.
            i4807CRecordStructure.RolloverContributions = i4807C.Data.Amount?.RolloverContributions ?? 0;
            i4807CRecordStructure.RolloverDistribution = i4807C.Data.Amount?.RolloverDistribution ?? 0;
            i4807CRecordStructure.CostOfPensionOrAnnuity = i4807C.Data.Amount?.CostOfPensionOrAnnuity ?? 0;
            i4807CRecordStructure.TaxWithheldLumpSumDistributions20Pct = i4807C.Data.Amount?.TaxWithheldLumpSumDistributions20Pct ?? 0;
            i4807CRecordStructure.TaxWithheldLumpSumDistributions10Pct = i4807C.Data.Amount?.TaxWithheldLumpSumDistributions10Pct ?? 0;
            i4807CRecordStructure.TaxWithheldDistributionsFromRetirementSavingsAccountProgram10Pct = i4807C.Data.Amount?.TaxWithheldDistributionsFromRetirementSavingsAccountProgram10Pct ?? 0;
            i4807CRecordStructure.TaxWithheldRolloverRetirementSavingsAccountProgram = i4807C.Data.Amount?.TaxWithheldRolloverRetirementSavingsAccountProgram ?? 0;
            i4807CRecordStructure.TaxWithheldNonresidentDistributions = i4807C.Data.Amount?.TaxWithheldNonresidentDistributions ?? 0;
            i4807CRecordStructure.AmountDistributed = i4807C.Data.Distributions?.AmountDistributed ?? 0;
            i4807CRecordStructure.AmountPrepaidSect108_01b9Or1012Db = i4807C.Data.Distributions?.AmountPrepaidSect108_01b9Or1012Db ?? 0;
            i4807CRecordStructure.TaxableAmount = i4807C.Data.Distributions?.TaxableAmount ?? 0;
            i4807CRecordStructure.AfterTaxContributions = i4807C.Data.Distributions?.AfterTaxContributions ?? 0;

            // When code 1 is "N" and code 2 is non-blank, code 2 goes to DistributionCode and "N"
            // to DistributionCodeOther. For example, "N" and "7" give "7" and "N", while "7" and
            // blank give "7" and "". Both lines must use the same test to stay paired.
            i4807CRecordStructure.DistributionCode = ((i4807C.Data.Distributions?.DistributionCode1 == "N") && (!string.IsNullOrWhiteSpace(i4807C.Data.Distributions.DistributionCode2))) ? i4807C.Data.Distributions?.DistributionCode2 : i4807C.Data.Distributions?.DistributionCode1;
            i4807CRecordStructure.DistributionCodeOther = ((i4807C.Data.Distributions?.DistributionCode1 == "N") && (!string.IsNullOrWhiteSpace(i4807C.Data.Distributions.DistributionCode2))) ? "N" : "";

            i4807CRecordStructure.EconomicEmergencyExempt = i4807C.Data.Distributions?.EconomicEmergency?.Exempt ?? 0;
            i4807CRecordStructure.EconomicEmergencyTaxable = i4807C.Data.Distributions?.EconomicEmergency?.Taxable ?? 0;
            i4807CRecordStructure.EconomicEmergencyPrepayment = i4807C.Data.Distributions?.EconomicEmergency?.Prepayment ?? 0;
            i4807CRecordStructure.EconomicEmergencyAfterTaxContributions = i4807C.Data.Distributions?.EconomicEmergency?.AfterTaxContributions ?? 0;
            i4807CRecordStructure.EconomicEmergencyTotal = i4807C.Data.Distributions?.EconomicEmergency?.Subtotal ?? 0;
            i4807CRecordStructure.TaxWithheldEconomicEmergency = i4807C.Data.Distributions?.TaxWithheldEconomicEmergency ?? 0;
            i4807CRecordStructure.TaxWithheldRolloverOfQualifiedPlanToNonDeductibleIRA = i4807C.Data.Amount?.TaxWithheldRolloverOfQualifiedPlanToNonDeductibleIRA ?? 0;
            i4807CRecordStructure.TaxWithheldOtherDistributions = i4807C.Data.Amount?.TaxWithheldOtherDistributions ?? 0;
            i4807CRecordStructure.TaxWithheldOtherDistributionsOfQualifiedPlans10Pct = i4807C.Data.Amount?.TaxWithheldOtherDistributionsOfQualifiedPlans10Pct ?? 0;
            i4807CRecordStructure.TaxWithheldPeriodicPaymentsNonQualifiedPlans = i4807C.Data.Amount?.TaxWithheldPeriodicPaymentsNonQualifiedPlans ?? 0;
            i4807CRecordStructure.TaxWithheldAnnuities = i4807C.Data.Amount?.TaxWithheldAnnuities ?? 0;
            // Split name fields are filled only for individuals; companies get PayeeName instead,
            // so each record carries one name form.
            if (i4807C.Contractor.ContractorTypeId == ContractorType.Individual)
            {
                i4807CRecordStructure.PayeeFirstName = contractor.FirstName.ReplaceSpecialCharacters().ToUpper();
                i4807CRecordStructure.PayeeMiddleName = contractor.MiddleName.ReplaceSpecialCharacters().ToUpper();
                i4807CRecordStructure.PayeeLastName = contractor.LastName.ReplaceSpecialCharacters().ToUpper();
                i4807CRecordStructure.PayeeSecondLastName = contractor.SecondLastName.ReplaceSpecialCharacters().ToUpper();
            }
            i4807CRecordStructure.GovernmentalRetirementFund = i4807C.Data.Amount?.GovernmentalRetirementFund ?? 0;
            i4807CRecordStructure.TaxWithheldAnnuityOrPeriodicPayments = i4807C.Data.Amount?.TaxWithheldAnnuityOrPeriodicPayments ?? 0;

            i4807CRecordStructure.DatePensionStarted = i4807C.Data.DatePensionStarted;
            // Amended forms and deletion records ("X") carry the original serial number and a
            // reason, which defaults to "Correcciones" when none was entered. All other records
            // get 0 and an empty reason.
            i4807CRecordStructure.ControlNumberOfOriginal480s = i4807C.Amended || recordType == "X" ? i4807C.OriginalSerialNumber : 0;
            i4807CRecordStructure.ReasonForChange = i4807C.Amended || recordType == "X"
                    ? string.IsNullOrEmpty(i4807C.AmendmentReason) ? "Correcciones" : i4807C.AmendmentReason
                    : string.Empty;

            return i4807CRecordStructure;
        }

        /// <summary>
        /// Builds the trailing 480.5 summary record from the company's postal address and a summary
        /// query over its 480.7C forms. DocumentType is "O" only when fileType is "O"; any other
        /// value gives "A". A reason is included for amended files or deletion records, defaulting
        /// to "Correcciones".
        /// </summary>
        private I4805_RecordStructure Get4805Records(Company company, string year, string fileType, string amendedReason, string recordType, int totalDeletedRecords)
        {
            var withholdingAgentZip = string.IsNullOrWhiteSpace(company.PostalAddress.Zip)
                ? string.Empty.PadLeft(5, '0')
                : company.PostalAddress.Zip.Trim().PadLeft(5, '0');
            var i4805RecordStructure = new I4805_RecordStructure
            {
                DocumentType = fileType == "O" ? "O" : "A",
                ReasonForChange = fileType == "A" || recordType == "X"
                    ? string.IsNullOrEmpty(amendedReason) ? "Correcciones" : amendedReason
                    : string.Empty,
                FormType = "Y",
                TaxYear = year,
                WithholdingAgentEin = company.EIN,
                WithholdingAgentName = company.Name.ReplaceSpecialCharacters().ToUpper(),
                WithholdingAgentPostalAddressLine1 =
                    company.PostalAddress.Street.ReplaceSpecialCharacters().ToUpper(),
                WithholdingAgentPostalAddressLine2 =
                    company.PostalAddress.Urbanization.ReplaceSpecialCharacters().ToUpper(),
                WithholdingAgentPostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper(),
                WithholdingAgentPostalState = company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper(),
                WithholdingAgentPostalZip = withholdingAgentZip.Substring(0, 5),
                WithholdingAgentPostalZipExt = withholdingAgentZip.Length > 5 ? withholdingAgentZip.Substring(5, withholdingAgentZip.Length - 5).PadLeft(4, '0') : "0000"
            };

            //Get totals
            var totalSummaryQuery =
                Bus.Query<Informative4805SummaryQueryResult>(new Informative4805SummaryQuery
                {
                    CompanyId = company.Id,
                    InformativeType = InformativeType.I480_7C
                });

            // For deletion runs the document count is the number of forms written in this file.
            // Otherwise it is the summary's TotalCount. The withheld and paid totals come from the
            // summary in both cases.
            i4805RecordStructure.NumberOfDocuments = recordType == "X" ? totalDeletedRecords : totalSummaryQuery.TotalCount;
            i4805RecordStructure.TotalAmountWithheld = totalSummaryQuery.TotalWithheld;
            i4805RecordStructure.TotalAmountPaid = totalSummaryQuery.TotalPaid;
            // TaxPayerType is the first character of the EntityType name parsed from the company's
            // entity type id, with a missing id taken as its default. It is empty when parsing
            // fails.
            i4805RecordStructure.TaxPayerType = Enum.TryParse(company.EntityTypeId.GetValueOrDefault().ToString(), out EntityType type) ? type.ToString()[0].ToString() : string.Empty;

            return i4805RecordStructure;

        }
    }
}
