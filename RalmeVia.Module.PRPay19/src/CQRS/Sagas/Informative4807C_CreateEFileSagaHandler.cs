/*
 * Builds the fixed-width ASCII electronic file of 480.7C informative returns for one company and
 * returns it as bytes. Handle loads the company and its preparer and adds the SU and PA header
 * records. It then pages through the company's forms 1024 at a time and turns each into a detail
 * record through GetInformative4807Cs, stamping it with the saga's batch id. It saves the session,
 * and if any form failed to convert it throws with the payee names. Otherwise it appends the
 * 480.7C.1 summary from Get4807C1Record and a 480.5 record, and writes every record, in list
 * order, through a FileHelpers MultiRecordEngine.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using AutoMapper;
using FileHelpers;
using RalmeVia.Data;
using RalmeVia.Module.PRPay19.CQRS.Queries;
using RalmeVia.Module.PRPay19.Data.Entities;
using RalmeVia.Module.PRPay19.Data.Entities.Informatives;
using RalmeVia.Module.PRPay19.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay19.Data.Enums;
using RalmeVia.Module.PRPay19.Data.FileStructure.Informatives;
using RalmeVia.Module.PRPay19.Data.Reducers;
using RalmeVia.Module.PRPay19.Infrastructure;
using RalmeVia.Module.PRPay19.Infrastructure.Calculations;
using RalmeVia.Module.PRPay19.Infrastructure.Helpers;
using RalmeVia.Module.PRPay19.Mappings;
using RalmeVia.Module.PRPay19.Models.I480;
using RalmeVia.Utils.Exceptions;
using RalmeVia.Utils.Extensions;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay19.CQRS.Sagas
{
    /// <summary>
    /// Saga handler whose result is the finished file content as a byte array.
    /// </summary>
    public class Informative4807C_CreateEFileSagaHandler : SagaHandler<Informative4807C_CreateEFileSaga, byte[]>
    {
        /// <summary>
        /// Passed to both the PA header and the 480.5 record builders as their form type.
        /// </summary>
        const string FormType = "Y";
        /// <summary>
        /// Used for the company and preparer loads and for the single SaveChanges call that follows
        /// the paging loop, after BatchId has been set on each converted form.
        /// </summary>
        private readonly IDocumentSession _session;

        public Informative4807C_CreateEFileSagaHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override byte[] Handle(Informative4807C_CreateEFileSaga saga)
        {
            // Turns the saga's CompanyId into the document id form that Load expects.
            var companyStringId = _session.GetStringId<Company>(saga.CompanyId);
            var company = _session.Load<Company>(companyStringId);
            // The application's Year is the tax year handed to every record builder below.
            var year = Bus.Query<Application>(new ApplicationQuery());
            // A company without a preparer reference fails here, before any record is built or any
            // form is stamped.
            if (string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Preparer))
            {
                throw new Exception("Missing Preparer Info");
            }

            var preparer = _session.Load<Preparer>(company.AnnualInformation.InformativeReturns.Preparer);
            // One-based page number sent to the search query; it goes up by one after each page.
            int nextPage = 1;

            // The engine accepts only these five record classes, so every object added to records
            // must be one of them; the output order comes from the records list, not from this
            // array.
            var engine = new MultiRecordEngine(new[]
                                                   {
                                                       typeof (I4807CRecordStructure), typeof (I480SURecordStructure),
                                                       typeof (I480PARecordStructure),
                                                       typeof (I4807C1_RecordStructure), typeof (I4805_RecordStructure)
                                                   });

            // Final order is SU, PA, one 480.7C record per form, then the 480.7C.1 summary and the
            // 480.5 record.
            List<object> records = new List<object>();

            records.Add(EFileCommon.GetI480SuRecord(company, preparer, saga.Resubmit));
            records.Add(EFileCommon.GetI480PaRecord(company, preparer, year.Year, FormType, saga.FileType));

            // Ends up holding the amendment reason of the last form that converted without error,
            // and is then used by both closing records.
            string amendedReason = string.Empty;

            // Display names of payees whose forms threw during conversion.
            List<string> errors = new List<string>();

            Informative4807C_SearchQueryResult query;

            do
            {
                // Asks only for forms that have a serial number, have no e-file confirmation
                // number and match the saga's document type, sorted by serial number so detail
                // records come out in serial order.
                query = Bus.Query<Informative4807C_SearchQueryResult>(new Informative4807C_SearchQuery
                {
                    CompanyId = company.Id,
                    OnlyFormsWithSerialNumber = true,
                    OnlyFormsWithoutEFileConfirmationlNumber = true,
                    FilterByDocumentType = true,
                    DocumentType = saga.DocumentType,
                    PagingModel = new InformativePagingModel()
                    {
                        currentPage = nextPage,
                        orderBy = InformativeSortOptions.SerialNumber.ToString(),
                        status = "All",
                        pageSize = 1024
                    }
                });

                // Checked on every page; a zero total stops the saga before anything is saved or
                // written.
                if (query.Total == 0)
                {
                    throw new Exception("UI_Informatives_Message_NoFormsToAddToFile");
                }

                foreach (var result in query.Informative4807C.ToList())
                {
                    try
                    {
                        // Amended forms take the saga's amendment reason, overwriting their own;
                        // forms that are not amended keep theirs.
                        result.AmendmentReason = result.Amended ? saga.AmendmentReason : result.AmendmentReason;
                        records.Add(GetInformative4807Cs(company, result, result.Contractor, saga.RecordType, year.Year));
                        // Set only after the record was built, so a form that throws is neither
                        // stamped with the batch nor added to the file.
                        result.BatchId = saga.BatchId;
                        amendedReason = result.AmendmentReason;
                    }
                    catch (Exception)
                    {
                        // Individuals are reported as first and last name, and every other
                        // contractor type as its company name.
                        string nombre = result.Contractor.ContractorTypeId == ContractorType.Individual
                                     ? $"{result.Contractor.FirstName} {result.Contractor.LastName}"
                                     : result.Contractor.CompanyName;
                        errors.Add(nombre);
                    }
                }

                // The loop repeats while a page comes back full at the 1024 page size; for example
                // 2500 forms take three queries, of 1024, 1024 and 452, and the short page ends
                // the loop.
                nextPage++;
            } while (query.Informative4807C.ToList().Count == 1024);

            // Runs before the error check, so batch ids on forms that converted are saved even
            // when the saga then throws for the others.
            _session.SaveChanges();

            if (errors.Count > 0)
            {
                // The exception carries the list of payee names, and no file bytes are returned.
                throw new W2MissingDataException(errors, "UI_Informative_Message_MissingData");
            }

            // Both closing records are built only after every detail record, because they depend
            // on the last amendedReason.
            records.Add(Get4807C1Record(company, year.Year, saga.FileType, amendedReason));
            records.Add(EFileCommon.Get4805Records(company, year.Year, FormType, saga.FileType, amendedReason,
                                                   InformativeType.I480_7C));

            // Encoding.ASCII writes any non-ASCII character as a question mark. The Flush call is
            // required because StreamWriter buffers, and without it ToArray could miss the tail of
            // the file.
            var stream = new MemoryStream();
            var streamWriter = new StreamWriter(stream, Encoding.ASCII);
            engine.WriteStream(streamWriter, records);
            streamWriter.Flush();
            return stream.ToArray();
        }

        /// <summary>
        /// Maps one 480.7C form and its contractor to a detail record; any exception it throws is
        /// caught in Handle and reported under the payee's name.
        /// </summary>
        private I4807CRecordStructure GetInformative4807Cs(Company company, Informative4807C i4807C, Contractor contractor,
                                                           string recordType, string year)
        {
            I4807CRecordStructure reportForm = new I4807CRecordStructure();
            reportForm.ControlNumber = i4807C.SerialNumber;
            reportForm.DocumentType = recordType;
            reportForm.TaxYear = year;
            reportForm.PayerIdType = CompanyHelper.GetPayerIdType(company);

            // Matches a nine-digit number in 3-2-4 groups, with or without dashes.
            var regex = new Regex(@"^\d{3}\-?\d{2}\-?\d{4}$");
            var matchSsn = regex.IsMatch(contractor.AlternateId);

            // Matches exactly nine digits with no dashes.
            var regex2 = new Regex(@"^\d{9}$");
            var matchForeignTin = regex2.IsMatch(contractor.AlternateId);

            reportForm.PayerEin = company.EIN;

            // "1" when any of the ten distribution or economic-emergency amounts is above zero;
            // all zero or negative amounts leave it empty.
            reportForm.ReportDistributions = (i4807C.Data.Distributions.AmountDistributed > decimal.Zero ||
                                              i4807C.Data.Distributions.TaxableAmount > decimal.Zero ||
                                              i4807C.Data.Distributions.AmountPrepaidSect108_01b9Or1012Db >
                                              decimal.Zero ||
                                              i4807C.Data.Distributions.AfterTaxContributions > decimal.Zero ||
                                              i4807C.Data.Distributions.ExemptIncome > decimal.Zero ||
                                              i4807C.Data.Distributions.EconomicEmergency.Exempt > decimal.Zero ||
                                              i4807C.Data.Distributions.EconomicEmergency.Taxable > decimal.Zero ||
                                              i4807C.Data.Distributions.EconomicEmergency.Prepayment > decimal.Zero ||
                                              i4807C.Data.Distributions.EconomicEmergency.AfterTaxContributions >
                                              decimal.Zero ||
                                              i4807C.Data.Distributions.EconomicEmergency.Subtotal > decimal.Zero)
                                                 ? "1"
                                                 : string.Empty;

            reportForm.PayerName = CompanyHelper.GetPayerName(company).ToEfileNoSpecialCharacterOrSymbol(30, true);
            reportForm.PayerPostalAddressLine1 = company.PostalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35, true);
            reportForm.PayerPostalAddressLine2 = company.PostalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35, true);
            reportForm.PayerPostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
            reportForm.PayerPostalState = company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper();
            // The zip is normalised once and then split into the five-digit part and the extension
            // part.
            var zip = EFileCommon.FormatZip(company.PostalAddress.Zip);
            reportForm.PayerPostalZip = EFileCommon.FormatPostalZip(zip);
            reportForm.PayerPostalZipExt = EFileCommon.FormatPostalZipExt(zip);

            // These checks run in sequence and later matches overwrite earlier ones; for example
            // an individual with an EIN on the company and an AlternateId starting with 9 gets 2
            // and then 3, so 3 is kept, and a company contractor with an AlternateId ends at 5,
            // not 1.
            var type = contractor.ContractorTypeId;
            if (type == ContractorType.Company && !string.IsNullOrWhiteSpace(company.EIN) && company.EIN != "000000000")
            {
                reportForm.TypeIdPayee = 1;
            }

            if (type == ContractorType.Individual && !string.IsNullOrWhiteSpace(company.EIN) &&
                company.EIN != "000000000")
            {
                reportForm.TypeIdPayee = 2;
            }

            if (type == ContractorType.Individual && !string.IsNullOrWhiteSpace(contractor.AlternateId) &&
                contractor.AlternateId.StartsWith("9"))
            {
                reportForm.TypeIdPayee = 3;
            }

            if (type == ContractorType.Individual && !string.IsNullOrWhiteSpace(contractor.AlternateId) &&
                !contractor.AlternateId.StartsWith("9"))
            {
                reportForm.TypeIdPayee = 4;
            }

            if (type == ContractorType.Company && !string.IsNullOrWhiteSpace(contractor.AlternateId))
            {
                reportForm.TypeIdPayee = 5;
            }

            // Only these three residency types set a value; any other leaves PayeeResidentType
            // unset.
            if (i4807C.Contractor.RetirementPlansAndAnnuitiesTypeId != null)
            {
                switch (i4807C.Contractor.RetirementPlansAndAnnuitiesTypeId)
                {
                    case RetirementPlansAndAnnuitiesType.Resident:
                        reportForm.PayeeResidentType = "1";
                        break;
                    case RetirementPlansAndAnnuitiesType.NonresidentUSCitizen:
                        reportForm.PayeeResidentType = "2";
                        break;
                    case RetirementPlansAndAnnuitiesType.NonresidentAlien:
                        reportForm.PayeeResidentType = "3";
                        break;
                }
            }

            // When SSN is nine zeros and AlternateId starts with 9 and fits either pattern,
            // AlternateId goes in the SSN field without dashes, for example 912-34-5678 becomes
            // 912345678, and PayeeId is blank; otherwise both are copied unchanged.
            if (contractor.SSN == "000000000" && contractor.AlternateId.StartsWith("9") && (matchForeignTin || matchSsn))
            {
                reportForm.PayeeSSN = contractor.AlternateId.Replace("-", "");
                reportForm.PayeeId = string.Empty;
            }
            else
            {
                reportForm.PayeeSSN = contractor.SSN;
                reportForm.PayeeId = contractor.AlternateId;
            }

            reportForm.PayeeName = CompanyHelper.GetPayeeName(contractor, i4807C.Contractor.ContractorTypeId);
            reportForm.AccountNo = i4807C.Data.AccountNumber;
            reportForm.PayeePostalAddressLine1 = contractor.PostalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35, true);
            reportForm.PayeePostalAddressLine2 =
                contractor.PostalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35, true);
            reportForm.PayeePostalCity = contractor.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
            reportForm.PayeePostalState = contractor.PostalAddress.State.ReplaceSpecialCharacters().ToUpper();
            zip = EFileCommon.FormatZip(contractor.PostalAddress.Zip);
            reportForm.PayeePostalZip = EFileCommon.FormatPostalZip(zip);
            reportForm.PayeePostalZipExt = EFileCommon.FormatPostalZipExt(zip);
            reportForm.PlanEin = i4807C.Data.PlanEid;
            reportForm.PlanName = i4807C.Data.PlanName;
            reportForm.PlanSponsorsName = i4807C.Data.PlanSponsorName;
            // An enum value missing from this map throws KeyNotFoundException, which Handle
            // catches and reports as missing data for this payee.
            var dictionary = new Dictionary<FormOfDistribution, string>
                                 {
                                     { FormOfDistribution.LumpSum, "L" },
                                     { FormOfDistribution.Partial, "P" },
                                     { FormOfDistribution.AnnuityOrPeriodicPayments, "E" },
                                 };
            reportForm.FormOfDistribution = dictionary[i4807C.Data.FormOfDistributionId];
            var typeDictionary = new Dictionary<PlanOrAnnuityType, string>
                                     {
                                         { PlanOrAnnuityType.Governmental, "G" },
                                         { PlanOrAnnuityType.Annuity, "A" },
                                         { PlanOrAnnuityType.QualifiedPrivate, "P" },
                                         { PlanOrAnnuityType.NonQualified, "N" },
                                         { PlanOrAnnuityType.VariableAnnuity, "AV" },
                                     };

            // Same lookup rule as the distribution form; VariableAnnuity is the only two-letter
            // code.
            reportForm.PlanOrAnnuityType = typeDictionary[i4807C.Data.PlanOrAnnuityTypeId];
            // A missing Amount block makes every amount taken from it zero instead of failing.
            reportForm.RolloverContributions = i4807C.Data.Amount?.RolloverContributions ?? decimal.Zero;
            reportForm.RolloverDistribution = i4807C.Data.Amount?.RolloverDistribution ?? decimal.Zero;
            reportForm.CostOfPensionOrAnnuity = i4807C.Data.Amount?.CostOfPensionOrAnnuity ?? decimal.Zero;
            reportForm.TaxWithheldLumpSumDistributions20Pct = i4807C.Data.Amount?.TaxWithheldLumpSumDistributions20Pct ??
                                                              decimal.Zero;
            reportForm.TaxWithheldLumpSumDistributions10Pct = i4807C.Data.Amount?.TaxWithheldLumpSumDistributions10Pct ??
                                                              decimal.Zero;
            reportForm.TaxWithheldDistributionsFromRetirementSavingsAccountProgram10Pct = i4807C.Data.Amount
                                                                                              ?.
                                                                                              TaxWithheldDistributionsFromRetirementSavingsAccountProgram10Pct ??
                                                                                          decimal.Zero;
            reportForm.TaxWithheldRolloverRetirementSavingsAccountProgram =
                i4807C.Data.Amount?.TaxWithheldRolloverRetirementSavingsAccountProgram ?? decimal.Zero;
            reportForm.TaxWithheldNonresidentDistributions =
                i4807C.Data.Amount?.TaxWithheldNonresidentDistributions ?? decimal.Zero;
            reportForm.AmountDistributed = i4807C.Data.Distributions?.AmountDistributed ?? decimal.Zero;
            reportForm.AmountPrepaidSect108_01b9Or1012Db = i4807C.Data.Distributions?.AmountPrepaidSect108_01b9Or1012Db ??
                                                           decimal.Zero;
            reportForm.TaxableAmount = i4807C.Data.Distributions?.TaxableAmount ?? decimal.Zero;
            reportForm.AfterTaxContributions = i4807C.Data.Distributions?.AfterTaxContributions ?? decimal.Zero;
            // When code 1 is "N" and code 2 is filled, code 2 goes in DistributionCode and "N"
            // moves to DistributionCodeOther; for example N and F give F and N. Otherwise code 1
            // is used and the other field is empty.
            reportForm.DistributionCode =
                i4807C.Data.Distributions?.DistributionCode1 == "N" &&
                !string.IsNullOrWhiteSpace(i4807C.Data.Distributions.DistributionCode2)
                    ? i4807C.Data.Distributions?.DistributionCode2
                    : i4807C.Data.Distributions?.DistributionCode1;
            reportForm.DistributionCodeOther =
                i4807C.Data.Distributions?.DistributionCode1 == "N" &&
                !string.IsNullOrWhiteSpace(i4807C.Data.Distributions.DistributionCode2)
                    ? "N"
                    : "";
            reportForm.EconomicEmergencyExempt = i4807C.Data.Distributions?.EconomicEmergency?.Exempt ?? decimal.Zero;
            reportForm.EconomicEmergencyTaxable = i4807C.Data.Distributions?.EconomicEmergency?.Taxable ?? decimal.Zero;
            reportForm.EconomicEmergencyPrepayment = i4807C.Data.Distributions?.EconomicEmergency?.Prepayment ?? decimal.Zero;
            reportForm.EconomicEmergencyAfterTaxContributions = i4807C.Data.Distributions?.EconomicEmergency?.AfterTaxContributions ?? decimal.Zero;
            reportForm.EconomicEmergencyTotal = i4807C.Data.Distributions?.EconomicEmergency?.Subtotal ?? decimal.Zero;
            reportForm.TaxWithheldEconomicEmergency = i4807C.Data.Distributions?.TaxWithheldEconomicEmergency ?? decimal.Zero;
            reportForm.TaxWithheldRolloverOfQualifiedPlanToNonDeductibleIRA = i4807C.Data.Amount?.TaxWithheldRolloverOfQualifiedPlanToNonDeductibleIRA ?? decimal.Zero;
            reportForm.TaxWithheldOtherDistributions = i4807C.Data.Amount?.TaxWithheldOtherDistributions ?? decimal.Zero;
            reportForm.TaxWithheldOtherDistributionsOfQualifiedPlans10Pct = i4807C.Data.Amount?.TaxWithheldOtherDistributionsOfQualifiedPlans10Pct ?? decimal.Zero;
            reportForm.TaxWithheldPeriodicPaymentsNonQualifiedPlans = i4807C.Data.Amount?.TaxWithheldPeriodicPaymentsNonQualifiedPlans ?? decimal.Zero;
            reportForm.TaxWithheldAnnuities = i4807C.Data.Amount?.TaxWithheldAnnuities ?? decimal.Zero;

            // The separate name parts are filled only for individual payees; company payees rely
            // on PayeeName alone.
            if (i4807C.Contractor.ContractorTypeId == ContractorType.Individual)
            {
                reportForm.PayeeFirstName = contractor.FirstName.ToEfileNoSpecialCharacterOrSymbol(0, false);
                reportForm.PayeeMiddleName = contractor.MiddleName.ToEfileNoSpecialCharacterOrSymbol(0, false);
                reportForm.PayeeLastName = contractor.LastName.ToEfileNoSpecialCharacterOrSymbol(0, false);
                reportForm.PayeeSecondLastName = contractor.SecondLastName.ToEfileNoSpecialCharacterOrSymbol(0, false);
            }

            reportForm.GovernmentalRetirementFund = i4807C.Data.Amount?.GovernmentalRetirementFund ?? decimal.Zero;
            reportForm.TaxWithheldAnnuityOrPeriodicPayments = i4807C.Data.Amount?.TaxWithheldAnnuityOrPeriodicPayments ??
                                                              decimal.Zero;
            reportForm.DatePensionStarted = i4807C.Data.DatePensionStarted;
            reportForm.ExemptIncome = i4807C.Data.Distributions?.ExemptIncome ?? decimal.Zero;
            // The original form's serial number is carried for amended forms and for record type
            // "X"; all other forms send 0.
            reportForm.ControlNumberOfOriginal480s = i4807C.Amended || recordType == "X"
                                                         ? i4807C.OriginalSerialNumber
                                                         : 0;

            // A reason is sent only for amended forms outside record type "X", and a blank or null
            // reason becomes "Correcciones".
            if (recordType != "X" && i4807C.Amended)
            {
                reportForm.ReasonForChange = i4807C.AmendmentReason == "" || i4807C.AmendmentReason == null
                                                 ? "Correcciones"
                                                 : i4807C.AmendmentReason;
            }
            else
            {
                reportForm.ReasonForChange = string.Empty;
            }

            return reportForm;
        }

        /// <summary>
        /// Builds the 480.7C.1 summary record from the company's own data plus withholding totals.
        /// A file type of "O" gives document type "O", and any other value gives "A". The amendment
        /// reason is kept only when the file type is "A".
        /// </summary>
        private I4807C1_RecordStructure Get4807C1Record(Company company, string year, string fileType, string amendedReason)
        {
            I4807C1_RecordStructure recordStructure = new I4807C1_RecordStructure
                                                          {
                                                              DocumentType = fileType == "O" ? "O" : "A",
                                                              ReasonForChange =
                                                                  fileType == "A" ? amendedReason : string.Empty,
                                                              TaxYear = year,
                                                              PayerIdType = CompanyHelper.GetPayerIdType(company)
                                                          };
            // A company with no industrial code sends an empty business type.
            recordStructure.WithholdingAgentBusinessType = company.IndustrialCodeId?.ToString() ?? string.Empty;
            recordStructure.WithholdingAgentEin = company.EIN;
            recordStructure.WithholdingAgentName = CompanyHelper.GetPayerName(company).ToEfileNoSpecialCharacterOrSymbol(
                30, true);
            recordStructure.WithholdingAgentBusinessName = CompanyHelper.GetBusinessName(company);
            recordStructure.WithholdingAgentPhone = company.Phone;
            var zip = EFileCommon.FormatZip(company.PostalAddress.Zip);
            recordStructure.WithholdingAgentPostalAddressLine1 =
                company.PostalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35, true);
            recordStructure.WithholdingAgentPostalAddressLine2 =
                company.PostalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35, true);
            recordStructure.WithholdingAgentPostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
            recordStructure.WithholdingAgentPostalState = company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper();
            recordStructure.WithholdingAgentPostalZip = EFileCommon.FormatPostalZip(zip);
            recordStructure.WithholdingAgentPostalZipExt = EFileCommon.FormatPostalZipExt(zip);

            // The zip variable is reused, so the physical zip fields come from the physical
            // address and not from the postal one.
            zip = EFileCommon.FormatZip(company.PhysicalAddress.Zip);
            recordStructure.WithholdingAgentPhysicalAddressLine1 =
                company.PhysicalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35, true);
            recordStructure.WithholdingAgentPhysicalAddressLine2 =
                company.PhysicalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35, true);
            recordStructure.WithholdingAgentPhysicalCity =
                company.PhysicalAddress.City.ReplaceSpecialCharacters().ToUpper();
            recordStructure.WithholdingAgentPhysicalState =
                company.PhysicalAddress.State.ReplaceSpecialCharacters().ToUpper();
            recordStructure.WithholdingAgentPhysicalZip = EFileCommon.FormatPostalZip(zip);
            recordStructure.WithholdingAgentPhysicalZipExt = EFileCommon.FormatPostalZipExt(zip);
            recordStructure.WithholdingAgentEmail = company.Email;

            // A stored 480.7C.1 is preferred. When none exists, one is mapped from the summary
            // reducer, and calculated stays false so that CalculateTotals is told the figures were
            // not previously calculated.
            var q7C1 = Bus.Query<I480_7C1>(new I480_7C1Query {CompanyId = company.Id});

            var calculate = new CalculateInformative4807C1();
            bool calculated = false;
            if (q7C1 == null)
            {
                q7C1 = InformativeMapping.Map7C1FromReducer(Bus.Query<Informative4807C1SummaryReducer.Result>(new Informative4807C1SummaryQuery { CompanyId = company.Id }));
            }
            else
            {
                calculated = true;
            }
            // Totals are computed on the mapped model, and the record's withholding and monthly
            // fields are all read from that result.
            var totalModel = calculate.CalculateTotals(Mapper.Map<I480_7C1NewModel>(q7C1), calculated);

            recordStructure.TaxWithheldPeriodicPaymentsQualifiedGovernmentalPlans = totalModel.TaxWithheldPeriodicPaymentsQualifiedGovernmentalPlans;
            recordStructure.TaxWithheldFromLumpSumDistributions20 = totalModel.TaxWithheldFromLumpSumDistributions20;
            recordStructure.TaxWithheldFromLumpSumDistributions10 = totalModel.TaxWithheldFromLumpSumDistributions10;
            recordStructure.TaxWithheldDistributionsNonQualifiedPlans = totalModel.TaxWithheldDistributionsNonQualifiedPlans;
            recordStructure.TaxWithheldOtherDistributionsQualifiedPlans10 = totalModel.TaxWithheldOtherDistributionsQualifiedPlans10;
            recordStructure.TaxWithheldAnnuities = totalModel.TaxWithheldAnnuities;
            recordStructure.TaxWithheldRolloverQualifiedPlanNonDeductibleIndividualRetirementAccount = totalModel.TaxWithheldRolloverQualifiedPlanNonDeductibleIndividualRetirementAccount;
            recordStructure.TaxWithheldDistributionsRetirementSavingsAccountProgram10 = totalModel.TaxWithheldDistributionsRetirementSavingsAccountProgram10;
            recordStructure.TaxWithheldRolloverRetirementSavingsAccountProgramNonDeductibleIndividualRetirementAccount10 = totalModel.TaxWithheldRolloverRetirementSavingsAccountProgramNonDeductibleIndividualRetirementAccount10;
            recordStructure.TaxWithheldNonresidentsDistributions = totalModel.TaxWithheldNonresidentsDistributions;
            recordStructure.TaxWithheldOtherDistributions = totalModel.TaxWithheldOtherDistributions;
            recordStructure.IncomeTaxWithheldEligibleDistributionsReasonExtremeEconomicEmergencyDueHurricane = totalModel.IncomeTaxWithheldEligibleDistributionsReasonExtremeEconomicEmergencyDueHurricane;
            recordStructure.TotalTaxWithheld = totalModel.TotalTaxWithheld;

            // Add the months of the submission
            recordStructure.January = totalModel.Part2.January;
            recordStructure.February = totalModel.Part2.February;
            recordStructure.March = totalModel.Part2.March;
            recordStructure.April = totalModel.Part2.April;
            recordStructure.May = totalModel.Part2.May;
            recordStructure.June = totalModel.Part2.June;
            recordStructure.July = totalModel.Part2.July;
            recordStructure.August = totalModel.Part2.August;
            recordStructure.September = totalModel.Part2.September;
            recordStructure.October = totalModel.Part2.October;
            recordStructure.November = totalModel.Part2.November;
            recordStructure.December = totalModel.Part2.December;
            recordStructure.MonthTotal = totalModel.Part2.Total;

            // The summary reducer is queried here for the form count, which is a second call to it
            // when no stored 480.7C.1 was found.
            var formCount = Bus.Query<Informative4807C1SummaryReducer.Result>(new Informative4807C1SummaryQuery {CompanyId = company.Id});
            recordStructure.TotalForms = formCount.TotalCount;

            return recordStructure;
        }

    }
}
