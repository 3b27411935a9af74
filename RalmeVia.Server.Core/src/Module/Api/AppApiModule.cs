/*
 * Exposes the HTTP API under /api/app: an application summary with each loaded module's license
 * data, readme and backup downloads, server preferences, backup restore from an uploaded file,
 * RavenDB replication setup between machines, and audit logging. Backup, restore, license and
 * audit work is passed to the bus as sagas, queries or commands. Replication pairs two instances:
 * a client's POST /replication calls the server's POST /replication/client. Each side then records
 * the pairing in a Replication document and adds a replication destination pointing at the other
 * side's RavenDB. DELETE /replication and DELETE /replication/client undo the pairing in the same
 * order.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Collections.Generic;
using System.Configuration;
using RalmeVia.Server.Core.Models;
using Nancy;
using Nancy.ErrorHandling;
using Nancy.Responses;
using Nancy.Responses.Negotiation;
using RalmeVia.Config;
using RalmeVia.Server.Core.CQRS.Sagas;
using RalmeVia.Logging;
using simplyCQRS;
using NLog;
using RalmeVia.Server.Core.CQRS.Queries;
using RalmeVia.Utils.Helpers;
using RalmeVia.Server.Core.Data.Entities;
using Raven.Client;
using Raven.Client.Document;
using Raven.Abstractions.Replication;
using RalmeVia.Server.Core.CQRS.Commands;
using RalmeVia.Licensing.CQRS.Sagas;
using Nancy.ModelBinding;
using RalmeVia.Utils.Replication;
using RestSharp;
using Raven.Imports.Newtonsoft.Json;
using RalmeVia.Licensing.Data.Entities;
using System.Linq.Expressions;
using Nancy.Json;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Server.Core.Module.Api
{
    /// <summary>
    /// Every route is registered in the constructor as a lambda, so the helpers below run in the
    /// context of the current request's session.
    /// </summary>
    public class AppApiModule : NancyModule
    {
        /// <summary>
        /// Injected session on the default database; its DocumentStore is also used to open
        /// short-lived sessions on the "RalmeVia" database and on per-module databases.
        /// </summary>
        private IDocumentSession _session;
        /// <summary>
        /// Static because the static GetModules logs through it; each construction reassigns it to
        /// the same "Server" logger.
        /// </summary>
        private static NLog.Logger _logger;

        public AppApiModule(IDocumentSession documentSession)
            : base("/api/app")
        {
            _session = documentSession;
            _logger = LogManager.GetLogger("Server");

            // Builds the module list on every call, which runs one license saga per loaded module.
            Get["/"] = _ => {
                return new AppModel()
                {
                    Modules = GetModules()
                };
            };

            Get["/readme/{language}"] = _ => {
                // A language value of exactly "1" selects Readme.rtf and any other value selects
                // Readme_es.rtf. The file is read whole into memory from the assembly's folder, so
                // a missing file throws here.
                var language = (string)_.language == "1" ? "Readme.rtf" : "Readme_es.rtf";
                var stream = new MemoryStream(File.ReadAllBytes(Path.Combine(Path.GetDirectoryName(GetType().Assembly.Location), language)));

                var ret = new StreamResponse(
                    () => stream,
                    "application/rtf")
                    .AsAttachment(language);
                // The cookie is scoped to path "/" so that script on any page of the site can see
                // that the download response arrived.
                ret.Cookies.Add(new Nancy.Cookies.NancyCookie(
                    "fileDownload",
                    "true")
                {
                    Path = "/"
                });

                return ret;
            };

            Get["/preferences"] = _ =>
            {
                // Only the first ServerPreference is used; when none exists, a default with
                // UpdateEvery 60 is created.
                var pref = _session.Query<ServerPreference>().FirstOrDefault();

                if (pref == null)
                {
                    pref = new ServerPreference()
                    {
                        UpdateEvery = 60
                    };
                }

                // Store registers the loaded or default preference with the session. This route
                // itself does not call SaveChanges.
                _session.Store(pref);

                return Response.AsJson(pref);
            };

            Get["/location"] = _ =>
            {
                var ret = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

                return Response.AsText(ret)
                    .WithHeader("Access-Control-Allow-Origin", "file://");
            };

            Get["/backup/{application}"] = _ =>
            {
                // The route value is converted to a string so that it can be compared with module
                // names.
                var saga = new BackupSmugglerSaga()
                {
                    Application = _.application.ToString()
                };

                // Backup is only possible for a module that is currently loaded; otherwise no
                // response is built.
                var module = Config.LoadedModules.FirstOrDefault(m => m.Name == saga.Application);
                
                if (module == null)
                {
                    return null;
                }

                // The saga backs up the module's own database, not the default one.
                saga.Database = module.Database;

                // The saga produces the backup as a stream, and FileName is read only after
                // Execute has run it.
                var stream = Bus.Execute<Stream>(saga);

                var ret = new StreamResponse(
                    () => stream,
                    "application/backup")
                    .AsAttachment(saga.FileName);
                ret.Cookies.Add(new Nancy.Cookies.NancyCookie(
                    "fileDownload",
                    "true")
                {
                    Path = "/"
                });

                return ret;
            };

            Get["/backupinfo/{application}"] = _ =>
            {
                string application = _.application.ToString();

                // When no Backup record exists for the application, a new one carrying only the
                // application name is returned, so the client always receives an object.
                return Response.AsJson(Bus.Query<Backup>(new BackupByApplicationQuery()
                {
                    Application = application
                }) ?? new Backup() { Application = application }, HttpStatusCode.OK);
            };

            Post["/restore/{application}"] = _ =>
            {
                // Every validation failure below still answers 200 with IsValid false, so the
                // client must check IsValid rather than the status code.
                if (!Request.Files.Any())
                {
                    return Response.AsJson(new
                    {
                        IsValid = false,
                        Message = "Please select the backup file before proceeding."
                    }, HttpStatusCode.OK);
                }

                var fileResponse = Request.Files.FirstOrDefault();

                // The file name check is case-sensitive, so a name ending in ".BACKUP" is
                // rejected.
                if (fileResponse == null || 
                    !fileResponse.Name.EndsWith(".backup") || 
                    fileResponse.Value == null)
                {
                    return Response.AsJson(new
                    {
                        IsValid = false,
                        Message = "This doesn't seem to be a PRPay backup file."
                    }, HttpStatusCode.OK);
                }

                // The upload's year is checked against the application from the route before
                // anything is restored.
                var isValidBackupAppVersion = RavenDBRestoreHelper.IsValidBackupApplicationYear(
                    fileResponse.Value,
                    _.application.ToString());

                GC.Collect();

                if (!isValidBackupAppVersion)
                {
                    // The Spanish text is chosen only when a "language" cookie equals exactly
                    // "Spanish"; any other value, or no cookie, gives the English text.
                    string errorMessage = Request.Cookies.ContainsKey("language") && Request.Cookies["language"] == "Spanish" ?
                        string.Format(
                            "Esto es un resguardo de otra versión. Usted no puede restaurar un resguardo de versiones posteriores a {0}. " +
                                "Debe realizar una Importación de Datos de su resguardo de la versión del año anterior.",
                            _.application.ToString()) :
                        string.Format(
                            "This is a backup from another version. You can’t restore a backup from other version in {0}. " +
                                "You should make an Import with a prior version back up.",
                            _.application.ToString());

                    // The uploaded stream is closed on every exit path of this route, including
                    // this early rejection.
                    fileResponse.Value.Close();

                    return Response.AsJson(new
                    {
                        IsValid = false,
                        Message = errorMessage,
                        ResultText = errorMessage
                    }, HttpStatusCode.OK);
                }

                // Rewound so the restore saga reads the upload from the beginning, however far the
                // year check advanced it.
                fileResponse.Value.Position = 0;

                var saga = new RestoreSmugglerSaga()
                {
                    Application = _.application.ToString(),
                    File = fileResponse.Value,
                    Filename = fileResponse.Name
                };

                // A failed restore is reported as IsValid false, with the exception included in
                // the JSON body.
                try
                {
                    Bus.Execute(saga);
                }
                catch (Exception ex)
                {
                    fileResponse.Value.Close();

                    return Response.AsJson(new
                    {
                        IsValid = false,
                        Message = "An internal error ocurred while attempting to restore the database. " +
                                    "This may be caused by a corrupt or invalid backup file. Please make sure that you " +
                                    "are restoring a valid PRPay backup file.",
                        Ex = ex
                    }, HttpStatusCode.OK);
                }

                fileResponse.Value.Close();

                return Response.AsJson(new
                {
                    IsValid = true
                }, HttpStatusCode.OK);
            };

            // Makes this machine a replication client of the server at the given IP address and
            // port. The pairing state lives in the "RalmeVia" database.
            Post["/replication"] = o =>
            {
                var model = this.Bind<ReplicationAddModel>();

                using (var session = _session.Advanced.DocumentStore.OpenSession("RalmeVia"))
                {
                    // One Replication document per DBName; when none is stored, a new unsaved one
                    // is used for the checks.
                    var replication = session.Query<Replication>().FirstOrDefault(r => r.DBName == model.DBName) ??
                        new Replication() { DBName = model.DBName };

                    // A machine has either one server or a list of clients, never both, and it
                    // cannot take a second server.
                    if (replication.Server != null)
                    {
                        return Response.BadRequestAsJson("This machine already has a configured server.");
                    }
                    if (replication.Clients.Count > 0)
                    {
                        return Response.BadRequestAsJson("This machine is acting as server.");
                    }

                    // The remote instance is addressed by plain HTTP on the host and port supplied
                    // by the caller.
                    var client = new RestClient(string.Format("http://{0}:{1}/", model.IPAddress, model.Port));
                    var request = new RestRequest("/api/app/replication/client", Method.POST)
                        {
                            RequestFormat = DataFormat.Json
                        };

                    // Sends this machine's database name and RavenDB URL so the server can add a
                    // destination back to it.
                    request.AddBody(new ReplicationClientModel()
                        {
                            DBName = model.DBName,
                            RavenDBServer = model.RavenDBServer
                        });

                    try
                    {
                        var response = client.Execute(request);

                        if (response.StatusCode != System.Net.HttpStatusCode.OK)
                        {
                            // An error body is expected to be a JSON array whose first element is
                            // the message. A body of any other shape makes the cast throw, and the
                            // outer catch returns that exception's message. A transport error in
                            // ErrorMessage takes precedence over the body.
                            var jsonExceptionMessage = string.IsNullOrEmpty(response.Content)
                                ? string.Empty
                                : ((object[])new JavaScriptSerializer().DeserializeObject(response.Content))[0].ToString();

                            var errorMessage = string.IsNullOrEmpty(response.ErrorMessage)
                                ? jsonExceptionMessage
                                : response.ErrorMessage;

                            return Response.BadRequestAsJson(errorMessage);
                        }

                        // On success the server answers with its own DBName and its RavenDB URL,
                        // with the host name filled in.
                        var addedModel = JsonConvert.DeserializeObject<ReplicationClientModel>(response.Content);

                        // The Replication record is saved before the destination is added, so if
                        // AddReplicationDocument throws, the record still names the server.
                        replication.Server = client.BaseUrl.AbsoluteUri;
                        session.Store(replication);
                        session.SaveChanges();

                        // Adds the server's RavenDB as a destination in the local database named
                        // DBName, without transitive forwarding.
                        AddReplicationDocument(addedModel.RavenDBServer, addedModel.DBName);
                    }
                    catch (System.Exception ex)
                    {
                        return Response.BadRequestAsJson(ex.Message);
                    }
                }

                // Returns this machine's RavenDB URL from the connection string, with localhost
                // replaced by the machine name.
                return Response.AsJson(new
                    {
                        RavenDBUrl = GetRavenDbUrl()
                    }, HttpStatusCode.OK);
            };

            // Server side of the pairing. It reads and writes Replication through the injected
            // session, whereas the client side uses the "RalmeVia" database.
            Post["/replication/client"] = o =>
                {
                    var model = this.Bind<ReplicationClientModel>();
                    var currentReplication = _session.Query<Replication>().FirstOrDefault(r => r.DBName == model.DBName) ??
                        new Replication() { DBName = model.DBName };

                    // A client URL already in the list is skipped, so repeating the call adds
                    // neither a duplicate entry nor a second destination.
                    if (currentReplication.Clients.FirstOrDefault(x => x == model.RavenDBServer) == null)
                    {
                        currentReplication.Clients.Add(model.RavenDBServer);

                        _session.Store(currentReplication);
                        _session.SaveChanges();

                        // isServer true sets transitive replication to Replicate, so documents
                        // this server receives from one client are passed on to the other clients.
                        AddReplicationDocument(
                            ravenServerUrl: model.RavenDBServer,
                            database: model.DBName,
                            isServer: true);
                    }

                    return Response.AsJson(new ReplicationClientModel()
                    {
                        DBName = model.DBName,
                        RavenDBServer = _session.Advanced.DocumentStore.Url.Replace("localhost", Environment.MachineName)
                    }, HttpStatusCode.OK);
                };

            // Client side of unpairing. It asks the recorded server to drop this client, then
            // clears the local link.
            Delete["/replication"] = o =>
            {
                var model = this.Bind<ReplicationDeleteModel>();
                var replication = _session.Query<Replication>().FirstOrDefault(r => r.DBName == model.DBName);
                var serverClient = new RestClient(replication.Server);
                var request = new RestRequest("/api/app/replication/client", Method.DELETE);

                // AddObject sends the model's properties as request parameters rather than as a
                // JSON body. localhost is replaced so the value matches the URL the server stored
                // at pairing time.
                request.AddObject(new ReplicationClientModel()
                {
                    DBName = model.DBName,
                    RavenDBServer = model.RavenDBServer.Replace("localhost", Environment.MachineName)
                });

                try
                {
                    var response = serverClient.Execute(request);

                    if (response.StatusCode != System.Net.HttpStatusCode.OK)
                    {
                        // Here the raw response body is used as the message, or a fixed text when
                        // the body is empty.
                        var errorMsg = response.Content;

                        if (string.IsNullOrEmpty(errorMsg))
                        {
                            errorMsg = "The server is unavailable. ";
                        }

                        return Response.BadRequestAsJson(errorMsg);
                    }

                    // The server replies with its own URL and DBName, and these identify the
                    // destination to remove locally.
                    var deleteModel = JsonConvert.DeserializeObject<ReplicationClientModel>(response.Content);

                    replication.Server = null;

                    _session.Store(replication);
                    _session.SaveChanges();

                    RemoveReplicationDocument(
                        url: deleteModel.RavenDBServer,
                        database: deleteModel.DBName);
                }
                catch (System.Exception ex)
                {
                    return Response.BadRequestAsJson(ex.Message);
                }

                return Response.AsJson(string.Empty, HttpStatusCode.OK);
            };

            // Server side of unpairing. It removes every list entry equal to the client URL and
            // that client's destination.
            Delete["/replication/client"] = o =>
                {
                    var model = this.Bind<ReplicationClientModel>();

                    using (var session = _session.Advanced.DocumentStore.OpenSession("RalmeVia"))
                    {
                        var replication = session.Query<Replication>().FirstOrDefault(r => r.DBName == model.DBName);

                        // When no Replication document exists for DBName, nothing is changed, but
                        // the same 200 response is still returned.
                        if (replication != null)
                        {
                            replication.Clients = replication.Clients.Where(c => c != model.RavenDBServer).ToList();

                            session.Store(replication);
                            session.SaveChanges();

                            RemoveReplicationDocument(
                                url: model.RavenDBServer,
                                database: model.DBName);

                            return Response.AsJson(new ReplicationClientModel()
                                {
                                    DBName = model.DBName,
                                    RavenDBServer = _session.Advanced.DocumentStore.Url.Replace("localhost", Environment.MachineName)
                                }, HttpStatusCode.OK);
                        }
                    }

                    return Response.AsJson(new ReplicationClientModel()
                    {
                        DBName = model.DBName,
                        RavenDBServer = _session.Advanced.DocumentStore.Url.Replace("localhost", Environment.MachineName)
                    }, HttpStatusCode.OK);
                };

            // Reports the stored pairing for a module, or an empty one, together with this host's
            // name and port. Nothing is saved.
            Get["/replication/{module}"] = o =>
                {
                    using (var session = _session.Advanced.DocumentStore.OpenSession("RalmeVia"))
                    {
                        string moduleName = o.module.ToString();
                        var replication = session.Query<Replication>().FirstOrDefault(r => r.DBName == moduleName);
               
                        if (replication == null)
                        {
                            replication = new Replication()
                            {
                                DBName = moduleName
                            };
                        }

                        // The "port" app setting must exist; if the key is missing, ToString
                        // throws.
                        replication.CurrentPort = ConfigurationManager.AppSettings["port"].ToString();
                        replication.CurrentHostname = Environment.MachineName;

                        return Response.AsJson(replication, HttpStatusCode.OK);
                    }
                };

            // Nancy scores a literal segment above a capture, so this path is matched here rather
            // than by /replication/{module}.
            Get["/replication/ravenDbUrl"] = o =>
                {
                    return Response.AsJson(new { RavenDBUrl = GetRavenDbUrl() }, HttpStatusCode.OK);
                };

            // The application segment is optional and defaults to an empty string; the message is
            // taken from the query string.
            Post["/audit/{application?}"] = o =>
                {
                    try
                    {
                        var message = this.Request.Query["message"];
                        var command = new AuditCommand()
                        {
                            Application = o.application ?? string.Empty,
                            Message = message
                        };

                        Bus.Send(command);
                    }
                    catch (Exception ex)
                    {
                        // Failures are only logged, and the caller always receives Result "Ok".
                        _logger.Error(string.Format(
                            "Error trying to handle audit route. Message: {0}; App: {1}.", 
                            this.Request.Query["message"],
                            o.application));
                        _logger.Error(ex);                        
                    }

                    return Response.AsJson(new { Result = "Ok" }, HttpStatusCode.OK);
                };
        }

        private string GetRavenDbUrl()
        {
            return ConfigurationManager.ConnectionStrings["Raven"].ConnectionString
                .Replace("Url=", string.Empty)
                .Replace("localhost", Environment.MachineName);
        }

        /// <summary>
        /// Removes, from the given database's replication destinations document, every destination
        /// whose Url and Database both match.
        /// </summary>
        private void RemoveReplicationDocument(string url, string database)
        {
            using (var session = _session.Advanced.DocumentStore.OpenSession(database))
            {

                // This fixed document id is where RavenDB keeps a database's replication
                // destinations.
                var replicationDoc = session.Load<ReplicationDocument>("Raven/Replication/Destinations");
                
                // A database without the document has no destinations to remove.
                if (replicationDoc == null)
                {
                    return;
                }

                // The matches are copied with ToList first, so that the Destinations list is not
                // changed while it is being enumerated.
                replicationDoc.Destinations
                    .Where(d => d.Url == url && d.Database == database)
                    .ToList()
                    .ForEach(x => replicationDoc.Destinations.Remove(x));
                session.Store(replicationDoc);

                session.SaveChanges();
            }
        }

        /// <summary>
        /// Adds a destination to the given database's replication document, creating the document
        /// if needed. A URL and database pair already present is left as it is.
        /// </summary>
        private void AddReplicationDocument(string ravenServerUrl, string database, bool isServer = false)
        {
            using (var session = _session.Advanced.DocumentStore.OpenSession(database))
            {
                var replicationDoc = session.Load<ReplicationDocument>("Raven/Replication/Destinations") ??
                    new ReplicationDocument();

                if (replicationDoc.Destinations.Any(d => d.Url == ravenServerUrl && d.Database == database))
                {
                    return;
                }
                
                // IgnoredClient true and Disabled false mark the destination as active. The
                // transitive option is Replicate only on the server side; a client sends only its
                // own changes.
                replicationDoc.Destinations.Add(
                    new ReplicationDestination()
                    {
                        Database = database,
                        Url = ravenServerUrl,
                        IgnoredClient = true,
                        Disabled = false,
                        TransitiveReplicationBehavior = isServer ?
                            TransitiveReplicationOptions.Replicate :
                            TransitiveReplicationOptions.None
                    });

                session.Store(replicationDoc);
                session.SaveChanges();
            }
        }

        /// <summary>
        /// Builds one ModuleModel for each loaded module with a non-empty name, combining module
        /// settings with license data fetched through the bus.
        /// </summary>
        private static List<ModuleModel> GetModules()
        {
            var list = new List<ModuleModel>();
            
            foreach (var module in Config.LoadedModules.Where(x => !string.IsNullOrEmpty(x.Name)))
            {
                var license = Bus.Execute<License>(new LicenseByApplicationSaga
                {
                    Application = module.Name
                });

                // UpdateType comes from the first license service entry that starts with
                // "updatetype:", with the prefix removed; for example, "updatetype:X" gives "X".
                // It is null when there are no services or no such entry.
                var updateValue = license.ApplicationData.LicensedData.Services?
                    .FirstOrDefault(x => x.StartsWith("updatetype:"))?.Replace("updatetype:", string.Empty);

                // Logs the whole license as JSON at debug level.
                _logger.Debug(string.Format("License details for {0}:\n{1}", module.Name, JsonConvert.SerializeObject(license)));
                _logger.Debug(string.Format("This is what's being assigned to UpdateType: {0}", updateValue ?? "null"));

                list.Add(new ModuleModel()
                {
                    Category = module.ProductCategory,
                    Module = module.Name,
                    Version = module.Version.Substring(0, module.Version.LastIndexOf(".", StringComparison.Ordinal)),
                    Path = module.ModulePath,
                    LicenseKey = license.ApplicationData.LicensedData.Key,
                    Year = module.SuiteYear.ToString(),
                    UpdateType = updateValue
                });
            }

            return list;
        }
    }
}
