/*
 * Builds the ASCII fixed-width e-file of 480.6SP informative returns for one company and returns
 * it as bytes. Handle loads the company and its preparer and adds the SU and PA header records. It
 * then pages through the eligible forms 1024 at a time, turning each into a detail record with
 * GetInformative4806SPs and stamping the saga's BatchId on it. Forms that fail are gathered by
 * contractor name and reported together after paging. Otherwise the summary record from
 * Get4806SP2Record and the 4805 record are appended, and MultiRecordEngine writes every record in
 * list order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using AutoMapper;
using FileHelpers;
using Raven.Client;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Data.FileStructure.Informatives;
using RalmeVia.Module.PRPay22.Data.Reducers;
using RalmeVia.Module.PRPay22.Infrastructure;
using RalmeVia.Module.PRPay22.Infrastructure.Calculations;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers;
using RalmeVia.Module.PRPay22.Mappings;
using RalmeVia.Module.PRPay22.Models.I480;
using RalmeVia.Utils.Exceptions;
using RalmeVia.Utils.Extensions;
using simplyCQRS;
using simplyCQRS.Saga;
using Company = RalmeVia.Module.PRPay22.Data.Entities.Company;
using Preparer = RalmeVia.Module.PRPay22.Data.Entities.Preparer;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas.Informative.CreateEfile
{
    public class Informative4806SP_CreateEFileSagaHandler : SagaHandler<Informative4806SP_CreateEFileSaga, byte[]>
    {
        /// <summary>
        /// Shared by every step of Handle; Store only registers each stamped form with this RavenDB
        /// session, so the forms are persisted only when the session's changes are saved.
        /// </summary>
        private readonly IDocumentSession _session;
        /// <summary>
        /// Passed to the PA and 4805 records; Get4806SP2Record writes its own literal "I" instead.
        /// </summary>
        private const string FormType = "H";

        public Informative4806SP_CreateEFileSagaHandler(IDocumentSession session)
        {
            _session = session;
            // Handle makes one load or query per page and per lookup, so the request cap is lifted
            // to keep large companies from hitting RavenDB's per-session request limit partway
            // through.
            _session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
        }

        /// <summary>
        /// Returns the whole file; it throws rather than returning partial bytes when preparer info
        /// is missing, no forms match, or any form fails to convert.
        /// </summary>
        public override byte[] Handle(Informative4806SP_CreateEFileSaga saga)
        {
            var companyId = _session.GetStringId<Company>(saga.CompanyId);
            var company = _session.Load<Company>(companyId);
            var application = Bus.Query<Application>(new ApplicationQuery());

            // Preparer id is a precondition checked before any record is built, since the header,
            // summary and 4805 records all need it.
            if (string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Preparer))
            {
                throw new Exception("Missing Preparer Info");
            }
            var preparer = _session.Load<Preparer>(company.AnnualInformation.InformativeReturns.Preparer);

            int page = 1;
            Informative4806SP_SearchQueryResult informative480s;
            // Records are kept in output order: SU, PA, one detail per form, the 4806SP2 summary,
            // then 4805.
            var recordReport = new List<object>();

            // Every record type written later must be registered here, because the engine formats
            // each object by its runtime type.
            var fileHelperRecordsEngine = new MultiRecordEngine(
                typeof(I4806SPRecordStructure),
                typeof(I480SURecordStructure),
                typeof(I480PARecordStructure),
                typeof(I4806SP2_RecordStructure),
                typeof(I4805_RecordStructure));

            recordReport.Add(EFileCommon.GetI480SuRecord(company, preparer, saga.Resubmit));
            recordReport.Add(EFileCommon.GetI480PaRecord(company, preparer, application.Year, FormType, saga.FileType));

            // Display names of contractors whose form threw while being converted.
            var contractorWithAmountMissingData = new List<string>();
            // Overwritten for each converted form, so the summary and 4805 records get the reason
            // of the last form processed, or empty if none converted.
            var amendmentReason = string.Empty;

            do
            {
                // Only forms with a serial number, no e-file confirmation and the saga's document
                // type are fetched, ordered by serial number so detail records come out in that
                // order.
                informative480s = Bus.Query<Informative4806SP_SearchQueryResult>(new Informative4806SP_SearchQuery
                {
                    CompanyId = company.Id,
                    OnlyFormsWithSerialNumber = true,
                    OnlyFormsWithoutEFileConfirmationNumber = true,
                    FilterByDocumentType = true,
                    DocumentType = saga.DocumentType,
                    PagingModel = new InformativePagingModel
                    {
                        currentPage = page,
                        orderBy = InformativeSortOptions.SerialNumber.ToString(),
                        status = "All",
                        pageSize = 1024
                    },
                    UntrackedCollection = true
                });

                // Only an empty first page is an error; an empty later page just ends the loop.
                if (page == 1 && informative480s.Total == 0)
                {
                    throw new Exception("UI_Informatives_Message_NoFormsToAddToFile");
                }

                foreach (var informative480 in informative480s.Informative480)
                {
                    try
                    {
                        // Amended forms take the saga's reason; others keep their stored reason.
                        informative480.AmendmentReason = informative480.Amended ? saga.AmendmentReason : informative480.AmendmentReason;

                        // Any exception from building the record skips the three lines below, so a
                        // failed form is neither stamped with the batch nor stored.
                        recordReport.Add(GetInformative4806SPs(company, informative480, informative480.Contractor, saga.RecordType, application.Year, saga.FileType));

                        amendmentReason = informative480.AmendmentReason;
                        informative480.BatchId = saga.BatchId;
                        _session.Store(informative480);
                    }
                    catch (Exception)
                    {
                        // The exception is swallowed and only a name is kept: "First Last" for
                        // individuals, the company name for any other contractor type.
                        var contractorName = informative480.Contractor.ContractorTypeId == ContractorType.Individual
                            ? string.Format("{0} {1}", informative480.Contractor.FirstName, informative480.Contractor.LastName)
                            : informative480.Contractor.CompanyName;
                        contractorWithAmountMissingData.Add(contractorName);
                    }
                }

                // The loop continues only while a page is full; with exactly 2048 forms, pages 1
                // and 2 hold 1024 each and page 3 comes back empty, ending the loop.
                page++;
            } while (informative480s.Informative480.ToList().Count == 1024);

            // Raised only after all pages, so the list names every failing contractor at once and
            // no file is produced.
            if (contractorWithAmountMissingData.Count > 0)
            {
                throw new W2MissingDataException(contractorWithAmountMissingData, "UI_Informative_Message_MissingData");
            }

            // Summary records come after all details, matching the order the file requires.
            recordReport.Add(Get4806SP2Record(company, application.Year, saga.FileType, amendmentReason, preparer));
            recordReport.Add(EFileCommon.Get4805Records(company, application.Year, FormType, saga.FileType, amendmentReason, InformativeType.I480_6SP, preparer));

            // The stream is ASCII, so characters outside ASCII are written as '?'.
            var ms = new MemoryStream();
            StreamWriter streamWriter = new StreamWriter(ms, Encoding.ASCII);

            fileHelperRecordsEngine.WriteStream(streamWriter, recordReport);
            // Without the flush, text still buffered in the writer would be missing from ToArray.
            streamWriter.Flush();

            return ms.ToArray();
        }

        /// <summary>
        /// Builds one detail record: payer fields come from the company, payee fields from the
        /// contractor, and amounts and flags from the form's Data.
        /// </summary>
        private I4806SPRecordStructure GetInformative4806SPs(Company company, Informative4806SP i4806SP, Contractor contractor, string recordType, string year, string fileType)
        {
            var informative4806SpRecord = new I4806SPRecordStructure
            {
                ControlNumber = i4806SP.SerialNumber,
                DocumentType = recordType,
                TaxYear = year,
                PayerIdType = CompanyHelper.GetPayerIdType(company),
                PayerEin = company.EIN,
                PayerName = CompanyHelper.GetPayerName(company).ToEfileNoSpecialCharacterOrSymbol(30, true),
                PayerPostalAddressLine1 = company.PostalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35, true),
                PayerPostalAddressLine2 = company.PostalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35, true),
                PayerPostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper(),
                PayerPostalState = company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper(),
                PayerEmail = company.Email,
                PayerPhoneNumber = company.Phone,
            };

            // The ZIP is normalized once and then split into its base and extension fields.
            var payerZip = EFileCommon.FormatZip(company.PostalAddress.Zip);
            informative4806SpRecord.PayerPostalZip = EFileCommon.FormatPostalZip(payerZip);
            informative4806SpRecord.PayerPostalZipExt = EFileCommon.FormatPostalZipExt(payerZip);

            informative4806SpRecord.TypeIdPayee = CompanyHelper.GetTypeIdPayee(contractor.ContractorTypeId);
            // Handle passes the form's own Contractor as contractor, so both type reads refer to
            // the same object.
            informative4806SpRecord.PayeeName = CompanyHelper.GetPayeeName(contractor, i4806SP.Contractor.ContractorTypeId);
            informative4806SpRecord.PayeeSSN = contractor.SSN;
            informative4806SpRecord.PayeePostalAddressLine1 = contractor.PostalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35, true);
            informative4806SpRecord.PayeePostalAddressLine2 = contractor.PostalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35, true);
            informative4806SpRecord.PayeePostalCity = contractor.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
            informative4806SpRecord.PayeePostalState = contractor.PostalAddress.State.ReplaceSpecialCharacters().ToUpper();
            // The waiver type is the first character of the WaiverTypeId enum's ToString result;
            // both waiver fields stay empty without a certificate.
            informative4806SpRecord.WaiverType = contractor.HasWaiverCertificate ? contractor.WaiverTypeId.ToString().Substring(0, 1) : string.Empty;
            informative4806SpRecord.WaiverCertificateNumber = contractor.HasWaiverCertificate ? contractor.WaiverNumber.ReplaceSpecialCharacters() : string.Empty;
            var payeeZip = EFileCommon.FormatZip(contractor.PostalAddress.Zip);
            informative4806SpRecord.PayeePostalZip = EFileCommon.FormatPostalZip(payeeZip);
            informative4806SpRecord.PayeePostalZipExt = EFileCommon.FormatPostalZipExt(payeeZip);

            #region Contractors
            informative4806SpRecord.PaymentsServicesIndividualsNotWithholding = i4806SP.Data.AmountPaid.PaymentsServicesIndividualsNotWithholding;
            informative4806SpRecord.PaymentsServicesCorporationsPartnerships = i4806SP.Data.AmountPaid.PaymentsServicesCorporationsPartnerships;
            informative4806SpRecord.PaymentsServicesIndividualsWithholding = i4806SP.Data.AmountPaid.PaymentsServicesIndividualsWithholding;
            informative4806SpRecord.WithheldPaymentsServicesIndividualsWithholding = i4806SP.Data.AmountWithheld.PaymentsServicesIndividualsWithholding;
            informative4806SpRecord.PaymentsServicesCorporationsPartnershipsWithholding = i4806SP.Data.AmountPaid.PaymentsServicesCorporationsPartnershipsWithholding;
            informative4806SpRecord.WithheldPaymentsServicesCorporationsPartnershipsWithholding = i4806SP.Data.AmountWithheld.PaymentsServicesCorporationsPartnershipsWithholding;

            // An exemption code lands in the individual or corporation field according to
            // contractor type, upper-cased; the other field stays empty.
            informative4806SpRecord.ExemptionCodeIndividual = contractor.HasExemptCode && contractor.ContractorTypeId == ContractorType.Individual ? contractor.ExemptCode.ToUpper() : string.Empty;
            informative4806SpRecord.ExemptionCodeCorporation = contractor.HasExemptCode && contractor.ContractorTypeId == ContractorType.Company ? contractor.ExemptCode.ToUpper() : string.Empty;
            #endregion

            #region I480_6SP

            informative4806SpRecord.SpecialContributionProfessionalAdvisoryAct482013 = i4806SP.Data.AmountWithheld.SpecialContributionProfessionalAdvisoryAct482013;
            informative4806SpRecord.ReimbursedExpenses = i4806SP.Data.AmountPaid.ReimbursedExpenses;
            informative4806SpRecord.ResponsibilityPaymentHealthProviders = i4806SP.Data.AmountPaid.ResponsibilityPaymentHealthProviders;

            // Boolean flags are written as "1" when set and as empty otherwise.
            informative4806SpRecord.HealthServices = i4806SP.Data.HealthServices ? "1" : string.Empty;
            informative4806SpRecord.PhysiciansAct142017 = i4806SP.Data.PhysiciansAct142017 ? "1" : string.Empty;
            informative4806SpRecord.SwornStatementProvider = i4806SP.Data.SwornStatementProvider ? "1" : string.Empty;
            informative4806SpRecord.OutsourcedServices = i4806SP.Data.OutsourcedServices ? "1" : string.Empty;
            informative4806SpRecord.HealthProfessionalsLett201 = i4806SP.Data.HealthProfessionalsLett201 ? "1" : string.Empty;
            // These indicators are derived from amounts already copied above, so those assignments
            // must come first: ReimbursedExpenses of 150.00 gives "1", while 0 gives empty.
            informative4806SpRecord.SpecialContributionProfessionalAdvisoryAct482013Indicator = informative4806SpRecord.SpecialContributionProfessionalAdvisoryAct482013 > decimal.Zero ? "1" : string.Empty;
            informative4806SpRecord.ReimbursedExpensesIndicator = informative4806SpRecord.ReimbursedExpenses > decimal.Zero ? "1" : string.Empty;
            #endregion

            #region Contractors

            // Split name parts are filled only for individual payees; company payees leave them
            // unset.
            if (i4806SP.Contractor.ContractorTypeId == ContractorType.Individual)
            {
                informative4806SpRecord.PayeeFirstName = contractor.FirstName.ToEfileNoSpecialCharacterOrSymbol(0, false);
                informative4806SpRecord.PayeeMiddleName = contractor.MiddleName.ToEfileNoSpecialCharacterOrSymbol(0, false);
                informative4806SpRecord.PayeeLastName = contractor.LastName.ToEfileNoSpecialCharacterOrSymbol(0, false);
                informative4806SpRecord.PayeeSecondLastName = contractor.SecondLastName.ToEfileNoSpecialCharacterOrSymbol(0, false);
            }
            #endregion

            // The original payee id type and id come from InformativeCreateEFileCommon, chosen by
            // fileType.
            var originalPayee = InformativeCreateEFileCommon.GetOriginalPayee(i4806SP, fileType);

            informative4806SpRecord.PayeeIdTypeOriginal = originalPayee.PayeeIdType;
            informative4806SpRecord.PayeeIdOriginal = originalPayee.PayeeId;
            // The original serial number is sent for amended forms or record type "X"; every other
            // form sends 0.
            informative4806SpRecord.ControlNumberOfOriginal480s = (i4806SP.Amended || recordType == "X") ? i4806SP.OriginalSerialNumber : 0;

            // A change reason is written only for amended forms that are not record type "X",
            // falling back to "Correcciones" when the form has none.
            if (recordType != "X" && i4806SP.Amended)
            {
                informative4806SpRecord.ReasonForChange = string.IsNullOrEmpty(i4806SP.AmendmentReason) ? "Correcciones" : i4806SP.AmendmentReason;
            }
            else
            {
                informative4806SpRecord.ReasonForChange = string.Empty;
            }

            return informative4806SpRecord;
        }

        /// <summary>
        /// Builds the single withholding-agent summary record; DocumentType is "O" only when
        /// fileType is "O" and "A" for anything else.
        /// </summary>
        private I4806SP2_RecordStructure Get4806SP2Record(Company company, string year, string fileType, string amendedReason, Preparer preparer)
        {
            var record = new I4806SP2_RecordStructure
            {
                DocumentType = fileType == "O" ? "O" : "A",
                ReasonForChange = amendedReason,
                FormType = "I",
                TaxYear = year,
                PayerIdType = CompanyHelper.GetPayerIdType(company),
                WithholdingAgentBusinessType = company.IndustrialCodeId?.ToString() ?? string.Empty,
                WithholdingAgentEin = company.EIN,
                WithholdingAgentName = CompanyHelper.GetPayerName(company, company.AnnualInformation.InformativeReturns).ToEfileNoSpecialCharacterOrSymbol(30, true),
                WithholdingAgentBusinessName = CompanyHelper.GetBusinessName(company)
            };

            // The zip variable is reused: postal address first, then physical address.
            var zip = EFileCommon.FormatZip(company.PostalAddress.Zip);

            record.WithholdingAgentPostalAddressLine1 = company.PostalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35, true);
            record.WithholdingAgentPostalAddressLine2 = company.PostalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35, true);
            record.WithholdingAgentPostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
            record.WithholdingAgentPostalState = company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper();
            record.WithholdingAgentPostalZip = EFileCommon.FormatPostalZip(zip);
            record.WithholdingAgentPostalZipExt = EFileCommon.FormatPostalZipExt(zip);

            zip = EFileCommon.FormatZip(company.PhysicalAddress.Zip);
            record.WithholdingAgentPhysicalAddressLine1 = company.PhysicalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35, true);
            record.WithholdingAgentPhysicalAddressLine2 = company.PhysicalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35, true);
            record.WithholdingAgentPhysicalCity = company.PhysicalAddress.City.ReplaceSpecialCharacters().ToUpper();
            record.WithholdingAgentPhysicalState = company.PhysicalAddress.State.ReplaceSpecialCharacters().ToUpper();
            record.WithholdingAgentPhysicalZip = EFileCommon.FormatPostalZip(zip);
            record.WithholdingAgentPhysicalZipExt = EFileCommon.FormatPostalZipExt(zip);

            // A stored 4806SP2 document is preferred; when none exists, one is mapped from the
            // reducer summary. Either way it is recalculated by CalculateInformative4806SP2 before
            // its amounts are copied.
            var i480SP2 = Bus.Query<I480_6SP2>(new I480_6SP2Query { CompanyId = company.Id });
            var calculate = new CalculateInformative4806SP2();

            if (i480SP2 == null)
            {
                i480SP2 = InformativeMapping
                    .Map4806SP2FromReducer(Bus.Query<Informative4806SP2SummaryReducer.Result>(new Informative4806SP2SummaryQuery { CompanyId = company.Id }));
            }

            var i4806SP2 = calculate.CalculateI4806SP2(Mapper.Map<I480_6SP2NewModel>(i480SP2));

            record.ResponsibilityPaymentHealthProviders = i4806SP2.AmountPaid.ResponsibilityPaymentHealthProviders;
            record.ReimbursedExpenses = i4806SP2.AmountPaid.ReimbursedExpenses;
            record.SpecialContributionProfessionalAdvisoryAct482013 = i4806SP2.AmountWithheld.SpecialContributionProfessionalAdvisoryAct482013;
            record.PaymentsServicesIndividualsNotWithholding = i4806SP2.AmountPaid.PaymentsServicesIndividualsNotWithholding;
            record.PaymentsServicesCorporationsPartnerships = i4806SP2.AmountPaid.PaymentsServicesCorporationsPartnerships;
            record.PaymentsServicesIndividualsWithholding = i4806SP2.AmountPaid.PaymentsServicesIndividualsWithholding;
            record.WithheldPaymentsServicesIndividualsWithholding = i4806SP2.AmountWithheld.PaymentsServicesIndividualsWithholding;
            record.PaymentsServicesCorporationsPartnershipsWithholding = i4806SP2.AmountPaid.PaymentsServicesCorporationsPartnershipsWithholding;
            record.WithheldPaymentsServicesCorporationsPartnershipsWithholding = i4806SP2.AmountWithheld.PaymentsServicesCorporationsPartnershipsWithholding;
            record.TotalAmountPaid = i4806SP2.TotalAmountPaid;
            record.TotalAmountWithheld = i4806SP2.TotalAmountWithheld;
            // Preparer fields are filled only when a paid specialist prepared the return;
            // otherwise they keep their defaults.
            record.SpecialistPaidForPreparation = company.AnnualInformation.InformativeReturns.SpecialistPaidForPreparation ? 1 : 0;
            if (record.SpecialistPaidForPreparation == 1)
            {
                // Self-employed is 1 only when PreparerType holds the enum's default value.
                record.SpecialistSelfEmployed = preparer.PreparerType != default(PreparerType) ? 0 : 1;
                // A null or "00000" number is sent empty; any other is left-padded to 7 digits, so
                // "12345" becomes "0012345".
                record.RegistrationNo = preparer.PINS.RegistrationNo == null || preparer.PINS.RegistrationNo == "00000" ? string.Empty : preparer.PINS.RegistrationNo.PadLeft(7, '0');
                record.PreparerCompanyName = preparer.CompleteName ?? string.Empty;
                record.PreparerFirstName = preparer.FirstName;
                record.PreparerMiddleName = preparer.MiddleName ?? string.Empty;
                // LastName is split on spaces: "Rivera Soto" gives last name "Rivera" and maternal
                // surname "Soto"; any further words are dropped.
                record.PreparerLastName = preparer.LastName != null ? preparer.LastName.Split(' ').FirstOrDefault() : string.Empty;
                record.PreparerMotherMaidenLastName = preparer.LastName != null && preparer.LastName.Contains(' ') ? preparer.LastName.Split(' ')[1] : string.Empty;
                record.PreparerStreet1 = preparer.PINS.PhysicalAddress.Street;
                record.PreparerStreet2 = preparer.PINS.PhysicalAddress.Urbanization ?? string.Empty;
                record.PreparerTown = preparer.PINS.PhysicalAddress.City;
                record.PreparerState = preparer.PINS.PhysicalAddress.State;
                var preparerZip = EFileCommon.FormatZip(preparer.PINS.PhysicalAddress.Zip);
                // int.Parse needs at least five digit characters here. For a normalized ZIP
                // "009123456", the code is 912 (leading zeros drop) and the extension is 3456.
                record.PreparerZipCode = int.Parse(preparerZip.Substring(0, 5));
                // The extension is read from the normalized ZIP only when it is longer than 5
                // characters. Otherwise it is 0.
                record.PreparerZipCodeExtension = int.Parse(preparerZip.Length > 5 ? preparerZip.Substring(5, preparerZip.Length - 5).PadLeft(4, '0') : "0000");
            }

            // The form count comes from the 4805 summary for I480_6SP, not from the number of
            // detail records written above.
            var i4805Summary = Bus.Query<Informative4805SummaryQueryResult>(new Informative4805SummaryQuery { CompanyId = company.Id, InformativeType = InformativeType.I480_6SP });

            record.TotalForms4806SP = i4805Summary.TotalCount;

            return record;
        }
    }
}
