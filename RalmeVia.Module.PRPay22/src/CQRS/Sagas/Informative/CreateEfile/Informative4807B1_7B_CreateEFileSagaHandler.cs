/*
 * Builds the 480.7B1 e-file for one company as ASCII bytes. It holds an SU record, a PA record and
 * a single summary record, written in that order by a FileHelpers MultiRecordEngine. The handler
 * writes no per-form records and stores nothing in the session. Get4807B17BRecord fills the
 * summary from the company and its preparer. Its totals are computed by
 * CalculateInformative4807B17B over the company's saved 7B17B model, or over one built from the
 * summary reducer when the query returns none.
 */
namespace RalmeVia.Module.PRPay22.CQRS.Sagas.Informative.CreateEfile
{
    #region Using Statements

    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    using AutoMapper;

    using FileHelpers;

    using RalmeVia.Data;
    using RalmeVia.Module.PRPay22.CQRS.Queries;
    using RalmeVia.Module.PRPay22.Data.Entities;
    using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;
    using RalmeVia.Module.PRPay22.Data.FileStructure.Informatives;
    using RalmeVia.Module.PRPay22.Infrastructure;
    using RalmeVia.Module.PRPay22.Infrastructure.Calculations;
    using RalmeVia.Module.PRPay22.Infrastructure.Helpers;
    using RalmeVia.Module.PRPay22.Mappings;
    using RalmeVia.Module.PRPay22.Models.I480;
    using RalmeVia.Utils.Extensions;

    using Raven.Client; 
    using simplyCQRS;
    using simplyCQRS.Saga;
    using RalmeVia.Module.PRPay22.Data.Enums;

    using Company = RalmeVia.Module.PRPay22.Data.Entities.Company;
    #endregion

    public class Informative4807B1_7B_CreateEFileSagaHandler : SagaHandler<Informative4807B1_7B_CreateEFileSaga, byte[]>
    {
        #region Fields

        private readonly IDocumentSession _session;

        /// <summary>
        /// The form 480.7 B1 AM element for SINPE e-file
        /// </summary>
        private const string FormType = "7";

        #endregion

        #region Constructors

        public Informative4807B1_7B_CreateEFileSagaHandler(IDocumentSession session)
        {
            this._session = session;
        }

        #endregion

        #region Override Methods

        /// <summary>
        /// Method that run 'command' operation in the ender of the application saga with an command.
        /// </summary>
        /// <param name="saga">Command with data specialized for this application part.</param>
        public override byte[] Handle(Informative4807B1_7B_CreateEFileSaga saga)
        {
            // Turns the saga's company id into the string document id passed to Load.
            string companyId = this._session.GetStringId<Company>(saga.CompanyId);
            Company company = this._session.Load<Company>(companyId);
           
            Data.Entities.Application application = Bus.Query<Data.Entities.Application>(new ApplicationQuery());

            // A preparer id is required because the SU and PA records take the loaded Preparer,
            // and the summary reads it when a paid specialist is flagged.
            if (string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Preparer))
            {
                throw new Exception("Missing Preparer Info");
            }

            Preparer preparer = this._session.Load<Preparer>(company.AnnualInformation.InformativeReturns.Preparer);
            List<object> efileLines = new List<object>();
            // Record order in efileLines is the file order: SU, PA, then the summary.
            MultiRecordEngine engine = new MultiRecordEngine(typeof(I480SURecordStructure), typeof(I480PARecordStructure), typeof(I4807B1_7B_RecordStructure));

            efileLines.Add(EFileCommon.GetI480SuRecord(company, preparer, saga.Resubmit));
            efileLines.Add(EFileCommon.GetI480PaRecord(company, preparer, application.Year, FormType, saga.FileType));
            efileLines.Add(Get4807B17BRecord(company, application.Year, saga.FileType, saga.AmendmentReason, preparer));

            MemoryStream memoryStream = new MemoryStream();
            var sw = new StreamWriter(memoryStream, System.Text.Encoding.ASCII);
            engine.WriteStream(sw, efileLines);
            sw.Flush();

            return memoryStream.ToArray();
        }

        private I4807B1_7B_RecordStructure Get4807B17BRecord(Company company, string year, string fileType, string amendedReason, Preparer preparer)
        {
            I4807B1_7B_RecordStructure recordLine = new I4807B1_7B_RecordStructure();

            // File type "O" gives document type "O", and any other value, null included, gives
            // "A". The reason is written only when the file type is exactly "A".
            recordLine.DocumentType = fileType == "O" ? "O" : "A";
            recordLine.ReasonForChange = fileType == "A" ? amendedReason : string.Empty;
            recordLine.TaxYear = year;
            recordLine.PayerIdType = CompanyHelper.GetPayerIdType(company);

            // A null industrial code leaves the business type empty.
            recordLine.WithholdingAgentBusinessType = company.IndustrialCodeId?.ToString() ?? string.Empty;
            recordLine.WithholdingAgentEin = company.EIN;
            recordLine.WithholdingAgentName = CompanyHelper.GetPayerName(company).ToEfileNoSpecialCharacterOrSymbol(30, true);
            recordLine.WithholdingAgentBusinessName = CompanyHelper.GetBusinessName(company);
            recordLine.WithholdingAgentPhone = company.Phone;

            // The postal and physical zips are each formatted once and split into zip and
            // extension fields.
            string aguentPostalZip = EFileCommon.FormatZip(company.PostalAddress.Zip);
            recordLine.WithholdingAgentPostalAddressLine1 = company.PostalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35, true);
            recordLine.WithholdingAgentPostalAddressLine2 = company.PostalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(
                35,
                true);
            recordLine.WithholdingAgentPostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
            recordLine.WithholdingAgentPostalState = company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper();
            recordLine.WithholdingAgentPostalZip = EFileCommon.FormatPostalZip(aguentPostalZip);
            recordLine.WithholdingAgentPostalZipExt = EFileCommon.FormatPostalZipExt(aguentPostalZip);

            string agentPhysicalZip = EFileCommon.FormatZip(company.PhysicalAddress.Zip);
            recordLine.WithholdingAgentPhysicalAddressLine1 = company.PhysicalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35, true);
            recordLine.WithholdingAgentPhysicalAddressLine2 = company.PhysicalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(
                35,
                true);
            recordLine.WithholdingAgentPhysicalCity = company.PhysicalAddress.City.ReplaceSpecialCharacters().ToUpper();
            recordLine.WithholdingAgentPhysicalState = company.PhysicalAddress.State.ReplaceSpecialCharacters().ToUpper();
            recordLine.WithholdingAgentPhysicalZip = EFileCommon.FormatPostalZip(agentPhysicalZip);
            recordLine.WithholdingAgentPhysicalZipExt = EFileCommon.FormatPostalZipExt(agentPhysicalZip);
            recordLine.WithholdingAgentEmail = company.Email;

            // Totals come from the company's saved 7B17B model; when the query returns null, a
            // model is built from the summary reducer instead. Either way it is mapped to
            // I480_7B17BNewModel and run through CalculateTotals before any field is copied.
            I480_7B17B model = Bus.Query<I480_7B17B>(new I480_7B17BQuery { CompanyId = company.Id });

            CalculateInformative4807B17B calculations = new CalculateInformative4807B17B();

            if (model == null)
            {
                model = InformativeMapping.Map7B17BFromReducer(
                    Bus.Query<Data.Reducers.Informative4807B17BSummaryReducer.Result>(
                        new Informative4807B17BSummaryQuery { CompanyId = company.Id }));
            }

            var id17B = Mapper.Map<I480_7B17BNewModel>(model);
            var data = calculations.CalculateTotals(id17B);

            recordLine.Interests17Prc = data.Interests17Prc;
            recordLine.IncomeFromSourcesWithingPr17Prc = data.IncomeFromSourcesWithingPr17Prc;
            recordLine.SubtotalTaxWithheldEducationalContributionAccounts =
              data.SubtotalTaxWithheldEducationalContributionAccounts;
            // Part3 holds the monthly amounts, and MonthTotal takes Part3.Total as CalculateTotals
            // produced it.
            recordLine.January = data.Part3.January;
            recordLine.February = data.Part3.February;
            recordLine.March = data.Part3.March;
            recordLine.April = data.Part3.April;
            recordLine.May = data.Part3.May;
            recordLine.June = data.Part3.June;
            recordLine.July = data.Part3.July;
            recordLine.August = data.Part3.August;
            recordLine.September = data.Part3.September;
            recordLine.October = data.Part3.October;
            recordLine.November = data.Part3.November;
            recordLine.December = data.Part3.December;
            recordLine.MonthTotal = data.Part3.Total;

            // Preparer fields are written only when the company flags a paid specialist; otherwise
            // they stay at the record's defaults.
            recordLine.SpecialistPaidForPreparation = company.AnnualInformation.InformativeReturns.SpecialistPaidForPreparation ? 1 : 0;

            if (recordLine.SpecialistPaidForPreparation == 1)
            {
                recordLine.SpecialistSelfEmployed = preparer.PreparerType == PreparerType.SelfEmployed ? 1 : 0;
                // A null or "00000" registration number is written empty; others are left-padded
                // to seven, so "12345" becomes "0012345".
                recordLine.RegistrationNo = preparer.PINS.RegistrationNo == null || preparer.PINS.RegistrationNo == "00000" ? string.Empty : preparer.PINS.RegistrationNo.PadLeft(7, '0');
                recordLine.PreparerCompanyName = preparer.CompleteName ?? string.Empty;
                recordLine.PreparerFirstName = preparer.FirstName;
                recordLine.PreparerMiddleName = preparer.MiddleName ?? string.Empty;
                // LastName is split on spaces. "Rivera Ortiz" gives last name "Rivera" and
                // mother's maiden last name "Ortiz". A single word leaves the maiden name empty,
                // and words after the second are dropped.
                recordLine.PreparerLastName = preparer.LastName != null ? preparer.LastName.Split(' ').FirstOrDefault() : string.Empty;
                recordLine.PreparerMotherMaidenLastName = preparer.LastName != null && preparer.LastName.Contains(' ') ? preparer.LastName.Split(' ')[1] : string.Empty;
                recordLine.PreparerStreet1 = preparer.PINS.PhysicalAddress.Street;
                recordLine.PreparerStreet2 = preparer.PINS.PhysicalAddress.Urbanization ?? string.Empty;
                recordLine.PreparerTown = preparer.PINS.PhysicalAddress.City;
                recordLine.PreparerState = preparer.PINS.PhysicalAddress.State;
                // The zip is trimmed and padded to five digits first. For "00901-1234" the
                // extension is "1234". For "00901" it is 0.
                var preparerZip = EFileCommon.FormatZip(preparer.PINS.PhysicalAddress.Zip);
                recordLine.PreparerZipCode = int.Parse(preparerZip.Substring(0, 5));
                recordLine.PreparerZipCodeExtension = int.Parse(preparerZip.Length > 5 ? preparerZip.Substring(
                    5).Replace("-", string.Empty).PadLeft(4, '0') : "0000");
            }

            // TotalForms always comes from the summary reducer, queried here even when the saved
            // model supplied the totals.
            var totalReducer = Bus.Query<Data.Reducers.Informative4807B17BSummaryReducer.Result>(new Informative4807B17BSummaryQuery { CompanyId = company.Id });
            recordLine.TotalForms = totalReducer.TotalCount;

            return recordLine;
        }

        #endregion
    }
}
