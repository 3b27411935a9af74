/*
 * Builds an e-file for one company's 480.6D informative forms and returns it as ASCII bytes.
 * Handle loads the company and its preparer, then lists header records (480.SU, 480.PA), one
 * detail record per form and a closing 480.5 summary, in the order MultiRecordEngine writes them.
 * Forms are read in pages of 1024: only forms that have a serial number and no e-file confirmation
 * number, filtered by the saga's DocumentType. Each form becomes a detail record through
 * GetInformative4806Ds and is stamped with the saga's BatchId. Forms whose record throws are
 * gathered by payee name and reported together. A single SaveChanges at the end persists the batch
 * ids and the restored amendment reasons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Data;
using RalmeVia.Utils.Extensions;
using RalmeVia.Utils.Exceptions;
using System.IO;
using System.Text;
using FileHelpers;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Data.FileStructure.Informatives;
using RalmeVia.Module.PRPay22.Infrastructure;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers;
using RalmeVia.Module.PRPay22.Models.I480;
using Raven.Abstractions.Extensions;
using Raven.Client;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas.Informative.CreateEfile
{

    /// <summary>
    /// Inputs for one e-file run: CompanyId is resolved to a document id, Resubmit feeds the 480.SU
    /// record, FileType feeds the 480.PA record, the 480.5 record and the original-payee lookup,
    /// RecordType becomes each detail record's document type, AmendmentReason replaces the reason
    /// on amended forms, and DocumentType filters the form search.
    /// </summary>
    public class Informative4806D_CreateEFileSaga : ISaga
    {
        public string CompanyId { get; set; }
        public bool Resubmit { get; set; }
        public string BatchId { get; set; }
        public string FileType { get; set; }
        public string RecordType { get; set; }
        public string AmendmentReason { get; set; }
        public DocumentType DocumentType { get; set; }
    }

    /// <summary>
    /// Returns the finished file as a byte array and leaves the stored forms changed in the session
    /// until SaveChanges.
    /// </summary>
    public class Informative4806D_CreateEFileSagaHandler : SagaHandler<Informative4806D_CreateEFileSaga, byte[]>
    {
        private readonly IDocumentSession _session;
        private const string FormType = "X";

        public Informative4806D_CreateEFileSagaHandler(IDocumentSession session)
        {
            _session = session;
            // Every page query, form Store and the final reload go through this one session before
            // its single SaveChanges, so the per-session request cap is lifted.
            _session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
        }

        public override byte[] Handle(Informative4806D_CreateEFileSaga saga)
        {
            //----------------
            //Company
            //------------------            
            var companyId = _session.GetStringId<Company>(saga.CompanyId);
            // RavenDB's Load returns null for an unknown id, so a bad CompanyId ends in a null
            // dereference on the next company access.
            var company = _session.Load<Company>(companyId);

            //------------------
            //Year
            //------------------
            var application = simplyCQRS.Bus.Query<Application>(new ApplicationQuery());
            //-------------------------
            //Preparer
            //------------------------------
            if (string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Preparer))
            {
                // The preparer is required because the 480.SU, 480.PA and 480.5 records are all
                // built from it.
                throw new Exception("Missing Preparer Info");
            }
            var preparer = _session.Load<Preparer>(company.AnnualInformation.InformativeReturns.Preparer);
            // Pages are 1-based; the empty-result check below applies only to page 1.
            var page = 1;
            Informative4806D_SearchQueryResult result;
            // Records are written in list order: 480.SU, 480.PA, the detail records page by page,
            // then 480.5.
            var records = new List<object>();
            //------------------
            //Set up engine file
            //------------------------
            var engine = new MultiRecordEngine(
                                                typeof(I4806DRecordStructure),
                                                typeof(I480SURecordStructure),
                                                typeof(I480PARecordStructure),
                                                typeof(I4805_RecordStructure)
                                            );

            //-------------------
            //Get 480.su and 480.pa
            //--------------
            records.Add(EFileCommon.GetI480SuRecord(company, preparer, saga.Resubmit));
            // application.Year is the tax year used in the 480.PA record, in every detail record
            // and in the 480.5 summary.
            records.Add(EFileCommon.GetI480PaRecord(company, preparer, application.Year, FormType, saga.FileType));
            //------------------------
            //Monster looping...
            //


            var payeesNotGenerated = new List<string>();
            // Overwritten with each processed form's reason, so the 480.5 summary gets the reason
            // of the last form that produced a record, amended or not.
            var amendmentReason = string.Empty;
            
            // The loop repeats only while a page comes back full. With 2,100 forms the pages hold
            // 1024, 1024 and 52, and the loop ends after page 3. With exactly 2,048 forms, page 3
            // is empty; that ends the loop without an error, because the zero-total check only
            // applies to page 1.
            do
            {
                
                //----------------------------
                //Get informatives by page
                //-------------------------------
                result = simplyCQRS.Bus.Query<Informative4806D_SearchQueryResult>(new Informative4806D_SearchQuery()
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
                //--------------------------------------
                //Nothing to return, if it's the first one
                //throw an Exception
                //-----------------------
                if (page == 1 && result.Total == 0)
                {
                    // The message is a resource key, not display text.
                    throw new Exception("UI_Informatives_Message_NoFormsToAddToFile");
                }
                //
                //-------------------------
                //Generate informatives records
                //---------------------------------
                foreach (var i4806D in result.Informative480)
                {
                    // A failure on one form is caught here, so the remaining forms and pages are
                    // still processed and every failing payee can be reported at once.
                    try
                    {
                        //---------------------------
                        //If it's amended form, we need to set up the
                        //reason again, that step is needed
                        //Because we are using an script to set the
                        //amendmentReason to false for the second submit
                        //and that's going to affect the final result.
                        //the idea to ge the correct reason again
                        //from session
                        //----------------------------------
                        i4806D.AmendmentReason = i4806D.Amended ? saga.AmendmentReason : i4806D.AmendmentReason;

                        // The form's own Contractor is passed as the contractor, so payee data
                        // comes from the copy held on the form.
                        records.Add(GetInformative4806Ds(company, i4806D, i4806D.Contractor, saga.RecordType, application.Year, saga.FileType));
                        //-------------------
                        //Get last one to avoid search extra query to 
                        //get that value, this amendmentReason is only
                        //going to be used when we submit the final X 
                        //form
                        //----------------

                        amendmentReason = i4806D.AmendmentReason;
                        //-----------------------
                        //Set up the batchId
                        //-----------------------
                        i4806D.BatchId = saga.BatchId;
                        // Store only marks the form for saving; nothing reaches the database
                        // unless the method gets to SaveChanges at the end.
                        _session.Store(i4806D);
                    }
                    catch (Exception)
                    {
                        // Individuals are reported as first and last name, and any other
                        // contractor type by company name.
                        var payeeName = i4806D.Contractor.ContractorTypeId == ContractorType.Individual
                                        ? $"{i4806D.Contractor.FirstName} {i4806D.Contractor.LastName}"
                                        : i4806D.Contractor.CompanyName;
                        payeesNotGenerated.Add(payeeName);
                    }
                }

                // page advances after each page, whether or not it was full.
                page++;
            }
            while (result.Informative480.ToList().Count == 1024); /*just enter if there are more data*/

            //-----------------------
            //if payees not generated contains
            //something, we need to throw an individual
            //exception to show to the users actives
            //----------------
            if (payeesNotGenerated.Count > 0)
            {
                // Thrown only after all pages are processed, so no file is returned and
                // SaveChanges never runs; the stored batch ids are not persisted.
                throw new W2MissingDataException(payeesNotGenerated, "UI_Informative_Message_MissingData");
            }

            //-------------------
            //Get 480.5 summary record
            //-------------------
            records.Add(EFileCommon.Get4805Records(company, application.Year, FormType, saga.FileType, amendmentReason, InformativeType.I480_6D, preparer));
            //--------------------
            //Create the file
            //-------------------
            var stream = new MemoryStream();
            // Encoding.ASCII writes any non-ASCII character as '?'.
            var streamWritter = new StreamWriter(stream, Encoding.ASCII);
            // The engine picks each record's layout from its runtime type, which must be one of
            // the four types given to its constructor.
            engine.WriteStream(streamWritter, records);
            // Flush pushes the writer's buffered text into the MemoryStream before ToArray reads
            // it; the writer is not disposed, so the stream stays open.
            streamWritter.Flush();

            // Restore the amendment reason on the forms of the last page
            // 1st identify the forms of the last page
            var documentsIds = result.Informative480.Select(i => i.Id);
            // 2nd load them again from session!
            var contractorInformativeList = _session.Load<Informative4806D>(documentsIds);
            // 3rd copy the amendment reason to the amended forms
            var listItems = contractorInformativeList.Where(x => x.Amended);
            foreach (var i in listItems)
            {
                // Copies the reason from the page's form object, which holds the saga's reason for
                // amended forms, onto the instance loaded from the session, which SaveChanges then
                // persists.
                i.AmendmentReason = result.Informative480.Find(x => x.Id == i.Id).AmendmentReason;
            }

            // One SaveChanges persists the batch ids of every processed form and the restored
            // reasons.
            _session.SaveChanges();
            // ToArray returns the whole buffer no matter where the stream position is, so no
            // rewind is needed.
            return stream.ToArray();
        }
        /// <summary>
        /// Maps one form to a detail record. Payer fields come from the company and payee fields
        /// from the contractor. Text is cleaned by the e-file extensions, cut to 30 or 35
        /// characters where a length is given. The bank account prefers the form's value, then the
        /// contractor's, else empty. Every amount falls back to 0 when the form has no Data.
        /// ControlNumberOfOriginal480s carries the original serial only for amended forms or record
        /// type "X", otherwise 0.
        /// </summary>
        private I4806DRecordStructure GetInformative4806Ds(Company company, Informative4806D i4806D, Contractor contractor, string recordType, string year, string fileType)
        {
            //-------------------
            //Record type
            //-------------------
            var record = new I4806DRecordStructure();

            //---------------------------
            //Control Number
            //----------------------------
            record.ControlNumber = i4806D.SerialNumber;
            // recordType also decides below whether the original serial and a change reason are
            // written.
            record.DocumentType = recordType;
            //-------------------
            //Tax year
            //--------------------            
            record.TaxYear = year;
            //----------------------------------
            //Payer Id Type
            //----------------------
            record.PayerIdType = CompanyHelper.GetPayerIdType(company);


            //--------------------
            //WithHolder EIN
            //---------------------
            record.WithholdingAgentEin = company.EIN;

            //--------------------------
            //Payer Name
            //---------------
            //--------------------------
            record.WithholdingAgentName = CompanyHelper.GetPayerName(company).ToEfileNoSpecialCharacterOrSymbol(30, true);
            //--------------------
            //insuring Zip
            //-------------------------
            var zip = EFileCommon.FormatZip(company.PostalAddress.Zip);
            //--------------------
            //Postal address
            //---------------------
            record.WithholdingAgentPostalAddressLine1 =
                company.PostalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35, true);
            //
            record.WithholdingAgentPostalAddressLine2 =
                company.PostalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35, true);

            // City and state get special characters replaced and are upper-cased, without the
            // length limit used for street lines.
            record.WithholdingAgentPostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
            record.WithholdingAgentPostalState = company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper();
            // Both zip parts come from the same FormatZip result: the base zip here and its
            // extension on the next line.
            record.WithholdingAgentPostalZip = EFileCommon.FormatPostalZip(zip);
            record.WithholdingAgentPostalZipExt = EFileCommon.FormatPostalZipExt(zip);

            //------------------
            //Email
            //----------------------------
            record.PayerEmail = company.Email;

            //------------------
            //Phone number
            //----------------------
            record.PayerPhoneNumber = company.Phone;

            //--------------------
            //Contractor type
            //------------------
            record.TypeIdPayee = CompanyHelper.GetTypeIdPayee(contractor.ContractorTypeId);

            //--------------------
            //Name
            //------------
            record.PayeeName = CompanyHelper.GetPayeeName(contractor, i4806D.Contractor.ContractorTypeId);
            //-------------------
            //SSN
            //---------------
            record.PayeeSSN = contractor.SSN;
            //--------------
            //Bank account
            //---------------------
            record.BankAccountNo = string.IsNullOrWhiteSpace(i4806D.Data.BankAccountNo) ?
                                   (string.IsNullOrWhiteSpace(contractor.BankAccountNo) ? string.Empty : contractor.BankAccountNo)
                                   : i4806D.Data.BankAccountNo;
            //--------------------
            //PostalAdress
            //----------------------------            
            var zipP = EFileCommon.FormatZip(contractor.PostalAddress.Zip);
            // The payee address is cleaned the same way as the payer's: street lines cut to 35,
            // city and state upper-cased, and the zip split into base and extension.
            record.PayeePostalAddressLine1 = contractor.PostalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35, true);
            record.PayeePostalAddressLine2 = contractor.PostalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35, true);
            record.PayeePostalCity = contractor.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
            record.PayeePostalState = contractor.PostalAddress.State.ReplaceSpecialCharacters().ToUpper();
            record.PayeePostalZip = EFileCommon.FormatPostalZip(zipP);
            record.PayeePostalZipExt = EFileCommon.FormatPostalZipExt(zipP);

            //--------------------
            //Accumulated gain
            //----------------------------

            record.AccumulatedGain = i4806D.Data?.AccumulatedGain ?? 0;

            //--------------------
            //Distribution account
            //-------------------------------
            record.DistributionsAmountsSection1023_06j = i4806D.Data?.DistributionsAmountsSection1023_06j ?? 0;

            //---------------------
            //savings compensation injurie
            //-----------------------
            record.CompensationInjuriesSection1031_01b = i4806D.Data?.CompensationInjuriesSection1031_01b ?? 0;
            //--------------------
            //nodeductible pension
            //------------------
            record.DistributionsNonDeductibleRetirementAccts = i4806D.Data?.DistributionsNonDeductibleRetirementAccts ?? 0;
            //----------------------
            //rent
            //-------------------
            record.RentResidentialProperty = i4806D.Data?.RentResidentialProperty ?? 0;
            //-------------
            //Other payments
            //------------------
            record.OtherPayments = i4806D.Data?.OtherPayments ?? 0;
            //---------------------
            //Other Payment Alternative
            //------------------
            record.OtherPaymentsAlternativeTax = i4806D.Data?.OtherPaymentsAlternativeTax ?? 0;
            //--------------------
            //Interest usa
            //-----------------
            record.InterestObligationsUSA = i4806D.Data?.InterestObligationsUSA ?? 0;
            //--------------------------
            //Interest in Puerto Rico
            //-------------------
            record.InterestObligationsPR = i4806D.Data?.InterestObligationsPR ?? 0;
            //--------------------
            //Interest mortgage
            //----------------
            record.InterestMortgage = i4806D.Data?.InterestMortgage ?? 0;
            //------------------
            //Other Interest
            //-----------
            record.OtherInterest = i4806D.Data?.OtherInterest ?? 0;
            //--------------------
            //Cooperative Dividend
            //-------------------
            record.DividendsCooperative = i4806D.Data?.DividendsCooperative ?? 0;
            //--------------------------
            //Dividend International
            //-------------------
            record.DividendsInternationalInsurer = i4806D.Data?.DividendsInternationalInsurer ?? 0;
            //--------------------
            //Debt discharge
            //-------------
            record.DebtDischarge = i4806D.Data?.DebtDischarge ?? 0;
            //--------------------
            //Line 20
            //--------
            record.Line20 = i4806D.Data?.Line20 ?? 0;
            //--------------------
            //Line 21
            //--------
            record.Line21 = i4806D.Data?.Line21 ?? 0;
            //--------------------
            //Interest
            //--------
            record.OtherInterestNotSubjectAlternateBasicTax = i4806D.Data?.OtherInterestNotSubjectAlternateBasicTax ?? 0;
            //--------------------
            //Exempt Business
            //--------
            record.DividendsExemptBusinessesNotAlternateBasicTax = i4806D.Data?.DividendsExemptBusinessesNotAlternateBasicTax ?? 0;
            //--------------------
            //Other div
            //--------
            record.OtherDividends = i4806D.Data?.OtherDividends ?? 0;
            //--------------------
            //div alt
            //--------
            record.OtherDividendsAlternateBasicTax = i4806D.Data?.OtherDividendsAlternateBasicTax ?? 0;
            //--------------------
            //div not alt
            //--------
            record.OtherDividendsNotAlternateBasicTax = i4806D.Data?.OtherDividendsNotAlternateBasicTax ?? 0;
            //--------------------
            //Other Payment
            //--------------------
            record.OtherPaymentsNotAlternativeTax = i4806D.Data?.OtherPaymentsNotAlternativeTax ?? 0;
            //--------------------
            //First name
            //--------------------
            if (i4806D.Contractor.ContractorTypeId == ContractorType.Individual)
            {
                // Name parts are filled only for individual payees; for other types these fields
                // keep their defaults.
                record.PayeeFirstName = contractor.FirstName.ToEfileNoSpecialCharacterOrSymbol();
                record.PayeeMiddleName = contractor.MiddleName.ToEfileNoSpecialCharacterOrSymbol();
                record.PayeeLastName = contractor.LastName.ToEfileNoSpecialCharacterOrSymbol();
                record.PayeeSecondLastName = contractor.SecondLastName.ToEfileNoSpecialCharacterOrSymbol();
            }

            // Original payee id and id type come from the shared helper, which is given the form
            // and the file type.
            var originalPayee = InformativeCreateEFileCommon.GetOriginalPayee(i4806D, fileType);

            record.PayeeIdTypeOriginal = originalPayee.PayeeIdType;
            record.PayeeIdOriginal = originalPayee.PayeeId;

            // Letters are concatenated in the fixed order A to D for bankruptcy, insolvency,
            // student loan and mortgage loan flags. With bankruptcy and student loan set the code
            // is "AC"; with no flags, or no Data, it is empty.
            record.ExemptionCode = $"{(i4806D.Data?.Bankruptcy == true ? "A" : string.Empty)}{(i4806D.Data?.Insolvence == true ? "B" : string.Empty)}{(i4806D.Data?.StudentLoan == true ? "C" : string.Empty)}{(i4806D.Data?.MortgageLoan == true ? "D" : string.Empty)}".Replace(" ", string.Empty);

            //--------------------
            //Dividends Act 14-2017
            //--------------------
            record.DividendsAct142017 = i4806D.Data?.DividendsAct142017 ?? 0;
            //--------------------
            //Interest
            //------------
            record.InterestOnBondsNotesOrOtherSection607056H = i4806D.Data?.InterestOnBondsNotesOrOtherSection607056H ?? 0;
            //--------------------
            //Divident exempt
            //----------------
            record.DividendsFromExemptBusinessUnderSection607056E = i4806D.Data?.DividendsFromExemptBusinessUnderSection607056E ?? 0;
            //--------------------
            //Original serial
            //--------------------
            record.ControlNumberOfOriginal480s = (i4806D.Amended || recordType == "X") ? i4806D.OriginalSerialNumber : 0;
            //--------------------
            //Reason
            //-----------
            if (recordType != "X" && i4806D.Amended)
            {
                // An amended form under any record type other than "X" gets its amendment reason,
                // or the literal "Correcciones" when the reason is null or empty.
                record.ReasonForChange = string.IsNullOrEmpty(i4806D.AmendmentReason) ? "Correcciones" : i4806D.AmendmentReason;
            }
            else
            {
                // Non-amended forms and all forms under record type "X" get no change reason.
                record.ReasonForChange = string.Empty;
            }

            return record;
        }
    }

}
