/*
 * Builds an electronic informative-return file for one company and returns it as ASCII bytes.
 * Handle loads the company, its preparer and the application year, then asks three private
 * builders for one row each, in a fixed order: a submitter row from GetI480SURecord, a payer row
 * from GetI480PARecord and a detail row from Get48030Record. A FileHelpers multi-record engine
 * writes these rows, in list order, into an in-memory stream. The RavenDB session given to the
 * constructor serves the document loads, while the bus serves the application query and the
 * queries for the 48030 figures.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Raven.Client;

using FileHelpers;

using AutoMapper;

using simplyCQRS;
using simplyCQRS.Saga;

using RalmeVia.Data;
using RalmeVia.Utils.Extensions;

using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.FileStructure.Informatives;
using RalmeVia.Module.PRPay17.Infrastructure.Calculations;
using RalmeVia.Module.PRPay17.Data.Reducers;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.Infrastructure.Helpers.W2;
using RalmeVia.Module.PRPay17.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay17.Mappings;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    /// <summary>
    /// Saga handler that answers an Informative48030_CreateEFileSaga with the finished file
    /// content; the byte array it returns is the whole output, and nothing is stored or saved
    /// through the session by this class.
    /// </summary>
    public class Informative48030_CreateEFileSagaHandler : SagaHandler<Informative48030_CreateEFileSaga, byte[]>
    {
        #region constructor
        /// <summary>
        /// RavenDB session used for every Load in this class; Handle and GetI480SURecord both read
        /// the preparer through it.
        /// </summary>
        private readonly IDocumentSession _session;
        public Informative48030_CreateEFileSagaHandler(IDocumentSession session)
        {
            _session = session;
        }
        #endregion

        #region methods
        /// <summary>
        /// A missing or blank preparer reference in the company's informative-return settings stops
        /// the run with an exception before any row is built, so the builders can rely on a
        /// preparer id being present. The returned bytes hold three rows: SU, then PA, then the
        /// 48030 detail.
        /// </summary>
        public override byte[] Handle(Informative48030_CreateEFileSaga saga)
        {
            // GetStringId turns the saga's CompanyId into the full document id that Load expects.
            var companyIdString = _session.GetStringId<Company>(saga.CompanyId);

            //get the company
            var company = _session.Load<Company>(companyIdString);

            // The year from this query becomes the TaxYear of both the PA row and the 48030 row.
            var applicationInfo = Bus.Query<Application>(new ApplicationQuery());

            //make sure the preparer is not null anymore
            if (string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Preparer))
                throw new Exception("Missing Preparer Info");

            //get the preparer
            var preparer = _session.Load<Preparer>(company.AnnualInformation.InformativeReturns.Preparer);

            //declare the return row list
            var m_lstReturn = new List<object>();

            //create the engine
            var engine = new MultiRecordEngine(typeof(I480SURecordStructure), typeof(I480PARecordStructure), typeof(I48030_RecordStructure));

            //write the header record
            m_lstReturn.Add(GetI480SURecord(company, saga.Resubmit));

            //write the payer record
            m_lstReturn.Add(GetI480PARecord(company, preparer, applicationInfo.Year, saga.FileType));

            //write the payee record
            m_lstReturn.Add(Get48030Record(company, applicationInfo.Year, saga.FileType, "Correcciones"));

            //write the file
            var memoryStream = new System.IO.MemoryStream();
            // Encoding.ASCII writes no byte-order mark and turns any character outside ASCII into
            // '?', so any non-ASCII text that survives the builders' cleanup comes out as '?'.
            var writer = new System.IO.StreamWriter(memoryStream, Encoding.ASCII);
            // Each row's layout comes from its type among the three registered with the engine,
            // and the rows are written in list order.
            engine.WriteStream(writer, m_lstReturn);
            // StreamWriter buffers its output; without this Flush the last bytes would still sit
            // in the writer and ToArray would return a truncated file.
            writer.Flush();
            return memoryStream.ToArray();
        }

        /// <summary>
        /// Builds the submitter (SU) row: company name and address come from the company's
        /// informative-return settings, submitter name and address from the preparer, and contact
        /// details from the informatives contact. It loads the preparer again from the same id that
        /// Handle already checked.
        /// </summary>
        private I480SURecordStructure GetI480SURecord(Company company, bool resubmit)
        {
            //set the return type
            var preparer = _session.Load<Preparer>(company.AnnualInformation.InformativeReturns.Preparer);
            var companyContact = MiscHelpers.GetInformativesContact(company, true);

            var row = new I480SURecordStructure();

            row.SubmitterEin = company.EIN;
            // Resubmit true gives "1", false gives "0".
            row.ResubIndicator = resubmit ? "1" : "0";
            row.CompanyName = company.Name.ReplaceSpecialCharacters().ToUpper();
            // The zip is trimmed and left-padded with zeros to at least five characters, and a
            // blank zip becomes "00000", so Substring(0, 5) below cannot fail. Example: "927"
            // gives "00927" with an empty extension; "009271234" gives "00927" and extension
            // "1234". Everything past the fifth character, separators included, goes into the
            // extension.
            var strZip = string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Address.Zip) ? string.Empty.PadLeft(5, '0') : company.AnnualInformation.InformativeReturns.Address.Zip.Trim().PadLeft(5, '0');
            row.CompanyAddressLine1 = company.AnnualInformation.InformativeReturns.Address.Street.ReplaceSpecialCharacters().ToUpper();
            row.CompanyAddressLine2 = company.AnnualInformation.InformativeReturns.Address.Urbanization.ReplaceSpecialCharacters().ToUpper();
            row.CompanyCity = company.AnnualInformation.InformativeReturns.Address.City.ReplaceSpecialCharacters().ToUpper();
            row.CompanyState = company.AnnualInformation.InformativeReturns.Address.State.ToUpper();
            row.CompanyZip = strZip.Substring(0, 5);
            row.CompanyZipExt = strZip.Length > 5 ? strZip.Substring(5, strZip.Length - 5) : string.Empty;
            // Example: first name "Ana", last name "Ruiz" and second last name "Vega" give "ANA
            // RUIZ-VEGA"; with a blank second last name the hyphen is left out and the result is
            // "ANA RUIZ".
            row.SubmitterName = string.Format("{0} {1}{2}{3}",
                preparer.FirstName.ReplaceSpecialCharacters().ToUpper(),
                preparer.LastName.ReplaceSpecialCharacters().ToUpper(),
                !string.IsNullOrWhiteSpace(preparer.SecondLastName) ? @"-" : string.Empty,
                !string.IsNullOrWhiteSpace(preparer.SecondLastName) ? preparer.SecondLastName.ReplaceSpecialCharacters().ToUpper() : string.Empty);
            // The same zip split is applied to the preparer's physical address; strZip is
            // overwritten here, so the company zip fields must already be set above.
            strZip = string.IsNullOrWhiteSpace(preparer.PINS.PhysicalAddress.Zip) ? string.Empty.PadLeft(5, '0') : preparer.PINS.PhysicalAddress.Zip.Trim().PadLeft(5, '0');
            // Street lines go through ToEfileStreetAddressLine, the city gets only
            // ReplaceSpecialCharacters and the state is copied as is; unlike the company fields,
            // none of the submitter address fields are upper-cased here.
            row.SubmitterAddressLine1 = preparer.PINS.PhysicalAddress.Street.ToEfileStreetAddressLine();
            row.SubmitterAddressLine2 = preparer.PINS.PhysicalAddress.Urbanization.ToEfileStreetAddressLine();
            row.SubmitterCity = preparer.PINS.PhysicalAddress.City.ReplaceSpecialCharacters();
            row.SubmitterState = preparer.PINS.PhysicalAddress.State;
            row.SubmitterZipCode = strZip.Substring(0, 5);
            row.SubmitterZipCodeExt = strZip.Length > 5 ? strZip.Substring(5, strZip.Length - 5) : string.Empty;
            // The contact comes from MiscHelpers.GetInformativesContact for this company;
            // CompleteName is the only contact field passed through ReplaceSpecialCharacters.
            row.ContactName = companyContact.CompleteName.ReplaceSpecialCharacters();
            row.ContactPhoneNumber = companyContact.MainPhone;
            row.ContactEmail = companyContact.Email;
            row.ContactFax = companyContact.Fax;
            // A constant written into every SU row; it is not taken from company or contact data.
            row.PreferredContactMethod = "2";
            return row;
        }

        /// <summary>
        /// Builds the payer (PA) row from the company's informative-return settings and the
        /// preparer type. The employer name comes from InformativeReturns.CompanyName, not from
        /// company.Name as in the SU row, and the zip is split the same way as there: "009271234"
        /// gives "00927" and "1234".
        /// </summary>
        private I480PARecordStructure GetI480PARecord(Company company, Preparer preparer, string year, string fileType)
        {
            //set the return type
            var companyContact = MiscHelpers.GetInformativesContact(company, true);

            var row = new I480PARecordStructure { TaxYear = year };

            // Only a preparer of type Company yields "1"; any other type leaves the code empty.
            row.PreparerCode = preparer.PreparerType == PreparerType.Company ? "1" : string.Empty;
            row.EmployerEin = company.EIN;
            // FormType and FileType are fixed codes in every PA row, whatever file type the saga
            // carries.
            row.FormType = "5";
            row.FileType = "E";
            var strZip = string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Address.Zip) ? string.Empty.PadLeft(5, '0') : company.AnnualInformation.InformativeReturns.Address.Zip.Trim().PadLeft(5, '0');
            row.EmployerName = company.AnnualInformation.InformativeReturns.CompanyName;
            row.EmployerPostalAddressLine1 = company.AnnualInformation.InformativeReturns.Address.Street.ReplaceSpecialCharacters().ToUpper();
            row.EmployerPostalAddressLine2 = company.AnnualInformation.InformativeReturns.Address.Urbanization.ReplaceSpecialCharacters().ToUpper();
            row.EmployerPostalCity = company.AnnualInformation.InformativeReturns.Address.City.ReplaceSpecialCharacters().ToUpper();
            row.EmployerPostalState = company.AnnualInformation.InformativeReturns.Address.State.ToUpper();
            row.EmployerPostalZip = strZip.Substring(0, 5);
            row.EmployerPostalZipExt = strZip.Length > 5 ? strZip.Substring(5, strZip.Length - 5) : string.Empty;
            row.ContactEmail = companyContact.Email;
            return row;
        }

        /// <summary>
        /// Builds the 48030 detail row: document type and amendment fields from fileType,
        /// withholding-agent identity and both addresses from the company, and every money field
        /// from totals that CalculateInformative480_30 computes. Handle passes the fixed reason
        /// "Correcciones" as amendedReason.
        /// </summary>
        private I48030_RecordStructure Get48030Record(Company company, string year, string fileType, string amendedReason)
        {
            //set the return type
            var row = new I48030_RecordStructure { DocumentType = fileType == "O" ? "O" : "A" };

            // The amendment date and reason are filled only when fileType is exactly "A"; for "O"
            // or any other value the date is null and the reason empty. DateTime.Now is the
            // server's local time at the moment the row is built.
            row.AmendedDate = fileType == "A" ? (DateTime?)DateTime.Now : null;
            row.ReasonForChange = fileType == "A" ? amendedReason : string.Empty;
            row.TaxYear = year;
            row.WithholdingAgentEin = company.EIN;
            row.WithholdingAgentName = company.Name.ReplaceSpecialCharacters().ToUpper();
            row.WithholdingAgentPhone = company.Phone;
            //check if we need to add a postal preffix code to the zip
            var strZip = string.IsNullOrWhiteSpace(company.PostalAddress.Zip) ? string.Empty.PadLeft(5, '0') : company.PostalAddress.Zip.Trim().PadLeft(5, '0');
            row.WithholdingAgentPostalAddressLine1 = (company.PostalAddress.Street).ReplaceSpecialCharacters().ToUpper();
            row.WithholdingAgentPostalAddressLine2 = (company.PostalAddress.Urbanization).ReplaceSpecialCharacters().ToUpper();
            row.WithholdingAgentPostalCity = (company.PostalAddress.City).ReplaceSpecialCharacters().ToUpper();
            // Unlike in the SU and PA rows, the state here also passes through
            // ReplaceSpecialCharacters.
            row.WithholdingAgentPostalState = (company.PostalAddress.State).ReplaceSpecialCharacters().ToUpper();
            row.WithholdingAgentPostalZip = strZip.Substring(0, 5);
            row.WithholdingAgentPostalZipExt = strZip.Length > 5 ? strZip.Substring(5, strZip.Length - 5).PadLeft(4, '0') : "0000";
            //check if we need to add a postal preffix code to the zip
            strZip = string.IsNullOrWhiteSpace(company.PhysicalAddress.Zip) ? string.Empty.PadLeft(5, '0') : company.PhysicalAddress.Zip.Trim().PadLeft(5, '0');
            row.WithholdingAgentPhysicalAddressLine1 = (company.PhysicalAddress.Street).ReplaceSpecialCharacters().ToUpper();
            row.WithholdingAgentPhysicalAddressLine2 = (company.PhysicalAddress.Urbanization).ReplaceSpecialCharacters().ToUpper();
            row.WithholdingAgentPhysicalCity = (company.PhysicalAddress.City).ReplaceSpecialCharacters().ToUpper();
            row.WithholdingAgentPhysicalState = (company.PhysicalAddress.State).ReplaceSpecialCharacters().ToUpper();
            row.WithholdingAgentPhysicalZip = strZip.Substring(0, 5);
            row.WithholdingAgentPhysicalZipExt = strZip.Length > 5 ? strZip.Substring(5, strZip.Length - 5).PadLeft(4, '0') : "0000";
            row.WithholdingAgentEmail = company.Email;

            //retrieve the I480_30 information is available if not calculate it
            var information = Bus.Query<I480_30>(new I480_30Query { CompanyId = company.Id });

            //declare the calculator
            var calculator = new CalculateInformative480_30();

            if (information == null)
            {
                //declare the summary
                var reducerQuery = new Informative48030SummaryQuery { CompanyId = company.Id };
                // The reducer result is mapped into the same I480_30 shape, so the code below
                // handles stored and rebuilt data alike.
                var reducerResult = Bus.Query<Informative48030SummaryReducer.Result>(reducerQuery);
                //map to the return
                information = InformativeMapping.Map30FromReducer(reducerResult);
            }

            // AutoMapper's static Mapper converts the data to I480_30NewModel, the input that
            // CalculateTotals takes; the result has Part1, per payment category, and Part2, per
            // month, and every remaining field of the row is copied from it as computed.
            var stats = calculator.CalculateTotals(Mapper.Map<I480_30NewModel>(information));

            //part 1
            row.SalariesWagesCompensationsAmountPaid = stats.Part1.SalariesWagesCompensations.AmountPaid;
            // Each Part1 category fills the same group of fields: amount paid, credit from
            // previous year, tax deposited, tax withheld, balance due, adjusted total withheld and
            // tax deposited in excess.
            row.SalariesWagesCompensationsCreditFromPreviousYear = stats.Part1.SalariesWagesCompensations.CreditFromPreviousYear;
            row.SalariesWagesCompensationsTaxDeposited = stats.Part1.SalariesWagesCompensations.TaxDeposited;
            row.SalariesWagesCompensationsTaxWithheld = stats.Part1.SalariesWagesCompensations.TaxWithheld;
            row.SalariesWagesCompensationsBalanceDue = stats.Part1.SalariesWagesCompensations.BalanceDue;
            row.SalariesWagesCompensationsTaxWithheldAfterAdjusment = stats.Part1.SalariesWagesCompensations.AdjustedTotalTaxWithheld;
            row.SalariesWagesCompensationsTaxDepositedInExcess = stats.Part1.SalariesWagesCompensations.TaxDepositedInExcess;

            row.ServicesRenderedIndependentContractorsAmountPaid = stats.Part1.ServicesRenderedIndependentContractors.AmountPaid;
            row.ServicesRenderedIndependentContractorsCreditFromPreviousYear = stats.Part1.ServicesRenderedIndependentContractors.CreditFromPreviousYear;
            row.ServicesRenderedIndependentContractorsTaxDeposited = stats.Part1.ServicesRenderedIndependentContractors.TaxDeposited;
            row.ServicesRenderedIndependentContractorsTaxWithheld = stats.Part1.ServicesRenderedIndependentContractors.TaxWithheld;
            row.ServicesRenderedIndependentContractorsBalanceDue = stats.Part1.ServicesRenderedIndependentContractors.BalanceDue;
            row.ServicesRenderedIndependentContractorsTaxWithheldAfterAdjusment = stats.Part1.ServicesRenderedIndependentContractors.AdjustedTotalTaxWithheld;
            row.ServicesRenderedIndependentContractorsTaxDepositedInExcess = stats.Part1.ServicesRenderedIndependentContractors.TaxDepositedInExcess;

            row.CompensationPaidBySportTeamAmountPaid = stats.Part1.CompensationPaidByIntlAsscFedSportTeam.AmountPaid;
            row.CompensationPaidBySportTeamCreditFromPreviousYear = stats.Part1.CompensationPaidByIntlAsscFedSportTeam.CreditFromPreviousYear;
            row.CompensationPaidBySportTeamTaxDeposited = stats.Part1.CompensationPaidByIntlAsscFedSportTeam.TaxDeposited;
            row.CompensationPaidBySportTeamTaxWithheld = stats.Part1.CompensationPaidByIntlAsscFedSportTeam.TaxWithheld;
            row.CompensationPaidBySportTeamBalanceDue = stats.Part1.CompensationPaidByIntlAsscFedSportTeam.BalanceDue;
            row.CompensationPaidBySportTeamTaxWithheldAfterAdjusment = stats.Part1.CompensationPaidByIntlAsscFedSportTeam.AdjustedTotalTaxWithheld;
            row.CompensationPaidBySportTeamTaxDepositedInExcess = stats.Part1.CompensationPaidByIntlAsscFedSportTeam.TaxDepositedInExcess;

            row.SaleOfPropertyAmountPaid = stats.Part1.SaleOfProperty.AmountPaid;
            row.SaleOfPropertyCreditFromPreviousYear = stats.Part1.SaleOfProperty.CreditFromPreviousYear;
            row.SaleOfPropertyTaxDeposited = stats.Part1.SaleOfProperty.TaxDeposited;
            row.SaleOfPropertyTaxWithheld = stats.Part1.SaleOfProperty.TaxWithheld;
            row.SaleOfPropertyBalanceDue = stats.Part1.SaleOfProperty.BalanceDue;
            row.SaleOfPropertyTaxWithheldAfterAdjusment = stats.Part1.SaleOfProperty.AdjustedTotalTaxWithheld;
            row.SaleOfPropertyTaxDepositedInExcess = stats.Part1.SaleOfProperty.TaxDepositedInExcess;

            row.DividendsAmountPaid = stats.Part1.Dividends.AmountPaid;
            row.DividendsCreditFromPreviousYear = stats.Part1.Dividends.CreditFromPreviousYear;
            row.DividendsTaxDeposited = stats.Part1.Dividends.TaxDeposited;
            row.DividendsTaxWithheld = stats.Part1.Dividends.TaxWithheld;
            row.DividendsBalanceDue = stats.Part1.Dividends.BalanceDue;
            row.DividendsTaxWithheldAfterAdjusment = stats.Part1.Dividends.AdjustedTotalTaxWithheld;
            row.DividendsTaxDepositedInExcess = stats.Part1.Dividends.TaxDepositedInExcess;

            row.Dividends10PrcAmountPaid = stats.Part1.Dividends10.AmountPaid;
            row.Dividends10PrcCreditFromPreviousYear = stats.Part1.Dividends10.CreditFromPreviousYear;
            row.Dividends10PrcTaxDeposited = stats.Part1.Dividends10.TaxDeposited;
            row.Dividends10PrcTaxWithheld = stats.Part1.Dividends10.TaxWithheld;
            row.Dividends10PrcBalanceDue = stats.Part1.Dividends10.BalanceDue;
            // Only the two dividend-rate categories carry the extra credit for tax on deemed
            // dividends, so they fill eight fields.
            row.Dividends10PrcCreditForTaxOnDeemedDividends = stats.Part1.Dividends10.CreditFromDeemedDividends;
            row.Dividends10PrcTaxWithheldAfterAdjusment = stats.Part1.Dividends10.AdjustedTotalTaxWithheld;
            row.Dividends10PrcTaxDepositedInExcess = stats.Part1.Dividends10.TaxDepositedInExcess;

            row.Dividends15PrcAmountPaid = stats.Part1.Dividends15.AmountPaid;
            row.Dividends15PrcCreditFromPreviousYear = stats.Part1.Dividends15.CreditFromPreviousYear;
            row.Dividends15PrcTaxDeposited = stats.Part1.Dividends15.TaxDeposited;
            row.Dividends15PrcTaxWithheld = stats.Part1.Dividends15.TaxWithheld;
            row.Dividends15PrcBalanceDue = stats.Part1.Dividends15.BalanceDue;
            row.Dividends15PrcCreditForTaxOnDeemedDividends = stats.Part1.Dividends15.CreditFromDeemedDividends;
            row.Dividends15PrcTaxWithheldAfterAdjusment = stats.Part1.Dividends15.AdjustedTotalTaxWithheld;
            row.Dividends15PrcTaxDepositedInExcess = stats.Part1.Dividends15.TaxDepositedInExcess;

            row.RoyaltiesAmountPaid = stats.Part1.Royalties.AmountPaid;
            row.RoyaltiesCreditFromPreviousYear = stats.Part1.Royalties.CreditFromPreviousYear;
            row.RoyaltiesTaxDeposited = stats.Part1.Royalties.TaxDeposited;
            row.RoyaltiesTaxWithheld = stats.Part1.Royalties.TaxWithheld;
            row.RoyaltiesBalanceDue = stats.Part1.Royalties.BalanceDue;
            row.RoyaltiesTaxWithheldAfterAdjusment = stats.Part1.Royalties.AdjustedTotalTaxWithheld;
            row.RoyaltiesTaxDepositedInExcess = stats.Part1.Royalties.TaxDepositedInExcess;

            row.RoyaltiesGreater10PctAmountPaid = stats.Part1.RoyaltiesGreater10Pct.AmountPaid;
            // RoyaltiesGreater10Pct has no credit-from-previous-year field, so it fills six fields
            // instead of seven.
            row.RoyaltiesGreater10PctTaxDeposited = stats.Part1.RoyaltiesGreater10Pct.TaxDeposited;
            row.RoyaltiesGreater10PctTaxWithheld = stats.Part1.RoyaltiesGreater10Pct.TaxWithheld;
            row.RoyaltiesGreater10PctBalanceDue = stats.Part1.RoyaltiesGreater10Pct.BalanceDue;
            row.RoyaltiesGreater10PctTaxWithheldAfterAdjusment = stats.Part1.RoyaltiesGreater10Pct.AdjustedTotalTaxWithheld;
            row.RoyaltiesGreater10PctTaxDepositedInExcess = stats.Part1.RoyaltiesGreater10Pct.TaxDepositedInExcess;

            row.InterestAmountPaid = stats.Part1.Interest.AmountPaid;
            row.InterestCreditFromPreviousYear = stats.Part1.Interest.CreditFromPreviousYear;
            row.InterestTaxDeposited = stats.Part1.Interest.TaxDeposited;
            row.InterestTaxWithheld = stats.Part1.Interest.TaxWithheld;
            row.InterestBalanceDue = stats.Part1.Interest.BalanceDue;
            row.InterestTaxWithheldAfterAdjusment = stats.Part1.Interest.AdjustedTotalTaxWithheld;
            row.InterestTaxDepositedInExcess = stats.Part1.Interest.TaxDepositedInExcess;

            row.RentsAmountPaid = stats.Part1.Rents.AmountPaid;
            row.RentsCreditFromPreviousYear = stats.Part1.Rents.CreditFromPreviousYear;
            row.RentsTaxDeposited = stats.Part1.Rents.TaxDeposited;
            row.RentsTaxWithheld = stats.Part1.Rents.TaxWithheld;
            row.RentsBalanceDue = stats.Part1.Rents.BalanceDue;
            row.RentsTaxWithheldAfterAdjusment = stats.Part1.Rents.AdjustedTotalTaxWithheld;
            row.RentsTaxDepositedInExcess = stats.Part1.Rents.TaxDepositedInExcess;

            row.PublicShowsAmountPaid = stats.Part1.PublicShows.AmountPaid;
            row.PublicShowsCreditFromPreviousYear = stats.Part1.PublicShows.CreditFromPreviousYear;
            row.PublicShowsTaxDeposited = stats.Part1.PublicShows.TaxDeposited;
            row.PublicShowsTaxWithheld = stats.Part1.PublicShows.TaxWithheld;
            row.PublicShowsBalanceDue = stats.Part1.PublicShows.BalanceDue;
            row.PublicShowsTaxWithheldAfterAdjusment = stats.Part1.PublicShows.AdjustedTotalTaxWithheld;
            row.PublicShowsTaxDepositedInExcess = stats.Part1.PublicShows.TaxDepositedInExcess;

            row.OtherPaymentsAmountPaid = stats.Part1.Others.AmountPaid;
            row.OtherPaymentsCreditFromPreviousYear = stats.Part1.Others.CreditFromPreviousYear;
            row.OtherPaymentsTaxDeposited = stats.Part1.Others.TaxDeposited;
            row.OtherPaymentsTaxWithheld = stats.Part1.Others.TaxWithheld;
            row.OtherPaymentsBalanceDue = stats.Part1.Others.BalanceDue;
            row.OtherPaymentsTaxWithheldAfterAdjusment = stats.Part1.Others.AdjustedTotalTaxWithheld;
            row.OtherPaymentsTaxDepositedInExcess = stats.Part1.Others.TaxDepositedInExcess;

            // The Part1 total carries only amount paid, tax deposited and tax withheld.
            row.TotalAmountPaid = stats.Part1.Total.AmountPaid;
            row.TotalTaxDeposited = stats.Part1.Total.TaxDeposited;
            row.TotalTaxWithheld = stats.Part1.Total.TaxWithheld;

            // part2
            row.DepositsAndTaxWithheldJanuaryAmountPaid = stats.Part2.January.AmountPaid;
            // Part2 gives four figures for each month from January through December: amount paid,
            // tax withheld, tax deposited and the difference computed by the calculator.
            row.DepositsAndTaxWithheldJanuaryTaxWithheld = stats.Part2.January.TaxWithheld;
            row.DepositsAndTaxWithheldJanuaryTaxDeposited = stats.Part2.January.TaxDeposited;
            row.DepositsAndTaxWithheldJanuaryDifference = stats.Part2.January.Difference;
            row.DepositsAndTaxWithheldFebruaryAmountPaid = stats.Part2.February.AmountPaid;
            row.DepositsAndTaxWithheldFebruaryTaxWithheld = stats.Part2.February.TaxWithheld;
            row.DepositsAndTaxWithheldFebruaryTaxDeposited = stats.Part2.February.TaxDeposited;
            row.DepositsAndTaxWithheldFebruaryDifference = stats.Part2.February.Difference;
            row.DepositsAndTaxWithheldMarchAmountPaid = stats.Part2.March.AmountPaid;
            row.DepositsAndTaxWithheldMarchTaxWithheld = stats.Part2.March.TaxWithheld;
            row.DepositsAndTaxWithheldMarchTaxDeposited = stats.Part2.March.TaxDeposited;
            row.DepositsAndTaxWithheldMarchDifference = stats.Part2.March.Difference;
            row.DepositsAndTaxWithheldAprilAmountPaid = stats.Part2.April.AmountPaid;
            row.DepositsAndTaxWithheldAprilTaxWithheld = stats.Part2.April.TaxWithheld;
            row.DepositsAndTaxWithheldAprilTaxDeposited = stats.Part2.April.TaxDeposited;
            row.DepositsAndTaxWithheldAprilDifference = stats.Part2.April.Difference;
            row.DepositsAndTaxWithheldMayAmountPaid = stats.Part2.May.AmountPaid;
            row.DepositsAndTaxWithheldMayTaxWithheld = stats.Part2.May.TaxWithheld;
            row.DepositsAndTaxWithheldMayTaxDeposited = stats.Part2.May.TaxDeposited;
            row.DepositsAndTaxWithheldMayDifference = stats.Part2.May.Difference;
            row.DepositsAndTaxWithheldJuneAmountPaid = stats.Part2.June.AmountPaid;
            row.DepositsAndTaxWithheldJuneTaxWithheld = stats.Part2.June.TaxWithheld;
            row.DepositsAndTaxWithheldJuneTaxDeposited = stats.Part2.June.TaxDeposited;
            row.DepositsAndTaxWithheldJuneDifference = stats.Part2.June.Difference;
            row.DepositsAndTaxWithheldJulyAmountPaid = stats.Part2.July.AmountPaid;
            row.DepositsAndTaxWithheldJulyTaxWithheld = stats.Part2.July.TaxWithheld;
            row.DepositsAndTaxWithheldJulyTaxDeposited = stats.Part2.July.TaxDeposited;
            row.DepositsAndTaxWithheldJulyDifference = stats.Part2.July.Difference;
            row.DepositsAndTaxWithheldAugustAmountPaid = stats.Part2.August.AmountPaid;
            row.DepositsAndTaxWithheldAugustTaxWithheld = stats.Part2.August.TaxWithheld;
            row.DepositsAndTaxWithheldAugustTaxDeposited = stats.Part2.August.TaxDeposited;
            row.DepositsAndTaxWithheldAugustDifference = stats.Part2.August.Difference;
            row.DepositsAndTaxWithheldSeptemberAmountPaid = stats.Part2.September.AmountPaid;
            row.DepositsAndTaxWithheldSeptemberTaxWithheld = stats.Part2.September.TaxWithheld;
            row.DepositsAndTaxWithheldSeptemberTaxDeposited = stats.Part2.September.TaxDeposited;
            row.DepositsAndTaxWithheldSeptemberDifference = stats.Part2.September.Difference;
            row.DepositsAndTaxWithheldOctoberAmountPaid = stats.Part2.October.AmountPaid;
            row.DepositsAndTaxWithheldOctoberTaxWithheld = stats.Part2.October.TaxWithheld;
            row.DepositsAndTaxWithheldOctoberTaxDeposited = stats.Part2.October.TaxDeposited;
            row.DepositsAndTaxWithheldOctoberDifference = stats.Part2.October.Difference;
            row.DepositsAndTaxWithheldNovemberAmountPaid = stats.Part2.November.AmountPaid;
            row.DepositsAndTaxWithheldNovemberTaxWithheld = stats.Part2.November.TaxWithheld;
            row.DepositsAndTaxWithheldNovemberTaxDeposited = stats.Part2.November.TaxDeposited;
            row.DepositsAndTaxWithheldNovemberDifference = stats.Part2.November.Difference;
            row.DepositsAndTaxWithheldDecemberAmountPaid = stats.Part2.December.AmountPaid;
            row.DepositsAndTaxWithheldDecemberTaxWithheld = stats.Part2.December.TaxWithheld;
            row.DepositsAndTaxWithheldDecemberTaxDeposited = stats.Part2.December.TaxDeposited;
            row.DepositsAndTaxWithheldDecemberDifference = stats.Part2.December.Difference;
            // The Part2 totals add the amounts to be paid and to be credited to the yearly sums of
            // amount paid, tax withheld and tax deposited.
            row.TotalsAmountToBePaid = stats.Part2.Total.ToBePaid;
            row.TotalsAmountToBeCredited = stats.Part2.Total.ToBeCredited;
            row.TotalsAmountPaid = stats.Part2.Total.AmountPaid;
            row.TotalsTaxWithheld = stats.Part2.Total.TaxWithheld;
            row.TotalsTaxDeposited = stats.Part2.Total.TaxDeposited;

            return row;
        }
        #endregion
    }
}
