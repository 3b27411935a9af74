/*
 * Starts browser windows that show pages of the launcher's local web app. The constructor fixes
 * the path of a bundled browser under the common application data folder. LaunchAlbeVexBrowser
 * prefers a Chrome install that GetChromePath finds in the registry, but only when the
 * UseChromeIfAvailable setting allows it, and otherwise uses the bundled browser. A failed launch
 * passes through a chain of retries, and the error is rethrown to the caller once the chain runs
 * out. LaunchDefaultBrowser hands a URL straight to Process.Start.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using NLog;
using System.Diagnostics;
using Microsoft.Win32;
using RalmeVia.Launcher.Properties;

namespace RalmeVia.Launcher.Commands
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public class LaunchCommands
    {
        private readonly string _port;
        private readonly ILogger _logger;
        private readonly string _albevexBrowserPath;

        public LaunchCommands(string port, ILogger logger)
        {
            _port = port;
            _logger = logger;

            // This fixed location is the fallback whenever Chrome is not found or Chrome cannot be
            // started.
            _albevexBrowserPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Chromium\\App\\Chromium\\32\\prpaybrowser.exe");
        }

        public void LaunchAlbeVexBrowser(string app)
        {
            string chromePath = GetChromePath();
            string filePath = chromePath ?? _albevexBrowserPath;

            ProcessStartInfo processInfo = new ProcessStartInfo();
            processInfo.Arguments = $" --disable-popup-blocking --allow-no-sandbox-job --disable-hang-monitor --no-first-run --bwsi --no-gpu --app=http://localhost:{_port}/{app}";
            processInfo.FileName = filePath;
            processInfo.WindowStyle = ProcessWindowStyle.Maximized;

            // Retry chain: first try with the info's default UseShellExecute, then with shell
            // execution off, and, only when Chrome was the target, once more with the bundled
            // browser and shell execution on.
            try
            {
                Process.Start(processInfo);
            }
            catch (Exception ex)
            {
                string whichChrome = chromePath != null ? "Chrome" : "AlbeVexBrowser";
                _logger.Warn(ex, $"Exception thrown while trying to launch {whichChrome}. The execution path is `{filePath}`. Attempting to launch without ShellExecute.");

                try
                {
                    processInfo.UseShellExecute = false;
                    Process.Start(processInfo);
                }
                catch (Exception ex1)
                {
                    // Comparing the label is the same test as chromePath != null.
                    if (whichChrome == "Chrome")
                    {
                        try
                        {
                            processInfo.FileName = _albevexBrowserPath;
                            processInfo.UseShellExecute = true;

                            Process.Start(processInfo);
                        }
                        catch (Exception ex2)
                        {
                            _logger.Fatal(ex2, "Exception thrown again after trying to launch the default browser. Something is wrong here. Giving up.");

                            // This rethrows ex2, the exception from the bundled-browser attempt,
                            // to the caller.
                            throw;
                        }
                    }
                    else
                    {
                        // There is no further fallback when the bundled browser itself failed, so
                        // ex1 goes to the caller.
                        _logger.Fatal(ex1, "Exception thrown again after trying to launch without ShellExecute. Giving up.");

                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// this is used to launch an externally hosted site in the default browser
        /// </summary>
        public void LaunchDefaultBrowser(string url)
        {
            Process.Start(url);
        }

        private string GetChromePath()
        {
            // Returning null sends the launch straight to the bundled browser.
            if(!Settings.Default.UseChromeIfAvailable)
            {
                return null;
            }

            try
            {
                // {0} takes the hive name. The per-user App Paths key is read before the
                // machine-wide one, and the empty value name reads the key's default value.
                string regPath = @"{0}\Software\Microsoft\Windows\CurrentVersion\App Paths\chrome.exe";

                // Because the default is null, a missing key and a missing value both give null,
                // so one null check covers either case.
                object chromePath = Registry.GetValue(string.Format(regPath, "HKEY_CURRENT_USER"), "", null);
                if (chromePath != null) return chromePath.ToString();

                chromePath = Registry.GetValue(string.Format(regPath, "HKEY_LOCAL_MACHINE"), "", null);

                return chromePath != null
                    ? chromePath.ToString()
                    : null;
            }
            catch (Exception ex)
            {
                // Any registry error, such as denied access, is treated the same as Chrome not
                // being installed.
                _logger.Warn(ex, "An exception ocurred while attempting to detect Chrome. Assuming not installed and returning null.");

                return null;
            }
        }

    }
}
