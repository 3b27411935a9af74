/*
 * Builds a W-2C correction e-file for one company as ASCII fixed-width text and returns its bytes.
 * Handle loads the company, its preparer and the application year, then GetHaciendaEFile writes an
 * SU submitter record, a PA employer record, four records (E0 to E3) for each correction form
 * fetched page by page, and a closing RFC record. The PA record's amounts are the sum of two Raven
 * reducer indexes, but its form count is overwritten with the number of forms actually written.
 * Records are passed as plain objects to a FileHelpers MultiRecordEngine, which picks each line's
 * layout from the object's type.
 */
using RalmeVia.Module.PRPay15.Data.Entities;
using Raven.Client;
using System;
using simplyCQRS;
using RalmeVia.Data;
using RalmeVia.Module.PRPay15.CQRS.Queries;
using simplyCQRS.Saga;
using RalmeVia.Module.PRPay15.Models;
using RalmeVia.Module.PRPay15.Data.Enums;
using System.Collections.Generic;
using FileHelpers;
using RalmeVia.Utils.Extensions;
using RalmeVia.Module.PRPay15.Data.FileStructure.W2CForm;
using RalmeVia.Module.PRPay15.Data.Reducers;
using System.Linq;
using System.IO;
using System.Text;
using RalmeVia.Module.PRPay15.Infrastructure.Helpers.W2;

namespace RalmeVia.Module.PRPay15.CQRS.Sagas
{
	/// <summary>
	/// Saga handler whose result is the finished e-file as a byte array rather than a stored
	/// document.
	/// </summary>
	public class W2CCreateHaciendaEFileSagaHandler : SagaHandler<W2CCreateHaciendaEFileSaga, byte[]>
	{
		#region Fields

		/// <summary>
		/// Used both to load the Company and Preparer documents and to query the two 499R3 reducer
		/// indexes while the PA record is built.
		/// </summary>
		private readonly IDocumentSession _session;

		#endregion

		#region Constructors

		public W2CCreateHaciendaEFileSagaHandler(IDocumentSession session)
		{
			_session = session;
		}

		#endregion

		#region Public Methods

		public override byte[] Handle(W2CCreateHaciendaEFileSaga saga)
		{
			// 1. Load data
			var companyId = _session.GetStringId<Company>(saga.CompanyId);
            // The saga's company id is turned into the document key before loading. The company
            // and its W2CompanyInfo are read without null checks, so they must exist for the
            // preparer lookup below.
            var company = _session.Load<Company>(companyId);
			// Only the year from this result is used; it becomes the SU record's TaxYear.
			var application = Bus.Query(new ApplicationQuery());
            var preparer = _session.Load<Preparer>(company.AnnualInformation.W2CompanyInfo.Preparer);

			// 2. Prepare E-file
			var efile = GetHaciendaEFile(company, preparer, application.Year);

			// 3. Set results
			return efile;
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// The order records are added to the list is the order lines are written: SU, PA, then E0
		/// to E3 per form, then RFC. Nothing is written until every page has been read.
		/// </summary>
		private byte[] GetHaciendaEFile(Company company, Preparer preparer, string year)
		{
			// Page number and records variable
			var page = 1;
			// Declared outside the loop so the while condition can test the size of the last page
			// fetched.
			W2CSearchWithoutReducerQueryResult queryResult;
			var records = new List<object>();
            // Counts forms, not lines; each form adds four records to the list.
            int totalRecords = 0;

			//Get records
			var engine = new MultiRecordEngine(
				typeof(HaciendaSURecordStructure),
				typeof(HaciendaPARecordStructure),
				typeof(HaciendaE0RecordStructure),
				typeof(HaciendaE1RecordStructure),
				typeof(HaciendaE2RecordStructure),
				typeof(HaciendaE3RecordStructure),
				typeof(HaciendaRFCRecordStructure));

			//SU record
			records.Add(GetHaciendaSURecord(company, preparer, year));

			//PA record
			var paRecord = GetHaciendaPARecord(company);
			// The reference is kept so the PA record's form count can be changed after the loop.
			// The list holds this same object and writing happens later, so the change reaches the
			// file.
			records.Add(paRecord);

			//E0, E1, E2 and E3 records
			do
			{
				// Only forms with a serial number and the NotPrinted status are included, ordered
				// by serial number, 1024 per page.
				queryResult = Bus.Query(new W2CSearchWithoutReducerQuery()
				{
					CompanyId = company.Id,
					OnlyFormsWithSerialNumber = true,
					PagingModel = new W2PagingModel()
					{
						currentPage = page,
						orderBy = W2SortOptions.SerialNumber.ToString(),
						status = W2ShowOptions.NotPrinted.ToString(),
						pageSize = 1024
					}
				});

				// If the query reports no forms, the whole file is abandoned and the message key
				// is thrown as the exception text.
				if (queryResult.Total == 0)
				{
                    throw new Exception("UI_W2_Message_NoFormsToAddToFile");
				}

				// Each form contributes its four records in a row, and the counter moves by one
				// per form.
				foreach (var w2 in queryResult.W2Cs)
				{
					records.AddRange(GetHaciendaEmployeeRecords(w2));
					totalRecords++;
				}

				// Paging ends when a page returns fewer than 1024 forms. For 1500 forms, page 1
				// returns 1024 and the loop continues, then page 2 returns 476 and the loop stops.
				// With exactly 1024 forms, a second query still runs.
				page++;

			} while (queryResult.W2Cs.Count == 1024);

			//RFC record
			records.Add(new HaciendaRFCRecordStructure()
			{
				NumberOfE0Records = totalRecords
			});

			// This replaces the count the difference reducer set in GetHaciendaPARecord, so the PA
			// line matches the number of forms in this file and the RFC total.
			paRecord.TotalW2FormsIn499R3 = totalRecords;

			//Bind data and convert is to a byte array
			var memoryStream = new MemoryStream();
			// ASCII encoding turns any non-ASCII character into '?'. This is why names and cities
			// are passed through ReplaceSpecialCharacters first.
			var textStream = new StreamWriter(memoryStream, Encoding.ASCII);
			engine.WriteStream(textStream, records);
			// StreamWriter buffers its output. Without this flush, ToArray could return the stream
			// with its final lines missing.
			textStream.Flush();
			return memoryStream.ToArray();
		}

		/// <summary>
		/// The submitter is identified by the preparer's SSN in the EIN field. The company name and
		/// address are upper-cased, and the zip code is split into a five-digit code and an
		/// extension.
		/// </summary>
		private object GetHaciendaSURecord(Company company, Preparer preparer, string year)
		{
			// 1. Get contact
			var contact = MiscHelpers.GetW2Contact(company, true);

			// 2. Create SU record
			var record = new HaciendaSURecordStructure()
			{
				TaxYear = year,
				SubmitterEin = preparer.SSN,
				CompanyName = company.Name.ReplaceSpecialCharacters().ToUpper()
			};

			// 2.1 - Set Postal Address
			var zipAndPlusFour = string.IsNullOrWhiteSpace(company.AnnualInformation.W2CompanyInfo.Address.Zip) ? string.Empty.PadLeft(5, '0') : company.AnnualInformation.W2CompanyInfo.Address.Zip.Trim().PadLeft(5, '0');

			// ToEfileStreetAddressLine may return null, which is why ToUpper is called through ?.
			record.CompanyAddressLine1 = company.AnnualInformation.W2CompanyInfo.Address.Street.ToEfileStreetAddressLine()?.ToUpper();
			record.CompanyAddressLine2 = company.AnnualInformation.W2CompanyInfo.Address.Urbanization.ToEfileStreetAddressLine()?.ToUpper();

			record.CompanyCity = company.AnnualInformation.W2CompanyInfo.Address.City.ReplaceSpecialCharacters().ToUpper();
			record.CompanyState = company.AnnualInformation.W2CompanyInfo.Address.State.ToUpper();

			// 2.2 - Set zip code
			record.CompanyZip = zipAndPlusFour.Substring(0, 5);
			// The zip is trimmed and left-padded with zeros to five characters, and anything past
			// five becomes the extension. "927" gives "00927" with an empty extension, "009271234"
			// gives "00927" and "1234", and a blank zip gives "00000".
			record.CompanyZipExt = zipAndPlusFour.Length > 5 ? zipAndPlusFour.Substring(5, zipAndPlusFour.Length - 5) : string.Empty;

			// 2.3 - Set contact info
			record.ContactName = contact.CompleteName.ReplaceSpecialCharacters();
			// Contact phone, email and fax are copied as stored, with no upper-casing or character
			// replacement.
			record.ContactPhoneNumber = contact.MainPhone;
			record.ContactEmail = contact.Email;
			record.ContactFax = contact.Fax;

			// 3. Return result
			return record;
		}

		/// <summary>
		/// Fills the employer's postal and physical address from the same W2CompanyInfo address. It
		/// takes the amended 499R3 totals from two reducer indexes and throws if either index has
		/// no row for the company.
		/// </summary>
		private HaciendaPARecordStructure GetHaciendaPARecord(Company company)
		{
			// 1. Get contact
			var contact = MiscHelpers.GetW2Contact(company, true);

			// 2. Create PA record
			var record = new HaciendaPARecordStructure();

			// 2.1 - Set EIN and Name
			record.EmployerEin = company.EIN;
			record.EmployerName = company.Name.ReplaceSpecialCharacters().ToUpper();

			// 2.2 - Set Postal Address
			var zipAndPlusFour = string.IsNullOrWhiteSpace(company.AnnualInformation.W2CompanyInfo.Address.Zip) ? string.Empty.PadLeft(5, '0') : company.AnnualInformation.W2CompanyInfo.Address.Zip.Trim().PadLeft(5, '0');

			record.EmployerPostalAddressLine1 = company.AnnualInformation.W2CompanyInfo.Address.Street.ToEfileStreetAddressLine()?.ToUpper();
			record.EmployerPostalAddressLine2 = company.AnnualInformation.W2CompanyInfo.Address.Urbanization.ToEfileStreetAddressLine()?.ToUpper();

			record.EmployerPostalCity = company.AnnualInformation.W2CompanyInfo.Address.City.ReplaceSpecialCharacters().ToUpper();
			record.EmployerPostalState = company.AnnualInformation.W2CompanyInfo.Address.State.ToUpper();

			record.EmployerPostalZip = zipAndPlusFour.Substring(0, 5);
			record.EmployerPostalZipExt = zipAndPlusFour.Length > 5 ? zipAndPlusFour.Substring(5, zipAndPlusFour.Length - 5) : string.Empty;

			// 2.3 - Set Phone Number
			record.Phone = contact.MainPhone;

			// 2.4 - Set operation dates
			record.BeginOperationsDate = company.AnnualInformation.PRTreasuryDepartment?.FirstDateOfOperations;
			// Unlike the begin date, whose treasury section may be absent and then yields null,
			// this reads W2CompanyInfo directly.
			record.CeaseOperationsDate = company.AnnualInformation.W2CompanyInfo.OperationsCeaseDate;

			// 2.5 - Set Physical Address
			record.EmployerPhysicalAddressLine1 = company.AnnualInformation.W2CompanyInfo.Address.Street.ToEfileStreetAddressLine()?.ToUpper();
			// The physical address repeats the postal address and reuses the same zip split.
			record.EmployerPhysicalAddressLine2 = company.AnnualInformation.W2CompanyInfo.Address.Urbanization.ToEfileStreetAddressLine()?.ToUpper();

			record.EmployerPhysicalCity = company.AnnualInformation.W2CompanyInfo.Address.City.ReplaceSpecialCharacters().ToUpper();
			record.EmployerPhysicalState = company.AnnualInformation.W2CompanyInfo.Address.State.ToUpper();

			record.EmployerPhysicalZip = zipAndPlusFour.Substring(0, 5);
			record.EmployerPhysicalZipExt = zipAndPlusFour.Length > 5 ? zipAndPlusFour.Substring(5, zipAndPlusFour.Length - 5) : string.Empty;

			// 2.6 - Set contact info
			record.ContactEmail = contact.Email;

			// 2.7 - Set amended
			record.Amended499R3Indicator = "Y"; // We always amend

			// Holds the original 499R3 totals for the company. The next line holds the amounts by
			// which the corrections change them.
			var result499R3 = _session.Query<H499R3Reducer.Result, H499R3Reducer>().FirstOrDefault(x => x.CompanyId == company.Id);
            var resultDifferences499R3 = _session.Query<H499R3AmendedDifferenceReducer.Result, H499R3AmendedDifferenceReducer>().FirstOrDefault(x => x.CompanyId == company.Id);

            // Both index rows are needed to compute the amended totals. Missing either one aborts
            // the file with this message key.
            if (result499R3 == null || resultDifferences499R3 == null)
            {
                throw new Exception("UI_W2_Message_NoW2cIndexError");
            }

			// Each amended amount is original plus difference. For example, wages of 50000 with a
			// difference of -1200 are written as 48800.
			record.Wages499R3 = result499R3.Wages + resultDifferences499R3.Wages;
			record.Commissions499R3 = result499R3.Commissions + resultDifferences499R3.Commissions;
			record.Allowances499R3 = result499R3.Allowances + resultDifferences499R3.Allowances;
			record.Tips499R3 = result499R3.Tips + resultDifferences499R3.Tips;
			record.Total499R3 = result499R3.Total + resultDifferences499R3.Total;
			record.Reimbursement499R3 = result499R3.Reimbursement + resultDifferences499R3.Reimbursement;
			record.Withholding499R3 = result499R3.Withholding + resultDifferences499R3.Withholding;
			record.Retirement499R3 = result499R3.OtherRetirement + resultDifferences499R3.OtherRetirement;
			record.Coda499R3 = result499R3.CODA401K + resultDifferences499R3.CODA401K;
			record.ExemptSalaries499R3 = result499R3.Law324 + resultDifferences499R3.Law324;
			record.SavingProgram499R3 = result499R3.SavingProgram + resultDifferences499R3.SavingProgram;
			// Provisional value only: GetHaciendaEFile overwrites it with the number of forms
			// written.
			record.TotalW2FormsIn499R3 = resultDifferences499R3.Count;

			// 3. Return result
			return record;
		}

		/// <summary>
		/// Maps one W2C to four records: E0 for identity, address and control numbers, E1 for
		/// original amounts, E2 for corrected amounts and E3 for signed differences.
		/// </summary>
		private List<object> GetHaciendaEmployeeRecords(W2C w2C)
		{
			// 1. Create E0, E1, E2 and E3 records
			var records = new List<object>(3);
			var e0 = new HaciendaE0RecordStructure();
			var e1 = new HaciendaE1RecordStructure();
			var e2 = new HaciendaE2RecordStructure();
			var e3 = new HaciendaE3RecordStructure();

			// 2. Set E0s
			e0.SocialSecurityNumberIncorrect = !string.IsNullOrWhiteSpace(w2C.Data.CorrectEmployeeSocialSecurity) ? w2C.Data.OriginalEmployeeSocialSecurity : string.Empty;

			// An "incorrect" field is filled with the original value only when a correction exists
			// for that field, and is otherwise blank. For example, if a corrected SSN is present,
			// the incorrect SSN gets the original and the correct SSN gets the new one. With no
			// correction, the incorrect field is empty and the correct field carries the original.
			e0.FirstNameIncorrect = !string.IsNullOrWhiteSpace(w2C.Data.CorrectEmployeeFirstName)
										? w2C.Data.OriginalEmployeeFirstName.ReplaceSpecialCharacters().ToUpper()
										: string.Empty;

			// Spaces in last names become hyphens, in both the incorrect and the correct values.
			e0.LastNameIncorrect = !string.IsNullOrWhiteSpace(w2C.Data.CorrectEmployeeLastName)
										? w2C.Data.OriginalEmployeeLastName.ReplaceSpecialCharacters().Replace(' ', '-').ToUpper()
										: string.Empty;

			e0.SocialSecurityNumberCorrect = !string.IsNullOrWhiteSpace(w2C.Data.CorrectEmployeeSocialSecurity) ? w2C.Data.CorrectEmployeeSocialSecurity : w2C.Data.OriginalEmployeeSocialSecurity;

			e0.FirstNameCorrect = !string.IsNullOrWhiteSpace(w2C.Data.CorrectEmployeeFirstName)
										? w2C.Data.CorrectEmployeeFirstName.ReplaceSpecialCharacters().ToUpper()
										: w2C.Data.OriginalEmployeeFirstName.ReplaceSpecialCharacters().ToUpper();

			e0.LastNameCorrect = !string.IsNullOrWhiteSpace(w2C.Data.CorrectEmployeeLastName)
										? w2C.Data.CorrectEmployeeLastName.ReplaceSpecialCharacters().Replace(' ', '-').ToUpper()
										: w2C.Data.OriginalEmployeeLastName.ReplaceSpecialCharacters().Replace(' ', '-').ToUpper();

			//Set Employee Address
            e0.AddressLine1 = w2C.Data.EmployeeAddress.Street.ToEfileStreetAddressLine(40)?.ToUpper();
            // Passes 40 to ToEfileStreetAddressLine, while the company address calls use its
            // default.
            e0.AddressLine2 = w2C.Data.EmployeeAddress.Urbanization.ToEfileStreetAddressLine(40)?.ToUpper();

            e0.City = w2C.Data.EmployeeAddress.City.ReplaceSpecialCharacters().ToUpper();
            e0.State = w2C.Data.EmployeeAddress.State.ToUpper();

			//Set zip code and extension
			var zipAndPlusFour = string.IsNullOrWhiteSpace(w2C.Data.EmployeeAddress.Zip) ? string.Empty.PadLeft(5, '0') : w2C.Data.EmployeeAddress.Zip.Trim().PadLeft(5, '0');

			e0.ZipCode = zipAndPlusFour.Substring(0, 5);
			// Same zip split as the company records: zero-padded to five, with the remainder as
			// the extension.
			e0.ZipCodeExt = zipAndPlusFour.Length > 5 ? zipAndPlusFour.Substring(5, zipAndPlusFour.Length - 5) : string.Empty;

			//Set Code descriptions
			e0.ReasonForChange = w2C.ReasonForChange;

			//Set control numbers
			e0.ControlNumber = w2C.SerialNumber;
			// The form's own serial number and the serial number of the W-2 it corrects.
			e0.ControlNumberOfOriginalW2 = w2C.OriginalSerialNumber;

			// 3. Set E1s (Original Data)
			e1.WagesSubjectToPRTax = w2C.Data.Wages.OriginalAmount;
			// Original amounts are copied as they are. Corrected amounts below are nullable and
			// fall back to 0 when absent.
			e1.CommissionsSubjectToPRTax = w2C.Data.Commissions.OriginalAmount;
			e1.AllowancesSubjectToPRTax = w2C.Data.Allowances.OriginalAmount;
			e1.TipsSubjectToPRTax = w2C.Data.Tips.OriginalAmount;
			e1.TotalSubjectToPRTax = w2C.Data.Total.OriginalAmount;
			e1.ReimbursementSubjectToPRTax = w2C.Data.Reimbursement.OriginalAmount;
			e1.PRTaxWithheld = w2C.Data.Withholding.OriginalAmount;
			e1.RetirementFundContributions = w2C.Data.OtherRetirement.OriginalAmount;
			e1.CodaPlans = w2C.Data.CODA401K.OriginalAmount;
			e1.ExemptSalaries = w2C.Data.Law324.OriginalAmount;
			e1.SocialSecurityWages = w2C.Data.SocialSecurityWages.OriginalAmount;
			e1.SSTaxWithheld = w2C.Data.SocialSecurity.OriginalAmount;
			e1.MedicareWages = w2C.Data.MedicareWages.OriginalAmount;
			e1.MCTaxWithheld = w2C.Data.Medicare.OriginalAmount;
			e1.SocialSecurityTips = w2C.Data.SSTips.OriginalAmount;
			e1.UncollectedSSTaxOnTips = w2C.Data.UncollectedSSTaxTips.OriginalAmount;
			e1.UncollectedMCTaxOnTips = w2C.Data.UncollectedMCTaxTips.OriginalAmount;
			e1.HealthPlan = w2C.Data.HealthPlan.OriginalAmount;
			e1.CharitableContributions = w2C.Data.CharityContribution.OriginalAmount;
			e1.SavingProgram = w2C.Data.SavingProgram.OriginalAmount;
			e1.ExemptSalaryCode = w2C.Data.OriginalExemptSalaryCode;

			// 4. Set E2s (Corrected Data)
			e2.WagesSubjectToPRTax = w2C.Data.Wages.CorrectAmount.GetValueOrDefault(0m);
			// A missing corrected amount is written as 0, not left blank.
			e2.CommissionsSubjectToPRTax = w2C.Data.Commissions.CorrectAmount.GetValueOrDefault(0m);
			e2.AllowancesSubjectToPRTax = w2C.Data.Allowances.CorrectAmount.GetValueOrDefault(0m);
			e2.TipsSubjectToPRTax = w2C.Data.Tips.CorrectAmount.GetValueOrDefault(0m);
			e2.TotalSubjectToPRTax = w2C.Data.Total.CorrectAmount.GetValueOrDefault(0m);
			e2.ReimbursementSubjectToPRTax = w2C.Data.Reimbursement.CorrectAmount.GetValueOrDefault(0m);
			e2.PRTaxWithheld = w2C.Data.Withholding.CorrectAmount.GetValueOrDefault(0m);
			e2.RetirementFundContributions = w2C.Data.OtherRetirement.CorrectAmount.GetValueOrDefault(0m);
			e2.CodaPlans = w2C.Data.CODA401K.CorrectAmount.GetValueOrDefault(0m);
			e2.ExemptSalaries = w2C.Data.Law324.CorrectAmount.GetValueOrDefault(0m);
			e2.SocialSecurityWages = w2C.Data.SocialSecurityWages.CorrectAmount.GetValueOrDefault(0m);
			e2.SSTaxWithheld = w2C.Data.SocialSecurity.CorrectAmount.GetValueOrDefault(0m);
			e2.MedicareWages = w2C.Data.MedicareWages.CorrectAmount.GetValueOrDefault(0m);
			e2.MCTaxWithheld = w2C.Data.Medicare.CorrectAmount.GetValueOrDefault(0m);
			e2.SocialSecurityTips = w2C.Data.SSTips.CorrectAmount.GetValueOrDefault(0m);
			e2.UncollectedSSTaxOnTips = w2C.Data.UncollectedSSTaxTips.CorrectAmount.GetValueOrDefault(0m);
			e2.UncollectedMCTaxOnTips = w2C.Data.UncollectedMCTaxTips.CorrectAmount.GetValueOrDefault(0m);
			e2.HealthPlan = w2C.Data.HealthPlan.CorrectAmount.GetValueOrDefault(0m);
			e2.CharitableContributions = w2C.Data.CharityContribution.CorrectAmount.GetValueOrDefault(0m);
			e2.SavingProgram = w2C.Data.SavingProgram.CorrectAmount.GetValueOrDefault(0m);
			e2.ExemptSalaryCode = w2C.Data.CorrectExemptSalaryCode;

			// 5. Set E3s (Differences)
			e3.WagesSubjectToPRTaxSign = w2C.Data.Wages.Difference.GetValueOrDefault(0m) < 0m ? "-" : "+";
			// Each difference is split into a sign and an absolute value. -250.75 gives "-" and
			// 250.75, while a zero or missing difference gives "+" and 0.
			e3.WagesSubjectToPRTax = Math.Abs(w2C.Data.Wages.Difference.GetValueOrDefault(0m));

			e3.CommissionsSubjectToPRTaxSign = w2C.Data.Commissions.Difference.GetValueOrDefault(0m) < 0m ? "-" : "+";
			e3.CommissionsSubjectToPRTax = Math.Abs(w2C.Data.Commissions.Difference.GetValueOrDefault(0m));

			e3.AllowancesSubjectToPRTaxSign = w2C.Data.Allowances.Difference.GetValueOrDefault(0m) < 0m ? "-" : "+";
			e3.AllowancesSubjectToPRTax = Math.Abs(w2C.Data.Allowances.Difference.GetValueOrDefault(0m));

			e3.TipsSubjectToPRTaxSign = w2C.Data.Tips.Difference.GetValueOrDefault(0m) < 0m ? "-" : "+";
			e3.TipsSubjectToPRTax = Math.Abs(w2C.Data.Tips.Difference.GetValueOrDefault(0m));

			e3.TotalSubjectToPRTaxSign = w2C.Data.Total.Difference.GetValueOrDefault(0m) < 0m ? "-" : "+";
			e3.TotalSubjectToPRTax = Math.Abs(w2C.Data.Total.Difference.GetValueOrDefault(0m));

			e3.ReimbursementSubjectToPRTaxSign = w2C.Data.Reimbursement.Difference.GetValueOrDefault(0m) < 0m ? "-" : "+";
			e3.ReimbursementSubjectToPRTax = Math.Abs(w2C.Data.Reimbursement.Difference.GetValueOrDefault(0m));

			// The amount is set before its sign here, but both come from the same value, so the
			// order has no effect.
			e3.PRTaxWithheld = Math.Abs(w2C.Data.Withholding.Difference.GetValueOrDefault(0m));
			e3.PRTaxWithheldSign = w2C.Data.Withholding.Difference.GetValueOrDefault(0m) < 0m ? "-" : "+";

			e3.RetirementSign = w2C.Data.OtherRetirement.Difference.GetValueOrDefault(0m) < 0m ? "-" : "+";
			e3.RetirementFundContributions = Math.Abs(w2C.Data.OtherRetirement.Difference.GetValueOrDefault(0m));

			e3.CodaPlansSign = w2C.Data.CODA401K.Difference.GetValueOrDefault(0m) < 0m ? "-" : "+";
			e3.CodaPlans = Math.Abs(w2C.Data.CODA401K.Difference.GetValueOrDefault(0m));

			e3.ExemptSalariesSign = w2C.Data.Law324.Difference.GetValueOrDefault(0m) < 0m ? "-" : "+";
			e3.ExemptSalaries = Math.Abs(w2C.Data.Law324.Difference.GetValueOrDefault(0m));

			e3.SocialSecurityWagesSign = w2C.Data.SocialSecurityWages.Difference.GetValueOrDefault(0m) < 0m ? "-" : "+";
			e3.SocialSecurityWages = Math.Abs(w2C.Data.SocialSecurityWages.Difference.GetValueOrDefault(0m));

			e3.SSTaxWithheldSign = w2C.Data.SocialSecurity.Difference.GetValueOrDefault(0m) < 0m ? "-" : "+";
			e3.SSTaxWithheld = Math.Abs(w2C.Data.SocialSecurity.Difference.GetValueOrDefault(0m));

			e3.MedicareWagesSign = w2C.Data.MedicareWages.Difference.GetValueOrDefault(0m) < 0m ? "-" : "+";
			e3.MedicareWages = Math.Abs(w2C.Data.MedicareWages.Difference.GetValueOrDefault(0m));

			e3.MXTaxWithheldSign = w2C.Data.Medicare.Difference.GetValueOrDefault(0m) < 0m ? "-" : "+";
			e3.MCTaxWithheld = Math.Abs(w2C.Data.Medicare.Difference.GetValueOrDefault(0m));

			e3.SocialSecurityTipsSign = w2C.Data.SSTips.Difference.GetValueOrDefault(0m) < 0m ? "-" : "+";
			e3.SocialSecurityTips = Math.Abs(w2C.Data.SSTips.Difference.GetValueOrDefault(0m));

			e3.UncollectedSSTaxOnTipsSign = w2C.Data.UncollectedSSTaxTips.Difference.GetValueOrDefault(0m) < 0m ? "-" : "+";
			e3.UncollectedSSTaxOnTips = Math.Abs(w2C.Data.UncollectedSSTaxTips.Difference.GetValueOrDefault(0m));

			e3.UncollectedMCTaxOnTipsSign = w2C.Data.UncollectedMCTaxTips.Difference.GetValueOrDefault(0m) < 0m ? "-" : "+";
			e3.UncollectedMCTaxOnTips = Math.Abs(w2C.Data.UncollectedMCTaxTips.Difference.GetValueOrDefault(0m));

			e3.HealthPlanSign = w2C.Data.HealthPlan.Difference.GetValueOrDefault(0m) < 0m ? "-" : "+";
			e3.HealthPlan = Math.Abs(w2C.Data.HealthPlan.Difference.GetValueOrDefault(0m));

			e3.CharitableContributionsSign = w2C.Data.CharityContribution.Difference.GetValueOrDefault(0m) < 0m ? "-" : "+";
			e3.CharitableContributions = Math.Abs(w2C.Data.CharityContribution.Difference.GetValueOrDefault(0m));

			e3.SavingsProgramSign = w2C.Data.SavingProgram.Difference.GetValueOrDefault(0m) < 0m ? "-" : "+";
			e3.SavingProgram = Math.Abs(w2C.Data.SavingProgram.Difference.GetValueOrDefault(0m));

			// 6. Save records in bulk and return them
			records.Add(e0);
			// The order in this list decides the order of the four lines within the file.
			records.Add(e1);
			records.Add(e2);
			records.Add(e3);
			return records;
		}

        #endregion
    }
}
