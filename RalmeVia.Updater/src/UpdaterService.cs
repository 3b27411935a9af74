/*
 * Windows service that hosts the Nancy web application on localhost, at the port given by the
 * "port" app setting. Up creates and starts the host, and Down stops and disposes it. The service
 * start, stop and shutdown callbacks route to these two, and Program's console mode calls them
 * directly.
 */
using System;
using System.Configuration;
using System.ServiceProcess;
using Nancy.Hosting.Self;
using NLog;

namespace RalmeVia.Updater
{
    public class UpdaterService : ServiceBase
    {
        private NancyHost _host;
        private ILogger _logger = LogManager.GetLogger("Updater");

        public void Up()
        {
            string uri = $"http://localhost:{ConfigurationManager.AppSettings["port"]}";

            _logger.Info($"Attempting to start PRPay Update Service ({uri}).");

            _host = new NancyHost(
                new HostConfiguration
                {
                    UrlReservations = new UrlReservations { CreateAutomatically = false }
                },
                new Uri(uri));

            _host.Start();

            _logger.Info("PRPay Update Service is now running.");
        }

        public void Down()
        {
            _logger.Info("Attempting to stop PRPay Update Service.");

            // The null checks let Down run even if Up never ran or Down already ran, since _host
            // is cleared below.
            _host?.Stop();
            _host?.Dispose();
            _host = null;

            _logger.Info("PRPay Update Service has stopped.");
        }

        protected override void OnStart(string[] args)
        {
            Up();
            base.OnStart(args);
        }

        protected override void OnStop()
        {
            Down();
            base.OnStop();
        }

        protected override void OnShutdown()
        {
            _logger.Info("Shutdown signal received from OS.");
            Down();
            base.OnShutdown();
        }
    }
}
