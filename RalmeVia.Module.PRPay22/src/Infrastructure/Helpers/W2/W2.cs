/*
 * Helpers for batch PDF generation of W2, W2C and informative return documents: a capped progress
 * percentage, file paths built from a form prefix plus a cleaned person or company name plus a
 * suffix, and lookups on a company's annual information. Every path builder goes through
 * CleanName, which title-cases the name and strips every character outside letters, digits and
 * underscore. MiscHelpers finds the authorized representative contact for W2 or informative
 * returns and picks the original or amended serial number list for an informative type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay22.Infrastructure.Helpers.W2
{
	public static class BatchHelper
	{
		private static readonly Regex NameRegex = new Regex("[^a-zA-Z0-9_]+", RegexOptions.Compiled);

		/// <summary>
		/// Counts finished items as whole pages times page size plus the position within the
		/// current page, then expresses that as a percentage of total, truncated and capped at 100.
		/// Example: iteration 2, 50 per page, current 10 and total 200 give 110 / 200 * 100 = 55.
		/// </summary>
		public static int CalculateProgress(int iteration, int elementsPerPage, int current, int total)
		{
			var percent = (iteration*elementsPerPage + current)/(double) total*100;
			return percent > 100 ? 100 : (int) percent;
		}

		/// <summary>
		/// Names the file from the correction's original employee name; for example, the suffix
		/// "001" gives a name like w2c_JohnSmith_001.pdf.
		/// </summary>
		public static string GetIndividualFilePath(W2C w2C, string basePath, string append)
		{
			var fileName = string.Format("w2c_{0}_{1}.pdf", CleanName(w2C.Data.OriginalEmployeeFirstName, w2C.Data.OriginalEmployeeLastName), append);
			return Path.Combine(basePath, fileName);
		}

		public static string GetIndividualFilePath(Data.Entities.W2 w2, string basePath, string append)
		{
			var fileName = string.Format("w2_{0}_{1}.pdf", CleanName(w2.Data.EmployeeFirstName, w2.Data.EmployeeLastName), append);
			return Path.Combine(basePath, fileName);
		}

		public static string GetIndividualFilePath(string formName, string firstName, string lastName, string basePath, string append)
		{
			var fileName = string.Format("{0}_{1}_{2}.pdf", formName, CleanName(firstName, lastName), append);
			return Path.Combine(basePath, fileName);
		}

		public static string GetCompanyFilePath(string formName, string name, string basePath, string append)
		{
			var fileName = string.Format("{0}_{1}_{2}.pdf", formName, CleanName(name), append);
			return Path.Combine(basePath, fileName);
		}

		public static string GetInformativeFilePath(string formName, InformativeReturnBase informative, string basePath)
		{
			// Pads the serial number on the left with zeros to nine characters, so 12345 becomes
			// 000012345; this string becomes the file name suffix.
			var serialNumber = informative.SerialNumber.ToString().PadLeft(9, '0');
			var contractorType = informative.Contractor.ContractorTypeId;

			if (contractorType == ContractorType.Individual)
				return GetIndividualFilePath(formName, informative.Contractor.FirstName,
					informative.Contractor.LastName, basePath, serialNumber);

			if (contractorType == ContractorType.Company)
				return GetCompanyFilePath(formName, informative.Contractor.CompanyName, basePath, serialNumber);

			// Contractor types other than individual and company yield an empty string rather than
			// a path.
			return "";
		}

		private static string CleanName(string companyName)
		{
			// Lowercases first because ToTitleCase leaves words written entirely in capitals
			// unchanged; the regex then strips spaces and punctuation, joining the words.
			var companyNameClean = companyName.ReplaceSpecialCharacters().ToLower();
			var reg = Config.EnglishCulture.TextInfo.ToTitleCase(companyNameClean);
			return NameRegex.Replace(reg, string.Empty);
		}

		private static string CleanName(string firstName, string lastName)
		{
			// Joins first and last name with a space so each word is title-cased separately before
			// the regex removes the space. For example, "JOHN" and "de la cruz" become
			// JohnDeLaCruz, provided ReplaceSpecialCharacters leaves plain letters unchanged.
			var name = string.Format("{0} {1}", firstName.ReplaceSpecialCharacters().ToLower(), lastName.ReplaceSpecialCharacters().ToLower());
			var reg = Config.EnglishCulture.TextInfo.ToTitleCase(name);
			return NameRegex.Replace(reg, string.Empty);
		}
	}

	public static class MiscHelpers
	{
		/// <summary>
		/// Returns the contact whose Id equals the W2 authorized representative id. With
		/// throwIfNotFound false, a missing contact gives null; otherwise an Exception with the
		/// text UI_W2_Message_NoContactSet is thrown.
		/// </summary>
		public static CompanyContact GetW2Contact(Company company, bool throwIfNotFound = true)
		{
			var contact = company.Contacts.FirstOrDefault(x => x.Id == company.AnnualInformation.W2CompanyInfo.AuthorizedRepresentativeId);
			if (contact == null && throwIfNotFound) throw new Exception("UI_W2_Message_NoContactSet");
			return contact;
		}

		public static CompanyContact GetInformativesContact(Company company, bool throwIfNotFound = true)
		{
			// Same lookup against the informative returns representative, throwing the same
			// message text as the W2 lookup.
			var contact = company.Contacts.FirstOrDefault(x => x.Id == company.AnnualInformation.InformativeReturns.AuthorizedRepresentativeId);
			if (contact == null && throwIfNotFound) throw new Exception("UI_W2_Message_NoContactSet");
			return contact;
		}

		public static List<SerialNumber> GetInformativesSerialNumberCollection(Company company,
			InformativeType informativeType, bool amended)
		{
			// Creates the serial number container on the company when it is missing, so this call
			// can change the company passed in.
			company.AnnualInformation.InformativeReturns.SerialNumbers = company.AnnualInformation.InformativeReturns.SerialNumbers ??
																		 new InformativeSerialNumbers();

			// Each case picks the original or the amended list by the flag. A null list yields a
			// new empty list that is not stored on the company, so items added to it are lost
			// unless the caller assigns it back. Types without a case, such as All, also get a
			// fresh empty list.
			switch (informativeType)
			{
				case InformativeType.I480_6A:
					return !amended ? company.AnnualInformation.InformativeReturns.SerialNumbers.I4806A ?? new List<SerialNumber>() : company.AnnualInformation.InformativeReturns.SerialNumbers.I4806AAmended ?? new List<SerialNumber>();

				case InformativeType.I480_6B:
					return !amended ? company.AnnualInformation.InformativeReturns.SerialNumbers.I4806B ?? new List<SerialNumber>() : company.AnnualInformation.InformativeReturns.SerialNumbers.I4806BAmended ?? new List<SerialNumber>();

				case InformativeType.I480_6C:
					return !amended ? company.AnnualInformation.InformativeReturns.SerialNumbers.I4806C ?? new List<SerialNumber>() : company.AnnualInformation.InformativeReturns.SerialNumbers.I4806CAmended ?? new List<SerialNumber>();

				case InformativeType.I480_6D:
					return !amended ? company.AnnualInformation.InformativeReturns.SerialNumbers.I4806D ?? new List<SerialNumber>() : company.AnnualInformation.InformativeReturns.SerialNumbers.I4806DAmended ?? new List<SerialNumber>();

				case InformativeType.I480_6G:
					return !amended ? company.AnnualInformation.InformativeReturns.SerialNumbers.I4806G ?? new List<SerialNumber>() : company.AnnualInformation.InformativeReturns.SerialNumbers.I4806GAmended ?? new List<SerialNumber>();

				case InformativeType.I480_6SP:
					return !amended ? company.AnnualInformation.InformativeReturns.SerialNumbers.I4806SP ?? new List<SerialNumber>() : company.AnnualInformation.InformativeReturns.SerialNumbers.I4806SPAmended ?? new List<SerialNumber>();

				case InformativeType.I480_7:
					return !amended ? company.AnnualInformation.InformativeReturns.SerialNumbers.I4807 ?? new List<SerialNumber>() : company.AnnualInformation.InformativeReturns.SerialNumbers.I4807Amended ?? new List<SerialNumber>();
					
				case InformativeType.I480_7A:
					return !amended ? company.AnnualInformation.InformativeReturns.SerialNumbers.I4807A ?? new List<SerialNumber>() : company.AnnualInformation.InformativeReturns.SerialNumbers.I4807AAmended ?? new List<SerialNumber>();

				case InformativeType.I480_7B:
					return !amended ? company.AnnualInformation.InformativeReturns.SerialNumbers.I4807B ?? new List<SerialNumber>() : company.AnnualInformation.InformativeReturns.SerialNumbers.I4807BAmended ?? new List<SerialNumber>();

				case InformativeType.I480_7C:
					return !amended ? company.AnnualInformation.InformativeReturns.SerialNumbers.I4807C ?? new List<SerialNumber>() : company.AnnualInformation.InformativeReturns.SerialNumbers.I4807CAmended ?? new List<SerialNumber>();

				case InformativeType.I480_7D:
					return !amended ? company.AnnualInformation.InformativeReturns.SerialNumbers.I4807D ?? new List<SerialNumber>() : company.AnnualInformation.InformativeReturns.SerialNumbers.I4807DAmended ?? new List<SerialNumber>();

				case InformativeType.I480_7E:
					return !amended ? company.AnnualInformation.InformativeReturns.SerialNumbers.I4807E ?? new List<SerialNumber>() : company.AnnualInformation.InformativeReturns.SerialNumbers.I4807EAmended ?? new List<SerialNumber>();

				case InformativeType.I480_7F:
					return !amended ? company.AnnualInformation.InformativeReturns.SerialNumbers.I4807F ?? new List<SerialNumber>() : company.AnnualInformation.InformativeReturns.SerialNumbers.I4807FAmended ?? new List<SerialNumber>();

				case InformativeType.I480_7G:
					return !amended ? company.AnnualInformation.InformativeReturns.SerialNumbers.I4807G ?? new List<SerialNumber>() : company.AnnualInformation.InformativeReturns.SerialNumbers.I4807GAmended ?? new List<SerialNumber>();

				default:
					return new List<SerialNumber>();
			}
		}
	}
}
