/*
 * Builds the 480.6A e-file for one company and tags each included form with the saga's batch id.
 * Handle writes the SU and PA records. It then pages through forms that have a serial number but
 * no e-file confirmation, filtered by the saga's document type. Each form becomes a record through
 * GetInformative4806As and is stored back with the batch id. Forms that fail to map are collected
 * by payee name and raise a missing-data exception after paging ends. Otherwise a 4805 summary
 * with the count and amount paid of the added forms closes the file, the session is saved and the
 * ASCII bytes are returned.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using FileHelpers;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Data.FileStructure.Informatives;
using RalmeVia.Module.PRPay22.Infrastructure;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers;
using RalmeVia.Module.PRPay22.Models.I480;
using RalmeVia.Utils.Exceptions;
using RalmeVia.Utils.Extensions;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas.Informative.CreateEfile
{
    /// <summary>
    /// Input for the 480.6A e-file: FileType goes to the PA record and the original-payee lookup,
    /// RecordType becomes each record's document type, and AmendmentReason replaces the reason on
    /// amended forms.
    /// </summary>
    public class Informative4806A_CreateEFileSaga : ISaga
    {
        public string CompanyId { get; set; }
        public bool Resubmit { get; set; }
        public string BatchId { get; set; }
        public string FileType { get; set; }
        public string RecordType { get; set; }
        public string AmendmentReason { get; set; }
        public DocumentType DocumentType { get; set; }
    }

    public class Informative4806A_CreateEFileSagaHandler : SagaHandler<Informative4806A_CreateEFileSaga, byte[]>
    {
        private readonly IDocumentSession _session;

        public Informative4806A_CreateEFileSagaHandler(IDocumentSession session)
        {
            _session = session;
            // The paged loop loads and stores many documents in one session, so the RavenDB
            // per-session request cap is lifted to keep from reaching it.
            _session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
        }

        public override byte[] Handle(Informative4806A_CreateEFileSaga saga)
        {
            var companyId = _session.GetStringId<Company>(saga.CompanyId);
            Company company = _session.Load<Company>(companyId);
            Application application = Bus.Query<Application>(new ApplicationQuery());
            if (string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Preparer))
                throw new Exception("Missing Preparer Info");
            Preparer preparer = _session.Load<Preparer>(company.AnnualInformation.InformativeReturns.Preparer);
            // Paging starts at 1. result keeps the last page fetched, which both the do-while
            // condition and the amendment-reason pass after writing read.
            int page = 1;
            Informative4806A_SearchQueryResult result;

            var records = new List<object>();
            var engine = new MultiRecordEngine(typeof(I4806ARecordStructure), typeof(I480SURecordStructure),
                typeof(I480PARecordStructure), typeof(I4805_RecordStructure));
            records.Add(EFileCommon.GetI480SuRecord(company, preparer, saga.Resubmit));
            records.Add(EFileCommon.GetI480PaRecord(company, preparer, application.Year, "2", saga.FileType));
            // Holds the amendment reason of the last form added, and that reason is passed to the
            // 4805 summary.
            var amendmentReason = string.Empty;
            // The 4805 summary counts and totals the forms written in this file.
            var formsCount = 0;
            var formsPaid = 0m;
            // Payee names of forms whose record could not be built; a single entry aborts the
            // whole file.
            var informative480NotAdded = new List<string>();
            do
            {
                // Sorted by serial number, so records appear in serial order across pages of 1024.
                result =
                    Bus.Query<Informative4806A_SearchQueryResult>(new Informative4806A_SearchQuery()
                    {
                        CompanyId = company.Id,
                        OnlyFormsWithSerialNumber = true,
                        OnlyFormsWithoutEFileConfirmationNumber = true,
                        FilterByDocumentType = true,
                        DocumentType = saga.DocumentType,
                        PagingModel = new InformativePagingModel()
                        {
                            currentPage = page,
                            orderBy = InformativeSortOptions.SerialNumber.ToString(),
                            status = "All",
                            pageSize = 1024
                        },
                        UntrackedCollection = true
                    });
                // Only an empty first page is an error; an empty later page just ends the loop.
                if (page == 1 && result.Total == 0)
                    throw new Exception("UI_Informatives_Message_NoFormsToAddToFile");
                foreach (var informative4806A in result.Informative480)
                {
                    try
                    {
                        // Amended forms take the saga's reason over the stored one, and unamended
                        // forms keep theirs.
                        informative4806A.AmendmentReason = informative4806A.Amended ? saga.AmendmentReason : informative4806A.AmendmentReason;
                        records.Add(GetInformative4806As(company, informative4806A,
                            informative4806A.Contractor, saga.RecordType, application.Year, saga.FileType));
                        // The batch id is set and the form counted only after its record is built,
                        // so a form that throws is neither tagged nor counted.
                        informative4806A.BatchId = saga.BatchId;
                        _session.Store(informative4806A);
                        amendmentReason = informative4806A.AmendmentReason;
                        formsCount++;
                        formsPaid += informative4806A.Data.AmountPaid.Total;
                    }
                    catch (Exception)
                    {
                        // Individuals are reported by first and last name, any other contractor
                        // type by company name.
                        var payeeName = informative4806A.Contractor.ContractorTypeId == ContractorType.Individual
                            ? $"{informative4806A.Contractor.FirstName} {informative4806A.Contractor.LastName}"
                            : informative4806A.Contractor.CompanyName;
                        informative480NotAdded.Add(payeeName);
                    }
                }
                page++;
            } while (result.Informative480.ToList().Count == 1024);
            // Thrown before SaveChanges, so the batch ids set on stored forms are not persisted.
            if (informative480NotAdded.Count > 0)
                throw new W2MissingDataException(informative480NotAdded, "UI_Informative_Message_MissingData");
            var summary = EFileCommon.Get4805Records(company, application.Year, "2", saga.FileType, amendmentReason,
                InformativeType.I480_6A, preparer);
            // The count and amount are overwritten with the totals of the forms actually written:
            // three forms paying 100, 250 and 0 give 3 documents and 350.
            summary.NumberOfDocuments = formsCount;
            summary.TotalAmountPaid = formsPaid;
            records.Add(summary);
            // Lines are written in the order added: SU, PA, one 480.6A record per form, then the
            // 4805 summary. Flush runs before ToArray because StreamWriter buffers.
            var ms = new MemoryStream();
            var sw = new StreamWriter(ms, Encoding.ASCII);
            engine.WriteStream(sw, records);
            sw.Flush();
            // The amended forms of the last page fetched are loaded from the session and given the
            // amendment reason held in the query results before saving.
            foreach (Data.Entities.Informatives.Informative4806A informative in _session
                .Load<Informative4806A>(result.Informative480.Select(i => i.Id)).Where(x => x.Amended))
            {
                informative.AmendmentReason = result.Informative480.Find(x => x.Id == informative.Id).AmendmentReason;
            }
            // Persists the batch ids and amendment reasons in one save, after the file content is
            // fully written.
            _session.SaveChanges();
            return ms.ToArray();
        }

        /// <summary>
        /// Maps one 480.6A form, with its company and contractor, to its fixed-layout record.
        /// </summary>
        private I4806ARecordStructure GetInformative4806As(Company company, Informative4806A i4806A,
            Contractor contractor, string recordType, string year, string fileType)
        {
            var record = new I4806ARecordStructure
            {
                ControlNumber = i4806A.SerialNumber,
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
                PayerPhoneNumber = company.Phone
            };
            var zip = EFileCommon.FormatZip(company.PostalAddress.Zip);
            record.PayerPostalZip = EFileCommon.FormatPostalZip(zip);
            record.PayerPostalZipExt = EFileCommon.FormatPostalZipExt(zip);
            record.TypeIdPayee = CompanyHelper.GetTypeIdPayeeIncludingAlternateId(contractor);
            record.PayeeName = CompanyHelper.GetPayeeName(contractor, i4806A.Contractor.ContractorTypeId);
            // When TypeIdPayee is 3, the SSN is blanked and the contractor's AlternateId goes in
            // the merchant number field; any other type writes the SSN.
            record.PayeeSSN = record.TypeIdPayee == 3 ? string.Empty : contractor.SSN;
            record.PayeeMerchantNumber = record.TypeIdPayee == 3 ? contractor.AlternateId : string.Empty;
            record.PayeePostalAddressLine1 = contractor.PostalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35, true);
            record.PayeePostalAddressLine2 = contractor.PostalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35, true);
            record.PayeePostalCity = contractor.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
            record.PayeePostalState = contractor.PostalAddress.State.ReplaceSpecialCharacters().ToUpper();
            zip = EFileCommon.FormatZip(contractor.PostalAddress.Zip);
            record.PayeePostalZip = EFileCommon.FormatPostalZip(zip);
            record.PayeePostalZipExt = EFileCommon.FormatPostalZipExt(zip);
            // The bank account is written when dividends without withholding or either interest
            // section is positive, or when gross proceeds are positive and an account is on file;
            // otherwise it is empty.
            record.BankAccountNo = i4806A.Data.AmountPaid.DividendsNoWithholding > 0 || i4806A.Data.AmountPaid.InterestSection04 > 0 || i4806A.Data.AmountPaid.InterestSection05B > 0
                || (i4806A.Data.AmountPaid.GrossProceeds > 0 && !string.IsNullOrWhiteSpace(contractor.BankAccountNo))
                ? contractor.BankAccountNo : string.Empty;
            record.Rents = i4806A.Data.AmountPaid.Rents;
            record.InterestSection04 = i4806A.Data.AmountPaid.InterestSection04;
            record.InterestSection05B = i4806A.Data.AmountPaid.InterestSection05B;
            record.Dividends = i4806A.Data.AmountPaid.DividendsNoWithholding;
            record.CapitalGainDistributions = i4806A.Data.AmountPaid.CapitalGainDistributions;
            record.DebtDischarge = i4806A.Data.AmountPaid.DebtDischarge;
            record.Royalties = i4806A.Data.AmountPaid.Royalties;
            record.PaymentsVirtualTechnologyToolsOtherSubscriptions = i4806A.Data.AmountPaid.PaymentsVirtualTechnologyToolsOtherSubscriptions;
            record.ProfessionalAssociationsFees = i4806A.Data.AmountPaid.ProfessionalAssociationsFees;
            record.HomeownersAssociationsFeesPaid = i4806A.Data.AmountPaid.HomeownersAssociationsFeesPaid;
            record.OtherInterests = i4806A.Data.AmountPaid.OtherInterests;
            record.OtherPayments = i4806A.Data.AmountPaid.OtherPayments;
            record.GrossProceeds = i4806A.Data.AmountPaid.GrossProceeds;

            // Only individual payees get the split name fields; for other contractor types these
            // stay unset.
            if (i4806A.Contractor.ContractorTypeId == ContractorType.Individual)
            {
                record.PayeeFirstName = contractor.FirstName.ToEfileNoSpecialCharacterOrSymbol(0, false);
                record.PayeeMiddleName = contractor.MiddleName.ToEfileNoSpecialCharacterOrSymbol(0, false);
                record.PayeeLastName = contractor.LastName.ToEfileNoSpecialCharacterOrSymbol(0, false);
                record.PayeeSecondLastName = contractor.SecondLastName.ToEfileNoSpecialCharacterOrSymbol(0, false);
            }
            // The original payee id fields come from InformativeCreateEFileCommon, which also
            // receives the fileType.
            PayeeOriginal originalPayee = InformativeCreateEFileCommon.GetOriginalPayee(i4806A, fileType);
            record.PayeeIdTypeOriginal = originalPayee.PayeeIdType;
            record.PayeeIdOriginal = originalPayee.PayeeId;
            // Amended forms and "X" records carry the original serial number, and all others write
            // 0.
            record.ControlNumberOfOriginal480s = ((i4806A.Amended || recordType == "X") ? i4806A.OriginalSerialNumber : 0);
            // A reason is written only for amended forms outside "X" records, and it defaults to
            // "Correcciones" when none was stored.
            if (recordType != "X" && i4806A.Amended)
            {
                record.ReasonForChange = string.IsNullOrEmpty(i4806A.AmendmentReason) ? "Correcciones" : i4806A.AmendmentReason;
            }
            else
            {
                record.ReasonForChange = string.Empty;
            }
            return record;
        }
    }
}
