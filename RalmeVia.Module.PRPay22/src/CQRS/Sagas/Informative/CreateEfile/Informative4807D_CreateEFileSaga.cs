/*
 * Builds a fixed-width ASCII e-file of 480.7D informative forms for one company and returns it as
 * bytes. Handle loads the company, the application year and the preparer. It adds an SU and a PA
 * header record, then pages through the company's matching forms 1024 at a time.
 * GetInformative4807Ds turns each form into a detail record, and each form is stamped with the
 * batch id and stored. Any contractor whose form fails to convert aborts the run with a
 * missing-data exception. Otherwise a 4805 summary record is appended, FileHelpers writes every
 * record in list order, and the session is saved.
 */
#region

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
using RalmeVia.Module.PRPay22.Models;
using RalmeVia.Module.PRPay22.Models.I480;
using RalmeVia.Utils.Exceptions;
using RalmeVia.Utils.Extensions;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Saga;
#endregion

namespace RalmeVia.Module.PRPay22.CQRS.Sagas.Informative.CreateEfile
{
    /// <summary>
    /// Message that starts the saga; the handler reads all of its values.
    /// </summary>
    public class Informative4807D_CreateEFileSaga : ISaga
    {
        public string CompanyId { get; set; }
        /// <summary>
        /// Passed only to the SU header record builder.
        /// </summary>
        public bool Resubmit { get; set; }
        /// <summary>
        /// Stamped onto each form that converts without error.
        /// </summary>
        public string BatchId { get; set; }
        public string FileType { get; set; }
        /// <summary>
        /// Written into each detail record's DocumentType. The value "X" also changes how the
        /// original control number and the reason for change are filled.
        /// </summary>
        public string RecordType { get; set; }

        /// <summary>
        /// Copied onto forms flagged Amended, replacing their stored reason; other forms keep their
        /// own.
        /// </summary>
        public string AmendmentReason { get; set; }

        /// <summary>
        /// Filters the form search to this document type.
        /// </summary>
        public DocumentType DocumentType { get; set; }
    }

    public class
        Informative4807D_CreateEFileSagaHandler : SagaHandler<Informative4807D_CreateEFileSaga, byte[]>
    {
        private readonly IDocumentSession _session;
        /// <summary>
        /// Passed to both the PA header builder and the 4805 summary builder.
        /// </summary>
        private const string FormType = "Z";

        public Informative4807D_CreateEFileSagaHandler(IDocumentSession session)
        {
            _session = session;
            // Lifts RavenDB's per-session request cap. One Handle call can issue an unbounded
            // number of paged queries and loads through this session.
            session.Advanced.MaxNumberOfRequestsPerSession = Int32.MaxValue;
        }

        public override byte[] Handle(Informative4807D_CreateEFileSaga saga)
        {
            var id = _session.GetStringId<Company>(saga.CompanyId);
            var company = _session.Load<Company>(id);

            var application = Bus.Query<Application>(new ApplicationQuery());

            // Checked before loading because the preparer id is the key used for the Load below.
            if (string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Preparer))
                throw new Exception("Missing Preparer Info");

            var preparer = _session.Load<Preparer>(company.AnnualInformation.InformativeReturns.Preparer);

            var pageNumber = 1;

            // Order matters: SU, then PA, then one detail record per form, then the 4805 record.
            // The engine writes them exactly in this order.
            List<object> records_I480 = new List<object>();

            // Each object's runtime type selects which of these four layouts FileHelpers uses to
            // write its line.
            var engine = new MultiRecordEngine(
                typeof(I4807DRecordStructure),
                typeof(I480SURecordStructure),
                typeof(I480PARecordStructure),
                typeof(I4805_RecordStructure)
                );

            Informative4807D_SearchQueryResult result;
            // Collects display names rather than failing on the first bad form, so one exception
            // can report every problem contractor.
            var contractorWithErrors = new List<string>();
            records_I480.Add(EFileCommon.GetI480SuRecord(company, preparer, saga.Resubmit));

            records_I480.Add(EFileCommon.GetI480PaRecord(company, preparer, application.Year, FormType, saga.FileType));

            var amendmentReason = string.Empty;

            // Paging stops at the first page with fewer than 1024 forms. If the last full page
            // holds exactly 1024, one extra empty page is queried, which is harmless because the
            // zero-total check only runs on page 1.
            do
            {
                result = Bus.Query<Informative4807D_SearchQueryResult>(new Informative4807D_SearchQuery
                {
                    CompanyId = company.Id,
                    OnlyFormsWithSerialNumber = true,
                    OnlyFormsWithoutEFileConfirmationlNumber = true,
                    FilterByDocumentType = true,
                    DocumentType = saga.DocumentType,
                    PagingModel = new InformativePagingModel
                    {
                        currentPage = pageNumber,
                        orderBy = InformativeSortOptions.SerialNumber.ToString(),
                        status = "All",
                        pageSize = 1024
                    }
                    ,
                    UntrackedCollection = true
                });

                // An empty result is an error only on the first page. Later empty pages just end
                // the loop.
                if (pageNumber == 1 && result.Total == 0)
                    throw new Exception("UI_Informatives_Message_NoFormsToAddToFile");

                foreach (var item in result.Informative4807D)
                {
                    try
                    {
                        item.AmendmentReason = item.Amended ? saga.AmendmentReason : item.AmendmentReason;
                        // Built before the batch id is set, so a form that throws here is neither
                        // stamped nor stored.
                        records_I480.Add(GetInformative4807Ds(company, item, item.Contractor, saga.RecordType, application.Year, saga.FileType));
                        item.BatchId = saga.BatchId;
                        _session.Store(item);
                        // Overwritten per successful form, so the 4805 record receives the reason
                        // of the last form that converted.
                        amendmentReason = item.AmendmentReason;
                    }
                    catch (Exception)
                    {
                        // Individuals are reported as "First Last"; any other contractor type is
                        // reported by company name.
                        var contractorName = item.Contractor.ContractorTypeId == ContractorType.Individual
                            ? string.Format("{0} {1}", item.Contractor.FirstName, item.Contractor.LastName)
                            : item.Contractor.CompanyName;

                        contractorWithErrors.Add(contractorName);
                    }
                }

                pageNumber++;
            } while (result.Informative4807D.ToList().Count == 1024);

            // Thrown before SaveChanges, so none of the batch stamps made in the loop are
            // persisted when any form fails.
            if (contractorWithErrors.Count > 0)
                throw new W2MissingDataException(contractorWithErrors, "UI_Informative_Message_MissingData");

            records_I480.Add(EFileCommon.Get4805Records(company, application.Year, FormType, saga.FileType,
                amendmentReason, InformativeType.I480_7D, preparer));

            // Writing uses ASCII, so any non-ASCII character left in a field is encoded as '?'.
            var stream = new MemoryStream();
            var writer = new StreamWriter(stream, Encoding.ASCII);
            engine.WriteStream(writer, records_I480);
            // Flush is required before ToArray; otherwise text buffered in the StreamWriter would
            // be missing from the returned bytes.
            writer.Flush();

            // The forms were queried untracked and stored in the session as they were stamped;
            // the last page's amended forms get their reasons copied again here.
            foreach (var informativeAmended in _session.Load<Informative4807D>(result.Informative4807D.Select(i => i.Id)).Where(x => x.Amended))
            {
                informativeAmended.AmendmentReason = result.Informative4807D.Find(x => x.Id == informativeAmended.Id).AmendmentReason;
            }

            // Persists the batch ids and amendment reasons only after the file content has been
            // produced in memory.
            _session.SaveChanges();

            return stream.ToArray();

        }

        /// <summary>
        /// Maps one form to a detail record. Company data fills the Payee-prefixed address and id
        /// fields, and the contractor fills the Payer-prefixed ones. The contractor's personal name
        /// parts go into the Payee name fields. Unused optional lines become empty strings or
        /// zeros.
        /// </summary>
        private I4807DRecordStructure GetInformative4807Ds(Company company, Informative4807D i4807D, Contractor contractor, string recordType, string year, string fileType)
        {
            var i4807 = new I4807DRecordStructure();

            i4807.ControlNumber = i4807D.SerialNumber;
            i4807.DocumentType = recordType;
            i4807.TaxYear = year;
            i4807.PayeeIdType = CompanyHelper.GetPayerIdType(company);
            i4807.PayeeEin = company.EIN;
            i4807.PayeeName = CompanyHelper.GetPayerName(company).ToEfileNoSpecialCharacterOrSymbol(30, true);
            i4807.PayeePostalAddressLine1 = company.PostalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35, true);
            i4807.PayeePostalAddressLine2 = company.PostalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35, true);
            i4807.PayeePostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
            i4807.PayeePostalState = company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper();
            var zip = EFileCommon.FormatZip(company.PostalAddress.Zip);
            i4807.PayeePostalZip = EFileCommon.FormatPostalZip(zip);
            i4807.PayeePostalZipExt = EFileCommon.FormatPostalZipExt(zip);

            i4807.PayeeEmail = company.Email;
            i4807.PayeePhone = company.Phone;

            i4807.TypeIdPayee = CompanyHelper.GetTypeIdPayee(contractor.ContractorTypeId);
            i4807.PayerSSN = contractor.SSN;
            // Takes the first character of the type's enum name, upper-cased. For example, a name
            // starting with "c" yields "C".
            i4807.PayerType = i4807D.Data.TypeId.ToString().Substring(0, 1).ToUpper();
            i4807.PayerCustomerNo = i4807D.Data.CustomerNumber;
            // Only company contractors get a name here; individuals are written through the split
            // name fields further down.
            i4807.PayerName = i4807D.Contractor.ContractorTypeId == ContractorType.Company
                ? contractor.CompanyName.ToEfileNoSpecialCharacterOrSymbol(30, true)
                : string.Empty;
            i4807.PayerPostalAddressLine1 = contractor.PostalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35, true);
            i4807.PayerPostalAddressLine2 = contractor.PostalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35, true);
            i4807.PayerPostalCity = contractor.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
            i4807.PayerPostalState = contractor.PostalAddress.State.ReplaceSpecialCharacters().ToUpper();
            var zipCode = EFileCommon.FormatZip(contractor.PostalAddress.Zip);
            i4807.PayerPostalZip = EFileCommon.FormatPostalZip(zipCode);
            i4807.PayerPostalZipExt = EFileCommon.FormatPostalZipExt(zipCode);

            // Each of the ten payment lines is optional. A null line gives an empty account number
            // and 0 for both amounts, so the record layout always has all ten slots.
            i4807.AccountNumber1 = i4807D.Data.PaymentReceivedLine1 == null ? string.Empty : i4807D.Data.PaymentReceivedLine1.AccountNumber.ReplaceSpecialCharacters();
            i4807.TotalPaymentReceived1 = i4807D.Data.PaymentReceivedLine1?.TotalPaymentReceived ?? 0;
            i4807.AmountConstituteInterest1 = i4807D.Data.PaymentReceivedLine1?.AmountConstituteInterest ?? 0;

            i4807.AccountNumber2 = i4807D.Data.PaymentReceivedLine2 == null ? string.Empty : i4807D.Data.PaymentReceivedLine2.AccountNumber.ReplaceSpecialCharacters();
            i4807.TotalPaymentReceived2 = i4807D.Data.PaymentReceivedLine2?.TotalPaymentReceived ?? 0;
            i4807.AmountConstituteInterest2 = i4807D.Data.PaymentReceivedLine2?.AmountConstituteInterest ?? 0;

            i4807.AccountNumber3 = i4807D.Data.PaymentReceivedLine3 == null ? string.Empty : i4807D.Data.PaymentReceivedLine3.AccountNumber.ReplaceSpecialCharacters();
            i4807.TotalPaymentReceived3 = i4807D.Data.PaymentReceivedLine3?.TotalPaymentReceived ?? 0;
            i4807.AmountConstituteInterest3 = i4807D.Data.PaymentReceivedLine3?.AmountConstituteInterest ?? 0;

            i4807.AccountNumber4 = i4807D.Data.PaymentReceivedLine4 == null ? string.Empty : i4807D.Data.PaymentReceivedLine4.AccountNumber.ReplaceSpecialCharacters();
            i4807.TotalPaymentReceived4 = i4807D.Data.PaymentReceivedLine4?.TotalPaymentReceived ?? 0;
            i4807.AmountConstituteInterest4 = i4807D.Data.PaymentReceivedLine4?.AmountConstituteInterest ?? 0;

            i4807.AccountNumber5 = i4807D.Data.PaymentReceivedLine5 == null ? string.Empty : i4807D.Data.PaymentReceivedLine5.AccountNumber.ReplaceSpecialCharacters();
            i4807.TotalPaymentReceived5 = i4807D.Data.PaymentReceivedLine5?.TotalPaymentReceived ?? 0;
            i4807.AmountConstituteInterest5 = i4807D.Data.PaymentReceivedLine5?.AmountConstituteInterest ?? 0;

            i4807.AccountNumber6 = i4807D.Data.PaymentReceivedLine6 == null ? string.Empty : i4807D.Data.PaymentReceivedLine6.AccountNumber.ReplaceSpecialCharacters();
            i4807.TotalPaymentReceived6 = i4807D.Data.PaymentReceivedLine6?.TotalPaymentReceived ?? 0;
            i4807.AmountConstituteInterest6 = i4807D.Data.PaymentReceivedLine6?.AmountConstituteInterest ?? 0;

            i4807.AccountNumber7 = i4807D.Data.PaymentReceivedLine7 == null ? string.Empty : i4807D.Data.PaymentReceivedLine7.AccountNumber.ReplaceSpecialCharacters();
            i4807.TotalPaymentReceived7 = i4807D.Data.PaymentReceivedLine7?.TotalPaymentReceived ?? 0;
            i4807.AmountConstituteInterest7 = i4807D.Data.PaymentReceivedLine7?.AmountConstituteInterest ?? 0;

            i4807.AccountNumber8 = i4807D.Data.PaymentReceivedLine8 == null ? string.Empty : i4807D.Data.PaymentReceivedLine8.AccountNumber.ReplaceSpecialCharacters();
            i4807.TotalPaymentReceived8 = i4807D.Data.PaymentReceivedLine8?.TotalPaymentReceived ?? 0;
            i4807.AmountConstituteInterest8 = i4807D.Data.PaymentReceivedLine8?.AmountConstituteInterest ?? 0;

            i4807.AccountNumber9 = i4807D.Data.PaymentReceivedLine9 == null ? string.Empty : i4807D.Data.PaymentReceivedLine9.AccountNumber.ReplaceSpecialCharacters();
            i4807.TotalPaymentReceived9 = i4807D.Data.PaymentReceivedLine9?.TotalPaymentReceived ?? 0;
            i4807.AmountConstituteInterest9 = i4807D.Data.PaymentReceivedLine9?.AmountConstituteInterest ?? 0;

            i4807.AccountNumber10 = i4807D.Data.PaymentReceivedLine10 == null ? string.Empty : i4807D.Data.PaymentReceivedLine10.AccountNumber.ReplaceSpecialCharacters();
            i4807.TotalPaymentReceived10 = i4807D.Data.PaymentReceivedLine10?.TotalPaymentReceived ?? 0;
            i4807.AmountConstituteInterest10 = i4807D.Data.PaymentReceivedLine10?.AmountConstituteInterest ?? 0;

            // A company contractor leaves these four fields unset.
            if (i4807D.Contractor.ContractorTypeId == ContractorType.Individual)
            {
                i4807.PayeeFirstName = contractor.FirstName.ToEfileNoSpecialCharacterOrSymbol(0, false);
                i4807.PayeeMiddleName = contractor.MiddleName.ToEfileNoSpecialCharacterOrSymbol(0, false);
                i4807.PayeeLastName = contractor.LastName.ToEfileNoSpecialCharacterOrSymbol(0, false);
                i4807.PayeeSecondLastName = contractor.SecondLastName.ToEfileNoSpecialCharacterOrSymbol(0, false);
            }

            var originalPayee = InformativeCreateEFileCommon.GetOriginalPayee(i4807D, fileType);
            i4807.PayeeIdTypeOriginal = originalPayee.PayeeIdType;
            i4807.PayeeIdOriginal = originalPayee.PayeeId;
            // For example, an amended form with original serial 500 writes 500, and so does any
            // form with record type "X". An unamended form with any other record type writes 0.
            i4807.ControlNumberOfOriginal480s = (i4807D.Amended || recordType == "X")
                ? i4807D.OriginalSerialNumber
                : 0;

            // For example, record type "O" with Amended set and no reason writes "Correcciones".
            // Record type "X" always writes an empty reason, even when amended.
            if (recordType != "X" && i4807D.Amended)
                i4807.ReasonForChange = string.IsNullOrEmpty(i4807D.AmendmentReason) ? "Correcciones" : i4807D.AmendmentReason;
            else
                i4807.ReasonForChange = string.Empty;

            return i4807;
        }
    }
}
