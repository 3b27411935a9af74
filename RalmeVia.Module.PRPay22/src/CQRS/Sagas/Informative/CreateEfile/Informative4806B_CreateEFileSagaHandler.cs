/*
 * Builds an ASCII e-file for the company's 4806B informative returns and returns it as bytes.
 * Handle writes the SU and PA records first. It then pages through forms that have a serial number
 * but no e-file confirmation number, turning each into a detail record through
 * GetInformative4806Bs and stamping it with the saga's batch id. Next it appends the 4806B1
 * summary from Get4806B1Record and the 4805 records, and writes everything through one FileHelpers
 * engine in list order. Forms whose record cannot be built are collected by contractor name and
 * reported in a single exception before the session's changes are saved.
 */
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Data.FileStructure.Informatives;
using RalmeVia.Module.PRPay22.Data.Reducers;
using RalmeVia.Module.PRPay22.Infrastructure;
using RalmeVia.Module.PRPay22.Infrastructure.Calculations;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers;
using RalmeVia.Module.PRPay22.Mappings;
using RalmeVia.Utils.Exceptions;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Saga;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using RalmeVia.Module.PRPay22.Models.I480;
using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;
using AutoMapper;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas.Informative.CreateEfile
{

    /// <summary>
    /// Returns the finished file as a byte array and uses one document session for all loads,
    /// stores and the final save.
    /// </summary>
    public class Informative4806B_CreateEFileSagaHandler : SagaHandler<Informative4806B_CreateEFileSaga, byte[]>
    {
        private readonly IDocumentSession _session;
        /// <summary>
        /// Form type code passed to both the PA record and the 4805 records; the 4806B1 record sets
        /// its own form type ("8") instead.
        /// </summary>
        private const string FormType = "3";

        public Informative4806B_CreateEFileSagaHandler(IDocumentSession session)
        {
            _session = session;
            // A single call can issue an unbounded number of session requests, one more for every
            // page of forms. Lifting RavenDB's per-session request cap keeps a large company from
            // hitting that limit partway through the file.
            _session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
        }

        public override byte[] Handle(Informative4806B_CreateEFileSaga saga)
        {
            var companyStringId = _session.GetStringId<Company>(saga.CompanyId);
            var company = _session.Load<Company>(companyStringId);
            var application = Bus.Query<Application>(new ApplicationQuery());

            // A null, empty or whitespace preparer id stops the call before any forms are queried.
            // The preparer is needed by the SU, PA, 4806B1 and 4805 records.
            if (string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Preparer))
            {
                throw new Exception("Missing Preparer Info");
            }
            var preparer = _session.Load<Preparer>(company.AnnualInformation.InformativeReturns.Preparer);

            // Pages are numbered from 1, and the no-forms check below depends on that.
            var page = 1;
            Informative4806B_SearchQueryResult informativeSearch;
            var exportRecords = new List<dynamic>();
            // Every class placed in exportRecords must be listed here, because each object is
            // written with the layout of its own record class.
            var engine = new FileHelpers.MultiRecordEngine(typeof(I4806BRecordStructure),
                                                           typeof(I480SURecordStructure),
                                                           typeof(I480PARecordStructure),
                                                           typeof(I4806B1_RecordStructure),
                                                           typeof(I4805_RecordStructure)
);

            // List order is file order, so SU and PA lead, the detail records follow, and the
            // 4806B1 and 4805 records close the file.
            exportRecords.Add(EFileCommon.GetI480SuRecord(company, preparer, saga.Resubmit));
            exportRecords.Add(EFileCommon.GetI480PaRecord(company, preparer, application.Year, FormType, saga.FileType));

            // Contractor names of forms whose detail record threw an exception; all of them are
            // reported together after paging ends.
            List<string> informativesWithMissingData = new List<string>();
            // Ends up holding the reason of the last form whose record was built, whether or not
            // that form is amended. For example, an amended form given "X" followed by an
            // unamended form with an empty reason leaves "". This value feeds the 4806B1 and 4805
            // records.
            string amendedReason = string.Empty;
            do
            {
                // Only the given document type is fetched. Forms are sorted by serial number, so
                // detail records follow serial order, and the results are requested untracked.
                informativeSearch = Bus.Query<Informative4806B_SearchQueryResult>(new Informative4806B_SearchQuery()
                {
                    CompanyId = company.Id,
                    OnlyFormsWithSerialNumber = true,
                    OnlyFormsWithoutEFileConfirmationlNumber = true,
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
                // Only the first page checks Total. An empty later page, which follows a page of
                // exactly 1024, is allowed and simply ends the loop.
                if (page == 1 && informativeSearch.Total == 0)
                {
                    throw new Exception("UI_Informatives_Message_NoFormsToAddToFile");
                }

                foreach (var i480 in informativeSearch.Informative480)
                {
                    try
                    {
                        // An amended form takes the saga's reason, replacing its stored one, while
                        // an unamended form keeps its own. This is set before the record is built
                        // so that GetInformative4806Bs sees the new value.
                        i480.AmendmentReason = i480.Amended
                                                            ? saga.AmendmentReason
                                                            : i480.AmendmentReason;
                        // The record is built before the batch id is set and the form is stored. A
                        // form that throws is therefore neither stamped nor stored, although its
                        // amendment reason has already been changed in memory.
                        exportRecords.Add(GetInformative4806Bs(company, i480, i480.Contractor, saga.RecordType, application.Year, saga.FileType));
                        amendedReason = i480.AmendmentReason;
                        i480.BatchId = saga.BatchId;
                        _session.Store(i480);
                    }
                    catch (Exception)
                    {
                                                                   // The report names individuals as "First Last" and
                                                                   // other contractor types by company name. The loop
                                                                   // carries on so that every failing form is listed.
                                                                   var contractorName =  i480.Contractor.ContractorTypeId == RalmeVia.Module.PRPay22.Data.Enums.ContractorType.Individual
                                            ? string.Format("{0} {1}", i480.Contractor.FirstName, i480.Contractor.LastName)
                                            : i480.Contractor.CompanyName;
                                        informativesWithMissingData.Add(contractorName);
                    }
                }

                // A full page of 1024 means more forms may follow. With 1500 forms, pages 1 (1024)
                // and 2 (476) are read. With 2048, page 3 comes back empty and the loop ends.
                page++;
            } while (informativeSearch.Informative480.ToList().Count == 1024);

            if (informativesWithMissingData.Count > 0)
            {
                // Thrown before the summary records are built and before SaveChanges, so batch ids
                // stored in the loop are not committed by this call.
                throw new W2MissingDataException(informativesWithMissingData, "UI_Informative_Message_MissingData");
            }

            // Both closing records receive the amendment reason left by the last built form.
            exportRecords.Add(Get4806B1Record(company, application.Year, saga.FileType, amendedReason, preparer));

            exportRecords.Add(EFileCommon.Get4805Records(company, application.Year, FormType, saga.FileType, amendedReason, InformativeType.I480_6B, preparer));

            var fileStream = new MemoryStream();
            // ASCII encoding turns any character outside that range into '?'.
            var streamWriter = new StreamWriter(fileStream, Encoding.ASCII);
            engine.WriteStream(streamWriter, exportRecords);
            // StreamWriter buffers its output, so without this flush ToArray would miss the tail
            // of the file. The writer is not disposed, which keeps the MemoryStream usable.
            streamWriter.Flush();

            // The ids come from the last page fetched by the loop. The matching amended documents
            // are loaded through the session, and each one is given the reason from the search
            // result with the same id.
            var informativeAmendedReasonList = _session.Load<Informative4806B>(informativeSearch.Informative480.Select(i => i.Id))
                .Where(x => x.Amended == true);

            foreach (var informative in informativeAmendedReasonList)
            {
                informative.AmendmentReason = informativeSearch.Informative480.Find(x => x.Id == informative.Id).AmendmentReason;
            }

            // One save commits the stored forms, their batch ids and the reason updates, and it
            // runs only once the file has been fully built.
            _session.SaveChanges();

            return fileStream.ToArray();
        }

        /// <summary>
        /// Maps one form, the company and the contractor into a detail record. Handle catches any
        /// exception this method raises and reports the form by contractor name.
        /// </summary>
        private I4806BRecordStructure GetInformative4806Bs(Company company, Data.Entities.Informatives.Informative4806B i4806B,
      Contractor contractor, string recordType, string year, string docType)
        {
            var record = new I4806BRecordStructure();
            record.ControlNumber = i4806B.SerialNumber;
            record.DocumentType = recordType;
            record.TaxYear = year;
            record.PayerIdType = CompanyHelper.GetPayerIdType(company);
            record.WithholdingAgentEin = company.EIN;
            record.WithholdingAgentName = CompanyHelper.GetPayerName(company).ToEfileNoSpecialCharacterOrSymbol(30, true);

            record.WithholdingAgentPostalAddressLine1 = company.PostalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35, true);
            record.WithholdingAgentPostalAddressLine2 = company.PostalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35, true);
            record.WithholdingAgentPostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
            record.WithholdingAgentPostalState = company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper();
            var withHoldingPostalZip = EFileCommon.FormatZip(company.PostalAddress.Zip);
            record.WithholdingAgentPostalZip = EFileCommon.FormatPostalZip(withHoldingPostalZip);
            record.WithholdingAgentPostalZipExt = EFileCommon.FormatPostalZipExt(withHoldingPostalZip);
            record.PayerEmail = company.Email;
            record.PayerPhoneNumber = company.Phone;
            record.TypeIdPayee = CompanyHelper.GetTypeIdPayee(contractor.ContractorTypeId);
            record.PayeeSSN = contractor.SSN;
            record.PayeeName = CompanyHelper.GetPayeeName(contractor, i4806B.Contractor.ContractorTypeId);
            record.PayeePostalAddressLine1 = contractor.PostalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35, true);
            record.PayeePostalAddressLine2 = contractor.PostalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35, true);
            record.PayeePostalCity = contractor.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
            record.PayeePostalState = contractor.PostalAddress.State.ReplaceSpecialCharacters().ToUpper();
            string payeeZip = EFileCommon.FormatZip(contractor.PostalAddress.Zip);
            record.PayeePostalZip = EFileCommon.FormatPostalZip(payeeZip);
            record.PayeePostalZipExt = EFileCommon.FormatPostalZipExt(payeeZip);

            // The contractor's bank account is filled in only when at least one of these five paid
            // amounts is positive. If only OtherPayments is non-zero, the field is empty.
            record.BankAccountNo = (i4806B.Data.AmountPaid.DividendsAct142017 > 0 ||
                                i4806B.Data.AmountPaid.DividendsWithhold15 > 0 ||
                                i4806B.Data.AmountPaid.DividendsIndustrial > 0 ||
                                i4806B.Data.AmountPaid.InterestSection04 > 0 ||
                                i4806B.Data.AmountPaid.InterestSection05B > 0) ? contractor.BankAccountNo : string.Empty;
            record.CapitalAsset = i4806B.Data.CapitalAsset ? "1" : "0";
            // A missing AmountPaid or AmountWithheld group makes each of its fields 0.
            record.PaymentsJudicial = i4806B.Data.AmountPaid?.PaymentsJudicial ?? 0;
            record.WithheldPaymentsJudicial = i4806B.Data.AmountWithheld?.PaymentsJudicial ?? 0;
            record.DividendsWithhold15 = i4806B.Data.AmountPaid?.DividendsWithhold15 ?? 0;
            record.WithheldDividendsWithhold15 = i4806B.Data.AmountWithheld?.DividendsWithhold15 ?? 0;
            record.DividendsSubjectPreferentialRateSpecialAct = i4806B.Data.AmountPaid?.DividendsSubjectPreferentialRateSpecialAct ?? 0;
            record.WithheldDividendsSubjectPreferentialRateSpecialAct = i4806B.Data.AmountWithheld?.DividendsSubjectPreferentialRateSpecialAct ?? 0;
            record.CompensationPaidSport = i4806B.Data.AmountPaid?.CompensationPaidSport ?? 0;
            record.WithheldCompensationPaidSport = i4806B.Data.AmountWithheld?.CompensationPaidSport ?? 0;
            record.InterestSection04 = i4806B.Data.AmountPaid?.InterestSection04 ?? 0;
            record.WithheldInterestSection04 = i4806B.Data.AmountWithheld?.InterestSection04 ?? 0;
            record.InterestSection05B = i4806B.Data.AmountPaid?.InterestSection05B ?? 0;
            record.WithheldInterestSection05B = i4806B.Data.AmountWithheld?.InterestSection05B ?? 0;
            record.DividendsIndustrial = i4806B.Data.AmountPaid?.DividendsIndustrial ?? 0;
            record.WithheldDividendsIndustrial = i4806B.Data.AmountWithheld?.DividendsIndustrial ?? 0;
            record.DividendsAct142017 = i4806B.Data.AmountPaid?.DividendsAct142017 ?? 0;
            record.WithheldDividendsAct142017 = i4806B.Data.AmountWithheld?.DividendsAct142017 ?? 0;
            record.OtherPayments = i4806B.Data.AmountPaid?.OtherPayments ?? 0;
            record.WithheldOtherPayments = i4806B.Data.AmountWithheld?.OtherPayments ?? 0;
            record.DividendsPercent = i4806B.Data.DividendsPercent;
            // Name parts are filled only for individual payees; for other contractor types they
            // stay unset.
            if (i4806B.Contractor.ContractorTypeId == ContractorType.Individual)
            {
                record.PayeeFirstName = contractor.FirstName.ToEfileNoSpecialCharacterOrSymbol();
                record.PayeeMiddleName = contractor.MiddleName.ToEfileNoSpecialCharacterOrSymbol();
                record.PayeeLastName = contractor.LastName.ToEfileNoSpecialCharacterOrSymbol();
                record.PayeeSecondLastName = contractor.SecondLastName.ToEfileNoSpecialCharacterOrSymbol();
            }
            // The original payee id type and id come from a shared helper, chosen by the saga's
            // file type.
            var payee = InformativeCreateEFileCommon.GetOriginalPayee(i4806B, docType);
            record.PayeeIdTypeOriginal = payee.PayeeIdType;
            record.PayeeIdOriginal = payee.PayeeId;

            // An amended form or record type "X" carries the original serial number, and anything
            // else gets 0. For example, an unamended form with record type "O" gets 0.
            record.ControlNumberOfOriginal480s = (i4806B.Amended || recordType == "X") ? 
                                                    i4806B.OriginalSerialNumber : 
                                                    0L;

            // Record type "X" never carries a reason. An amended form with no reason of its own
            // gets "Correcciones".
            if (recordType != "X" && i4806B.Amended)
            {
                record.ReasonForChange = string.IsNullOrEmpty(i4806B.AmendmentReason) 
                                        ? "Correcciones" : i4806B.AmendmentReason;
            }
            else
                record.ReasonForChange = string.Empty;

            return record;
        }
        /// <summary>
        /// Builds the single 4806B1 summary record from company data, the 4806B1 totals, the 4805
        /// form count and, when flagged, the paid preparer.
        /// </summary>
        private I4806B1_RecordStructure Get4806B1Record(Company company, string year, string docType, string amendedReason, Preparer preparer)
        {
            var record = new I4806B1_RecordStructure();
            // "O" stays "O", and every other value, null included, becomes "A". The reason is
            // filled only when the value is exactly "A".
            record.DocumentType = docType == "O" ? "O" : "A";
            record.ReasonForChange = docType == "A" ? amendedReason : string.Empty;
            record.FormType = "8";
            record.TaxYear = year;
            record.PayerIdType = CompanyHelper.GetPayerIdType(company);
            // A null industrial code leaves the business type empty.
            record.WithholdingAgentBusinessType = company.IndustrialCodeId?.ToString() ?? string.Empty;
            record.WithholdingAgentEin = company.EIN;
            record.WithholdingAgentName = CompanyHelper.GetPayerName(company).ToEfileNoSpecialCharacterOrSymbol(30, true);
            record.WithholdingAgentBusinessName = CompanyHelper.GetBusinessName(company);
            record.WithholdingAgentPhone = company.Phone;


            var withholdingPostalZip = EFileCommon.FormatZip(company.PostalAddress.Zip);
            record.WithholdingAgentPostalAddressLine1 = company.PostalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35, true);
            record.WithholdingAgentPostalAddressLine2 = company.PostalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35, true);
            record.WithholdingAgentPostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
            record.WithholdingAgentPostalState = company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper();
            record.WithholdingAgentPostalZip = EFileCommon.FormatPostalZip(withholdingPostalZip);
            record.WithholdingAgentPostalZipExt = EFileCommon.FormatPostalZipExt(withholdingPostalZip);

            var withholdingPhysicalZip = EFileCommon.FormatZip(company.PhysicalAddress.Zip);
            record.WithholdingAgentPhysicalAddressLine1 = company.PhysicalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35, true);
            record.WithholdingAgentPhysicalAddressLine2 = company.PhysicalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35, true);
            record.WithholdingAgentPhysicalCity = company.PhysicalAddress.City.ReplaceSpecialCharacters().ToUpper();
            record.WithholdingAgentPhysicalState = company.PhysicalAddress.State.ReplaceSpecialCharacters().ToUpper();
            record.WithholdingAgentPhysicalZip = EFileCommon.FormatPostalZip(withholdingPhysicalZip);
            record.WithholdingAgentPhysicalZipExt = EFileCommon.FormatPostalZipExt(withholdingPhysicalZip);

            record.WithholdingAgentEmail = company.Email;

            // Uses the saved 4806B1 for the company when there is one. Otherwise the totals are
            // rebuilt from the summary reducer, and wassaved passes that choice on to
            // CalculateTotals.
            var informative4806B1 = Bus.Query<I480_6B1>(new I480_6B1Query { CompanyId = company.Id });

            var calculations = new CalculateInformative4806B1();
            bool wassaved = false;
            if (informative4806B1 == null)
            {
                informative4806B1 = InformativeMapping.Map6B1FromReducer(Bus.Query<Informative4806B1SummaryReducer.Result>(new Informative4806B1SummaryQuery { CompanyId = company.Id }));
            }
            else
            {
                wassaved = true;
            }

            var informative4806BModel = calculations.CalculateTotals(Mapper.Map<I480_6B1NewModel>(informative4806B1), wassaved);

            record.PaymentsJudicial = informative4806BModel.Part1.PaymentsJudicial.AmountPaid;
            record.WithheldPaymentsJudicial = informative4806BModel.Part1.PaymentsJudicial.TaxWithheld;
            record.DividendsWithhold15 = informative4806BModel.Part1.DividendsWithhold15.AmountPaid;
            record.WithheldDividendsWithhold15 = informative4806BModel.Part1.DividendsWithhold15.TaxWithheld;
            record.DividendsSubjectPreferentialRateSpecialAct = informative4806BModel.Part1.DividendsSubjectPreferentialRateSpecialAct.AmountPaid;
            record.WithheldDividendsSubjectPreferentialRateSpecialAct = informative4806BModel.Part1.DividendsSubjectPreferentialRateSpecialAct.TaxWithheld;
            record.CompensationPaidSport = informative4806BModel.Part1.CompensationPaidSport.AmountPaid;
            record.WithheldCompensationPaidSport = informative4806BModel.Part1.CompensationPaidSport.TaxWithheld;
            record.InterestSection04 = informative4806BModel.Part1.InterestSection04.AmountPaid;
            record.WithheldInterestSection04 = informative4806BModel.Part1.InterestSection04.TaxWithheld;
            record.InterestSection05B = informative4806BModel.Part1.InterestSection05B.AmountPaid;
            record.WithheldInterestSection05B = informative4806BModel.Part1.InterestSection05B.TaxWithheld;
            record.DividendsIndustrial = informative4806BModel.Part1.DividendsIndustrial.AmountPaid;
            record.WithheldDividendsIndustrial = informative4806BModel.Part1.DividendsIndustrial.TaxWithheld;
            record.DividendsAct142017 = informative4806BModel.Part1.DividendsAct142017.AmountPaid;
            record.WithheldDividendsAct142017 = informative4806BModel.Part1.DividendsAct142017.TaxWithheld;
            record.OtherPayments = informative4806BModel.Part1.OtherPayments.AmountPaid;
            record.WithheldOtherPayments = informative4806BModel.Part1.OtherPayments.TaxWithheld;
            record.TotalAmountPaid = informative4806BModel.Part1.Total.AmountPaid;
            record.TotalTaxWithheld = informative4806BModel.Part1.Total.TaxWithheld;

            record.DepositsAndTaxWithheldJanuaryAmountPaid = informative4806BModel.Part2.January.AmountPaid;
            record.DepositsAndTaxWithheldJanuaryTaxWithheld = informative4806BModel.Part2.January.TaxWithheld;
            record.DepositsAndTaxWithheldFebruaryAmountPaid = informative4806BModel.Part2.February.AmountPaid;
            record.DepositsAndTaxWithheldFebruaryTaxWithheld = informative4806BModel.Part2.February.TaxWithheld;
            record.DepositsAndTaxWithheldMarchAmountPaid = informative4806BModel.Part2.March.AmountPaid;
            record.DepositsAndTaxWithheldMarchTaxWithheld = informative4806BModel.Part2.March.TaxWithheld;
            record.DepositsAndTaxWithheldAprilAmountPaid = informative4806BModel.Part2.April.AmountPaid;
            record.DepositsAndTaxWithheldAprilTaxWithheld = informative4806BModel.Part2.April.TaxWithheld;
            record.DepositsAndTaxWithheldMayAmountPaid = informative4806BModel.Part2.May.AmountPaid;
            record.DepositsAndTaxWithheldMayTaxWithheld = informative4806BModel.Part2.May.TaxWithheld;
            record.DepositsAndTaxWithheldJuneAmountPaid = informative4806BModel.Part2.June.AmountPaid;
            record.DepositsAndTaxWithheldJuneTaxWithheld = informative4806BModel.Part2.June.TaxWithheld;
            record.DepositsAndTaxWithheldJulyAmountPaid = informative4806BModel.Part2.July.AmountPaid;
            record.DepositsAndTaxWithheldJulyTaxWithheld = informative4806BModel.Part2.July.TaxWithheld;
            record.DepositsAndTaxWithheldAugustAmountPaid = informative4806BModel.Part2.August.AmountPaid;
            record.DepositsAndTaxWithheldAugustTaxWithheld = informative4806BModel.Part2.August.TaxWithheld;
            record.DepositsAndTaxWithheldSeptemberAmountPaid = informative4806BModel.Part2.September.AmountPaid;
            record.DepositsAndTaxWithheldSeptemberTaxWithheld = informative4806BModel.Part2.September.TaxWithheld;
            record.DepositsAndTaxWithheldOctoberAmountPaid = informative4806BModel.Part2.October.AmountPaid;
            record.DepositsAndTaxWithheldOctoberTaxWithheld = informative4806BModel.Part2.October.TaxWithheld;
            record.DepositsAndTaxWithheldNovemberAmountPaid = informative4806BModel.Part2.November.AmountPaid;
            record.DepositsAndTaxWithheldNovemberTaxWithheld = informative4806BModel.Part2.November.TaxWithheld;
            record.DepositsAndTaxWithheldDecemberAmountPaid = informative4806BModel.Part2.December.AmountPaid;
            record.DepositsAndTaxWithheldDecemberTaxWithheld = informative4806BModel.Part2.December.TaxWithheld;
            record.TotalsTaxWithheld = informative4806BModel.Part2.Total.TaxWithheld;
            record.DividendsCreditForTaxOrDeemedDividends = informative4806BModel.Part2.Dividends106213.TaxWithheld;
            // Total withheld minus the deemed-dividend credit, floored at 0. A total of 700 with a
            // credit of 200 gives 500, while 500 with 700 gives 0.
            record.TotalsTaxWithheldAfterTheCreditForTaxOnDeemedDividends = (informative4806BModel.Part2.Total.TaxWithheld - informative4806BModel.Part2.Dividends106213.TaxWithheld) < 0
                                                            ? 0 : informative4806BModel.Part2.Total.TaxWithheld - informative4806BModel.Part2.Dividends106213.TaxWithheld;

            var informative4805Summary = Bus.Query<Informative4805SummaryQueryResult>(new RalmeVia.Module.PRPay22.CQRS.Queries.Informative4805SummaryQuery() { CompanyId = company.Id, InformativeType = InformativeType.I480_6B });
            // The count comes from the 4805 summary for type I480_6B, not from the number of
            // detail records written in this call.
            record.TotalForms4806B = informative4805Summary.TotalCount;
            // When the company has no paid specialist, every preparer field keeps its default
            // value.
            record.SpecialistPaidForPreparation = company.AnnualInformation.InformativeReturns.SpecialistPaidForPreparation ? 1 : 0;
            if (record.SpecialistPaidForPreparation == 1)
            {
                record.SpecialistSelfEmployed = preparer.PreparerType == PreparerType.Specialist ? 1 : 0;
                // A null id or "00000" becomes empty; any other value is left-padded to 7
                // characters, so "1234" becomes "0001234".
                record.RegistrationNo = preparer.PINS.RegistrationNo == null || preparer.PINS.RegistrationNo == "00000"
                    ? string.Empty
                    : preparer.PINS.RegistrationNo.PadLeft(7, '0');
                record.PreparerCompanyName = preparer.CompleteName ?? string.Empty;
                record.PreparerFirstName = preparer.FirstName;
                record.PreparerMiddleName = preparer.MiddleName ?? string.Empty;
                // The preparer's last name is split on spaces: "Rivera Ortiz" gives last name
                // "Rivera" and mother's maiden name "Ortiz". Any third word is dropped.
                record.PreparerLastName = preparer.LastName != null ? preparer.LastName.Split(' ').FirstOrDefault() : string.Empty;
                record.PreparerMotherMaidenLastName = preparer.LastName != null && preparer.LastName.Contains(' ')
                    ? preparer.LastName.Split(' ')[1]
                    : string.Empty;
                record.PreparerStreet1 = preparer.PINS.PhysicalAddress.Street;
                record.PreparerStreet2 = preparer.PINS.PhysicalAddress.Urbanization ?? string.Empty;
                record.PreparerTown = preparer.PINS.PhysicalAddress.City;
                record.PreparerState = preparer.PINS.PhysicalAddress.State;
                // Zip and extension are cut from the preparer's normalised zip, so a short zip is
                // padded as the other zips are; non-digits throw.
                var preparerZip = EFileCommon.FormatZip(preparer.PINS.PhysicalAddress.Zip);
                // Parsing to an integer drops leading zeros: "009011234" gives 901 and 1234, and
                // "00901" gives 901 and 0.
                record.PreparerZipCode = int.Parse(preparerZip.Substring(0, 5));
                record.PreparerZipCodeExtension = int.Parse(preparerZip.Length > 5
                    ? preparerZip.Substring(5, preparerZip.Length - 5).PadLeft(4, '0')
                    : "0000");
            }

            return record;
        }
    }


}
