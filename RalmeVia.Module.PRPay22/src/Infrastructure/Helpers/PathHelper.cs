/*
 * Builds file-system locations: the folder of the assembly holding ApplicationModule, a shared
 * forms backup folder, per-company temp file paths and the static docs folder. Company names are
 * reduced to letters, digits and underscores before they go into file names.
 */
using RalmeVia.Module.PRPay22.Modules.Api;
using System.IO;
using System.Text.RegularExpressions;

namespace RalmeVia.Module.PRPay22.Infrastructure.Helpers
{
    public static class PathHelper
    {
        /// <summary>
        /// Filled by GetApplicationFolder on its first call and reused afterwards; it is null until
        /// then.
        /// </summary>
        private static string _applicationFolder;

        public static string GetApplicationFolder()
        {
            if (_applicationFolder == null)
            {
                _applicationFolder = Path.GetDirectoryName(typeof(ApplicationModule).Assembly.Location);
            }

            return _applicationFolder;
        }

        public static string GetFormsBackupDestinationPath()
        {
            // Nests RalmeVia/Backups/Forms under the all-users application data folder.
            // CreateDirectory also creates any missing parent folders.
            var destinationPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), "RalmeVia", "Backups", "Forms");
            if (!Directory.Exists(destinationPath))
                Directory.CreateDirectory(destinationPath);

            return destinationPath;
        }

        public static string GetTempPathForCompanyBatch(string companyName, string appYear, string form, string postFix = null)
        {
            var companyShortName = CleanCompanyName(companyName);
            // Produces name_formYear, plus _postFix when postFix is not blank. For example, "Acme
            // Corp", "22", "F", "x" gives "AcmeCorp_F22_x".
            var fileName = $"{companyShortName}_{form}{appYear}{(string.IsNullOrWhiteSpace(postFix) ? string.Empty : "_")}{(string.IsNullOrWhiteSpace(postFix) ? string.Empty : postFix)}";
            // A random segment between the temp folder and the file name keeps batches apart.
            // Path.Combine only builds the string, so that folder does not exist until a caller
            // creates it.
            return Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), fileName);
        }

        public static string CleanCompanyName(string companyName)
        {
            var formattedCompanyName = Config.EnglishCulture.TextInfo.ToTitleCase(companyName.ToLower());
            // Remove all characters that ARE NOT (a-z) or (0-9) or (_)
            return Regex.Replace(formattedCompanyName, "[^a-zA-Z0-9_]+", string.Empty, RegexOptions.Compiled);
        }

        public static string GetStaticDocsPath()
        {
            // Resolved from the assembly location on every call, without the cache that
            // GetApplicationFolder uses.
            return Path.Combine(Path.GetDirectoryName(typeof(ApplicationModule).Assembly.Location), "Static", "docs");
        }
    }
}
