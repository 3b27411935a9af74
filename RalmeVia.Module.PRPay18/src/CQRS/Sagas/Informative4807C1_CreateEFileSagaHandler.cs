/*
 * Builds a fixed-width ASCII e-file for one company and returns it as a byte array. Handle loads
 * the company and its preparer through the Raven session and asks the Bus for the application
 * year. It then builds three records in file order, a submitter (SU) record, a payer (PA) record
 * and a 4807C1 record, and FileHelpers' MultiRecordEngine writes them into a memory stream. Each
 * record builder repeats the same zip-code split and text upper-casing. The 4807C1 withholding
 * totals come from a stored I480_7C1 voucher or, when none is returned, from the summary reducer,
 * and CalculateInformative4807C1 then derives the totals.
 */
using AutoMapper;
using FileHelpers;
using RalmeVia.Data;
using RalmeVia.Module.PRPay18.CQRS.Queries;
using RalmeVia.Module.PRPay18.Data.Entities;
using RalmeVia.Module.PRPay18.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay18.Data.FileStructure.Informatives;
using RalmeVia.Module.PRPay18.Data.Reducers;
using RalmeVia.Module.PRPay18.Infrastructure.Calculations;
using RalmeVia.Module.PRPay18.Infrastructure.Helpers;
using RalmeVia.Module.PRPay18.Infrastructure.Helpers.W2;
using RalmeVia.Module.PRPay18.Mappings;
using RalmeVia.Module.PRPay18.Models;
using RalmeVia.Utils.Extensions;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Saga;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace RalmeVia.Module.PRPay18.CQRS.Sagas
{
    /// <summary>
    /// Handles Informative4807C1_CreateEFileSaga and returns the finished file content. The private
    /// builders share the session and the Bus.
    /// </summary>
    public class Informative4807C1_CreateEFileSagaHandler : SagaHandler<Informative4807C1_CreateEFileSaga, byte[]>
    {
        private readonly IDocumentSession _session;

        public Informative4807C1_CreateEFileSagaHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override byte[] Handle(Informative4807C1_CreateEFileSaga saga)
        {
            // Turns the saga's CompanyId into the session's full string id before Load.
            var companyId = _session.GetStringId<Company>(saga.CompanyId);
            var company = _session.Load<Company>(companyId);
            // The application query supplies the year used as TaxYear in both the PA and 4807C1
            // records.
            var application = Bus.Query<Application>(new ApplicationQuery());

            // The check runs before any record is built, so a company without a preparer id gets a
            // generic "Missing Preparer Info" exception and no partial file. Both the SU and PA
            // records need the preparer's data.
            if (string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Preparer))
            { throw new Exception("Missing Preparer Info"); }

            // This preparer is passed to the PA builder. GetI480SURecord loads the same document
            // again on its own.
            var preparer = _session.Load<Preparer>(company.AnnualInformation.InformativeReturns.Preparer);

            var records = new List<object>();

            // The engine can only write objects whose types are listed here, so each record type
            // added below must appear in this list.
            var recordEngine = new MultiRecordEngine(typeof(I480SURecordStructure), typeof(I480PARecordStructure), typeof(I4807C1_RecordStructure));

            // Records are written in the order they are added: SU, then PA, then 4807C1.
            records.Add(GetI480SURecord(company, saga.Resubmit));

            records.Add(GetI480PARecord(company, preparer, application.Year, saga.FileType));

            // "Correcciones" only reaches the record when FileType is exactly "A". See
            // Get4807C1Record.
            records.Add(Get4807C1Record(company, application.Year, saga.FileType, "Correcciones"));            

            var ms = new MemoryStream();
            // Encoding.ASCII writes any non-ASCII character as '?'.
            var sw = new StreamWriter(ms, Encoding.ASCII);
            
            recordEngine.WriteStream(sw, records);

            // StreamWriter buffers its output, so without this flush ToArray could return a
            // truncated or empty file.
            sw.Flush();

            // ToArray copies every written byte, whatever the stream's current position.
            return ms.ToArray();
        }

        /// <summary>
        /// Fills the submitter record. The company's informative-returns address supplies the
        /// company fields, the preparer's PINS physical address supplies the submitter fields, and
        /// the informatives contact supplies the contact fields.
        /// </summary>
        private I480SURecordStructure GetI480SURecord(Company company, bool resubmit)
        {
            var preparer = _session.Load<Preparer>(company.AnnualInformation.InformativeReturns.Preparer);
            var contact = MiscHelpers.GetInformativesContact(company, true);

            var s = new I480SURecordStructure();

            //Registro Tipo SU
            //Submitter information (solo para 480, 480.6, 480.7)            
            s.SubmitterEin = company.EIN;
            // The resubmit flag becomes "1" when true and "0" when false.
            s.ResubIndicator = resubmit ? "1" : "0";
            s.PayerIdType = CompanyHelper.GetPayerIdType(company);

            s.CompanyName = CompanyHelper.GetPayerName(company)
                .ReplaceSpecialCharacters().ToUpper();

            // Zip handling: a blank zip becomes "00000" with an empty extension. "901" pads to
            // "00901". "009011234" stays nine characters and splits into "00901" and "1234". A
            // value longer than five characters keeps everything after the fifth character as its
            // extension.
            var empZip = string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Address.Zip)
                ? string.Empty.PadLeft(5, '0')
                : company.AnnualInformation.InformativeReturns.Address.Zip.Trim().PadLeft(5, '0');

            s.CompanyAddressLine1 = company.AnnualInformation.InformativeReturns.Address.Street
                .ReplaceSpecialCharacters().ToUpper();
            s.CompanyAddressLine2 = company.AnnualInformation.InformativeReturns.Address.Urbanization
                .ReplaceSpecialCharacters().ToUpper();
            s.CompanyCity = company.AnnualInformation.InformativeReturns.Address.City
                .ReplaceSpecialCharacters().ToUpper();
            // The state is only upper-cased, not passed through ReplaceSpecialCharacters.
            s.CompanyState = company.AnnualInformation.InformativeReturns.Address.State.ToUpper();
            s.CompanyZip = empZip.Substring(0, 5);
            s.CompanyZipExt = empZip.Length > 5 ? empZip.Substring(5, empZip.Length - 5) : string.Empty;

            // The name joins FirstName, a space and LastName, then adds "-" and SecondLastName
            // only when a second last name exists. With inputs X, Y and Z the result is "X Y-Z";
            // with no second last name it is "X Y" (assuming ReplaceSpecialCharacters leaves those
            // letters as they are).
            s.SubmitterName = String.Format("{0} {1}{2}{3}",
                preparer.FirstName.ReplaceSpecialCharacters().ToUpper(),
                preparer.LastName.ReplaceSpecialCharacters().ToUpper(),
                !string.IsNullOrWhiteSpace(preparer.SecondLastName) ? "-" : string.Empty,
                !string.IsNullOrWhiteSpace(preparer.SecondLastName) ? preparer.SecondLastName.ReplaceSpecialCharacters().ToUpper() : string.Empty);

            var prepZip = string.IsNullOrWhiteSpace(preparer.PINS.PhysicalAddress.Zip)
                ? string.Empty.PadLeft(5, '0') : preparer.PINS.PhysicalAddress.Zip.Trim().PadLeft(5, '0');

            // The preparer's street lines use ToEfileStreetAddressLine. The preparer's city and
            // state are not upper-cased, unlike the company's.
            s.SubmitterAddressLine1 = preparer.PINS.PhysicalAddress.Street.ToEfileStreetAddressLine();
            s.SubmitterAddressLine2 = preparer.PINS.PhysicalAddress.Urbanization.ToEfileStreetAddressLine();
            s.SubmitterCity = preparer.PINS.PhysicalAddress.City.ReplaceSpecialCharacters();
            s.SubmitterState = preparer.PINS.PhysicalAddress.State;
            s.SubmitterZipCode = prepZip.Substring(0, 5);
            s.SubmitterZipCodeExt = prepZip.Length > 5 ? prepZip.Substring(5, prepZip.Length - 5) : string.Empty;

            //Contacto
            s.ContactName = contact.CompleteName.ReplaceSpecialCharacters();
            s.ContactPhoneNumber = contact.MainPhone;
            s.ContactEmail = contact.Email;
            s.ContactFax = contact.Fax;

            //Preferir recibir correspondencia relacionada a los arhivos por..
            s.PreferredContactMethod = "2";

            return s;
        }

        /// <summary>
        /// Fills the payer record from the company's informative-returns address, the passed
        /// preparer, the year and the saga's file type.
        /// </summary>
        private I480PARecordStructure GetI480PARecord(Company company, Preparer preparer, string year, string fileType)
        {
            var contact = MiscHelpers.GetInformativesContact(company, true);

            var p = new I480PARecordStructure { TaxYear = year };

            // The preparer code is "1" only when the preparer is a company; any other preparer
            // type leaves it blank.
            p.PreparerCode = preparer.PreparerType == Data.Enums.PreparerType.Company ? "1" : string.Empty;
            p.PayerIdType = CompanyHelper.GetPayerIdType(company);
            p.EmployerEin = company.EIN;
            p.FormType = "Y";
            p.FileType = fileType;

            var empZip = string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Address.Zip)
                ? string.Empty.PadLeft(5, '0') : company.AnnualInformation.InformativeReturns.Address.Zip.Trim().PadLeft(5, '0');

            // This record uses the GetPayerName overload that also takes InformativeReturns, and
            // does not upper-case or clean the result, unlike SU and 4807C1.
            p.EmployerName = CompanyHelper.GetPayerName(company, company.AnnualInformation.InformativeReturns);

            p.EmployerPostalAddressLine1 = company.AnnualInformation.InformativeReturns.Address.Street
                .ReplaceSpecialCharacters().ToUpper();

            p.EmployerPostalAddressLine2 = company.AnnualInformation.InformativeReturns.Address.Urbanization
                .ReplaceSpecialCharacters().ToUpper();
            p.EmployerPostalCity = company.AnnualInformation.InformativeReturns.Address.City
                .ReplaceSpecialCharacters().ToUpper();
            p.EmployerPostalState = company.AnnualInformation.InformativeReturns.Address.State.ToUpper();
            p.EmployerPostalZip = empZip.Substring(0, 5);
            p.EmployerPostalZipExt = empZip.Length > 5 ? empZip.Substring(5, empZip.Length - 5) : string.Empty;
            p.ContactEmail = contact.Email;

            return p;
        }

        /// <summary>
        /// Fills the 4807C1 record. Its addresses come from the company's PostalAddress and
        /// PhysicalAddress rather than the informative-returns address, and its amounts come from
        /// the voucher totals.
        /// </summary>
        private I4807C1_RecordStructure Get4807C1Record(Company company, string year, string fileType, string amendedReason)
        {
            // A file type of "O" keeps DocumentType "O"; every other value becomes "A". The reason
            // is set only for exactly "A", so a file type of "X" yields DocumentType "A" with an
            // empty reason.
            var c = new I4807C1_RecordStructure
            {
                DocumentType = fileType == "O" ? "O" : "A" ,
                ReasonForChange = fileType == "A" ? amendedReason : string.Empty,
                TaxYear = year                
            };           

            c.WithholdingAgentBusinessType = company.IndustrialCodeId.HasValue ? company.IndustrialCodeId.Value.ToString() : string.Empty;
            c.WithholdingAgentEin = company.EIN;
            c.WithholdingAgentName = CompanyHelper.GetPayerName(company).ReplaceSpecialCharacters().ToUpper();
            // Company-type payers report CommercialName as the business name; other payer types
            // repeat the payer name.
            c.WithholdingAgentBusinessName = company.PayerIdType == Data.Enums.PayerType.Company 
                ? company.CommercialName.ReplaceSpecialCharacters().ToUpper()
                : CompanyHelper.GetPayerName(company).ReplaceSpecialCharacters().ToUpper();
            c.WithholdingAgentPhone = company.Phone;
            c.PayerIdType = CompanyHelper.GetPayerIdType(company);

            var postZip = string.IsNullOrWhiteSpace(company.PostalAddress.Zip)
               ? string.Empty.PadLeft(5, '0') :
               company.PostalAddress.Zip.Trim().PadLeft(5, '0');

            c.WithholdingAgentPostalAddressLine1 = company.PostalAddress.Street.ReplaceSpecialCharacters().ToUpper();
            c.WithholdingAgentPostalAddressLine2 = company.PostalAddress.Urbanization.ReplaceSpecialCharacters().ToUpper();
            c.WithholdingAgentPostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
            c.WithholdingAgentPostalState = company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper();
            c.WithholdingAgentPostalZip = postZip.Substring(0, 5);
            // Unlike SU and PA, this extension is padded to four zeros and defaults to "0000". For
            // example, "00901" gives "0000" and "0090112" gives "0012".
            c.WithholdingAgentPostalZipExt = postZip.Length > 5 ? postZip.Substring(5, postZip.Length - 5).PadLeft(4, '0') : "0000";

            var phyZip = string.IsNullOrWhiteSpace(company.PhysicalAddress.Zip)
               ? string.Empty.PadLeft(5, '0') : company.PhysicalAddress.Zip.Trim().PadLeft(5, '0');

            c.WithholdingAgentPhysicalAddressLine1 = company.PhysicalAddress.Street.ReplaceSpecialCharacters().ToUpper();
            c.WithholdingAgentPhysicalAddressLine2 = company.PhysicalAddress.Urbanization.ReplaceSpecialCharacters().ToUpper();
            c.WithholdingAgentPhysicalCity = company.PhysicalAddress.City.ReplaceSpecialCharacters().ToUpper();
            c.WithholdingAgentPhysicalState = company.PhysicalAddress.State.ReplaceSpecialCharacters().ToUpper();
            c.WithholdingAgentPhysicalZip = phyZip.Substring(0, 5);
            c.WithholdingAgentPhysicalZipExt = phyZip.Length > 5 ? phyZip.Substring(5, phyZip.Length - 5).PadLeft(4, '0') : "0000";

            c.WithholdingAgentEmail = company.Email;
            // A stored voucher for the company is preferred when the query returns one.
            var voucher4807c1 = Bus.Query<I480_7C1>(new I480_7C1Query { CompanyId = company.Id });

            var calculations = new CalculateInformative4807C1();

            if (voucher4807c1 == null)
            {
                // Without a stored voucher, the values are mapped from the 4807C1 summary reducer
                // result.
                voucher4807c1 = InformativeMapping.Map7C1FromReducer(Bus.Query<Informative4807C1SummaryReducer.Result>(new Informative4807C1SummaryQuery { CompanyId = company.Id }));
            }
            // Either source is mapped to I480_7C1NewModel and passed through CalculateTotals, and
            // the fields below are copied from that computed model.
            var newModel = calculations.CalculateTotals(Mapper.Map<I480_7C1NewModel>(voucher4807c1));

            c.TaxWithheldPeriodicPaymentsQualifiedGovernmentalPlans =newModel.TaxWithheldPeriodicPaymentsQualifiedGovernmentalPlans;
            c.TaxWithheldFromLumpSumDistributions20 = newModel.TaxWithheldFromLumpSumDistributions20;
            c.TaxWithheldFromLumpSumDistributions10 = newModel.TaxWithheldFromLumpSumDistributions10;
            c.TaxWithheldDistributionsNonQualifiedPlans = newModel.TaxWithheldDistributionsNonQualifiedPlans;
            c.TaxWithheldOtherDistributionsQualifiedPlans10 = newModel.TaxWithheldOtherDistributionsQualifiedPlans10;
            c.TaxWithheldAnnuities = newModel.TaxWithheldAnnuities;
            c.TaxWithheldRolloverQualifiedPlanNonDeductibleIndividualRetirementAccount = newModel.TaxWithheldRolloverQualifiedPlanNonDeductibleIndividualRetirementAccount;
            c.TaxWithheldDistributionsRetirementSavingsAccountProgram10 = newModel.TaxWithheldDistributionsRetirementSavingsAccountProgram10;
            c.TaxWithheldRolloverRetirementSavingsAccountProgramNonDeductibleIndividualRetirementAccount10 = newModel.TaxWithheldRolloverRetirementSavingsAccountProgramNonDeductibleIndividualRetirementAccount10;
            c.TaxWithheldNonresidentsDistributions = newModel.TaxWithheldNonresidentsDistributions;
            c.TaxWithheldOtherDistributions = newModel.TaxWithheldOtherDistributions;
            c.IncomeTaxWithheldEligibleDistributionsReasonExtremeEconomicEmergencyDueHurricane = newModel.IncomeTaxWithheldEligibleDistributionsReasonExtremeEconomicEmergencyDueHurricane;
            c.TotalTaxWithheld = newModel.TotalTaxWithheld;

            // The form count always comes from a fresh summary query, even when the fallback above
            // already ran the same query.
            var result = Bus.Query<Informative4807C1SummaryReducer.Result>(new Informative4807C1SummaryQuery { CompanyId = company.Id });
            c.TotalForms = result.TotalCount;

            return c;
        }
    }
}
