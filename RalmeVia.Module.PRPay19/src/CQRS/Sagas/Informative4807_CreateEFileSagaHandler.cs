/*
 * Produces the bytes of an ASCII fixed-width e-file for the 480.7 informative forms of one
 * company, written with the FileHelpers MultiRecordEngine. The handler loads the company, the
 * application and the company's preparer, and adds two header records. It then pages through the
 * company's forms that have a serial number but no e-file confirmation number, turning each one
 * into a detail record through GetInformative4807s. Get4807B17Record and the shared 4805 builder
 * then add two trailing records. The single records list is written in the order the records were
 * added, and any form that fails to convert aborts the whole file after every form has been tried.
 */
namespace RalmeVia.Module.PRPay19.CQRS.Sagas
{
    using AutoMapper;
    using CQRS.Queries;
    using Data.Entities;
    using Data.Entities.Informatives;
    using Data.Entities.PaymentTypes;
    using Data.Enums;
    using Data.FileStructure.Informatives;
    using Data.Reducers;
    using FileHelpers;
    using Infrastructure;
    using Infrastructure.Calculations;
    using Infrastructure.Helpers;
    using Mappings;
    using Models.I480;
    using RalmeVia.Data;
    using Raven.Client;
    using simplyCQRS;
    using simplyCQRS.Saga;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using Utils.Exceptions;
    using Utils.Extensions;

    /// <summary>
    /// Handles the saga on the bus and returns the finished file as a byte array, or throws before
    /// writing anything.
    /// </summary>
    public class Informative4807_CreateEFileSagaHandler : SagaHandler<Informative4807_CreateEFileSaga, byte[]>
    {
        private readonly IDocumentSession _session;
        /// <summary>
        /// Passed unchanged to both the PA header builder and the 4805 builder, so those two
        /// records always carry the same form type.
        /// </summary>
        private const string FormType = "4";

        public Informative4807_CreateEFileSagaHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override byte[] Handle(Informative4807_CreateEFileSaga saga)
        {
            // The saga carries the company id in a form that must first be turned into the
            // document-store id before Load can find the company.
            string companyRavenId = _session.GetStringId<Company>(saga.CompanyId);
            var company = _session.Load<Company>(companyRavenId);
            // The application's Year becomes the tax year of every record in the file.
            var application = Bus.Query<Application>(new ApplicationQuery());

            // The SU and PA headers both need the preparer document, so the run stops here when no
            // preparer id is set rather than loading with an empty id.
            if (string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Preparer))
            {
                throw new Exception("Missing Preparer Info");
            }

            var preparer = _session.Load<Preparer>(company.AnnualInformation.InformativeReturns.Preparer);

            // Pages are 1-based and the counter goes up by one after each page has been processed.
            var currentPage = 1;

            Informative4807_SearchQueryResult queryResult;
            var records = new List<object>();
            // The engine can write only these five record types, so every object added to records
            // must be an instance of one of them.
            var fileHelperEngine = new MultiRecordEngine(
                typeof (I4807_RecordStructure),
                typeof (I480SURecordStructure),
                typeof (I480PARecordStructure),
                typeof (I4807B1_7_RecordStructure),
                typeof(I4805_RecordStructure));


            // The headers go in first because the list order is the line order of the file.
            records.Add(EFileCommon.GetI480SuRecord(company, preparer, saga.Resubmit));
            records.Add(EFileCommon.GetI480PaRecord(company, preparer, application.Year, FormType, saga.FileType));


            // Ends up holding the AmendmentReason of the last form that converted without error,
            // and that value goes into both trailing records.
            var amendedReason = string.Empty;
            var missingDataContractors = new List<string>();

            do
            {

                 // Pages are ordered by serial number in pages of 1024, so the detail records come
                 // out in serial-number order across pages.
                 queryResult = Bus.Query<Informative4807_SearchQueryResult>(new Informative4807_SearchQuery()
                 {
                     CompanyId = company.Id,
                     OnlyFormsWithSerialNumber = true,
                     OnlyFormsWithoutEFileConfirmationlNumber = true,
                     FilterByDocumentType = true,
                     DocumentType = saga.DocumentType,
                     PagingModel = new InformativePagingModel()
                     {
                         currentPage = currentPage,
                         orderBy = nameof(InformativeSortOptions.SerialNumber),
                         status = "All",
                         pageSize = 1024
                     }
                 });

                 // A Total of zero stops the run with a message resource key instead of producing
                 // a file that has headers but no detail records.
                 if (queryResult.Total == 0)
                 {
                     throw new Exception("UI_Informatives_Message_NoFormsToAddToFile");
                 }

                foreach (Informative4807 i4807 in queryResult.Informative4807)
                {
                    try
                    {
                        // Only amended forms take the reason supplied with the saga, and other
                        // forms keep whatever reason they already had.
                        i4807.AmendmentReason = (i4807.Amended) ? saga.AmendmentReason : i4807.AmendmentReason;
                        // The record is added only after GetInformative4807s returns, so a form
                        // that throws adds nothing and does not get the batch id.
                        records.AddRange(GetInformative4807s(company, i4807, i4807.Contractor, saga.RecordType, application.Year));
                        // The batch id is set on the loaded form object and is not set for forms
                        // that failed.
                        i4807.BatchId = saga.BatchId;
                        amendedReason = i4807.AmendmentReason;
                    }
                    catch (Exception)
                    {
                        // Any exception counts as missing data. The contractor is named by first
                        // and last name when it is an individual, and by company name otherwise.
                        var contractorName = (i4807.Contractor.ContractorTypeId == ContractorType.Individual) ? $"{i4807.Contractor.FirstName} {i4807.Contractor.LastName}" : i4807.Contractor.CompanyName;
                        missingDataContractors.Add(contractorName);
                    }
	            }

                currentPage++;

            } while (queryResult.Informative4807.ToList().Count == 1024);
            
            // Because failures are only collected inside the loop, this one exception lists every
            // failing contractor from all pages together, and no bytes are returned.
            if (missingDataContractors.Count > 0)
            {
                throw new W2MissingDataException(missingDataContractors, "UI_Informative_Message_MissingData");
            }

            // The summary record and the 4805 record are added after all detail records, so they
            // close the file.
            records.Add(Get4807B17Record(company, application.Year, saga.FileType, amendedReason));
            records.Add(EFileCommon.Get4805Records(company, application.Year, FormType, saga.FileType, amendedReason, InformativeType.I480_7));


            // The writer buffers its output, so Flush must run before ToArray or the end of the
            // file would be missing from the returned bytes.
            var stream = new MemoryStream();
            var writer = new StreamWriter(stream, Encoding.ASCII);
            fileHelperEngine.WriteStream(writer, records);
            writer.Flush();

            return stream.ToArray();
        }

        /// <summary>
        /// Builds the single detail record for one form. It is returned in a list so the caller can
        /// AddRange it, and it throws on any null it reaches outside the null-guarded form data.
        /// </summary>
        private List<object> GetInformative4807s(Company company, Informative4807 i4807, Contractor contractor, string recordType, string year)
        {
            var records = new List<object>(1);

            // Form data, Amount and Distributions may each be missing, and every amount then falls
            // back to zero and the IRA number to an empty string.
            var minRecord = new I4807_RecordStructure
            {
                ControlNumber = i4807.SerialNumber,
                DocumentType = recordType,
                TaxYear = year,
                PayerIdType = CompanyHelper.GetPayerIdType(company),
                WithholdingAgentEin = company.EIN,
                WithholdingAgentName = CompanyHelper.GetPayerName(company).ToEfileNoSpecialCharacterOrSymbol(30, true),
                WithholdingAgentPostalAddressLine1 = company.PostalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35, true),
                WithholdingAgentPostalAddressLine2 = company.PostalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35, true),
                WithholdingAgentPostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper(),
                WithholdingAgentPostalState = company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper(),
                WithholdingAgentPostalZip = EFileCommon.FormatPostalZip(EFileCommon.FormatZip(company.PostalAddress.Zip)),
                WithholdingAgentPostalZipExt = EFileCommon.FormatPostalZipExt(EFileCommon.FormatZip(company.PostalAddress.Zip)),
                TypeIdPayee = CompanyHelper.GetTypeIdPayee(contractor.ContractorTypeId),
                PayeeName = CompanyHelper.GetPayeeName(contractor, i4807.Contractor.ContractorTypeId),
                PayeeSSN = contractor.SSN,
                PayeePostalAddressLine1 = contractor.PostalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35, true),
                PayeePostalAddressLine2 = contractor.PostalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35, true),
                PayeePostalCity = contractor.PostalAddress.City.ReplaceSpecialCharacters().ToUpper(),
                PayeePostalState = contractor.PostalAddress.State.ReplaceSpecialCharacters().ToUpper(),
                PayeePostalZip = EFileCommon.FormatPostalZip(EFileCommon.FormatZip(contractor.PostalAddress.Zip)),
                PayeePostalZipExt = EFileCommon.FormatPostalZipExt(EFileCommon.FormatZip(contractor.PostalAddress.Zip)),
                IraAccountNo = i4807.Data?.IRANumber ?? string.Empty,
                TotalBalanceBeginningYear = i4807.Data?.Amount?.TotalBalanceBeginningYear ?? decimal.Zero,
                ContributionsTaxableYear = i4807.Data?.Amount?.ContributionsTaxableYear ?? decimal.Zero,
                RolloverContributions = i4807.Data?.Amount?.RolloverContributions ?? decimal.Zero,
                RolloverWithdrawals = i4807.Data?.Amount?.RolloverWithdrawals ?? decimal.Zero,
                RefundExcessContributions = i4807.Data?.Amount?.RefundExcessContributions ?? decimal.Zero,
                PenaltyWithheld = i4807.Data?.Amount?.PenaltyWithheld ?? decimal.Zero,
                TaxWithheldFromInterest = i4807.Data?.Amount?.TaxWithheldFromInterest ?? decimal.Zero,
                TaxWithheldIncomeFromSourcesWithinPuertoRico = i4807.Data?.Amount?.TaxWithheldIncomeFromSourcesWithinPuertoRico ?? decimal.Zero,
                TaxWithheldIncomeFromGovernmentPensioners = i4807.Data?.Amount?.TaxWithheldIncomeFromGovernmentPensioners ?? decimal.Zero,
                TaxWithheldSourceNonResidents = i4807.Data?.Amount?.TaxWithheldSourceNonResidents ?? decimal.Zero,
                Contributions = i4807.Data?.Distributions?.Contributions ?? decimal.Zero,
                VoluntaryContributions = i4807.Data?.Distributions?.VoluntaryContributions ?? decimal.Zero,
                ExemptInterest = i4807.Data?.Distributions?.ExemptInterest ?? decimal.Zero,
                InterestFinancialInstitution = i4807.Data?.Distributions?.InterestFinancialInstitution ?? decimal.Zero,
                IncomeWithinPR = i4807.Data?.Distributions?.IncomeWithinPR ?? decimal.Zero,
                OtherIncome = i4807.Data?.Distributions?.OtherIncome ?? decimal.Zero,
                GovernmentPensionersContributions = i4807.Data?.Distributions?.GovernmentPensioners?.Contributions ?? decimal.Zero,
                ElegibleInterest = i4807.Data?.Distributions?.GovernmentPensioners?.ElegibleInterest ?? decimal.Zero,
                GovernmentPensionersOtherIncome = i4807.Data?.Distributions?.GovernmentPensioners?.OtherIncome ?? decimal.Zero,
                GovernmentPensionersTotal = i4807.Data?.Distributions?.GovernmentPensioners?.Subtotal ?? decimal.Zero,
                Prepaid10PctSection1081_06 = i4807.Data?.Distributions?.Prepaid10PctSection1081_06 ?? decimal.Zero,
                TaxWithheldEconomicEmergency = i4807.Data?.Amount?.TaxWithheldEconomicEmergency ?? decimal.Zero,
                EconomicEmergencyTaxableAmount = i4807.Data?.Distributions?.EconomicEmergency?.TaxableAmount ?? decimal.Zero,
                EconomicEmergencyExemptAmount = i4807.Data?.Distributions?.EconomicEmergency?.ExemptAmount ?? decimal.Zero,
                EconomicEmergencyExemptInterest = i4807.Data?.Distributions?.EconomicEmergency?.ExemptInterest ?? decimal.Zero,
                EconomicEmergencyTotal = i4807.Data?.Distributions?.EconomicEmergency?.Subtotal ?? decimal.Zero
            };

            // TypeOfFinancial is chosen by three checks that run in order, each one overwriting
            // the last. Any positive Amount field gives "C", any positive distribution field gives
            // "D", and both together give "B". For example, RolloverContributions 100 with
            // Contributions 50 goes C, then D, then B. A null value compares as false, and with
            // nothing positive the field keeps its default.
            if (i4807.Data?.Amount?.ContributionsTaxableYear > 0 || i4807.Data?.Amount?.RolloverContributions > 0 || i4807.Data?.Amount?.RolloverWithdrawals > 0 || i4807.Data?.Amount?.RefundExcessContributions > 0)
            {
                minRecord.TypeOfFinancial = "C";
            }

            // This list also checks the 5% and 8% prepaid amounts, which are not set in the
            // initializer above but are copied onto the record further down.
            if (i4807.Data?.Distributions?.Contributions > 0 || i4807.Data?.Distributions?.VoluntaryContributions > 0 || i4807.Data?.Distributions?.ExemptInterest > 0 ||
                i4807.Data?.Distributions?.InterestFinancialInstitution > 0 || i4807.Data?.Distributions?.IncomeWithinPR > 0 || i4807.Data?.Distributions?.OtherIncome > 0 ||
                i4807.Data?.Distributions?.GovernmentPensioners?.Contributions > 0 || i4807.Data?.Distributions?.GovernmentPensioners?.ElegibleInterest > 0 ||
                i4807.Data?.Distributions?.GovernmentPensioners?.OtherIncome > 0 || i4807.Data?.Distributions?.Prepaid10PctSection1081_06 > 0 || i4807.Data?.Distributions?.Prepaid5PctSection1081_06 > 0 ||
                i4807.Data?.Distributions?.Prepaid8PctSection1023_23 > 0 || i4807.Data?.Distributions?.EconomicEmergency?.TaxableAmount > 0 || i4807.Data?.Distributions?.EconomicEmergency?.ExemptAmount > 0 ||
                i4807.Data?.Distributions?.EconomicEmergency?.ExemptInterest > 0)
            {
                minRecord.TypeOfFinancial = "D";
            }

            // This repeats both earlier conditions joined with AND, so the order of the three
            // checks decides the result.
            if ((i4807.Data?.Amount?.ContributionsTaxableYear > 0 || i4807.Data?.Amount?.RolloverContributions > 0 || i4807.Data?.Amount?.RolloverWithdrawals > 0 || i4807.Data?.Amount?.RefundExcessContributions > 0) &&
                (i4807.Data?.Distributions?.Contributions > 0 || i4807.Data?.Distributions?.VoluntaryContributions > 0 || i4807.Data?.Distributions?.ExemptInterest > 0 ||
                i4807.Data?.Distributions?.InterestFinancialInstitution > 0 || i4807.Data?.Distributions?.IncomeWithinPR > 0 || i4807.Data?.Distributions?.OtherIncome > 0 ||
                i4807.Data?.Distributions?.GovernmentPensioners?.Contributions > 0 || i4807.Data?.Distributions?.GovernmentPensioners?.ElegibleInterest > 0 ||
                i4807.Data?.Distributions?.GovernmentPensioners?.OtherIncome > 0 || i4807.Data?.Distributions?.Prepaid10PctSection1081_06 > 0 || i4807.Data?.Distributions?.Prepaid5PctSection1081_06 > 0 ||
                i4807.Data?.Distributions?.Prepaid8PctSection1023_23 > 0 || i4807.Data?.Distributions?.EconomicEmergency?.TaxableAmount > 0 || i4807.Data?.Distributions?.EconomicEmergency?.ExemptAmount > 0 ||
                i4807.Data?.Distributions?.EconomicEmergency?.ExemptInterest > 0))
            {
                minRecord.TypeOfFinancial = "B";
            }

            //Totals
            var distributions = i4807.Data?.Distributions ?? new I480_7Distributions();
            // The total adds the top-level distribution amounts to the pensioner and economic
            // emergency subtotals rather than to their parts, and rounds to two decimals with
            // RoundAway. For example, Contributions 100 and a pensioner Subtotal of 25.50 give
            // 125.50. The result is also stored back on the form's Distributions object when it
            // exists.
            distributions.Total = (distributions.Contributions +
                                   distributions.VoluntaryContributions +
                                   distributions.ExemptInterest +
                                   distributions.InterestFinancialInstitution +
                                   distributions.OtherIncome +
                                   distributions.IncomeWithinPR +
                                   distributions.GovernmentPensioners.Subtotal + 
                                   distributions.Prepaid5PctSection1081_06 +
                                   distributions.Prepaid10PctSection1081_06 + 
                                   distributions.Prepaid8PctSection1023_23+ 
                                   distributions.EconomicEmergency.Subtotal).RoundAway(2);

            minRecord.Total = distributions.Total;
            minRecord.Prepaid5PctSection1081_06 = distributions.Prepaid5PctSection1081_06;

            // Separate name parts are written only for individual contractors, and for other
            // contractors these fields keep their defaults.
            if (contractor.ContractorTypeId == ContractorType.Individual)
            {
                minRecord.PayeeFirstName = contractor.FirstName.ToEfileNoSpecialCharacterOrSymbol(0, false);
                minRecord.PayeeMiddleName = contractor.MiddleName.ToEfileNoSpecialCharacterOrSymbol(0, false);
                minRecord.PayeeLastName = contractor.LastName.ToEfileNoSpecialCharacterOrSymbol(0, false);
                minRecord.PayeeSecondLastName = contractor.SecondLastName.ToEfileNoSpecialCharacterOrSymbol(0, false);
            }
            
            minRecord.Prepaid8PctSection1023_23 = distributions.Prepaid8PctSection1023_23;
            // The original control number is filled in for amended forms and for record type "X",
            // and is 0 otherwise.
            minRecord.ControlNumberOfOriginal480s = (i4807.Amended || recordType == "X") ? i4807.OriginalSerialNumber : 0; 
            // No reason is written for record type "X" or for forms that are not amended. An
            // amended form with an empty reason gets "Correcciones".
            minRecord.ReasonForChange = (recordType!="X" && i4807.Amended) ? string.IsNullOrEmpty(i4807.AmendmentReason) ? "Correcciones" : i4807.AmendmentReason : string.Empty;
            

            records.Add(minRecord);

            return records;
        }

        /// <summary>
        /// Builds the summary record for the company. Its amounts come from the stored B17 data
        /// when there is any, and otherwise from the summary reducer, after the calculator has
        /// computed the totals.
        /// </summary>
        private I4807B1_7_RecordStructure Get4807B17Record(Company company, string year, string fileType, string amendedReason)
        {
            // DocumentType is "O" only for file type "O" and "A" for any other value, while the
            // reason is kept only for file type "A". For example, file type "C" gives DocumentType
            // "A" with an empty reason.
            var retVal = new I4807B1_7_RecordStructure
            {
                DocumentType = fileType == "O" ? "O" : "A",
                ReasonForChange = fileType == "A" ? amendedReason : string.Empty,
                TaxYear = year,
                PayerIdType = CompanyHelper.GetPayerIdType(company),
                WithholdingAgentBusinessType = company.IndustrialCodeId?.ToString() ?? string.Empty,
                WithholdingAgentEin = company.EIN,
                WithholdingAgentName = CompanyHelper.GetPayerName(company).ToEfileNoSpecialCharacterOrSymbol(30, true),
                WithholdingAgentBusinessName = CompanyHelper.GetBusinessName(company),
                WithholdingAgentPhone = company.Phone
            };

            // The zip is formatted once, then split into the zip field and the extension field, so
            // both come from the same formatted value.
            var companyPostalZip = EFileCommon.FormatZip(company.PostalAddress.Zip);
            retVal.WithholdingAgentPostalAddressLine1 = company.PostalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35, true);
            retVal.WithholdingAgentPostalAddressLine2 = company.PostalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35, true);
            retVal.WithholdingAgentPostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
            retVal.WithholdingAgentPostalState = company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper();
            retVal.WithholdingAgentPostalZip = EFileCommon.FormatPostalZip(companyPostalZip);
            retVal.WithholdingAgentPostalZipExt = EFileCommon.FormatPostalZipExt(companyPostalZip);

            // The physical address is mapped the same way as the postal one, with the same
            // 35-character street lines and its own formatted zip.
            var companyPhysicalZip = EFileCommon.FormatZip(company.PhysicalAddress.Zip);
            retVal.WithholdingAgentPhysicalAddressLine1 = company.PhysicalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35, true);
            retVal.WithholdingAgentPhysicalAddressLine2 = company.PhysicalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35, true);
            retVal.WithholdingAgentPhysicalCity = company.PhysicalAddress.City.ReplaceSpecialCharacters().ToUpper();
            retVal.WithholdingAgentPhysicalState = company.PhysicalAddress.State.ReplaceSpecialCharacters().ToUpper();
            retVal.WithholdingAgentPhysicalZip = EFileCommon.FormatPostalZip(companyPhysicalZip);
            retVal.WithholdingAgentPhysicalZipExt = EFileCommon.FormatPostalZipExt(companyPhysicalZip);
            retVal.WithholdingAgentEmail = company.Email;

            // Stored B17 data for the company takes priority, and the reducer summary is mapped
            // into the same shape only when the query returns null.
            var data = Bus.Query<I480_7B17>(new I480_7B17Query
            {
                CompanyId = company.Id
            });

            var calculator = new CalculateInformative4807B17();

            if (data == null)
            {
                data = InformativeMapping.Map7B17FromReducer(Bus.Query<Informative4807B17SummaryReducer.Result>(new Informative4807B17SummaryQuery
                {
                    CompanyId = company.Id
                }));
            }

            // The data is mapped to the new model before the calculator runs, and every amount
            // below is read from the calculated model, not from the raw data.
            var model = calculator.CalculateTotals(Mapper.Map<I480_7B17NewModel>(data));

            retVal.Interests17Prc = model.Interests17Prc;
            retVal.IncomeFromSourcesWithingPr17Prc = model.IncomeFromSourcesWithingPr17Prc;
            retVal.IncomeFromGovermentPensioners = model.IncomeFromGovermentPensioners;
            retVal.IncomeFromEligibleDistributionsReasonExtremeEconomicEmergency = model.IncomeFromEligibleDistributionsReasonExtremeEconomicEmergency;
            retVal.Nonresidents = model.Nonresidents;
            retVal.PenaltyWithheld = model.PenaltyWithheld;

            retVal.Total = model.Total;
            // The monthly amounts and their total come from Part3 of the calculated model.
            retVal.January = model.Part3.January;
            retVal.February = model.Part3.February;
            retVal.March = model.Part3.March;
            retVal.April = model.Part3.April;
            retVal.May = model.Part3.May;
            retVal.June = model.Part3.June;
            retVal.July = model.Part3.July;
            retVal.August = model.Part3.August;
            retVal.September = model.Part3.September;
            retVal.October = model.Part3.October;
            retVal.November = model.Part3.November;
            retVal.December = model.Part3.December;
            retVal.MonthTotal = model.Part3.Total;

            // The summary is queried again here, even when the fallback above already queried it,
            // because only this result is used for the form count.
            var amountsSummary = Bus.Query<Informative4807B17SummaryReducer.Result>(new Informative4807B17SummaryQuery
            {
                CompanyId = company.Id
            });

            // The count comes from the company-wide summary query and does not depend on which
            // forms the paging loop wrote into this file.
            retVal.TotalForms = amountsSummary.TotalCount;

            return retVal;
        }

    }
}
