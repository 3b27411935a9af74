/*
 * Builds an ASCII, fixed-width electronic file of Informative4806B forms for one company and
 * returns it as bytes. Handle loads the company, the application year and the company's preparer.
 * It puts a submitter record and a payer record first, then pages through the company's eligible
 * forms 1024 at a time, turning each into a detail record. It ends with a 4806B1 reconciliation
 * record and a 4805 summary record. The list order is the file order, since the FileHelpers
 * MultiRecordEngine writes the objects in sequence, each with the layout of its own type.
 */
using AutoMapper;
using FileHelpers;
using RalmeVia.Data;
using RalmeVia.Data.Entities;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Entities.Informatives;
using RalmeVia.Module.PRPay17.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay17.Data.FileStructure.Informatives;
using RalmeVia.Module.PRPay17.Data.Reducers;
using RalmeVia.Module.PRPay17.Infrastructure.Calculations;
using RalmeVia.Module.PRPay17.Infrastructure.Helpers.W2;
using RalmeVia.Module.PRPay17.Mappings;
using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Utils.Exceptions;
using RalmeVia.Utils.Extensions;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Saga;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    /// <summary>
    /// Saga handler whose result is the finished file content. Besides the injected session it uses
    /// Bus, inherited from SagaHandler, for the form search, the application year, the 4805 summary
    /// and the 4806B1 data.
    /// </summary>
    public class Informative4806B_CreateEFileSagaHandler : SagaHandler<Informative4806B_CreateEFileSaga, byte[]>
    {
        /// <summary>
        /// Supplies the company and preparer documents. Its SaveChanges in Handle is the only save
        /// in this class, and it runs after the BatchId stamps are set on the forms.
        /// </summary>
        private readonly IDocumentSession _session;

        public Informative4806B_CreateEFileSagaHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override byte[] Handle(Informative4806B_CreateEFileSaga saga)
        {
            // The saga carries the company id in the form GetStringId takes, and this turns it
            // into the document id that Load needs. Load returns null for an unknown id, and the
            // next dereference of company then throws.
            var companyId = _session.GetStringId<Company>(saga.CompanyId);
            var company = _session.Load<Company>(companyId);
            // Year from this query becomes TaxYear in every record built below, so the file always
            // carries the application's year and never one stored on a form.
            var application = Bus.Query<Application>(new ApplicationQuery());

            // Checked before any record is built, because the preparer's name, physical address
            // and type feed the first two records.
            if (string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Preparer))
            {
                throw new Exception("Missing Preparer Info");
            }

            var preparer = _session.Load<Preparer>(company.AnnualInformation.InformativeReturns.Preparer);
            // Counts only detail records built while RecordType is "X". The count becomes
            // NumberOfDocuments in the 4805 record in place of the summary total.
            int totalDeletedRecords = 0;

            var currentPage = 1;
            Informative4806B_SearchQueryResult result;
            List<object> eFileRecordStructures = new List<object>();
            // Lists the five layouts the engine may write. Each object added to
            // eFileRecordStructures must be an instance of one of these types for WriteStream to
            // format it.
            MultiRecordEngine engine = new MultiRecordEngine
                (
                    typeof(I4806BRecordStructure),
                    typeof(I480SURecordStructure),
                    typeof(I480PARecordStructure),
                    typeof(I4806B1_RecordStructure),
                    typeof(I4805_RecordStructure)
                );

            // The submitter record and the payer record are added before the loop so that they
            // come first in the file, ahead of every detail record.
            eFileRecordStructures.Add(GetI480SURecord(company, saga.Resubmit));
            eFileRecordStructures.Add(GetI480PARecord(company, preparer, application.Year, saga.FileType));
            // Names of contractors whose detail record failed to build. They are gathered across
            // all pages and thrown together after the loop rather than stopping at the first
            // failure.
            List<string> missingContractorsName = new List<string>();
            // Overwritten by every form that builds, so the closing records get the reason of the
            // last such form in serial-number order. Reasons "A", "", "B" leave "B", while "A",
            // "B", "" leave an empty string.
            string amendedReason = string.Empty;

            do
            {
                // Only forms that have a serial number, have no e-file confirmation number and
                // match the saga's DocumentType are returned. They are sorted by serial number so
                // that page boundaries are stable between calls.
                result = Bus.Query<Informative4806B_SearchQueryResult>(new Informative4806B_SearchQuery()
                {
                    CompanyId = company.Id,
                    OnlyFormsWithSerialNumber = true,
                    OnlyFormsWithoutEFileConfirmationlNumber = true,
                    FilterByDocumentType = true,
                    DocumentType = saga.DocumentType,
                    PagingModel = new InformativePagingModel()
                    {
                        currentPage = currentPage,
                        orderBy = Data.Enums.InformativeSortOptions.SerialNumber.ToString(),
                        status = "All",
                        pageSize = 1024
                    }
                });

                // Runs on every page and before SaveChanges, so an empty search throws with this
                // message key and saves nothing. When the form count is an exact multiple of 1024,
                // one more page is fetched, and it throws here only if its Total is 0.
                if (result.Total == 0)
                {
                    throw new Exception("UI_Informatives_Message_NoFormsToAddToFile");
                }

                foreach (var item in result.Informative4806B)
                {
                    // If GetInformative4806Bs throws, no record is added. That form also gets no
                    // BatchId, does not change amendedReason and is not counted as a deletion,
                    // because those steps follow the Add.
                    try
                    {
                        eFileRecordStructures.Add(GetInformative4806Bs(company, item, item.Contractor, saga.RecordType, application.Year));
                        amendedReason = item.AmendmentReason;
                        // Marks the form as part of this batch. Forms whose record failed are left
                        // without it.
                        item.BatchId = saga.BatchId;

                        if (saga.RecordType == "X")
                        {
                            totalDeletedRecords++;
                        }
                    }
                    catch (Exception)
                    {
                        // Individuals are reported as "first last". Every other contractor type is
                        // reported by CompanyName.
                        var contractorName = item.Contractor.ContractorTypeId == Data.Enums.ContractorType.Individual
                            ? string.Format("{0} {1}", item.Contractor.FirstName, item.Contractor.LastName)
                            : item.Contractor.CompanyName;

                        missingContractorsName.Add(contractorName);
                    }
                }

                // The loop repeats while a page comes back full. For 2500 forms, pages 1, 2 and 3
                // return 1024, 1024 and 452, and the loop stops after page 3.
                currentPage++;

            } while (result.Informative4806B.ToList().Count == 1024);

            // Runs before the missing-data check, so BatchIds stamped on the forms that did build
            // are committed even when the method then throws.
            _session.SaveChanges();

            if (missingContractorsName.Count > 0)
            {
                // Carries every collected contractor name, so the caller can list all problem
                // forms at once. No file bytes are produced in this case.
                throw new W2MissingDataException(missingContractorsName, "UI_Informative_Message_MissingData");
            }

            // The 4806B1 and 4805 records are appended after all detail records, in this order.
            // Both receive the amendment reason left by the last form built.
            eFileRecordStructures.Add(Get4806B1Record(company, application.Year, saga.FileType, amendedReason));
            eFileRecordStructures.Add(Get4805Records(company, application.Year, saga.FileType, amendedReason, saga.RecordType, totalDeletedRecords));
            MemoryStream stream = new MemoryStream();
            // Encoding.ASCII writes any character outside ASCII as "?". This is one reason text
            // fields above pass through ReplaceSpecialCharacters before they are stored.
            StreamWriter writer = new StreamWriter(stream, Encoding.ASCII);

            engine.WriteStream(writer, eFileRecordStructures);
            // Flush moves the StreamWriter's buffered text into the MemoryStream. Without it,
            // ToArray could return a truncated file.
            writer.Flush();

            // ToArray copies the whole buffer regardless of the stream position, so no rewind is
            // needed.
            return stream.ToArray();
        }

        /// <summary>
        /// Builds the submitter record from the company's informative-return address, the
        /// preparer's physical address and the informatives contact.
        /// </summary>
        private I480SURecordStructure GetI480SURecord(Company company, bool resubmit)
        {
            // Loads the same preparer id that Handle already loaded. In the same session this
            // lookup is served from the session's loaded documents.
            var preparer = _session.Load<Preparer>(company.AnnualInformation.InformativeReturns.Preparer);
            var submitter = MiscHelpers.GetInformativesContact(company, true);

            var i480SU = new I480SURecordStructure();
            i480SU.SubmitterEin = company.EIN;
            i480SU.ResubIndicator = resubmit ? "1" : "0";
            // The company's legal Name is used here, not InformativeReturns.CompanyName, which the
            // payer record uses.
            i480SU.CompanyName = company.Name.ReplaceSpecialCharacters().ToUpper();

            // As in the other records, a blank zip becomes "00000" and a short one is left-padded.
            // The extension is whatever follows the fifth
            // character, so "009011234" gives "00901" and "1234".
            var zip = (string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Address.Zip))
                        ? string.Empty.PadLeft(5, '0')
                        : company.AnnualInformation.InformativeReturns.Address.Zip.Trim().PadLeft(5, '0');
            i480SU.CompanyAddressLine1 = company.AnnualInformation.InformativeReturns.Address.Street.ReplaceSpecialCharacters().ToUpper();
            i480SU.CompanyAddressLine2 = company.AnnualInformation.InformativeReturns.Address.Urbanization.ReplaceSpecialCharacters().ToUpper();
            i480SU.CompanyCity = company.AnnualInformation.InformativeReturns.Address.City.ReplaceSpecialCharacters().ToUpper();
            // State is only upper-cased, unlike street, urbanization and city, which also pass
            // through ReplaceSpecialCharacters.
            i480SU.CompanyState = company.AnnualInformation.InformativeReturns.Address.State.ToUpper();
            i480SU.CompanyZip = zip.Substring(0, 5);
            // The extension is taken as is, without padding. "0090112" gives "00901" and "12"
            // here, where the detail records would write "0012".
            i480SU.CompanyZipExt = (zip.Length > 5) ? zip.Substring(5, (zip.Length - 5)) : string.Empty;

            // Builds "FIRST LAST" or, when SecondLastName is not blank, "FIRST LAST-SECOND". Both
            // SecondLastName checks must agree, or a stray hyphen or missing surname appears.
            i480SU.SubmitterName = string.Format("{0} {1}{2}{3}",
                                                    preparer.FirstName.ReplaceSpecialCharacters().ToUpper(),
                                                    preparer.LastName.ReplaceSpecialCharacters().ToUpper(),
                                                    (!string.IsNullOrWhiteSpace(preparer.SecondLastName)) ? "-" : string.Empty,
                                                    (!string.IsNullOrWhiteSpace(preparer.SecondLastName)) ? preparer.SecondLastName.ReplaceSpecialCharacters().ToUpper() : string.Empty);

            // Here the preparer's zip is not padded: it must have at least 5 characters after
            // trimming.
            zip = preparer.PINS.PhysicalAddress.Zip.Trim();
            // Street and urbanization pass through ToEfileStreetAddressLine, not
            // ReplaceSpecialCharacters. City is cleaned but, like state, not upper-cased, unlike
            // the company fields above.
            i480SU.SubmitterAddressLine1 = preparer.PINS.PhysicalAddress.Street.ToEfileStreetAddressLine();
            i480SU.SubmitterAddressLine2 = preparer.PINS.PhysicalAddress.Urbanization.ToEfileStreetAddressLine();
            i480SU.SubmitterCity = preparer.PINS.PhysicalAddress.City.ReplaceSpecialCharacters();
            i480SU.SubmitterState = preparer.PINS.PhysicalAddress.State;
            i480SU.SubmitterZipCode = zip.Substring(0, 5);
            i480SU.SubmitterZipCodeExt = (zip.Length > 5) ? zip.Substring(5, (zip.Length - 5)) : string.Empty;

            // All four contact fields come from the contact chosen by GetInformativesContact. Only
            // the name is cleaned of special characters.
            i480SU.ContactName = submitter.CompleteName.ReplaceSpecialCharacters();
            i480SU.ContactPhoneNumber = submitter.MainPhone;
            i480SU.ContactEmail = submitter.Email;
            i480SU.ContactFax = submitter.Fax;

            // Fixed value, written for every file whatever contact details are present.
            i480SU.PreferredContactMethod = "2";
            return i480SU;
        }

        /// <summary>
        /// Builds the payer record for the form type and file type given by the saga. It takes the
        /// already loaded preparer as a parameter, unlike GetI480SURecord.
        /// </summary>
        private I480PARecordStructure GetI480PARecord(Company company, Preparer preparer, string year, string fileType)
        {
            var submitter = MiscHelpers.GetInformativesContact(company, true);
            var i480PA = new I480PARecordStructure();

            i480PA.TaxYear = year;
            // Only a preparer of type Company gets "1". Any other preparer type leaves the code
            // empty.
            i480PA.PreparerCode = (preparer.PreparerType == Data.Enums.PreparerType.Company) ? "1" : string.Empty;
            i480PA.EmployerEin = company.EIN;
            i480PA.FormType = "3";
            i480PA.FileType = fileType;

            // A blank zip becomes "00000" and a short one is left-padded, so Substring(0, 5) below
            // cannot fail for those cases.
            var zip = (string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Address.Zip))
                        ? string.Empty.PadLeft(5, '0')
                        : company.AnnualInformation.InformativeReturns.Address.Zip.Trim().PadLeft(5, '0');

            // Taken from InformativeReturns.CompanyName without cleaning or upper-casing, unlike
            // the address lines that follow.
            i480PA.EmployerName = company.AnnualInformation.InformativeReturns.CompanyName;
            i480PA.EmployerPostalAddressLine1 = company.AnnualInformation.InformativeReturns.Address.Street.ReplaceSpecialCharacters().ToUpper();
            i480PA.EmployerPostalAddressLine2 = company.AnnualInformation.InformativeReturns.Address.Urbanization.ReplaceSpecialCharacters().ToUpper();
            i480PA.EmployerPostalCity = company.AnnualInformation.InformativeReturns.Address.City.ReplaceSpecialCharacters().ToUpper();
            i480PA.EmployerPostalState = company.AnnualInformation.InformativeReturns.Address.State.ToUpper();
            i480PA.EmployerPostalZip = zip.Substring(0, 5);
            // As in the submitter record, the extension is not padded and is empty when there is
            // none.
            i480PA.EmployerPostalZipExt = (zip.Length > 5) ? zip.Substring(5, (zip.Length - 5)) : string.Empty;
            // The contact's email is the only contact field this record carries.
            i480PA.ContactEmail = submitter.Email;

            return i480PA;
        }

        /// <summary>
        /// Builds one detail record per form. Payer fields come from the company's PostalAddress,
        /// payee fields from the contractor, and every amount from the form. Any exception thrown
        /// here is caught in Handle and turned into a missing-data entry.
        /// </summary>
        private I4806BRecordStructure GetInformative4806Bs(Company company, Informative4806B i4806B, Data.Entities.Contractor contractor, string recordType, string year)
        {
            var f = new I4806BRecordStructure();
            // The form's serial number becomes the control number. The search only returns forms
            // that have one.
            f.ControlNumber = i4806B.SerialNumber;
            // The saga's RecordType is written as the document type for every form in the batch.
            // "X" also switches on the original-number and reason fields at the end.
            f.DocumentType = recordType;
            f.TaxYear = year;

            // Payer
            f.WithholdingAgentEin = company.EIN;
            f.WithholdingAgentName = company.Name.ReplaceSpecialCharacters().ToUpper();
            f.WithholdingAgentPostalAddressLine1 = company.PostalAddress.Street.ReplaceSpecialCharacters().ToUpper();
            f.WithholdingAgentPostalAddressLine2 = company.PostalAddress.Urbanization.ReplaceSpecialCharacters().ToUpper();
            f.WithholdingAgentPostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
            f.WithholdingAgentPostalState = company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper();

            var zip = (string.IsNullOrWhiteSpace(company.PostalAddress.Zip))
                        ? string.Empty.PadLeft(5, '0')
                        : company.PostalAddress.Zip.Trim().PadLeft(5, '0');

            f.WithholdingAgentPostalZip = zip.Substring(0, 5);
            // Unlike the company records above, the extension is left-padded to four digits and
            // defaults to "0000". "901" gives "00901"/"0000", "009011234" gives "00901"/"1234",
            // and "0090112" gives "00901"/"0012".
            f.WithholdingAgentPostalZipExt = (zip.Length > 5) ? zip.Substring(5, (zip.Length - 5)).PadLeft(4, '0') : "0000";

            // Payee
            f.TypeIdPayee = (contractor.ContractorTypeId == Data.Enums.ContractorType.Company) ? 1 : 2;
            f.PayeeSSN = contractor.SSN;
            // Only companies get a PayeeName. Individuals leave it empty and get the split name
            // fields set further down.
            f.PayeeName = (i4806B.Contractor.ContractorTypeId == Data.Enums.ContractorType.Company) ? contractor.CompanyName.ReplaceSpecialCharacters().ToUpper() : string.Empty;
            f.PayeePostalAddressLine1 = contractor.PostalAddress.Street.ReplaceSpecialCharacters().ToUpper();
            f.PayeePostalAddressLine2 = contractor.PostalAddress.Urbanization.ReplaceSpecialCharacters().ToUpper();
            f.PayeePostalCity = contractor.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
            f.PayeePostalState = contractor.PostalAddress.State.ReplaceSpecialCharacters().ToUpper();

            // Same zip handling as the payer zip, applied to the contractor's postal address.
            zip = (string.IsNullOrWhiteSpace(contractor.PostalAddress.Zip))
                        ? string.Empty.PadLeft(5, '0')
                        : contractor.PostalAddress.Zip.Trim().PadLeft(5, '0');

            f.PayeePostalZip = zip.Substring(0, 5);
            f.PayeePostalZipExt = (zip.Length > 5) ? zip.Substring(5, (zip.Length - 5)).PadLeft(4, '0') : "0000";

            // The bank account is written only when at least one of these five paid amounts is
            // positive. AmountPaid is dereferenced directly here, so a form with a null AmountPaid
            // throws and lands in the missing-data list instead of getting the zero defaults
            // below.
            f.BankAccountNo = (i4806B.AmountPaid.Dividends5 > 0 || i4806B.AmountPaid.Dividends15 > 0 || i4806B.AmountPaid.DividendsIndustrialDevelopIncome > 0 || i4806B.AmountPaid.InterestUnderSection1023_04 > 0 || i4806B.AmountPaid.InterestUnderSection1023_05b > 0) ? contractor.BankAccountNo : string.Empty;
            // Partial gives "P", Total gives "T", and any other waiver type gives an empty field.
            f.WaiverType = (contractor.WaiverTypeId == Data.Enums.WaiverType.Partial) ? "P" : (contractor.WaiverTypeId == Data.Enums.WaiverType.Total) ? "T" : string.Empty;
            // Trimmed with ?., so a null WaiverNumber stays null instead of throwing.
            f.WaiverNumber = contractor.WaiverNumber?.Trim();
            // Each paid and withheld pair defaults to 0 when its container is null, so a form with
            // no withholding still writes zeros.
            f.PmtsSvrsRendByIndividuals = i4806B.AmountPaid?.PmtsSvrsRendByIndividuals ?? 0.0m;
            f.WithheldPmtsSvrsRendByIndividuals = i4806B.AmountWithheld?.PmtsSvrsRendByIndividuals ?? 0.0m;
            f.PmtsSvrsRendByCorporationsAndPartnerships = i4806B.AmountPaid?.PmtsSvrsRendByCorporationsAndPartnerships ?? 0.0m;
            f.WithheldPmtsSvrsRendByCorporationsAndPartnerships = i4806B.AmountWithheld?.PmtsSvrsRendByCorporationsAndPartnerships ?? 0.0m;
            f.PmtsJudicialOrExtraJudicialIndemn = i4806B.AmountPaid?.PmtsJudicialOrExtraJudicialIndemn ?? 0.0m;
            f.WithheldPmtsJudicialOrExtraJudicialIndemn = i4806B.AmountWithheld?.PmtsJudicialOrExtraJudicialIndemn ?? 0.0m;
            // The form's Dividends5 amounts are written to the special-act dividend fields.
            f.DividendsUnderSpecialAct = i4806B.AmountPaid?.Dividends5 ?? 0.0m;
            f.WithheldDividendsUnderSpecialAct = i4806B.AmountWithheld?.Dividends5 ?? 0.0m;
            f.PercentDividendsUnderSpecialAct = i4806B?.DividendsPercent ?? 0.0m;
            // The expense fields are copied straight from the form, with no null fallback.
            f.IndividualExpenses = i4806B.IndividualExpenses;
            f.CorporationExpenses = i4806B.CorporationExpenses;
            f.DividendsAct142017 = i4806B.AmountPaid?.DividendsAct142017 ?? 0.0m;
            f.WithheldDividendsAct142017 = i4806B.AmountWithheld?.DividendsAct142017 ?? 0.0m;
            f.Dividends15 = i4806B.AmountPaid?.Dividends15 ?? 0.0m;
            f.WithheldDividends15 = i4806B.AmountWithheld?.Dividends15 ?? 0.0m;
            f.CompensationPaidByIntlAsscFedSportTeam = i4806B.AmountPaid?.CompensationPaidByIntlAsscFedSportTeam ?? 0.0m;
            f.WithheldCompensationPaidByIntlAsscFedSportTeam = i4806B.AmountWithheld?.CompensationPaidByIntlAsscFedSportTeam ?? 0.0m;
            f.InterestUnderSection1023_04 = i4806B.AmountPaid?.InterestUnderSection1023_04 ?? 0.0m;
            f.WithheldInterestUnderSection1023_04 = i4806B.AmountWithheld?.InterestUnderSection1023_04 ?? 0.0m;
            f.InterestUnderSection1023_05b = i4806B.AmountPaid?.InterestUnderSection1023_05b ?? 0.0m;
            f.WithheldInterestUnderSection1023_05b = i4806B.AmountWithheld?.InterestUnderSection1023_05b ?? 0.0m;
            f.DividendsIndustrialDevelopIncome = i4806B.AmountPaid?.DividendsIndustrialDevelopIncome ?? 0.0m;
            f.WithheldDividendsIndustrialDevelopIncome = i4806B.AmountWithheld?.DividendsIndustrialDevelopIncome ?? 0.0m;
            f.OtherPayments = i4806B.AmountPaid?.OtherPayments ?? 0.0m;
            f.WithheldOtherPayments = i4806B.AmountWithheld?.OtherPayments ?? 0.0m;

            // Individual
            if (i4806B.Contractor.ContractorTypeId == Data.Enums.ContractorType.Individual)
            {
                // Name parts are written only for individual contractors. Each is cleaned and
                // upper-cased, so every one of them must be set.
                f.PayeeFirstName = contractor.FirstName.ReplaceSpecialCharacters().ToUpper();
                f.PayeeMiddleName = contractor.MiddleName.ReplaceSpecialCharacters().ToUpper();
                f.PayeeLastName = contractor.LastName.ReplaceSpecialCharacters().ToUpper();
                f.PayeeSecondLastName = contractor.SecondLastName.ReplaceSpecialCharacters().ToUpper();
            }

            // The original serial number is set only for amended forms or deletion batches.
            // Otherwise 0 is written.
            f.ControlNumberOfOriginal480s = (i4806B.Amended || recordType == "X") ? i4806B.OriginalSerialNumber : 0;
            // For amended or deleted forms, an empty AmendmentReason becomes "Correcciones". Any
            // other form gets an empty reason.
            f.ReasonForChange = (i4806B.Amended || recordType == "X") ? (string.IsNullOrEmpty(i4806B.AmendmentReason)) ? "Correcciones" : i4806B.AmendmentReason : string.Empty;

            return f;
        }

        /// <summary>
        /// Builds the 4805 summary record. Its identity fields come from the company, and its count
        /// and totals come from a separate summary query.
        /// </summary>
        private I4805_RecordStructure Get4805Records(Company company, string year, string fileType, string amendedReason, string recordType, int totalDeletedRecords)
        {
            // DocumentType is "O" only when fileType is "O"; any other fileType gives "A".
            // ReasonForChange uses the same "Correcciones" fallback as the detail records, but its
            // condition tests fileType "A" instead of the form's Amended flag.
            var f = new I4805_RecordStructure()
            {
                DocumentType = (fileType == "O") ? "O" : "A",
                ReasonForChange = (fileType == "A" || recordType == "X") ? (string.IsNullOrEmpty(amendedReason)) ? "Correcciones" : amendedReason : string.Empty, // Only applies if file Type = “Corrected”
                FormType = "3",
                TaxYear = year,
                WithholdingAgentEin = company.EIN,
                WithholdingAgentName = company.Name.ReplaceSpecialCharacters().ToUpper(),
                WithholdingAgentPostalAddressLine1 = company.PostalAddress.Street.ReplaceSpecialCharacters().ToUpper(),
                WithholdingAgentPostalAddressLine2 = company.PostalAddress.Urbanization.ReplaceSpecialCharacters().ToUpper(),
                WithholdingAgentPostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper(),
                WithholdingAgentPostalState = company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper()
            };

            // Same padded zip and "0000" extension rule as the detail records.
            var zip = (string.IsNullOrWhiteSpace(company.PostalAddress.Zip))
                        ? string.Empty.PadLeft(5, '0')
                        : company.PostalAddress.Zip.Trim().PadLeft(5, '0');

            f.WithholdingAgentPostalZip = zip.Substring(0, 5);
            f.WithholdingAgentPostalZipExt = (zip.Length > 5) ? zip.Substring(5, (zip.Length - 5)).PadLeft(4, '0') : "0000";

            // The summary is filtered only by company and informative type, not by the search
            // filters Handle used. Its totals are not derived from the detail records written into
            // this file.
            var summary = Bus.Query<Informative4805SummaryQueryResult>(new Informative4805SummaryQuery()
            {
                CompanyId = company.Id,
                InformativeType = Data.Enums.InformativeType.I480_6B
            });

            // A deletion batch reports how many detail records were built. Any other batch reports
            // the summary's TotalCount. The amount totals come from the summary in both cases.
            f.NumberOfDocuments = (recordType == "X") ? totalDeletedRecords : summary.TotalCount;
            f.TotalAmountWithheld = summary.TotalWithheld;
            f.TotalAmountPaid = summary.TotalPaid;
            // A null EntityTypeId becomes its default value before parsing. A successful parse
            // writes the first character of the resulting enum text, so a member whose name starts
            // with "C" gives "C". Only a failed parse gives an empty field.
            f.TaxPayerType = Enum.TryParse(company.EntityTypeId.GetValueOrDefault().ToString(), out Data.Enums.EntityType entityType) ? entityType.ToString()[0].ToString() : string.Empty;

            return f;
        }

        /// <summary>
        /// Builds the 4806B1 reconciliation record. It holds the company's postal and physical
        /// addresses and a Part1 block per income category plus a Part2 month-by-month block. Its
        /// figures come from CalculateTotals, not from the forms read in Handle.
        /// </summary>
        private I4806B1_RecordStructure Get4806B1Record(Company company, string year, string fileType, string amendedReason)
        {
            // ReasonForChange is set only when fileType is "A" and has no "Correcciones" fallback,
            // unlike the 4805 and detail records, so an empty amendedReason stays empty here.
            var f = new I4806B1_RecordStructure()
            {
                DocumentType = (fileType == "O") ? "O" : "A",
                ReasonForChange = (fileType == "A") ? amendedReason : string.Empty,
                FormType = "8",
                TaxYear = year,
                WithholdingAgentEin = company.EIN,
                WithholdingAgentName = company.Name.ReplaceSpecialCharacters().ToUpper(),
                WithholdingAgentBusinessName = company.CommercialName.ReplaceSpecialCharacters().ToUpper(),
                WithholdingAgentPhone = company.Phone
            };

            // The postal and physical zips each go through the padded zip and "0000" extension
            // rule used by the detail records.
            var zip = (string.IsNullOrWhiteSpace(company.PostalAddress.Zip))
                        ? string.Empty.PadLeft(5, '0')
                        : company.PostalAddress.Zip.Trim().PadLeft(5, '0');

            // Postal Address
            f.WithholdingAgentPostalAddressLine1 = company.PostalAddress.Street.ReplaceSpecialCharacters().ToUpper();
            f.WithholdingAgentPostalAddressLine2 = company.PostalAddress.Urbanization.ReplaceSpecialCharacters().ToUpper();
            f.WithholdingAgentPostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
            f.WithholdingAgentPostalState = company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper();
            f.WithholdingAgentPostalZip = zip.Substring(0, 5);
            f.WithholdingAgentPostalZipExt = (zip.Length > 5) ? zip.Substring(5, (zip.Length - 5)).PadLeft(4, '0') : "0000";

            zip = (string.IsNullOrWhiteSpace(company.PhysicalAddress.Zip))
                        ? string.Empty.PadLeft(5, '0')
                        : company.PhysicalAddress.Zip.Trim().PadLeft(5, '0');

            // Physical Address
            f.WithholdingAgentPhysicalAddressLine1 = company.PhysicalAddress.Street.ReplaceSpecialCharacters().ToUpper();
            f.WithholdingAgentPhysicalAddressLine2 = company.PhysicalAddress.Urbanization.ReplaceSpecialCharacters().ToUpper();
            f.WithholdingAgentPhysicalCity = company.PhysicalAddress.City.ReplaceSpecialCharacters().ToUpper();
            f.WithholdingAgentPhysicalState = company.PhysicalAddress.State.ReplaceSpecialCharacters().ToUpper();
            f.WithholdingAgentPhysicalZip = zip.Substring(0, 5);
            f.WithholdingAgentPhysicalZipExt = (zip.Length > 5) ? zip.Substring(5, (zip.Length - 5)).PadLeft(4, '0') : "0000";

            f.WithholdingAgentEmail = company.Email;

            // A stored 4806B1 document for the company is used when one exists.
            var _6B1 = Bus.Query<I480_6B1>(new I480_6B1Query { CompanyId = company.Id });

            CalculateInformative4806B1 calc = new CalculateInformative4806B1();

            if (_6B1 == null)
            {
                // With no stored document, the data is rebuilt from the summary reducer's result
                // and mapped into the same I480_6B1 shape. The code below then works the same
                // either way.
                var summary = Bus.Query<Informative4806B1SummaryReducer.Result>(new Informative4806B1SummaryQuery { CompanyId = company.Id });
                _6B1 = InformativeMapping.Map6B1FromReducer(summary);
            }

            // AutoMapper turns the stored or rebuilt document into the calculation model, and
            // CalculateTotals produces the figures copied below. Every value written after this
            // point comes from its returned model, not from _6B1.
            var model = calc.CalculateTotals(Mapper.Map<I480_6B1NewModel>(_6B1));

            // Each Part1 category fills the same seven fields: amount paid, credit from the
            // previous year, tax deposited, tax withheld, balance due, withheld after adjustment
            // and deposited in excess. A new category needs all seven.
            f.SvcRendByIndAmountPaid = model.Part1.ServicesRenderedByIndividuals.AmountPaid;
            f.SvcRendByIndCreditFromPreviousYear = model.Part1.ServicesRenderedByIndividuals.CreditFromPreviousYear;
            f.SvcRendByIndTaxDeposited = model.Part1.ServicesRenderedByIndividuals.TaxDeposited;
            f.SvcRendByIndTaxWithheld = model.Part1.ServicesRenderedByIndividuals.TaxWithheld;
            f.SvcRendByIndBalanceDue = model.Part1.ServicesRenderedByIndividuals.BalanceDue;
            f.SvcRendByIndTaxWithheldAfterAdjusment = model.Part1.ServicesRenderedByIndividuals.AdjustedTotalTaxWithheld;
            f.SvcRendByIndTaxDepositedInExcess = model.Part1.ServicesRenderedByIndividuals.TaxDepositedInExcess;

            f.SvcRendByCorpAndPartnAmountPaid = model.Part1.ServicesRenderedByCorporationsAndPartnership.AmountPaid;
            f.SvcRendByCorpAndPartnCreditFromPreviousYear = model.Part1.ServicesRenderedByCorporationsAndPartnership.CreditFromPreviousYear;
            f.SvcRendByCorpAndPartnTaxDeposited = model.Part1.ServicesRenderedByCorporationsAndPartnership.TaxDeposited;
            f.SvcRendByCorpAndPartnTaxWithheld = model.Part1.ServicesRenderedByCorporationsAndPartnership.TaxWithheld;
            f.SvcRendByCorpAndPartnBalanceDue = model.Part1.ServicesRenderedByCorporationsAndPartnership.BalanceDue;
            f.SvcRendByCorpAndPartnTaxWithheldAfterAdjusment = model.Part1.ServicesRenderedByCorporationsAndPartnership.AdjustedTotalTaxWithheld;
            f.SvcRendByCorpAndPartnTaxDepositedInExcess = model.Part1.ServicesRenderedByCorporationsAndPartnership.TaxDepositedInExcess;

            f.JudicialOrExtIndemAmountPaid = model.Part1.JudicialOrExtrajudicialIndemnification.AmountPaid;
            f.JudicialOrExtIndemCreditFromPreviousYear = model.Part1.JudicialOrExtrajudicialIndemnification.CreditFromPreviousYear;
            f.JudicialOrExtIndemTaxDeposited = model.Part1.JudicialOrExtrajudicialIndemnification.TaxDeposited;
            f.JudicialOrExtIndemTaxWithheld = model.Part1.JudicialOrExtrajudicialIndemnification.TaxWithheld;
            f.JudicialOrExtIndemBalanceDue = model.Part1.JudicialOrExtrajudicialIndemnification.BalanceDue;
            f.JudicialOrExtIndemTaxWithheldAfterAdjusment = model.Part1.JudicialOrExtrajudicialIndemnification.AdjustedTotalTaxWithheld;
            f.JudicialOrExtIndemTaxDepositedInExcess = model.Part1.JudicialOrExtrajudicialIndemnification.TaxDepositedInExcess;

            f.DividendsPreferentialRateSpecialActAmountPaid = model.Part1.DividendsPreferentialRateSpecialAct.AmountPaid;
            f.DividendsPreferentialRateSpecialActCreditFromPreviousYear = model.Part1.DividendsPreferentialRateSpecialAct.CreditFromPreviousYear;
            f.DividendsPreferentialRateSpecialActTaxDeposited = model.Part1.DividendsPreferentialRateSpecialAct.TaxDeposited;
            f.DividendsPreferentialRateSpecialActTaxWithheld = model.Part1.DividendsPreferentialRateSpecialAct.TaxWithheld;
            f.DividendsPreferentialRateSpecialActBalanceDue = model.Part1.DividendsPreferentialRateSpecialAct.BalanceDue;
            f.DividendsPreferentialRateSpecialActTaxWithheldAfterAdjusment = model.Part1.DividendsPreferentialRateSpecialAct.AdjustedTotalTaxWithheld;
            f.DividendsPreferentialRateSpecialActTaxDepositedInExcess = model.Part1.DividendsPreferentialRateSpecialAct.TaxDepositedInExcess;
            // The two expense fields are taken from the individual and corporation service
            // categories, not from a total.
            f.IndividualExpenses = model.Part1.ServicesRenderedByIndividuals.Expenses;
            f.CorporationExpenses = model.Part1.ServicesRenderedByCorporationsAndPartnership.Expenses;

            f.DividendsAct142017AmountPaid = model.Part1.DividendsAct142017.AmountPaid;
            f.DividendsAct142017CreditFromPreviousYear = model.Part1.DividendsAct142017.CreditFromPreviousYear;
            f.DividendsAct142017TaxDeposited = model.Part1.DividendsAct142017.TaxDeposited;
            f.DividendsAct142017TaxWithheld = model.Part1.DividendsAct142017.TaxWithheld;
            f.DividendsAct142017BalanceDue = model.Part1.DividendsAct142017.BalanceDue;
            f.DividendsAct142017TaxWithheldAfterAdjusment = model.Part1.DividendsAct142017.AdjustedTotalTaxWithheld;
            f.DividendsAct142017TaxDepositedInExcess = model.Part1.DividendsAct142017.TaxDepositedInExcess;

            f.InterestUnderSection1023_04AmountPaid = model.Part1.InterestUnderSection1023_04.AmountPaid;
            f.InterestUnderSection1023_04CreditFromPreviousYear = model.Part1.InterestUnderSection1023_04.CreditFromPreviousYear;
            f.InterestUnderSection1023_04TaxDeposited = model.Part1.InterestUnderSection1023_04.TaxDeposited;
            f.InterestUnderSection1023_04TaxWithheld = model.Part1.InterestUnderSection1023_04.TaxWithheld;
            f.InterestUnderSection1023_04BalanceDue = model.Part1.InterestUnderSection1023_04.BalanceDue;
            f.InterestUnderSection1023_04TaxWithheldAfterAdjusment = model.Part1.InterestUnderSection1023_04.AdjustedTotalTaxWithheld;
            f.InterestUnderSection1023_04TaxDepositedInExcess = model.Part1.InterestUnderSection1023_04.TaxDepositedInExcess;

            f.DividendsSubjectTo15PrcAmountPaid = model.Part1.DividendsWithhold15.AmountPaid;
            f.DividendsSubjectTo15PrcCreditFromPreviousYear = model.Part1.DividendsWithhold15.CreditFromPreviousYear;
            f.DividendsSubjectTo15PrcTaxDeposited = model.Part1.DividendsWithhold15.TaxDeposited;
            f.DividendsSubjectTo15PrcTaxWithheld = model.Part1.DividendsWithhold15.TaxWithheld;
            f.DividendsSubjectTo15PrcBalanceDue = model.Part1.DividendsWithhold15.BalanceDue;
            f.DividendsSubjectTo15PrcTaxWithheldAfterAdjusment = model.Part1.DividendsWithhold15.AdjustedTotalTaxWithheld;
            f.DividendsSubjectTo15PrcTaxDepositedInExcess = model.Part1.DividendsWithhold15.TaxDepositedInExcess;

            f.DividendsFromIndustrialDevIncAmountPaid = model.Part1.DividendsFromIndustrialDevelopmentIncome.AmountPaid;
            f.DividendsFromIndustrialDevIncCreditFromPreviousYear = model.Part1.DividendsFromIndustrialDevelopmentIncome.CreditFromPreviousYear;
            f.DividendsFromIndustrialDevIncTaxDeposited = model.Part1.DividendsFromIndustrialDevelopmentIncome.TaxDeposited;
            f.DividendsFromIndustrialDevIncTaxWithheld = model.Part1.DividendsFromIndustrialDevelopmentIncome.TaxWithheld;
            f.DividendsFromIndustrialDevIncBalanceDue = model.Part1.DividendsFromIndustrialDevelopmentIncome.BalanceDue;
            f.DividendsFromIndustrialDevIncTaxWithheldAfterAdjusment = model.Part1.DividendsFromIndustrialDevelopmentIncome.AdjustedTotalTaxWithheld;
            f.DividendsFromIndustrialDevIncTaxDepositedInExcess = model.Part1.DividendsFromIndustrialDevelopmentIncome.TaxDepositedInExcess;

            f.InterestUnderSection1023_05bAmountPaid = model.Part1.InterestUnderSection1023_05b.AmountPaid;
            f.InterestUnderSection1023_05bCreditFromPreviousYear = model.Part1.InterestUnderSection1023_05b.CreditFromPreviousYear;
            f.InterestUnderSection1023_05bTaxDeposited = model.Part1.InterestUnderSection1023_05b.TaxDeposited;
            f.InterestUnderSection1023_05bTaxWithheld = model.Part1.InterestUnderSection1023_05b.TaxWithheld;
            f.InterestUnderSection1023_05bBalanceDue = model.Part1.InterestUnderSection1023_05b.BalanceDue;
            f.InterestUnderSection1023_05bTaxWithheldAfterAdjusment = model.Part1.InterestUnderSection1023_05b.AdjustedTotalTaxWithheld;
            f.InterestUnderSection1023_05bTaxDepositedInExcess = model.Part1.InterestUnderSection1023_05b.TaxDepositedInExcess;

            f.SportsTeamsAmountPaid = model.Part1.CompensationPaidSport.AmountPaid;
            f.SportsTeamsCreditFromPreviousYear = model.Part1.CompensationPaidSport.CreditFromPreviousYear;
            f.SportsTeamsTaxDeposited = model.Part1.CompensationPaidSport.TaxDeposited;
            f.SportsTeamsTaxWithheld = model.Part1.CompensationPaidSport.TaxWithheld;
            f.SportsTeamsBalanceDue = model.Part1.CompensationPaidSport.BalanceDue;
            f.SportsTeamsTaxWithheldAfterAdjusment = model.Part1.CompensationPaidSport.AdjustedTotalTaxWithheld;
            f.SportsTeamsTaxDepositedInExcess = model.Part1.CompensationPaidSport.TaxDepositedInExcess;

            f.OtherPaymentsAmountPaid = model.Part1.OtherPayments.AmountPaid;
            f.OtherPaymentsCreditFromPreviousYear = model.Part1.OtherPayments.CreditFromPreviousYear;
            f.OtherPaymentsTaxDeposited = model.Part1.OtherPayments.TaxDeposited;
            f.OtherPaymentsTaxWithheld = model.Part1.OtherPayments.TaxWithheld;
            f.OtherPaymentsBalanceDue = model.Part1.OtherPayments.BalanceDue;
            f.OtherPaymentsTaxWithheldAfterAdjusment = model.Part1.OtherPayments.AdjustedTotalTaxWithheld;
            f.OtherPaymentsTaxDepositedInExcess = model.Part1.OtherPayments.TaxDepositedInExcess;

            // Only paid, deposited and withheld totals are written for Part1.
            f.TotalAmountPaid = model.Part1.Total.AmountPaid;
            f.TotalTaxDeposited = model.Part1.Total.TaxDeposited;
            f.TotalTaxWithheld = model.Part1.Total.TaxWithheld;

            // Each month writes four fields. Only Difference passes through SetHaciendaDifference
            // before it is stored; the other three are copied as calculated.
            f.DepositsAndTaxWithheldJanuaryAmountPaid = model.Part2.January.AmountPaid;
            f.DepositsAndTaxWithheldJanuaryTaxWithheld = model.Part2.January.TaxWithheld;
            f.DepositsAndTaxWithheldJanuaryTaxDeposited = model.Part2.January.TaxDeposited;
            f.DepositsAndTaxWithheldJanuaryDifference = model.Part2.January.Difference.SetHaciendaDifference();
            f.DepositsAndTaxWithheldFebruaryAmountPaid = model.Part2.February.AmountPaid;
            f.DepositsAndTaxWithheldFebruaryTaxWithheld = model.Part2.February.TaxWithheld;
            f.DepositsAndTaxWithheldFebruaryTaxDeposited = model.Part2.February.TaxDeposited;
            f.DepositsAndTaxWithheldFebruaryDifference = model.Part2.February.Difference.SetHaciendaDifference();
            f.DepositsAndTaxWithheldMarchAmountPaid = model.Part2.March.AmountPaid;
            f.DepositsAndTaxWithheldMarchTaxWithheld = model.Part2.March.TaxWithheld;
            f.DepositsAndTaxWithheldMarchTaxDeposited = model.Part2.March.TaxDeposited;
            f.DepositsAndTaxWithheldMarchDifference = model.Part2.March.Difference.SetHaciendaDifference();
            f.DepositsAndTaxWithheldAprilAmountPaid = model.Part2.April.AmountPaid;
            f.DepositsAndTaxWithheldAprilTaxWithheld = model.Part2.April.TaxWithheld;
            f.DepositsAndTaxWithheldAprilTaxDeposited = model.Part2.April.TaxDeposited;
            f.DepositsAndTaxWithheldAprilDifference = model.Part2.April.Difference.SetHaciendaDifference();
            f.DepositsAndTaxWithheldMayAmountPaid = model.Part2.May.AmountPaid;
            f.DepositsAndTaxWithheldMayTaxWithheld = model.Part2.May.TaxWithheld;
            f.DepositsAndTaxWithheldMayTaxDeposited = model.Part2.May.TaxDeposited;
            f.DepositsAndTaxWithheldMayDifference = model.Part2.May.Difference.SetHaciendaDifference();
            f.DepositsAndTaxWithheldJuneAmountPaid = model.Part2.June.AmountPaid;
            f.DepositsAndTaxWithheldJuneTaxWithheld = model.Part2.June.TaxWithheld;
            f.DepositsAndTaxWithheldJuneTaxDeposited = model.Part2.June.TaxDeposited;
            f.DepositsAndTaxWithheldJuneDifference = model.Part2.June.Difference.SetHaciendaDifference();
            f.DepositsAndTaxWithheldJulyAmountPaid = model.Part2.July.AmountPaid;
            f.DepositsAndTaxWithheldJulyTaxWithheld = model.Part2.July.TaxWithheld;
            f.DepositsAndTaxWithheldJulyTaxDeposited = model.Part2.July.TaxDeposited;
            f.DepositsAndTaxWithheldJulyDifference = model.Part2.July.Difference.SetHaciendaDifference();
            f.DepositsAndTaxWithheldAugustAmountPaid = model.Part2.August.AmountPaid;
            f.DepositsAndTaxWithheldAugustTaxWithheld = model.Part2.August.TaxWithheld;
            f.DepositsAndTaxWithheldAugustTaxDeposited = model.Part2.August.TaxDeposited;
            f.DepositsAndTaxWithheldAugustDifference = model.Part2.August.Difference.SetHaciendaDifference();
            f.DepositsAndTaxWithheldSeptemberAmountPaid = model.Part2.September.AmountPaid;
            f.DepositsAndTaxWithheldSeptemberTaxWithheld = model.Part2.September.TaxWithheld;
            f.DepositsAndTaxWithheldSeptemberTaxDeposited = model.Part2.September.TaxDeposited;
            f.DepositsAndTaxWithheldSeptemberDifference = model.Part2.September.Difference.SetHaciendaDifference();
            f.DepositsAndTaxWithheldOctoberAmountPaid = model.Part2.October.AmountPaid;
            f.DepositsAndTaxWithheldOctoberTaxWithheld = model.Part2.October.TaxWithheld;
            f.DepositsAndTaxWithheldOctoberTaxDeposited = model.Part2.October.TaxDeposited;
            f.DepositsAndTaxWithheldOctoberDifference = model.Part2.October.Difference.SetHaciendaDifference();
            f.DepositsAndTaxWithheldNovemberAmountPaid = model.Part2.November.AmountPaid;
            f.DepositsAndTaxWithheldNovemberTaxWithheld = model.Part2.November.TaxWithheld;
            f.DepositsAndTaxWithheldNovemberTaxDeposited = model.Part2.November.TaxDeposited;
            f.DepositsAndTaxWithheldNovemberDifference = model.Part2.November.Difference.SetHaciendaDifference();
            f.DepositsAndTaxWithheldDecemberAmountPaid = model.Part2.December.AmountPaid;
            f.DepositsAndTaxWithheldDecemberTaxWithheld = model.Part2.December.TaxWithheld;
            f.DepositsAndTaxWithheldDecemberTaxDeposited = model.Part2.December.TaxDeposited;
            f.DepositsAndTaxWithheldDecemberDifference = model.Part2.December.Difference.SetHaciendaDifference();

            // Amounts to be paid and to be credited come from the Part2 total, not from Part1.
            f.TotalsAmountToBePaid = model.Part2.Total.ToBePaid;
            f.TotalsAmountToBeCredited = model.Part2.Total.ToBeCredited;

            // Taken from the 15 percent dividend category in Part1, though it is written among the
            // Part2 totals.
            f.DividendsCreditForTaxOrDeemedDividends = model.Part1.DividendsWithhold15.CreditFromDeemedDividends;
            f.TotalsAmountPaid = model.Part2.Total.AmountPaid;
            f.TotalsTaxWithheld = model.Part2.Total.TaxWithheld;
            f.TotalsTaxDeposited = model.Part2.Total.TaxDeposited;

            return f;
        }
    }
}
