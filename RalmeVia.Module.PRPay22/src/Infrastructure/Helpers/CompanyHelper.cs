/*
 * Turns company and contractor records into the text codes, names and letters used for payer and
 * payee data. The payer and payee type codes come from PayerIdType and ContractorTypeId. The
 * alternate-id classification hands its digit-range check to
 * ContractorHelper.AlternateIdValidation. The name helpers either join personal name parts or pick
 * a company name, and GetBusinessName reuses GetPayerName. The entity-type converters map between
 * EntityType ids and the first letter of each enum name, and GetTaxPayerType gives the same
 * letters from a company.
 */
using System;
using System.Text.RegularExpressions;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay22.Infrastructure.Helpers
{
    internal class CompanyHelper
    {
        /// <summary>
        /// Lowercases the name, title-cases it with Config.EnglishCulture, then strips everything
        /// except letters, digits and underscore. For example, "acme  corp, inc." becomes "Acme
        /// Corp, Inc." and then "AcmeCorpInc". A null name throws on ToLower.
        /// PathHelper.CleanCompanyName does the same steps.
        /// </summary>
        public static string CleanCompanyName(string companyName)
        {
            var formattedCompanyName = Config.EnglishCulture.TextInfo.ToTitleCase(companyName.ToLower());
            // Remove all characters that ARE NOT (a-z) or (0-9) or (_)
            return Regex.Replace(formattedCompanyName, "[^a-zA-Z0-9_]+", string.Empty, RegexOptions.Compiled);
        }
        public static string GetPayerIdType(Company company)
        {
            // Returns the code as a string: "1" for a Company payer and "2" for every other
            // PayerIdType.
            return company.PayerIdType == PayerType.Company ? 1.ToString() : 2.ToString();
        }
        public static int GetTypeIdPayee(ContractorType contractorTypeId)
        {
            // The numeric counterpart of GetPayerIdType for payees: Company gives 1 and any other
            // contractor type gives 2.
            return contractorTypeId == ContractorType.Company ? 1 : 2;
        }

        public static int GetTypeIdPayeeIncludingAlternateId(Contractor contractor)
        {
            // A Company is 1 whatever its AlternateId. An Individual is 2 when AlternateId is
            // null, empty or whitespace, and 3 otherwise. Any other type falls through to 0.
            switch (contractor.ContractorTypeId)
            {
                case ContractorType.Company:
                    return 1;
                case ContractorType.Individual when string.IsNullOrWhiteSpace(contractor.AlternateId):
                    return 2;
                case ContractorType.Individual when !string.IsNullOrWhiteSpace(contractor.AlternateId):
                    return 3;
            }

            return 0;
        }

        //This function validates if a valid ITIN or CIDN as well as the new ITIN and CIDN rules
        public static int GetTypeIdPayeeIncludingItinIdnCidn(Contractor contractor)
        {
            // The first pattern accepts nine digits with optional dashes after the third and fifth
            // digits (123-45-6789 or 123456789). The second accepts only nine bare digits. A null
            // AlternateId is tested as empty and matches neither.
            var reg = new Regex(@"^\d{3}\-?\d{2}\-?\d{4}$");
            var regBeforeCleaning = reg.IsMatch(contractor.AlternateId ?? string.Empty);
            var reg2 = new Regex(@"^\d{9}$");
            var regAfterCleaning = reg2.IsMatch(contractor.AlternateId ?? string.Empty);

            var foreignClassification = 0;

            var contractorTypeId = contractor.ContractorTypeId;
            // The checks run in order, and later matches overwrite earlier ones. A Company with a
            // nonblank SSN other than nine zeros gets 1, but gets 5 if it also has an AlternateId.
            // An Individual with such an SSN gets 2, yet any nonblank AlternateId turns it into 4
            // unless case 3 applied. Case 3 needs SSN "000000000" and an AlternateId that starts
            // with 9, matches a pattern and passes the range check. For example, "912-70-1234"
            // becomes "912701234", whose digits 70 lie in 70-88, so the result is 3. Other types
            // stay 0.
            if (contractorTypeId == ContractorType.Company && !string.IsNullOrWhiteSpace(contractor.SSN) && contractor.SSN != ("000000000"))
                foreignClassification = 1;
            if (contractorTypeId == ContractorType.Individual && !string.IsNullOrWhiteSpace(contractor.SSN) && contractor.SSN != ("000000000"))
                foreignClassification = 2;
            // The && chain short-circuits, so AlternateIdValidation only sees an id that matched a
            // nine-digit pattern. This keeps its Substring(3, 2) and int.Parse from failing.
            if (contractorTypeId == ContractorType.Individual && contractor.SSN == ("000000000")
                && !string.IsNullOrWhiteSpace(contractor.AlternateId) && contractor.AlternateId.StartsWith("9") && (regAfterCleaning || regBeforeCleaning) && ContractorHelper.AlternateIdValidation(contractor.AlternateId.Replace("-", "")))
                foreignClassification = 3;
            if (contractorTypeId == ContractorType.Individual && !string.IsNullOrWhiteSpace(contractor.AlternateId) && foreignClassification != 3)
                foreignClassification = 4;
            if (contractorTypeId == ContractorType.Company && !string.IsNullOrWhiteSpace(contractor.AlternateId))
                foreignClassification = 5;

            return foreignClassification;
        }
        public static string GetBusinessName(Company company) {
            // Payers that are not companies use the joined personal name from GetPayerName.
            // Companies use CommercialName rather than Name. Both go through the same call with 30
            // and true.
            return company.PayerIdType != PayerType.Company ? StringExtensions.ToEfileNoSpecialCharacterOrSymbol(GetPayerName(company), 30, true) :
                StringExtensions.ToEfileNoSpecialCharacterOrSymbol(company.CommercialName, 30, true);
        }

        public static string GetPayerName(Company company, InformativeReturns informativeReturns)
        {
            // Parts are joined by single spaces, and empty middle or second last names are left
            // out. For example, "A", "", "B", "C" gives "A B C".
            if (company.PayerIdType != PayerType.Company)
                return informativeReturns.FirstName + (string.IsNullOrEmpty(informativeReturns.MiddleName) ? "" : " " + informativeReturns.MiddleName) + " " + informativeReturns.LastName + (string.IsNullOrEmpty(informativeReturns.SecondLastName) ? "" : " " + informativeReturns.SecondLastName);
            else
                return informativeReturns.CompanyName;
        }
        
        public static string GetPayeeName(Contractor contractor, ContractorType contractorType)
        {
           // Only Company payees get a name, uppercased after formatting. For any other type the
           // result is empty.
           if(contractorType == ContractorType.Company)
            return StringExtensions.ToEfileNoSpecialCharacterOrSymbol(contractor.CompanyName, 30, true).ToUpper();
           return string.Empty;
        }
        
        public static string GetPayerName(Company company)
        {
            // Joins the name the same way as the InformativeReturns overload, but from the
            // company's own fields, and uses company.Name for Company payers.
            return company.PayerIdType != PayerType.Company ? company.FirstName + (string.IsNullOrEmpty(company.MiddleName) ? "" : " " + company.MiddleName) + " " + company.LastName + (string.IsNullOrEmpty(company.SecondLastName) ? "" : " " + company.SecondLastName) : company.Name;
        }

        public static int? ConvertEntityTypeLetterToId(string entityTypeLetter)
        {
            // Matches on the first letter of each enum name with case-sensitive equality, checked
            // in this order. The five letters differ, so at most one matches. Null, lowercase or
            // unknown input returns null.
            if (EntityType.Individual.ToString()[0].ToString().Equals(entityTypeLetter))
                return (int)EntityType.Individual;
            if (EntityType.Partnership.ToString()[0].ToString().Equals(entityTypeLetter))
                return (int)EntityType.Partnership;
            if (EntityType.Corporation.ToString()[0].ToString().Equals(entityTypeLetter))
                return (int)EntityType.Corporation;
            if (EntityType.Other.ToString()[0].ToString().Equals(entityTypeLetter))
                return (int)EntityType.Other;
            if (EntityType.Trust.ToString()[0].ToString().Equals(entityTypeLetter))
                return (int)EntityType.Trust;
            return null;

        }

        public static string ConvertEntityTypeIdToLetter(int? entityTypeId)
        {
            // The inverse of ConvertEntityTypeLetterToId: a defined id gives the first letter of
            // its enum name, and null or any other id gives null.
            switch (entityTypeId)
            {
                case (int)EntityType.Individual:
                    return EntityType.Individual.ToString()[0].ToString();
                case (int)EntityType.Partnership:
                    return EntityType.Partnership.ToString()[0].ToString();
                case (int)EntityType.Corporation:
                    return EntityType.Corporation.ToString()[0].ToString();
                case (int)EntityType.Other:
                    return EntityType.Other.ToString()[0].ToString();
                case (int)EntityType.Trust:
                    return EntityType.Trust.ToString()[0].ToString();
                default:
                    return null;
            }
        }

        /// <summary>
        /// Payers that are not companies always get the Individual letter. Companies get the first
        /// letter of their EntityTypeId's enum name.
        /// </summary>
        public static string GetTaxPayerType(Company company)
        {
            // A missing EntityTypeId is treated as 0; if TryParse fails or the value is not a
            // defined EntityType the result is an empty string.
            return company.PayerIdType != PayerType.Company ? EntityType.Individual.ToString()[0].ToString() : Enum.TryParse((company.EntityTypeId ?? 0).ToString(), out EntityType taxPayerType) && Enum.IsDefined(typeof(EntityType), taxPayerType) ? taxPayerType.ToString()[0].ToString() : string.Empty;
        }
    }
}
