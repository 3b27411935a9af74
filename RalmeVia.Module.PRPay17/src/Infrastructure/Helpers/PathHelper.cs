/*
 * Builds the file-system locations the module uses: the folder holding the module's assembly, a
 * shared backup folder for forms, a randomized temporary path for one company's batch output, and
 * the folder of bundled static documents. Only the assembly folder is cached, and only the backup
 * folder is created on disk here.
 */
using RalmeVia.Module.PRPay17.Modules.Api;
using System;
using System.IO;
using System.Text.RegularExpressions;

namespace RalmeVia.Module.PRPay17.Infrastructure.Helpers
{
    public static class PathHelper
    {
        /// <summary>
        /// Filled on the first call to GetApplicationFolder and reused by every later call.
        /// </summary>
        private static string _applicationFolder;

        public static string GetApplicationFolder()
        {
            if (_applicationFolder == null)
                _applicationFolder = Path.GetDirectoryName(typeof(ApplicationModule).Assembly.Location);

            return _applicationFolder;
        }



        public static string GetFormsBackupDestinationPath()
        {
            var backupDestinationPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "RalmeVia", "Backups", "Forms");

            // Creating the folder when it is missing lets callers write into the returned path at
            // once; CreateDirectory also builds any missing parent folders.
            if (!Directory.Exists(backupDestinationPath))
            {
                Directory.CreateDirectory(backupDestinationPath);
            }
            return backupDestinationPath;
        }

        public static string GetTempPathForCompanyBatch(string companyName, string appYear, string form, string postFix = null)
        {
            var cleanName = CleanCompanyName(companyName);
            // Company 'acme co.', form 'W2', year 'Y' and postFix 'part' give 'AcmeCo_W2Y_part';
            // with a blank postFix both the underscore and the postFix are dropped, giving
            // 'AcmeCo_W2Y'.
            var appQuarter = string.Format("{0}_{1}{2}{3}{4}",cleanName, form,  appYear, string.IsNullOrWhiteSpace(postFix) ? string.Empty : "_", string.IsNullOrWhiteSpace(postFix) ? string.Empty : postFix);
            // GetRandomFileName adds a fresh random folder segment, so two calls for the same
            // company give different paths; nothing here creates that folder.
            return Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), appQuarter);
        }

        public static string CleanCompanyName(string companyName)
        {
            // Lowercases, title-cases with the English culture, then strips every run of
            // characters outside ASCII letters, digits and underscore, so 'acme co.' becomes
            // 'AcmeCo'; a null name fails at ToLower.
            return Regex.Replace(Config.EnglishCulture.TextInfo.ToTitleCase(companyName.ToLower()),
                                               @"[^a-zA-Z0-9_]+", string.Empty, RegexOptions.Compiled);
        }

        public static string GetStaticDocsPath()
        {
            return Path.Combine(Path.GetDirectoryName(typeof(ApplicationModule).Assembly.Location), "Static", "docs");
        }

        
    }
}
