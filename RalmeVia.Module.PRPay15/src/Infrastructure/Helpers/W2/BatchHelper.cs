/*
 * Builds per-employee PDF file paths for W-2 and W-2c batches, and turns batch position into a
 * capped progress percentage. Each path overload joins a form prefix, a cleaned employee name and
 * a caller-supplied suffix under basePath. CleanName lowercases the name, title-cases it under the
 * configured English culture, and strips everything outside letters, digits and underscore.
 */
using System.IO;
using System.Text.RegularExpressions;
using RalmeVia.Config;
using RalmeVia.Utils.Extensions;
using RalmeVia.Module.PRPay15.Data.Entities;

namespace RalmeVia.Module.PRPay15.Infrastructure.Helpers.W2
{
    using System;

    public static class BatchHelper
    {
        public static int CalculateProgress(int iteration, int elementsPerPage, int current, int total)
        {
            // Example: iteration 2, 50 per page, current 10, total 200 gives (100 + 10) / 200 *
            // 100 = 55. Results over 100 are capped, and the cast truncates, so 55.9 becomes 55.
            double result = (((iteration * elementsPerPage) + current) / (double)total) * 100;
            return result > 100 ? 100 : (int)result;
        }

        public static string GetIndividualFilePath(W2C w2C, string basePath, string append)
        {
            return Path.Combine(basePath, string.Format("w2c_{0}_{1}.pdf", CleanName(w2C.Data.OriginalEmployeeFirstName, w2C.Data.OriginalEmployeeLastName), append));
        }

        public static string GetIndividualFilePath(W2 w2, string basePath, string append)
        {
            return Path.Combine(basePath, string.Format("w2_{0}_{1}.pdf", CleanName(w2.Data.EmployeeFirstName, w2.Data.EmployeeLastName), append));
        }

        public static string GetIndividualFilePath(string formName, string firstName, string lastName, string basePath, string append)
        {
            return Path.Combine(basePath, string.Format("{0}_{1}_{2}.pdf", formName, CleanName(firstName, lastName), append));
        }

        private static string CleanName(string firstName, string lastName)
        {
            // Lowercasing first matters because ToTitleCase leaves all-uppercase words as they
            // are. With it, "MARY ANN" and "SMITH" become "Mary Ann Smith", and the regex then
            // removes the spaces, giving "MaryAnnSmith".
            var nameString = string.Format("{0} {1}", firstName.ReplaceSpecialCharacters().ToLower(), lastName.ReplaceSpecialCharacters().ToLower());
            return NameRegex.Replace(Config.EnglishCulture.TextInfo.ToTitleCase(nameString), string.Empty);
        }

        /// <summary>
        /// Matches each run of characters other than ASCII letters, digits and underscore. It is
        /// compiled once and reused for every file name.
        /// </summary>
        private static readonly Regex NameRegex = new Regex(@"[^a-zA-Z0-9_]+", RegexOptions.Compiled);
    }
}
