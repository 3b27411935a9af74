// PRPayLauncher.exe [locale en|es] [app | service prpay|raven start|stop|restart | update check | update download <url> | update install | browsers close]
// No argument opens the server's home page; an app path (e.g. prpay22) opens that app; `locale` alone only switches the language.
using System;
using System.Configuration;
using System.Linq;
using System.Threading.Tasks;
using Ether.Outcomes;
using NLog;
using RalmeVia.Launcher.ApiResponses;
using RalmeVia.Launcher.Commands;
using RalmeVia.Launcher.locales;

namespace RalmeVia.Launcher
{
    /// <summary>
    /// Parses the launcher's command line, runs one command and turns its result into a localized
    /// console line and an exit code: 0 for success, 1 for failure, 2 for usage.
    /// </summary>
    public class Program
    {
        /// <summary>
        /// Set at the start of Main, before anything can be printed; Print reads it for every
        /// label.
        /// </summary>
        private static LocaleManager _locale;

        public static async Task<int> Main(string[] args)
        {
            ILogger logger = LogManager.GetLogger("Launcher");
            // The server's port, used only on the launch path to open the browser and build the
            // printed URL.
            string prpayPort = ConfigurationManager.AppSettings["PRPayPort"];
            // Every command client talks to localhost on the updater's port read from the config
            // file.
            var restClientFactory = new RestClientFactory(ConfigurationManager.AppSettings["UpdaterPort"]);

            _locale = new LocaleManager(AvailableLocales.English);
            // Attached before any locale argument is read, so it prints the LocaleChanged label
            // whenever the manager raises the event.
            _locale.LocaleChanged += (sender, e) => Print("LocaleChanged");

            if (args.Length >= 2 && args[0] == "locale")
            {
                // Any code but "en" selects Spanish, e.g. "locale fr" switches to Spanish.
                _locale.ChangeLocale(args[1] == "en" ? AvailableLocales.English : AvailableLocales.Spanish);
                // Dropping the two locale tokens lets the rest parse as if they were never given:
                // "locale es update check" runs as "update check".
                args = args.Skip(2).ToArray();
                // With nothing after the locale, Main exits 0 without opening the home page.
                if (args.Length == 0)
                {
                    return 0;
                }
            }

            try
            {
                // No arguments become "", which reaches the default branch and opens the server's
                // home page.
                switch (args.Length > 0 ? args[0] : "")
                {
                    case "service":
                        return await RunServiceCommand(new ServiceControlCommands(logger, restClientFactory), args);
                    case "update":
                        return await RunUpdateCommand(new UpdaterCommands(restClientFactory, logger), args);
                    case "browsers":
                        // Any other form of "browsers" leaves the switch and prints usage with
                        // exit code 2.
                        if (args.Length == 2 && args[1] == "close")
                        {
                            return Report(await new AppCommands(restClientFactory, logger).CloseAllAlbeVexBrowsers(), "BrowsersClosed", "BrowsersCloseFailed");
                        }
                        break;
                    default:
                        // An unknown first word followed by more tokens is not taken as an app
                        // path, so it falls through to usage.
                        if (args.Length > 1)
                        {
                            break;
                        }

                        string app = args.Length > 0 ? args[0] : "";
                        // Launch errors are caught here, so they report AppOpenFailed and return 1
                        // without going through the outer logging catch.
                        try
                        {
                            new LaunchCommands(prpayPort, logger).LaunchAlbeVexBrowser(app);
                            Print("AppOpened", $"http://localhost:{prpayPort}/{app}");
                            return 0;
                        }
                        catch (Exception ex)
                        {
                            Print("AppOpenFailed", ex.Message);
                            return 1;
                        }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the service, update and browsers commands end here; they are
                // logged first, then shown as CommandFailed.
                logger.Error(ex, "Command failed.");
                Print("CommandFailed", ex.Message);
                return 1;
            }

            Print("Usage");
            return 2;
        }

        private static async Task<int> RunServiceCommand(ServiceControlCommands commands, string[] args)
        {
            // Needs exactly three tokens: "service", the service name and the action.
            if (args.Length != 3)
            {
                Print("Usage");
                return 2;
            }

            // args[1] is passed to the labels as {0}, so the message names the service as typed.
            bool prpay = args[1] == "prpay";
            if (!prpay && args[1] != "raven")
            {
                Print("Usage");
                return 2;
            }

            switch (args[2])
            {
                case "start":
                    return Report(prpay ? await commands.StartAlbeVex() : await commands.StartRaven(), "ServiceStarted", "ServiceStartFailed", args[1]);
                case "stop":
                    return Report(prpay ? await commands.StopAlbeVex() : await commands.StopRaven(), "ServiceStopped", "ServiceStopFailed", args[1]);
                case "restart":
                    return Report(prpay ? await commands.RestartAlbeVex() : await commands.RestartRaven(), "ServiceRestarted", "ServiceRestartFailed", args[1]);
            }

            Print("Usage");
            return 2;
        }

        private static async Task<int> RunUpdateCommand(UpdaterCommands commands, string[] args)
        {
            // Each update form needs its exact token count; e.g. "update check now" prints usage.
            if (args.Length == 2 && args[1] == "check")
            {
                IOutcome<UpdatePackage> outcome = await commands.CheckUpdate();
                if (outcome.Failure)
                {
                    // No success label is needed: on failure Report prints only failureLabel, with
                    // the joined messages as {0}.
                    return Report(outcome, null, "UpdateCheckFailed");
                }

                // A successful check prints one of two labels, chosen only by whether the status
                // is SameVersion.
                if (outcome.Value.Status == UpdateStatus.SameVersion)
                {
                    Print("UpdateSameVersion", outcome.Value.VersionFrom);
                }
                else
                {
                    Print("UpdateReady", outcome.Value.VersionFrom, outcome.Value.VersionTo, outcome.Value.UpdateUrl);
                }

                return 0;
            }

            if (args.Length == 3 && args[1] == "download")
            {
                return Report(await commands.DownloadUpdate(args[2]), "UpdateDownloaded", "UpdateDownloadFailed");
            }

            if (args.Length == 2 && args[1] == "install")
            {
                return Report(await commands.InstallUpdate(), "UpdateInstalled", "UpdateInstallFailed");
            }

            Print("Usage");
            return 2;
        }

        /// <summary>
        /// One console line per outcome: the success label, or the failure label with the outcome's
        /// messages as its last argument.
        /// </summary>
        private static int Report(IOutcome outcome, string successLabel, string failureLabel, params object[] args)
        {
            if (outcome.Success)
            {
                Print(successLabel, args);
                return 0;
            }

            // The messages are joined with spaces and appended after the caller's arguments. For
            // example, a failing "service prpay start" with messages ["a", "b"] gives {0} =
            // "prpay" and {1} = "a b". Null Messages gives an empty string.
            Print(failureLabel, args.Concat(new object[] { string.Join(" ", outcome.Messages ?? Enumerable.Empty<string>()) }).ToArray());
            return 1;
        }

        private static void Print(string labelId, params object[] args)
        {
            // A label missing from the locale falls back to its own id as the format string.
            Console.WriteLine(string.Format(_locale.GetString(labelId) ?? labelId, args));
        }
    }
}
