/*
 * Builds a 480-6C electronic filing for one company and returns it as ASCII bytes. Handle loads
 * the company, its preparer and the application year, then adds two header records. It pages
 * through the company's forms that have a serial number but no e-file confirmation number, and
 * turns each form into a detail record through GetInformative4806Cs. If any form fails to convert,
 * it throws with the contractor names; otherwise it adds a 48030 summary record from
 * Get48030Record and a 4805 record, and writes everything with FileHelpers. Each form is stored
 * with the saga's BatchId, but the shared RavenDB session is saved only after the file has been
 * written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using AutoMapper;
using FileHelpers;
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
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas.Informative.CreateEfile
{
    /// <summary>
    /// A saga handler whose result is the finished file content; it works only through the document
    /// session and Bus queries.
    /// </summary>
    public class Informative4806C_CreateEFileSagaHandler : SagaHandler<Informative4806C_CreateEFileSaga, byte[]>
    {
        /// <summary>
        /// One session serves Handle and both builders: it loads the company and preparer, stores
        /// each converted form, and commits everything once in SaveChanges.
        /// </summary>
        private readonly IDocumentSession _session;
        /// <summary>
        /// Passed unchanged to both the PA header builder and the 4805 record builder.
        /// </summary>
        private const string FormType = "5";

        public Informative4806C_CreateEFileSagaHandler(IDocumentSession session)
        {
            _session = session;
            // The paging loop and the per-form Store calls can go past RavenDB's per-session
            // request limit, which throws when exceeded, so the limit is lifted for this handler.
            _session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
        }

        public override byte[] Handle(Informative4806C_CreateEFileSaga saga)
        {
            // Resolves the string document key that Load expects from the saga's CompanyId.
            var companyId = _session.GetStringId<Company>(saga.CompanyId);

            var company = _session.Load<Company>(companyId);
            var app = Bus.Query<Application>(new ApplicationQuery());
            // Fails before any query is run if the company has no preparer id, because every
            // header and summary record needs the preparer.
            if (string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Preparer))
            {
                throw new Exception("Missing Preparer Info");
            }

            var preparer = _session.Load<Preparer>(company.AnnualInformation.InformativeReturns.Preparer);

            // One-based page index for the search query; it goes up by one on each loop pass.
            var currentPage = 1;

            #region Collect Records

            Informative4806C_SearchQueryResult result;
            var records = new List<object>();
            // The engine chooses the fixed-width layout for each object by its runtime type, so
            // every object added to records must be one of these five structure types.
            var engine = new MultiRecordEngine(
                typeof(I4806CRecordStructure)
                , typeof(I480SURecordStructure)
                , typeof(I480PARecordStructure)
                , typeof(I4805_RecordStructure)
                , typeof(I48030_RecordStructure)
            );

            // The order of the records list is the order of lines in the file: SU, then PA, then
            // one line per form, then 48030, then 4805.
            records.Add(EFileCommon.GetI480SuRecord(company, preparer, saga.Resubmit));
            records.Add(EFileCommon.GetI480PaRecord(company, preparer, app.Year, FormType,saga.FileType));

            // Holds the amendment reason of the last form processed, whether or not that form was
            // amended, and feeds the 48030 and 4805 records.
            var amendedReason = string.Empty;


            //Informative 480-6C Records
            var contractorMissingData = new List<string>();
            // Fetches up to 1024 forms per page, filtered by the saga's DocumentType and ordered
            // by serial number.
            do
            {
                result = Bus.Query<Informative4806C_SearchQueryResult>(new Informative4806C_SearchQuery
                {
                    CompanyId = company.Id,

                    OnlyFormsWithSerialNumber = true,
                    OnlyFormsWithoutEFileConfirmationlNumber = true,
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


                // The empty check runs only on the first page. A later empty page, for example
                // after exactly 1024 forms, just ends the loop.
                if (currentPage == 1 && result.Total == 0)
                {
                    throw new Exception("UI_Informatives_Message_NoFormsToAddToFile");
                }

                foreach (var i4806C in result.Informative480)
                {
                    try
                    {
                        // Amended forms take the reason from the saga; other forms keep the reason
                        // they already have.
                        i4806C.AmendmentReason = i4806C.Amended ? saga.AmendmentReason : i4806C.AmendmentReason;

                        // Any exception thrown while building the record, such as int.Parse on a
                        // percentage, is caught below, and the form is neither stored nor given
                        // the BatchId.
                        records.Add(GetInformative4806Cs(
                            company
                            , i4806C
                            , i4806C.Contractor
                            , saga.RecordType
                            , app.Year,
                            saga.FileType));


                        amendedReason = i4806C.AmendmentReason;
                        i4806C.BatchId = saga.BatchId;
                        // Only queued in the session; nothing is written until SaveChanges, so the
                        // missing-data throw below leaves these changes uncommitted.
                        _session.Store(i4806C);
                    }
                    catch (Exception)
                    {
                        // Individuals are listed as "First Last" and any other contractor type by
                        // company name, so the user can find the failing form.
                        var contractorName = i4806C.Contractor.ContractorTypeId == ContractorType.Individual
                            ? string.Format("{0} {1}", i4806C.Contractor.FirstName, i4806C.Contractor.LastName)
                            : i4806C.Contractor.CompanyName;

                        contractorMissingData.Add(contractorName);
                    }
                }
                currentPage += 1;
            } while (result.Informative480.ToList().Count == 1024);

            if (contractorMissingData.Count > 0)
            {
                // Throws once with every failing contractor name gathered over all pages, instead
                // of stopping at the first failure.
                throw new W2MissingDataException(contractorMissingData, "UI_Informative_Message_MissingData");
            }

            // Added after all detail lines so that it carries the amendedReason left by the last
            // form.
            records.Add(Get48030Record(company, app.Year, saga.FileType, amendedReason, preparer));

            records.Add(EFileCommon.Get4805Records(company, app.Year, FormType, saga.FileType, amendedReason, InformativeType.I480_6C, preparer));

            var memStream = new MemoryStream();

            // .NET's ASCII encoding writes any non-ASCII character as '?'.
            var writer = new StreamWriter(memStream, Encoding.ASCII);

            engine.WriteStream(writer, records);
            // StreamWriter buffers its output; without this Flush, ToArray below would miss the
            // last records.
            writer.Flush();

            #endregion

            #region Update Records

            // Loads session entities for the ids in result, which is the page the loop fetched
            // last, keeps the amended ones and copies each one's AmendmentReason from the matching
            // query item before the single SaveChanges.
            var updatedRecords = _session.Load<Data.Entities.Informatives.Informative4806C>(result.Informative480.Select(i => i.Id)).Where(x => x.Amended).ToList();

            foreach (var record in updatedRecords)
            {
                record.AmendmentReason = result.Informative480.Find(x => x.Id == record.Id).AmendmentReason;
            }

            _session.SaveChanges();
            #endregion

            // ToArray copies the stream's content whatever its current position is, so no rewind
            // is needed.
            return memStream.ToArray();
        }

        /// <summary>
        /// Maps one form, its contractor, the company and the year onto a detail record. Every
        /// failure propagates to the caller's catch, which lists the contractor as having missing
        /// data.
        /// </summary>
        private I4806CRecordStructure GetInformative4806Cs(
            Company company
            , Data.Entities.Informatives.Informative4806C i4806C
            , Contractor contractor
            , string recordType
            , string year
            , string fileType)
        {
            // Replaces a null or whitespace AlternateId with an empty string on the contractor
            // object itself, so the Replace call and the alien check below never see null.
            contractor.AlternateId = string.IsNullOrWhiteSpace(contractor.AlternateId) ? string.Empty : contractor.AlternateId;
            var record = new I4806CRecordStructure();
            record.ControlNumber = i4806C.SerialNumber;
            record.DocumentType = recordType;
            record.TaxYear = year;
            record.PayerIdType = CompanyHelper.GetPayerIdType(company);
            record.WithholdingAgentEin = company.EIN;
            record.WithholdingAgentName = CompanyHelper.GetPayerName(company).ToEfileNoSpecialCharacterOrSymbol(30, true);

            // The company zip is formatted once and then split by two helpers into the zip and
            // extension fields.
            var tempPostalZip = EFileCommon.FormatZip(company.PostalAddress.Zip);
            record.WithholdingAgentPostalAddressLine1 = company.PostalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35, true);
            record.WithholdingAgentPostalAddressLine2 = company.PostalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35, true);
            // City and state have special characters replaced and are upper-cased, but are not cut
            // to a length here as the street lines are.
            record.WithholdingAgentPostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
            record.WithholdingAgentPostalState = company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper();
            record.WithholdingAgentPostalZip = EFileCommon.FormatPostalZip(tempPostalZip);
            record.WithholdingAgentPostalZipExt = EFileCommon.FormatPostalZipExt(tempPostalZip);
            record.PayerEmail = company.Email;
            record.PayerPhoneNumber = company.Phone;

            record.TypeIdPayee = CompanyHelper.GetTypeIdPayeeIncludingItinIdnCidn(contractor);
            record.BankAccountNo = contractor.BankAccountNo;

            //Check payee id type
            if (record.TypeIdPayee == 3)
            {
                record.PayeeSSN = contractor.AlternateId.Replace("-", "");
                record.PayeeId = string.Empty;
            }
            else
            {
                record.PayeeSSN = contractor.SSN;
                record.PayeeId = contractor.AlternateId;
            }

            // The original payee type and id come from a shared helper, which is also given the
            // file type.
            var originalPayee = InformativeCreateEFileCommon.GetOriginalPayee(i4806C, fileType);
            record.PayeeIdTypeOriginal = originalPayee.PayeeIdType;
            record.PayeeIdOriginal = originalPayee.PayeeId;

            record.PayeeName = CompanyHelper.GetPayeeName(contractor, i4806C.Contractor.ContractorTypeId);

            var tempContractorPostalZip = EFileCommon.FormatZip(contractor.PostalAddress.Zip);
            record.PayeePostalAddressLine1 = contractor.PostalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35, true);
            record.PayeePostalAddressLine2 = contractor.PostalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35, true);
            record.PayeePostalCity = contractor.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
            record.PayeePostalState = contractor.PostalAddress.State.ReplaceSpecialCharacters().ToUpper();
            record.PayeePostalZip = EFileCommon.FormatPostalZip(tempContractorPostalZip);
            record.PayeePostalZipExt = EFileCommon.FormatPostalZipExt(tempContractorPostalZip);

            // Each amount falls back to 0 when the form has no AmountPaid or AmountWithheld
            // section. Most categories fill a paid and withheld pair, but Act 48 is withheld only
            // and the last two are paid only.
            record.SalariesWagesCompensations = i4806C.Data.AmountPaid?.SalariesWagesCompensations ?? 0;
            record.WithheldSalariesWagesCompensations = i4806C.Data.AmountWithheld?.SalariesWagesCompensations ?? 0;

            record.SaleOfProperty = i4806C.Data.AmountPaid?.SaleOfProperty ?? 0;
            record.WithheldSaleOfProperty = i4806C.Data.AmountWithheld?.SaleOfProperty ?? 0;

            record.Royalties = i4806C.Data.AmountPaid?.Royalties ?? 0;
            record.WithheldRoyalties = i4806C.Data.AmountWithheld?.Royalties ?? 0;

            record.Interest = i4806C.Data.AmountPaid?.Interest ?? 0;
            record.WithheldInterest = i4806C.Data.AmountWithheld?.Interest ?? 0;

            record.Rents = i4806C.Data.AmountPaid?.Rents ?? 0;
            record.WithheldRents = i4806C.Data.AmountWithheld?.Rents ?? 0;

            record.PublicShows = i4806C.Data.AmountPaid?.PublicShows ?? 0;
            record.WithheldPublicShows = i4806C.Data.AmountWithheld?.PublicShows ?? 0;

            record.Others = i4806C.Data.AmountPaid?.Others ?? 0;
            record.WithheldOthers = i4806C.Data.AmountWithheld?.Others ?? 0;

            record.RoyaltiesGreater10Pct = i4806C.Data.AmountPaid?.RoyaltiesGreater10Pct ?? 0;
            record.WithheldRoyaltiesGreater10Pct = i4806C.Data.AmountWithheld?.RoyaltiesGreater10Pct ?? 0;

            record.CompensationPaidByIntlAsscFedSportTeam = i4806C.Data.AmountPaid?.CompensationPaidByIntlAsscFedSportTeam ?? 0;
            record.WithheldCompensationPaidByIntlAsscFedSportTeam = i4806C.Data.AmountWithheld?.CompensationPaidByIntlAsscFedSportTeam ?? 0;

            record.Dividends10 = i4806C.Data.AmountPaid?.Dividends10 ?? 0;
            record.WithheldDividends10 = i4806C.Data.AmountWithheld?.Dividends10 ?? 0;

            record.Dividends15 = i4806C.Data.AmountPaid?.Dividends15 ?? 0;
            record.WithheldDividends15 = i4806C.Data.AmountWithheld?.Dividends15 ?? 0;

            record.ServicesRenderedIndependentContractors = i4806C.Data.AmountPaid?.ServicesRenderedIndependentContractors ?? 0;
            record.WithheldServicesRenderedIndependentContractors = i4806C.Data.AmountWithheld?.ServicesRenderedIndependentContractors ?? 0;

            // The special-act dividend fields are read from the plain Dividends amounts.
            record.DividendsUnderSpecialAct = i4806C.Data.AmountPaid?.Dividends ?? 0;
            record.WithheldDividendsUnderSpecialAct = i4806C.Data.AmountWithheld?.Dividends ?? 0;

            record.WithheldProfesionalAndAdvisorAct48 = i4806C.Data.AmountWithheld?.ProfesionalAndAdvisorAct48 ?? 0;

            record.PaymentsForServicesRenderedOutsideOfPuertoRico = i4806C.Data.AmountPaid?.PaymentsForServicesRenderedOutsideOfPuertoRico ?? 0;
            record.OtherPaymentsNotSubjectWithholding = i4806C.Data.AmountPaid?.OtherPaymentsNotSubjectWithholding ?? 0;


            // "1" when the contractor has an AlternateId, otherwise empty. Because of the
            // normalization above, a whitespace-only id counts as empty.
            record.PayeeIsAlien = !string.IsNullOrEmpty(contractor.AlternateId) ? "1" : string.Empty;
            // The integer part is formatted as text and parsed back into an int, so text that
            // int.Parse cannot read throws and marks this contractor as missing data.
            record.DividendsPercent = int.Parse(string.Format("{0}", i4806C.Data.DividendsPercent.GetIntegerPart()));
            record.RoyaltiesPercent = int.Parse(string.Format("{0}", i4806C.Data.RoyaltiesPercent.GetIntegerPart()));
            // Name parts are filled only for individuals; for other contractor types these fields
            // keep their defaults.
            if (i4806C.Contractor.ContractorTypeId == ContractorType.Individual)
            {
                record.PayeeFirstName = contractor.FirstName.ToEfileNoSpecialCharacterOrSymbol();
                record.PayeeMiddleName = contractor.MiddleName.ToEfileNoSpecialCharacterOrSymbol();
                record.PayeeLastName = contractor.LastName.ToEfileNoSpecialCharacterOrSymbol();
                record.PayeeSecondLastName = contractor.SecondLastName.ToEfileNoSpecialCharacterOrSymbol();
            }
            // The original control number is written when the form is amended or the record type
            // is "X", and 0 otherwise.
            record.ControlNumberOfOriginal480s = i4806C.Amended || recordType == "X" ? i4806C.OriginalSerialNumber : 0;
            // A change reason is written only for amended forms whose record type is not "X"; an
            // empty reason becomes "Correcciones".
            if (recordType != "X" && i4806C.Amended)
            {
                record.ReasonForChange = string.IsNullOrEmpty(i4806C.AmendmentReason) ? "Correcciones"
                                                                                      : i4806C.AmendmentReason;
            }
            else
            {
                record.ReasonForChange = String.Empty;
            }
            return record;
        }

        /// <summary>
        /// Builds the single 48030 summary record from company data, a totals model and the
        /// preparer, and makes its own Bus queries for the figures.
        /// </summary>
        private I48030_RecordStructure Get48030Record(Company company, string year, string fileType, string amendedReason, Preparer preparer)
        {
            var record = new I48030_RecordStructure();

            // File type "O" gives document type "O"; every other value gives "A".
            record.DocumentType = fileType == "O" ? "O" : "A";
            // Only file type "A" carries the reason, so a file type other than "O" or "A" gets
            // document type "A" with an empty reason.
            record.ReasonForChange = fileType == "A" ? amendedReason : string.Empty;
            record.TaxYear = year;
            record.PayerIdType = CompanyHelper.GetPayerIdType(company);
            record.WithholdingAgentBusinessType = string.Format("{0}", company.IndustrialCodeId) ?? string.Empty;
            record.WithholdingAgentEin = company.EIN;
            record.WithholdingAgentName = CompanyHelper.GetPayerName(company).ToEfileNoSpecialCharacterOrSymbol(30, true);
            record.WithholdingAgentPhone = company.Phone;

            // The mailing and physical addresses are each formatted separately with the same zip
            // split as the detail records.
            string postalZip = EFileCommon.FormatZip(company.PostalAddress.Zip);
            record.WithholdingAgentPostalAddressLine1 = company.PostalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35, true);
            record.WithholdingAgentPostalAddressLine2 = company.PostalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35, true);
            record.WithholdingAgentPostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
            record.WithholdingAgentPostalState = company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper();
            record.WithholdingAgentPostalZip = EFileCommon.FormatPostalZip(postalZip);
            record.WithholdingAgentPostalZipExt = EFileCommon.FormatPostalZipExt(postalZip);

            string physicalZip = EFileCommon.FormatZip(company.PhysicalAddress.Zip);
            record.WithholdingAgentPhysicalAddressLine1 = company.PhysicalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35, true);
            record.WithholdingAgentPhysicalAddressLine2 = company.PhysicalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35, true);
            record.WithholdingAgentPhysicalCity = company.PhysicalAddress.City.ReplaceSpecialCharacters().ToUpper();
            record.WithholdingAgentPhysicalState = company.PhysicalAddress.State.ReplaceSpecialCharacters().ToUpper();
            record.WithholdingAgentPhysicalZip = EFileCommon.FormatPostalZip(physicalZip);
            record.WithholdingAgentPhysicalZipExt = EFileCommon.FormatPostalZipExt(physicalZip);
            record.WithholdingAgentEmail = company.Email;

            // A stored I480_30 for the company is treated as a manual form. When there is none,
            // the model is mapped from the summary reducer's results instead.
            var query = Bus.Query<I480_30>(new I480_30Query() { CompanyId = company.Id });

            var calculateInformative480_30 = new CalculateInformative480_30();

            var isManualForm = false;

            if (query == null)
            {
                query = InformativeMapping.Map30FromReducer(Bus.Query<Informative48030SummaryReducer.Result>(new Informative48030SummaryQuery() { CompanyId = company.Id }));
            }
            else
            {
                isManualForm = true;
            }

            // The source is mapped to I480_30NewModel with AutoMapper, and the totals are computed
            // with the manual flag, so both paths produce the same model shape.
            var model = calculateInformative480_30.CalculateTotals(Mapper.Map<I480_30NewModel>(query), isManualForm);

            // Part1 supplies the paid and withheld totals per category; Part2, from the January
            // entries onward, supplies the monthly amounts and their totals.
            record.SalariesWagesCompensationsAmountPaid = model.Part1.SalariesWagesCompensations.AmountPaid;
            record.SalariesWagesCompensationsTaxWithheld = model.Part1.SalariesWagesCompensations.TaxWithheld;

            record.ServicesRenderedIndependentContractorsAmountPaid = model.Part1.ServicesRenderedIndependentContractors.AmountPaid;
            record.ServicesRenderedIndependentContractorsTaxWithheld = model.Part1.ServicesRenderedIndependentContractors.TaxWithheld;

            record.CompensationPaidBySportTeamAmountPaid = model.Part1.CompensationPaidByIntlAsscFedSportTeam.AmountPaid;
            record.CompensationPaidBySportTeamTaxWithheld = model.Part1.CompensationPaidByIntlAsscFedSportTeam.TaxWithheld;

            record.SaleOfPropertyAmountPaid = model.Part1.SaleOfProperty.AmountPaid;
            record.SaleOfPropertyTaxWithheld = model.Part1.SaleOfProperty.TaxWithheld;

            record.DividendsAmountPaid = model.Part1.Dividends.AmountPaid;
            record.DividendsTaxWithheld = model.Part1.Dividends.TaxWithheld;

            record.RoyaltiesAmountPaid = model.Part1.Royalties.AmountPaid;
            record.RoyaltiesTaxWithheld = model.Part1.Royalties.TaxWithheld;

            record.RoyaltiesGreater10PctAmountPaid = model.Part1.RoyaltiesGreater10Pct.AmountPaid;
            record.RoyaltiesGreater10PctTaxWithheld = model.Part1.RoyaltiesGreater10Pct.TaxWithheld;

            record.Dividends10PrcAmountPaid = model.Part1.Dividends10.AmountPaid;
            record.Dividends10PrcTaxWithheld = model.Part1.Dividends10.TaxWithheld;

            record.Dividends15PrcAmountPaid = model.Part1.Dividends15.AmountPaid;
            record.Dividends15PrcTaxWithheld = model.Part1.Dividends15.TaxWithheld;

            record.InterestAmountPaid = model.Part1.Interest.AmountPaid;
            record.InterestTaxWithheld = model.Part1.Interest.TaxWithheld;

            record.RentsAmountPaid = model.Part1.Rents.AmountPaid;
            record.RentsTaxWithheld = model.Part1.Rents.TaxWithheld;

            record.PublicShowsAmountPaid = model.Part1.PublicShows.AmountPaid;
            record.PublicShowsTaxWithheld = model.Part1.PublicShows.TaxWithheld;

            record.OtherPaymentsAmountPaid = model.Part1.Others.AmountPaid;
            record.OtherPaymentsTaxWithheld = model.Part1.Others.TaxWithheld;

            record.TotalAmountPaid = model.Part1.Total.AmountPaid;
            record.TotalTaxWithheld = model.Part1.Total.TaxWithheld;

            record.DepositsAndTaxWithheldJanuaryAmountPaid = model.Part2.January.AmountPaid;
            record.DepositsAndTaxWithheldJanuaryTaxWithheld = model.Part2.January.TaxWithheld;

            record.DepositsAndTaxWithheldFebruaryAmountPaid = model.Part2.February.AmountPaid;
            record.DepositsAndTaxWithheldFebruaryTaxWithheld = model.Part2.February.TaxWithheld;

            record.DepositsAndTaxWithheldMarchAmountPaid = model.Part2.March.AmountPaid;
            record.DepositsAndTaxWithheldMarchTaxWithheld = model.Part2.March.TaxWithheld;

            record.DepositsAndTaxWithheldAprilAmountPaid = model.Part2.April.AmountPaid;
            record.DepositsAndTaxWithheldAprilTaxWithheld = model.Part2.April.TaxWithheld;

            record.DepositsAndTaxWithheldMayAmountPaid = model.Part2.May.AmountPaid;
            record.DepositsAndTaxWithheldMayTaxWithheld = model.Part2.May.TaxWithheld;

            record.DepositsAndTaxWithheldJuneAmountPaid = model.Part2.June.AmountPaid;
            record.DepositsAndTaxWithheldJuneTaxWithheld = model.Part2.June.TaxWithheld;

            record.DepositsAndTaxWithheldJulyAmountPaid = model.Part2.July.AmountPaid;
            record.DepositsAndTaxWithheldJulyTaxWithheld = model.Part2.July.TaxWithheld;

            record.DepositsAndTaxWithheldAugustAmountPaid = model.Part2.August.AmountPaid;
            record.DepositsAndTaxWithheldAugustTaxWithheld = model.Part2.August.TaxWithheld;

            record.DepositsAndTaxWithheldSeptemberAmountPaid = model.Part2.September.AmountPaid;
            record.DepositsAndTaxWithheldSeptemberTaxWithheld = model.Part2.September.TaxWithheld;

            record.DepositsAndTaxWithheldOctoberAmountPaid = model.Part2.October.AmountPaid;
            record.DepositsAndTaxWithheldOctoberTaxWithheld = model.Part2.October.TaxWithheld;

            record.DepositsAndTaxWithheldNovemberAmountPaid = model.Part2.November.AmountPaid;
            record.DepositsAndTaxWithheldNovemberTaxWithheld = model.Part2.November.TaxWithheld;

            record.DepositsAndTaxWithheldDecemberAmountPaid = model.Part2.December.AmountPaid;
            record.DepositsAndTaxWithheldDecemberTaxWithheld = model.Part2.December.TaxWithheld;

            record.TotalAmountPaidMonthly = model.Part2.Total.AmountPaid;

            record.PaymentsForServicesRenderedOutsideOfPuertoRico = model.Part1.PaymentsForServicesRenderedOutsideOfPuertoRico.AmountPaid;

            record.OtherPaymentsNotSubjectWithholding = model.Part1.OtherPaymentsNotSubjectWithholding.AmountPaid;

            record.TotalsTaxWithheld = model.Part2.Total.TaxWithheld;

            // Both deemed-dividend credit fields take the same Dividends106213 withheld amount.
            record.DividendsCreditForTaxOrDeemedDividends106211 = model.Part2.Dividends106213.TaxWithheld;

            record.DividendsCreditForTaxOrDeemedDividends106208 = model.Part2.Dividends106213.TaxWithheld;

            // Withheld tax after the credit, floored at zero: total 500 with credit 700 gives 0,
            // and total 700 with credit 500 gives 200.
            record.TotalsTaxWithheldAfterTheCreditForTaxOnDeemedDividends = (model.Part2.Total.TaxWithheld - model.Part2.Dividends106213.TaxWithheld) < 0
                ? 0
                : (model.Part2.Total.TaxWithheld - model.Part2.Dividends106213.TaxWithheld);

            record.ProfesionalAndAdvisorAct48Withheld = model.ProfesionalAndAdvisorAct48;

            record.DividendsCreditForTaxOrDeemedDividends106211 = model.Part2.Dividends106213.TaxWithheld;

            record.DividendsCreditForTaxOrDeemedDividends106208 = model.Part2.Dividends106213.TaxWithheld;

            record.TotalsTaxWithheldAfterTheCreditForTaxOnDeemedDividends = (model.Part2.Total.TaxWithheld - model.Part2.Dividends106213.TaxWithheld) < 0
                ? 0
                : (model.Part2.Total.TaxWithheld - model.Part2.Dividends106213.TaxWithheld);

            // Preparer fields are filled only when the company marks the return as prepared by a
            // paid specialist; otherwise they keep their defaults.
            record.SpecialistPaidForPreparation = company.AnnualInformation.InformativeReturns.SpecialistPaidForPreparation ? 1 : 0;

            if (record.SpecialistPaidForPreparation == 1)
            {
                record.SpecialistSelfEmployed = preparer.PreparerType == PreparerType.Individual ? 1 : 0;
                // A null registration number or "00000" is written as empty. Any other value is
                // left-padded to seven digits, so "12345" becomes "0012345".
                record.RegistrationNo = preparer.PINS.RegistrationNo == null || preparer.PINS.RegistrationNo == "00000" ? string.Empty : preparer.PINS.RegistrationNo.PadLeft(7, '0');
                record.PreparerCompanyName = preparer.CompleteName ?? string.Empty;
                record.PreparerFirstName = preparer.FirstName;
                record.PreparerMiddleName = preparer.MiddleName ?? string.Empty;
                // Only the first word of each last name is kept, so "Rivera Soto" gives "Rivera".
                record.PreparerLastName = preparer.LastName != null ? preparer.LastName.Split(' ').FirstOrDefault() : string.Empty;
                record.PreparerMotherMaidenLastName = preparer.SecondLastName != null ? preparer.SecondLastName.Split(' ').FirstOrDefault() : string.Empty;
                record.PreparerStreet1 = preparer.PINS.PhysicalAddress.Street;
                record.PreparerStreet2 = preparer.PINS.PhysicalAddress.Urbanization ?? string.Empty;
                record.PreparerTown = preparer.PINS.PhysicalAddress.City;
                record.PreparerState = preparer.PINS.PhysicalAddress.State;
                // Takes the first five characters of the formatted zip. This throws if they are
                // not numeric.
                string preparerZip = EFileCommon.FormatZip(preparer.PINS.PhysicalAddress.Zip);
                // A zip beginning "00936" becomes the integer 936, so leading zeros do not survive
                // in this field.
                record.PreparerZipCode = int.Parse(preparerZip.Substring(0,5));   
                // Characters after the fifth are left-padded to four and parsed, so "009361234"
                // gives 1234; a five-character zip gives 0.
                record.PreparerZipCodeExtension = int.Parse(preparerZip.Length > 5 ? preparerZip.Substring(5, preparerZip.Length - 5).PadLeft(4, '0') : "0000");
            }

            // The form count always comes from the summary reducer, even when the totals above
            // came from a manual form.
            var stats = Bus.Query<Informative48030SummaryReducer.Result>(new Informative48030SummaryQuery { CompanyId = company.Id });
            record.TotalForms = stats.TotalCount;

            return record;
        }
    }
}
