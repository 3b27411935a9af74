/*
 * Builds an informative 480.6SP e-file and returns it as ASCII bytes. It loads the company and its
 * preparer, then adds the SU and PA header records. Next it pages through the company's forms that
 * have a serial number but no e-file confirmation number, turning each into a detail record and
 * stamping it with the saga's batch id. Forms that fail to convert are gathered by contractor name
 * and reported together. When every form converts, it appends the 4806SP2 totals record and the
 * 4805 record and writes all records in list order through a FileHelpers MultiRecordEngine.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using AutoMapper;
using RalmeVia.Data;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Saga;
using RalmeVia.Module.PRPay21.Infrastructure;
using RalmeVia.Module.PRPay21.Data.Entities;
using RalmeVia.Module.PRPay21.Data.Enums;
using RalmeVia.Module.PRPay21.Data.FileStructure.Informatives;
using RalmeVia.Module.PRPay21.Data.Reducers;
using RalmeVia.Module.PRPay21.CQRS.Queries;
using RalmeVia.Module.PRPay21.Mappings;
using RalmeVia.Module.PRPay21.Infrastructure.Helpers;
using RalmeVia.Utils;
using RalmeVia.Module.PRPay21.Models.I480;
using RalmeVia.Utils.Exceptions;
using RalmeVia.Module.PRPay21.Infrastructure.Calculations;
using RalmeVia.Module.PRPay21.Data.Entities.Informatives;
using FileHelpers;
using RalmeVia.Module.PRPay21.Data.Entities.PaymentTypes;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay21.CQRS.Sagas.Informative.CreateEfile
{
    public class Informative4806SP_CreateEFileSagaHandler : SagaHandler<Informative4806SP_CreateEFileSaga, byte[]>
    {
        private readonly IDocumentSession _session;
        /// <summary>
        /// Form type passed to the PA header and the 4805 values, while the 4806SP2 totals record
        /// sets its own form type of "I".
        /// </summary>
        private const string FormType = "H";

        public Informative4806SP_CreateEFileSagaHandler(IDocumentSession session)
        {
            _session = session;
            // Lifts RavenDB's per-session request cap, so loads made through this session in one
            // handler run are not cut off by that limit.
            _session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
        }

        public override byte[] Handle(Informative4806SP_CreateEFileSaga saga)
        {
            // Turns saga.CompanyId into the document key that Load expects.
            var compId = _session.GetStringId<Company>(saga.CompanyId);
            var company = _session.Load<Company>(compId);

            var application = Bus.Query<Application>(new ApplicationQuery());

            // The preparer is required before any record is built, and the stored value is the
            // document id loaded on the next line.
            if (string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Preparer))
                throw new Exception("Missing Preparer Info");
            Preparer preparer = _session.Load<Preparer>(company.AnnualInformation.InformativeReturns.Preparer);

            // Paging is one-based, and the first page is the only one checked for an empty result.
            var currentPage = 1;
            Informative4806SP_SearchQueryResult results;

            // The order of additions is the order of records in the file: SU, PA, one 4806SP per
            // form, then 4806SP2 and 4805.
            var records = new List<object>();
            // Every record class written below must be registered here, or the engine cannot write
            // it.
            var fileHelper = new MultiRecordEngine(typeof(I4806SPRecordStructure), typeof(I480SURecordStructure), typeof(I480PARecordStructure), typeof(I4806SP2_RecordStructure), typeof(I4805_RecordStructure));
            records.Add(EFileCommon.GetI480SuRecord(company, preparer, saga.Resubmit));
            records.Add(EFileCommon.GetI480PaRecord(company, preparer, application.Year, FormType, saga.FileType));
            // Holds the names of contractors whose forms failed to convert, so the error can list
            // all of them at once instead of stopping at the first.
            var contractors = new List<string>();
            // Ends up holding the reason of the last converted form, and that value becomes
            // ReasonForChange on the 4806SP2 totals record.
            string amendedReason = string.Empty;
            do
            {
                results = Bus.Query<Informative4806SP_SearchQueryResult>(new Informative4806SP_SearchQuery
                {
                    CompanyId = company.Id,
                    OnlyFormsWithSerialNumber = true,
                    OnlyFormsWithoutEFileConfirmationNumber = true,
                    FilterByDocumentType = true,
                    DocumentType = saga.DocumentType,
                    PagingModel = new InformativePagingModel
                    {
                        currentPage = currentPage,
                        orderBy = InformativeSortOptions.SerialNumber.ToString(),
                        status = "All",
                        pageSize = 1024
                    },
                    UntrackedCollection = true
                });

                // A later page that comes back empty just ends the loop, so only a company with no
                // matching forms at all raises this error.
                if (currentPage == 1 && results.Total == 0)
                    throw new Exception("UI_Informatives_Message_NoFormsToAddToFile");

                foreach (var informative in results.Informative480)
                {
                    try
                    {
                        // Amended forms take the reason given on the saga in place of their stored
                        // one, and other forms keep their own.
                        informative.AmendmentReason = informative.Amended ? saga.AmendmentReason : informative.AmendmentReason;
                        records.Add(GetInformative4806SPs(company, informative, informative.Contractor, saga.RecordType, application.Year, saga.FileType));
                        amendedReason = informative.AmendmentReason;
                        // The batch id is set only after the record is added, so a form whose
                        // conversion throws keeps its earlier BatchId.
                        informative.BatchId = saga.BatchId;
                    }
                    catch (Exception)
                    {
                        // The name shown is "First Last" for individuals and the company name for
                        // any other contractor type.
                        var name = informative.Contractor.ContractorTypeId == ContractorType.Individual ? string.Format("{0} {1}", informative.Contractor.FirstName, informative.Contractor.LastName) : informative.Contractor.CompanyName;
                        contractors.Add(name);
                    }
                }

                currentPage++;
            } while (results.Informative480.ToList().Count == 1024);
            // This runs after all pages are read, so the exception carries every failing
            // contractor and no file bytes are produced.
            if (contractors.Count > 0)
            {
                throw new W2MissingDataException(contractors, "UI_Informative_Message_MissingData");
            }

            // Shared values for the two trailing records, and FormType here is the "H" used in the
            // PA header.
            var commonValues = new EfileCommonValues
            {
                Company = company,
                Year = application.Year,
                FormType = FormType,
                FileType = saga.FileType,
                AmendedReason = amendedReason,
                InformativeType = InformativeType.I480_6SP,
                DocumentType = saga.DocumentType
            };

            // Total counts
            records.Add(Get4806SP2Record(commonValues));
            records.Add(EFileCommon.Get4805Records(commonValues));
            // Encoding.ASCII replaces characters outside ASCII with '?', so accented text that
            // reaches the writer unchanged would appear as '?' in the file.
            var ms = new MemoryStream();
            var writer = new StreamWriter(ms, Encoding.ASCII);
            fileHelper.WriteStream(writer, records);

            // The writer buffers its output, and without this flush ToArray could return a
            // truncated file.
            writer.Flush();
            return ms.ToArray();
        }

        /// <summary>
        /// Builds one detail record. Payer fields come from the company, payee fields from the
        /// contractor and amounts from the form's Data. Yes/no facts become "1" or an empty string.
        /// </summary>
        private I4806SPRecordStructure GetInformative4806SPs(Company company, Informative4806SP i4806SP, Contractor contractor, string recordType, string year, string fileType)
        {
            var informative480 = new I4806SPRecordStructure();

            // Type1 fields
            informative480.ControlNumber = i4806SP.SerialNumber;
            informative480.DocumentType = recordType;
            informative480.TaxYear = year;

            informative480.PayerIdType = CompanyHelper.GetPayerIdType(company);
            informative480.PayerEin = company.EIN;
            informative480.PayerName = CompanyHelper.GetPayerName(company).ToEfileNoSpecialCharacterOrSymbol(30, true);
            informative480.PayerPostalAddressLine1 = company.PostalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35, true);
            informative480.PayerPostalAddressLine2 = company.PostalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35, true);
            informative480.PayerPostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
            informative480.PayerPostalState = company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper();
            informative480.PayerEmail = company.Email;
            informative480.PayerPhoneNumber = company.Phone;
            // The zip is normalised once and then split into the main code and its extension.
            string zip = EFileCommon.FormatZip(company.PostalAddress.Zip);
            informative480.PayerPostalZip = EFileCommon.FormatPostalZip(zip);
            informative480.PayerPostalZipExt = EFileCommon.FormatPostalZipExt(zip);

            informative480.TypeIdPayee = CompanyHelper.GetTypeIdPayee(contractor.ContractorTypeId);
            informative480.PayeeName = CompanyHelper.GetPayeeName(contractor, i4806SP.Contractor.ContractorTypeId);
            informative480.PayeeSSN = contractor.SSN;
            informative480.PayeePostalAddressLine1 = contractor.PostalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35, true);
            informative480.PayeePostalAddressLine2 = contractor.PostalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35, true);
            informative480.PayeePostalCity = contractor.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
            informative480.PayeePostalState = contractor.PostalAddress.State.ReplaceSpecialCharacters().ToUpper();
            // Takes the first character of the waiver enum's name, so a value named Total would
            // give "T". Contractors without a certificate get an empty string.
            informative480.WaiverType = contractor.HasWaiverCertificate ? contractor.WaiverTypeId.ToString().Substring(0, 1) : string.Empty;
            informative480.WaiverCertificateNumber = contractor.HasWaiverCertificate ? contractor.WaiverNumber.ReplaceSpecialCharacters() : string.Empty;
            string payeeZip = EFileCommon.FormatZip(contractor.PostalAddress.Zip);
            informative480.PayeePostalZip = EFileCommon.FormatPostalZip(payeeZip);
            informative480.PayeePostalZipExt = EFileCommon.FormatPostalZipExt(payeeZip);
            informative480.PaymentsServicesIndividualsNotWithholding = i4806SP.Data.AmountPaid.PaymentsServicesIndividualsNotWithholding;
            informative480.PaymentsServicesCorporationsPartnerships = i4806SP.Data.AmountPaid.PaymentsServicesCorporationsPartnerships;
            informative480.PaymentsServicesIndividualsWithholding = i4806SP.Data.AmountPaid.PaymentsServicesIndividualsWithholding;
            informative480.WithheldPaymentsServicesIndividualsWithholding = i4806SP.Data.AmountWithheld.PaymentsServicesIndividualsWithholding;
            informative480.PaymentsServicesCorporationsPartnershipsWithholding = i4806SP.Data.AmountPaid.PaymentsServicesCorporationsPartnershipsWithholding;
            informative480.WithheldPaymentsServicesCorporationsPartnershipsWithholding = i4806SP.Data.AmountWithheld.PaymentsServicesCorporationsPartnershipsWithholding;
            // The exemption code goes into only one of the two columns, chosen by contractor type,
            // and any other type leaves both columns empty.
            informative480.ExemptionCodeIndividual = contractor.HasExemptCode && contractor.ContractorTypeId == ContractorType.Individual
                ? contractor.ExemptCode.ToUpper() : string.Empty;
            informative480.ExemptionCodeCorporation = contractor.HasExemptCode && contractor.ContractorTypeId == ContractorType.Company
                ? contractor.ExemptCode.ToUpper() : string.Empty;
            informative480.SpecialContributionProfessionalAdvisoryAct482013 = i4806SP.Data.AmountWithheld.SpecialContributionProfessionalAdvisoryAct482013;
            informative480.ReimbursedExpenses = i4806SP.Data.AmountPaid.ReimbursedExpenses;
            informative480.ResponsibilityPaymentHealthProviders = i4806SP.Data.AmountPaid.ResponsibilityPaymentHealthProviders;
            informative480.HealthServices = i4806SP.Data.HealthServices ? "1" : string.Empty;
            informative480.PhysiciansAct142017 = i4806SP.Data.PhysiciansAct142017 ? "1" : string.Empty;
            informative480.SwornStatementProvider = i4806SP.Data.SwornStatementProvider ? "1" : string.Empty;
            informative480.OutsourcedServices = i4806SP.Data.OutsourcedServices ? "1" : string.Empty;
            informative480.HealthProfessionalsLett201 = i4806SP.Data.HealthProfessionalsLett201 ? "1" : string.Empty;
            // These indicators read the amounts set above on the record, so they must come after
            // those assignments. For example, a reimbursed amount of 250 gives "1" and 0 gives an
            // empty string.
            informative480.SpecialContributionProfessionalAdvisoryAct482013Indicator = informative480.SpecialContributionProfessionalAdvisoryAct482013 > 0 ? "1" : string.Empty;
            informative480.ReimbursedExpensesIndicator = informative480.ReimbursedExpenses > 0 ? "1" : string.Empty;

            // The name is split into parts only for individuals, and for other contractor types
            // these fields stay unset.
            if (i4806SP.Contractor.ContractorTypeId == ContractorType.Individual)
            {
                informative480.PayeeFirstName = contractor.FirstName.ToEfileNoSpecialCharacterOrSymbol(0, false);
                informative480.PayeeMiddleName = contractor.MiddleName.ToEfileNoSpecialCharacterOrSymbol(0, false);
                informative480.PayeeLastName = contractor.LastName.ToEfileNoSpecialCharacterOrSymbol(0, false);
                informative480.PayeeSecondLastName = contractor.SecondLastName.ToEfileNoSpecialCharacterOrSymbol(0, false);
            }


            // The original payee id type and id come from the shared helper, based on the form and
            // the file type.
            var payeeOriginal = InformativeCreateEFileCommon.GetOriginalPayee(i4806SP, fileType);
            informative480.PayeeIdTypeOriginal = payeeOriginal.PayeeIdType;
            informative480.PayeeIdOriginal = payeeOriginal.PayeeId;


            // An amended form or record type "X" carries the original serial number, and any other
            // case writes 0.
            informative480.ControlNumberOfOriginal480s = (i4806SP.Amended || recordType == "X") ? i4806SP.OriginalSerialNumber : 0;
            // A reason is written only for amended forms whose record type is not "X", and an
            // empty reason falls back to "Correcciones".
            if (recordType != "X" && i4806SP.Amended)
            {
                informative480.ReasonForChange = string.IsNullOrEmpty(i4806SP.AmendmentReason) ? "Correcciones" : i4806SP.AmendmentReason;
            }
            else
            {
                informative480.ReasonForChange = string.Empty;
            }
            return informative480;
        }

        /// <summary>
        /// Builds the withholding-agent totals record. File type "O" maps to document type "O", and
        /// every other file type maps to "A".
        /// </summary>
        private I4806SP2_RecordStructure Get4806SP2Record(EfileCommonValues efileCommonValues)
        {
            var informative480SP2 = new I4806SP2_RecordStructure
            {
                DocumentType = efileCommonValues.FileType == "O" ? "O" : "A",
                ReasonForChange = efileCommonValues.AmendedReason,
                FormType = "I",
                TaxYear = efileCommonValues.Year,
                PayerIdType = CompanyHelper.GetPayerIdType(efileCommonValues.Company),
                WithholdingAgentBusinessType = efileCommonValues.Company.IndustrialCodeId.HasValue ? efileCommonValues.Company.IndustrialCodeId.ToString() : string.Empty,
                WithholdingAgentEin = efileCommonValues.Company.EIN,
                WithholdingAgentName = CompanyHelper.GetPayerName(efileCommonValues.Company, efileCommonValues.Company.AnnualInformation.InformativeReturns).ToEfileNoSpecialCharacterOrSymbol(30, true),
                WithholdingAgentBusinessName = CompanyHelper.GetBusinessName(efileCommonValues.Company),
            };
            string zip = EFileCommon.FormatZip(efileCommonValues.Company.PostalAddress.Zip);
            informative480SP2.WithholdingAgentPostalAddressLine1 = efileCommonValues.Company.PostalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35, true);
            informative480SP2.WithholdingAgentPostalAddressLine2 = efileCommonValues.Company.PostalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35, true);
            informative480SP2.WithholdingAgentPostalCity = efileCommonValues.Company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
            informative480SP2.WithholdingAgentPostalState = efileCommonValues.Company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper();
            informative480SP2.WithholdingAgentPostalZip = EFileCommon.FormatPostalZip(zip);
            informative480SP2.WithholdingAgentPostalZipExt = EFileCommon.FormatPostalZipExt(zip);

            // The same zip variable is reused, now for the physical address, after the postal
            // fields have already been set from it.
            zip = EFileCommon.FormatZip(efileCommonValues.Company.PhysicalAddress.Zip);
            informative480SP2.WithholdingAgentPhysicalAddressLine1 = efileCommonValues.Company.PhysicalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35, true);
            informative480SP2.WithholdingAgentPhysicalAddressLine2 = efileCommonValues.Company.PhysicalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35, true);
            informative480SP2.WithholdingAgentPhysicalCity = efileCommonValues.Company.PhysicalAddress.City.ReplaceSpecialCharacters().ToUpper();
            informative480SP2.WithholdingAgentPhysicalState = efileCommonValues.Company.PhysicalAddress.State.ReplaceSpecialCharacters().ToUpper();
            informative480SP2.WithholdingAgentPhysicalZip = EFileCommon.FormatPostalZip(zip);
            informative480SP2.WithholdingAgentPhysicalZipExt = EFileCommon.FormatPostalZipExt(zip);

            //--Start get totals info
            I480_6SP2 informative480SP2Data = Bus.Query<I480_6SP2>(new I480_6SP2Query { CompanyId = efileCommonValues.Company.Id });
            var calculateInformative4806SP2 = new CalculateInformative4806SP2();

            if (informative480SP2Data == null)
            {
                informative480SP2Data = InformativeMapping.Map4806SP2FromReducer(Bus.Query<Informative4806SP2SummaryReducer.Result>(new Informative4806SP2SummaryQuery
                {
                    CompanyId = efileCommonValues.Company.Id
                }));
            }

            // The summary is mapped to the calculation model, and CalculateI4806SP2 produces the
            // per-category amounts and the two grand totals copied below.
            var calculatedInformative480SP2 = calculateInformative4806SP2.CalculateI4806SP2(Mapper.Map<I480_6SP2NewModel>(informative480SP2Data));

            informative480SP2.ResponsibilityPaymentHealthProviders = calculatedInformative480SP2.AmountPaid.ResponsibilityPaymentHealthProviders;
            informative480SP2.ReimbursedExpenses = calculatedInformative480SP2.AmountPaid.ReimbursedExpenses;
            informative480SP2.SpecialContributionProfessionalAdvisoryAct482013 = calculatedInformative480SP2.AmountWithheld.SpecialContributionProfessionalAdvisoryAct482013;

            informative480SP2.PaymentsServicesIndividualsNotWithholding = calculatedInformative480SP2.AmountPaid.PaymentsServicesIndividualsNotWithholding;
            informative480SP2.PaymentsServicesCorporationsPartnerships = calculatedInformative480SP2.AmountPaid.PaymentsServicesCorporationsPartnerships;
            informative480SP2.PaymentsServicesIndividualsWithholding = calculatedInformative480SP2.AmountPaid.PaymentsServicesIndividualsWithholding;
            informative480SP2.WithheldPaymentsServicesIndividualsWithholding = calculatedInformative480SP2.AmountWithheld.PaymentsServicesIndividualsWithholding;
            informative480SP2.PaymentsServicesCorporationsPartnershipsWithholding = calculatedInformative480SP2.AmountPaid.PaymentsServicesCorporationsPartnershipsWithholding;
            informative480SP2.WithheldPaymentsServicesCorporationsPartnershipsWithholding = calculatedInformative480SP2.AmountWithheld.PaymentsServicesCorporationsPartnershipsWithholding;

            informative480SP2.TotalAmountPaid = calculatedInformative480SP2.TotalAmountPaid;
            informative480SP2.TotalAmountWithheld = calculatedInformative480SP2.TotalAmountWithheld;

            // The form count comes from the 4805 summary query for 480.6SP, not from the number of
            // detail records added to this file.
            var result = Bus.Query<Informative4805SummaryQueryResult>(new Informative4805SummaryQuery
            {
                CompanyId = efileCommonValues.Company.Id,
                InformativeType = InformativeType.I480_6SP
            });
            informative480SP2.TotalForms4806SP = result.TotalCount;
            return informative480SP2;
        }
    }
}
