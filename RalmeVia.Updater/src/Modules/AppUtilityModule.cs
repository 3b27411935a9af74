/*
 * Exposes POST /app/killbrowsers, which runs AppUtilityProcesses.CloseAllPRPayBrowsers and returns
 * its result as JSON.
 */
using Ether.Outcomes;
using Nancy;
using NLog;
using RalmeVia.Updater.Processes;

namespace RalmeVia.Updater.Modules
{
    public class AppUtilityModule : NancyModule
    {
        public AppUtilityModule(ILogger logger, AppUtilityProcesses runningAppProcesses) : base("/app")
        {
            Post["/killbrowsers"] = _ => Response.AsJson(runningAppProcesses.CloseAllPRPayBrowsers());
        }
    }
}
