/*
 * Builds an electronic informative-return file as ASCII bytes from a company's 480.6A forms.
 * Handle loads the company and its preparer, then writes a submitter (SU) record and a PA record.
 * It pages through forms that have a serial number and no e-file confirmation number, turning each
 * into a 4806A record, stamping it with the saga's batch id and adding to the running count and
 * payment total. Forms that fail are collected by payee name and reported together after the
 * session is saved. A closing 4805 summary uses the running totals, and FileHelpers'
 * MultiRecordEngine writes every record in list order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using FileHelpers;
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.CQRS.Queries;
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
	public class Informative4806A_CreateEFileSagaHandler : SagaHandler<Informative4806A_CreateEFileSaga, byte[]>
	{
		/// <summary>
		/// Used to load the company and preparer, and SaveChanges is called on it once after the
		/// form loop has set batch ids.
		/// </summary>
		private readonly IDocumentSession _session;

		public Informative4806A_CreateEFileSagaHandler(IDocumentSession session)
		{
			_session = session;
		}

		public override byte[] Handle(Informative4806A_CreateEFileSaga saga)
		{

			// The saga's company id is converted to the session's document id before loading.
			var companyId = _session.GetStringId<Company>(saga.CompanyId);
			Company company = _session.Load<Company>(companyId);
			// The application year becomes the tax year in the PA, 4806A and 4805 records.
			var year = Bus.Query<Application>(new ApplicationQuery()).Year;

			// A preparer must be set before anything is built; otherwise a generic exception stops
			// the file.
			if (string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Preparer))
			{
				throw new Exception("Missing Preparer Info");
			}
			// Used for the PA record; GetI480SURecord loads the same preparer again by the same
			// id.
			Preparer electronicPreparer = _session.Load<Preparer>(company.AnnualInformation.InformativeReturns.Preparer);

			// Counts written forms only when the record type is "X"; since RecordType is fixed for
			// the saga, this ends either equal to formsCount or 0.
			var deletedRecordsCount = 0;
			// The 4805 summary counts and totals the forms written in this file.
			var formsCount = 0;
			var formsPaid = 0m;
			// Pages are 1-based and hold up to 1024 forms each.
			int currentPage = 1;
			const int pageSize = 1024;

			Informative4806A_SearchQueryResult result;

			List<object> allrecords = new List<object>();
			// The engine maps each object in allrecords to its layout by type, so file order is
			// the list order: SU, PA, every 4806A, then the 4805 summary last.
			MultiRecordEngine engine = new MultiRecordEngine(typeof(I4806ARecordStructure), typeof(I480SURecordStructure), typeof(I480PARecordStructure), typeof(I4805_RecordStructure));

			allrecords.Add(GetI480SURecord(company, saga.Resubmit));

			allrecords.Add(GetI480PARecord(company, electronicPreparer, year, saga.FileType));

			//AmendmentReason para el Sumario 4805
			var lastCorrections = string.Empty;
			// Names of payees whose record could not be built; the loop keeps going so all of them
			// are reported at once.
			var failEmployees = new List<string>();
			// Repeats while a page comes back full, e.g. 2050 forms give pages of 1024, 1024 and
			// 2, and exactly 2048 forms cost a third query.
			do
			{
				result = Bus.Query<Informative4806A_SearchQueryResult>(new Informative4806A_SearchQuery
				{
					CompanyId = company.Id,
					OnlyFormsWithSerialNumber = true,
					OnlyFormsWithoutEFileConfirmationNumber = true,
					FilterByDocumentType = true,
					DocumentType = saga.DocumentType,
					PagingModel = new InformativePagingModel
					{
						currentPage = currentPage,
						orderBy = InformativeSortOptions.SerialNumber.ToString(),
						status = "All",
						pageSize = pageSize
					}
				});

				// Checked on every page; an empty result throws the UI message key and no file is
				// produced.
				if (result.Total == 0)
				{
					throw new Exception("UI_Informatives_Message_NoFormsToAddToFile");
				}

				foreach (var item in result.Informative4806A)
				{
					try
					{
						// If building the record throws, the catch below records the payee and
						// this form gets no batch id, count or amount.
						allrecords.Add(GetInformative4806As(company, item, item.Contractor, saga.RecordType, year));
						item.BatchId = saga.BatchId;
						// Overwritten on each success, so the summary receives the amendment
						// reason of the last form in serial-number order.
						lastCorrections = item.AmendmentReason;
						formsCount++;
						// Sums eleven payment amounts, e.g. Rents 1000 and Dividends 250.50 with
						// the rest zero add 1250.50 to the summary's paid total.
						formsPaid += item.PmtsSvrsRendByIndividuals + item.PmtsSvrsRendByCorporationsAndPartnerships + item.CommissionsAndFees + item.Rents + item.InterestSection04 + item.InterestSection05B
							+ item.Dividends + item.CapitalGainDistributions + item.OtherPayments + item.GrossProceeds + item.DebtDischarge;
						if (saga.RecordType == "X")
						{
							deletedRecordsCount++;
						}
					}
					catch (Exception)
					{

						// Individuals are reported as first and last name; any other contractor
						// type by company name.
						var name = item.Contractor.ContractorTypeId == ContractorType.Individual
						   ? $"{item.Contractor.FirstName} {item.Contractor.LastName}"
						   : item.Contractor.CompanyName;
						failEmployees.Add(name);
					}
				}
				currentPage++;
			} while (result.Informative4806A.Count() == pageSize);
			// Saving happens before the missing-data check, so that check does not prevent the
			// save.
			_session.SaveChanges();

			if (failEmployees.Count > 0)
			{
				// Carries every failed payee name in one exception instead of stopping at the
				// first.
				throw new W2MissingDataException(failEmployees, "UI_Informative_Message_MissingData");
			}

			// The summary is appended only after all pages, since it needs the final count, total
			// and last amendment reason.
			allrecords.Add(Get4805Records(company, year, saga.FileType, lastCorrections,
				saga.RecordType, deletedRecordsCount, formsCount, formsPaid));

			MemoryStream stream = new MemoryStream();
			// Encoding.ASCII writes any non-ASCII character as '?'.
			StreamWriter writer = new StreamWriter(stream, Encoding.ASCII);
			engine.WriteStream(writer, allrecords);
			// Flush pushes the writer's buffered text into the MemoryStream; without it ToArray
			// could return an incomplete file.
			writer.Flush();

			return stream.ToArray();

		}

		/// <summary>
		/// Builds the submitter record from the informative-returns address and the preparer's
		/// physical address; the submitter name comes out as "FIRST LAST" or "FIRST
		/// LAST-SECONDLAST".
		/// </summary>
		private I480SURecordStructure GetI480SURecord(Company company, bool resubmit)
		{

			var electronicPreparer = _session.Load<Preparer>(company.AnnualInformation.InformativeReturns.Preparer);
			var companyContact = company.GetInformativesContact(true);

			I480SURecordStructure result = new I480SURecordStructure
			{
				SubmitterEin = company.EIN,
				ResubIndicator = resubmit ? "1" : "0",
				CompanyName = company.Name.ReplaceSpecialCharacters().ToUpper(),
				CompanyAddressLine1 = company.AnnualInformation.InformativeReturns.Address.Street.ReplaceSpecialCharacters().ToUpper(),
				CompanyAddressLine2 = company.AnnualInformation.InformativeReturns.Address.Urbanization.ReplaceSpecialCharacters().ToUpper(),
				CompanyCity = company.AnnualInformation.InformativeReturns.Address.City.ReplaceSpecialCharacters().ToUpper(),
				CompanyState = company.AnnualInformation.InformativeReturns.Address.State.ToUpper(),
				SubmitterName = $"{electronicPreparer.FirstName.ReplaceSpecialCharacters().ToUpper()} " +
									$"{electronicPreparer.LastName.ReplaceSpecialCharacters().ToUpper()}" +
									$"{(!string.IsNullOrWhiteSpace(electronicPreparer.SecondLastName) ? "-" : string.Empty)}" +
									$"{(!string.IsNullOrWhiteSpace(electronicPreparer.SecondLastName) ? electronicPreparer.SecondLastName.ReplaceSpecialCharacters().ToUpper() : string.Empty)}",
				SubmitterAddressLine1 = electronicPreparer.PINS.PhysicalAddress.Street.ToEfileStreetAddressLine(),
				SubmitterAddressLine2 = electronicPreparer.PINS.PhysicalAddress.Urbanization.ToEfileStreetAddressLine(),
				SubmitterCity = electronicPreparer.PINS.PhysicalAddress.City.ReplaceSpecialCharacters(),
				SubmitterState = electronicPreparer.PINS.PhysicalAddress.State,
				ContactName = companyContact.CompleteName.ReplaceSpecialCharacters(),
				ContactPhoneNumber = companyContact.MainPhone,
				ContactEmail = companyContact.Email,
				ContactFax = companyContact.Fax,
				PreferredContactMethod = "2"
			};

			// The zip is trimmed and left-padded to five digits: blank gives "00000", "901" gives
			// "00901", and "009011234" splits into "00901" and "1234".
			var zip = string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Address.Zip)
				? string.Empty.PadLeft(5, '0')
				: company.AnnualInformation.InformativeReturns.Address.Zip.Trim().PadLeft(5, '0');

			result.CompanyZip = zip.Substring(0, 5);
			// Here the extension keeps whatever follows the first five characters unpadded, and is
			// empty when there is none, unlike the 4806A and 4805 records.
			result.CompanyZipExt = zip.Length > 5 ? zip.Substring(5, zip.Length - 5) : string.Empty;

			zip = string.IsNullOrWhiteSpace(electronicPreparer.PINS.PhysicalAddress.Zip)
			   ? string.Empty.PadLeft(5, '0')
			   : electronicPreparer.PINS.PhysicalAddress.Zip.Trim().PadLeft(5, '0');

			result.SubmitterZipCode = zip.Substring(0, 5);
			result.SubmitterZipCodeExt = zip.Length > 5 ? zip.Substring(5, zip.Length - 5) : string.Empty;

			return result;
		}

		/// <summary>
		/// PreparerCode is "1" only for company preparers and blank otherwise; the employer name
		/// comes from the informative-returns data, not company.Name.
		/// </summary>
		private I480PARecordStructure GetI480PARecord(Company company, Preparer preparer, string year, string fileType)
		{
			var companyContact = company.GetInformativesContact(true);

			I480PARecordStructure result = new I480PARecordStructure
			{
				TaxYear = year,
				PreparerCode = preparer.PreparerType == PreparerType.Company ? "1" : string.Empty,
				EmployerEin = company.EIN,
				FormType = "2",
				FileType = fileType,
				EmployerName = company.AnnualInformation.InformativeReturns.CompanyName,
				EmployerPostalAddressLine1 = company.AnnualInformation.InformativeReturns.Address.Street.ReplaceSpecialCharacters().ToUpper(),
				EmployerPostalAddressLine2 = company.AnnualInformation.InformativeReturns.Address.Urbanization.ReplaceSpecialCharacters().ToUpper(),
				EmployerPostalCity = company.AnnualInformation.InformativeReturns.Address.City.ReplaceSpecialCharacters().ToUpper(),
				EmployerPostalState = company.AnnualInformation.InformativeReturns.Address.State.ToUpper(),
				ContactEmail = companyContact.Email
			};

			var zip = string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Address.Zip)
			   ? string.Empty.PadLeft(5, '0')
			   : company.AnnualInformation.InformativeReturns.Address.Zip.Trim().PadLeft(5, '0');

			result.EmployerPostalZip = zip.Substring(0, 5);
			result.EmployerPostalZipExt = zip.Length > 5 ? zip.Substring(5, zip.Length - 5) : string.Empty;

			return result;
		}

		/// <summary>
		/// Payer data comes from the company's postal address, not the informative-returns address
		/// used by the SU and PA records.
		/// </summary>
		private I4806ARecordStructure GetInformative4806As(Company company, Informative4806A i4806A, Contractor contractor, string recordType, string year)
		{

			// Payee type is 1 for companies and 2 for every other type; the bank account is sent
			// only when dividends are positive; the exemption code goes to the individual or
			// corporation field by contractor type; the original control number and reason are
			// filled only for amended forms or record type "X", with "Correcciones" when no reason
			// is stored.
			I4806ARecordStructure result = new I4806ARecordStructure
			{
				ControlNumber = i4806A.SerialNumber,
				DocumentType = recordType,
				TaxYear = year,
				PayerEin = company.EIN,
				PayerName = company.Name.ReplaceSpecialCharacters().ToUpper(),
				PayerPostalAddressLine1 = company.PostalAddress.Street.ReplaceSpecialCharacters().ToUpper(),
				PayerPostalAddressLine2 = company.PostalAddress.Urbanization.ReplaceSpecialCharacters().ToUpper(),
				PayerPostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper(),
				PayerPostalState = company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper(),
				TypeIdPayee = contractor.ContractorTypeId == ContractorType.Company ? 1 : 2,
				PayeeSSN = contractor.SSN,
				PayeeName = (i4806A.Contractor.ContractorTypeId == ContractorType.Company) ? contractor.CompanyName.ReplaceSpecialCharacters().ToUpper() : string.Empty,
				PayeePostalAddressLine1 = contractor.PostalAddress.Street.ReplaceSpecialCharacters().ToUpper(),
				PayeePostalAddressLine2 = contractor.PostalAddress.Urbanization.ReplaceSpecialCharacters().ToUpper(),
				PayeePostalCity = contractor.PostalAddress.City.ReplaceSpecialCharacters().ToUpper(),
				PayeePostalState = contractor.PostalAddress.State.ReplaceSpecialCharacters().ToUpper(),


				BankAccountNo = i4806A.Dividends > 0 ? contractor.BankAccountNo : string.Empty,
				PmtsSvrsRendByIndividuals = i4806A.PmtsSvrsRendByIndividuals,
				PmtsSvrsRendByCorporationsAndPartnerships = i4806A.PmtsSvrsRendByCorporationsAndPartnerships,
				CommissionsAndFees = i4806A.CommissionsAndFees,
				Rents = i4806A.Rents,
				InterestSection04 = i4806A.InterestSection04,
				Dividends = i4806A.Dividends,
				OtherPayments = i4806A.OtherPayments,
				GrossProceeds = i4806A.GrossProceeds,
				DebtDischarge = i4806A.DebtDischarge,
				CapitalGainDistributions = i4806A.CapitalGainDistributions,
				ExemptionCodeIndividual = contractor.HasExemptCode && contractor.ContractorTypeId == ContractorType.Individual
					? contractor.ExemptCode?.ToUpper() : string.Empty,
				ExemptionCodeCorporation = contractor.HasExemptCode && contractor.ContractorTypeId == ContractorType.Company
					 ? contractor.ExemptCode?.ToUpper() : string.Empty,
				InterestSection05B = i4806A.InterestSection05B,
				ControlNumberOfOriginal480s = ((i4806A.Amended || recordType == "X") ? i4806A.OriginalSerialNumber : 0),
				ReasonForChange = ((i4806A.Amended || recordType == "X") ? string.IsNullOrEmpty(i4806A.AmendmentReason) ? "Correcciones" : i4806A.AmendmentReason : string.Empty)

			};

			var zip = string.IsNullOrWhiteSpace(company.PostalAddress.Zip)
				? string.Empty.PadLeft(5, '0')
				: company.PostalAddress.Zip.Trim().PadLeft(5, '0');

			result.PayerPostalZip = zip.Substring(0, 5);
			// The extension is left-padded to four digits, e.g. "0090112" gives "00901" and
			// "0012", and a five-digit zip gives "0000".
			result.PayerPostalZipExt = zip.Length > 5 ? zip.Substring(5, zip.Length - 5).PadLeft(4, '0') : "0000";

			zip = string.IsNullOrWhiteSpace(contractor.PostalAddress.Zip)
				? string.Empty.PadLeft(5, '0')
				: contractor.PostalAddress.Zip.Trim().PadLeft(5, '0');

			result.PayeePostalZip = zip.Substring(0, 5);
			result.PayeePostalZipExt = zip.Length > 5 ? zip.Substring(5, zip.Length - 5).PadLeft(4, '0') : "0000";

			// Individuals get split name fields; company payees were named through PayeeName
			// above.
			if (i4806A.Contractor.ContractorTypeId == ContractorType.Individual)
			{
				result.PayeeFirstName = contractor.FirstName.ReplaceSpecialCharacters().ToUpper();
				result.PayeeMiddleName = contractor.MiddleName.ReplaceSpecialCharacters().ToUpper();
				result.PayeeLastName = contractor.LastName.ReplaceSpecialCharacters().ToUpper();
				result.PayeeSecondLastName = contractor.SecondLastName.ReplaceSpecialCharacters().ToUpper();
			}

			return result;

		}
		/// <summary>
		/// Builds the closing summary from the running totals that Handle collected while writing
		/// the forms.
		/// </summary>
		private I4805_RecordStructure Get4805Records(Company company, string year, string fileType, string amendedReason, string recordType, int totalDeletedRecords, int formsCount, decimal formsPaid)
		{

			// DocumentType is "O" only for file type "O" and "A" for anything else, and a reason
			// is written for file type "A" or record type "X".
			I4805_RecordStructure result = new I4805_RecordStructure
			{

				DocumentType = fileType == "O" ? "O" : "A",
				ReasonForChange = (fileType == "A" || recordType == "X") ? (string.IsNullOrEmpty(amendedReason)
					? "Correcciones" : amendedReason) : string.Empty,
				FormType = "2",
				TaxYear = year,
				WithholdingAgentEin = company.EIN,
				WithholdingAgentName = company.Name.ReplaceSpecialCharacters().ToUpper(),
				WithholdingAgentPostalAddressLine1 = company.PostalAddress.Street.ReplaceSpecialCharacters().ToUpper(),
				WithholdingAgentPostalAddressLine2 = company.PostalAddress.Urbanization.ReplaceSpecialCharacters().ToUpper(),
				WithholdingAgentPostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper(),
				WithholdingAgentPostalState = company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper()

			};

			var zip = string.IsNullOrWhiteSpace(company.PostalAddress.Zip)
				? string.Empty.PadLeft(5, '0')
				: company.PostalAddress.Zip.Trim().PadLeft(5, '0');

			result.WithholdingAgentPostalZip = zip.Substring(0, 5);
			result.WithholdingAgentPostalZipExt = zip.Length > 5 ? zip.Substring(5, zip.Length - 5).PadLeft(4, '0') : "0000";

			// For "X" files the deleted-record count is used, otherwise the count of written
			// forms.
			result.NumberOfDocuments = recordType == "X" ? totalDeletedRecords : formsCount;
			// No withholding is reported in this summary, so the amount is always zero.
			result.TotalAmountWithheld = 0;
			result.TotalAmountPaid = formsPaid;
			// A null entity type id counts as 0; when the id parses to an EntityType, the first
			// character of its name is written, and otherwise the field is empty.
			result.TaxPayerType = Enum.TryParse<EntityType>((company.EntityTypeId ?? 0).ToString(), out var entityType) ? entityType.ToString()[0].ToString() : string.Empty;

			return result;
		}
	}
}
