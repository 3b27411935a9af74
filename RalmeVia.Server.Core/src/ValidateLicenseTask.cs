/*
 * Runs a license validation saga for each named loaded module through the simplyCQRS bus. The
 * constructor builds a private TinyIoC container holding a RavenDB document store, logging
 * services and a REST client for the licensing cloud. Do lends that container to the static Bus as
 * its service locator for the run, then releases it and resets the shared Validate event. An
 * exception from a saga skips both of those last steps.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Threading;
using Nancy.TinyIoc;
using RalmeVia.Config;
using RalmeVia.Data;
using RalmeVia.Licensing.CQRS.Sagas;
using RalmeVia.Logging;
using RalmeVia.Utils.Serialization;
using Raven.Client.Document;
using RestSharp;
using RestSharp.Deserializers;
using simplyCQRS;
using simplyCQRS.ServiceLocators.Nancy.TinyIoC;

namespace RalmeVia.Server.Core
{
    public class ValidateLicenseTask
    {
        /// <summary>
        /// Static, so the event is shared process-wide; this class only ever resets it to
        /// non-signaled.
        /// </summary>
        public static ManualResetEvent Validate = new ManualResetEvent(false);
        private readonly TinyIoCContainer _container;

        #region Ctor

        public ValidateLicenseTask()
        {
            _container = new TinyIoCContainer();

            #region Database

            var docStore = new DocumentStore
            {
                ConnectionStringName = "Raven",
                DefaultDatabase = new Db().Database
            };

            // The store is initialized before it is handed to the container for later use.
            docStore.Initialize();

            var storeCollection = new DocumentStoreCollection
            {
                new DocumentStoreConfig
                {
                    Config = new CoreConfig(),
                    Store = docStore
                }
            };

            _container.Register(storeCollection);

            #endregion

            #region Logging

            // Logger setup
            _container.Register<IComputerIdentifier, ComputerIdentifier>();
            _container.Register<ILogger, Logger>();

            #endregion

            #region Rest Client

            // The default cloud address is used when the BrataLorUrl setting is missing.
            var client = new RestClient(ConfigurationManager.AppSettings["BrataLorUrl"] ?? "https://cloud.norrara.example");
            // JSON responses are read with this Json.NET-based deserializer instead of RestSharp's
            // default.
            client.AddHandler("application/json", new JsonNetDeserializer());

            // The cast registers the instance under IRestClient, so services resolving that
            // interface get this configured client.
            _container.Register((IRestClient)client);

            #endregion
        }

        #endregion

        #region Public Methods

        public void Do()
        {
            // Bus is static, so this locator applies globally until released below.
            Bus.SetServiceLocator(new NancyTinyIoCServiceLocator(_container));

            // Modules with a null or empty name are skipped.
            foreach (var module in Config.LoadedModules.Where(l => !String.IsNullOrEmpty(l.Name)))
            {
                // Language is fixed to "en" for every module.
                Bus.Execute(new ValidateLicenseSaga
                {
                    Application = module.Name,
                    ProductCode = module.ProductCode,
                    Language = "en"
                });
            }

            Bus.ReleaseServiceLocator();

            Validate.Reset();
        }

        #endregion
    }
}
