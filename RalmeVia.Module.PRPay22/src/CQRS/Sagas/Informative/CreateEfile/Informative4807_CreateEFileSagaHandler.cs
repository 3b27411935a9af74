/*
 * Builds the electronic informative-return file for one company's Informative4807 forms and
 * returns it as ASCII bytes. Handle loads the company, the preparer and the application year, then
 * writes the SU and PA records first. It pages through the qualifying forms 1024 at a time,
 * turning each one into a detail record through GetInformative4807s and stamping it with the
 * saga's batch id. Forms whose record cannot be built are gathered by contractor name and reported
 * together in one exception. Get4807B17Record then supplies the summary record, a 4805 record
 * closes the file, and session changes are saved only after the file has been written.
 */
using FileHelpers;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities;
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
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas.Informative.CreateEfile
{

    /// <summary>
    /// Saga handler whose result is the finished file as a byte array. One document session serves
    /// every load, store and the final save, so all changes made during a run are committed
    /// together.
    /// </summary>
    public class Informative4807_CreateEFileSagaHandler : SagaHandler<Informative4807_CreateEFileSaga, byte[]>
    {
        private readonly IDocumentSession _session;
        /// <summary>
        /// Form type code given to both the PA record and the 4805 record, so the two records
        /// describe the same form.
        /// </summary>
        private const string FormType = "4";
        public Informative4807_CreateEFileSagaHandler(IDocumentSession session)
        {
            _session = session;
            // RavenDB sessions throw once they pass a per-session request limit. Raising it to
            // int.MaxValue lets one run make as many queries and loads as the number of forms and
            // pages requires.
            _session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
        }

        public override byte[] Handle(Informative4807_CreateEFileSaga saga)
        {
            var companyId = _session.GetStringId<Company>(saga.CompanyId);
            var company = _session.Load<Company>(companyId);

            // The application's Year becomes the tax year of the PA, detail, B17 and 4805 records.
            var application = Bus.Query<Application>(new ApplicationQuery());
            // Checked before anything is built, because the preparer document is needed by the SU,
            // PA, B17 and 4805 records.
            if (string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Preparer)){
                throw new Exception("Missing Preparer Info");
            }

            var preparer = _session.Load<Preparer>(company.AnnualInformation.InformativeReturns.Preparer);

            var pageNumber = 1; // This Variable control the number of page being fetch
            Informative4807_SearchQueryResult informative480Result;


            // Records go into this list in the order the engine writes them: SU, PA, one detail
            // record per successful form in serial-number order, then B17 and 4805. The list holds
            // mixed record types, so it is typed as List<object>.
            List<object> informative4807Records = new List<object>();
            // FileHelpers chooses each record's layout from its runtime type. Every object added
            // to the list must therefore be one of these five types.
            var engine480 = new MultiRecordEngine(
                        typeof(I4807_RecordStructure),
                        typeof(I480SURecordStructure ),
                        typeof(I480PARecordStructure),
                        typeof(I4807B1_7_RecordStructure),
                        typeof(I4805_RecordStructure)
                    );

            informative4807Records.Add(EFileCommon.GetI480SuRecord(company, preparer, saga.Resubmit));
            informative4807Records.Add(EFileCommon.GetI480PaRecord(company, preparer, application.Year, FormType, saga.FileType));


            // Overwritten for each form that succeeds, so it ends up as the reason of the last
            // such form. That value is then handed to the B17 and 4805 records.
            var amendmentReason = string.Empty;
            var contractorsWithError = new List<string>();

            do
            {
                // Only forms that already have a serial number but no e-file confirmation number,
                // and that match the saga's document type, are fetched. Sorting by serial number
                // fixes the order of the detail records in the file.
                informative480Result = Bus.Query<Informative4807_SearchQueryResult>(new Informative4807_SearchQuery()
                {
                    CompanyId = company.Id,
                    OnlyFormsWithSerialNumber = true,
                    OnlyFormsWithoutEFileConfirmationlNumber = true,
                    FilterByDocumentType = true,
                    DocumentType = saga.DocumentType,
                    PagingModel = new InformativePagingModel()
                    {
                        currentPage = pageNumber,
                        orderBy = InformativeSortOptions.SerialNumber.ToString(),
                        status = "All",
                        pageSize = 1024
                    },
                    UntrackedCollection = true
                });

                // An empty result stops the run only on the first page. A later page that comes
                // back empty just ends the loop.
                if (pageNumber == 1 && informative480Result.Total == 0)
                {
                    throw new Exception("UI_Informatives_Message_NoFormsToAddToFile");
                }
                foreach (var i4807 in informative480Result.Informative480)
                {
                    try
                    {
                        // Amended forms take the reason given in the saga. Forms that are not
                        // amended keep whatever reason they already had.
                        i4807.AmendmentReason = i4807.Amended ? saga.AmendmentReason : i4807.AmendmentReason;
                        // The record is built before the form is changed or stored. A form that
                        // throws here adds no record to the file, gets no batch id and is not
                        // stored.
                        informative4807Records.AddRange(GetInformative4807s(company, i4807, i4807.Contractor, saga.RecordType, application.Year,saga.FileType));
                        i4807.BatchId = saga.BatchId;
                        // Store only queues the change in the RavenDB session. Nothing is written
                        // before SaveChanges at the end, so the missing-data exception below
                        // leaves every form unchanged in the database.
                        _session.Store(i4807);
                        amendmentReason = i4807.AmendmentReason;
                    }
                    catch (Exception)
                    {
                        // Any exception from building the record is caught here. It is turned into
                        // a display name: first and last name for individual contractors, company
                        // name for all others.
                        var contractorInErrorName = i4807.Contractor.ContractorTypeId == ContractorType.Individual
                            ? $"{i4807.Contractor.FirstName} {i4807.Contractor.LastName}"
                            : i4807.Contractor.CompanyName;
                        contractorsWithError.Add(contractorInErrorName);
                    }
                }
                // The loop continues only while a page comes back full. With 2048 forms, pages 1
                // and 2 each return 1024, page 3 returns 0, and the loop stops after a third
                // query.
                pageNumber++;
            }
             while (informative480Result.Informative480.ToList().Count == 1024);

            // All failing contractors are reported in a single exception, after every page has
            // been read. In that case neither the file nor the trailing records are produced.
            if (contractorsWithError.Count > 0)
            {
                throw new W2MissingDataException(contractorsWithError,"UI_Informative_Message_MissingData" );
            }

            // The B17 and 4805 records are added last and depend on amendmentReason. Because of
            // that, they can only be built once every form has been processed.
            informative4807Records.Add(Get4807B17Record(company, application.Year, saga.FileType, amendmentReason, preparer));
            informative4807Records.Add(EFileCommon.Get4805Records(company, application.Year, FormType, saga.FileType, amendmentReason, InformativeType.I480_7,preparer));

            var stream = new MemoryStream();
            // Encoding.ASCII writes any non-ASCII character as '?'. The Flush is needed because
            // StreamWriter buffers text, and without it ToArray could return a truncated file.
            var streamWriter = new StreamWriter(stream, Encoding.ASCII);
            engine480.WriteStream(streamWriter, informative4807Records);
            streamWriter.Flush();

            // The ids come from informative480Result, which at this point holds the last page
            // fetched. Among those forms, the amended ones reloaded from the session get the
            // amendment reason that was set on the query result copy.
            var informatives = _session.Load<Data.Entities.Informatives.Informative4807>(informative480Result.Informative480.Select(i => i.Id)).Where(x => x.Amended);
            foreach (var informative in informatives)
            {
                informative.AmendmentReason = informative480Result.Informative480.Find(x => x.Id == informative.Id).AmendmentReason;
            }
            // This single SaveChanges commits the batch ids, the amendment reasons and any other
            // changes stored during the loop.
            _session.SaveChanges();
            return stream.ToArray();
        }

        /// <summary>
        /// Returns a list holding exactly one detail record. Handle uses AddRange to put it into
        /// the file's record list. Any exception raised while reading the company, the contractor
        /// or the form data goes up to Handle, which records the contractor as having missing data.
        /// </summary>
        private List<object> GetInformative4807s(Company company, Data.Entities.Informatives.Informative4807 i4807,
            Contractor contractor, string recordType, string year, string fileType)
        {
            var informative4807Records = new List<object>(1);
            var record = new I4807_RecordStructure();
            record.ControlNumber = i4807.SerialNumber;
            record.DocumentType = recordType;
            record.TaxYear = year;
            record.PayerIdType = CompanyHelper.GetPayerIdType(company);
            record.WithholdingAgentEin = company.EIN;
            record.WithholdingAgentName = CompanyHelper.GetPayerName(company).ToEfileNoSpecialCharacterOrSymbol(30, true);
            record.WithholdingAgentPostalAddressLine1 = company.PostalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35, true);
            record.WithholdingAgentPostalAddressLine2 = company.PostalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35, true);
            record.WithholdingAgentPostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
            record.WithholdingAgentPostalState = company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper();
            record.WithholdingAgentEmail = company.Email;
            record.WithholdingAgentPhoneNumber = company.Phone;
            var postalZip = EFileCommon.FormatZip(company.PostalAddress.Zip);
            record.WithholdingAgentPostalZip = EFileCommon.FormatPostalZip(postalZip);
            record.WithholdingAgentPostalZipExt = EFileCommon.FormatPostalZipExt(postalZip);
            record.TypeIdPayee = CompanyHelper.GetTypeIdPayeeIncludingItinIdnCidn(contractor);
            // Payee type 3 takes its id from AlternateId with dashes removed, so "12-345" becomes
            // "12345". Every other type uses the contractor's SSN as stored.
            if (record.TypeIdPayee == 3)
            {
                record.PayeeSSN = contractor.AlternateId.Replace("-", "");
            }
            else
            {
                record.PayeeSSN = contractor.SSN;
            }
            // Types 4 and 5 also carry AlternateId, unchanged, as the foreign id. All other types
            // get an empty string.
            record.PayeeForeignID = (record.TypeIdPayee == 4 || record.TypeIdPayee == 5)  ? contractor.AlternateId : string.Empty;
            record.PayeeResidentType = ContractorHelper.GetRetirementPlansAndAnnuitiesTypeId(i4807.Contractor.RetirementPlansAndAnnuitiesTypeId);
            record.PayeeName =CompanyHelper.GetPayeeName(contractor,i4807.Contractor.ContractorTypeId);
            record.PayeePostalAddressLine1 = contractor.PostalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35, true);
            record.PayeePostalAddressLine2 = contractor.PostalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35, true);
            record.PayeePostalCity = contractor.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
            record.PayeePostalState = contractor.PostalAddress.State.ReplaceSpecialCharacters().ToUpper();

            var contractorPostalZip = EFileCommon.FormatZip(contractor.PostalAddress.Zip);
            record.PayeePostalZip = EFileCommon.FormatPostalZip(contractorPostalZip);
            record.PayeePostalZipExt = EFileCommon.FormatPostalZipExt(contractorPostalZip);

            // Missing form data or missing amount groups become an empty account number and zero
            // amounts. This lets a form with no data still produce a record.
            record.IraAccountNo = i4807.Data?.IRANumber ?? string.Empty;
            record.TotalBalanceBeginningYear = i4807.Data?.Amount?.TotalBalanceBeginningYear ?? 0;
            record.ContributionsTaxableYear = i4807.Data?.Amount?.ContributionsTaxableYear ?? 0;
            record.RolloverContributions = i4807.Data?.Amount?.RolloverContributions ?? 0;
            record.RolloverWithdrawals = i4807.Data?.Amount?.RolloverWithdrawals ?? 0;
            record.RefundExcessContributions = i4807.Data?.Amount?.RefundExcessContributions ?? 0;
            record.PenaltyWithheld = i4807.Data?.Amount?.PenaltyWithheld ?? 0;
            record.TaxWithheldFromInterest = i4807.Data?.Amount?.TaxWithheldFromInterest ?? 0;
            record.TaxWithheldIncomeFromSourcesWithinPuertoRico = i4807.Data?.Amount?.TaxWithheldIncomeFromSourcesWithinPuertoRico ?? 0;
            record.TaxWithheldIncomeFromGovernmentPensioners =
                i4807.Data?.Amount?.TaxWithheldIncomeFromGovernmentPensioners ?? 0;
            record.TaxWithheldSourceNonResidents = i4807.Data?.Amount?.TaxWithheldSourceNonResidents ?? 0;
            record.Contributions = i4807.Data?.Distributions?.Contributions ?? 0;
            record.VoluntaryContributions = i4807.Data?.Distributions?.VoluntaryContributions ?? 0;
            record.ExemptInterest = i4807.Data?.Distributions?.ExemptInterest ?? 0;
            record.InterestFinancialInstitution = i4807.Data?.Distributions?.InterestFinancialInstitution ?? 0;
            record.IncomeWithinPR = i4807.Data?.Distributions?.IncomeWithinPR ?? 0;
            record.OtherIncome = i4807.Data?.Distributions?.OtherIncome ?? 0;
            record.GovernmentPensionersContributions = i4807.Data?.Distributions?.GovernmentPensioners?.Contributions ?? 0;
            record.ElegibleInterest = i4807.Data?.Distributions?.GovernmentPensioners?.ElegibleInterest ?? 0;
            record.GovernmentPensionersOtherIncome = i4807.Data?.Distributions?.GovernmentPensioners?.OtherIncome ?? 0;
            record.GovernmentPensionersTotal = i4807.Data?.Distributions?.GovernmentPensioners?.Subtotal ?? 0;
            record.Prepaid10PctSection1081_06 = i4807.Data?.Distributions?.Prepaid10PctSection1081_06 ?? 0;
            record.TaxWithheldEconomicEmergency = i4807.Data?.Amount?.TaxWithheldEconomicEmergency ?? 0;
            record.EconomicEmergencyTaxableAmount = i4807.Data?.Distributions?.EconomicEmergency?.TaxableAmount ?? 0;
            record.EconomicEmergencyExemptAmount = i4807.Data?.Distributions?.EconomicEmergency?.ExemptAmount ?? 0;
            record.EconomicEmergencyExemptInterest = i4807.Data?.Distributions?.EconomicEmergency?.ExemptInterest ?? 0;
            record.EconomicEmergencyTotal = i4807.Data?.Distributions?.EconomicEmergency?.Subtotal ?? 0;

            // The three checks run in sequence, and a later one overwrites an earlier one.
            // Contributions only gives "C"; contributions plus a positive distribution total gives
            // "D"; a distribution total with none of the four contribution amounts gives "B". With
            // neither, the field keeps its default. A null amount compares as not greater than
            // zero.
            if (i4807.Data?.Amount?.ContributionsTaxableYear > 0 ||
                i4807.Data?.Amount?.RolloverContributions > 0 ||
                i4807.Data?.Amount?.RolloverWithdrawals > 0 ||
                i4807.Data?.Amount?.RefundExcessContributions > 0)
            {
                record.TypeOfFinancial = "C";
            }

            // This reads the Total stored on the form, before the Total is recomputed further
            // down.
            if (i4807.Data?.Distributions?.Total > 0)
            {
                record.TypeOfFinancial = "D";
            }

            if (!(i4807.Data?.Amount?.ContributionsTaxableYear > 0) &&
                !(i4807.Data?.Amount?.RolloverContributions > 0) &&
                !(i4807.Data?.Amount?.RolloverWithdrawals > 0) &&
                !(i4807.Data?.Amount?.RefundExcessContributions > 0)
                && i4807.Data.Distributions?.Total > 0)
            {
                record.TypeOfFinancial = "B";
            }
            
            // A form without distributions gets a new, empty distributions object. Total is
            // rebuilt from its parts, including both subtotals and the three prepaid amounts,
            // rounded to two decimals. For example, contributions of 100 plus other income of
            // 50.25 give 150.25.
            var distributions = i4807.Data?.Distributions ?? new I480_7Distributions();
            distributions.Total = (distributions.Contributions+
                distributions.VoluntaryContributions +
                distributions.ExemptInterest +
                distributions.InterestFinancialInstitution +
                distributions.OtherIncome +
                distributions.IncomeWithinPR +
                distributions.GovernmentPensioners.Subtotal +
                distributions.Prepaid5PctSection1081_06 +
                distributions.Prepaid10PctSection1081_06 +
                distributions.Prepaid8PctSection1023_23 +
                distributions.EconomicEmergency.Subtotal).RoundAway(2);

            record.Total = distributions.Total;
            record.Prepaid5PctSection1081_06 = distributions.Prepaid5PctSection1081_06;
            // Separate name parts are filled only for individual contractors. Other payees rely on
            // PayeeName alone.
            if (contractor.ContractorTypeId == ContractorType.Individual)
            {
                record.PayeeFirstName = contractor.FirstName.ToEfileNoSpecialCharacterOrSymbol(0, false);
                record.PayeeMiddleName = contractor.MiddleName.ToEfileNoSpecialCharacterOrSymbol(0, false);
                record.PayeeLastName = contractor.LastName.ToEfileNoSpecialCharacterOrSymbol(0, false);
                record.PayeeSecondLastName = contractor.SecondLastName.ToEfileNoSpecialCharacterOrSymbol(0, false);
            }

            // Original payee id type and id come from the shared helper and depend on the file
            // type.
            var originalControlNumber = InformativeCreateEFileCommon.GetOriginalPayee(i4807,fileType);
            record.PayeeIdTypeOriginal = originalControlNumber.PayeeIdType;
            record.PayeeIdOriginal = originalControlNumber.PayeeId;

            record.Prepaid8PctSection1023_23 = distributions.Prepaid8PctSection1023_23;
            record.FirstPrincipalResidence = (i4807.Data.FirstPrincipalResidence) ? "1" : "0";
            // The original form's serial number is written for amended forms and for record type
            // "X". Every other case gets 0.
            record.ControlNumberOfOriginal480s = i4807.Amended  || recordType == "X"  ? i4807.OriginalSerialNumber : 0;

            // A reason for change is written only for amended forms whose record type is not "X".
            // If the form has no reason, "Correcciones" is used instead.
            if (recordType != "X" && i4807.Amended )
            {
                record.ReasonForChange = string.IsNullOrEmpty(i4807.AmendmentReason) ? "Correcciones" : i4807.AmendmentReason;
            }
            else
            {
                record.ReasonForChange = string.Empty;
            }

            informative4807Records.Add(record);
            return informative4807Records;
        }
        
        /// <summary>
        /// Builds the single summary record for the whole company. It combines company and preparer
        /// details with totals that come from a stored summary or, failing that, from the summary
        /// reducer.
        /// </summary>
        private I4807B1_7_RecordStructure Get4807B17Record(Company company, string year, string fileType, string amendedReason,Preparer preparer)
        {
            var informative7B1Record = new I4807B1_7_RecordStructure();
            // Only file type "O" gives document type "O"; every other file type gives "A". The
            // reason for change, however, is filled only for "A", so another file type gets "A"
            // with an empty reason.
            informative7B1Record.DocumentType = (fileType == "O") ? "O" : "A";
            informative7B1Record.ReasonForChange = (fileType == "A") ? amendedReason : string.Empty;
            informative7B1Record.TaxYear = year;
            informative7B1Record.PayerIdType = CompanyHelper.GetPayerIdType(company);
            informative7B1Record.WithholdingAgentBusinessType = company.IndustrialCodeId?.ToString() ?? string.Empty;
            informative7B1Record.WithholdingAgentEin = company.EIN;
            informative7B1Record.WithholdingAgentName = CompanyHelper.GetPayerName(company).ToEfileNoSpecialCharacterOrSymbol(30, true);
            informative7B1Record.WithholdingAgentBusinessName = CompanyHelper.GetBusinessName(company);
            informative7B1Record.WithholdingAgentPhone = company.Phone;
            // This zip comes from the postal address and feeds the postal zip fields. The physical
            // address fields use their own zip, formatted further down.
            var phyisicalZip = EFileCommon.FormatZip(company.PostalAddress.Zip);
            informative7B1Record.WithholdingAgentPostalAddressLine1 = company.PostalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35, true);
            informative7B1Record.WithholdingAgentPostalAddressLine2 = company.PostalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35, true);
            informative7B1Record.WithholdingAgentPostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
            informative7B1Record.WithholdingAgentPostalState = company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper();
            informative7B1Record.WithholdingAgentPostalZip = EFileCommon.FormatPostalZip(phyisicalZip);
            informative7B1Record.WithholdingAgentPostalZipExt = EFileCommon.FormatPostalZipExt(phyisicalZip);
            var phyisicalZipStr = EFileCommon.FormatZip(company.PhysicalAddress.Zip);
            informative7B1Record.WithholdingAgentPhysicalAddressLine1 = company.PhysicalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35, true);
            informative7B1Record.WithholdingAgentPhysicalAddressLine2 = company.PhysicalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35, true);
            informative7B1Record.WithholdingAgentPhysicalCity = company.PhysicalAddress.City.ReplaceSpecialCharacters().ToUpper();
            informative7B1Record.WithholdingAgentPhysicalState = company.PhysicalAddress.State.ReplaceSpecialCharacters().ToUpper();
            informative7B1Record.WithholdingAgentPhysicalZip = EFileCommon.FormatPostalZip(phyisicalZipStr);
            informative7B1Record.WithholdingAgentPhysicalZipExt = EFileCommon.FormatPostalZipExt(phyisicalZipStr);
            informative7B1Record.WithholdingAgentEmail = company.Email;
            // A stored summary for the company is used when one exists. When none exists, the
            // summary is mapped from the reducer's result. Either way, it goes through
            // CalculateTotals before any amount is copied.
            var informative4807B17 = Bus.Query<I480_7B17>(new I480_7B17Query(){CompanyId = company.Id});

            var calculator = new CalculateInformative4807B17();
            if (informative4807B17 == null)
            {
                informative4807B17 = InformativeMapping.Map7B17FromReducer(Bus.Query<Informative4807B17SummaryReducer.Result>(new Informative4807B17SummaryQuery { CompanyId = company.Id }));
            }

            var informative7B17 = calculator.CalculateTotals(AutoMapper.Mapper.Map<I480_7B17NewModel>(informative4807B17));

            informative7B1Record.Interests17Prc = informative7B17.Interests17Prc;
            informative7B1Record.IncomeFromSourcesWithingPr17Prc = informative7B17.IncomeFromSourcesWithingPr17Prc;
            informative7B1Record.IncomeFromGovermentPensioners = informative7B17.IncomeFromGovermentPensioners;
            informative7B1Record.IncomeFromEligibleDistributionsReasonExtremeEconomicEmergency = informative7B17.IncomeFromEligibleDistributionsReasonExtremeEconomicEmergency;
            informative7B1Record.Nonresidents = informative7B17.Nonresidents;
            informative7B1Record.PenaltyWithheld = informative7B17.PenaltyWithheld;
            informative7B1Record.Total = informative7B17.Total;
            informative7B1Record.January = informative7B17.Part3.January;
            informative7B1Record.February = informative7B17.Part3.February;
            informative7B1Record.March = informative7B17.Part3.March;
            informative7B1Record.April = informative7B17.Part3.April;
            informative7B1Record.May = informative7B17.Part3.May;
            informative7B1Record.June = informative7B17.Part3.June;
            informative7B1Record.July = informative7B17.Part3.July;
            informative7B1Record.August = informative7B17.Part3.August;
            informative7B1Record.September = informative7B17.Part3.September;
            informative7B1Record.October = informative7B17.Part3.October;
            informative7B1Record.November = informative7B17.Part3.November;
            informative7B1Record.December = informative7B17.Part3.December;
            informative7B1Record.MonthTotal = informative7B17.Part3.Total;
            // Preparer details are written only when a paid specialist prepared the return.
            // Otherwise those fields keep their defaults.
            informative7B1Record.SpecialistPaidForPreparation = company.AnnualInformation.InformativeReturns.SpecialistPaidForPreparation
                                                                    ? 1
                                                                    : 0;
            if (informative7B1Record.SpecialistPaidForPreparation == 1)
            {
                informative7B1Record.SpecialistSelfEmployed = (preparer.PreparerType == PreparerType.SelfEmployed) ? 1 : 0;
                // A null or "00000" registration number is written as empty. Any other value is
                // left-padded with zeros to 7 characters, so "1234" becomes "0001234".
                informative7B1Record.RegistrationNo = preparer.PINS.RegistrationNo == null || preparer.PINS.RegistrationNo == "00000"
                    ? string.Empty
                    : preparer.PINS.RegistrationNo.PadLeft(7, '0');
                informative7B1Record.PreparerCompanyName = preparer.CompleteName ?? string.Empty;
                informative7B1Record.PreparerFirstName = preparer.FirstName;
                informative7B1Record.PreparerMiddleName = preparer.MiddleName ?? string.Empty;
                // LastName is split on spaces: the first word becomes the last name and the second
                // word the mother's maiden name. For "A B C" that gives "A" and "B", and "C" is
                // dropped.
                informative7B1Record.PreparerLastName = preparer.LastName != null ? preparer.LastName.Split(' ').FirstOrDefault() : string.Empty;
                informative7B1Record.PreparerMotherMaidenLastName = (preparer.LastName != null && preparer.LastName.Contains(' ')) ? preparer.LastName.Split(' ')[1] : string.Empty;
                informative7B1Record.PreparerStreet1 = preparer.PINS.PhysicalAddress.Street;
                informative7B1Record.PreparerStreet2 = preparer.PINS.PhysicalAddress.Urbanization ?? string.Empty;
                informative7B1Record.PreparerTown = preparer.PINS.PhysicalAddress.City;
                informative7B1Record.PreparerState = preparer.PINS.PhysicalAddress.State;
                // The extension is whatever follows the first 5 characters of the formatted zip,
                // padded to 4 digits, or 0000 when there is none.
                var preparerZip = EFileCommon.FormatZip(preparer.PINS.PhysicalAddress.Zip);
                // int.Parse drops leading zeros, so "00901" is stored as 901. Substring throws if
                // the formatted zip has fewer than 5 characters.
                informative7B1Record.PreparerZipCode = int.Parse(preparerZip.Substring(0, 5));
                informative7B1Record.PreparerZipCodeExtension = int.Parse(preparerZip.Length > 5 ? preparerZip.Substring(5, preparerZip.Length - 5).PadLeft(4, '0') : "0000");
            }

            // TotalForms comes from the reducer's count for the whole company. It is not the
            // number of detail records Handle gathered for this file.
            var reducer = Bus.Query<Informative4807B17SummaryReducer.Result>(new Informative4807B17SummaryQuery() { CompanyId = company.Id });
            informative7B1Record.TotalForms = reducer.TotalCount;

            return informative7B1Record;
        }
    }
}
