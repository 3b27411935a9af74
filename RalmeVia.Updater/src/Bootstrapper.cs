/*
 * Sets up the Nancy web host. It raises the JSON length limit, registers an NLog logger named
 * "Updater" in the container, turns off the diagnostics dashboard and logs any exception thrown
 * while a request is handled.
 */
using Nancy;
using Nancy.Bootstrapper;
using Nancy.Diagnostics;
using Nancy.TinyIoc;
using NLog;

namespace RalmeVia.Updater
{
    public class Bootstrapper : DefaultNancyBootstrapper
    {
        public Bootstrapper()
        {
            // Sets the process-wide Nancy JSON length limit to 16,777,216 (16 × 1024 × 1024).
            Nancy.Json.JsonSettings.MaxJsonLength = 16777216;
        }

        protected override void ApplicationStartup(TinyIoCContainer container, IPipelines pipelines)
        {
            // Gets the logger that ConfigureApplicationContainer registered in this container.
            var logger = container.Resolve<ILogger>();

            DiagnosticsHook.Disable(pipelines);

            // The hook only logs the exception. Returning null leaves the error response to
            // Nancy's usual handling.
            pipelines.OnError += (ctx, ex) => {
                logger.Error(ex, "Error thrown while handling request");
                return null; // continue normally
            };
        }

        protected override void ConfigureApplicationContainer(TinyIoCContainer container)
        {
            var logger = LogManager.GetLogger("Updater");
            container.Register<ILogger>(logger);
        }
    }
}
