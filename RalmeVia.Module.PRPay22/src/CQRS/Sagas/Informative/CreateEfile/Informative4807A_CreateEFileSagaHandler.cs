/*
 * Builds the 480.7A e-file for one company as ASCII bytes, written by a FileHelpers
 * MultiRecordEngine. The file holds an SU record, a PA record, one detail record per selected form
 * and a closing 4805 record. Handle pages through the company's forms that have a serial number
 * and no e-file confirmation number, filtered by the saga's document type, 1024 at a time.
 * GetInformative4807As turns each form into a detail record. Each form that converts is stamped
 * with the saga's batch id and stored in the RavenDB session, while forms that throw are collected
 * by payee name. Changes are saved and the bytes returned only when every form converted.
 */
namespace RalmeVia.Module.PRPay22.CQRS.Sagas.Informative.CreateEfile
{
    #region Using Statements

    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    using FileHelpers;

    using RalmeVia.Data;
    using RalmeVia.Module.PRPay22.CQRS.Queries;
    using RalmeVia.Module.PRPay22.Data.Entities;
    using RalmeVia.Module.PRPay22.Data.Enums;
    using RalmeVia.Module.PRPay22.Data.FileStructure.Informatives;
    using RalmeVia.Module.PRPay22.Infrastructure;
    using RalmeVia.Module.PRPay22.Infrastructure.Helpers;
    using RalmeVia.Module.PRPay22.Models.I480;
    using RalmeVia.Utils.Exceptions;
    using RalmeVia.Utils.Extensions;

    using Raven.Client; 
    using simplyCQRS;
    using simplyCQRS.Saga;

    using Company = RalmeVia.Module.PRPay22.Data.Entities.Company;
    using Contractor = RalmeVia.Module.PRPay22.Data.Entities.Contractor;

    #endregion

    public class Informative4807A_CreateEFileSagaHandler : SagaHandler<Informative4807A_CreateEFileSaga, byte[]>
    {
        #region Fields

        /// <summary>
        /// RavenDB session used by Handle's loads, its stores and the final SaveChanges.
        /// </summary>
        private readonly IDocumentSession _session;

        /// <summary>
        /// The form 480.7 AM element for SINPE e-file
        /// </summary>
        private const string FormType = "6";

        #endregion

        #region Constructors

        public Informative4807A_CreateEFileSagaHandler(IDocumentSession session)
        {
            this._session = session;
            // Lifts the session's request cap to int.MaxValue, so a run over many pages is not
            // stopped by RavenDB's per-session request limit.
            this._session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
        }

        #endregion

        #region Override Methods

        /// <summary>
        /// Method that run 'command' operation in the ender of the application saga with an command.
        /// </summary>
        /// <param name="saga">Command with data specialized for this application part.</param>
        public override byte[] Handle(Informative4807A_CreateEFileSaga saga)
        {
            // Turns the saga's company id into the string document id passed to Load.
            string companyId = this._session.GetStringId<Company>(saga.CompanyId);
            Company company = this._session.Load<Company>(companyId);
            // Application supplies the tax year written into the PA, detail and 4805 records.
            Application application = Bus.Query<Application>(new ApplicationQuery());

            // A preparer id is required because the SU, PA and 4805 records are all built with the
            // loaded Preparer.
            if (string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Preparer))
            {
                throw new Exception("Missing Preparer Info");
            }

            Preparer preparer = this._session.Load<Preparer>(company.AnnualInformation.InformativeReturns.Preparer);

            int currentPage = 1;
         
            Informative4807A_SearchQueryResult i480;

            List<Object> efileLines = new List<object>();
            // WriteStream picks each line's layout from the runtime type of the object in
            // efileLines, so the order of the list is the order of the file.
            MultiRecordEngine engine = new MultiRecordEngine(typeof(I4807ARecordStructure), typeof(I480SURecordStructure), typeof(I480PARecordStructure),typeof(I4805_RecordStructure));

            // Header records go first: SU, then PA with FormType and the saga's file type.
            efileLines.Add(EFileCommon.GetI480SuRecord(company, preparer, saga.Resubmit));
            efileLines.Add(EFileCommon.GetI480PaRecord(company, preparer, application.Year, FormType, saga.FileType));

            // Ends up holding the amendment reason of the last form that converted, after the
            // saga's reason has been applied to amended forms. It is then passed to the 4805
            // record.
            string amendmentReason = string.Empty;

            List<string> faultyRecipients = new List<string>();

            // Pages hold 1024 forms ordered by serial number, and the loop repeats while a page
            // comes back full. With 2050 forms it fetches pages 1, 2 and 3 (1024, 1024 and 2
            // forms). With exactly 1024 forms it fetches a second, empty page and stops.
            do
            {
                i480 = Bus.Query<Informative4807A_SearchQueryResult>(new Informative4807A_SearchQuery()
                {
                    CompanyId = company.Id,
                    OnlyFormsWithSerialNumber = true,
                    OnlyFormsWithoutEFileConfirmationlNumber = true,
                    FilterByDocumentType = true,
                    DocumentType = saga.DocumentType,
                    PagingModel = new InformativePagingModel()
                    {
                        currentPage = currentPage,
                        orderBy = InformativeSortOptions.SerialNumber.ToString(),
                        status = "All",
                        pageSize = 1024,
                    },
                    UntrackedCollection = true
                });

                // Only an empty first page is an error; a later empty page just ends the loop.
                if (currentPage == 1 && i480.Total == 0)
                {
                    throw new Exception("UI_Informatives_Message_NoFormsToAddToFile");
                }

                foreach (Data.Entities.Informatives.Informative4807A i4807A in i480.Informative4807A)
                {
                    try
                    {
                        // Amended forms take the saga's reason in place of their own, while others
                        // keep theirs. This runs before the record is built, so ReasonForChange
                        // sees the new value.
                        i4807A.AmendmentReason = i4807A.Amended ? saga.AmendmentReason : i4807A.AmendmentReason;
                        efileLines.AddRange(this.GetInformative4807As(company, i4807A, i4807A.Contractor, saga.RecordType, application.Year, saga.FileType));
                        // BatchId is set and the form stored only after its record was built
                        // without an exception.
                        i4807A.BatchId = saga.BatchId;
                        this._session.Store(i4807A);
                        amendmentReason = i4807A.AmendmentReason;
                    }
                    catch (Exception)
                    {
                        // A failing form does not stop the run. Its payee is named (first and last
                        // name for individuals, company name otherwise) and the next form is
                        // tried.
                        string payeeName = i4807A.Contractor.ContractorTypeId == ContractorType.Individual
                            ? string.Format("{0} {1}", i4807A.Contractor.FirstName, i4807A.Contractor.LastName)
                            : i4807A.Contractor.CompanyName;
                        
                        faultyRecipients.Add(payeeName);
                    }
                }

                currentPage++;
            }
            while (i480.Informative4807A.ToList().Count == 1024);

             // Any failed form makes Handle throw here with the list of payee names, so
             // SaveChanges below is not reached and no bytes are returned.
             if (faultyRecipients.Count > 0)
             {
                throw new W2MissingDataException(faultyRecipients, "UI_Informative_Message_MissingData");
             }
            
            // The 4805 record closes the file, after all detail records.
            efileLines.Add(EFileCommon.Get4805Records(company, application.Year, FormType, saga.FileType, amendmentReason, InformativeType.I480_7A, preparer));

            MemoryStream memoryStream = new MemoryStream();
            var sw = new StreamWriter(memoryStream, System.Text.Encoding.ASCII);
            engine.WriteStream(sw, efileLines);
            // Flush pushes the StreamWriter's buffered ASCII text into memoryStream; without it
            // ToArray could miss the end of the file.
            sw.Flush();

            // The query returned an untracked collection, so the loop stores each stamped form
            // in the session. Amended forms of the last page are loaded again and their reasons
            // copied over.
            foreach (var informative in this._session.Load<Data.Entities.Informatives.Informative4807A>(i480.Informative4807A.Select(i => i.Id)).Where(x => x.Amended))
            {
                informative.AmendmentReason = i480.Informative4807A.Find(x => x.Id == informative.Id).AmendmentReason;
            }

            // Persists the stamped forms and the copied reasons only after the whole file has been
            // written to memory.
            this._session.SaveChanges();

            return memoryStream.ToArray();
        }

        /// <summary>
        /// Maps one form to a single 480.7A detail record, returned in a one-item list so Handle
        /// can AddRange it. Recipient fields come from the company and borrower fields from the
        /// contractor. Handle passes i4807A.Contractor as contractor, so both refer to the same
        /// payee. An exception thrown here makes Handle list the payee as missing data.
        /// </summary>
        private List<object> GetInformative4807As(Company company, Data.Entities.Informatives.Informative4807A i4807A, Contractor contractor, string recordType, string year, string fileType)
        {
            List<object> i4807_A = new List<object>(1);

            I4807ARecordStructure reportline = new I4807ARecordStructure();
            reportline.ControlNumber = i4807A.SerialNumber;
            reportline.DocumentType = recordType;
            reportline.TaxYear = year;
            reportline.PayerIdType = CompanyHelper.GetPayerIdType(company);
            reportline.RecipientName = CompanyHelper.GetPayerName(company).ToEfileNoSpecialCharacterOrSymbol(30, true);
            reportline.RecipientEin = company.EIN;
            reportline.RecipientPostalAddressLine1 = company.PostalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35, true);
            reportline.RecipientPostalAddressLine2 = company.PostalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35, true);
            reportline.RecipientPostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
            reportline.RecipientPostalState = company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper();
            reportline.RecipientEmail = company.Email;
            reportline.RecipientPhoneNumber = company.Phone;

            // The zip is formatted once and the same value is split into the zip and extension
            // fields. The borrower and property zips below follow the same steps.
            string recipientZip = EFileCommon.FormatZip(company.PostalAddress.Zip);
            reportline.RecipientPostalZip = EFileCommon.FormatPostalZip(recipientZip);
            reportline.RecipientPostalZipExt = EFileCommon.FormatPostalZipExt(recipientZip);

            reportline.TypeIdBorrower = CompanyHelper.GetTypeIdPayee(contractor.ContractorTypeId);
            reportline.BorrowerName = CompanyHelper.GetPayeeName(contractor, i4807A.Contractor.ContractorTypeId);
            reportline.BorrowerSSN = i4807A.Contractor.SSN;
            reportline.BorrowerPostalAddressLine1 = i4807A.Contractor.PostalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35, true);
            reportline.BorrowerPostalAddressLine2 = i4807A.Contractor.PostalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(
                35,
                true);
            reportline.BorrowerPostalCity = i4807A.Contractor.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
            reportline.BorrowerPostalState = i4807A.Contractor.PostalAddress.State.ReplaceSpecialCharacters().ToUpper();

            string borrowerZip = EFileCommon.FormatZip(contractor.PostalAddress.Zip);
            reportline.BorrowerPostalZip = EFileCommon.FormatPostalZip(borrowerZip);
            reportline.BorrowerPostalZipExt = EFileCommon.FormatPostalZipExt(borrowerZip);

            reportline.PropertyAddress1 = i4807A.Data.Address.Street.ToEfileNoSpecialCharacterOrSymbol(35, true);
            reportline.PropertyAddress2 = i4807A.Data.Address.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35, true);
            reportline.PropertyCity = i4807A.Data.Address.City.ReplaceSpecialCharacters().ToUpper();
            reportline.PropertyState = i4807A.Data.Address.State.ReplaceSpecialCharacters().ToUpper();

            string propertyZip = EFileCommon.FormatZip(i4807A.Data.Address.Zip);
            reportline.PropertyZip = EFileCommon.FormatPostalZip(propertyZip);
            reportline.PropertyZipCodeExtension = EFileCommon.FormatPostalZipExt(propertyZip);

            // An empty joint borrower type leaves the field blank; "Corporation" maps to "1" and
            // any other value to "2".
            reportline.TypeIdJointBorrower = string.IsNullOrEmpty(i4807A.Data.JointBorrowerType) ? string.Empty: i4807A.Data.JointBorrowerType == "Corporation" ? "1" : "2";
            reportline.JointBorrowerSSN = i4807A.Data.JointBorrowerSSN;
            // The four name parts are joined with no separator, and the same parts are also
            // written to their own fields below.
            reportline.JointBorrowerName = string.Format(
                "{0}{1}{2}{3}",
                i4807A.Data.JointBorrowerFirstName.ToEfileNoSpecialCharacterOrSymbol(0, true),
                i4807A.Data.JointBorrowerMiddleName.ToEfileNoSpecialCharacterOrSymbol(0, true),
                i4807A.Data.JointBorrowerLastName.ToEfileNoSpecialCharacterOrSymbol(0, true),
                i4807A.Data.JointBorrowerSecondLastName.ToEfileNoSpecialCharacterOrSymbol(0, true));

            reportline.JointBorrowerFirstName = i4807A.Data.JointBorrowerFirstName.ToEfileNoSpecialCharacterOrSymbol(0, true);
            reportline.JointBorrowerMiddleName = i4807A.Data.JointBorrowerMiddleName.ToEfileNoSpecialCharacterOrSymbol(0, true);
            reportline.JointBorrowerLastName = i4807A.Data.JointBorrowerLastName.ToEfileNoSpecialCharacterOrSymbol(0, true);
            reportline.JointBorrowerSecondLastName = i4807A.Data.JointBorrowerSecondLastName.ToEfileNoSpecialCharacterOrSymbol(0, true);

            reportline.InterestPaidByBorrower = i4807A.Data.Amount.InterestPaidByBorrower;
            
            reportline.LoanOriginationFeesPaid = i4807A.Data.Amount.LoanOriginationFeesPaid;
            // Paid maps to "P", Financed to "F" and any other value to an empty field; the
            // discount fees below use the same mapping.
            reportline.LoanOriginationFeesPaidOrFinanced = i4807A.Data.Amount.LoanOriginationFeesPaidOrFinanced == LoanPaidDirectlyByBorrower.Paid
              ? "P"
              : (i4807A.Data.Amount.LoanOriginationFeesPaidOrFinanced == LoanPaidDirectlyByBorrower.Financed ? "F" : string.Empty);

            reportline.LoanDiscountFeesPaid = i4807A.Data.Amount.LoanDiscountFeesPaid;
            reportline.LoanDiscountFeesPaidOrFinanced = i4807A.Data.Amount.LoanDiscountFeesPaidOrFinanced == LoanPaidDirectlyByBorrower.Paid
              ? "P"
              : (i4807A.Data.Amount.LoanDiscountFeesPaidOrFinanced == LoanPaidDirectlyByBorrower.Financed ? "F" : string.Empty);

            reportline.RefundInterest = i4807A.Data.Amount.RefundInterest;
            reportline.PropertyTaxes = i4807A.Data.Amount.PropertyTaxes;
            reportline.PrincipalBalance = i4807A.Data.Amount.PrincipalBalance;

            reportline.LoanAccountNumber = i4807A.Data.LoanAccountNumber;

            // A blank term becomes "000"; otherwise it is left-padded to three digits, so "30"
            // becomes "030" and "360" stays "360".
            reportline.LoanTerm =
                string.IsNullOrWhiteSpace(i4807A.Data.LoanTerm) ? "000" : i4807A.Data.LoanTerm.PadLeft(3, '0');

            // Borrower name parts are filled only for individuals; for other payee types they stay
            // at the record's defaults.
            if (i4807A.Contractor.ContractorTypeId == ContractorType.Individual)
            {
                reportline.BorrowerFirstName = i4807A.Contractor.FirstName.ToEfileNoSpecialCharacterOrSymbol(0, false);
                reportline.BorrowerMiddleName = i4807A.Contractor.MiddleName.ToEfileNoSpecialCharacterOrSymbol(0, false);
                reportline.BorrowerLastName = i4807A.Contractor.LastName.ToEfileNoSpecialCharacterOrSymbol(0, false);
                reportline.BorrowerSecondLastName = i4807A.Contractor.SecondLastName.ToEfileNoSpecialCharacterOrSymbol(0, false);
            }

            // The original payee id type and id come from GetOriginalPayee, which is given the
            // form and the file type.
            PayeeOriginal orginal = InformativeCreateEFileCommon.GetOriginalPayee(i4807A, fileType);

            reportline.PayeeIdTypeOriginal = orginal.PayeeIdType;
            reportline.PayeeIdOriginal = orginal.PayeeId;

            // Amended forms and record type "X" point to the original form's serial number; all
            // other forms write 0.
            reportline.ControlNumberOfOriginal480s = i4807A.Amended || recordType == "X" ? i4807A.OriginalSerialNumber : 0;

            // A reason is written only for amended forms outside record type "X", and an empty one
            // falls back to "Correcciones". Record type "X" and forms that are not amended get an
            // empty reason.
            if (recordType != "X" && i4807A.Amended)
            {
                reportline.ReasonForChange = string.IsNullOrEmpty(i4807A.AmendmentReason) ? "Correcciones" : i4807A.AmendmentReason;
            }
            else
            {
                reportline.ReasonForChange = string.Empty; 
            }

            i4807_A.Add(reportline);

            return i4807_A;
        }

        #endregion
    }
}
