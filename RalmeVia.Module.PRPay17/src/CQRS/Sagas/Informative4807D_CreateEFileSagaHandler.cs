/*
 * Builds the fixed-width electronic filing for a company's 480.7D informative forms and returns it
 * as ASCII bytes. Handle writes a submitter record and a payer record first. It then pages through
 * the company's unfiled forms, adding one detail record per form and stamping each form with the
 * saga's batch id, and appends a summary record last. The records list is the single ordered
 * buffer that MultiRecordEngine writes out. Forms whose record cannot be built are collected by
 * contractor name and reported together in one exception, which is thrown after the session's
 * changes are saved.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using FileHelpers;
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.Data;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Entities.Informatives;
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Module.PRPay17.Data.FileStructure.Informatives;
using RalmeVia.Module.PRPay17.Infrastructure.Helpers.W2;
using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Utils.Exceptions;
using RalmeVia.Utils.Extensions;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
	public class Informative4807D_CreateEFileSagaHandler : SagaHandler<Informative4807D_CreateEFileSaga, byte[]>
	{
		/// <summary>
		/// Used to load the company and preparer documents and to save the batch ids set on the
		/// forms.
		/// </summary>
		private readonly IDocumentSession _session;

		public Informative4807D_CreateEFileSagaHandler(IDocumentSession session)
		{
			_session = session;
		}

		/// <summary>
		/// The tax year comes from the application query, not from the saga, and is passed to the
		/// payer, detail and summary builders.
		/// </summary>
		public override byte[] Handle(Informative4807D_CreateEFileSaga saga)
		{
			// The saga carries a short company id, which is turned into the store's document id
			// before loading.
			var companyId = _session.GetStringId<Company>(saga.CompanyId);
			var company = _session.Load<Company>(companyId);
			var year = Bus.Query<Application>(new ApplicationQuery()).Year;

			// A preparer is required because the submitter and payer records are built from it;
			// without one, no file is produced.
			if (string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Preparer))
			{
				throw new Exception("Missing Preparer Info");
			}

			var preparer = _session.Load<Preparer>(company.AnnualInformation.InformativeReturns.Preparer);
			var page = 1;
			Informative4807D_SearchQueryResult informative4807Ds;

			var records = new List<object>();
			// Each object in records is written using the layout of its own type, in list order,
			// so the order of Add calls is the order of lines in the file.
			var engine = new MultiRecordEngine(typeof(I4807DRecordStructure), typeof(I480SURecordStructure), typeof(I480PARecordStructure), typeof(I4805_RecordStructure));

			// The header records come first: the submitter record, then the payer record.
			records.Add(GetI480SURecord(company, saga.Resubmit));
			records.Add(GetI480PARecord(company, preparer, year, saga.FileType));

			// Counts only detail records built while RecordType is "X"; in that case the summary
			// record reports this count as its number of documents.
			int count = 0;
			// Overwritten for each form, so the summary record receives the amendment reason of
			// the last form processed.
			string amendmentReason = string.Empty;
		    var exceptions = new List<string>();

			do
			{
				// Only forms that have a serial number, have no e-file confirmation number and
				// match the saga's document type are returned. They come sorted by serial number,
				// 1024 per page, starting at page 1.
				informative4807Ds = Bus.Query<Informative4807D_SearchQueryResult>(new Informative4807D_SearchQuery()
				{
					CompanyId = company.Id,
					OnlyFormsWithSerialNumber = true,
					OnlyFormsWithoutEFileConfirmationlNumber = true,
					FilterByDocumentType = true,
					DocumentType = saga.DocumentType,
					PagingModel = new InformativePagingModel()
					{
						currentPage = page,
						orderBy = InformativeSortOptions.SerialNumber.ToString(),
						status = "All",
						pageSize = 1024
					}
				});

				// An empty result aborts with a message key instead of producing a file that holds
				// only the two header records.
				if (informative4807Ds.Total == 0)
				{
					throw new Exception("UI_Informatives_Message_NoFormsToAddToFile");
				}

				foreach (var member in informative4807Ds.Informative4807D)
				{
				    try
				    {
				        // The record is added before BatchId is set, so a form whose record throws
				        // is neither written nor stamped.
				        records.Add(GetInformative4807Ds(company, member, member.Contractor, saga.RecordType, year));
				        member.BatchId = saga.BatchId;
				        amendmentReason = member.AmendmentReason;

				        if (saga.RecordType == "X")
				        {
				            count++;
				        }
				    }
				    catch (Exception)
				    {
				        // The error list names individuals as "First Last" and every other
				        // contractor type by company name.
				        var contractorName = member.Contractor.ContractorTypeId == ContractorType.Individual ? string.Format("{0} {1}",member.Contractor.FirstName,member.Contractor.LastName) : member.Contractor.CompanyName;

				        exceptions.Add(contractorName);
				    }
				}

				page++;
			}
			while (informative4807Ds.Informative4807D.ToList().Count == 1024);

			// Saving happens before the missing-data check, so batch ids on the forms that built
			// successfully persist even when the call then throws.
			_session.SaveChanges();

		    if (exceptions.Count > 0)
		    {
		        // Thrown only after every page has been read, so the message lists all failing
		        // contractors at once.
		        throw new W2MissingDataException(exceptions, "UI_Informative_Message_MissingData");
		    }

			// The summary record must come after all detail records, because it uses the last
			// amendment reason and the "X" count gathered in the loop.
			records.Add(Get4805Records(company, year, saga.FileType, amendmentReason, saga.RecordType, count));

			var ms = new MemoryStream();
		    // Encoding.ASCII writes any non-ASCII character as '?'. Many text fields are passed
		    // through ReplaceSpecialCharacters before they get here.
		    var writer = new StreamWriter(ms, Encoding.ASCII);

			engine.WriteStream(writer, records);

			// Without Flush, text still buffered in the StreamWriter would not yet be in the
			// MemoryStream, and ToArray would return a truncated file.
			writer.Flush();
			
			return ms.ToArray();
		}

		/// <summary>
		/// The submitter fields come from the preparer document, loaded again here, while the
		/// company fields come from the InformativeReturns address. Resubmit becomes "1", otherwise
		/// "0".
		/// </summary>
		private I480SURecordStructure GetI480SURecord(Company company, bool resubmit)
		{
			var contactCompany = _session.Load<Preparer>(company.AnnualInformation.InformativeReturns.Preparer);
			var contact = MiscHelpers.GetInformativesContact(company, true);
			// ZIP codes are trimmed and left-padded with zeros to at least five characters. The
			// first five characters are the ZIP and the rest is the extension. For example, "901"
			// gives "00901" with an empty extension, "009011234" gives "00901" and "1234", and a
			// blank ZIP gives "00000".
			var submitterAddress = string.IsNullOrWhiteSpace(contactCompany.PINS.PhysicalAddress.Zip) ? string.Empty.PadLeft(5, '0') : contactCompany.PINS.PhysicalAddress.Zip.Trim().PadLeft(5, '0');
			var payerAddress = string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Address.Zip) ? string.Empty.PadLeft(5, '0') : company.AnnualInformation.InformativeReturns.Address.Zip.Trim().PadLeft(5, '0');

			// The submitter name is "FIRST LAST", with "-SECOND" appended only when a second last
			// name exists; for example, A, B and C give "A B-C".
			var record = new I480SURecordStructure
			{
				SubmitterEin = company.EIN,
				ResubIndicator = resubmit ?"1" : "0",

				CompanyName = company.Name.ReplaceSpecialCharacters().ToUpper(),
				CompanyAddressLine1 = company.AnnualInformation.InformativeReturns.Address.Street.ReplaceSpecialCharacters().ToUpper(),
				CompanyAddressLine2 = company.AnnualInformation.InformativeReturns.Address.Urbanization.ReplaceSpecialCharacters().ToUpper(),
				CompanyCity = company.AnnualInformation.InformativeReturns.Address.City.ReplaceSpecialCharacters().ToUpper(),
				CompanyState = company.AnnualInformation.InformativeReturns.Address.State.ToUpper(),
				CompanyZip = payerAddress.Substring(0, 5),
				CompanyZipExt = payerAddress.Length > 5 ? payerAddress.Substring(5, payerAddress.Length-5) : string.Empty,

				SubmitterName = string.Format("{0} {1}{2}{3}", contactCompany.FirstName.ReplaceSpecialCharacters().ToUpper(), contactCompany.LastName.ReplaceSpecialCharacters().ToUpper(), !string.IsNullOrWhiteSpace(contactCompany.SecondLastName) ? "-" : string.Empty, !string.IsNullOrWhiteSpace(contactCompany.SecondLastName) ? contactCompany.SecondLastName.ReplaceSpecialCharacters().ToUpper() : string.Empty),
				SubmitterAddressLine1 = contactCompany.PINS.PhysicalAddress.Street.ToEfileStreetAddressLine(),
				SubmitterAddressLine2 = contactCompany.PINS.PhysicalAddress.Urbanization.ToEfileStreetAddressLine(),
				SubmitterCity = contactCompany.PINS.PhysicalAddress.City.ReplaceSpecialCharacters(),
				SubmitterState = contactCompany.PINS.PhysicalAddress.State,
				SubmitterZipCode = submitterAddress.Substring(0, 5),
				SubmitterZipCodeExt = submitterAddress.Length > 5 ? submitterAddress.Substring(5, submitterAddress.Length-5) : string.Empty,

				ContactName = contact.CompleteName.ReplaceSpecialCharacters(),
				ContactPhoneNumber = contact.MainPhone,
				ContactEmail = contact.Email,
				ContactFax = contact.Fax,
				PreferredContactMethod = "2",
			};

			return record;
		}

		/// <summary>
		/// The payer record gets PreparerCode "1" only when the preparer is a company; for other
		/// preparer types it stays blank.
		/// </summary>
		private I480PARecordStructure GetI480PARecord(Company company, Preparer preparer, string year, string fileType)
		{
			var contact = MiscHelpers.GetInformativesContact(company, true);

			var record = new I480PARecordStructure
			{
				TaxYear = year,
				PreparerCode = preparer.PreparerType == PreparerType.Company ? "1" : string.Empty,
				EmployerEin = company.EIN,
				FormType = "Z",
				FileType = fileType,

				EmployerName = company.AnnualInformation.InformativeReturns.CompanyName,
				EmployerPostalAddressLine1 = company.AnnualInformation.InformativeReturns.Address.Street.ReplaceSpecialCharacters().ToUpper(),
				EmployerPostalAddressLine2 = company.AnnualInformation.InformativeReturns.Address.Urbanization.ReplaceSpecialCharacters().ToUpper(),
				EmployerPostalCity = company.AnnualInformation.InformativeReturns.Address.City.ReplaceSpecialCharacters().ToUpper(),
				EmployerPostalState = company.AnnualInformation.InformativeReturns.Address.State.ToUpper(),
				
				ContactEmail = contact.Email
			};

			// The ZIP is split as in the submitter record, and a missing extension stays empty
			// here rather than becoming "0000".
			var empAddress = string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Address.Zip) ? string.Empty.PadLeft(5, '0') : company.AnnualInformation.InformativeReturns.Address.Zip.Trim().PadLeft(5, '0');

			record.EmployerPostalZip = empAddress.Substring(0, 5);
			record.EmployerPostalZipExt = empAddress.Length > 5 ? empAddress.Substring(5, empAddress.Length - 5) : string.Empty;

			return record;
		}

		/// <summary>
		/// The fields named Payee take the company's own PostalAddress, not the InformativeReturns
		/// address, while the fields named Payer take the contractor. Each of the ten payment lines
		/// that is null yields an empty account number and zero amounts.
		/// </summary>
		private I4807DRecordStructure GetInformative4807Ds(Company company, Informative4807D i4807D, Contractor contractor, string recordType, string year)
		{
			var record = new I4807DRecordStructure
			{
				ControlNumber = i4807D.SerialNumber,
				DocumentType = recordType,
				TaxYear = year,

				PayeeEin = company.EIN,
				PayeeName = company.Name.ReplaceSpecialCharacters().ToUpper(),
				PayeePostalAddressLine1 = company.PostalAddress.Street.ReplaceSpecialCharacters().ToUpper(),
				PayeePostalAddressLine2 = company.PostalAddress.Urbanization.ReplaceSpecialCharacters().ToUpper(),
				PayeePostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper(),
				PayeePostalState = company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper(),

				TypeIdPayee = contractor.ContractorTypeId == ContractorType.Company ? 1 : 2,
				PayerSSN = contractor.SSN,
				PayerType = i4807D.Data.TypeId.ToString().Substring(0, 1).ToUpper(),
				PayerCustomerNo = i4807D.Data.CustomerNumber,
				PayerName = i4807D.Contractor.ContractorTypeId == ContractorType.Company ? contractor.CompanyName.ReplaceSpecialCharacters().ToUpper() : string.Empty,
				PayerPostalAddressLine1 = contractor.PostalAddress.Street.ReplaceSpecialCharacters().ToUpper(),
				PayerPostalAddressLine2 = contractor.PostalAddress.Urbanization.ReplaceSpecialCharacters().ToUpper(),
				PayerPostalCity = contractor.PostalAddress.City.ReplaceSpecialCharacters().ToUpper(),
				PayerPostalState = contractor.PostalAddress.State.ReplaceSpecialCharacters().ToUpper(),

				AccountNumber1 = i4807D.Data.PaymentReceivedLine1 == null ? string.Empty : i4807D.Data.PaymentReceivedLine1.AccountNumber.ReplaceSpecialCharacters(),
				TotalPaymentReceived1 = i4807D.Data.PaymentReceivedLine1?.TotalPaymentReceived ?? 0,
				AmountConstituteInterest1 = i4807D.Data.PaymentReceivedLine1?.AmountConstituteInterest ?? 0,

				AccountNumber2 = i4807D.Data.PaymentReceivedLine2 == null ? string.Empty : i4807D.Data.PaymentReceivedLine2.AccountNumber.ReplaceSpecialCharacters(),
				TotalPaymentReceived2 = i4807D.Data.PaymentReceivedLine2?.TotalPaymentReceived ?? 0,
				AmountConstituteInterest2 = i4807D.Data.PaymentReceivedLine2?.AmountConstituteInterest ?? 0,

				AccountNumber3 = i4807D.Data.PaymentReceivedLine3 == null ? string.Empty : i4807D.Data.PaymentReceivedLine3.AccountNumber.ReplaceSpecialCharacters(),
				TotalPaymentReceived3 = i4807D.Data.PaymentReceivedLine3?.TotalPaymentReceived ?? 0,
				AmountConstituteInterest3 = i4807D.Data.PaymentReceivedLine3?.AmountConstituteInterest ?? 0,

				AccountNumber4 = i4807D.Data.PaymentReceivedLine4 == null ? string.Empty : i4807D.Data.PaymentReceivedLine4.AccountNumber.ReplaceSpecialCharacters(),
				TotalPaymentReceived4 = i4807D.Data.PaymentReceivedLine4?.TotalPaymentReceived ?? 0,
				AmountConstituteInterest4 = i4807D.Data.PaymentReceivedLine4?.AmountConstituteInterest ?? 0,

				AccountNumber5 = i4807D.Data.PaymentReceivedLine5 == null ? string.Empty : i4807D.Data.PaymentReceivedLine5.AccountNumber.ReplaceSpecialCharacters(),
				TotalPaymentReceived5 = i4807D.Data.PaymentReceivedLine5?.TotalPaymentReceived ?? 0,
				AmountConstituteInterest5 = i4807D.Data.PaymentReceivedLine5?.AmountConstituteInterest ?? 0,

				AccountNumber6 = i4807D.Data.PaymentReceivedLine6 == null ? string.Empty : i4807D.Data.PaymentReceivedLine6.AccountNumber.ReplaceSpecialCharacters(),
				TotalPaymentReceived6 = i4807D.Data.PaymentReceivedLine6?.TotalPaymentReceived ?? 0,
				AmountConstituteInterest6 = i4807D.Data.PaymentReceivedLine6?.AmountConstituteInterest ?? 0,

				AccountNumber7 = i4807D.Data.PaymentReceivedLine7 == null ? string.Empty : i4807D.Data.PaymentReceivedLine7.AccountNumber.ReplaceSpecialCharacters(),
				TotalPaymentReceived7 = i4807D.Data.PaymentReceivedLine7?.TotalPaymentReceived ?? 0,
				AmountConstituteInterest7 = i4807D.Data.PaymentReceivedLine7?.AmountConstituteInterest ?? 0,

				AccountNumber8 = i4807D.Data.PaymentReceivedLine8 == null ? string.Empty : i4807D.Data.PaymentReceivedLine8.AccountNumber.ReplaceSpecialCharacters(),
				TotalPaymentReceived8 = i4807D.Data.PaymentReceivedLine8?.TotalPaymentReceived ?? 0,
				AmountConstituteInterest8 = i4807D.Data.PaymentReceivedLine8?.AmountConstituteInterest ?? 0,

				AccountNumber9 = i4807D.Data.PaymentReceivedLine9 == null ? string.Empty : i4807D.Data.PaymentReceivedLine9.AccountNumber.ReplaceSpecialCharacters(),
				TotalPaymentReceived9 = i4807D.Data.PaymentReceivedLine9?.TotalPaymentReceived ?? 0,
				AmountConstituteInterest9 = i4807D.Data.PaymentReceivedLine9?.AmountConstituteInterest ?? 0,

				AccountNumber10 = i4807D.Data.PaymentReceivedLine10 == null ? string.Empty : i4807D.Data.PaymentReceivedLine10.AccountNumber.ReplaceSpecialCharacters(),
				TotalPaymentReceived10 = i4807D.Data.PaymentReceivedLine10?.TotalPaymentReceived ?? 0,
				AmountConstituteInterest10 = i4807D.Data.PaymentReceivedLine10?.AmountConstituteInterest ?? 0,
			};

			var payerCompanyAddress = string.IsNullOrWhiteSpace(company.PostalAddress.Zip) ? string.Empty.PadLeft(5, '0') : company.PostalAddress.Zip.Trim().PadLeft(5, '0');

			record.PayeePostalZip = payerCompanyAddress.Substring(0, 5);
			// The extension is left-padded to four digits, and "0000" is used when there is none.
			// For example, "0090112" gives ZIP "00901" and extension "0012".
			record.PayeePostalZipExt = payerCompanyAddress.Length > 5 ? payerCompanyAddress.Substring(5, payerCompanyAddress.Length-5).PadLeft(4,'0') : "0000";

			var contractorAddress = string.IsNullOrWhiteSpace(contractor.PostalAddress.Zip) ? string.Empty.PadLeft(5, '0') : contractor.PostalAddress.Zip.Trim().PadLeft(5, '0');

			record.PayerPostalZip = contractorAddress.Substring(0, 5);
			record.PayerPostalZipExt = contractorAddress.Length > 5 ? contractorAddress.Substring(5, contractorAddress.Length-5).PadLeft(4,'0') : "0000";

			// Only individuals get the name parts; company contractors are identified through
			// PayerName instead.
			if (i4807D.Contractor.ContractorTypeId == ContractorType.Individual)
			{
				record.PayeeFirstName = contractor.FirstName;
				record.PayeeMiddleName = contractor.MiddleName;
				record.PayeeLastName = contractor.LastName;
				record.PayeeSecondLastName = contractor.SecondLastName;
			}

			// Amended forms, and any form written with record type "X", carry the original serial
			// number and a reason, which defaults to "Correcciones" when empty. Other forms get 0
			// and a blank reason.
			record.ControlNumberOfOriginal480s = i4807D.Amended || recordType == "X" ? i4807D.OriginalSerialNumber : 0;
			record.ReasonForChange = i4807D.Amended || recordType == "X" ? string.IsNullOrEmpty(i4807D.AmendmentReason) ? "Correcciones" : i4807D.AmendmentReason : string.Empty;

			return record;
		}

		/// <summary>
		/// Builds the closing summary record. Its DocumentType is "O" only for file type "O" and
		/// "A" for any other value.
		/// </summary>
		private I4805_RecordStructure Get4805Records(Company company, string year, string fileType, string amendedReason, string recordType, int totalDeletedRecords)
		{
			var record = new I4805_RecordStructure
			{
				DocumentType = fileType == "O" ? "O" : "A",
				ReasonForChange = fileType == "A" || recordType == "X" ? string.IsNullOrEmpty(amendedReason) ? "Correcciones" : amendedReason : string.Empty,
				FormType = "Z",
				TaxYear = year,
				WithholdingAgentEin = company.EIN,
				WithholdingAgentName = company.Name.ReplaceSpecialCharacters().ToUpper(),
				WithholdingAgentPostalAddressLine1 = company.PostalAddress.Street.ReplaceSpecialCharacters().ToUpper(),
				WithholdingAgentPostalAddressLine2 = company.PostalAddress.Urbanization.ReplaceSpecialCharacters().ToUpper(),
				WithholdingAgentPostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper(),
				WithholdingAgentPostalState = company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper(),
			};

			var payerCompanyAddress = string.IsNullOrWhiteSpace(company.PostalAddress.Zip) ? string.Empty.PadLeft(5, '0') : company.PostalAddress.Zip.Trim().PadLeft(5, '0');

			record.WithholdingAgentPostalZip = payerCompanyAddress.Substring(0, 5);
			record.WithholdingAgentPostalZipExt = payerCompanyAddress.Length > 5 ? payerCompanyAddress.Substring(5, payerCompanyAddress.Length-5).PadLeft(4,'0') : "0000";

			// Totals come from a separate summary query over the company's 480.7D informatives,
			// not from the detail records written in this call.
			var result = Bus.Query<Informative4805SummaryQueryResult>(new Informative4805SummaryQuery()
			{
				CompanyId = company.Id,
				InformativeType = InformativeType.I480_7D
			});
			// For "X" this is the number of detail records built in this call; otherwise it is the
			// query's total count.
			record.NumberOfDocuments = recordType == "X" ? totalDeletedRecords : result.TotalCount;
			// The withheld total is always written as zero.
			record.TotalAmountWithheld = 0;
			record.TotalAmountPaid = result.TotalPaid;

			EntityType payerType;
			// A null entity type id becomes 0, and the entity type's enum name is reduced to its
			// first character. Enum.TryParse accepts any numeric string, so an id with no matching
			// name yields its first digit rather than a letter.
			record.TaxPayerType = Enum.TryParse((company.EntityTypeId ?? 0).ToString(), out payerType) ? payerType.ToString()[0].ToString() : string.Empty;

			return record;
		}
	}
}
