/*
 * Builds an ASCII fixed-layout e-file, returned as bytes, from every 480.6SP form of a company
 * that has a serial number and no e-file confirmation number. Handle loads the company, the
 * application year and the preparer. It then appends records in file order: an SU header, a PA
 * record, one detail record per form from GetInformative4806SPs, then a summary record from
 * Get4806SP2Record and a 4805 record. A form whose detail record throws does not stop the loop;
 * its contractor name is collected instead, and any collected names abort the whole file with
 * W2MissingDataException. The amendment reason of the last mapped form is passed to both trailing
 * records.
 */
using AutoMapper;
using FileHelpers;
using RalmeVia.Data;
using RalmeVia.Module.PRPay26.CQRS.Queries;
using RalmeVia.Module.PRPay26.Data.Entities;
using RalmeVia.Module.PRPay26.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay26.Data.Entities.Informatives;
using RalmeVia.Module.PRPay26.Data.Enums;
using RalmeVia.Module.PRPay26.Data.FileStructure.Informatives;
using RalmeVia.Module.PRPay26.Infrastructure;
using RalmeVia.Module.PRPay26.Infrastructure.Calculations;
using RalmeVia.Module.PRPay26.Infrastructure.Helpers;
using RalmeVia.Module.PRPay26.Mappings;
using RalmeVia.Module.PRPay26.Models.I480;
using RalmeVia.Utils.Extensions;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Saga;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using RalmeVia.Utils.Exceptions;

namespace RalmeVia.Module.PRPay26.CQRS.Sagas.Informative.CreateEfile
{
    public class Informative4806SP_CreateEFileSagaHandler : SagaHandler<Informative4806SP_CreateEFileSaga, byte[]>
    {
        private readonly IDocumentSession _session;

         /// <summary>
         /// Form type passed to the PA and 4805 builders; the summary record sets its own "I" form
         /// type instead.
         /// </summary>
         private const string FormType = "H";

        /// <summary>
        /// One Handle call loads the company and preparer and runs several Bus queries, so the
        /// session's request cap is lifted to int.MaxValue to keep the session from refusing
        /// requests partway through a file.
        /// </summary>
        public Informative4806SP_CreateEFileSagaHandler(IDocumentSession session)
        {
            _session = session;
            _session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
        }

        /// <summary>
        /// Returns the file bytes, or throws when the preparer id is blank, when no forms match, or
        /// when any form cannot be mapped.
        /// </summary>
        public override byte[] Handle(Informative4806SP_CreateEFileSaga saga)
        {
            var companyId = _session.GetStringId<Company>(saga.CompanyId);

            Company company = _session.Load<Company>(companyId);

            // The application's Year is used as the tax year in the PA, detail, summary and 4805
            // records.
            Data.Entities.Application application = Bus.Query(new ApplicationQuery());

            // Checked before Load because this value is the preparer document id; a blank id would
            // leave no preparer for the header and summary records.
            if (string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Preparer))
                throw new Exception("Missing Preparer Info");

            Preparer preparer = _session.Load<Preparer>(company.AnnualInformation.InformativeReturns.Preparer);

            // List order is the line order of the output file: headers, then details, then
            // trailers.
            List<object> records = new List<object>();

            // Every record type added to the list must be registered here, or the engine cannot
            // write it.
            MultiRecordEngine engine = new MultiRecordEngine(typeof(I4806SPRecordStructure), typeof(I480SURecordStructure), typeof(I480PARecordStructure), typeof(I4806SP2_RecordStructure), typeof(I4805_RecordStructure));

            records.Add(EFileCommon.GetI480SuRecord(company, preparer, saga.Resubmit));
            records.Add(EFileCommon.GetI480PaRecord(company, preparer, application.Year, FormType, saga.FileType));
            List<string> validatorMessages = new List<string>();
            // Ends up holding the reason of the last successfully mapped form, which may itself be
            // empty.
            var amendmentReason = string.Empty;

            // Sorted by serial number with one page of int.MaxValue, so all matching forms come
            // back in serial order.
            var i480s = Bus.Query(new Informative4806SP_SearchQuery
            {
                CompanyId = company.Id,
                OnlyFormsWithSerialNumber = true,
                OnlyFormsWithoutEFileConfirmationNumber = true,
                FilterByDocumentType = true,
                DocumentType = saga.DocumentType,
                PagingModel = new InformativePagingModel
                {
                    currentPage = 1,
                    orderBy = InformativeSortOptions.SerialNumber.ToString(),
                    status = "All",
                    pageSize = int.MaxValue
                },
                UntrackedCollection = true
            });

            if (i480s.Total == 0)
                throw new Exception("UI_Informatives_Message_NoFormsToAddToFile");

            foreach (var informative480 in i480s.Informative480)
            {
                // Per-form try, so every contractor whose form fails is reported in one pass
                // rather than stopping at the first failure.
                try
                {
                    // Amended forms take the saga's reason, replacing their stored one; other
                    // forms keep what they had.
                    informative480.AmendmentReason = informative480.Amended ? saga.AmendmentReason : informative480.AmendmentReason;
                    records.Add(GetInformative4806SPs(company, informative480, informative480.Contractor,
                        saga.RecordType, application.Year, saga.FileType));
                    // Runs only after the detail record is built, so failed forms get neither the
                    // reason nor the BatchId.
                    amendmentReason = informative480.AmendmentReason;
                    informative480.BatchId = saga.BatchId;
                }
                catch (Exception)
                {
                    // Individuals are named "First Last"; any other contractor type is named by
                    // CompanyName.
                    var contractorName = informative480.Contractor.ContractorTypeId == ContractorType.Individual
                        ? string.Format("{0} {1}", informative480.Contractor.FirstName,
                            informative480.Contractor.LastName)
                        : informative480.Contractor.CompanyName;
                    validatorMessages.Add(contractorName);
                }
            }

            // Thrown after the loop, so no file is produced if even one form failed.
            if (validatorMessages.Count > 0)
                throw new W2MissingDataException(validatorMessages, "UI_Informative_Message_MissingData");

            // Trailer records come after all detail records.
            records.Add(Get4806SP2Record(company, application.Year, saga.FileType, amendmentReason, preparer));
            records.Add(EFileCommon.Get4805Records(company, application.Year, FormType, saga.FileType, amendmentReason, InformativeType.I480_6SP, preparer));

            // ASCII encoding turns any non-ASCII character into '?'. Flush is required before
            // ToArray, because the writer buffers output and unflushed text would be missing from
            // the returned bytes.
            MemoryStream stream = new MemoryStream();
            StreamWriter sw = new StreamWriter(stream, Encoding.ASCII);
            engine.WriteStream(sw, records);
            sw.Flush();
            return stream.ToArray();
        }

        /// <summary>
        /// Maps one form and its contractor into a detail record. Any exception here, such as a
        /// null address part, is caught by Handle and reported under the contractor's name.
        /// </summary>
        private I4806SPRecordStructure GetInformative4806SPs(Company company, Data.Entities.Informatives.Informative4806SP i4806SP, Contractor contractor,
            string recordType, string year, string fileType)
        {
            I4806SPRecordStructure information = new I4806SPRecordStructure();
            information.ControlNumber = i4806SP.SerialNumber;
            information.DocumentType = recordType;
            information.TaxYear = year;
            information.PayerIdType = company.GetPayerIdType();
            information.PayerEin = company.EIN;
            // Payer name is cleaned with a limit argument of 30; the address lines below use 35.
            information.PayerName = CompanyHelper.GetPayerName(company).ToEfileNoSpecialCharacterOrSymbol(30);
            information.PayerPostalAddressLine1 = company.PostalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35);
            information.PayerPostalAddressLine2 = company.PostalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35);
            information.PayerPostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
            information.PayerPostalState = company.PostalAddress.GetState();
            information.PayerEmail = company.Email;
            information.PayerPhoneNumber = company.Phone;
            // The zip is formatted once, then split into its main part and its extension.
            var payerPostalZip = company.PostalAddress.Zip.FormatZip();
            information.PayerPostalZip = payerPostalZip.FormatPostalZip();
            information.PayerPostalZipExt = payerPostalZip.FormatPostalZipExt();
            information.TypeIdPayee = CompanyHelper.GetTypeIdPayee(contractor.ContractorTypeId);
            // Handle passes informative480.Contractor as contractor, so this type id and
            // contractor.ContractorTypeId come from the same object.
            information.PayeeName = CompanyHelper.GetPayeeName(contractor, i4806SP.Contractor.ContractorTypeId);
            information.PayeeSSN = contractor.SSN;
            information.PayeePostalAddressLine1 = contractor.PostalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35);
            information.PayeePostalAddressLine2 = contractor.PostalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35);
            information.PayeePostalCity = contractor.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
            information.PayeePostalState = contractor.PostalAddress.GetState();
            // The waiver type is the first character of the WaiverTypeId's string form; both
            // waiver fields stay empty without a certificate.
            information.WaiverType = contractor.HasWaiverCertificate ? contractor.WaiverTypeId.ToString().Substring(0, 1) : string.Empty;
            information.WaiverCertificateNumber = contractor.HasWaiverCertificate
                ? contractor.WaiverNumber.ReplaceSpecialCharacters()
                : string.Empty;
            var postalZip = contractor.PostalAddress.Zip.FormatZip();
            information.PayeePostalZip = postalZip.FormatPostalZip();
            information.PayeePostalZipExt = postalZip.FormatPostalZipExt();
            // Only the two Withheld* fields and the special contribution come from AmountWithheld;
            // the other amounts come from AmountPaid.
            information.PaymentsServicesIndividualsNotWithholding = i4806SP.Data.AmountPaid.PaymentsServicesIndividualsNotWithholding;
            information.PaymentsServicesCorporationsPartnerships = i4806SP.Data.AmountPaid.PaymentsServicesCorporationsPartnerships;
            information.PaymentsServicesIndividualsWithholding = i4806SP.Data.AmountPaid.PaymentsServicesIndividualsWithholding;
            information.WithheldPaymentsServicesIndividualsWithholding = i4806SP.Data.AmountWithheld.PaymentsServicesIndividualsWithholding;
            information.PaymentsServicesCorporationsPartnershipsWithholding = i4806SP.Data.AmountPaid.PaymentsServicesCorporationsPartnershipsWithholding;
            information.WithheldPaymentsServicesCorporationsPartnershipsWithholding = i4806SP.Data.AmountWithheld.PaymentsServicesCorporationsPartnershipsWithholding;
            // The exemption code fills at most one of these two fields, chosen by contractor type;
            // both stay empty when HasExemptCode is false.
            information.ExemptionCodeIndividual = contractor.HasExemptCode && contractor.ContractorTypeId == ContractorType.Individual ? contractor.ExemptCode.ToUpper() : string.Empty;
            information.ExemptionCodeCorporation = contractor.HasExemptCode && contractor.ContractorTypeId == ContractorType.Company ? contractor.ExemptCode.ToUpper() : string.Empty;
            information.SpecialContributionProfessionalAdvisoryAct482013 = i4806SP.Data.AmountWithheld.SpecialContributionProfessionalAdvisoryAct482013;
            information.ReimbursedExpenses = i4806SP.Data.AmountPaid.ReimbursedExpenses;
            information.ResponsibilityPaymentHealthProviders = i4806SP.Data.AmountPaid.ResponsibilityPaymentHealthProviders;
            // Flags are written as "1" when true and as an empty field when false.
            information.HealthServices = i4806SP.Data.HealthServices ? "1" : string.Empty;
            information.PhysiciansAct142017 = i4806SP.Data.PhysiciansAct142017 ? "1" : string.Empty;
            information.SwornStatementProvider = i4806SP.Data.SwornStatementProvider ? "1" : string.Empty;
            information.OutsourcedServices = i4806SP.Data.OutsourcedServices ? "1" : string.Empty;
            information.HealthProfessionalsLett201 = i4806SP.Data.HealthProfessionalsLett201 ? "1" : string.Empty;
            // These indicators read amounts already assigned above, so they must stay after them:
            // ReimbursedExpenses of 0 gives empty, and 12.50 gives "1".
            information.SpecialContributionProfessionalAdvisoryAct482013Indicator = information.SpecialContributionProfessionalAdvisoryAct482013 > 0m ? "1" : string.Empty;
            information.ReimbursedExpensesIndicator = information.ReimbursedExpenses > 0m ? "1" : string.Empty;

            // Split name parts are filled only for individuals; for companies these fields keep
            // their defaults.
            if (i4806SP.Contractor.ContractorTypeId == ContractorType.Individual)
            {
                information.PayeeFirstName = contractor.FirstName.ToEfileNoSpecialCharacterOrSymbol();
                information.PayeeMiddleName = contractor.MiddleName.ToEfileNoSpecialCharacterOrSymbol();
                information.PayeeLastName = contractor.LastName.ToEfileNoSpecialCharacterOrSymbol();
                information.PayeeSecondLastName = contractor.SecondLastName.ToEfileNoSpecialCharacterOrSymbol();
            }

            PayeeOriginal originalData = InformativeCreateEFileCommon.GetOriginalPayee(i4806SP, fileType);

            information.PayeeIdTypeOriginal = originalData.PayeeIdType;
            information.PayeeIdOriginal = originalData.PayeeId;

            // The original control number is sent for amended forms and for record type "X";
            // otherwise it is 0.
            information.ControlNumberOfOriginal480s = i4806SP.Amended || recordType == "X" ? i4806SP.OriginalSerialNumber : 0;

            // A change reason is written only for amended forms whose record type is not "X"; an
            // empty stored reason becomes "Correcciones". An amended form with record type "X"
            // gets an empty reason.
            if (recordType != "X" && i4806SP.Amended)
            {
                information.ReasonForChange = string.IsNullOrEmpty(i4806SP.AmendmentReason) ? "Correcciones" : i4806SP.AmendmentReason;
            }
            else
            {
                information.ReasonForChange = string.Empty;
            }

            return information;
        }

        /// <summary>
        /// Builds the summary record for the withholding agent: company addresses, totals
        /// recalculated from the stored 4806SP2 data, preparer details, and the form count.
        /// </summary>
        private I4806SP2_RecordStructure Get4806SP2Record(Company company, string year, string fileType, string amendedReason, Preparer preparer)
        {
            I4806SP2_RecordStructure record = new I4806SP2_RecordStructure();
            // Any file type other than "O" is written as "A".
            record.DocumentType = fileType == "O" ? "O" : "A";
            record.ReasonForChange = amendedReason;
            record.FormType = "I";
            record.TaxYear = year;
            record.PayerIdType = company.GetPayerIdType();
            record.WithholdingAgentBusinessType = company.IndustrialCodeId?.ToString() ?? string.Empty;
            record.WithholdingAgentEin = company.EIN;
            record.WithholdingAgentName = CompanyHelper.GetPayerName(company, company.AnnualInformation.InformativeReturns).ToEfileNoSpecialCharacterOrSymbol(30);
            record.WithholdingAgentBusinessName = company.GetBusinessName();
            // postalZip is reused: first for the postal address, then reassigned for the physical
            // address.
            var postalZip = company.PostalAddress.Zip.FormatZip();
            record.WithholdingAgentPostalAddressLine1 = company.PostalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35);
            record.WithholdingAgentPostalAddressLine2 = company.PostalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35);
            record.WithholdingAgentPostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
            record.WithholdingAgentPostalState = company.PostalAddress.GetState();
            record.WithholdingAgentPostalZip = postalZip.FormatPostalZip();
            record.WithholdingAgentPostalZipExt = postalZip.FormatPostalZipExt();
            postalZip = company.PhysicalAddress.Zip.FormatZip();
            record.WithholdingAgentPhysicalAddressLine1 = company.PhysicalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35);
            record.WithholdingAgentPhysicalAddressLine2 = company.PhysicalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35);
            record.WithholdingAgentPhysicalCity = company.PhysicalAddress.City.ReplaceSpecialCharacters().ToUpper();
            record.WithholdingAgentPhysicalState = company.PhysicalAddress.GetState();
            record.WithholdingAgentPhysicalZip = postalZip.FormatPostalZip();
            record.WithholdingAgentPhysicalZipExt = postalZip.FormatPostalZipExt();

            var i4806SP2 = Bus.Query(new I480_6SP2Query() { CompanyId = company.Id });
            CalculateInformative4806SP2 calculateInformative4806Sp = new CalculateInformative4806SP2();
            if (i4806SP2 == null)
            {
                //Migrate information that is missing on Raven
                i4806SP2 = InformativeMapping.Map4806SP2FromReducer(Bus.Query(new Informative4806SP2SummaryQuery { CompanyId = company.Id }));
            }

            // The record's totals come from this recalculation of the mapped model, not directly
            // from the stored values.
            var tmp = calculateInformative4806Sp.CalculateI4806SP2(Mapper.Map<I480_6SP2NewModel>(i4806SP2));
            record.ResponsibilityPaymentHealthProviders = tmp.AmountPaid.ResponsibilityPaymentHealthProviders;
            record.ReimbursedExpenses = tmp.AmountPaid.ReimbursedExpenses;
            record.SpecialContributionProfessionalAdvisoryAct482013 = tmp.AmountWithheld.SpecialContributionProfessionalAdvisoryAct482013;
            record.PaymentsServicesIndividualsNotWithholding = tmp.AmountPaid.PaymentsServicesIndividualsNotWithholding;
            record.PaymentsServicesCorporationsPartnerships = tmp.AmountPaid.PaymentsServicesCorporationsPartnerships;
            record.PaymentsServicesIndividualsWithholding = tmp.AmountPaid.PaymentsServicesIndividualsWithholding;
            record.WithheldPaymentsServicesIndividualsWithholding = tmp.AmountWithheld.PaymentsServicesIndividualsWithholding;
            record.PaymentsServicesCorporationsPartnershipsWithholding = tmp.AmountPaid.PaymentsServicesCorporationsPartnershipsWithholding;
            record.WithheldPaymentsServicesCorporationsPartnershipsWithholding = tmp.AmountWithheld.PaymentsServicesCorporationsPartnershipsWithholding;
            record.TotalAmountPaid = tmp.TotalAmountPaid;
            record.TotalAmountWithheld = tmp.TotalAmountWithheld;

            // Preparer fields are filled only when a specialist was paid; otherwise they keep
            // their defaults.
            record.SpecialistPaidForPreparation = company.AnnualInformation.InformativeReturns.SpecialistPaidForPreparation ? 1 : 0;

            if (record.SpecialistPaidForPreparation == 1)
            {
                record.SpecialistSelfEmployed = preparer.PreparerType == PreparerType.Individual ? 1 : 0;
                // A null registration number or "00000" becomes empty; anything else is
                // left-padded to 7 digits, so "1234" becomes "0001234".
                record.RegistrationNo = preparer.PINS.RegistrationNo == null || preparer.PINS.RegistrationNo == "00000" ? string.Empty : preparer.PINS.RegistrationNo.PadLeft(7, '0');
                record.PreparerCompanyName = preparer.CompleteName ?? string.Empty;
                record.PreparerFirstName = preparer.FirstName;
                record.PreparerMiddleName = preparer.MiddleName ?? string.Empty;
                // LastName is split on spaces: "Rivera Ortiz" gives "Rivera" and "Ortiz". A single
                // word leaves the second field empty, and any third word is dropped.
                record.PreparerLastName = preparer.LastName != null ? preparer.LastName.Split(' ').FirstOrDefault() : string.Empty;
                record.PreparerMotherMaidenLastName = preparer.LastName != null && preparer.LastName.Contains(' ') ? preparer.LastName.Split(' ')[1] : string.Empty;
                record.PreparerStreet1 = preparer.PINS.PhysicalAddress.Street;
                record.PreparerStreet2 = preparer.PINS.PhysicalAddress.Urbanization ?? string.Empty;
                record.PreparerTown = preparer.PINS.PhysicalAddress.City;
                record.PreparerState = preparer.PINS.PhysicalAddress.State;
                // Throws if the zip is shorter than 5 characters or is not numeric. For
                // "009011234" the zip is 901 and the extension is 1234; a 5-character zip gives an
                // extension of 0.
                record.PreparerZipCode = int.Parse(preparer.PINS.PhysicalAddress.Zip.Substring(0, 5));
                var preparerZip = preparer.PINS.PhysicalAddress.Zip;
                record.PreparerZipCodeExtension = int.Parse(preparerZip.Length > 5 ? preparerZip.Substring(5, preparerZip.Length - 5).PadLeft(4, '0') : "0000");
            }

            // The form count comes from this summary query, not from the number of detail records
            // written to this file.
            var informativeSummary = Bus.Query(new Informative4805SummaryQuery { CompanyId = company.Id, InformativeType = InformativeType.I480_6SP });
            record.TotalForms4806SP = informativeSummary.TotalCount;

            return record;
        }

    }
}
