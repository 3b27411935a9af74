/*
 * Builds an ASCII electronic file of 480.6B informative returns as a byte array. Handle loads the
 * company, its preparer and the application year, then collects records in a fixed order: SU, then
 * PA, then one 4806B record per qualifying form, then 6B1, then 4805. Forms are fetched page by
 * page through Bus queries, and each form added to the file is stamped with the saga's BatchId.
 * Every record builder reads the same Company, cleans text with ReplaceSpecialCharacters and
 * ToUpper, and splits ZIP codes into five digits plus an extension. The 6B1 and 4805 summary
 * records take their totals from their own summary queries, not from the 4806B records written
 * earlier.
 */
#region

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using AutoMapper;
using FileHelpers;
using RalmeVia.Data;
using RalmeVia.Module.PRPay18.CQRS.Queries;
using RalmeVia.Module.PRPay18.Data.Entities;
using RalmeVia.Module.PRPay18.Data.Entities.Informatives;
using RalmeVia.Module.PRPay18.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay18.Data.Enums;
using RalmeVia.Module.PRPay18.Data.FileStructure.Informatives;
using RalmeVia.Module.PRPay18.Data.Reducers;
using RalmeVia.Module.PRPay18.Infrastructure.Calculations;
using RalmeVia.Module.PRPay18.Infrastructure.Helpers;
using RalmeVia.Module.PRPay18.Infrastructure.Helpers.W2;
using RalmeVia.Module.PRPay18.Mappings;
using RalmeVia.Module.PRPay18.Models;
using RalmeVia.Module.PRPay18.Resources;
using RalmeVia.Utils.Exceptions;
using RalmeVia.Utils.Extensions;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Saga;

#endregion

namespace RalmeVia.Module.PRPay18.CQRS.Sagas
{
    /// <summary>
    /// Saga handler that returns the finished file bytes. It reads through the injected document
    /// session and sends queries through Bus.
    /// </summary>
    public class Informative4806B_CreateEFileSagaHandler : SagaHandler<Informative4806B_CreateEFileSaga, byte[]>
    {
        /// <summary>
        /// Session used to load Company and Preparer documents. The same session is saved once all
        /// forms have been stamped with the batch id.
        /// </summary>
        private readonly IDocumentSession _session;

        public Informative4806B_CreateEFileSagaHandler(IDocumentSession session)
        {
            _session = session;
        }

        /// <summary>
        /// The returned bytes are the whole file. It throws before building any output when the
        /// preparer id is blank or the search finds no forms. After the form loop, it throws
        /// W2MissingDataException if any form record could not be built.
        /// </summary>
        public override byte[] Handle(Informative4806B_CreateEFileSaga saga)
        {
            // Turns the saga's company key into the session's string document id, which Load
            // needs.
            string companyId = _session.GetStringId<Company>(saga.CompanyId);
            Company company = _session.Load<Company>(companyId);
            // The application year comes from this query. It is passed as the TaxYear to the PA,
            // 4806B, 6B1 and 4805 records.
            Application application = Bus.Query<Application>(new ApplicationQuery());
            // A blank or whitespace preparer id stops the run here. Otherwise the Load below and
            // the SU builder would have no document id.
            if (string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Preparer))
            {
                throw new Exception("Missing Preparer Info");
            }
            Preparer preparer = _session.Load<Preparer>(company.AnnualInformation.InformativeReturns.Preparer);
            int total = 0;
            int page = 1;
            Informative4806B_SearchQueryResult query;
            // Records are added in the order they must appear in the file. The engine writes them
            // in list order and picks each record's layout from its runtime type.
            List<object> fileRecords = new List<object>();
            // Every record type put in fileRecords must be registered here, or the engine cannot
            // write it.
            MultiRecordEngine engine = new MultiRecordEngine(
                typeof(I4806BRecordStructure),
                typeof(I480SURecordStructure),
                typeof(I480PARecordStructure), typeof(I4806B1_RecordStructure),
                typeof(I4805_RecordStructure)
            );
            // The SU record is always first, followed by the PA record.
            fileRecords.Add(GetI480SURecord(company, saga.Resubmit));
            fileRecords.Add(GetI480PARecord(company, preparer, application.Year, saga.FileType));
            // Collects display names of contractors whose form threw while being converted. They
            // are reported together after all pages are done.
            var invalidContractors = new List<string>();
            // Holds the AmendmentReason of the last form that was added successfully. The 6B1 and
            // 4805 summary records use it as their reason for change.
            var previousAmendedReason = string.Empty;
            do
            {
                // Only forms with a serial number and no e-file confirmation number, of the saga's
                // document type, are requested. They come in serial-number order, 1024 per page,
                // with page starting at 1.
                query = Bus.Query<Informative4806B_SearchQueryResult>(new Informative4806B_SearchQuery
                {
                    CompanyId = company.Id,
                    OnlyFormsWithSerialNumber = true,
                    OnlyFormsWithoutEFileConfirmationlNumber = true,
                    FilterByDocumentType = true,
                    DocumentType = saga.DocumentType,
                    PagingModel = new InformativePagingModel
                    {
                        currentPage = page,
                        orderBy = InformativeSortOptions.SerialNumber.ToString(),
                        status = "All",
                        pageSize = 1024
                    }
                });
                // A Total of zero on the query means no forms qualify, so the file is not
                // produced.
                if (query.Total == 0)
                {
                    throw new Exception("UI_Informatives_Message_NoFormsToAddToFile");
                }
                foreach (Informative4806B informative in query.Informative4806B)
                {
                    // A failure while building one form's record does not stop the batch. The
                    // catch records the contractor and the loop moves on to the next form.
                    try
                    {
                        fileRecords.Add(GetInformative4806Bs(company, informative, informative.Contractor,
                            saga.RecordType, application.Year));

                        // Assigned after the record is added, so a form that threw never changes
                        // the reason or gets the batch id.
                        previousAmendedReason = informative.AmendmentReason;
                        informative.BatchId = saga.BatchId;
                        if (saga.RecordType == "X")
                        {
                            total++;
                        }
                    }
                    catch (Exception)
                    {
                        // Individuals are named as first name, a space, then last name. All other
                        // contractor types use CompanyName.
                        string contractorName = informative.Contractor.ContractorTypeId ==
                                                 ContractorType.Individual
                            ? string.Format("{0} {1}", informative.Contractor.FirstName, informative.Contractor.LastName)
                            : informative.Contractor.CompanyName;
                        invalidContractors.Add(contractorName);
                    }
                }
                // The loop continues only while a page came back full. For example, 2100 forms
                // give pages of 1024, 1024 and 52, and the third page ends the loop. An exact
                // multiple of 1024 needs one more query, which returns an empty page.
                page++;
            } while (query.Informative4806B.ToList().Count == 1024);

            // The session is saved after every page is processed and before the missing-data
            // check. Pending session changes are therefore committed even when the next statement
            // throws.
            _session.SaveChanges();
            if (invalidContractors.Count > 0)
            {
                throw new W2MissingDataException(invalidContractors, "UI_Informative_Message_MissingData");
            }
            // The 6B1 and 4805 summary records are added only after every form record, so they
            // come last in the file.
            fileRecords.Add(Get4806B1Record(company, application.Year, saga.FileType, previousAmendedReason));
            fileRecords.Add(Get4805Records(company, application.Year, saga.FileType, previousAmendedReason));
            MemoryStream stream = new MemoryStream();
            // Encoding.ASCII writes any character outside ASCII as '?'. Flush must run before
            // ToArray, or buffered text would be missing from the result.
            StreamWriter streamWriter = new StreamWriter(stream, Encoding.ASCII);
            engine.WriteStream(streamWriter, fileRecords);
            streamWriter.Flush();
            return stream.ToArray();
        }

        /// <summary>
        /// Builds the submitter record from the company's informative-returns address and the
        /// preparer's physical address. Company and submitter ZIPs are split without padding the
        /// extension.
        /// </summary>
        private I480SURecordStructure GetI480SURecord(Company company, bool resubmit)
        {
            // Loads the preparer itself, using the same id that Handle checked for blank.
            Preparer preparer = _session.Load<Preparer>(company.AnnualInformation.InformativeReturns.Preparer);
            CompanyContact informativesContact = MiscHelpers.GetInformativesContact(company,true);
            // SubmitterName joins the cleaned, upper-cased names of the preparer. For example,
            // first A, last B and second last C give "A B-C". With no second last name the result
            // is "A B", with no trailing dash. Submitter city, state and the contact fields are
            // not upper-cased.
            I480SURecordStructure record = new I480SURecordStructure
            {
                SubmitterEin = company.EIN,
                ResubIndicator = resubmit ? "1" : "0",
                PayerIdType = CompanyHelper.GetPayerIdType(company),
                CompanyName = CompanyHelper.GetPayerName(company).ReplaceSpecialCharacters().ToUpper(),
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
                SubmitterAddressLine1 = preparer.PINS.PhysicalAddress.Street.ToEfileStreetAddressLine(),
                SubmitterAddressLine2 = preparer.PINS.PhysicalAddress.Urbanization.ToEfileStreetAddressLine(),
                SubmitterCity = preparer.PINS.PhysicalAddress.City.ReplaceSpecialCharacters(),
                SubmitterState = preparer.PINS.PhysicalAddress.State,
                ContactName = informativesContact.CompleteName.ReplaceSpecialCharacters(),
                ContactPhoneNumber = informativesContact.MainPhone,
                ContactEmail = informativesContact.Email,
                ContactFax = informativesContact.Fax,
                PreferredContactMethod = "2"
            };
            // A blank ZIP becomes "00000". Otherwise it is trimmed and left-padded to at least
            // five characters, so "901" becomes "00901". The first five characters go to
            // CompanyZip, and anything after them becomes the extension; "009011234" gives "00901"
            // and "1234". A five-character ZIP leaves the extension empty.
            String zip = string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Address.Zip) ? string.Empty.PadLeft(5, '0') : company.AnnualInformation.InformativeReturns.Address.Zip.Trim().PadLeft(5, '0');
            record.CompanyZip = zip.Substring(0, 5);
            record.CompanyZipExt = zip.Length > 5 ? zip.Substring(5, zip.Length - 5) : string.Empty;
            // The same split is applied to the preparer's ZIP for the submitter fields.
            zip = string.IsNullOrWhiteSpace(preparer.PINS.PhysicalAddress.Zip) ? string.Empty.PadLeft(5, '0') : preparer.PINS.PhysicalAddress.Zip.Trim().PadLeft(5, '0');
            record.SubmitterZipCode = zip.Substring(0, 5);
            record.SubmitterZipCodeExt = zip.Length > 5 ? zip.Substring(5, zip.Length - 5) : string.Empty;
            return record;
        }

        /// <summary>
        /// Builds the payer record. TaxYear and FileType come straight from the caller, and
        /// FormType is the literal "3".
        /// </summary>
        private I480PARecordStructure GetI480PARecord(Company company, Preparer preparer, string year, string fileType)
        {
            CompanyContact informativesContact = MiscHelpers.GetInformativesContact(company,true);
            // PreparerCode is "1" only for a Company-type preparer and empty otherwise.
            // EmployerName uses the GetPayerName overload that takes the informative-returns data,
            // and it is not cleaned or upper-cased here.
            I480PARecordStructure record = new I480PARecordStructure
            {
                TaxYear = year,
                PreparerCode =
                    preparer.PreparerType == PreparerType.Company ? "1" : string.Empty,
                PayerIdType = CompanyHelper.GetPayerIdType(company),
                EmployerEin = company.EIN,
                FormType = "3",
                FileType = fileType,
                EmployerName = CompanyHelper.GetPayerName(company, company.AnnualInformation.InformativeReturns),
                EmployerPostalAddressLine1 = company.AnnualInformation.InformativeReturns.Address.Street.ReplaceSpecialCharacters().ToUpper(),
                EmployerPostalAddressLine2 = company.AnnualInformation.InformativeReturns.Address.Urbanization.ReplaceSpecialCharacters().ToUpper(),
                EmployerPostalCity = company.AnnualInformation.InformativeReturns.Address.City.ReplaceSpecialCharacters().ToUpper(),
                EmployerPostalState = company.AnnualInformation.InformativeReturns.Address.State.ToUpper(),
                ContactEmail = informativesContact.Email
            };
            // This ZIP split matches the SU record: "00000" when blank, an empty extension when
            // five characters or fewer.
            string zip = string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Address.Zip) ? string.Empty.PadLeft(5, '0') : company.AnnualInformation.InformativeReturns.Address.Zip.Trim().PadLeft(5, '0');
            record.EmployerPostalZip = zip.Substring(0, 5);
            record.EmployerPostalZipExt = zip.Length > 5 ? zip.Substring(5, zip.Length - 5) : string.Empty;
            return record;
        }

        /// <summary>
        /// Converts one stored form into a 4806B line. Any exception thrown here is caught in
        /// Handle, and the contractor is added to the missing-data list.
        /// </summary>
        private I4806BRecordStructure GetInformative4806Bs(Company company, Informative4806B i4806B,
            Contractor contractor,
            string recordType, string year)
        {
            // The amount fields fall back to 0 when AmountPaid or AmountWithheld is null.
            // BankAccountNo, ResponsibilityPaymentHealthProviders and the reimbursed-expense step
            // below read AmountPaid directly, so a null AmountPaid throws. TypeIdPayee is 1 for
            // companies and 2 otherwise. PayeeName is filled only for companies, and individuals
            // get the split name fields further down.
            I4806BRecordStructure record = new I4806BRecordStructure
            {
                ControlNumber = i4806B.SerialNumber,
                DocumentType = recordType,
                TaxYear = year,
                PayerIdType = CompanyHelper.GetPayerIdType(company),
                WithholdingAgentEin = company.EIN,
                WithholdingAgentName =
                    CompanyHelper.GetPayerName(company).ReplaceSpecialCharacters().ToUpper(),
                WithholdingAgentPostalAddressLine1 = company.PostalAddress.Street.ReplaceSpecialCharacters().ToUpper(),
                WithholdingAgentPostalAddressLine2 = company.PostalAddress.Urbanization.ReplaceSpecialCharacters().ToUpper(),
                WithholdingAgentPostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper(),
                WithholdingAgentPostalState = company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper(),
                TypeIdPayee = contractor.ContractorTypeId == ContractorType.Company ? 1 : 2,
                PayeeSSN = contractor.SSN,
                PayeeName = i4806B.Contractor.ContractorTypeId == ContractorType.Company
                        ? contractor.CompanyName.ReplaceSpecialCharacters().ToUpper()
                        : string.Empty,
                PayeePostalAddressLine1 = contractor.PostalAddress.Street.ReplaceSpecialCharacters().ToUpper(),
                PayeePostalAddressLine2 = contractor.PostalAddress.Urbanization.ReplaceSpecialCharacters().ToUpper(),
                PayeePostalCity = contractor.PostalAddress.City.ReplaceSpecialCharacters().ToUpper(),
                PayeePostalState = contractor.PostalAddress.State.ReplaceSpecialCharacters().ToUpper(),
                BankAccountNo =
                    i4806B.AmountPaid.Dividends5 > 0 || i4806B.AmountPaid.Dividends15 > 0 ||
                    i4806B.AmountPaid.DividendsIndustrialDevelopIncome > 0 ||
                    i4806B.AmountPaid.InterestUnderSection1023_04 > 0 ||
                    i4806B.AmountPaid.InterestUnderSection1023_05b > 0
                        ? contractor.BankAccountNo
                        : string.Empty,
                WaiverType =
                    contractor.WaiverTypeId == WaiverType.Partial
                        ? "P"
                        : contractor.WaiverTypeId == WaiverType.Total ? "T" : string.Empty,
                WaiverNumber = contractor.WaiverNumber?.Trim(),
                PmtsSvrsRendByIndividuals = i4806B.AmountPaid?.PmtsSvrsRendByIndividuals ?? 0,
                WithheldPmtsSvrsRendByIndividuals = i4806B.AmountWithheld?.PmtsSvrsRendByIndividuals ?? 0,
                PmtsSvrsRendByCorporationsAndPartnerships =
                    i4806B.AmountPaid?.PmtsSvrsRendByCorporationsAndPartnerships ?? 0,
                WithheldPmtsSvrsRendByCorporationsAndPartnerships =
                    i4806B.AmountWithheld?.PmtsSvrsRendByCorporationsAndPartnerships ?? 0,
                PmtsJudicialOrExtraJudicialIndemn =
                    i4806B.AmountPaid?.PmtsJudicialOrExtraJudicialIndemn ?? 0,
                WithheldPmtsJudicialOrExtraJudicialIndemn =
                    i4806B.AmountWithheld?.PmtsJudicialOrExtraJudicialIndemn ?? 0,
                DividendsUnderSpecialAct = i4806B.AmountPaid?.Dividends5 ?? 0,
                WithheldDividendsUnderSpecialAct = i4806B.AmountWithheld?.Dividends5 ?? 0,
                PercentDividendsUnderSpecialAct = i4806B?.DividendsPercent ?? 0,
                DividendsAct142017 = i4806B.AmountPaid?.DividendsAct142017 ?? 0,
                WithheldDividendsAct142017 = i4806B.AmountWithheld?.DividendsAct142017 ?? 0,
                Dividends15 = i4806B.AmountPaid?.Dividends15 ?? 0,
                WithheldDividends15 = i4806B.AmountWithheld?.Dividends15 ?? 0,
                CompensationPaidByIntlAsscFedSportTeam =
                    i4806B.AmountPaid?.CompensationPaidByIntlAsscFedSportTeam ?? 0,
                WithheldCompensationPaidByIntlAsscFedSportTeam =
                    i4806B.AmountWithheld?.CompensationPaidByIntlAsscFedSportTeam ?? 0,
                InterestUnderSection1023_04 = i4806B.AmountPaid?.InterestUnderSection1023_04 ?? 0,
                WithheldInterestUnderSection1023_04 = i4806B.AmountWithheld?.InterestUnderSection1023_04 ?? 0,
                InterestUnderSection1023_05b = i4806B.AmountPaid?.InterestUnderSection1023_05b ?? 0,
                WithheldInterestUnderSection1023_05b = i4806B.AmountWithheld?.InterestUnderSection1023_05b ?? 0,
                DividendsIndustrialDevelopIncome =
                    i4806B.AmountPaid?.DividendsIndustrialDevelopIncome ?? 0,
                WithheldDividendsIndustrialDevelopIncome =
                    i4806B.AmountWithheld?.DividendsIndustrialDevelopIncome ?? 0,
                OtherPayments = i4806B.AmountPaid?.OtherPayments ?? 0,
                WithheldOtherPayments = i4806B.AmountWithheld?.OtherPayments ?? 0,
                SpecialContributionProfessionalAdvisoryAct482013 =
                    i4806B.AmountWithheld?.SpecialContributionProfessionalAdvisoryAct482013 ?? 0,
                ResponsibilityPaymentHealthProviders = i4806B.AmountPaid.ResponsibilityPaymentHealthProviders,
                HealthServicesIndividuals = i4806B.HealthServicesIndividual ? "1" : string.Empty,
                PhysiciansIndividualsAct142017 = i4806B.PhysiciansIndividualsAct142017 ? "1" : string.Empty,
                HealthServicesCorporations = i4806B.HealthServicesCorporations ? "1" : string.Empty,
                PhysiciansCorporationsAct142017 = i4806B.PhysiciansCorporationsAct142017 ? "1" : string.Empty
            };

            // Unlike the SU and PA records, both ZIP extensions here are always four characters. A
            // missing extension becomes "0000", and a shorter one is left-padded with zeros. For
            // example, "00901" gives "00901" and "0000".
            var zip = string.IsNullOrWhiteSpace(company.PostalAddress.Zip) ? string.Empty.PadLeft(5, '0') : company.PostalAddress.Zip.Trim().PadLeft(5, '0');
            record.WithholdingAgentPostalZip = zip.Substring(0, 5);
            record.WithholdingAgentPostalZipExt = zip.Length > 5 ? zip.Substring(5, zip.Length - 5).PadLeft(4, '0') : "0000";
            zip = string.IsNullOrWhiteSpace(contractor.PostalAddress.Zip) ? string.Empty.PadLeft(5, '0') : contractor.PostalAddress.Zip.Trim().PadLeft(5, '0');
            record.PayeePostalZip = zip.Substring(0, 5);
            record.PayeePostalZipExt = zip.Length > 5 ? zip.Substring(5, zip.Length - 5).PadLeft(4, '0') : "0000";

            // Reimbursed expenses go into only one of two fields. They go to the corporation field
            // when corporate service payments are positive, and to the individual field otherwise.
            if (record.PmtsSvrsRendByCorporationsAndPartnerships > 0)
            {
                record.ReimbursedExpensesForCorporationsAndPartnership = i4806B.AmountPaid.ReimbursedExpenses;
            }
            else
            {
                record.ReimbursedExpenses = i4806B.AmountPaid.ReimbursedExpenses;
            }

            // Individual payees fill first, middle, last and second last name in place of
            // PayeeName. Each name is cleaned and upper-cased.
            if (i4806B.Contractor.ContractorTypeId == ContractorType.Individual)
            {
                record.PayeeFirstName = contractor.FirstName.ReplaceSpecialCharacters().ToUpper();
                record.PayeeMiddleName = contractor.MiddleName.ReplaceSpecialCharacters().ToUpper();
                record.PayeeLastName = contractor.LastName.ReplaceSpecialCharacters().ToUpper();
                record.PayeeSecondLastName = contractor.SecondLastName.ReplaceSpecialCharacters().ToUpper();
            }

            // A reason for change is written only for amended forms whose record type is not "X".
            // An empty reason defaults to "Correcciones". Every other case writes an empty string.
            if (recordType != "X" && i4806B.Amended)
            {
                record.ReasonForChange = string.IsNullOrEmpty(i4806B.AmendmentReason) ? "Correcciones" : i4806B.AmendmentReason;
            }
            else
            {
                record.ReasonForChange = string.Empty;
            }
            // The original control number is carried for amended forms and for every "X" record.
            // Otherwise it is 0.
            record.ControlNumberOfOriginal480s = i4806B.Amended || recordType == "X" ? i4806B.OriginalSerialNumber : 0;
            return record;
        }

        /// <summary>
        /// Builds the 4805 summary record for the company's mailing address. DocumentType is "O"
        /// only when fileType is "O", and any other value maps to "A".
        /// </summary>
        private I4805_RecordStructure Get4805Records(Company company, string year,
            string fileType, string amendedReason)
        {
            I4805_RecordStructure record = new I4805_RecordStructure
            {
                DocumentType = fileType == "O" ? "O" : "A",
                FormType = "3",
                TaxYear = year,
                PayerIdType = CompanyHelper.GetPayerIdType(company),
                WithholdingAgentEin = company.EIN,
                WithholdingAgentName =
                    CompanyHelper.GetPayerName(company).ReplaceSpecialCharacters().ToUpper(),
                WithholdingAgentPostalAddressLine1 = company.PostalAddress.Street.ReplaceSpecialCharacters().ToUpper(),
                WithholdingAgentPostalAddressLine2 = company.PostalAddress.Urbanization.ReplaceSpecialCharacters().ToUpper(),
                WithholdingAgentPostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper(),
                WithholdingAgentPostalState = company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper()
            };
            // Same four-character extension rule as the 4806B record, with "0000" when there is
            // none.
            var zip = string.IsNullOrWhiteSpace(company.PostalAddress.Zip) ? string.Empty.PadLeft(5, '0') : company.PostalAddress.Zip.Trim().PadLeft(5, '0');
            record.WithholdingAgentPostalZip = zip.Substring(0, 5);
            record.WithholdingAgentPostalZipExt = zip.Length > 5 ? zip.Substring(5, zip.Length - 5).PadLeft(4, '0') : "0000";
            // The reason is set only when fileType is exactly "A". An empty reason becomes
            // "Correcciones".
            if (fileType == "A")
            {
                record.ReasonForChange = string.IsNullOrEmpty(amendedReason) ? "Correcciones" : amendedReason;
            }
            // The document count and the paid and withheld totals come from a company-wide summary
            // query for 480.6B informatives. They are not summed from the records in this file.
            Informative4805SummaryQueryResult summary =
                Bus.Query<Informative4805SummaryQueryResult>(new Informative4805SummaryQuery
                {
                    CompanyId = company.Id,
                    InformativeType = InformativeType.I480_6B
                });
            record.NumberOfDocuments = summary.TotalCount;
            record.TotalAmountWithheld = summary.TotalWithheld;
            record.TotalAmountPaid = summary.TotalPaid;
            record.TaxPayerType = CompanyHelper.GetTaxPayerType(company);
            return record;
        }

        /// <summary>
        /// Builds the 6B1 annual reconciliation record with FormType "8". When fileType is "A",
        /// amendedReason is copied as-is, with no "Correcciones" default. BusinessName is
        /// CommercialName for Company payers and the payer name otherwise.
        /// </summary>
        private I4806B1_RecordStructure Get4806B1Record(Company company, string year, string fileType, string amendedReason)
        {
            I4806B1_RecordStructure record = new I4806B1_RecordStructure
            {
                DocumentType = fileType == "O" ? "O" : "A",
                ReasonForChange = fileType == "A" ? amendedReason : string.Empty,
                FormType = "8",
                TaxYear = year,
                PayerIdType = CompanyHelper.GetPayerIdType(company),
                WithholdingAgentBusinessType = company.IndustrialCodeId?.ToString() ?? string.Empty,
                WithholdingAgentEin = company.EIN,
                WithholdingAgentName = CompanyHelper.GetPayerName(company).ReplaceSpecialCharacters().ToUpper(),
                WithholdingAgentBusinessName = company.PayerIdType == PayerType.Company
                    ? company.CommercialName.ReplaceSpecialCharacters().ToUpper()
                    : CompanyHelper.GetPayerName(company).ReplaceSpecialCharacters().ToUpper(),
                WithholdingAgentPhone = company.Phone
            };
            // The zip variable holds the postal ZIP first. The postal ZIP fields must be set
            // before it is reused for the physical address two blocks below. Both use the
            // four-character extension rule.
            var zip = string.IsNullOrWhiteSpace(company.PostalAddress.Zip) ? string.Empty.PadLeft(5, '0') : company.PostalAddress.Zip.Trim().PadLeft(5, '0');
            record.WithholdingAgentPostalAddressLine1 = company.PostalAddress.Street.ReplaceSpecialCharacters().ToUpper();
            record.WithholdingAgentPostalAddressLine2 = company.PostalAddress.Urbanization.ReplaceSpecialCharacters().ToUpper();
            record.WithholdingAgentPostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
            record.WithholdingAgentPostalState = company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper();
            record.WithholdingAgentPostalZip = zip.Substring(0, 5);
            record.WithholdingAgentPostalZipExt = zip.Length > 5 ? zip.Substring(5, zip.Length - 5).PadLeft(4, '0') : "0000";
            // Reused for the physical address after the postal fields are already filled.
            zip = string.IsNullOrWhiteSpace(company.PhysicalAddress.Zip) ? string.Empty.PadLeft(5, '0') : company.PhysicalAddress.Zip.Trim().PadLeft(5, '0');
            record.WithholdingAgentPhysicalAddressLine1 = company.PhysicalAddress.Street.ReplaceSpecialCharacters().ToUpper();
            record.WithholdingAgentPhysicalAddressLine2 = company.PhysicalAddress.Urbanization.ReplaceSpecialCharacters().ToUpper();
            record.WithholdingAgentPhysicalCity = company.PhysicalAddress.City.ReplaceSpecialCharacters().ToUpper();
            record.WithholdingAgentPhysicalState = company.PhysicalAddress.State.ReplaceSpecialCharacters().ToUpper();
            record.WithholdingAgentPhysicalZip = zip.Substring(0, 5);
            record.WithholdingAgentPhysicalZipExt = zip.Length > 5 ? zip.Substring(5, zip.Length - 5).PadLeft(4, '0') : "0000";
            record.WithholdingAgentEmail = company.Email;
            // A stored 6B1 document for the company takes priority. When the query returns null,
            // figures are mapped from the 4806B1 summary reducer instead.
            I480_6B1 i480 = Bus.Query<I480_6B1>(new I480_6B1Query
            {
                CompanyId = company.Id
            });

            //Only Recalculate if csv file didn't record one
            var calculator = new CalculateInformative4806B1();
            var csvFile = false;
            if (i480 == null)
            {
                i480 = InformativeMapping.Map6B1FromReducer(Bus.Query<Informative4806B1SummaryReducer.Result>(new Informative4806B1SummaryQuery
                {
                    CompanyId = company.Id
                }));
			}
            else
            {
                csvFile = true;
            }

            // The flag tells the calculator whether the figures came from the stored document
            // (true) or from the reducer (false). The mapped model then supplies every Part1 and
            // Part2 amount below.
            I480_6B1NewModel i4806B1 = calculator.CalculateTotals(Mapper.Map<I480_6B1NewModel>(i480), csvFile);
            record.SvcRendByIndAmountPaid = i4806B1.Part1.ServicesRenderedByIndividuals.AmountPaid;
            record.SvcRendByIndTaxWithheld = i4806B1.Part1.ServicesRenderedByIndividuals.TaxWithheld;
            record.SvcRendByCorpAndPartnAmountPaid =
                i4806B1.Part1.ServicesRenderedByCorporationsAndPartnership.AmountPaid;
            record.SvcRendByCorpAndPartnTaxWithheld =
                i4806B1.Part1.ServicesRenderedByCorporationsAndPartnership.TaxWithheld;
            record.JudicialOrExtIndemAmountPaid =
                i4806B1.Part1.JudicialOrExtrajudicialIndemnification.AmountPaid;
            record.JudicialOrExtIndemTaxWithheld =
                i4806B1.Part1.JudicialOrExtrajudicialIndemnification.TaxWithheld;
            record.DividendsPreferentialRateSpecialActAmountPaid =
                i4806B1.Part1.DividendsPreferentialRateSpecialAct.AmountPaid;
            record.DividendsPreferentialRateSpecialActTaxWithheld =
                i4806B1.Part1.DividendsPreferentialRateSpecialAct.TaxWithheld;
            record.DividendsAct142017AmountPaid = i4806B1.Part1.DividendsAct142017.AmountPaid;
            record.DividendsAct142017TaxWithheld = i4806B1.Part1.DividendsAct142017.TaxWithheld;
            record.InterestUnderSection1023_04AmountPaid = i4806B1.Part1.InterestUnderSection1023_04.AmountPaid;
            record.InterestUnderSection1023_04TaxWithheld = i4806B1.Part1.InterestUnderSection1023_04.TaxWithheld;
            record.DividendsSubjectTo15PrcAmountPaid = i4806B1.Part1.DividendsWithhold15.AmountPaid;
            record.DividendsSubjectTo15PrcTaxWithheld = i4806B1.Part1.DividendsWithhold15.TaxWithheld;
            record.DividendsFromIndustrialDevIncAmountPaid =
                i4806B1.Part1.DividendsFromIndustrialDevelopmentIncome.AmountPaid;
            record.DividendsFromIndustrialDevIncTaxWithheld =
                i4806B1.Part1.DividendsFromIndustrialDevelopmentIncome.TaxWithheld;
            record.InterestUnderSection1023_05bAmountPaid = i4806B1.Part1.InterestUnderSection1023_05b.AmountPaid;
            record.InterestUnderSection1023_05bTaxWithheld = i4806B1.Part1.InterestUnderSection1023_05b.TaxWithheld;
            record.SportsTeamsAmountPaid = i4806B1.Part1.CompensationPaidSport.AmountPaid;
            record.SportsTeamsTaxWithheld = i4806B1.Part1.CompensationPaidSport.TaxWithheld;
            record.OtherPaymentsAmountPaid = i4806B1.Part1.OtherPayments.AmountPaid;
            record.OtherPaymentsTaxWithheld = i4806B1.Part1.OtherPayments.TaxWithheld;
            record.TotalAmountPaid = i4806B1.Part1.Total.AmountPaid;
            record.TotalTaxWithheld = i4806B1.Part1.Total.TaxWithheld;
            record.DepositsAndTaxWithheldJanuaryAmountPaid = i4806B1.Part2.January.AmountPaid;
            record.DepositsAndTaxWithheldJanuaryTaxWithheld = i4806B1.Part2.January.TaxWithheld;
            record.DepositsAndTaxWithheldFebruaryAmountPaid = i4806B1.Part2.February.AmountPaid;
            record.DepositsAndTaxWithheldFebruaryTaxWithheld = i4806B1.Part2.February.TaxWithheld;
            record.DepositsAndTaxWithheldMarchAmountPaid = i4806B1.Part2.March.AmountPaid;
            record.DepositsAndTaxWithheldMarchTaxWithheld = i4806B1.Part2.March.TaxWithheld;
            record.DepositsAndTaxWithheldAprilAmountPaid = i4806B1.Part2.April.AmountPaid;
            record.DepositsAndTaxWithheldAprilTaxWithheld = i4806B1.Part2.April.TaxWithheld;
            record.DepositsAndTaxWithheldMayAmountPaid = i4806B1.Part2.May.AmountPaid;
            record.DepositsAndTaxWithheldMayTaxWithheld = i4806B1.Part2.May.TaxWithheld;
            record.DepositsAndTaxWithheldJuneAmountPaid = i4806B1.Part2.June.AmountPaid;
            record.DepositsAndTaxWithheldJuneTaxWithheld = i4806B1.Part2.June.TaxWithheld;
            record.DepositsAndTaxWithheldJulyAmountPaid = i4806B1.Part2.July.AmountPaid;
            record.DepositsAndTaxWithheldJulyTaxWithheld = i4806B1.Part2.July.TaxWithheld;
            record.DepositsAndTaxWithheldAugustAmountPaid = i4806B1.Part2.August.AmountPaid;
            record.DepositsAndTaxWithheldAugustTaxWithheld = i4806B1.Part2.August.TaxWithheld;
            record.DepositsAndTaxWithheldSeptemberAmountPaid = i4806B1.Part2.September.AmountPaid;
            record.DepositsAndTaxWithheldSeptemberTaxWithheld = i4806B1.Part2.September.TaxWithheld;
            record.DepositsAndTaxWithheldOctoberAmountPaid = i4806B1.Part2.October.AmountPaid;
            record.DepositsAndTaxWithheldOctoberTaxWithheld = i4806B1.Part2.October.TaxWithheld;
            record.DepositsAndTaxWithheldNovemberAmountPaid = i4806B1.Part2.November.AmountPaid;
            record.DepositsAndTaxWithheldNovemberTaxWithheld = i4806B1.Part2.November.TaxWithheld;
            record.DepositsAndTaxWithheldDecemberAmountPaid = i4806B1.Part2.December.AmountPaid;
            record.DepositsAndTaxWithheldDecemberTaxWithheld = i4806B1.Part2.December.TaxWithheld;
            record.TotalsTaxWithheld = i4806B1.Part2.Total.TaxWithheld;
            record.DividendsCreditForTaxOrDeemedDividends = i4806B1.Part2.Dividends106213.TaxWithheld;
            // The credit for deemed dividends is subtracted from the Part2 withheld total, and the
            // result is floored at zero. A total of 700 with a credit of 500 gives 200, while 500
            // with 700 gives 0.
            record.TotalsTaxWithheldAfterTheCreditForTaxOnDeemedDividends =
                i4806B1.Part2.Total.TaxWithheld - i4806B1.Part2.Dividends106213.TaxWithheld < 0
                    ? 0
                    : i4806B1.Part2.Total.TaxWithheld -
                      i4806B1.Part2.Dividends106213.TaxWithheld;
            record.ReimbursedExpenses = i4806B1.Part1.ReimbursedExpenses.AmountPaid;
            record.ResponsibilityPaymentHealthProviders = i4806B1.Part1.ResponsibilityPaymentHealthProviders.AmountPaid;
            record.SpecialContributionProfessionalAdvisoryAct482013 =
                i4806B1.Part1.SpecialContributionProfessionalAdvisoryAct482013.TaxWithheld;
            // This is the same summary query that the 4805 builder runs. Only its TotalCount is
            // used here, as the number of 4806B forms.
            Informative4805SummaryQueryResult summary =
                Bus.Query<Informative4805SummaryQueryResult>(new Informative4805SummaryQuery
                {
                    CompanyId = company.Id,
                    InformativeType = InformativeType.I480_6B
                });
            record.TotalForms4806B = summary.TotalCount;
            return record;
        }
    }
}
