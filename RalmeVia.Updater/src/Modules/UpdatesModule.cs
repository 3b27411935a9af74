/*
 * Defines the /update routes. POST /check returns the CheckForUpdates result, POST /download binds
 * a DownloadModel and awaits the download, and POST /install runs the install. Both long
 * operations report progress into static fields, which GET /downloadProgress and GET
 * /installProgress return for polling. Because the fields are static, a poll served by any module
 * instance sees values written during another request. The download route is registered as async,
 * so its handler answers only after the download completes.
 */
using System;
using Ether.Outcomes;
using Nancy;
using Nancy.ModelBinding;
using NLog;
using RalmeVia.Updater.Processes;
using RalmeVia.Updater.RequestModels;

namespace RalmeVia.Updater.Modules
{
    /// <summary>
    /// Provides RESTful interface for interactions between RalmeVia server components
    /// and the RalmeVia updater module.
    /// 
    /// This module uses a singleton pattern to make life a bit easier.
    /// 
    /// https://stackoverflow.com/questions/5122256/is-it-a-bad-practice-to-use-static-variables-to-manage-progress
    /// </summary>
    public class UpdatesModule : NancyModule
    {
        private static int _lastDownloadProgress;
        private static int _lastInstallProgress;
        private readonly ILogger _logger;

        public UpdatesModule(CheckUpdatesProcess checkUpdateProcess, DownloadUpdateProcess downloadUpdateProcess, InstallUpdateProcess installUpdateProcess, ILogger logger) : base("/update")
        {
            Post["/check"] = _ =>
            {
                var notice = checkUpdateProcess.CheckForUpdates();
                return Response.AsJson(notice);
            };

            Post["/download", true] = async (_, __) =>
            {
                var model = this.Bind<DownloadModel>();
                var reporter = new Progress<int>(value => { _lastDownloadProgress = value; });

                _logger.Debug("Resetting download progress to 0.");
                // Reset before starting so a poll does not show the previous download's final
                // value.
                _lastDownloadProgress = 0;
                _logger.Debug("Waiting for download to complete.");
                var res = await downloadUpdateProcess.DownloadUpdate(model.DownloadUrl, reporter);
                _logger.Debug("Download complete.");

                return Response.AsJson(res);
            };

            Get["/downloadProgress"] = _ => Response.AsJson(new { progress = _lastDownloadProgress });

            Post["/install"] = _ =>
            {
                var reporter = new Progress<int>(value => { _lastInstallProgress = value; });
                var outcome = installUpdateProcess.InstallUpdate(reporter);
                return Response.AsJson(outcome);
            };

            Get["/installProgress"] = _ => Response.AsJson(new { progress = _lastInstallProgress });

            // Set after the routes; the handlers read it only when a request runs.
            _logger = logger;
        }
    }
}
