/*
 * Builds an ASCII e-file, returned as bytes, for one company's amended 4806 SP2 informative
 * return. Handle loads the company, the application year and the company's preparer. It then
 * writes three fixed-format records in order through a FileHelpers MultiRecordEngine: SU, PA and
 * the 4806 SP2 record. Get4806SP2Record fills that last record from the company's addresses and
 * from totals recalculated from a stored I480_6SP2 document, or from a summary reducer when none
 * is stored. It adds the preparer's details only when a paid specialist prepared the return, and a
 * count of 480.6SP forms.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Collections.Generic;

using AutoMapper;

using RalmeVia.Data;
using FileHelpers;

using Raven.Client;
using simplyCQRS.Saga;

using RalmeVia.Utils.Extensions;

using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;

using RalmeVia.Module.PRPay22.Models.I480;

using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Data.Reducers;
using RalmeVia.Module.PRPay22.Data.FileStructure.Informatives;

using RalmeVia.Module.PRPay22.Infrastructure;
using RalmeVia.Module.PRPay22.Infrastructure.Calculations;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers;

using RalmeVia.Module.PRPay22.Mappings;

using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.CQRS.Commands;


namespace RalmeVia.Module.PRPay22.CQRS.Sagas.Informative.CreateEfile
{
    /// <summary>
    /// Answers the saga with the finished file content as a byte array.
    /// </summary>
    public class Informative4806SP2Amended_CreateEFileSagaHandler : SagaHandler<Informative4806SP2Amended_CreateEFileSaga, byte[]>
    {
        /// <summary>
        /// Session used to resolve the company id and to load the company and preparer documents.
        /// </summary>
        private readonly IDocumentSession _session;

        public Informative4806SP2Amended_CreateEFileSagaHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override byte[] Handle(Informative4806SP2Amended_CreateEFileSaga saga)
        {
            // The saga's company id is turned into the session's string id before the company is
            // loaded.
            var companyId = _session.GetStringId<Company>(saga.CompanyId);
            var company = _session.Load<Company>(companyId);
            // The application's Year feeds both the PA record and the TaxYear of the 4806 SP2
            // record.
            var application = simplyCQRS.Bus.Query<Application>(new ApplicationQuery());

            // A blank preparer id stops the handler before any record is built, because both the
            // SU and PA records take the preparer.
            if (string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Preparer))
            {
                throw new Exception("Missing Preparer Info");
            }
            
            var preparer = _session.Load<Preparer>(company.AnnualInformation.InformativeReturns.Preparer);

            // The order of additions is the order of records in the file: SU first, then PA, then
            // the 4806 SP2 record.
            var records = new List<object>();

            // Record Type
            var engine = new MultiRecordEngine(
                    typeof(I480SURecordStructure),
                    typeof(I480PARecordStructure),
                    typeof(I4806SP2_RecordStructure)
                );
            
            //SU
            records.Add(EFileCommon.GetI480SuRecord(company, preparer, saga.Resubmit));
            //PA
            records.Add(EFileCommon.GetI480PaRecord(company, preparer, application.Year, "H", "E"));
            // 4806SP Header

            records.Add(Get4806SP2Record(company, application.Year, saga.FileType, saga.AmendmentReason, preparer));

            // Encoding.ASCII replaces any non-ASCII character, such as an accented letter, with
            // '?'.
            var stream = new MemoryStream();
            var sw = new StreamWriter(stream, Encoding.ASCII);
            engine.WriteStream(sw, records);
            // Flush pushes the writer's buffered characters into the MemoryStream; without it,
            // ToArray could return a short or empty file.
            sw.Flush();

            return stream.ToArray();
        }

        private I4806SP2_RecordStructure Get4806SP2Record(Company company, string year, string fileType, string amendedReason, Preparer preparer)
        {
            var result = new I4806SP2_RecordStructure();

            // Only "O" yields an original document; any other value, including null, marks the
            // record as amended.
            result.DocumentType = fileType == "O" ? "O" : "A";
            result.ReasonForChange = amendedReason;

            result.FormType = "I";
            result.TaxYear = year;
            result.PayerIdType = CompanyHelper.GetPayerIdType(company);
            result.WithholdingAgentBusinessType = company.IndustrialCodeId?.ToString() ?? string.Empty;
            result.WithholdingAgentEin = company.EIN;
            result.WithholdingAgentName = CompanyHelper.GetPayerName(company, company.AnnualInformation.InformativeReturns).ToEfileNoSpecialCharacterOrSymbol(30);
            result.WithholdingAgentBusinessName = CompanyHelper.GetBusinessName(company);


            // The zip is formatted once and then split into its five-digit part and its extension
            // by the two helpers below.
            var zipCode = EFileCommon.FormatZip(company.PostalAddress.Zip);
            result.WithholdingAgentPostalAddressLine1 = company.PostalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35);
            result.WithholdingAgentPostalAddressLine2 = company.PostalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35);
            result.WithholdingAgentPostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
            result.WithholdingAgentPostalState = company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper();
            result.WithholdingAgentPostalZip = EFileCommon.FormatPostalZip(zipCode);
            result.WithholdingAgentPostalZipExt = EFileCommon.FormatPostalZipExt(zipCode);

            var physicalZipCode = EFileCommon.FormatZip(company.PhysicalAddress.Zip);
            result.WithholdingAgentPhysicalAddressLine1 = company.PhysicalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35);
            result.WithholdingAgentPhysicalAddressLine2 = company.PhysicalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35);
            result.WithholdingAgentPhysicalCity = company.PhysicalAddress.City.ReplaceSpecialCharacters().ToUpper();
            result.WithholdingAgentPhysicalState = company.PhysicalAddress.State.ReplaceSpecialCharacters().ToUpper();
            result.WithholdingAgentPhysicalZip = EFileCommon.FormatPostalZip(physicalZipCode);
            result.WithholdingAgentPhysicalZipExt = EFileCommon.FormatPostalZipExt(physicalZipCode);

            // A stored I480_6SP2 document for the company is preferred as the source of the
            // amounts.
            var amount = simplyCQRS.Bus.Query<I480_6SP2>(new I480_6SP2Query
            {
                CompanyId = company.Id
            });
            
            var calculator = new CalculateInformative4806SP2();


            // With no stored document, the amounts come from the summary reducer's result, mapped
            // into the same I480_6SP2 shape.
            if (amount == null)
            {
                amount = InformativeMapping.Map4806SP2FromReducer(simplyCQRS.Bus.Query<Informative4806SP2SummaryReducer.Result>(new Informative4806SP2SummaryQuery()
                {
                    CompanyId = company.Id
                }));
            }
            
            // Either source is mapped into the new model and run through the calculator, so the
            // totals written are recalculated rather than copied.
            var i480_6sp = calculator.CalculateI4806SP2(Mapper.Map<I480_6SP2NewModel>(amount));

            result.ResponsibilityPaymentHealthProviders = i480_6sp.AmountPaid.ResponsibilityPaymentHealthProviders;
            result.ReimbursedExpenses = i480_6sp.AmountPaid.ReimbursedExpenses;
            // This contribution is read from the withheld amounts, unlike the paid amounts around
            // it.
            result.SpecialContributionProfessionalAdvisoryAct482013 = i480_6sp.AmountWithheld.SpecialContributionProfessionalAdvisoryAct482013;
            result.PaymentsServicesIndividualsNotWithholding = i480_6sp.AmountPaid.PaymentsServicesIndividualsNotWithholding;
            result.PaymentsServicesCorporationsPartnerships = i480_6sp.AmountPaid.PaymentsServicesCorporationsPartnerships;
            result.PaymentsServicesIndividualsWithholding = i480_6sp.AmountPaid.PaymentsServicesIndividualsWithholding;
            result.WithheldPaymentsServicesIndividualsWithholding = i480_6sp.AmountWithheld.PaymentsServicesIndividualsWithholding;
            result.PaymentsServicesCorporationsPartnershipsWithholding = i480_6sp.AmountPaid.PaymentsServicesCorporationsPartnershipsWithholding;
            result.WithheldPaymentsServicesCorporationsPartnershipsWithholding = i480_6sp.AmountWithheld.PaymentsServicesCorporationsPartnershipsWithholding;
            result.TotalAmountPaid = i480_6sp.TotalAmountPaid;
            result.TotalAmountWithheld = i480_6sp.TotalAmountWithheld;

            result.SpecialistPaidForPreparation = company.AnnualInformation.InformativeReturns.SpecialistPaidForPreparation ? 1 : 0; //1 = Specialist

            // Paid Preparer
            if (result.SpecialistPaidForPreparation == 1) // Specialist
            {
                // 1 marks a preparer who is a person; any other preparer type gives 0.
                result.SpecialistSelfEmployed = preparer.PreparerType == PreparerType.Person ? 1 : 0;

                // A null or "00000" number leaves the field empty; otherwise it is left-padded to
                // seven digits, for example "1234" becomes "0001234".
                result.RegistrationNo = (preparer.PINS.RegistrationNo == null || preparer.PINS.RegistrationNo == "00000")
                                        ? string.Empty
                                        : preparer.PINS.RegistrationNo.PadLeft(7, '0');

                result.PreparerCompanyName = preparer.CompleteName ?? string.Empty;
                result.PreparerFirstName = preparer.FirstName;
                result.PreparerMiddleName = preparer.MiddleName ?? string.Empty;
                // Only the first space-separated word is the last name: "Rivera Ortiz" gives
                // "Rivera".
                result.PreparerLastName = preparer.LastName != null ? (preparer.LastName.Split(' ').FirstOrDefault()) : string.Empty;
                // The second word becomes the mother's maiden name: "Rivera Ortiz" gives "Ortiz".
                // A single word gives empty, and any third word is dropped.
                result.PreparerMotherMaidenLastName = (preparer.LastName != null && preparer.LastName.Contains(' ')) ? preparer.LastName.Split(' ')[1] : string.Empty;
                result.PreparerStreet1 = preparer.PINS.PhysicalAddress.Street;
                result.PreparerStreet2 = preparer.PINS.PhysicalAddress.Urbanization ?? string.Empty;
                result.PreparerTown = preparer.PINS.PhysicalAddress.City;
                result.PreparerState = preparer.PINS.PhysicalAddress.State;
                // The zip and extension digits are read from the preparer's formatted zip.
                var preparerZipCode = EFileCommon.FormatZip(preparer.PINS.PhysicalAddress.Zip);
                // The first five characters must be digits; int.Parse turns "00907" into 907 and
                // throws on a shorter or non-numeric zip.
                result.PreparerZipCode = int.Parse(preparerZipCode.Substring(0, 5));
                // Digits after the fifth are left-padded to four and parsed: "009071234" gives
                // 1234, "0090712" gives 12, and a five-character zip gives 0.
                result.PreparerZipCodeExtension = int.Parse(preparerZipCode.Length > 5 ? preparerZipCode.Substring(5, preparerZipCode.Length - 5).PadLeft(4, '0') : "0000");
            }

            // The form count comes from the 4805 summary query, filtered to the 480.6SP
            // informative type.
            var totalForms = simplyCQRS.Bus.Query<Informative4805SummaryQueryResult>(new Informative4805SummaryQuery()
                {
                    CompanyId = company.Id,
                    InformativeType = InformativeType.I480_6SP
                });

            result.TotalForms4806SP = totalForms.TotalCount;
            return result;
        }
    }
}
