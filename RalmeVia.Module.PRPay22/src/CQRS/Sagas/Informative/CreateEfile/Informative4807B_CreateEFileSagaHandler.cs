/*
 * Builds a byte-array e-file from a company's 4807B informative forms that have a serial number
 * but no e-file confirmation number. Handle pages through the matching forms and fills one records
 * list in file order: an SU record, a PA record, one 4807B record per form, one summary record
 * from Get4807B17BRecord, then the 4805 record(s). FileHelpers' MultiRecordEngine writes that list
 * as ASCII. Each form that builds gets the saga's BatchId and is stored in the session. Any form
 * that fails is only noted during paging, and afterwards the whole call throws without returning a
 * file.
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
using RalmeVia.Utils;
using RalmeVia.Utils.Exceptions;
using RalmeVia.Utils.Extensions;
using RalmeVia.Utils.Helpers;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas.Informative.CreateEfile
{
    public class Informative4807B_CreateEFileSagaHandler : SagaHandler<Informative4807B_CreateEFileSaga, byte[]>
    {
        private readonly IDocumentSession _session;
        /// <summary>
        /// Passed as the form type to both the PA header and the 4805 records, so the two use the
        /// same value.
        /// </summary>
        private const string FormType = "7";

        public Informative4807B_CreateEFileSagaHandler(IDocumentSession session)
        {
            _session = session;
            // A RavenDB session throws once it passes its request limit; lifting it lets one call
            // load and store forms across any number of pages.
            _session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
        }

        public override byte[] Handle(Informative4807B_CreateEFileSaga saga)
        {
            //Load Company
            string companyId = _session.GetStringId<Company>(saga.CompanyId);
            Company company = _session.Load<Company>(companyId);
            Data.Entities.Application application = Bus.Query<Data.Entities.Application>(new ApplicationQuery());

            // The preparer is read by the PA, SU and summary records, so a blank preparer id stops
            // the build before any form is queried.
            if (string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Preparer))
            {
                throw new Exception("Missing Preparer Info");
            }

            Preparer preparer = _session.Load<Preparer>(company.AnnualInformation.InformativeReturns.Preparer);

            // The paging model is 1-based, and page 1 is also the only page that checks for an
            // empty result.
            int page = 1;
            //Load InformativeForm
            Informative4807B_SearchQueryResult informativeFormsResult;
            // The order in which objects are added here is the order in which the lines appear in
            // the file.
            var records = new List<object>();

            // Each record object is written with the layout of its own registered type, so every
            // type added to records must be in this list.
            var engine = new MultiRecordEngine(
                typeof(I4807BRecordStructure),
                typeof(I480SURecordStructure),
                typeof(I480PARecordStructure),
                typeof(I4807B1_7B_RecordStructure),
                typeof(I4805_RecordStructure)
                );

            records.Add(EFileCommon.GetI480SuRecord(company, preparer, saga.Resubmit));
            records.Add(EFileCommon.GetI480PaRecord(company, preparer, application.Year, FormType, saga.FileType));

            // Holds the AmendmentReason of the last form that built without error, amended or not;
            // it stays empty if none did, and it feeds the summary and 4805 records.
            string amendedReason = string.Empty;
            var payeesFailedWithMissingData = new List<string>();

            StreamWriter writer;
            do
            {
                // Asks for forms of the saga's document type that have a serial number and no
                // e-file confirmation number, ordered by serial number, 1024 per page.
                informativeFormsResult = Bus.Query<Informative4807B_SearchQueryResult>(new Informative4807B_SearchQuery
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

                // Only a first page with a zero total means there is nothing to file; an empty
                // later page just ends the loop.
                if (page == 1 && informativeFormsResult.Total == 0)
                {
                    throw new Exception("UI_Informatives_Message_NoFormsToAddToFile");
                }

                foreach (Informative4807B informative in informativeFormsResult.Informative480)
                {
                    //Create 4807 records
                    try
                    {
                        // Amended forms take the saga's reason, and other forms keep their own,
                        // before the record is built from them.
                        informative.AmendmentReason = informative.Amended ? saga.AmendmentReason : informative.AmendmentReason;
                        records.Add(GetInformative4807Bs(company, informative, informative.Contractor, saga.RecordType, application.Year, saga.FileType));
                        // The BatchId is set and the form stored only after its record has been
                        // added, so a form whose record throws is neither stamped nor stored.
                        informative.BatchId = saga.BatchId;
                        _session.Store(informative);
                        amendedReason = informative.AmendmentReason;
                    }
                    catch (Exception)
                    {
                        // Individuals are listed by first and last name, and all other contractor
                        // types by company name.
                        string payeeName = informative.Contractor.ContractorTypeId == ContractorType.Individual
                            ? $"{informative.Contractor.FirstName} {informative.Contractor.LastName}"
                            : informative.Contractor.CompanyName;
                        payeesFailedWithMissingData.Add(payeeName);
                    }
                }

                // Paging goes on while a page comes back full. With 1500 forms, page 2 holds 476
                // and the loop stops. With 2048 forms, page 3 is fetched, comes back empty and
                // ends the loop.
                page++;
            } while (informativeFormsResult.Informative480.ToList().Count == 1024);

            // The check runs after all pages, so the exception names every failing payee at once
            // and no file is produced.
            if (payeesFailedWithMissingData.Count > 0)
            {
                throw new W2MissingDataException(payeesFailedWithMissingData, "UI_Informative_Message_MissingData");
            }

			// The summary and 4805 records come after all the detail records and use the last
			// amendedReason.
			records.Add(Get4807B17BRecord(company, application.Year, saga.FileType, amendedReason, preparer));
			records.Add(EFileCommon.Get4805Records(company, application.Year, FormType, saga.FileType, amendedReason, InformativeType.I480_7B, preparer));

				using (var stream = new MemoryStream())
            {
                // ASCIIEncoding writes any non-ASCII character as '?'.
                using (writer = new StreamWriter(stream, new ASCIIEncoding()))
                {
                    engine.WriteStream(writer, records);
                    // StreamWriter buffers its output, so without this flush ToArray could miss
                    // the last records.
                    writer.Flush();
                    return stream.ToArray();
                }
            }
        }

        /// <summary>
        /// Maps one form and its contractor onto a 4807B detail record. An exception here, for
        /// example from a null nested address or an unmapped IndicatePurpose, is caught in Handle
        /// and reported as that payee's missing data.
        /// </summary>
        private I4807BRecordStructure GetInformative4807Bs(Company company, Informative4807B i4807B, Contractor contractor, string recordType, string year, string fileType)
        {
            var information = new I4807BRecordStructure();

            #region Withholding Agent Section

            information.ControlNumber = i4807B.SerialNumber;
            information.DocumentType = recordType;
            information.TaxYear = year;
            information.PayerIdType = CompanyHelper.GetPayerIdType(company);
            information.WithholdingAgentEin = company.EIN;
            information.WithholdingAgentName = CompanyHelper.GetPayerName(company).ToEfileNoSpecialCharacterOrSymbol(30);
            information.WithholdingAgentPostalAddressLine1 = company.PostalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35);
            information.WithholdingAgentPostalAddressLine2 = company.PostalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35);
            information.WithholdingAgentPostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
            information.WithholdingAgentPostalState = company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper();
            var withholdingAgentZip = EFileCommon.FormatZip(company.PostalAddress.Zip);
            information.WithholdingAgentPostalZip = EFileCommon.FormatPostalZip(withholdingAgentZip);
            information.WithholdingEmail = company.Email;
            information.WithholdingPhoneNumber = company.Phone;

            #endregion



            #region Benificiary Section

            // Company beneficiaries get type 1, and every other contractor type gets 2.
            information.TypeIdBeneficiary = contractor.ContractorTypeId == ContractorType.Company ? 1 : 2;
            information.BeneficiarySSN = contractor.SSN;
            // The date parts are plain ToString values, so 5 March gives "3" and "5" with no zero
            // padding.
            information.BeneficiaryBirthYear = i4807B.Data.Birthday.Year.ToString();
            information.BeneficiaryBirthMonth = i4807B.Data.Birthday.Month.ToString();
            information.BeneficiaryBirthDay = i4807B.Data.Birthday.Day.ToString();
            information.BeneficiaryName = CompanyHelper.GetPayeeName(contractor, contractor.ContractorTypeId);
            information.BeneficiaryPostalAddressLine1 = contractor.PostalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35);
            information.BeneficiaryPostalAddressLine2 = contractor.PostalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35);
            information.BeneficiaryPostalCity = contractor.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
            information.BeneficiaryPostalState = contractor.PostalAddress.State.ReplaceSpecialCharacters().ToUpper();
            var zip = EFileCommon.FormatZip(contractor.PostalAddress.Zip);
            information.BeneficiaryPostalZip = EFileCommon.FormatPostalZip(zip);
            // The bank account on the form wins. The contractor's account is the fallback, and an
            // empty string is used when neither is set.
            information.BeneficiaryBankAccountNo = string.IsNullOrWhiteSpace(i4807B.Data.BankAccountNo) ? string.IsNullOrWhiteSpace(contractor.BankAccountNo) ? string.Empty : contractor.BankAccountNo : i4807B.Data.BankAccountNo;

            #endregion

            #region Contributor Section

            // Contributor type is always 2, whatever contributor data the form holds.
            information.TypeIdContributor = 2;
            information.ContributorSSN = i4807B.Data.ContributorInformation == null ? string.Empty : i4807B.Data.ContributorInformation.SSN;
            information.ContributorRelationship = i4807B.Data.ContributorInformation == null ? string.Empty : i4807B.Data.ContributorInformation.Relationship;
            // Empty when there is no contributor, and also when the beneficiary is an individual.
            information.ContributorName = i4807B.Data.ContributorInformation == null ? string.Empty : contractor.ContractorTypeId == ContractorType.Individual ? string.Empty : i4807B.Data.ContributorInformation.Name.ToEfileNoSpecialCharacterOrSymbol(0, true);
            information.ContributorPostalAddressLine1 = i4807B.Data.ContributorInformation == null ? string.Empty : i4807B.Data.ContributorInformation.Address.Street.ToEfileNoSpecialCharacterOrSymbol(35);
            information.ContributorPostalAddressLine2 = i4807B.Data.ContributorInformation == null ? string.Empty : i4807B.Data.ContributorInformation.Address.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35);
            information.ContributorPostalCity = i4807B.Data.ContributorInformation == null ? string.Empty : i4807B.Data.ContributorInformation.Address.City.ReplaceSpecialCharacters().ToUpper();
            information.ContributorPostalState = i4807B.Data.ContributorInformation == null ? string.Empty : i4807B.Data.ContributorInformation.Address.State.ReplaceSpecialCharacters().ToUpper();
            var contributorZip = i4807B.Data.ContributorInformation == null ? string.Empty : EFileCommon.FormatZip(i4807B.Data.ContributorInformation.Address.Zip);
            // Keeps the first five characters of the formatted zip, so a nine-digit zip loses its
            // extension and a zip shorter than five becomes empty.
            information.ContributorPostalZip = string.IsNullOrEmpty(contributorZip) || contributorZip.Length < 5 ? string.Empty : contributorZip.Substring(0, 5);

            #endregion

            #region Amounts Section

            // A null Amount or Distributions section gives zero for each field of that section.
            information.TotalBalanceOfAccount = i4807B.Data.Amount == null ? decimal.Zero : i4807B.Data.Amount.TotalBalanceOfAccount;
            information.ContributionsDuringTaxableYear = i4807B.Data.Amount == null ? decimal.Zero : i4807B.Data.Amount.ContributionsDuringTaxableYear;
            information.RolloverContributions = i4807B.Data.Amount == null ? decimal.Zero : i4807B.Data.Amount.RolloverContributions;
            information.RolloverWithdrawals = i4807B.Data.Amount == null ? decimal.Zero : i4807B.Data.Amount.RolloverWithdrawals;
            information.RefundExcessContributions = i4807B.Data.Amount == null ? decimal.Zero : i4807B.Data.Amount.RefundExcessContributions;

            information.TaxWithheldInterest = i4807B.Data.Amount == null ? decimal.Zero : i4807B.Data.Amount.TaxWithheldInterest;
            information.TaxWithheldDistributions = i4807B.Data.Amount == null ? decimal.Zero : i4807B.Data.Amount.TaxWithheldDistributions;

            information.Contributions = i4807B.Data.Distributions == null ? decimal.Zero : i4807B.Data.Distributions.Contributions;
            information.TaxableInterest = i4807B.Data.Distributions == null ? decimal.Zero : i4807B.Data.Distributions.IncreaseTaxableInterest;
            information.ExemptInterest = i4807B.Data.Distributions == null ? decimal.Zero : i4807B.Data.Distributions.IncreaseExemptInterest;
            information.IncomeSourcesInPR = i4807B.Data.Distributions == null ? decimal.Zero : i4807B.Data.Distributions.IncreaseIncomeSourcesInPR;
            information.IncomeSourcesOutPR = i4807B.Data.Distributions == null ? decimal.Zero : i4807B.Data.Distributions.IncreaseIncomeSourcesOutPR;

            information.Total = i4807B.Data.Distributions == null ? decimal.Zero : i4807B.Data.Distributions.Total;
            information.Prepaid = i4807B.Data.Distributions == null ? decimal.Zero : i4807B.Data.Distributions.Prepaid;

            // Gives the default financial type from the form's IndicatePurpose; the amounts below
            // can override it.
            var financials = new Dictionary<IndicatePurpose, string>
			{
			    { IndicatePurpose.Contributions, "C" },
			    { IndicatePurpose.Distributions, "D" },
			    { IndicatePurpose.Both, "B" }
			};

            // An IndicatePurpose outside these three keys makes the indexer throw
            // KeyNotFoundException.
            information.TypeOfFinancial = financials[i4807B.Data.IndicatePurpose];


            // When a section is null, the lifted comparison is false. Any positive
            // contribution-side amount switches the type to "C".
            if (i4807B.Data?.Amount?.ContributionsDuringTaxableYear > 0 ||
               i4807B.Data?.Amount?.RolloverContributions > 0 ||
               i4807B.Data?.Amount?.RolloverWithdrawals > 0 ||
               i4807B.Data?.Amount?.RefundExcessContributions > 0)
            {
                information.TypeOfFinancial = "C";
            }

            // A positive distributions total switches the type to "D", overriding "C".
            if (i4807B.Data?.Distributions?.Total > 0)
            {
                information.TypeOfFinancial = "D";
            }
            // Both sides positive gives "B". Rollover contributions of 100 with a distributions
            // total of 50 end as "B", whatever IndicatePurpose was. With all these amounts at
            // zero, the dictionary value stays.
            if ((i4807B.Data?.Amount?.ContributionsDuringTaxableYear > 0 ||
               i4807B.Data?.Amount?.RolloverContributions > 0 ||
               i4807B.Data?.Amount?.RolloverWithdrawals > 0 ||
               i4807B.Data?.Amount?.RefundExcessContributions > 0) &&
               i4807B.Data?.Distributions?.Total > 0
                )
            {
                information.TypeOfFinancial = "B";
            }

            #endregion

            #region Beneficiary data (if is an individual)

            // The split name fields are left empty for company beneficiaries.
            information.BeneficiaryFirstName = contractor.ContractorTypeId == ContractorType.Company ? string.Empty : contractor.FirstName.ToEfileNoSpecialCharacterOrSymbol(0, false);
            information.BeneficiaryMiddleName = contractor.ContractorTypeId == ContractorType.Company ? string.Empty : contractor.MiddleName.ToEfileNoSpecialCharacterOrSymbol(0, false);
            information.BeneficiaryLastName = contractor.ContractorTypeId == ContractorType.Company ? string.Empty : contractor.LastName.ToEfileNoSpecialCharacterOrSymbol(0, false);
            information.BeneficiarySecondLastName = contractor.ContractorTypeId == ContractorType.Company ? string.Empty : contractor.SecondLastName.ToEfileNoSpecialCharacterOrSymbol(0, false);
            #endregion

            #region Contributor data (if is a company)
            // The contributor's single name string is split into first, middle, last and second
            // last parts; a missing part stays null through the ?. call.
            if (i4807B.Data.ContributorInformation != null)
            {
                var contributorNameArray = NameSplitter.SplitCompleteName(i4807B.Data.ContributorInformation.Name);
                information.ContributorFirstName = contributorNameArray[0]?.ToEfileNoSpecialCharacterOrSymbol(0, false);
                information.ContributorMiddleName = contributorNameArray[1]?.ToEfileNoSpecialCharacterOrSymbol(0, false);
                information.ContributorLastName = contributorNameArray[2]?.ToEfileNoSpecialCharacterOrSymbol(0, false);
                information.ContributorSecondLastName = contributorNameArray[3]?.ToEfileNoSpecialCharacterOrSymbol(0, false);
            }
            #endregion

            // Gives the payee id type and id reported as the original for this form and file type.
            var payee = InformativeCreateEFileCommon.GetOriginalPayee(i4807B, fileType);

            information.PayeeIdTypeOriginal = payee.PayeeIdType;
            information.PayeeIdOriginal = payee.PayeeId;
            // The original serial number is sent for amended forms and for record type "X";
            // otherwise 0 is sent.
            information.ControlNumberOfOriginal480s = i4807B.Amended || recordType == "X" ? i4807B.OriginalSerialNumber : 0;
            // Record type "X" never carries a reason. An amended form with a blank reason gets
            // "Correcciones".
            information.ReasonForChange = recordType != "X" && i4807B.Amended
                ? (string.IsNullOrEmpty(i4807B.AmendmentReason) ? "Correcciones" : i4807B.AmendmentReason)
                : string.Empty;

            return information;
        }

        /// <summary>
        /// Builds the single summary record: withholding agent data, yearly totals and monthly
        /// amounts, preparer details when a paid specialist prepared the return, and the form
        /// count.
        /// </summary>
        private I4807B1_7B_RecordStructure Get4807B17BRecord(Company company, string year, string fileType, string amendedReason, Preparer preparer)
        {
            var information = new I4807B1_7B_RecordStructure();

            // Only "O" stays "O"; any other file type, null included, becomes "A".
            information.DocumentType = fileType == "O" ? "O" : "A"; //'A' Amendment
            // The reason is sent only for file type exactly "A", so a type such as "X" gets
            // document type "A" with an empty reason.
            information.ReasonForChange = fileType == "A" ? amendedReason : string.Empty;
            information.TaxYear = year;
            information.PayerIdType = CompanyHelper.GetPayerIdType(company);
            information.WithholdingAgentBusinessType = company.IndustrialCodeId?.ToString() ?? string.Empty;
            information.WithholdingAgentEin = company.EIN;
            information.WithholdingAgentName = CompanyHelper.GetPayerName(company).ToEfileNoSpecialCharacterOrSymbol(30);
            information.WithholdingAgentBusinessName = CompanyHelper.GetBusinessName(company);
            information.WithholdingAgentPhone = company.Phone;
            var withholdingAgentPostalZip = EFileCommon.FormatZip(company.PostalAddress.Zip);
            information.WithholdingAgentPostalAddressLine1 = company.PostalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35);
            information.WithholdingAgentPostalAddressLine2 = company.PostalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35);
            information.WithholdingAgentPostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
            information.WithholdingAgentPostalState = company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper();
            information.WithholdingAgentPostalZip = EFileCommon.FormatPostalZip(withholdingAgentPostalZip);
            information.WithholdingAgentPostalZipExt = EFileCommon.FormatPostalZipExt(withholdingAgentPostalZip);
            var withholdingAgentPhysicalZip = EFileCommon.FormatZip(company.PhysicalAddress.Zip);
            information.WithholdingAgentPhysicalAddressLine1 = company.PhysicalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35);
            information.WithholdingAgentPhysicalAddressLine2 = company.PhysicalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35);
            information.WithholdingAgentPhysicalCity = company.PhysicalAddress.City.ReplaceSpecialCharacters().ToUpper();
            information.WithholdingAgentPhysicalState = company.PhysicalAddress.State.ReplaceSpecialCharacters().ToUpper();
            information.WithholdingAgentPhysicalZip = EFileCommon.FormatPostalZip(withholdingAgentPhysicalZip);
            information.WithholdingAgentPhysicalZipExt = EFileCommon.FormatPostalZipExt(withholdingAgentPhysicalZip);
            information.WithholdingAgentEmail = company.Email;

            // A stored summary document is used when one exists. Otherwise one is built from the
            // reducer's summary of the company's forms.
            I480_7B17B i4807B17B = Bus.Query<I480_7B17B>(new I480_7B17BQuery { CompanyId = company.Id });

            var calculateInformative480 = new CalculateInformative4807B17B();


            if (i4807B17B == null)
            {
                i4807B17B = InformativeMapping.Map7B17BFromReducer(Bus.Query<Informative4807B17BSummaryReducer.Result>(new Informative4807B17BSummaryQuery() { CompanyId = company.Id }));
            }

            // The totals are recalculated on the mapped model, so the values copied below come
            // from CalculateTotals and not straight from the stored document.
            I480_7B17BNewModel model = calculateInformative480.CalculateTotals(Mapper.Map<I480_7B17BNewModel>(i4807B17B));

            information.Interests17Prc = model.Interests17Prc;
            information.IncomeFromSourcesWithingPr17Prc = model.IncomeFromSourcesWithingPr17Prc;
            information.SubtotalTaxWithheldEducationalContributionAccounts = model.SubtotalTaxWithheldEducationalContributionAccounts;

            information.January = model.Part3.January;
            information.February = model.Part3.February;
            information.March = model.Part3.March;
            information.April = model.Part3.April;
            information.May = model.Part3.May;
            information.June = model.Part3.June;
            information.July = model.Part3.July;
            information.August = model.Part3.August;
            information.September = model.Part3.September;
            information.October = model.Part3.October;
            information.November = model.Part3.November;
            information.December = model.Part3.December;
            information.MonthTotal = model.Part3.Total;

            // The preparer fields below are filled only when this flag is 1; otherwise they keep
            // their defaults.
            information.SpecialistPaidForPreparation = company.AnnualInformation.InformativeReturns.SpecialistPaidForPreparation ? 1 : 0;

            if (information.SpecialistPaidForPreparation == 1)

            {
                // Company preparers get 0, and every other preparer type gets 1.
                information.SpecialistSelfEmployed = preparer.PreparerType == PreparerType.Company ? 0 : 1;
                // A null registration number or "00000" gives an empty value; any other value is
                // left-padded with zeros to 7, so "12345" becomes "0012345".
                information.RegistrationNo = preparer.PINS.RegistrationNo == null || preparer.PINS.RegistrationNo == "00000" ? string.Empty : preparer.PINS.RegistrationNo.PadLeft(7, '0');
                information.PreparerCompanyName = preparer.CompleteName ?? string.Empty;
                information.PreparerFirstName = preparer.FirstName;
                information.PreparerMiddleName = preparer.MiddleName ?? string.Empty;
                // Only the first space-separated word is kept, so "De Jesus" becomes "De".
                information.PreparerLastName = preparer.LastName != null ? preparer.LastName.Split(' ').FirstOrDefault() : string.Empty;
                information.PreparerMotherMaidenLastName = preparer.SecondLastName != null ? preparer.SecondLastName.Split(' ').FirstOrDefault() : string.Empty;
                information.PreparerStreet1 = preparer.PINS.PhysicalAddress.Street;
                information.PreparerStreet2 = preparer.PINS.PhysicalAddress.Urbanization ?? string.Empty;
                information.PreparerTown = preparer.PINS.PhysicalAddress.City;
                information.PreparerState = preparer.PINS.PhysicalAddress.State;
                // The preparer zip is padded to at least five digits. The digits after the fifth
                // become the extension, padded to 4, for example "009011" gives 901 and 1; with no
                // extension, it is 0.
                var preparerZip = EFileCommon.FormatZip(preparer.PINS.PhysicalAddress.Zip);
                // A parse failure here happens after paging, outside the per-payee catch, so it
                // propagates out of Handle.
                information.PreparerZipCode = Int32.Parse(preparerZip.Substring(0, 5));
                information.PreparerZipCodeExtension = Int32.Parse(preparerZip.Length > 5 ? preparerZip.Substring(5, preparerZip.Length - 5).PadLeft(4, '0') : "0000");
            }

            // TotalForms is the reducer's TotalCount, not the number of detail records built in
            // Handle.
            var reducerResult = Bus.Query<Informative4807B17BSummaryReducer.Result>(new Informative4807B17BSummaryQuery() { CompanyId = company.Id });

            information.TotalForms = reducerResult.TotalCount;

            return information;
        }
    }
}
