/*
 * Builds an ASCII fixed-width e-file as a byte array from one company's data. Handle loads the
 * company, the application year and the company's preparer. It then has a FileHelpers
 * MultiRecordEngine write three records in order: an SU record, a PA record and an I4807B1_7
 * record. Get4807B17Record fills that last record from company contact data, amounts recalculated
 * from a stored I480_7B17 model or a summary reducer, preparer details when a paid specialist is
 * flagged, and the reducer's form count.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using AutoMapper;
using FileHelpers;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay22.Data.FileStructure.Informatives;
using RalmeVia.Module.PRPay22.Data.Reducers;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Infrastructure;
using RalmeVia.Module.PRPay22.Infrastructure.Calculations;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers;
using RalmeVia.Module.PRPay22.Mappings;
using RalmeVia.Module.PRPay22.Models.I480;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Saga;
using RalmeVia.Utils.Extensions;
using RalmeVia.Data;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas.Informative.CreateEfile
{
    /// <summary>
    /// Saga handler whose result is the finished file content, not a stored document.
    /// </summary>
    public class Informative4807B1_7_CreateEFileSagaHandler : SagaHandler<Informative4807B1_7_CreateEFileSaga, byte[]>
    {
        /// <summary>
        /// Session used to load the company and preparer documents by id.
        /// </summary>
        private readonly IDocumentSession _session;

        /// <summary>
        /// Form type code passed unchanged into the PA record.
        /// </summary>
        private const string FormType = "4";

        public Informative4807B1_7_CreateEFileSagaHandler(IDocumentSession session)
        {
            _session = session;
        }

        /// <summary>
        /// Throws before building any record when the company has no preparer id, so a file without
        /// preparer data is never produced.
        /// </summary>
        public override byte[] Handle(Informative4807B1_7_CreateEFileSaga saga)
        {
            var companyId = _session.GetStringId<Company>(saga.CompanyId);
            var company = _session.Load<Company>(companyId);
            var application = Bus.Query<Application>(new ApplicationQuery());

            if (String.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Preparer))
                throw new Exception("Missing Preparer Info");

            var preparer = _session.Load<Preparer>(company.AnnualInformation.InformativeReturns.Preparer);

            var records = new List<object>();

            // The engine must know every record class it writes, and each entry in records is
            // written with the layout of its own type.
            var engine = new MultiRecordEngine(typeof(I480SURecordStructure), typeof(I480PARecordStructure), typeof(I4807B1_7_RecordStructure));

            // Record order in this list is the line order in the output: SU first, then PA, then
            // the I4807B1_7 record.
            records.Add(EFileCommon.GetI480SuRecord(company, preparer, saga.Resubmit));
            records.Add(EFileCommon.GetI480PaRecord(company, preparer, application.Year, FormType, saga.FileType));
            records.Add(Get4807B17Record(company, application.Year, saga.FileType, saga.AmendmentReason, preparer));

            // Encoding.ASCII writes any non-ASCII character as '?', so the text fields are cleaned
            // by the extension helpers before they get here.
            using (var ms = new MemoryStream())
            using (var sw = new StreamWriter(ms, Encoding.ASCII))
            {
                engine.WriteStream(sw, records);
                // StreamWriter buffers its output, so without Flush the MemoryStream could be
                // missing the tail of the file when ToArray runs.
                sw.Flush();
                return ms.ToArray();
            }
        }

        private I4807B1_7_RecordStructure Get4807B17Record(Company company, string year, string fileType, string amendedReason, Preparer preparer)
        {
            // DocumentType is "O" only for fileType "O", and every other value gives "A".
            // ReasonForChange is kept only when fileType is exactly "A", so a fileType of "X"
            // gives DocumentType "A" with an empty reason.
            var result4807B1_7 = new I4807B1_7_RecordStructure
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
            // The postal and physical addresses are formatted the same way, and each one reuses
            // the zip variable for its own zip code and extension.
            var zip = EFileCommon.FormatZip(company.PostalAddress.Zip);
            result4807B1_7.WithholdingAgentPostalAddressLine1 = company.PostalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35, true);
            result4807B1_7.WithholdingAgentPostalAddressLine2 = company.PostalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35, true);
            result4807B1_7.WithholdingAgentPostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
            result4807B1_7.WithholdingAgentPostalState = company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper();
            result4807B1_7.WithholdingAgentPostalZip = EFileCommon.FormatPostalZip(zip);
            result4807B1_7.WithholdingAgentPostalZipExt = EFileCommon.FormatPostalZipExt(zip);

            zip = EFileCommon.FormatZip(company.PhysicalAddress.Zip);
            result4807B1_7.WithholdingAgentPhysicalAddressLine1 = company.PhysicalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35, true);
            result4807B1_7.WithholdingAgentPhysicalAddressLine2 = company.PhysicalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35, true);
            result4807B1_7.WithholdingAgentPhysicalCity = company.PhysicalAddress.City.ReplaceSpecialCharacters().ToUpper();
            result4807B1_7.WithholdingAgentPhysicalState = company.PhysicalAddress.State.ReplaceSpecialCharacters().ToUpper();
            result4807B1_7.WithholdingAgentPhysicalZip = EFileCommon.FormatPostalZip(zip);
            result4807B1_7.WithholdingAgentPhysicalZipExt = EFileCommon.FormatPostalZipExt(zip);

            result4807B1_7.WithholdingAgentEmail = company.Email;

            // A stored I480_7B17 for the company takes priority, and summary amounts are used only
            // when none is stored.
            var i4807B17 = Bus.Query<I480_7B17>(new I480_7B17Query { CompanyId = company.Id });
            var calculateInformative4807B17 = new CalculateInformative4807B17();

            if (i4807B17 == null)
            {
                var reducer = Bus.Query<Informative4807B17SummaryReducer.Result>(new Informative4807B17SummaryQuery { CompanyId = company.Id });
                i4807B17 = InformativeMapping.Map7B17FromReducer(reducer);
            }

            // Totals are always recomputed through CalculateTotals on the mapped model, whichever
            // source supplied the amounts.
            var newModel = calculateInformative4807B17.CalculateTotals(Mapper.Map<I480_7B17NewModel>(i4807B17));

            result4807B1_7.Interests17Prc = newModel.Interests17Prc;
            result4807B1_7.IncomeFromSourcesWithingPr17Prc = newModel.IncomeFromSourcesWithingPr17Prc;
            result4807B1_7.IncomeFromGovermentPensioners = newModel.IncomeFromGovermentPensioners;
            result4807B1_7.IncomeFromEligibleDistributionsReasonExtremeEconomicEmergency = newModel.IncomeFromEligibleDistributionsReasonExtremeEconomicEmergency;
            result4807B1_7.Nonresidents = newModel.Nonresidents;
            result4807B1_7.PenaltyWithheld = newModel.PenaltyWithheld;
            result4807B1_7.Total = newModel.Total;
            result4807B1_7.January = newModel.Part3.January;
            result4807B1_7.February = newModel.Part3.February;
            result4807B1_7.March = newModel.Part3.March;
            result4807B1_7.April = newModel.Part3.April;
            result4807B1_7.May = newModel.Part3.May;
            result4807B1_7.June = newModel.Part3.June;
            result4807B1_7.July = newModel.Part3.July;
            result4807B1_7.August = newModel.Part3.August;
            result4807B1_7.September = newModel.Part3.September;
            result4807B1_7.October = newModel.Part3.October;
            result4807B1_7.November = newModel.Part3.November;
            result4807B1_7.December = newModel.Part3.December;
            result4807B1_7.MonthTotal = newModel.Part3.Total;

            // The flag is stored as 1 or 0. Preparer fields are filled only when it is 1 and
            // otherwise keep their defaults.
            result4807B1_7.SpecialistPaidForPreparation = company.AnnualInformation.InformativeReturns.SpecialistPaidForPreparation ? 1 : 0;
            if (result4807B1_7.SpecialistPaidForPreparation == 1)
            {
                result4807B1_7.SpecialistSelfEmployed = preparer.PreparerType == PreparerType.SelfEmployed ? 1 : 0;
                // An id of "123" becomes "0000123", while null or "00000" leaves the field empty.
                result4807B1_7.RegistrationNo = (preparer.PINS.RegistrationNo == null || preparer.PINS.RegistrationNo == "00000") ? string.Empty : preparer.PINS.RegistrationNo.PadLeft(7, '0');
                result4807B1_7.PreparerCompanyName = preparer.CompleteName ?? string.Empty;
                result4807B1_7.PreparerFirstName = preparer.FirstName;
                result4807B1_7.PreparerMiddleName = preparer.MiddleName ?? string.Empty;
                // Only the first two space-separated words of LastName are used: "First Second
                // Third" gives "First" here and "Second" on the next line.
                result4807B1_7.PreparerLastName = preparer.LastName != null ? preparer.LastName.Split(' ').FirstOrDefault() : string.Empty;
                result4807B1_7.PreparerMotherMaidenLastName = preparer.LastName != null && preparer.LastName.Contains(' ') ? preparer.LastName.Split(' ')[1] : string.Empty;
                result4807B1_7.PreparerStreet1 = preparer.PINS.PhysicalAddress.Street;
                result4807B1_7.PreparerStreet2 = preparer.PINS.PhysicalAddress.Urbanization ?? string.Empty;
                result4807B1_7.PreparerTown = preparer.PINS.PhysicalAddress.City;
                result4807B1_7.PreparerState = preparer.PINS.PhysicalAddress.State;
                var preparerZip = EFileCommon.FormatZip(preparer.PINS.PhysicalAddress.Zip);
                // The formatted zip must start with five digits. For "00901-12", the code is 901,
                // and the rest "-12" becomes "12", is padded to "0012" and gives 12. A
                // five-character zip gives an extension of 0.
                result4807B1_7.PreparerZipCode = int.Parse(preparerZip.Substring(0, 5));
                result4807B1_7.PreparerZipCodeExtension = int.Parse(preparerZip.Length > 5 ? preparerZip.Substring(5).TrimStart('-').PadLeft(4, '0') : "0000");
            }

            // The form count always comes from the summary reducer, even when a stored model
            // supplied the amounts.
            var totals = Bus.Query<Informative4807B17SummaryReducer.Result>(new Informative4807B17SummaryQuery { CompanyId = company.Id });
            result4807B1_7.TotalForms = totals.TotalCount;

            return result4807B1_7;
        }
    }
}
