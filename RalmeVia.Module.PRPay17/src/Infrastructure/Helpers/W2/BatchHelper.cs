/*
 * Supplies helpers for W2 and informative batch work: a capped progress percentage, per-employee
 * PDF file names built from a cleaned employee name, lookup of a company's authorized contact, and
 * selection of the stored serial-number list for an informative type and amended flag. All three
 * naming overloads go through CleanName, so every generated name has the form prefix, cleaned
 * name, appended token, then .pdf. MiscHelpers reads the company's annual information and, for
 * serial numbers, may write an empty container back into it.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Enums;
using System.Collections.Generic;
using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay17.Infrastructure.Helpers.W2
{
    public static class BatchHelper
    {
        /// <summary>
        /// Matches runs of characters outside ASCII letters, digits and underscore; CleanName
        /// removes them, including the space between the two name parts.
        /// </summary>
        private static readonly Regex NameRegex = new Regex(@"[^a-zA-Z0-9_]+", RegexOptions.Compiled);

        public static int CalculateProgress(int iteration, int elementsPerPage, int current, int total)
        {
            // The cast makes the division floating-point; items done are iteration *
            // elementsPerPage + current, so iteration 2, elementsPerPage 50, current 10 and total
            // 200 give 110 / 200 * 100 = 55.
            var realPercent = (double) (iteration * elementsPerPage + current)/total*100;
            // Values above 100 are capped and the cast truncates, so 99.9 reports 99; a zero total
            // with work done gives infinity, which the cap turns into 100.
            return realPercent > 100 ? 100 : (int) realPercent;
        }

        /// <summary>
        /// Uses the original employee name fields of the W2C data, giving for example
        /// w2c_AlphaBeta_3.pdf when append is '3'.
        /// </summary>
        public static string GetIndividualFilePath(W2C w2C, string basePath, string append)
        {
            return Path.Combine(basePath,
                                string.Format("w2c_{0}_{1}.pdf", CleanName(w2C.Data.OriginalEmployeeFirstName,
                                                                           w2C.Data.OriginalEmployeeLastName), append));
        }

        /// <summary>
        /// Uses the current employee name fields, giving w2_{CleanedName}_{append}.pdf.
        /// </summary>
        public static string GetIndividualFilePath(W2 w2, string basePath, string append)
        {
            return Path.Combine(basePath,
                                string.Format("w2_{0}_{1}.pdf", CleanName(w2.Data.EmployeeFirstName, w2.Data.EmployeeLastName), append));
        }

        /// <summary>
        /// Same pattern with a caller-chosen prefix, so formName 'w2' yields the same name as the
        /// W2 overload for the same person.
        /// </summary>
        public static string GetIndividualFilePath(string formName, string firstName, string lastName, string basePath,
                                                   string append)
        {
            return Path.Combine(basePath,
                string.Format("{0}_{1}_{2}.pdf", formName,
                              CleanName(firstName, lastName), append));
        }

        private static string CleanName(string firstName, string lastName)
        {
            // Each part goes through ReplaceSpecialCharacters and lowercasing before the two are
            // joined with a space; a null part fails here.
            var name = string.Format("{0} {1}", firstName.ReplaceSpecialCharacters().ToLower(),
                                     lastName.ReplaceSpecialCharacters().ToLower());
            // Title-casing and then stripping the space turns 'alpha beta' into 'AlphaBeta', so
            // word boundaries survive as capitals.
            return NameRegex.Replace(Config.EnglishCulture.TextInfo.ToTitleCase(name), string.Empty);
        }
    }

    public static class MiscHelpers
    {
        public static CompanyContact GetW2Contact(Company company, bool throwIfNotFound = true)
        {
            // Matches the contact whose Id equals the W2 authorized representative id; with
            // throwIfNotFound false a missing contact is returned as null.
            var contact = company.Contacts.FirstOrDefault(x => x.Id == company.AnnualInformation.W2CompanyInfo.AuthorizedRepresentativeId);
            if (contact == null && throwIfNotFound)
                throw new System.Exception("UI_W2_Message_NoContactSet");
            return contact;
        }

        public static CompanyContact GetInformativesContact(Company company, bool throwIfNotFound = true)
        {
            // Same lookup as GetW2Contact but against the informative returns' representative id,
            // and a miss throws with the same message key.
            var contact =
                company.Contacts.FirstOrDefault(
                    x => x.Id == company.AnnualInformation.InformativeReturns.AuthorizedRepresentativeId);
            if (contact == null && throwIfNotFound)
                throw new Exception("UI_W2_Message_NoContactSet");
            return contact;
        }


        public static List<SerialNumber> GetInformativesSerialNumberCollection(Company company,
                                                                               InformativeType informativeType,
                                                                               bool amended)
        {
            // Attaches an empty serial-number container when none exists, so this call can change
            // the company passed in.
            company.AnnualInformation.InformativeReturns.SerialNumbers = company.AnnualInformation.InformativeReturns.SerialNumbers ?? new InformativeSerialNumbers();
            switch (informativeType)
            {
                case InformativeType.I480_6A:
                    // Each case picks the original or the amended list; a null list yields a new
                    // empty list that is not stored on the company, so items added to it are not
                    // seen through the company.
                    return (!amended)
                               ? company.AnnualInformation.InformativeReturns.SerialNumbers.I4806A ?? new List<SerialNumber>()
                               : company.AnnualInformation.InformativeReturns.SerialNumbers.I4806AAmended ??
                                 new List<SerialNumber>();
                case InformativeType.I480_6B:
                    return (!amended)
                               ? company.AnnualInformation.InformativeReturns.SerialNumbers.I4806B ?? new List<SerialNumber>()
                               : company.AnnualInformation.InformativeReturns.SerialNumbers.I4806BAmended ??
                                 new List<SerialNumber>();
                case InformativeType.I480_6C:
                    return (!amended)
                               ? company.AnnualInformation.InformativeReturns.SerialNumbers.I4806C ?? new List<SerialNumber>()
                               : company.AnnualInformation.InformativeReturns.SerialNumbers.I4806CAmended ??
                                 new List<SerialNumber>();
                case InformativeType.I480_6D:
                    return (!amended)
                               ? company.AnnualInformation.InformativeReturns.SerialNumbers.I4806D ?? new List<SerialNumber>()
                               : company.AnnualInformation.InformativeReturns.SerialNumbers.I4806DAmended ??
                                 new List<SerialNumber>();
                case InformativeType.I480_7:
                    return (!amended)
                               ? company.AnnualInformation.InformativeReturns.SerialNumbers.I4807 ?? new List<SerialNumber>()
                               : company.AnnualInformation.InformativeReturns.SerialNumbers.I4807Amended ??
                                 new List<SerialNumber>();
                case InformativeType.I480_7A:
                    return (!amended)
                               ? company.AnnualInformation.InformativeReturns.SerialNumbers.I4807A ?? new List<SerialNumber>()
                               : company.AnnualInformation.InformativeReturns.SerialNumbers.I4807AAmended ??
                                 new List<SerialNumber>();
                case InformativeType.I480_7B:
                    return (!amended)
                               ? company.AnnualInformation.InformativeReturns.SerialNumbers.I4807B ?? new List<SerialNumber>()
                               : company.AnnualInformation.InformativeReturns.SerialNumbers.I4807BAmended ??
                                 new List<SerialNumber>();
                case InformativeType.I480_7C:
                    return (!amended)
                               ? company.AnnualInformation.InformativeReturns.SerialNumbers.I4807C ?? new List<SerialNumber>()
                               : company.AnnualInformation.InformativeReturns.SerialNumbers.I4807CAmended ??
                                 new List<SerialNumber>();
                case InformativeType.I480_7D:
                    return (!amended)
                               ? company.AnnualInformation.InformativeReturns.SerialNumbers.I4807D ?? new List<SerialNumber>()
                               : company.AnnualInformation.InformativeReturns.SerialNumbers.I4807DAmended ??
                                 new List<SerialNumber>();
                default:
                    // Types with no case here, such as I480_6AB, I480_6B1 or All, get an empty
                    // list.
                    return new List<SerialNumber>();
            }
        }
    }
}
