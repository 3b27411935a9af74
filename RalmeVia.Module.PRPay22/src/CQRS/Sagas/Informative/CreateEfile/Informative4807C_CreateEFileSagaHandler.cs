/*
 * Builds an ASCII fixed-width e-file for a company's 480.7C informative returns and returns its
 * bytes. Handle loads the company, preparer and tax year, then fills one ordered object list: a
 * submitter record, a payer record, one detail record per form from GetInformative4807Cs, a
 * summary record from Get4807C1Record and the 4805 records. Forms are fetched 1024 per page, and
 * any form whose record cannot be built fails the whole run. FileHelpers writes the list in order,
 * after which amended forms' reasons are copied onto session-tracked entities and saved.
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
using RalmeVia.Module.PRPay22.Data;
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
    public class Informative4807C_CreateEFileSagaHandler : SagaHandler<Informative4807C_CreateEFileSaga, byte[]>
    {
        /// <summary>
        /// Shared by the constructor, Handle and the final SaveChanges; the forms loaded at the end
        /// are tracked by this session, so their changes are persisted.
        /// </summary>
        private readonly IDocumentSession _session;
        /// <summary>
        /// Passed to both the payer record and the 4805 records, so those two records carry the
        /// same form type code.
        /// </summary>
        private const string FormType = "Y";

        public Informative4807C_CreateEFileSagaHandler(IDocumentSession session)
        {
            _session = session;
            // Handle issues several loads in one session, so the per-session request cap is lifted
            // to keep the session from refusing them.
            _session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
        }

        /// <summary>
        /// Order matters: the submitter and payer records are added first, then every detail
        /// record, then the summary and 4805 records, and the engine writes lines in exactly that
        /// list order.
        /// </summary>
        public override byte[] Handle(Informative4807C_CreateEFileSaga saga)
        {
            // The numeric id from the saga is turned into the Company document key before loading.
            var companyId = _session.GetStringId<Company>(saga.CompanyId);
            var company = _session.Load<Company>(companyId);
            var application = Bus.Query<Application>(new ApplicationQuery());
            int page = 1;
            Informative4807C_SearchQueryResult informativeResult;

            // The preparer reference is used as the document id to load below; a blank value stops
            // the run before any query is made.
            if (string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Preparer))
            {
                throw new Exception("Missing Preparer Info");
            }

            var preparer = _session.Load<Preparer>(company.AnnualInformation.InformativeReturns.Preparer);

            // Create the collection for the results of all forms
            var forms4807C = new List<object>();

            // Every object later written must be an instance of one of these five layout types;
            // the engine picks each object's layout from its runtime type.
            var engine = new MultiRecordEngine(typeof(I4807CRecordStructure), typeof(I480SURecordStructure),
                typeof(I480PARecordStructure), typeof(I4807C1_RecordStructure), typeof(I4805_RecordStructure));

            // Foreach page of each form create the structure to create the file
            forms4807C.Add(EFileCommon.GetI480SuRecord(company, preparer, saga.Resubmit));

            // The tax year comes from the application query, not from the saga.
            forms4807C.Add(EFileCommon.GetI480PaRecord(company, preparer, application.Year, FormType, saga.FileType));

            // Ends up holding the amendment reason of the last form processed without error, and
            // feeds both the summary record and the 4805 records.
            var amendReason = string.Empty;
            // Collects one display name per failed form, so every problem is reported together
            // instead of stopping at the first.
            var errorNamesContractors = new List<string>();
            do
            {
                // Only forms that already have a serial number and have no e-file confirmation
                // number yet are fetched, in serial-number order, filtered by the saga's document
                // type.
                informativeResult = Bus.Query<Informative4807C_SearchQueryResult>(new Informative4807C_SearchQuery()
                {
                    CompanyId = company.Id,
                    OnlyFormsWithSerialNumber = true,
                    OnlyFormsWithoutEFileConfirmationlNumber = true,
                    FilterByDocumentType = true,
                    DocumentType = saga.DocumentType,
                    PagingModel = new InformativePagingModel
                    {
                        currentPage = page,
                        orderBy = InformativeSortOptions.SerialNumber.ToString(),
                        status = "All",
                        pageSize = 1024
                    },
                    UntrackedCollection = true

                });

                // Only the first page is checked: zero forms overall throws with a message
                // resource key, while an empty later page just ends the loop.
                if (page == 1 && informativeResult.Total == 0)
                {
                    throw new Exception("UI_Informatives_Message_NoFormsToAddToFile");
                }

                foreach (Informative4807C item in informativeResult.Informative480)
                {
                    try
                    {
                        // Amended forms take the reason given in the saga; other forms keep
                        // whatever reason they already had.
                        item.AmendmentReason = item.Amended ? saga.AmendmentReason : item.AmendmentReason;
                        // Any exception while building the detail record, such as a missing
                        // dictionary key or a null address, lands in the catch below and the loop
                        // moves on.
                        forms4807C.Add(GetInformative4807Cs(company, item, item.Contractor, saga.RecordType,
                            application.Year, saga.FileType));

                        // Set only after the record was added, so a failed form is never stamped
                        // with this batch.
                        item.BatchId = saga.BatchId;

                        amendReason = item.AmendmentReason;

                    }
                    catch (Exception)
                    {
                        // Individuals are named by first and last name, every other contractor
                        // type by company name.
                        var contractorName = item.Contractor.ContractorTypeId == ContractorType.Individual
                            ? $"{item.Contractor.FirstName} {item.Contractor.LastName}"
                            : item.Contractor.CompanyName;

                        errorNamesContractors.Add(contractorName);
                    }
                }
                // Paging stops on the first page holding fewer than 1024 forms; for 2500 forms the
                // pages hold 1024, 1024 and 452 and the loop ends after page 3, and for exactly
                // 2048 a fourth, empty page ends it.
                page += 1;
            } while (informativeResult.Informative480.ToList().Count == 1024);


            // Thrown before anything is written or saved, so a single bad form yields no file and
            // no BatchId or reason changes through SaveChanges.
            if (errorNamesContractors.Count > 0)
            {
                throw new W2MissingDataException(errorNamesContractors, "UI_Informative_Message_MissingData");
            }

            // Create the Record Type 2 list
            forms4807C.Add(Get4807C1Record(company, application.Year, saga.FileType, amendReason, preparer));

            // Create the Record Type 3 list
            forms4807C.Add(EFileCommon.Get4805Records(company, application.Year, FormType, saga.FileType, amendReason,
                InformativeType.I480_7C, preparer));

            // Create all the lines of the file
            var stream = new MemoryStream();
            // ASCII encoding is used for the whole file, so each character the writer cannot
            // encode is replaced rather than written as multiple bytes.
            var sr = new StreamWriter(stream, Encoding.ASCII);

            // The list holds mixed record types; the engine writes one line per object using the
            // matching layout.
            engine.WriteStream(sr, forms4807C);
            // The writer buffers internally; without this flush ToArray would miss the tail of the
            // file.
            sr.Flush();

            // Ids come from informativeResult, the page fetched last by the loop, and only forms
            // stored as amended are updated; their reason is taken from the matching in-memory
            // item set earlier in the loop.
            foreach (var informative in _session
                .Load<Informative4807C>(informativeResult.Informative480.Select(i => i.Id)).Where(x => x.Amended))
            {
                informative.AmendmentReason = informativeResult.Informative480
                    .Find(x => x.Id == informative.Id).AmendmentReason;
            }

            // Persists the amendment reasons copied above along with any other changes this
            // session tracks.
            _session.SaveChanges();

            // ToArray copies the whole buffer regardless of the stream position, so no rewind is
            // needed.
            return stream.ToArray();
        }

        /// <summary>
        /// Maps one form and its contractor to a detail record; Handle passes item.Contractor as
        /// contractor, so both references point to the same payee. A missing enum mapping throws
        /// KeyNotFoundException, which Handle turns into a missing-data entry for that contractor.
        /// </summary>
        private I4807CRecordStructure GetInformative4807Cs(Company company,
            Informative4807C i4807C,
            Contractor contractor,
            string recordType,
            string year,
            string fileType
         )
        {
            // ReportDistributions is "1" when any of the ten distribution or economic-emergency
            // amounts is positive and empty when all are zero or negative. TypeOfFinancial set
            // here is replaced further down by the dictionary lookup.
            var recordStructure = new I4807CRecordStructure()
            {
                ControlNumber = i4807C.SerialNumber,
                DocumentType = recordType,
                TaxYear = year,
                PayerIdType = CompanyHelper.GetPayerIdType(company),
                PayerEin = company.EIN,
                ReportDistributions = (i4807C.Data.Distributions.AmountDistributed > 0
                                        || i4807C.Data.Distributions.TaxableAmount > 0
                                        || i4807C.Data.Distributions.AmountPrepaidSect108_01b9Or1012Db > 0 
                                        || i4807C.Data.Distributions.AfterTaxContributions > 0
                                        || i4807C.Data.Distributions.ExemptIncome > 0
                                        || i4807C.Data.Distributions.EconomicEmergency.Exempt > 0
                                        || i4807C.Data.Distributions.EconomicEmergency.Taxable > 0
                                        || i4807C.Data.Distributions.EconomicEmergency.Prepayment > 0
                                        || i4807C.Data.Distributions.EconomicEmergency.AfterTaxContributions > 0
                                        || i4807C.Data.Distributions.EconomicEmergency.Subtotal > 0
                                        ? "1"
                                        : string.Empty),
                PayerName = CompanyHelper.GetPayerName(company).ToEfileNoSpecialCharacterOrSymbol(30),
                PayerPostalAddressLine1 = company.PostalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35),
                PayerPostalAddressLine2 =
                    company.PostalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35),
                PayerPostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper(),
                PayerPostalState = company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper(),
                PayerEmail = company.Email,
                PayerPhoneNumber = company.Phone,
                TypeOfFinancial = i4807C.Data.IndicatePurpose.ToString().Substring(0, 1)
            };

            // The zip is formatted once and then split into its main part and extension, keeping
            // the two fields consistent.
            var formattedPostalZip = EFileCommon.FormatZip(company.PostalAddress.Zip);
            recordStructure.PayerPostalZip = EFileCommon.FormatPostalZip(formattedPostalZip);
            recordStructure.PayerPostalZipExt = EFileCommon.FormatPostalZipExt(formattedPostalZip);

            recordStructure.TypeIdPayee =
                CompanyHelper.GetTypeIdPayeeIncludingItinIdnCidn(contractor);

            recordStructure.PayeeResidentType =
                ContractorHelper.GetRetirementPlansAndAnnuitiesTypeId(i4807C.Contractor
                    .RetirementPlansAndAnnuitiesTypeId);
            // For payee id type 3 the alternate id, stripped of dashes, goes into the SSN field
            // (for example "12-345" becomes "12345") and PayeeId stays empty; other types send the
            // SSN and the alternate id as they are.
            if (recordStructure.TypeIdPayee == 3)
            {
                recordStructure.PayeeSSN = contractor.AlternateId.Replace("-", "");
                recordStructure.PayeeId = string.Empty;
            }
            else
            {
                recordStructure.PayeeSSN = contractor.SSN;
                recordStructure.PayeeId = contractor.AlternateId;
            }

            recordStructure.PayeeName = CompanyHelper.GetPayeeName(contractor, i4807C.Contractor.ContractorTypeId);
            recordStructure.AccountNo = i4807C.Data.AccountNumber;
            recordStructure.PayeePostalAddressLine1 =
                contractor.PostalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35);
            recordStructure.PayeePostalAddressLine2 =
                contractor.PostalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35);
            recordStructure.PayeePostalCity =
                contractor.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
            recordStructure.PayeePostalState =
                contractor.PostalAddress.State.ReplaceSpecialCharacters().ToUpper();
            var cPostZip = EFileCommon.FormatZip(contractor.PostalAddress.Zip);
            recordStructure.PayeePostalZip = EFileCommon.FormatPostalZip(cPostZip);
            recordStructure.PayeePostalZipExt = EFileCommon.FormatPostalZipExt(cPostZip);
            recordStructure.PlanEin = i4807C.Data.PlanEid;
            recordStructure.PlanName = i4807C.Data.PlanName;
            recordStructure.PlanSponsorsName = i4807C.Data.PlanSponsorName;

            // Only three forms of distribution are mapped; any other value throws here.
            var forms = new Dictionary<FormOfDistribution, string>()
            {
                {FormOfDistribution.LumpSum, "L"},
                {FormOfDistribution.Partial, "P"},
                {FormOfDistribution.AnnuityOrPeriodicPayments, "E"},
            };

            recordStructure.FormOfDistribution = forms[i4807C.Data.FormOfDistributionId];

            // Overrides the first-letter value from the initializer; both agree for the three
            // mapped purposes, but an unmapped value now throws instead.
            var indicatePurpose = new Dictionary<IndicatePurpose, string>()
            {
                {IndicatePurpose.Contributions, "C"},
                {IndicatePurpose.Distributions, "D"},
                {IndicatePurpose.Both, "B"}
            };

            recordStructure.TypeOfFinancial = indicatePurpose[i4807C.Data.IndicatePurpose];

            // VariableAnnuity is the only two-letter code; the other plan types map to a single
            // letter.
            var planOrAnnuityTypeDict = new Dictionary<PlanOrAnnuityType, string>()
            {
                {PlanOrAnnuityType.Governmental, "G"},
                {PlanOrAnnuityType.Annuity, "A"},
                {PlanOrAnnuityType.QualifiedPrivate, "P"},
                {PlanOrAnnuityType.NonQualified, "N"},
                {PlanOrAnnuityType.VariableAnnuity, "AV"},
            };

            recordStructure.PlanOrAnnuityType = planOrAnnuityTypeDict[i4807C.Data.PlanOrAnnuityTypeId];

            // Taxes Withheld
            recordStructure.RolloverContributions = i4807C.Data.Amount?.RolloverContributions ?? 0;
            recordStructure.RolloverDistribution = i4807C.Data.Amount?.RolloverDistribution ?? 0;
            recordStructure.CostOfPensionOrAnnuity = i4807C.Data.Amount?.CostOfPensionOrAnnuity ?? 0;
            recordStructure.TaxWithheldLumpSumDistributions20Pct = i4807C.Data.Amount?.TaxWithheldLumpSumDistributions20Pct ?? 0;
            recordStructure.TaxWithheldLumpSumDistributions10Pct = i4807C.Data.Amount?.TaxWithheldLumpSumDistributions10Pct ?? 0;
            recordStructure.TaxWithheldDistributionsFromRetirementSavingsAccountProgram10Pct =
                i4807C.Data.Amount?.TaxWithheldDistributionsFromRetirementSavingsAccountProgram10Pct ?? 0;
            recordStructure.TaxWithheldRolloverRetirementSavingsAccountProgram =
                i4807C.Data.Amount?.TaxWithheldRolloverRetirementSavingsAccountProgram ?? 0;
            recordStructure.TaxWithheldNonresidentDistributions = i4807C.Data.Amount?.TaxWithheldNonresidentDistributions ?? 0;
            recordStructure.AmountDistributed = i4807C.Data.Distributions?.AmountDistributed ?? 0;
            recordStructure.AmountPrepaidSect108_01b9Or1012Db = i4807C.Data.Distributions?.AmountPrepaidSect108_01b9Or1012Db ?? 0;
            recordStructure.TaxableAmount = i4807C.Data.Distributions?.TaxableAmount ?? 0;
            recordStructure.AfterTaxContributions = i4807C.Data.Distributions?.AfterTaxContributions ?? 0;
            // When the first code is "N" and a second code exists, the second code is reported and
            // "N" moves to DistributionCodeOther; for codes "N" and "F" the fields become "F" and
            // "N", while codes "7" and "F" give "7" and an empty other code.
            recordStructure.DistributionCode =
                                            i4807C.Data.Distributions?.DistributionCode1 == "N" &&
                                            !string.IsNullOrWhiteSpace(i4807C.Data.Distributions.DistributionCode2)
                                                ? i4807C.Data.Distributions?.DistributionCode2
                                                : i4807C.Data.Distributions?.DistributionCode1;
            recordStructure.DistributionCodeOther =
                                            i4807C.Data.Distributions?.DistributionCode1 == "N" &&
                                            !string.IsNullOrWhiteSpace(i4807C.Data.Distributions.DistributionCode2)
                                                ? "N"
                                                : "";
            recordStructure.EconomicEmergencyExempt = i4807C.Data.Distributions?.EconomicEmergency?.Exempt ?? 0;
            recordStructure.EconomicEmergencyTaxable = i4807C.Data.Distributions?.EconomicEmergency?.Taxable ?? 0;
            recordStructure.EconomicEmergencyPrepayment = i4807C.Data.Distributions?.EconomicEmergency?.Prepayment ?? 0;
            recordStructure.EconomicEmergencyAfterTaxContributions =
                                            i4807C.Data.Distributions?.EconomicEmergency?.AfterTaxContributions ?? 0;
            recordStructure.EconomicEmergencyTotal = i4807C.Data.Distributions?.EconomicEmergency?.Subtotal ?? 0;
            recordStructure.TaxWithheldEconomicEmergency = i4807C.Data.Distributions?.TaxWithheldEconomicEmergency ?? 0;
            recordStructure.TaxWithheldRolloverOfQualifiedPlanToNonDeductibleIRA =
                i4807C.Data.Amount?.TaxWithheldRolloverOfQualifiedPlanToNonDeductibleIRA ?? 0;
            recordStructure.TaxWithheldOtherDistributions = i4807C.Data.Amount?.TaxWithheldOtherDistributions ?? 0;
            recordStructure.TaxWithheldOtherDistributionsOfQualifiedPlans10Pct =
                i4807C.Data.Amount?.TaxWithheldOtherDistributionsOfQualifiedPlans10Pct ?? 0;
            recordStructure.TaxWithheldPeriodicPaymentsNonQualifiedPlans = i4807C.Data.Amount?.TaxWithheldPeriodicPaymentsNonQualifiedPlans ?? 0;
            recordStructure.TaxWithheldAnnuities = i4807C.Data.Amount?.TaxWithheldAnnuities ?? 0;

            // Separate name parts are filled only for individuals; other payees keep just
            // PayeeName.
            if (i4807C.Contractor.ContractorTypeId == ContractorType.Individual)
            {
                recordStructure.PayeeFirstName = contractor.FirstName.ToEfileNoSpecialCharacterOrSymbol();
                recordStructure.PayeeMiddleName = contractor.MiddleName.ToEfileNoSpecialCharacterOrSymbol();
                recordStructure.PayeeLastName = contractor.LastName.ToEfileNoSpecialCharacterOrSymbol();
                recordStructure.PayeeSecondLastName = contractor.SecondLastName.ToEfileNoSpecialCharacterOrSymbol();
            }

            // The file type decides which original payee id is reported, so corrected files can
            // reference earlier payee data.
            var originalPayee = InformativeCreateEFileCommon.GetOriginalPayee(i4807C, fileType);
            recordStructure.PayeeIdTypeOriginal = originalPayee.PayeeIdType;
            recordStructure.PayeeIdOriginal = originalPayee.PayeeId;
            recordStructure.GovernmentalRetirementFund = i4807C.Data.Amount?.GovernmentalRetirementFund ?? 0;
            recordStructure.TaxWithheldAnnuityOrPeriodicPayments = i4807C.Data.Amount?.TaxWithheldAnnuityOrPeriodicPayments ?? 0;
            recordStructure.DatePensionStarted = i4807C.Data.DatePensionStarted;
            recordStructure.ExemptIncome = i4807C.Data.Distributions?.ExemptIncome ?? 0;
            // Written as "1" or "0", never empty.
            recordStructure.KeoghPlan = i4807C.Data.KeoghPlan ? "1" : "0";
            // The original control number is sent for amended forms and for every record of type
            // "X"; all other records carry 0.
            recordStructure.ControlNumberOfOriginal480s = i4807C.Amended || recordType == "X" ? i4807C.OriginalSerialNumber : 0;
            // Record type "X" never gets a reason even when amended; an amended form with an empty
            // reason gets the default text.
            if (recordType != "X" && i4807C.Amended)
            {
                recordStructure.ReasonForChange = string.IsNullOrEmpty(i4807C.AmendmentReason)
                    ? "Correcciones"
                    : i4807C.AmendmentReason;
            }
            else
            {
                recordStructure.ReasonForChange = string.Empty;
            }

            return recordStructure;
        }

        /// <summary>
        /// Builds the single annual summary record from company data, stored or reducer-computed
        /// totals and, when a paid specialist prepared the return, the preparer details.
        /// </summary>
        private I4807C1_RecordStructure Get4807C1Record(Company company,
            string year,
            string fileType,
            string amendedReason,
            Preparer preparer)
        {
            var record = new I4807C1_RecordStructure();

            // Any file type other than "O" is reported as "A", but a reason is only written when
            // the file type is exactly "A"; type "C" thus gives "A" with no reason.
            record.DocumentType = fileType == "O" ? "O" : "A";
            record.ReasonForChange = fileType == "A" ? amendedReason : string.Empty;
            record.TaxYear = year;
            record.PayerIdType = CompanyHelper.GetPayerIdType(company);
            // A missing industrial code is written as an empty business type.
            record.WithholdingAgentBusinessType = (company.IndustrialCodeId?.ToString() ?? string.Empty);
            record.WithholdingAgentEin = company.EIN;
            record.WithholdingAgentName = CompanyHelper.GetPayerName(company).ToEfileNoSpecialCharacterOrSymbol(30);
            record.WithholdingAgentBusinessName = CompanyHelper.GetBusinessName(company);
            record.WithholdingAgentPhone = company.Phone;

            // The same variable is reused for the physical address below, so the postal fields
            // must be set before it is overwritten.
            var formattedPostalZip = EFileCommon.FormatZip(company.PostalAddress.Zip);

            record.WithholdingAgentPostalAddressLine1 = company.PostalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35);
            record.WithholdingAgentPostalAddressLine2 = company.PostalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35);
            record.WithholdingAgentPostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
            record.WithholdingAgentPostalState = company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper();
            record.WithholdingAgentPostalZip = EFileCommon.FormatPostalZip(formattedPostalZip);
            record.WithholdingAgentPostalZipExt = EFileCommon.FormatPostalZipExt(formattedPostalZip);

            formattedPostalZip = EFileCommon.FormatZip(company.PhysicalAddress.Zip);

            record.WithholdingAgentPhysicalAddressLine1 = company.PhysicalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35);
            record.WithholdingAgentPhysicalAddressLine2 = company.PhysicalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35);
            record.WithholdingAgentPhysicalCity = company.PhysicalAddress.City.ReplaceSpecialCharacters().ToUpper();
            record.WithholdingAgentPhysicalState = company.PhysicalAddress.State.ReplaceSpecialCharacters().ToUpper();
            record.WithholdingAgentPhysicalZip = EFileCommon.FormatPostalZip(formattedPostalZip);
            record.WithholdingAgentPhysicalZipExt = EFileCommon.FormatPostalZipExt(formattedPostalZip);

            record.WithholdingAgentEmail = company.Email;

            // A stored summary for the company takes precedence over totals derived from the
            // forms.
            var annualSummary = Bus.Query<I480_7C1>(new I480_7C1Query
            {
                CompanyId = company.Id,
            });

            var hasStoredSummary = false;

            // If we have no stored records, create them on the fly.
            if (annualSummary == null)
            {
                // Without a stored summary the reducer totals are mapped into the summary shape
                // instead.
                var totals = Bus.Query<Informative4807C1SummaryReducer.Result>(new Informative4807C1SummaryQuery
                {
                    CompanyId = company.Id,
                });

                annualSummary = InformativeMapping.Map7C1FromReducer(totals);
            }
            else
            {
                hasStoredSummary = true;
            }

            // Both sources end up in the same model, so the field copying below does not depend on
            // where the totals came from.
            var summary = Mapper.Map<I480_7C1NewModel>(annualSummary);

            // Calculate totals for the lines
            var calc = new CalculateInformative4807C1();
            // The flag tells the calculator whether the values came from a stored summary or from
            // the reducer.
            summary = calc.CalculateTotals(summary, hasStoredSummary);

            // General Tax withheld
            record.TaxWithheldPeriodicPaymentsQualifiedGovernmentalPlans = summary.TaxWithheldPeriodicPaymentsQualifiedGovernmentalPlans;
            record.TaxWithheldFromLumpSumDistributions20 = summary.TaxWithheldFromLumpSumDistributions20;
            record.TaxWithheldFromLumpSumDistributions10 = summary.TaxWithheldFromLumpSumDistributions10;
            record.TaxWithheldDistributionsNonQualifiedPlans = summary.TaxWithheldDistributionsNonQualifiedPlans;
            record.TaxWithheldOtherDistributionsQualifiedPlans10 = summary.TaxWithheldOtherDistributionsQualifiedPlans10;
            record.TaxWithheldAnnuities = summary.TaxWithheldAnnuities;
            record.TaxWithheldRolloverQualifiedPlanNonDeductibleIndividualRetirementAccount =
                summary.TaxWithheldRolloverQualifiedPlanNonDeductibleIndividualRetirementAccount;
            record.TaxWithheldDistributionsRetirementSavingsAccountProgram10 =
                summary.TaxWithheldDistributionsRetirementSavingsAccountProgram10;
            record.TaxWithheldRolloverRetirementSavingsAccountProgramNonDeductibleIndividualRetirementAccount10 =
                summary.TaxWithheldRolloverRetirementSavingsAccountProgramNonDeductibleIndividualRetirementAccount10;
            record.TaxWithheldNonresidentsDistributions = summary.TaxWithheldNonresidentsDistributions;
            record.TaxWithheldOtherDistributions = summary.TaxWithheldOtherDistributions;
            record.IncomeTaxWithheldEligibleDistributionsReasonExtremeEconomicEmergencyDueHurricane =
                summary.IncomeTaxWithheldEligibleDistributionsReasonExtremeEconomicEmergencyDueHurricane;
            // Taken from the calculated summary, not summed here from the fields above.
            record.TotalTaxWithheld = summary.TotalTaxWithheld;

            // 4807-C1 Part 2
            record.January = summary.Part2.January;
            record.February = summary.Part2.February;
            record.March = summary.Part2.March;
            record.April = summary.Part2.April;
            record.May = summary.Part2.May;
            record.June = summary.Part2.June;
            record.July = summary.Part2.July;
            record.August = summary.Part2.August;
            record.September = summary.Part2.September;
            record.October = summary.Part2.October;
            record.November = summary.Part2.November;
            record.December = summary.Part2.December;
            record.MonthTotal = summary.Part2.Total;

            // Every preparer field below is filled only when this flag is 1; otherwise those
            // fields keep their defaults.
            record.SpecialistPaidForPreparation =
                            company.AnnualInformation.InformativeReturns.SpecialistPaidForPreparation
                                ? 1
                                : 0;
            if (record.SpecialistPaidForPreparation == 1)
            {
                // 1 only for a CPA preparer, 0 for any other type.
                record.SpecialistSelfEmployed = preparer.PreparerType == PreparerType.CPA ? 1 : 0;
                // Null or "00000" yields an empty number; any other value is left-padded with
                // zeros to 7 characters, so "1234" becomes "0001234".
                record.RegistrationNo = preparer.PINS.RegistrationNo == null || preparer.PINS.RegistrationNo == "00000" ? string.Empty : preparer.PINS.RegistrationNo.PadLeft(7, '0');
                record.PreparerCompanyName = preparer.CompleteName ?? string.Empty;
                record.PreparerFirstName = preparer.FirstName;
                record.PreparerMiddleName = preparer.MiddleName ?? string.Empty;
                // The last name is split on single spaces: "Rivera Ortiz" gives "Rivera" here and
                // "Ortiz" below, and any third word is dropped.
                record.PreparerLastName = preparer.LastName != null ? preparer.LastName.Split(' ').FirstOrDefault() : string.Empty;
                record.PreparerMotherMaidenLastName = preparer.LastName != null && preparer.LastName.Contains(' ') ? preparer.LastName.Split(' ')[1] : string.Empty;
                record.PreparerStreet1 = preparer.PINS.PhysicalAddress.Street;
                record.PreparerStreet2 = preparer.PINS.PhysicalAddress.Urbanization ?? string.Empty;
                record.PreparerTown = preparer.PINS.PhysicalAddress.City;
                record.PreparerState = preparer.PINS.PhysicalAddress.State;
                // Requires a zip of at least five digit characters; a shorter or non-numeric zip
                // throws, and this is outside Handle's per-form catch.
                record.PreparerZipCode = int.Parse(preparer.PINS.PhysicalAddress.Zip.Substring(0, 5));
                // The extension is taken from the preparer's zip after formatting.
                var preparerPostalZip = EFileCommon.FormatZip(preparer.PINS.PhysicalAddress.Zip);
                // A formatted zip longer than five characters yields its remaining characters,
                // zero-padded on the left to four and parsed; a five-character value yields 0.
                record.PreparerZipCodeExtension = int.Parse(preparerPostalZip.Length > 5
                    ? preparerPostalZip.Substring(5, preparerPostalZip.Length - 5).PadLeft(4, '0')
                    : "0000");
            }

            // A reducer query is always run here for the form count, even when a stored summary
            // supplied the totals above.
            var totalFormsResult = Bus.Query<Informative4807C1SummaryReducer.Result>(new Informative4807C1SummaryQuery
            {
                CompanyId = company.Id,
            });

            record.TotalForms = totalFormsResult.TotalCount;

            return record;
        }
    }
}
