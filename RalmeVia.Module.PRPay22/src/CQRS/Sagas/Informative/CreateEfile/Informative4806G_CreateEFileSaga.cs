/*
 * Builds an in-memory Informative4806G e-file for one company and tags the forms it contains with
 * a batch id. The handler loads the company, its preparer and the application year. It then adds
 * an SU record, a PA record, one I4806GRecordStructure per form found by paging the search query,
 * and a closing 4805 record. FileHelpers' MultiRecordEngine writes that list in order, as ASCII,
 * into a memory stream. Forms whose record cannot be built are gathered by payee name and reported
 * together in one exception, before SaveChanges runs. Otherwise the session is saved and the file
 * bytes are returned.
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
    /// Request for the 4806G e-file. DocumentType filters which forms are searched. RecordType
    /// becomes each form record's document type and, when it is "X", forces the original control
    /// number. FileType goes into the PA, form and 4805 records, and Resubmit into the SU record.
    /// AmendmentReason replaces the reason on amended forms. BatchId is stamped on each form whose
    /// record is built.
    /// </summary>
    public class Informative4806G_CreateEFileSaga : ISaga
    {
        public string CompanyId { get; set; }
        public bool Resubmit { get; set; }
        public string BatchId { get; set; }
        public string FileType { get; set; }
        public string RecordType { get; set; }
        public string AmendmentReason { get; set; }
        public DocumentType DocumentType { get; set; }
    }

    public class Informative4806G_CreateEFileSagaHandler : SagaHandler<Informative4806G_CreateEFileSaga, byte[]>
    {
        private readonly IDocumentSession _session;

        private const string FormType = "G";

        public Informative4806G_CreateEFileSagaHandler(IDocumentSession session)
        {
            _session = session;
            // Lifts the session's request limit so that a large company's queries and loads do not
            // hit RavenDB's default cap and throw partway through the file.
            _session.Advanced.MaxNumberOfRequestsPerSession = Int32.MaxValue;
        }

        public override byte[] Handle(Informative4806G_CreateEFileSaga saga)
        {
            string stringId = _session.GetStringId<Company>(saga.CompanyId);
            Company company = _session.Load<Company>(stringId);
            Application application = Bus.Query<Application>(new ApplicationQuery());

            // A missing preparer id stops the file before any record is built, since the SU, PA
            // and 4805 records all take the preparer.
            if (string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Preparer))
            {

                throw new Exception("Missing Preparer Info");
            }

            Preparer preparer = _session.Load<Preparer>(company.AnnualInformation.InformativeReturns.Preparer);

            // Also serves as the 1-based page number for the search; it counts pages, not forms.
            int totalInformatives = 1;
            Informative4806G_SearchQueryResult businessRule;

            List<object> recordsList = new List<object>();

            // When writing, the engine picks each record's layout from its runtime type, so every
            // object added to recordsList must be one of these four types.
            MultiRecordEngine records = new MultiRecordEngine(typeof(I4806GRecordStructure)
                                                            , typeof(I480SURecordStructure)
                                                            , typeof(I480PARecordStructure)
                                                            , typeof(I4805_RecordStructure));

            // Output order follows insertion: SU, then PA, then the form records, then the 4805
            // record last.
            recordsList.Add(EFileCommon.GetI480SuRecord(company, preparer, saga.Resubmit));

            recordsList.Add(
                EFileCommon.GetI480PaRecord(company, preparer, application.Year, "G", saga.FileType));

            List<string> missingDataList = new List<string>();

            // Ends up holding the reason of the last form built successfully, in serial-number
            // order, and is passed to the 4805 record. It stays empty if no form succeeds.
            string lastAmendmentReasonUsed = string.Empty;

            // Pages through the forms 1024 at a time. With 2500 forms, pages 1 and 2 return 1024
            // each and page 3 returns 452, which ends the loop. With exactly 2048 forms, a third
            // page is fetched, comes back empty and ends it.
            do
            {
                businessRule = Bus.Query<Informative4806G_SearchQueryResult>(new Informative4806G_SearchQuery()
                {
                    CompanyId = company.Id,
                    OnlyFormsWithSerialNumber = true,
                    FilterByDocumentType = true,
                    DocumentType = saga.DocumentType,
                    PagingModel = new InformativePagingModel()
                    {
                        currentPage = totalInformatives,
                        orderBy = InformativeSortOptions.SerialNumber.ToString(),
                        status = "All",
                        pageSize = 1024
                    },
                    UntrackedCollection = true
                });

                // Only the first page is checked, so an empty later page just ends the loop
                // instead of failing.
                if (totalInformatives == 1 && businessRule.Total == 0)
                {

                    throw new Exception("UI_Informatives_Message_NoFormsToAddToFile");
                }

                foreach (Informative4806G item in businessRule.Informative480)
                {
                    try
                    {
                        // Amended forms take the saga's reason and lose any stored one; unamended
                        // forms keep theirs.
                        item.AmendmentReason = item.Amended ?
                             saga.AmendmentReason : item.AmendmentReason;

                        recordsList.Add(GetInformative4806Gs(
                            company, item, item.Contractor, saga.RecordType, application.Year.ToString(), saga.FileType));

                        lastAmendmentReasonUsed = item.AmendmentReason;

                        // BatchId is set and the form is stored only after its record is built, so
                        // a failing form is neither in the file nor tied to the batch.
                        item.BatchId = saga.BatchId;
                        _session.Store(item);
                    }
                    catch (Exception)
                    {
                        // Failures are collected rather than rethrown so that every problem form
                        // is reported at once. Individuals are named by first and last name, and
                        // other contractors by company name.
                        string name = item.Contractor.ContractorTypeId == ContractorType.Individual ? string.Format("{0} {1}", item.Contractor.FirstName, item.Contractor.LastName) : item.Contractor.CompanyName;

                        missingDataList.Add(name);
                    }
                }

                totalInformatives++;
            } while (businessRule.Informative480.Count == 1024);

            // Throwing here skips SaveChanges, so no BatchId or reason set in the loop is
            // persisted.
            if (missingDataList.Count > 0)
            {
                throw new W2MissingDataException(missingDataList, "UI_Informative_Message_MissingData");
            }

            recordsList.Add(EFileCommon.Get4805Records(company, application.Year, "G", saga.FileType,
                lastAmendmentReasonUsed, InformativeType.I480_6G, preparer));

            var eFileContent = new MemoryStream();
            var eFileStreamWriter = new StreamWriter(eFileContent, Encoding.ASCII);

            records.WriteStream(eFileStreamWriter, recordsList);

            // StreamWriter buffers text; without Flush, the tail of the file might not yet be in
            // eFileContent when ToArray copies it.
            eFileStreamWriter.Flush();

            // businessRule still holds the last page searched, so these ids are that page's forms.
            // For the amended ones, the reason chosen in the loop is copied onto the session's
            // loaded copy.
            foreach (Informative4806G informative in _session.Load<Informative4806G>
                (businessRule.Informative480.Select(i => i.Id)).Where(x => x.Amended))
            {
                var businessInfo = businessRule.Informative480.Find(x => x.Id == informative.Id);
                informative.AmendmentReason = businessInfo.AmendmentReason;
            }

            // Saves the amendment reasons copied above and the forms stored with their BatchId;
            // the searched items came from an untracked collection, so only what the session
            // holds is persisted by this call.
            _session.SaveChanges();

            return eFileContent.ToArray();
        }

        /// <summary>
        /// Maps one form and its contractor onto the fixed-layout 4806G record. Withholding agent
        /// fields come from the company, payee fields from the contractor and amounts from Data.
        /// The amendment fields depend on recordType and the form's Amended flag.
        /// </summary>
        private I4806GRecordStructure GetInformative4806Gs(Company company, Informative4806G i4806G, Contractor contractor
            , string recordType, string year, string fileType)
        {
            var model = new I4806GRecordStructure();

            model.ControlNumber = i4806G.SerialNumber;
            model.DocumentType = recordType;
            model.TaxYear = year;
            model.PayerIdType = CompanyHelper.GetPayerIdType(company);
            model.WithholdingAgentEin = company.EIN;
            model.WithholdingAgentName = CompanyHelper.GetPayerName(company)
                .ToEfileNoSpecialCharacterOrSymbol(30, true);

            // The zip is formatted once and then feeds both the zip and the extension fields.
            string companyZip = EFileCommon.FormatZip(company.PostalAddress.Zip);

            model.WithholdingAgentPostalAddressLine1 = company.PostalAddress.Street
                .ToEfileNoSpecialCharacterOrSymbol(35, true);
            model.WithholdingAgentPostalAddressLine2 = company.PostalAddress.Urbanization
                .ToEfileNoSpecialCharacterOrSymbol(35, true);
            model.WithholdingAgentPostalCity = company.PostalAddress.City
                .ReplaceSpecialCharacters().ToUpper();
            model.WithholdingAgentPostalState = company.PostalAddress.State
                .ReplaceSpecialCharacters().ToUpper();
            model.WithholdingAgentPostalZip = EFileCommon.FormatPostalZip(companyZip);
            model.WithholdingAgentPostalZipExt = EFileCommon.FormatPostalZipExt(companyZip);

            model.PayerEmail = company.Email;
            model.PayerPhoneNumber = company.Phone;

            model.TypeIdPayee = CompanyHelper.GetTypeIdPayee(contractor.ContractorTypeId);
            model.PayeeName = CompanyHelper.GetPayeeName(contractor, i4806G.Contractor.ContractorTypeId);
            model.PayeeSSN = contractor.SSN;

            string contractorZip = EFileCommon.FormatZip(contractor.PostalAddress.Zip);

            model.PayeePostalAddressLine1 = contractor.PostalAddress.Street
                 .ToEfileNoSpecialCharacterOrSymbol(35, true);
            model.PayeePostalAddressLine2 = contractor.PostalAddress.Urbanization
                .ToEfileNoSpecialCharacterOrSymbol(35, true);
            model.PayeePostalCity = contractor.PostalAddress.City
                .ReplaceSpecialCharacters()
                .ToUpper();
            model.PayeePostalState = contractor.PostalAddress.State
                .ReplaceSpecialCharacters()
                .ToUpper();
            model.PayeePostalZip = EFileCommon.FormatPostalZip(contractorZip);
            model.PayeePostalZipExt = EFileCommon.FormatPostalZipExt(contractorZip);
            model.PayeeEmail = contractor.Email;

            model.MerchantCategoryCode = i4806G.Data?.MerchantCategoryCode;
            model.BusinessAccount = i4806G.Data?.MerchantAccount;
            model.ReceiverAccountNumber = i4806G.Data?.ReceiverAccountNumber;
            // When Data is null, the ?. yields null, which Convert turns into 0, so the fee and
            // the transaction count still get a value.
            model.PaymentsProcessingFee = Convert.ToDecimal(i4806G.Data?.PaymentsProcessingFee);

            model.NumberOfPaymentTransactions = Convert.ToInt32(i4806G.Data?.NumberOfPaymentTransactions);

            // The monthly card and other-transaction amounts are filled only when Data exists;
            // otherwise they keep the record's defaults.
            if (i4806G.Data != null)
            {
                model.CreditOrDebitCardsJanuary = i4806G.Data.CreditOrDebitCards.January;
                model.CreditOrDebitCardsFebruary = i4806G.Data.CreditOrDebitCards.February;
                model.CreditOrDebitCardsMarch = i4806G.Data.CreditOrDebitCards.March;
                model.CreditOrDebitCardsApril = i4806G.Data.CreditOrDebitCards.April;
                model.CreditOrDebitCardsMay = i4806G.Data.CreditOrDebitCards.May;
                model.CreditOrDebitCardsJune = i4806G.Data.CreditOrDebitCards.June;
                model.CreditOrDebitCardsJuly = i4806G.Data.CreditOrDebitCards.July;
                model.CreditOrDebitCardsAugust = i4806G.Data.CreditOrDebitCards.August;
                model.CreditOrDebitCardsSeptember = i4806G.Data.CreditOrDebitCards.September;
                model.CreditOrDebitCardsOctober = i4806G.Data.CreditOrDebitCards.October;
                model.CreditOrDebitCardsNovember = i4806G.Data.CreditOrDebitCards.November;
                model.CreditOrDebitCardsDecember = i4806G.Data.CreditOrDebitCards.December;
                model.CreditOrDebitCardsTotal = i4806G.Data.CreditOrDebitCards.Total;

                model.OtherTransactionsJanuary = i4806G.Data.OtherTransactions.January;
                model.OtherTransactionsFebruary = i4806G.Data.OtherTransactions.February;
                model.OtherTransactionsMarch = i4806G.Data.OtherTransactions.March;
                model.OtherTransactionsApril = i4806G.Data.OtherTransactions.April;
                model.OtherTransactionsMay = i4806G.Data.OtherTransactions.May;
                model.OtherTransactionsJune = i4806G.Data.OtherTransactions.June;
                model.OtherTransactionsJuly = i4806G.Data.OtherTransactions.July;
                model.OtherTransactionsAugust = i4806G.Data.OtherTransactions.August;
                model.OtherTransactionsSeptember = i4806G.Data.OtherTransactions.September;
                model.OtherTransactionsOctober = i4806G.Data.OtherTransactions.October;
                model.OtherTransactionsNovember = i4806G.Data.OtherTransactions.November;
                model.OtherTransactionsDecember = i4806G.Data.OtherTransactions.December;
                model.OtherTransactionsTotal = i4806G.Data.OtherTransactions.Total;
            }

            // The split name fields are filled only for individual payees and stay unset for
            // others.
            if (i4806G.Contractor.ContractorTypeId == ContractorType.Individual)
            {
                model.PayeeFirstName = contractor.FirstName
                    .ToEfileNoSpecialCharacterOrSymbol(0, false);
                model.PayeeMiddleName = contractor.MiddleName
                    .ToEfileNoSpecialCharacterOrSymbol(0, false);
                model.PayeeLastName = contractor.LastName
                    .ToEfileNoSpecialCharacterOrSymbol(0, false);
                model.PayeeSecondLastName = contractor.SecondLastName
                    .ToEfileNoSpecialCharacterOrSymbol(0, false);
            }

            var payeeOriginal = InformativeCreateEFileCommon.GetOriginalPayee(i4806G, fileType);

            model.PayeeIdTypeOriginal = payeeOriginal.PayeeIdType;
            model.PayeeIdOriginal = payeeOriginal.PayeeId;

            // The original control number is sent for amended forms or when recordType is "X";
            // otherwise it is 0.
            model.ControlNumberOfOriginal480s = i4806G.Amended || recordType == "X" ?
                i4806G.OriginalSerialNumber : 0;

            // A reason is written only for an amended form in a record type other than "X". An
            // empty reason falls back to "Correcciones".
            if (recordType != "X" && i4806G.Amended)
            {
                model.ReasonForChange =
                    string.IsNullOrEmpty(i4806G.AmendmentReason) ? "Correcciones" : i4806G.AmendmentReason;
            }
            else
            {
                model.ReasonForChange = string.Empty;
            }

            return model;
        }
    }

    /// <summary>
    /// Carries the same fields as Informative4806G_CreateEFileSaga.
    /// </summary>
    public class Informative4806SP2Amended_CreateEFileSaga : ISaga
    {
        public string CompanyId { get; set; }
        public bool Resubmit { get; set; }
        public string BatchId { get; set; }
        public string FileType { get; set; }
        public string RecordType { get; set; }
        public string AmendmentReason { get; set; }
        public DocumentType DocumentType { get; set; }
    }
}
