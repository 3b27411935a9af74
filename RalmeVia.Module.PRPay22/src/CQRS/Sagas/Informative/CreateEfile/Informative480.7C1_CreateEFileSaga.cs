/*
 * Builds an ASCII e-file for a company's 480.7C1 return and returns its bytes. Handle loads the
 * company and its preparer, reads the tax year from the application query, and stops if no
 * preparer is set. It then writes three records in order: the SU header, the PA record, and the
 * 7C1 record from Get4807C1Record. Get4807C1Record fills in the withholding agent's identity and
 * addresses, the withholding totals, the monthly amounts, the optional preparer details and the
 * count of forms.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FileHelpers;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay22.Data.FileStructure.Informatives;
using RalmeVia.Module.PRPay22.Data.Reducers;
using RalmeVia.Module.PRPay22.Infrastructure;
using RalmeVia.Module.PRPay22.Infrastructure.Calculations;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers;
using RalmeVia.Module.PRPay22.Mappings;
using RalmeVia.Module.PRPay22.Models.I480;
using RalmeVia.Utils.Extensions;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Saga;
using StringExtensions = RalmeVia.Utils.Extensions.StringExtensions;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas.Informative.CreateEfile
{
    public class Informative4807C1_CreateEFileSagaHandler : SagaHandler<Informative4807C1_CreateEFileSaga, byte[]>
    {
        /// <summary>
        /// Only Handle uses the session, to load the company and the preparer; Get4807C1Record
        /// reads its data through Bus queries.
        /// </summary>
        private readonly IDocumentSession _session;
        /// <summary>
        /// Passed only into the PA record as its form code.
        /// </summary>
        private const string FormType = "Y";
        
        public Informative4807C1_CreateEFileSagaHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override byte[] Handle(Informative4807C1_CreateEFileSaga saga)
        {
            // Turns the saga's company id into the document key form that Load expects.
            var companyId = _session.GetStringId<Company>(saga.CompanyId);
            var company = _session.Load<Company>(companyId);
            // The application supplies the tax year that goes into both the PA record and the 7C1
            // record.
            var application = Bus.Query<Application>(new ApplicationQuery());

            // This check runs before any record is built, so a company with a blank preparer
            // reference produces no file at all.
            if (string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Preparer))
                throw new Exception("Missing Preparer Info");

            var preparer = _session.Load<Preparer>(company.AnnualInformation.InformativeReturns.Preparer);

            // The engine writes the records in list order, so the SU, PA, 7C1 sequence set below
            // is the order they appear in the file.
            var registros = new List<object>();

            // Every object added to registros must be of one of these three registered record
            // types.
            var engine = 
                new MultiRecordEngine(
                    typeof(I480SURecordStructure),
                    typeof(I480PARecordStructure),
                    typeof(I4807C1_RecordStructure)
                    );

            registros.Add(EFileCommon.GetI480SuRecord(company, preparer, saga.Resubmit));
            registros.Add(EFileCommon.GetI480PaRecord(company, preparer, application.Year, FormType, saga.FileType));
            registros.Add(Get4807C1Record(company, application.Year, saga.FileType, saga.AmendmentReason, preparer));

            // StreamWriter buffers its output, so the Flush below must run before ToArray or the
            // tail of the file is lost. ASCII encoding writes any non-ASCII character as '?'.
            var memoryStream = new System.IO.MemoryStream();
            var streamWriter = new System.IO.StreamWriter(memoryStream, System.Text.Encoding.ASCII);

            engine.WriteStream(streamWriter, registros);
            streamWriter.Flush();

            return memoryStream.ToArray();
        }

        private I4807C1_RecordStructure Get4807C1Record(Company company, string year, string fileType, string amendedReason, Preparer preparer)
        {
            // A fileType of "O" is kept; any other value, null included, becomes "A". A reason is
            // copied only for exactly "A", so a fileType of "X" gives "A" with an empty reason.
            var result = new I4807C1_RecordStructure
            {
                DocumentType = fileType == "O" ? "O" : "A",
                ReasonForChange = fileType == "A" ? amendedReason : string.Empty,
                TaxYear = year,
                PayerIdType = CompanyHelper.GetPayerIdType(company),
                WithholdingAgentBusinessType = $"{company.IndustrialCodeId}" ?? string.Empty,
                WithholdingAgentEin = company.EIN,
                WithholdingAgentName = CompanyHelper.GetPayerName(company).ToEfileNoSpecialCharacterOrSymbol(30),
                WithholdingAgentBusinessName = CompanyHelper.GetBusinessName(company),
                WithholdingAgentPhone = company.Phone
            };

            // The zip is normalized once and then split into a zip field and an extension field;
            // the variable is reused for the physical address below.
            var zip = EFileCommon.FormatZip(company.PostalAddress.Zip);

            result.WithholdingAgentPostalAddressLine1 = company.PostalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35);
            result.WithholdingAgentPostalAddressLine2 = company.PostalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35);
            // City and state are uppercased after special characters are replaced, while streets
            // go through the e-file cleaner.
            result.WithholdingAgentPostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
            result.WithholdingAgentPostalState = company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper();
            result.WithholdingAgentPostalZip = EFileCommon.FormatPostalZip(zip);
            result.WithholdingAgentPostalZipExt = EFileCommon.FormatPostalZipExt(zip);

            zip = EFileCommon.FormatZip(company.PhysicalAddress.Zip);

            result.WithholdingAgentPhysicalAddressLine1 = company.PhysicalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35);
            result.WithholdingAgentPhysicalAddressLine2 = company.PhysicalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35);
            result.WithholdingAgentPhysicalCity = company.PhysicalAddress.City.ReplaceSpecialCharacters().ToUpper();
            result.WithholdingAgentPhysicalState = company.PhysicalAddress.State.ReplaceSpecialCharacters().ToUpper();
            result.WithholdingAgentPhysicalZip = EFileCommon.FormatPostalZip(zip);
            result.WithholdingAgentPhysicalZipExt = EFileCommon.FormatPostalZipExt(zip);

            result.WithholdingAgentEmail = company.Email;

            // A stored 480.7C1 document is used first. Without one, the data is built from the
            // summary reducer, and dataExitsInDb tells CalculateTotals which source it was given.
            var data = Bus.Query<I480_7C1>(new I480_7C1Query { CompanyId = company.Id });
            var informative7C1Calculator = new CalculateInformative4807C1();

            var dataExitsInDb = false;

            if (data == null)
                data = InformativeMapping.Map7C1FromReducer(Bus.Query<Informative4807C1SummaryReducer.Result>(new Informative4807C1SummaryQuery { CompanyId = company.Id }));
            else
                dataExitsInDb = true;


            // The data is mapped to I480_7C1NewModel before the totals are calculated, so every
            // amount below comes from the calculator's output.
            var i480_7C1 = informative7C1Calculator.CalculateTotals(AutoMapper.Mapper.Map<I480_7C1NewModel>(data), dataExitsInDb);

            result.TaxWithheldPeriodicPaymentsQualifiedGovernmentalPlans = i480_7C1.TaxWithheldPeriodicPaymentsQualifiedGovernmentalPlans;
            result.TaxWithheldFromLumpSumDistributions20 = i480_7C1.TaxWithheldFromLumpSumDistributions20;
            result.TaxWithheldFromLumpSumDistributions10 = i480_7C1.TaxWithheldFromLumpSumDistributions10;
            result.TaxWithheldDistributionsNonQualifiedPlans = i480_7C1.TaxWithheldDistributionsNonQualifiedPlans;
            result.TaxWithheldOtherDistributionsQualifiedPlans10 = i480_7C1.TaxWithheldOtherDistributionsQualifiedPlans10;
            result.TaxWithheldAnnuities = i480_7C1.TaxWithheldAnnuities;
            result.TaxWithheldRolloverQualifiedPlanNonDeductibleIndividualRetirementAccount = i480_7C1.TaxWithheldRolloverQualifiedPlanNonDeductibleIndividualRetirementAccount;
            result.TaxWithheldDistributionsRetirementSavingsAccountProgram10 = i480_7C1.TaxWithheldDistributionsRetirementSavingsAccountProgram10;
            result.TaxWithheldRolloverRetirementSavingsAccountProgramNonDeductibleIndividualRetirementAccount10 = i480_7C1.TaxWithheldRolloverRetirementSavingsAccountProgramNonDeductibleIndividualRetirementAccount10;
            result.TaxWithheldNonresidentsDistributions = i480_7C1.TaxWithheldNonresidentsDistributions;
            result.TaxWithheldOtherDistributions = i480_7C1.TaxWithheldOtherDistributions;
            result.IncomeTaxWithheldEligibleDistributionsReasonExtremeEconomicEmergencyDueHurricane = i480_7C1.IncomeTaxWithheldEligibleDistributionsReasonExtremeEconomicEmergencyDueHurricane;
            result.TotalTaxWithheld = i480_7C1.TotalTaxWithheld;

            // The monthly amounts and MonthTotal are copied from Part2 as they are; nothing here
            // sums the months.
            result.January = i480_7C1.Part2.January;
            result.February = i480_7C1.Part2.February;
            result.March = i480_7C1.Part2.March;
            result.April = i480_7C1.Part2.April;
            result.May = i480_7C1.Part2.May;
            result.June = i480_7C1.Part2.June;
            result.July = i480_7C1.Part2.July;
            result.August = i480_7C1.Part2.August;
            result.September = i480_7C1.Part2.September;
            result.October = i480_7C1.Part2.October;
            result.November = i480_7C1.Part2.November;
            result.December = i480_7C1.Part2.December;
            result.MonthTotal = i480_7C1.Part2.Total;

            // When the flag is 0, none of the preparer fields below are set, and they keep the
            // record's default values.
            result.SpecialistPaidForPreparation = company.AnnualInformation.InformativeReturns.SpecialistPaidForPreparation ? 1 : 0;

            if (result.SpecialistPaidForPreparation == 1)
            {
                // A self-employed preparer is written as 1; any other type is written as 0.
                result.SpecialistSelfEmployed = preparer.PreparerType == Data.Enums.PreparerType.SelfEmployed ? 1 : 0;
                // A null or "00000" number becomes empty; any other value is left-padded to 7
                // characters, so "1234" becomes "0001234".
                result.RegistrationNo = preparer.PINS.RegistrationNo == null || preparer.PINS.RegistrationNo == "00000" ? string.Empty : preparer.PINS.RegistrationNo.PadLeft(7, '0');
                result.PreparerCompanyName = preparer.CompleteName ?? string.Empty;
                result.PreparerFirstName = preparer.FirstName;
                result.PreparerMiddleName = preparer.MiddleName ?? string.Empty;
                // LastName is split on spaces: "Rivera Lopez" gives "Rivera" here and "Lopez" as
                // the maiden name below. A third word is dropped, and a single word leaves the
                // maiden name empty.
                result.PreparerLastName = preparer.LastName?.Split(' ').FirstOrDefault() ?? string.Empty;
                result.PreparerMotherMaidenLastName = preparer.LastName != null && preparer.LastName.Contains(' ') ? preparer.LastName.Split(' ')[1] : string.Empty;
                result.PreparerStreet1 = preparer.PINS.PhysicalAddress.Street;
                result.PreparerStreet2 = preparer.PINS.PhysicalAddress.Urbanization ?? string.Empty;
                result.PreparerTown = preparer.PINS.PhysicalAddress.City;
                result.PreparerState = preparer.PINS.PhysicalAddress.State;
                // The zip is padded to at least 5 digits. For example, "009365555" gives 936 here
                // and 5555 as the extension, while a 5-digit zip gives an extension of 0.
                var preparerZip = EFileCommon.FormatZip(preparer.PINS.PhysicalAddress.Zip);
                result.PreparerZipCode = int.Parse(preparerZip.Substring(0, 5));
                // An extension of fewer than 4 digits is padded before parsing, which does not
                // change its numeric value; int.Parse throws if the zip contains non-digits.
                result.PreparerZipCodeExtension = int.Parse(preparerZip.Length > 5 ? preparerZip.Substring(5, preparerZip.Length - 5).PadLeft(4, '0') : "0000");
            }

            // The reducer is queried even when the totals came from a stored document, so
            // TotalForms always reflects the reducer's TotalCount.
            var rReducer = Bus.Query<Informative4807C1SummaryReducer.Result>(new Informative4807C1SummaryQuery { CompanyId = company.Id });

            result.TotalForms = rReducer.TotalCount;

            return result;
        }
    }
}
