/*
 * Releases stored licenses for a comma-separated list of application names. Each name is looked up
 * as a value under a fixed key in HKLM, and a non-blank value is posted as the form field
 * licenseBlob to a licensing endpoint. Failures are collected per name, so one failing name does
 * not stop the rest, and they are thrown together as one exception at the end.
 */
using Microsoft.Win32;
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Text;

namespace RalmeVia.CustomActions
{
    public static class UninstallLicense
    {
        public static void Do(string applications)
        {
            // Empty entries are dropped, so "a,,b" gives two names; a null argument throws here,
            // before any per-name error collection.
            var uninstallApps = applications.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();

            var errorBuilder = new StringBuilder();
            foreach (var uninstallApp in uninstallApps)
            {
                try
                {
                    var localMachine = Registry.LocalMachine;
                    var softwareKey = localMachine.OpenSubKey("Software\\NorraRa Suite", writable: false);
                    // A missing key, or a missing or blank value, skips the name without recording
                    // an error.
                    if (softwareKey == null)
                    {
                        continue;
                    }

                    var licenseBlob = softwareKey.GetValue(uninstallApp);
                    if (licenseBlob == null || string.IsNullOrWhiteSpace(licenseBlob.ToString()))
                    {
                        continue;
                    }

                    using (var client = new WebClient())
                    {
                        var licensedata = new NameValueCollection();
                        licensedata.Add("licenseBlob", licenseBlob.ToString());
                        client.UploadValues("https://licensing.example/api/v1/license/uninstallBlob", "POST", licensedata);
                    }
                }
                catch (Exception ex)
                {
                    errorBuilder.AppendLine(string.Format("Error while uninstalling license for {0}. Error message is: {1}", uninstallApp, ex.Message));
                }
            }

            if (errorBuilder.Length > 0)
            {
                throw new Exception(errorBuilder.ToString());
            }
        }
    }
}
