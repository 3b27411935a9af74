/*
 * Builds a fixed-layout ASCII e-file of 480.6B informative returns for one company and returns it
 * as bytes. Handle loads the company, its preparer and the application config. It adds two header
 * records, then one detail record per queried form, then a 6B.1 summary and a 4805 record. If any
 * form fails to convert, the payee names are collected and the whole run throws before any file is
 * returned or anything is saved. Only after the file is written are the forms reloaded through the
 * session, stamped with the saga's batch id and amendment reasons, and saved.
 */
using AutoMapper;
using FileHelpers;
using RalmeVia.Module.PRPay26.CQRS.Queries;
using RalmeVia.Module.PRPay26.Data.Entities;
using RalmeVia.Module.PRPay26.Data.Entities.Informatives;
using RalmeVia.Module.PRPay26.Data.FileStructure.Informatives;
using RalmeVia.Module.PRPay26.Infrastructure;
using RalmeVia.Module.PRPay26.Mappings;
using RalmeVia.Module.PRPay26.Validations;
using RalmeVia.Utils.Exceptions;
using RalmeVia.Utils.Extensions;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using simplyCQRS;
using simplyCQRS.Saga;
using Raven.Client;
using RalmeVia.Module.PRPay26.Infrastructure.Calculations;
using Raven.Client.Indexes;
using Raven.Client.Linq;
using RalmeVia.Module.PRPay26.Data.Reducers;
using RalmeVia.Data;
using System.Transactions;
using RalmeVia.Module.PRPay26.Data.Enums;
using RalmeVia.Module.PRPay26.Infrastructure.Helpers;
using RalmeVia.Utils;
using RalmeVia.Module.PRPay26.CQRS.Queries.Contractor;
using RalmeVia.Module.PRPay26.Data.Enums.W2;
using RalmeVia.Module.PRPay26.Data.Enums.Config;
using RalmeVia.Module.PRPay26.Models.Informative;
using RalmeVia.Module.PRPay26.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay26.Data.Entities.PaymentTypes.Adjustments;
using RalmeVia.Module.PRPay26.Integrations.Data.Models.PaymentTypesAdjustmentsConfiguration;
using RalmeVia.Module.PRPay26.Data.Reducers;

namespace RalmeVia.Module.PRPay26.CQRS.Sagas.Informative.CreateEfile
{
    public class Informative4806B_CreateEFileSagaHandler : SagaHandler<Informative4806B_CreateEFileSaga, byte[]>
    {
        /// <summary>
        /// This one session serves every load in the handler and the single SaveChanges at the end
        /// of Handle, so the changes tracked on it are what get persisted.
        /// </summary>
        private readonly IDocumentSession _session;
        /// <summary>
        /// Passed as the form type to the PA header and the 4805 record; the 6B.1 summary record
        /// sets its own form type of "8" instead.
        /// </summary>
        private const string FormType = "3";

        public Informative4806B_CreateEFileSagaHandler(IDocumentSession session)
        {
            _session = session;
            // One run loads the company, the preparer and every selected form, and the queries may
            // add more, so the RavenDB per-session request cap is lifted to keep a large batch
            // from hitting the default limit and throwing.
            _session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
        }

        public override byte[] Handle(Informative4806B_CreateEFileSaga saga)
        {
            var companyId = _session.GetStringId<Company>(saga.CompanyId);
            var company = _session.Load<Company>(companyId);
            var config = Bus.Query<Application>(new ApplicationQuery());

            // The preparer id is required up front; without it the handler throws before any
            // record is built or any form is touched.
            if (string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Preparer))
            {
                    throw new Exception("Missing Preparer Info");
            }
            var preparer = _session.Load<Preparer>(company.AnnualInformation.InformativeReturns.Preparer);

            // The engine writes records in list order, so the order of the Add calls fixes the
            // file layout: SU, PA, one 4806B record per form, the 6B.1 summary, then the 4805
            // record.
            var records = new List<object>();
            // Every record type placed in the list must be registered here, or the engine cannot
            // write it.
            var engine = new MultiRecordEngine(
                typeof(I4806BRecordStructure),
                typeof(I480SURecordStructure),
                typeof(I480PARecordStructure),
                typeof(I4806B1_RecordStructure),
                typeof(I4805_RecordStructure)
            );            

            records.Add(EFileCommon.GetI480SuRecord(company, preparer, saga.Resubmit));
            records.Add(EFileCommon.GetI480PaRecord(company, preparer, config.Year, FormType, saga.FileType));

            var invalidContractors = new List<string>();
            var amendmentReason = string.Empty;
            // Selects only forms that have a serial number but no e-file confirmation number,
            // filtered by the saga's document type and ordered by serial number; pageSize
            // int.MaxValue returns all matches in a single page.
            var informativeResult = Bus.Query<Informative4806B_SearchQueryResult>(new Informative4806B_SearchQuery()
            {
                CompanyId = company.Id,
                OnlyFormsWithSerialNumber = true,
                OnlyFormsWithoutEFileConfirmationlNumber = true,
                FilterByDocumentType = true,
                DocumentType = saga.DocumentType,
                PagingModel = new Models.I480.InformativePagingModel()
                {
                    currentPage = 1,
                    orderBy = InformativeSortOptions.SerialNumber.ToString(),
                    status = "All",
                    pageSize = int.MaxValue
                },
                UntrackedCollection = true,
            });

            // An empty selection throws with a message key instead of producing a file with
            // headers and totals but no detail records.
            if (informativeResult.Total == 0)
            {
                throw new Exception("UI_Informatives_Message_NoFormsToAddToFile");
            }

            foreach (var informative in informativeResult.Informative480)
            {
                try
                {
                    // Amended forms take the reason supplied with the saga, replacing any stored
                    // one; forms that are not amended keep their own value.
                    informative.AmendmentReason = informative.Amended ? saga.AmendmentReason : informative.AmendmentReason;

                    records.Add(GetInformative4806Bs(company, informative, informative.Contractor, saga.RecordType, config.Year, saga.FileType));
                    // This is overwritten on every successful form, so the 6B.1 and 4805 records
                    // get the reason of the last form processed. For example, an amended form
                    // followed by a non-amended form with no stored reason leaves the non-amended
                    // form's value.
                    amendmentReason = informative.AmendmentReason;

                    informative.BatchId = saga.BatchId;
                }
                catch (Exception) // Skipped contractors
                {
                    // Any exception from building a form's record lands here, and the form is
                    // reported by payee name: first and last name for individuals, company name
                    // otherwise.
                    var payeeName = informative.Contractor.ContractorTypeId == ContractorType.Individual ? string.Format("{0} {1}", informative.Contractor.FirstName, informative.Contractor.LastName) : informative.Contractor.CompanyName;
                    invalidContractors.Add(payeeName);
                }
            }

            // A single bad form rejects the whole batch, and the exception lists every failing
            // payee at once, so no partial file is produced and SaveChanges is never reached.
            if (invalidContractors.Count > 0)
            {
                throw new W2MissingDataException(invalidContractors, "UI_Informative_Message_MissingData");
            }

            records.Add(Get4806B1Record(company, config.Year, saga.FileType, amendmentReason, preparer));
            records.Add(EFileCommon.Get4805Records(company, config.Year, FormType, saga.FileType, amendmentReason, InformativeType.I480_6B, preparer));

            // The writer buffers its output, so it is flushed before the stream is copied to an
            // array; without the flush the last records could be missing from the result.
            var stream = new MemoryStream();
            var writer = new StreamWriter(stream, Encoding.ASCII);
            
            engine.WriteStream(writer, records);

            writer.Flush();

            // The forms are reloaded through the session so their batch id, and for amended forms
            // the amendment reasons copied from the query results, are persisted by SaveChanges.
            var informativeList = _session.Load<Informative4806B>(informativeResult.Informative480.Select(i => i.Id));
            foreach (var informative in informativeList)
            {
                informative.BatchId = saga.BatchId;
                if (!informative.Amended)
                {
                    continue;
                }
                // The reason is looked up in the query results by id, because those objects
                // received the saga's amendment reason in the first loop.
                var reason = informativeResult.Informative480.Find(x => x.Id == informative.Id).AmendmentReason;
                informative.AmendmentReason = reason;
            }

            // Saving happens only after the file has been written in full, so a failed run leaves
            // every form's batch id unchanged.
            _session.SaveChanges();

            return stream.ToArray();
        }
        
        /// <summary>
        /// Maps one form and its contractor, together with the company's data, into a detail
        /// record. Any exception, such as a missing address, is left to propagate to the caller's
        /// catch, which reports the contractor as having missing data.
        /// </summary>
        private I4806BRecordStructure GetInformative4806Bs(Company company, Informative4806B i4806B, Contractor contractor, string recordType, string year, string fileType)
        {
            var record = new I4806BRecordStructure();
            record.ControlNumber = i4806B.SerialNumber;
            record.DocumentType = recordType;
            record.TaxYear = year;
            record.PayerIdType = CompanyHelper.GetPayerIdType(company);
            record.WithholdingAgentEin = company.EIN;
            // Name and address lines go through the same cleanup extension as in the 6B.1 record,
            // with 30 for the name and 35 for each address line; the city only has special
            // characters replaced and is upper-cased.
            record.WithholdingAgentName = CompanyHelper.GetPayerName(company).ToEfileNoSpecialCharacterOrSymbol(30, true);
            record.WithholdingAgentPostalAddressLine1 = company.PostalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35, true);
            record.WithholdingAgentPostalAddressLine2 = company.PostalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35, true);
            record.WithholdingAgentPostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
            record.WithholdingAgentPostalState = EFileCommon.GetState(company.PostalAddress);
            // The zip is formatted once and then split into its base part and its extension, so
            // both fields come from the same formatted value.
            var withholdingAgentPostalZip = EFileCommon.FormatZip(company.PostalAddress.Zip);
            record.WithholdingAgentPostalZip = EFileCommon.FormatPostalZip(withholdingAgentPostalZip);
            record.WithholdingAgentPostalZipExt = EFileCommon.FormatPostalZipExt(withholdingAgentPostalZip);

            record.PayerEmail = company.Email;
            record.PayerPhoneNumber = company.Phone;
            record.TypeIdPayee = CompanyHelper.GetTypeIdPayee(contractor.ContractorTypeId);
            record.PayeeSSN = contractor.SSN;
            record.PayeeName = CompanyHelper.GetPayeeName(contractor, i4806B.Contractor.ContractorTypeId);
            record.PayeePostalAddressLine1 = contractor.PostalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35, true);
            record.PayeePostalAddressLine2 = contractor.PostalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35, true);
            record.PayeePostalCity = contractor.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
            record.PayeePostalState = EFileCommon.GetState(contractor.PostalAddress);
            var payeePostalZip = EFileCommon.FormatZip(contractor.PostalAddress.Zip);
            record.PayeePostalZip = EFileCommon.FormatPostalZip(payeePostalZip);
            record.PayeePostalZipExt = EFileCommon.FormatPostalZipExt(payeePostalZip);

            // The bank account is reported only when at least one of these six dividend or
            // interest amounts is positive. For example, a form whose only amount is OtherPayments
            // of 100 gets an empty account number. AmountPaid is read without a null check here,
            // so a form with no paid amounts throws and is reported as missing data.
            record.BankAccountNo = i4806B.Data.AmountPaid.DividendsAct142017 > decimal.Zero
                || i4806B.Data.AmountPaid.DividendsSubjectPreferentialRateSpecialAct > decimal.Zero
                || i4806B.Data.AmountPaid.DividendsWithhold15 > decimal.Zero
                || i4806B.Data.AmountPaid.DividendsIndustrial > decimal.Zero
                || i4806B.Data.AmountPaid.InterestSection04 > decimal.Zero
                || i4806B.Data.AmountPaid.InterestSection05B > decimal.Zero ? i4806B.Data.BankAccountNo : string.Empty;
            // Boolean flags are written as the characters "1" and "0".
            record.CapitalAsset = i4806B.Data.CapitalAsset ? "1" : "0";
            // A missing paid or withheld block is written as zero for every amount.
            record.PaymentsJudicial = i4806B.Data.AmountPaid?.PaymentsJudicial ?? decimal.Zero;
            record.WithheldPaymentsJudicial = i4806B.Data.AmountWithheld?.PaymentsJudicial ?? decimal.Zero;
            record.DividendsWithhold15 = i4806B.Data.AmountPaid?.DividendsWithhold15 ?? decimal.Zero;
            record.WithheldDividendsWithhold15 = i4806B.Data.AmountWithheld?.DividendsWithhold15 ?? decimal.Zero;
            record.DividendsSubjectPreferentialRateSpecialAct = i4806B.Data.AmountPaid?.DividendsSubjectPreferentialRateSpecialAct ?? decimal.Zero;
            record.WithheldDividendsSubjectPreferentialRateSpecialAct = i4806B.Data.AmountWithheld?.DividendsSubjectPreferentialRateSpecialAct ?? decimal.Zero;
            record.CompensationPaidSport = i4806B.Data.AmountPaid?.CompensationPaidSport ?? decimal.Zero;
            record.WithheldCompensationPaidSport = i4806B.Data.AmountWithheld?.CompensationPaidSport ?? decimal.Zero;
            record.InterestSection04 = i4806B.Data.AmountPaid?.InterestSection04 ?? decimal.Zero;
            record.WithheldInterestSection04 = i4806B.Data.AmountWithheld?.InterestSection04 ?? decimal.Zero;
            record.InterestSection05B = i4806B.Data.AmountPaid?.InterestSection05B ?? decimal.Zero;
            record.WithheldInterestSection05B = i4806B.Data.AmountWithheld?.InterestSection05B ?? decimal.Zero;
            record.DividendsIndustrial = i4806B.Data.AmountPaid?.DividendsIndustrial ?? decimal.Zero;
            record.WithheldDividendsIndustrial = i4806B.Data.AmountWithheld?.DividendsIndustrial ?? decimal.Zero;
            record.DividendsAct142017 = i4806B.Data.AmountPaid?.DividendsAct142017 ?? decimal.Zero;
            record.WithheldDividendsAct142017 = i4806B.Data.AmountWithheld?.DividendsAct142017 ?? decimal.Zero;
            record.OtherPayments = i4806B.Data.AmountPaid?.OtherPayments ?? decimal.Zero;
            record.WithheldOtherPayments = i4806B.Data.AmountWithheld?.OtherPayments ?? decimal.Zero;
            record.DividendsPercent = i4806B.Data.DividendsPercent;

            record.MoreThanOneHolder = i4806B.Data.MoreThanOneHolder ? "1" : "0";

            // The split name fields are filled only for individual payees; for other payees they
            // are left unset.
            if (i4806B.Contractor.ContractorTypeId == ContractorType.Individual)
            {
                record.PayeeFirstName = contractor.FirstName.ToEfileNoSpecialCharacterOrSymbol();
                record.PayeeMiddleName = contractor.MiddleName.ToEfileNoSpecialCharacterOrSymbol();
                record.PayeeLastName = contractor.LastName.ToEfileNoSpecialCharacterOrSymbol();
                record.PayeeSecondLastName = contractor.SecondLastName.ToEfileNoSpecialCharacterOrSymbol();
            }

            // The original payee id type and id come from a shared helper, and the file type is
            // passed to it.
            var originalPayee = InformativeCreateEFileCommon.GetOriginalPayee(i4806B, fileType);

            record.PayeeIdTypeOriginal = originalPayee.PayeeIdType;
            record.PayeeIdOriginal = originalPayee.PayeeId;

            // The original form's serial number is carried when the form is amended or the record
            // type is "X"; otherwise it is 0.
            record.ControlNumberOfOriginal480s = i4806B.Amended || recordType == "X" ? i4806B.OriginalSerialNumber : 0;

            // A reason is written only for amended forms whose record type is not "X", and an
            // empty stored reason becomes "Correcciones".
            if ((recordType != "X" && i4806B.Amended))
            {
                record.ReasonForChange = string.IsNullOrEmpty(i4806B.AmendmentReason) ? "Correcciones" : i4806B.AmendmentReason;
            }
            else
            {
                record.ReasonForChange = string.Empty;
            }

            return record;
        }

        /// <summary>
        /// Builds the 6B.1 summary record from the company's addresses, the calculated annual
        /// totals, the count from the 4805 summary query and, when a specialist was paid, the
        /// preparer's details.
        /// </summary>
        private I4806B1_RecordStructure Get4806B1Record(Company company, string year, string fileType, string amendedReason, Preparer preparer)
        {
            var record = new I4806B1_RecordStructure();
            // A file type of "O" gives document type "O" and anything else gives "A", but a reason
            // is written only when the file type is exactly "A". For example, a type "X" gets "A"
            // with an empty reason.
            record.DocumentType = fileType == "O" ? "O" : "A";
            record.ReasonForChange = fileType == "A" ? amendedReason : string.Empty;
            record.FormType = "8";
            record.TaxYear = year;
            record.PayerIdType = CompanyHelper.GetPayerIdType(company);
            record.WithholdingAgentEin = company.EIN;
            record.WithholdingAgentName = CompanyHelper.GetPayerName(company).ToEfileNoSpecialCharacterOrSymbol(30, true);
            record.WithholdingAgentBusinessType = company.IndustrialCodeId?.ToString() ?? string.Empty;
            record.WithholdingAgentBusinessName = CompanyHelper.GetBusinessName(company);
            record.WithholdingAgentPhone = company.Phone;
            var withholdingAgentPostalZip = EFileCommon.FormatZip(company.PostalAddress.Zip);
            record.WithholdingAgentPostalAddressLine1 = company.PostalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35, true);
            record.WithholdingAgentPostalAddressLine2 = company.PostalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35, true);
            record.WithholdingAgentPostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
            record.WithholdingAgentPostalState = EFileCommon.GetState(company.PostalAddress);
            record.WithholdingAgentPostalZip = EFileCommon.FormatPostalZip(withholdingAgentPostalZip);
            record.WithholdingAgentPostalZipExt = EFileCommon.FormatPostalZipExt(withholdingAgentPostalZip);
            var physicalZip = EFileCommon.FormatZip(company.PhysicalAddress.Zip);
            record.WithholdingAgentPhysicalAddressLine1 = company.PhysicalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35, true);
            record.WithholdingAgentPhysicalAddressLine2 = company.PhysicalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35, true);
            record.WithholdingAgentPhysicalCity = company.PhysicalAddress.City.ReplaceSpecialCharacters().ToUpper();
            record.WithholdingAgentPhysicalState = EFileCommon.GetState(company.PhysicalAddress);
            record.WithholdingAgentPhysicalZip = EFileCommon.FormatPostalZip(physicalZip);
            record.WithholdingAgentPhysicalZipExt = EFileCommon.FormatPostalZipExt(physicalZip);
            record.WithholdingAgentEmail = company.Email;

            // A stored 6B.1 form is used when one exists; otherwise totals are rebuilt from the
            // summary reducer. existsInformative tells the calculator which source it received.
            var info = Bus.Query<I480_6B1>(new I480_6B1Query() { CompanyId = company.Id });
            var calculator = new CalculateInformative4806B1();
            var existsInformative = false;

            if (info == null)
            {
                info = InformativeMapping.Map6B1FromReducer(Bus.Query<Informative4806B1SummaryReducer.Result>(new Informative4806B1SummaryQuery() { CompanyId = company.Id }));
            }
            else
            {
                existsInformative = true;
            }

            // The data is mapped to the 6B.1 model with AutoMapper before the totals are
            // calculated, and every amount below comes from this result.
            var result = calculator.CalculateTotals(Mapper.Map<Models.I480.I480_6B1NewModel>(info), existsInformative);

            record.PaymentsJudicial = result.Part1.PaymentsJudicial.AmountPaid;
            record.WithheldPaymentsJudicial = result.Part1.PaymentsJudicial.TaxWithheld;
            record.DividendsWithhold15 = result.Part1.DividendsWithhold15.AmountPaid;
            record.WithheldDividendsWithhold15 = result.Part1.DividendsWithhold15.TaxWithheld;
            record.DividendsSubjectPreferentialRateSpecialAct = result.Part1.DividendsSubjectPreferentialRateSpecialAct.AmountPaid;
            record.WithheldDividendsSubjectPreferentialRateSpecialAct = result.Part1.DividendsSubjectPreferentialRateSpecialAct.TaxWithheld;
            record.CompensationPaidSport = result.Part1.CompensationPaidSport.AmountPaid;
            record.WithheldCompensationPaidSport = result.Part1.CompensationPaidSport.TaxWithheld;
            record.InterestSection04 = result.Part1.InterestSection04.AmountPaid;
            record.WithheldInterestSection04 = result.Part1.InterestSection04.TaxWithheld;
            record.InterestSection05B = result.Part1.InterestSection05B.AmountPaid;
            record.WithheldInterestSection05B = result.Part1.InterestSection05B.TaxWithheld;
            record.DividendsIndustrial = result.Part1.DividendsIndustrial.AmountPaid;
            record.WithheldDividendsIndustrial = result.Part1.DividendsIndustrial.TaxWithheld;
            record.DividendsAct142017 = result.Part1.DividendsAct142017.AmountPaid;
            record.WithheldDividendsAct142017 = result.Part1.DividendsAct142017.TaxWithheld;
            record.OtherPayments = result.Part1.OtherPayments.AmountPaid;
            record.WithheldOtherPayments = result.Part1.OtherPayments.TaxWithheld;
            record.TotalAmountPaid = result.Part1.Total.AmountPaid;
            record.TotalTaxWithheld = result.Part1.Total.TaxWithheld;
            record.DepositsAndTaxWithheldJanuaryAmountPaid = result.Part2.January.AmountPaid;
            record.DepositsAndTaxWithheldJanuaryTaxWithheld = result.Part2.January.TaxWithheld;
            record.DepositsAndTaxWithheldFebruaryAmountPaid = result.Part2.February.AmountPaid;
            record.DepositsAndTaxWithheldFebruaryTaxWithheld = result.Part2.February.TaxWithheld;
            record.DepositsAndTaxWithheldMarchAmountPaid = result.Part2.March.AmountPaid;
            record.DepositsAndTaxWithheldMarchTaxWithheld = result.Part2.March.TaxWithheld;
            record.DepositsAndTaxWithheldAprilAmountPaid = result.Part2.April.AmountPaid;
            record.DepositsAndTaxWithheldAprilTaxWithheld = result.Part2.April.TaxWithheld;
            record.DepositsAndTaxWithheldMayAmountPaid = result.Part2.May.AmountPaid;
            record.DepositsAndTaxWithheldMayTaxWithheld = result.Part2.May.TaxWithheld;
            record.DepositsAndTaxWithheldJuneAmountPaid = result.Part2.June.AmountPaid;
            record.DepositsAndTaxWithheldJuneTaxWithheld = result.Part2.June.TaxWithheld;
            record.DepositsAndTaxWithheldJulyAmountPaid = result.Part2.July.AmountPaid;
            record.DepositsAndTaxWithheldJulyTaxWithheld = result.Part2.July.TaxWithheld;
            record.DepositsAndTaxWithheldAugustAmountPaid = result.Part2.August.AmountPaid;
            record.DepositsAndTaxWithheldAugustTaxWithheld = result.Part2.August.TaxWithheld;
            record.DepositsAndTaxWithheldSeptemberAmountPaid = result.Part2.September.AmountPaid;
            record.DepositsAndTaxWithheldSeptemberTaxWithheld = result.Part2.September.TaxWithheld;
            record.DepositsAndTaxWithheldOctoberAmountPaid = result.Part2.October.AmountPaid;
            record.DepositsAndTaxWithheldOctoberTaxWithheld = result.Part2.October.TaxWithheld;
            record.DepositsAndTaxWithheldNovemberAmountPaid = result.Part2.November.AmountPaid;
            record.DepositsAndTaxWithheldNovemberTaxWithheld = result.Part2.November.TaxWithheld;
            record.DepositsAndTaxWithheldDecemberAmountPaid = result.Part2.December.AmountPaid;
            record.DepositsAndTaxWithheldDecemberTaxWithheld = result.Part2.December.TaxWithheld;
            record.TotalsTaxWithheld = result.Part2.Total.TaxWithheld;
            record.DividendsCreditForTaxOrDeemedDividends = result.Part2.Dividends106213.TaxWithheld;
            // The withheld total after the deemed-dividend credit is floored at zero. A total of
            // 500 with a credit of 200 gives 300, and with a credit of 700 it gives 0.
            record.TotalsTaxWithheldAfterTheCreditForTaxOnDeemedDividends = result.Part2.Total.TaxWithheld - result.Part2.Dividends106213.TaxWithheld < 0 ? 0 : result.Part2.Total.TaxWithheld - result.Part2.Dividends106213.TaxWithheld;
            var summary = Bus.Query<Informative4805SummaryQueryResult>(new Informative4805SummaryQuery() { CompanyId = company.Id, InformativeType = InformativeType.I480_6B });
            // The form count comes from the separate 4805 summary query, not from the number of
            // detail records written in this file.
            record.TotalForms4806B = summary.TotalCount;

            // The preparer block is filled only when the company marks a paid specialist;
            // otherwise those fields keep their defaults.
            record.SpecialistPaidForPreparation = company.AnnualInformation.InformativeReturns.SpecialistPaidForPreparation ? 1 : 0;
            if (record.SpecialistPaidForPreparation == 1)
            {
                record.SpecialistSelfEmployed = (preparer.PreparerType == PreparerTypes.INDIVIDUAL) ? 1 : 0;
                // A null registration number, or the literal "00000", is written as empty; any
                // other value is left-padded to seven digits, so "1234" becomes "0001234".
                record.RegistrationNo = preparer.PINS.RegistrationNo == null || preparer.PINS.RegistrationNo == "00000" ? string.Empty : preparer.PINS.RegistrationNo.PadLeft(7, '0');
                record.PreparerCompanyName = preparer.CompleteName ?? string.Empty;
                record.PreparerFirstName = preparer.FirstName;
                record.PreparerMiddleName = preparer.MiddleName ?? string.Empty;
                // The last name is split on spaces: the first word becomes the last name and the
                // second becomes the mother's maiden name, so "Rivera Soto" gives "Rivera" and
                // "Soto", and any further words are dropped.
                record.PreparerLastName = preparer.LastName != null ? preparer.LastName.Split(new char[] { ' ' }).FirstOrDefault() : string.Empty;
                record.PreparerMotherMaidenLastName = (preparer.LastName != null && preparer.LastName.Contains(' ')) ? preparer.LastName.Split(new char[] { ' ' })[1] : string.Empty;
                record.PreparerStreet1 = preparer.PINS.PhysicalAddress.Street;
                record.PreparerStreet2 = preparer.PINS.PhysicalAddress.Urbanization ?? string.Empty;
                record.PreparerTown = preparer.PINS.PhysicalAddress.City;
                record.PreparerState = preparer.PINS.PhysicalAddress.State;
                // The first five characters of the raw zip are parsed as an integer, so leading
                // zeros are lost; "00925" is stored as 925.
                record.PreparerZipCode = int.Parse(preparer.PINS.PhysicalAddress.Zip.Substring(0, 5));
                // The extension is taken from the formatted preparer zip, whose raw length decides
                // whether it is used at all.
                var preparerZip = EFileCommon.FormatZip(preparer.PINS.PhysicalAddress.Zip);
                // Because the extension is parsed as an integer, its padding is lost, so a "0042"
                // extension is stored as 42.
                record.PreparerZipCodeExtension = int.Parse(preparer.PINS.PhysicalAddress.Zip.Length > 5 ? preparerZip.Substring(5, preparerZip.Length - 5).PadLeft(4, '0') : "0000");
            }

            return record;
        }
    }
}
