/*
 * Configures the Nancy host. At construction it loads the module assemblies selected by a config
 * file into Config.LoadedModules. At startup it wires the Bus, one document store per module,
 * module initialization and delayed background jobs. On each request, the URL picks which module's
 * store opens a session; that session and the module's request dependencies go into the request
 * container, which is also installed as the Bus service locator. Before a request, non-local
 * callers are rejected unless the path is in some module's allowed list; after it, the locator is
 * released and the session is saved or discarded, then disposed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using Nancy;
using Nancy.Bootstrapper;
using Nancy.Conventions;
using Nancy.Diagnostics;
using Nancy.Json;
using Nancy.TinyIoc;
using Nancy.ViewEngines;
using RalmeVia.Config;
using RalmeVia.Data;
using RalmeVia.Licensing.CQRS.Sagas;
using RalmeVia.Logging;
using Raven.Client;
using Raven.Client.Document;
using RestSharp;
using simplyCQRS;
using simplyCQRS.ServiceLocators.Nancy.TinyIoC;
using RalmeVia.Utils.Serialization;
using TinyIoC = Nancy.TinyIoc.TinyIoCContainer;

namespace RalmeVia.Server.Core
{
	public class Bootstrapper : DefaultNancyBootstrapper
	{
		private byte[] _favicon;

		/// <summary>
		/// Loaded on first access and cached. If the embedded resource is missing it stays null and
		/// is looked up again on each access.
		/// </summary>
		protected override byte[] FavIcon { get { return _favicon ?? (_favicon = LoadFavIcon()); } }

		private long _requestCounter;

		private NLog.Logger _nlog = LogManager.GetLogger("Server");

		private string _bratalorServerUrl = "";

		public Bootstrapper()
		{
			try
			{
				// Runs in the constructor, so Config.LoadedModules already holds the loaded
				// modules when ApplicationStartup iterates it.
				LoadDynamicModules();

				JsonSettings.MaxJsonLength = 16777216; // 16 MB (Apparently the default is 8 MB).
			}
			catch (Exception ex)
			{
				_nlog.Error(ex);
				// Logged, then rethrown, so a failed module load still prevents the bootstrapper
				// from being created.
				throw;
			}
		}

		private byte[] LoadFavIcon()
		{
			using (var resourceStream = GetType().Assembly.GetManifestResourceStream("RalmeVia.Server.Core.Static.images.favicon.ico"))
			{
				if (resourceStream == null)
				{
					return null;
				}

				var faviconBytes = new byte[resourceStream.Length];
				resourceStream.Read(faviconBytes, 0, (int)resourceStream.Length);

				return faviconBytes;
			}
		}

		protected override void ApplicationStartup(TinyIoCContainer container, IPipelines pipelines)
		{
			base.ApplicationStartup(container, pipelines);
			DiagnosticsHook.Disable(pipelines);

			var documentStoreCollection = new DocumentStoreCollection();

			_nlog.Info("Initializing Bus.");
			// The locator is set only for startup and released at the end; each request installs
			// its own in ConfigureRequestContainer.
			Bus.Initialize(Context.Server, false);
			_nlog.Info("Done initializing Bus.");
			container.Register<IEventStore, LoggerEventStore>();
			Bus.SetServiceLocator(new NancyTinyIoCServiceLocator(container));
			Bus.AppendAssembly(typeof (SetInstallationDateSaga).Assembly);

			foreach (var module in Config.LoadedModules)
			{
				module.SetDependencies(container);

				Bus.AppendAssembly(module.GetType().Assembly);

				// Stores are only built here. The collection initializes them all together below,
				// and the container registers the collection after that.
				var documentStore = new DocumentStore { ConnectionStringName = "Raven", DefaultDatabase = module.Database };
				documentStoreCollection.Add(new DocumentStoreConfig
					                            {
						                            Config = module,
						                            Store = documentStore
					                            });
			}

			_nlog.Info("Initializing document store collection.");
			documentStoreCollection.Initialize();
			_nlog.Info("Done initializing document store collection.");

			container.Register(documentStoreCollection);

			var delay = 5;
			foreach (var loadedModule in Config.LoadedModules)
			{
				_nlog.Info("Initializing module {0}.", loadedModule.Name);
				// Each module runs licensing, config tables, then migrations in that order, after
				// every store has been initialized above.
				loadedModule.InitializeLicensing(container);
				loadedModule.SetConfigTables(container);
				loadedModule.RunMigrations(container);
				_nlog.Info("Done initializing module {0}.", loadedModule.Name);

				// Background jobs are started without being awaited: a replication check three
				// minutes after startup, and statistics gathering after ten minutes plus the
				// shared delay counter.
				Task.Factory.StartNew(async () =>
				                      {
					                      await TaskEx.Delay(TimeSpan.FromMinutes(3));
					                      loadedModule.CheckReplicationStatus();
				                      });
				Task.Factory.StartNew(async () =>
					                      {
						                      await TaskEx.Delay(TimeSpan.FromMinutes(10 + delay));
						                      _nlog.Info(string.Format("Gathering statistics for {0}.", loadedModule.Name));
						                      loadedModule.GatherStatistics(container);

						                      delay += 5;
					                      });
			}

			// Inserted first so every error is logged with method, site base, path and query. A
			// non-empty query gets a '?' prefix and an empty one adds nothing. Returning null
			// leaves the response to the rest of the error pipeline.
			pipelines.OnError.AddItemToStartOfPipeline((ctx, ex) =>
			{
				var query = string.IsNullOrWhiteSpace(ctx.Request.Url.Query) ? string.Empty : string.Format("?{0}", ctx.Request.Url.Query);
				_nlog.Error(string.Format("An error has ocurred while executing {0}: {1}{2}{3}", ctx.Request.Method, ctx.Request.Url.SiteBase, ctx.Request.Url.Path, query), ex);
				return null;
			});

			Bus.ReleaseServiceLocator();
		}

		private void LoadDynamicModules()
		{
			// Loads nothing, without error, when the assembly directory or its Modules folder
			// cannot be found.
			var assemblyLocation = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			if (assemblyLocation == null)
			{
				return;
			}

			var modulesPath = Path.Combine(assemblyLocation, "Modules");
			if (!Directory.Exists(modulesPath))
			{
				return;
			}

			var modulesToLoadConfigPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "RalmeVia", "ModulesToLoad.config");
			// The file holds comma-separated name fragments; entries are trimmed and blanks
			// dropped, so ' a, ,b ' yields a and b.
			var modulesToLoad = File.Exists(modulesToLoadConfigPath)
				                    ? File.ReadAllText(modulesToLoadConfigPath).Split(',').Select(s => s.Trim()).Where(s => s.Length > 0).ToList()
				                    : new List<string>();

			if (modulesToLoad.Count == 0)
			{
				// A missing or empty file falls back to loading only DLLs whose path contains
				// prpay.
				modulesToLoad.Add("prpay");
			}

			foreach (var module in Directory.EnumerateFiles(modulesPath, "RalmeVia.Module.*.dll", SearchOption.TopDirectoryOnly))
			{
				// Case-insensitive substring match against the full file path, so one fragment may
				// select several module DLLs.
				if (modulesToLoad.Exists(fragment => module.ToLowerInvariant().Contains(fragment.ToLowerInvariant())))
				{
					_nlog.Info("Loading module {0}.", module);
					var assemblyName = AssemblyName.GetAssemblyName(module);
					var moduleConfig = ModuleConfig.GetModuleConfig(AppDomain.CurrentDomain.Load(assemblyName));
					if (moduleConfig == null)
					{
						// A selected DLL without a ModuleConfig aborts loading; the constructor
						// logs this and rethrows it.
						throw new Exception(string.Format("Module {0} without ModuleConfig!", module));
					}

					Config.LoadedModules.Add(moduleConfig);
					_nlog.Info("Module {0} {1} loaded.", moduleConfig.Name, moduleConfig.Version);
				}
				else
				{
					_nlog.Info("Skipped module {0}.", module);
				}
			}

			// Rescans the app domain so Nancy discovers the types in the modules loaded above.
			AppDomainAssemblyTypeScanner.UpdateTypes();
		}

		protected override void ConfigureConventions(NancyConventions nancyConventions)
		{
			AddModuleStatics(nancyConventions);
			base.ConfigureConventions(nancyConventions);
		}

		private static void AddModuleStatics(NancyConventions nancyConventions)
		{
			var assemblies = AppDomain.CurrentDomain.GetAssemblies();

			foreach (var assembly in assemblies)
			{
				if (assembly.GetName().Name.Contains("RalmeVia.Module."))
				{
					var moduleConfig = ModuleConfig.GetModuleConfig(assembly);

					nancyConventions.StaticContentsConventions.Add(StaticContentConventionBuilder.AddDirectory("/static", "Static"));
					// Maps /{ModulePath}/static to Modules/{ModulePath}/Static; a ModulePath of
					// foo serves /foo/static.
					nancyConventions.StaticContentsConventions.Add(StaticContentConventionBuilder.AddDirectory("/" + moduleConfig.ModulePath + "/static", "Modules/" + moduleConfig.ModulePath + "/Static"));

					// Inserted at the front of the view conventions, so each later module assembly
					// pushes earlier ones back. The request's module path is cut to its first
					// segment only when it contains a second slash: '/foo/bar' becomes 'foo',
					// giving Modules/foo/views/foo/{ModuleName}/{viewName}.
					nancyConventions.ViewLocationConventions.Insert(0, (viewName, model, viewLocationContext) =>
					                                                   {
						                                                   var path = viewLocationContext.ModulePath;
						                                                   if (path.IndexOf("/") >= 0 && path.Substring(1).IndexOf("/") >= 0)
						                                                   {
							                                                   path = path.Substring(1).Substring(0, path.Substring(1).IndexOf("/"));
						                                                   }

						                                                   return String.Concat("Modules/", path, "/views/", path, "/", viewLocationContext.ModuleName, "/", viewName);
					                                                   });

					// Tried right after the one above, without the module-name segment:
					// Modules/foo/views/foo/{viewName}.
					nancyConventions.ViewLocationConventions.Insert(1, (viewName, model, viewLocationContext) =>
					                                                   {
						                                                   var path = viewLocationContext.ModulePath;
						                                                   if (path.IndexOf("/") >= 0 && path.Substring(1).IndexOf("/") >= 0)
						                                                   {
							                                                   path = path.Substring(1).Substring(0, path.Substring(1).IndexOf("/"));
						                                                   }

						                                                   return String.Concat("Modules/", path, "/views/", path, "/", viewName);
					                                                   });
				}
			}
		}

		protected override void ConfigureApplicationContainer(TinyIoCContainer container)
		{
			base.ConfigureApplicationContainer(container);
			// One ComputerIdentifier instance is shared across the whole application.
			container.Register<IComputerIdentifier, ComputerIdentifier>().AsSingleton();

			// The BrataLorUrl app setting wins when present; otherwise the built-in default
			// address is used.
			var brataLorServerUrl = System.Configuration.ConfigurationManager.AppSettings["BrataLorUrl"] ?? "https://cloud.vendor.example";
			_nlog.Info("Using `" + brataLorServerUrl + "` to contact BrataLorServer.");
			var restClient = new RestClient(brataLorServerUrl);
			// Responses with the application/json content type are read with JsonNetDeserializer.
			restClient.AddHandler("application/json", new JsonNetDeserializer());
			container.Register<IRestClient>(restClient);
		}

		protected override void ConfigureRequestContainer(TinyIoCContainer container, NancyContext context)
		{
			base.ConfigureRequestContainer(container, context);
			// Interlocked because request containers are configured concurrently.
			Interlocked.Increment(ref _requestCounter);

			container.Register<RalmeVia.Logging.ILogger, RalmeVia.Logging.Logger>();
			// The path is lowercased before the module is guessed, so store selection ignores URL
			// case.
			var storeConfig = GetStoreConfig(context.Request.Path.ToLower(), container);
			var session = storeConfig.Store.OpenSession();
			container.Register(session);

			storeConfig.Config.SetRequestDependencies(container);

			// Bus work in this request resolves from the request container until AfterRequest
			// releases it.
			Bus.SetServiceLocator(new NancyTinyIoCServiceLocator(container));
			// Stored under 'container' so code holding the context can reach the request
			// container.
			context.Items.Add("container", container);
		}

		private DocumentStoreConfig GetStoreConfig(string url, TinyIoC container)
		{
			var documentStoreCollection = container.Resolve<DocumentStoreCollection>();

			var module = GuessModule(url);

			return documentStoreCollection.GetDocumentStoreConfigByPath(module);
		}

		/// <summary>
		/// Takes the segment after the first 'api' segment, or else the first segment. For example,
		/// '/api/foo/items' gives 'foo', '/foo/home' gives 'foo', and '/' gives an empty string.
		/// </summary>
		private static string GuessModule(string url)
		{
			var split = url.Split('/');

			var module = string.Empty;
			var isApi = split.Contains("api");

			if (isApi)
			{
				for (var i = 0; i < split.Length; i++)
				{
					if (split[i] == "api")
					{
						module = split[i + 1];
						break;
					}
				}
			}
			else
			{
				module = split[1];
			}

			return module;
		}

		protected override void RequestStartup(TinyIoCContainer container, IPipelines pipelines, NancyContext context)
		{
			// On every request, before it is processed
			pipelines.BeforeRequest.AddItemToStartOfPipeline(ctx =>
			{
				// Local requests always pass. Remote ones pass only for paths listed exactly in
				// some module's AllowedUrls; any other path ends with 401.
				if (ctx.Request.IsLocal() || AllowUrl(ctx.Request.Url.Path))
				{
					return null;
				}

				return new Response { StatusCode = HttpStatusCode.Unauthorized };
			});

			// After a request has been processed
			pipelines.AfterRequest.AddItemToEndOfPipeline(ctx =>
			{
				// Released before committing, pairing with the locator set in
				// ConfigureRequestContainer.
				Bus.ReleaseServiceLocator();
				CommitChanges(ctx, container);
			});

			base.RequestStartup(container, pipelines, context);
		}

		private bool AllowUrl(string path)
		{
			foreach (var config in Config.LoadedModules)
			{
				// Exact, case-sensitive match; CoreConfig contributes /api/app/replication/client.
				if (config.AllowedUrls.Contains(path))
				{
					return true;
				}
			}

			return false;
		}

		private void CommitChanges(NancyContext ctx, TinyIoCContainer container)
		{
			var session = container.Resolve<IDocumentSession>();

			if (session == null)
			{
				return;
			}

			// Responses with status 203 or 400 discard pending changes; every other status saves
			// them.
			if (ctx.Response.StatusCode != HttpStatusCode.NonAuthoritativeInformation && ctx.Response.StatusCode != HttpStatusCode.BadRequest)
			{
				session.SaveChanges();
			}

			// Disposed whether or not changes were saved.
			session.
				Dispose();
		}

		/// <summary>
		/// Same logging as the OnError handler registered at startup.
		/// </summary>
		private Response ErrorPipeline(NancyContext ctx, Exception ex)
		{
			var query = string.IsNullOrWhiteSpace(ctx.Request.Url.Query) ? string.Empty : string.Format("?{0}", ctx.Request.Url.Query);
			_nlog.Error(string.Format("An error has ocurred while executing {0}: {1}{2}{3}", ctx.Request.Method, ctx.Request.Url.SiteBase, ctx.Request.Url.Path, query), ex);

			return null;
		}

		/// <summary>
		/// Same rule as the BeforeRequest hook added in RequestStartup.
		/// </summary>
		private Response BeforePipeline(NancyContext ctx)
		{
			if (ctx.Request.IsLocal() || AllowUrl(ctx.Request.Url.Path))
			{
				return null;
			}

			return new Response { StatusCode = HttpStatusCode.Unauthorized };
		}
	}
}
