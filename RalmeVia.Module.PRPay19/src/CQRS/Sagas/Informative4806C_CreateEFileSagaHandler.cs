/*
 * Builds an ASCII e-file of 480.6C informative forms and returns its bytes. Handle loads the
 * company and its preparer and writes an SU and a PA header record. It then pages through the
 * company's forms that have a serial number and no e-file confirmation number, 1024 per query,
 * turning each into a detail record with GetInformative4806Cs and stamping it with the saga's
 * batch id. After saving the session it either throws with the names of contractors whose forms
 * failed, or appends a 480.30 summary record (Get48030Record) and a 480.5 record and writes every
 * record in list order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using AutoMapper;
using RalmeVia.Module.PRPay19.CQRS.Queries;
using NLog;
using RalmeVia.Data;
using RalmeVia.Module.PRPay19.Data.Entities;
using RalmeVia.Module.PRPay19.Data.Entities.Informatives;
using RalmeVia.Module.PRPay19.Data.FileStructure.Informatives;
using RalmeVia.Module.PRPay19.Infrastructure;
using RalmeVia.Module.PRPay19.Infrastructure.Calculations;
using RalmeVia.Module.PRPay19.Infrastructure.Helpers;
using RalmeVia.Module.PRPay19.Mappings;
using RalmeVia.Module.PRPay19.Models.I480;
using RalmeVia.Utils.Exceptions;
using RalmeVia.Utils.Extensions;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay19.CQRS.Sagas
{
	public class Informative4806C_CreateEFileSagaHandler : SagaHandler<Informative4806C_CreateEFileSaga, byte[]>
	{
		private readonly IDocumentSession _session;
		/// <summary>
		/// Form type code handed to both the PA record and the 480.5 record builders.
		/// </summary>
		private const string FormType = "5";

		public Informative4806C_CreateEFileSagaHandler(IDocumentSession session)
		{
			_session = session;
		}

		public override byte[] Handle(Informative4806C_CreateEFileSaga saga)
		{
			string companyId = _session.GetStringId<Company>(saga.CompanyId);
			var company = _session.Load<Company>(companyId);
			// The application query supplies the Year used as the tax year in every record of the
			// file.
			var PostApp = Bus.Query(new ApplicationQuery());

			// A preparer id is required; the method throws here, before any form is queried or
			// changed.
			if (string.IsNullOrWhiteSpace(company.AnnualInformation.InformativeReturns.Preparer))
				throw new Exception("Missing Preparer Info");

			var preparer = _session.Load<Preparer>(company.AnnualInformation.InformativeReturns.Preparer);

			var currentPage = 1;
			Informative4806C_SearchQueryResult queryResult;
            var efileRecords = new List<object>();
            // The engine must be given every record class that will be written. Output order comes
            // from the efileRecords list, not from this type list.
            var engine = new FileHelpers.MultiRecordEngine(typeof (I4806CRecordStructure), typeof (I480SURecordStructure), typeof (I480PARecordStructure), typeof (I4805_RecordStructure), typeof (I48030_RecordStructure));
            // SU and PA are added first so they lead the file, ahead of all detail records.
            efileRecords.Add(EFileCommon.GetI480SuRecord(company, preparer, saga.Resubmit));
            efileRecords.Add(EFileCommon.GetI480PaRecord(company, preparer, PostApp.Year, FormType, saga.FileType));

            // Holds the amendment reason of the last form converted without error; it stays empty
            // when no form succeeds. Both trailing records use it.
            string last_amended_reason = string.Empty;
            // Collects display names of contractors whose forms threw during conversion, so that
            // every failure is reported together.
            var errorList = new List<string>();

			// The loop continues only while the previous page came back full. For example, 1500
			// forms give page 1 with 1024 and page 2 with 476, and the loop stops. An exact
			// multiple of 1024 costs one extra query that returns no forms.
			do
			{
				queryResult = Bus.Query(new Informative4806C_SearchQuery
				{
					CompanyId = company.Id,
					OnlyFormsWithSerialNumber = true,
					OnlyFormsWithoutEFileConfirmationlNumber = true,
					FilterByDocumentType = true,
					DocumentType = saga.DocumentType,
					PagingModel = new InformativePagingModel
					{
						currentPage = currentPage,
						orderBy = Data.Enums.InformativeSortOptions.SerialNumber.ToString(),
						status = "All",
						pageSize = 1024
					}
				});
                // When nothing matches the filters the method throws with this message key, and
                // nothing has been saved yet.
                if (queryResult.Total == 0)
                    throw new Exception("UI_Informatives_Message_NoFormsToAddToFile");

                foreach (var informative4806C in queryResult.Informative4806C)
				{
					try
					{
                        // Amended forms take the saga's reason, replacing the stored one; other
                        // forms keep their own. The value is set on the form object before the
                        // session is saved.
                        informative4806C.AmendmentReason = informative4806C.Amended ? saga.AmendmentReason : informative4806C.AmendmentReason;
						efileRecords.Add(GetInformative4806Cs(company, informative4806C, informative4806C.Contractor, saga.RecordType, PostApp.Year));
						// Set only after the record builds, so a form that throws never becomes
						// the reason used by the summary records.
						last_amended_reason = informative4806C.AmendmentReason;

						// mark as in batch
						informative4806C.BatchId = saga.BatchId;
					}
					catch (Exception)
					{
						// Any exception from building a record lands here. Individuals are named
						// "First Last" and other contractor types by CompanyName, and the loop
						// moves on to the next form.
						var contractorName = informative4806C.Contractor.ContractorTypeId == Data.Enums.ContractorType.Individual
							? $"{informative4806C.Contractor.FirstName} {informative4806C.Contractor.LastName}"
							: informative4806C.Contractor.CompanyName;
						errorList.Add(contractorName);
					}
				}
				currentPage++;
			} while (queryResult.Informative4806C.ToList().Count == 1024);

			// Saving comes before the error check, so batch ids stamped on forms that succeeded
			// are persisted even when the method then throws for missing data.
			_session.SaveChanges();

			// Any failed form aborts the file; no bytes are returned.
			if (errorList.Count > 0)
				throw new W2MissingDataException(errorList, "UI_Informative_Message_MissingData");

            // Summary records follow all detail records, closing the file after the header and
            // detail lines.
            efileRecords.Add(Get48030Record(company, PostApp.Year, saga.FileType, last_amended_reason));
            efileRecords.Add(EFileCommon.Get4805Records(company, PostApp.Year, FormType, saga.FileType, last_amended_reason, Data.Enums.InformativeType.I480_6C));
            var stream = new MemoryStream();
            // ASCII encoding turns any non-ASCII character left in a field into '?'.
            var streamWriter = new StreamWriter(stream, Encoding.ASCII);
            engine.WriteStream(streamWriter, efileRecords);
            // Flush pushes buffered text into the MemoryStream; without it ToArray could return a
            // truncated or empty file.
            streamWriter.Flush();
            return stream.ToArray();
        }

		/// <summary>
		/// Builds one detail record from a form and its contractor. recordType becomes the record's
		/// document type and also controls the original control number and the change reason at the
		/// end.
		/// </summary>
		private I4806CRecordStructure GetInformative4806Cs(Company company, Informative4806C i4806C, Contractor contractor, string recordType,string year)
		{
			// Turns a null AlternateId into an empty string so the StartsWith and Regex.IsMatch
			// calls below don't throw on null. This changes the contractor object itself.
			contractor.AlternateId = string.IsNullOrWhiteSpace(contractor.AlternateId) ? string.Empty : contractor.AlternateId;

			#region RecordB_H_I_J

			var recordB = new I4806CRecordStructure
			{
				ControlNumber = i4806C.SerialNumber,
				DocumentType = recordType,
				TaxYear = year,
				PayerIdType = CompanyHelper.GetPayerIdType(company),
				WithholdingAgentEin = company.EIN,
				WithholdingAgentName = CompanyHelper.GetPayerName(company).ToEfileNoSpecialCharacterOrSymbol(30),
			};
			// The cleaned zip is computed once and split into the zip and extension fields.
			var cleanZipCode = EFileCommon.FormatZip(company.PostalAddress.Zip);

			recordB.WithholdingAgentPostalAddressLine1 = company.PostalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35);
			recordB.WithholdingAgentPostalAddressLine2 = company.PostalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35);
			recordB.WithholdingAgentPostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
			recordB.WithholdingAgentPostalState = company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper();
			recordB.WithholdingAgentPostalZip = EFileCommon.FormatPostalZip(cleanZipCode);
			recordB.WithholdingAgentPostalZipExt = EFileCommon.FormatPostalZipExt(cleanZipCode);

			// These checks run in order and a later match overwrites an earlier one, so the last
			// true condition wins. An individual with EIN-bearing company and AlternateId "912..."
			// gets 2, then 3. A company contractor with any AlternateId ends at 5. If no condition
			// matches, TypeIdPayee keeps the record's default value.
			if (contractor.ContractorTypeId == Data.Enums.ContractorType.Company && !String.IsNullOrWhiteSpace(company.EIN) && company.EIN != "000000000")
			{
				recordB.TypeIdPayee = 1;
			}
			if (contractor.ContractorTypeId == Data.Enums.ContractorType.Individual && !String.IsNullOrWhiteSpace(company.EIN) && company.EIN != "000000000")
			{
				recordB.TypeIdPayee = 2;
			}
			if (contractor.ContractorTypeId == Data.Enums.ContractorType.Individual && !string.IsNullOrWhiteSpace(contractor.AlternateId) && contractor.AlternateId.StartsWith("9"))
			{
				recordB.TypeIdPayee = 3;
			}
			if (contractor.ContractorTypeId == Data.Enums.ContractorType.Individual && !string.IsNullOrWhiteSpace(contractor.AlternateId) && !contractor.AlternateId.StartsWith("9"))
			{
				recordB.TypeIdPayee = 4;
			}
			if (contractor.ContractorTypeId == Data.Enums.ContractorType.Company && !string.IsNullOrWhiteSpace(contractor.AlternateId) )
			{
				recordB.TypeIdPayee = 5;
			}

			recordB.BankAccountNo = contractor.BankAccountNo;

			// Accepts three, two and four digits, with or without dashes, such as "912-34-5678" or
			// "912345678".
			Regex lineaIRS = new Regex(@"^\d{3}\-?\d{2}\-?\d{4}$");
			bool SSNRegex = lineaIRS.IsMatch(contractor.AlternateId);
			Regex lineaBenefitSocial = new Regex(@"^\d{9}$");
			var BSRegex = lineaBenefitSocial.IsMatch(contractor.AlternateId);
			// With the all-zero SSN and a nine-digit alternate id starting with 9, the alternate
			// id with dashes removed goes into PayeeSSN and PayeeId is left blank. For example,
			// "912-34-5678" becomes "912345678". Every other case copies SSN and AlternateId as
			// stored.
			if (contractor.SSN == "000000000" && contractor.AlternateId.StartsWith("9") && (BSRegex || SSNRegex))
			{
				recordB.PayeeSSN = contractor.AlternateId.Replace("-", "");
				recordB.PayeeId = string.Empty;
			}
			else
			{
			 	recordB.PayeeSSN = contractor.SSN;
				recordB.PayeeId = contractor.AlternateId;
			}

			recordB.PayeeName = CompanyHelper.GetPayeeName(contractor, i4806C.Contractor.ContractorTypeId);
			var cleanPayeeZipCode = EFileCommon.FormatZip(contractor.PostalAddress.Zip);
			recordB.PayeePostalAddressLine1 = contractor.PostalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35);
			recordB.PayeePostalAddressLine2 = contractor.PostalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35);
			recordB.PayeePostalCity = contractor.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
			recordB.PayeePostalState = contractor.PostalAddress.State.ReplaceSpecialCharacters().ToUpper();
			recordB.PayeePostalZip = EFileCommon.FormatPostalZip(cleanPayeeZipCode);
			recordB.PayeePostalZipExt = EFileCommon.FormatPostalZipExt(cleanPayeeZipCode);

			// Each amount falls back to zero when the form's AmountPaid or AmountWithheld section
			// is null, so missing sections never throw here.
			recordB.SalariesWagesCompensations = i4806C.Data.AmountPaid?.SalariesWagesCompensations ?? decimal.Zero;
			recordB.WithheldSalariesWagesCompensations = i4806C.Data.AmountWithheld?.SalariesWagesCompensations ?? decimal.Zero;
			recordB.SaleOfProperty = i4806C.Data.AmountPaid?.SaleOfProperty ?? decimal.Zero;
			recordB.WithheldSaleOfProperty = i4806C.Data.AmountWithheld?.SaleOfProperty ?? decimal.Zero;
			recordB.Royalties = i4806C.Data.AmountPaid?.Royalties ?? decimal.Zero;
			recordB.WithheldRoyalties = i4806C.Data.AmountWithheld?.Royalties ?? decimal.Zero;
			recordB.Interest = i4806C.Data.AmountPaid?.Interest ?? decimal.Zero;
			recordB.WithheldInterest = i4806C.Data.AmountWithheld?.Interest ?? decimal.Zero;
			recordB.Rents = i4806C.Data.AmountPaid?.Rents ?? decimal.Zero;
			recordB.WithheldRents = i4806C.Data.AmountWithheld?.Rents ?? decimal.Zero;

			recordB.PublicShows = i4806C.Data.AmountPaid?.PublicShows ?? decimal.Zero;
			recordB.WithheldPublicShows = i4806C.Data.AmountWithheld?.PublicShows ?? decimal.Zero;
			recordB.Others = i4806C.Data.AmountPaid?.Others ?? decimal.Zero;
			recordB.WithheldOthers = i4806C.Data.AmountWithheld?.Others ?? decimal.Zero;
			recordB.RoyaltiesGreater10Pct = i4806C.Data.AmountPaid?.RoyaltiesGreater10Pct ?? decimal.Zero;
			recordB.WithheldRoyaltiesGreater10Pct = i4806C.Data.AmountWithheld?.RoyaltiesGreater10Pct ?? decimal.Zero;
			recordB.CompensationPaidByIntlAsscFedSportTeam = i4806C.Data.AmountPaid?.CompensationPaidByIntlAsscFedSportTeam ?? decimal.Zero;
			recordB.WithheldCompensationPaidByIntlAsscFedSportTeam = i4806C.Data.AmountWithheld?.CompensationPaidByIntlAsscFedSportTeam ?? decimal.Zero;
			recordB.Dividends10 = i4806C.Data.AmountPaid?.Dividends10 ?? decimal.Zero;
			recordB.WithheldDividends10 = i4806C.Data.AmountWithheld?.Dividends10 ?? decimal.Zero;
			recordB.Dividends15 = i4806C.Data.AmountPaid?.Dividends15 ?? decimal.Zero;
			recordB.WithheldDividends15 = i4806C.Data.AmountWithheld?.Dividends15 ?? decimal.Zero;
			recordB.ServicesRenderedIndependentContractors = i4806C.Data.AmountPaid?.ServicesRenderedIndependentContractors ?? decimal.Zero;
			recordB.WithheldServicesRenderedIndependentContractors = i4806C.Data.AmountWithheld?.ServicesRenderedIndependentContractors ?? decimal.Zero;
			// The special-act dividend fields are filled from the form's generic Dividends
			// amounts.
			recordB.DividendsUnderSpecialAct = i4806C.Data.AmountPaid?.Dividends ?? decimal.Zero;
			recordB.WithheldDividendsUnderSpecialAct = i4806C.Data.AmountWithheld?.Dividends ?? decimal.Zero;
			// Only a withheld amount is written for this category.
			recordB.WithheldProfesionalAndAdvisorAct48 = i4806C.Data.AmountWithheld?.ProfesionalAndAdvisorAct48 ?? decimal.Zero;
			// Only a paid amount is written for this category.
			recordB.PaymentsNotSubjectToWithholding = i4806C.Data.AmountPaid?.PaymentsNotSubjectToWithholding ?? decimal.Zero;

			// Yes/no flags are written as "1" or as an empty string.
			recordB.ServicesRenderedOutSideOfPuertoRico = i4806C.Data.ServicesRenderedOutsideOfPuertoRico ? "1" : string.Empty;
			// Set whenever any alternate id exists, whatever its prefix.
			recordB.PayeeIsAlien = !string.IsNullOrEmpty(contractor.AlternateId)  ? "1" : string.Empty;

			// The value from GetIntegerPart is formatted as text and parsed back to an int;
			// int.Parse throws, and the form is reported as failed, if that text isn't a plain
			// integer.
			recordB.DividendsPercent = int.Parse(string.Format("{0}",i4806C.Data.DividendsPercent.GetIntegerPart()));
			recordB.RoyaltiesPercent = int.Parse(string.Format("{0}", i4806C.Data.RoyaltiesPercent.GetIntegerPart()));

			// Name parts are filled only for individuals; for company contractors these fields
			// stay unset.
			if (i4806C.Contractor.ContractorTypeId == Data.Enums.ContractorType.Individual)
			{
				recordB.PayeeFirstName = contractor.FirstName.ToEfileNoSpecialCharacterOrSymbol();
				recordB.PayeeMiddleName = contractor.MiddleName.ToEfileNoSpecialCharacterOrSymbol();
				recordB.PayeeLastName = contractor.LastName.ToEfileNoSpecialCharacterOrSymbol();
				recordB.PayeeSecondLastName = contractor.SecondLastName.ToEfileNoSpecialCharacterOrSymbol();
			}

			// The original control number is written for amended forms and for record type "X";
			// every other form gets 0.
			recordB.ControlNumberOfOriginal480s = i4806C.Amended || recordType == "X" ? i4806C.OriginalSerialNumber : 0;

			// A change reason is written only for amended forms whose record type isn't "X". When
			// the reason is empty it falls back to "Correcciones".
			if (recordType !="X" && i4806C.Amended)
			{
                recordB.ReasonForChange = string.IsNullOrEmpty(i4806C.AmendmentReason) ? "Correcciones" : i4806C.AmendmentReason;
            }
			else
			{
				recordB.ReasonForChange = string.Empty;
			}
			#endregion

			return recordB;
		}

        /// <summary>
        /// Builds the 480.30 summary record. A fileType of "O" stays "O" and any other value
        /// becomes "A", while the reason is written only when fileType is exactly "A". For example,
        /// "X" gives document type "A" with an empty reason.
        /// </summary>
        private I48030_RecordStructure Get48030Record(Company company,string year,string fileType, string amendedReason)
        {
            var recordC = new I48030_RecordStructure
            {
                DocumentType = fileType == "O" ? "O": "A",
                ReasonForChange = fileType == "A" ? amendedReason : string.Empty,
                TaxYear = year,
                PayerIdType = CompanyHelper.GetPayerIdType(company),
                WithholdingAgentBusinessType = company.IndustrialCodeId?.ToString() ?? string.Empty,
                WithholdingAgentEin = company.EIN,
                WithholdingAgentName = CompanyHelper.GetPayerName(company).ToEfileNoSpecialCharacterOrSymbol(30),
                WithholdingAgentPhone = company.Phone
            };

            var cleanZip = EFileCommon.FormatZip(company.PostalAddress.Zip);
            recordC.WithholdingAgentPostalAddressLine1 = company.PostalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35);
            recordC.WithholdingAgentPostalAddressLine2 = company.PostalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35);
            recordC.WithholdingAgentPostalCity = company.PostalAddress.City.ReplaceSpecialCharacters().ToUpper();
            recordC.WithholdingAgentPostalState = company.PostalAddress.State.ReplaceSpecialCharacters().ToUpper();
            recordC.WithholdingAgentPostalZip = EFileCommon.FormatPostalZip(cleanZip);
            recordC.WithholdingAgentPostalZipExt = EFileCommon.FormatPostalZipExt(cleanZip);


            // The cleaned zip variable is reused for the physical address once the postal address
            // fields are set.
            cleanZip = EFileCommon.FormatZip(company.PhysicalAddress.Zip);
            recordC.WithholdingAgentPhysicalAddressLine1 = company.PhysicalAddress.Street.ToEfileNoSpecialCharacterOrSymbol(35);
            recordC.WithholdingAgentPhysicalAddressLine2 = company.PhysicalAddress.Urbanization.ToEfileNoSpecialCharacterOrSymbol(35);
            recordC.WithholdingAgentPhysicalCity = company.PhysicalAddress.City.ReplaceSpecialCharacters().ToUpper();
            recordC.WithholdingAgentPhysicalState = company.PhysicalAddress.State.ReplaceSpecialCharacters().ToUpper();
            recordC.WithholdingAgentPhysicalZip = EFileCommon.FormatPostalZip(cleanZip);
            recordC.WithholdingAgentPhysicalZipExt = EFileCommon.FormatPostalZipExt(cleanZip);

            recordC.WithholdingAgentEmail = company.Email;

            // Stored 480.30 data, when it exists, is used as is and marks the calculation as
            // editing. Otherwise the data is rebuilt from the summary query, with editing left
            // false.
            var i480_30Data = Bus.Query(new I480_30Query { CompanyId = company.Id });


            var calculations = new CalculateInformative480_30();

            var editing = false;

            if (i480_30Data == null)
            {
                i480_30Data = InformativeMapping.Map30FromReducer(Bus.Query(new Informative48030SummaryQuery { CompanyId = company.Id }));
            }
            else
            {
                editing = true;
            }    

            // The data is mapped to the new model before totals are computed; the editing flag is
            // passed on to CalculateTotals.
            var dto = calculations.CalculateTotals(AutoMapper.Mapper.Map<I480_30NewModel>(i480_30Data), editing);


            // Part 1 holds per-category paid and withheld totals.
            recordC.SalariesWagesCompensationsAmountPaid = dto.Part1.SalariesWagesCompensations.AmountPaid;
            recordC.SalariesWagesCompensationsTaxWithheld = dto.Part1.SalariesWagesCompensations.TaxWithheld;
            recordC.ServicesRenderedIndependentContractorsAmountPaid = dto.Part1.ServicesRenderedIndependentContractors.AmountPaid;
            recordC.ServicesRenderedIndependentContractorsTaxWithheld = dto.Part1.ServicesRenderedIndependentContractors.TaxWithheld;
            recordC.CompensationPaidBySportTeamAmountPaid = dto.Part1.CompensationPaidByIntlAsscFedSportTeam.AmountPaid;
            recordC.CompensationPaidBySportTeamTaxWithheld = dto.Part1.CompensationPaidByIntlAsscFedSportTeam.TaxWithheld;
            recordC.SaleOfPropertyAmountPaid = dto.Part1.SaleOfProperty.AmountPaid;
            recordC.SaleOfPropertyTaxWithheld = dto.Part1.SaleOfProperty.TaxWithheld;
            recordC.DividendsAmountPaid = dto.Part1.Dividends.AmountPaid;
            recordC.DividendsTaxWithheld = dto.Part1.Dividends.TaxWithheld;
            recordC.RoyaltiesAmountPaid = dto.Part1.Royalties.AmountPaid;
            recordC.RoyaltiesTaxWithheld = dto.Part1.Royalties.TaxWithheld;
            recordC.RoyaltiesGreater10PctAmountPaid = dto.Part1.RoyaltiesGreater10Pct.AmountPaid;
            recordC.RoyaltiesGreater10PctTaxWithheld = dto.Part1.RoyaltiesGreater10Pct.TaxWithheld;
            recordC.Dividends10PrcAmountPaid = dto.Part1.Dividends10.AmountPaid;
            recordC.Dividends10PrcTaxWithheld = dto.Part1.Dividends10.TaxWithheld;
            recordC.Dividends15PrcAmountPaid = dto.Part1.Dividends15.AmountPaid;
            recordC.Dividends15PrcTaxWithheld = dto.Part1.Dividends15.TaxWithheld;
            recordC.InterestAmountPaid = dto.Part1.Interest.AmountPaid;
            recordC.InterestTaxWithheld = dto.Part1.Interest.TaxWithheld;
            recordC.RentsAmountPaid = dto.Part1.Rents.AmountPaid;
            recordC.RentsTaxWithheld = dto.Part1.Rents.TaxWithheld;
            recordC.PublicShowsAmountPaid = dto.Part1.PublicShows.AmountPaid;
            recordC.PublicShowsTaxWithheld = dto.Part1.PublicShows.TaxWithheld;
            recordC.OtherPaymentsAmountPaid = dto.Part1.Others.AmountPaid;
            recordC.OtherPaymentsTaxWithheld = dto.Part1.Others.TaxWithheld;
            recordC.TotalAmountPaid = dto.Part1.Total.AmountPaid;
            recordC.TotalTaxWithheld = dto.Part1.Total.TaxWithheld;


            // Part 2 holds monthly deposit and withholding amounts plus their totals.
            recordC.DepositsAndTaxWithheldJanuaryAmountPaid = dto.Part2.January.AmountPaid;
            recordC.DepositsAndTaxWithheldJanuaryTaxWithheld = dto.Part2.January.TaxWithheld;
            recordC.DepositsAndTaxWithheldFebruaryAmountPaid = dto.Part2.February.AmountPaid;
            recordC.DepositsAndTaxWithheldFebruaryTaxWithheld = dto.Part2.February.TaxWithheld;
            recordC.DepositsAndTaxWithheldMarchAmountPaid = dto.Part2.March.AmountPaid;
            recordC.DepositsAndTaxWithheldMarchTaxWithheld = dto.Part2.March.TaxWithheld;
            recordC.DepositsAndTaxWithheldAprilAmountPaid = dto.Part2.April.AmountPaid;
            recordC.DepositsAndTaxWithheldAprilTaxWithheld = dto.Part2.April.TaxWithheld;
            recordC.DepositsAndTaxWithheldMayAmountPaid = dto.Part2.May.AmountPaid;
            recordC.DepositsAndTaxWithheldMayTaxWithheld = dto.Part2.May.TaxWithheld;
            recordC.DepositsAndTaxWithheldJuneAmountPaid = dto.Part2.June.AmountPaid;
            recordC.DepositsAndTaxWithheldJuneTaxWithheld = dto.Part2.June.TaxWithheld;
            recordC.DepositsAndTaxWithheldJulyAmountPaid = dto.Part2.July.AmountPaid;
            recordC.DepositsAndTaxWithheldJulyTaxWithheld = dto.Part2.July.TaxWithheld;
            recordC.DepositsAndTaxWithheldAugustAmountPaid = dto.Part2.August.AmountPaid;
            recordC.DepositsAndTaxWithheldAugustTaxWithheld = dto.Part2.August.TaxWithheld;
            recordC.DepositsAndTaxWithheldSeptemberAmountPaid = dto.Part2.September.AmountPaid;
            recordC.DepositsAndTaxWithheldSeptemberTaxWithheld = dto.Part2.September.TaxWithheld;
            recordC.DepositsAndTaxWithheldOctoberAmountPaid = dto.Part2.October.AmountPaid;
            recordC.DepositsAndTaxWithheldOctoberTaxWithheld = dto.Part2.October.TaxWithheld;
            recordC.DepositsAndTaxWithheldNovemberAmountPaid = dto.Part2.November.AmountPaid;
            recordC.DepositsAndTaxWithheldNovemberTaxWithheld = dto.Part2.November.TaxWithheld;
            recordC.DepositsAndTaxWithheldDecemberAmountPaid = dto.Part2.December.AmountPaid;
            recordC.DepositsAndTaxWithheldDecemberTaxWithheld = dto.Part2.December.TaxWithheld;
            recordC.TotalAmountPaidMonthly = dto.Part2.Total.AmountPaid;

            recordC.AmountPaidNotSubjectToWithholding = dto.Part1.PaymentsNotSubjectToWithholding.AmountPaid;
            recordC.TotalsTaxWithheld = dto.Part2.Total.TaxWithheld;
            recordC.DividendsCreditForTaxOrDeemedDividends106211 = dto.Part2.Dividends106213.TaxWithheld;
            recordC.DividendsCreditForTaxOrDeemedDividends106208 = dto.Part2.Dividends106213.TaxWithheld;
            // The total withheld less the deemed-dividend credit is clamped at zero. For example,
            // 300 minus 50 gives 250, while 100 minus 150 gives 0.
            recordC.TotalsTaxWithheldAfterTheCreditForTaxOnDeemedDividends = dto.Part2.Total.TaxWithheld - dto.Part2.Dividends106213.TaxWithheld < decimal.Zero ? decimal.Zero : dto.Part2.Total.TaxWithheld - dto.Part2.Dividends106213.TaxWithheld;
            recordC.ProfesionalAndAdvisorAct48Withheld = dto.ProfesionalAndAdvisorAct48;

            var i48030Summary = Bus.Query(new Informative48030SummaryQuery { CompanyId = company.Id });
            // The form count comes from a second summary query and is stored as a decimal.
            recordC.TotalForms = Convert.ToDecimal(i48030Summary.TotalCount);

            return recordC;
        }

	}
}
