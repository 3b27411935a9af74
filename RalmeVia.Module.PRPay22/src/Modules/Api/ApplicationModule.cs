/*
 * Serves an HTTP API, rooted at the configured application route, for the single application
 * record, its licensing and its help documents in English or Spanish. The root GET and PUT
 * handlers read and write the record through the injected RavenDB session. Creation, license work
 * and the lookups used by the other routes go through Bus as sagas and queries. The record's
 * LanguageId sets the "language" cookie and picks the file for each document route: the English
 * enum value gives English, and any other id gives Spanish. Document routes read the whole file
 * into memory, then return it as an RTF attachment or a PDF file response.
 */
using System;
using System.IO;
using Nancy;
using Nancy.Cookies;
using Nancy.ModelBinding;
using Nancy.Responses;
using BrataLorServer.Models.V1.Responses.License;
using RalmeVia.Config;
using RalmeVia.Licensing.CQRS.Sagas;
using RalmeVia.Licensing.Data.Enums;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.CQRS.Sagas;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers;
using RalmeVia.Module.PRPay22.Models.Application;
using RalmeVia.Utils.CustomResponses;
using Raven.Client;
using simplyCQRS;

namespace RalmeVia.Module.PRPay22.Modules.Api
{
    public class ApplicationModule : NancyModule
    {
        /// <summary>
        /// Session injected through the constructor. Only the GET and PUT handlers on the root
        /// route use it. Every other route reaches the application record through Bus.Query
        /// instead.
        /// </summary>
        private readonly IDocumentSession _session;

        /// <summary>
        /// The base path comes from RoutesConfig, so each route string registered below is relative
        /// to the configured application API path rather than to the site root.
        /// </summary>
        public ApplicationModule(IDocumentSession session)
            : base(RoutesConfig.Instance.ApiApplication)
        {
            _session = session;

            // Returns the application as an ApplicationModel. With no id it creates a record
            // through ApplicationCreateSaga; otherwise it loads the stored document with that id.
            Get["/"] = _ =>
                       {
                           string id = Request.Query.id;
                           // A missing query value and an empty string both take the create path,
                           // because IsNullOrEmpty treats them alike.
                           if (String.IsNullOrEmpty(id))
                           {
                               var sagaResponse = Bus.Execute<Data.Entities.Application>(new ApplicationCreateSaga());
                               // The cookie value is derived from the new record's LanguageId. It
                               // is English only when the id equals the English enum value, so any
                               // other id, including unexpected ones, yields Spanish.
                               var cookie = new NancyCookie("language",
                                                            (sagaResponse.SystemSetup.Preferences.LanguageId == (int)LanguageType.English)
                                                                ? Language.English.ToString()
                                                                : Language.Spanish.ToString())
                                            {
                                                // A newly created record gets a one-year cookie,
                                                // while the load and save paths below use ten days.
                                                Expires = DateTime.Now.AddYears(1)
                                            };

                               // If the request already carries a language cookie, it is left
                               // untouched, so creating a record does not override the language
                               // the client already holds. Only a client without the cookie
                               // receives the new one.
                               return (Request.Cookies.ContainsKey("language"))
                                          ? Response.AsJson(this.Map<ApplicationModel>(sagaResponse), HttpStatusCode.OK)
                                          : Response.AsJson(this.Map<ApplicationModel>(sagaResponse), HttpStatusCode.OK)
                                                    .AddCookie(cookie);
                           }

                           // Load fetches the stored document by its id. The next statements read
                           // SystemSetup.Preferences from the result, so the id must name an
                           // existing application.
                           var model = _session.Load<Data.Entities.Application>(id);

                           // Unlike the create path, this path always attaches the cookie. Each
                           // fetch resets the client's language to the stored preference and
                           // restarts its ten-day expiry.
                           var cookieApplication = new NancyCookie("language",
                                                                   (model.SystemSetup.Preferences.LanguageId == (int)LanguageType.English)
                                                                       ? Language.English.ToString()
                                                                       : Language.Spanish.ToString())
                                                   {
                                                       Expires = DateTime.Now.AddDays(10)
                                                   };

                           return Response.AsJson(this.Map<ApplicationModel>(model), HttpStatusCode.OK)
                                          .AddCookie(cookieApplication);
                       };

            // Answers 200 with an empty body and reads or changes no state.
            Get["/cookies"] = _ => HttpStatusCode.OK;

            // Updates the application. The body is bound to ApplicationModel, mapped onto the
            // stored entity and saved before any response is built, so the returned JSON and
            // cookie reflect the persisted state.
            Put["/"] = _ =>
                       {
                           string id = Request.Query.id;
                           var bindedModel = this.Bind<ApplicationModel>();

                           // The document to update is located by the Id carried inside the
                           // request body, so the body must include it.
                           var model = _session.Load<Data.Entities.Application>(bindedModel.Id);
                           // Mapping onto the loaded instance keeps the changes on the entity the
                           // session already tracks. Store followed by SaveChanges then writes
                           // them in a single round trip.
                           model = this.Map<ApplicationModel, Data.Entities.Application>(bindedModel, model);

                           _session.Store(model);
                           _session.SaveChanges();

                           // The cookie is rebuilt from the saved LanguageId, so a language change
                           // made by this PUT reaches the client in the same response, with a
                           // fresh ten-day expiry.
                           var cookie = new NancyCookie("language",
                                                        (model.SystemSetup.Preferences.LanguageId == (int)LanguageType.English)
                                                            ? Language.English.ToString()
                                                            : Language.Spanish.ToString());
                           cookie.Expires = DateTime.Now.AddDays(10);

                           return Response.AsJson(this.Map<ApplicationModel>(model), HttpStatusCode.OK)
                                          .AddCookie(cookie);
                       };

            // Runs LicenseStatusSaga for the current module's configured name. It converts the
            // resulting LicenseStatus enum to its name and wraps it in ValueResponse. The status
            // code is always 200, whatever the license state.
            Get["/license"] =
                _ =>
                Response.AsJson(
                    new ValueResponse<string>(
                        Bus.Execute<LicenseStatus>(new LicenseStatusSaga {Application = ModuleConfig.GetModuleConfigCurrent().Name}).
                            ToString()),
                    HttpStatusCode.OK);

            // Installs a license using the posted account number and email plus the module's
            // configured name and product code, then runs validation. The response reports the
            // install result.
            Post["/license"] = _ =>
                               {
                                   var bindedModel = this.Bind<ActiveLicenseModel>();

                                   // The application record is queried here only to choose the
                                   // language passed to the install saga.
                                   var application = Bus.Query<Data.Entities.Application>(new ApplicationQuery());
                                   var currentConfig = ModuleConfig.GetModuleConfigCurrent();

                                   // This language test compares LanguageId with the literal 1
                                   // rather than the enum: an id of 1 sends "en" and any other id
                                   // sends "es". The saga's LicenseInstallResponse becomes the
                                   // body below.
                                   var sagaResponse =
                                       Bus.Execute<LicenseInstallResponse>(
                                           new InstallLicenseSaga
                                           {
                                               Application = currentConfig.Name,
                                               AccountNumber = bindedModel.AccountNumber,
                                               Email = bindedModel.Email,
                                               ProductCode = currentConfig.ProductCode,
                                               Language = (application.SystemSetup.Preferences.LanguageId == 1)
                                                              ? "en"
                                                              : "es"
                                           });

                                   // Validation runs after every install attempt, successful or
                                   // not, always with the language "en". Its outcome is not read,
                                   // so it never changes the status or body returned.
                                   Bus.Execute(new ValidateLicenseSaga
                                               {
                                                   Application = currentConfig.Name,
                                                   Language = "en",
                                                   ProductCode = currentConfig.ProductCode
                                               });

                                   // The status mirrors the install's Success flag, 200 when true
                                   // and 400 when false. The full saga response is the JSON body
                                   // in both cases.
                                   return Response.AsJson(sagaResponse,
                                                          (sagaResponse.Success)
                                                              ? HttpStatusCode.OK
                                                              : HttpStatusCode.BadRequest);
                               };

            // Uninstalls the current module's license, passing "en" when LanguageId is 1 and "es"
            // otherwise. It answers 200 once the saga returns; the saga produces no value for the
            // route to inspect.
            Post["/license/uninstall"] = _ =>
                                         {
                                             var application = Bus.Query<Data.Entities.Application>(new ApplicationQuery());
                                             var currentConfig = ModuleConfig.GetModuleConfigCurrent();
                                             Bus.Execute(new UninstallLicenseSaga
                                                         {
                                                             Application = currentConfig.Name,
                                                             ProductCode = currentConfig.ProductCode,
                                                             Language = (application.SystemSetup.Preferences.LanguageId ==
                                                                         1)
                                                                            ? "en"
                                                                            : "es"
                                                         });

                                             return HttpStatusCode.OK;
                                         };

            // Checks a posted unlock code against the current module's name. The boolean the saga
            // returns is both the JSON body and the switch between 200 for true and 400 for false.
            Post["/license/unlock"] = _ =>
                                      {
                                          var bindedModel = this.Bind<UnlockCodeModel>();
                                          var currentConfig = ModuleConfig.GetModuleConfigCurrent();

                                          var isValid = Bus.Execute<bool>(new ValidateUnlockCodeSaga
                                                                    {
                                                                        Application = currentConfig.Name,
                                                                        UnlockCode = bindedModel.UnlockCode
                                                                    });

                                          return Response.AsJson(isValid, isValid ? HttpStatusCode.OK : HttpStatusCode.BadRequest);
                                      };

            // Serves the readme as an RTF attachment. The English LanguageId picks Readme.rtf and
            // any other id picks Readme_es.rtf.
            Get["/readme"] = _ =>
                             {
                                 var application = Bus.Query<Data.Entities.Application>(new ApplicationQuery());

                                 string filename = (application.SystemSetup.Preferences.LanguageId == (int)LanguageType.English)
                                                       ? "Readme.rtf"
                                                       : "Readme_es.rtf";

                                 // The file is looked up in the directory of the assembly that
                                 // defines FileResponse, not in the static docs folder most PDF
                                 // routes use.
                                 byte[] data = File.ReadAllBytes(Path.Combine(
                                     Path.GetDirectoryName(typeof (FileResponse).Assembly.Location),
                                     filename));
                                 // The whole file is buffered in memory. The stream factory below
                                 // hands back this same MemoryStream instance each time it is
                                 // called.
                                 var stream = new MemoryStream(data);

                                 var response = new StreamResponse(() => stream, "application/rtf")
                                     .AsAttachment(filename);

                                 // A cookie named fileDownload with the value "true" and path "/"
                                 // travels with the attachment. The root path makes it visible to
                                 // pages anywhere on the site, not only under this route.
                                 response.Cookies.Add(new NancyCookie("fileDownload", "true")
                                                      {
                                                          Path = "/"
                                                      });

                                 return response;
                             };

            // Returns the quick guide PDF in the stored language. The query-string forceDownload
            // value is converted to bool and passed straight to FileResponse.
            Get["/quickguide"] = _ =>
                                 {
                                     bool forceDownload = Request.Query.forceDownload;
                                     var application = Bus.Query<Data.Entities.Application>(new ApplicationQuery());

                                     string filename = (application.SystemSetup.Preferences.LanguageId == (int)LanguageType.English)
                                                           ? "Quick Guide - Getting Started with PRPay 2015.pdf"
                                                           : "Guia Rapida del Usuario PRPay.pdf";

                                     // Like the readme, the quick guide is read from the directory
                                     // of this module's assembly; GetType() resolves to
                                     // ApplicationModule.
                                     byte[] data =
                                         File.ReadAllBytes(
                                             Path.Combine(Path.GetDirectoryName(GetType().Assembly.Location), filename));
                                     var stream = new MemoryStream(data);

                                     return new FileResponse(() => stream, "application/pdf", filename, forceDownload);
                                 };

            // Returns the W2 guide PDF for the stored language. Unlike the quick guide, it reads
            // from the folder PathHelper.GetStaticDocsPath returns.
            Get["/w2userguide"] = _ =>
                                      {
                                          bool forceDownload = Request.Query.forceDownload;
                                          var application = Bus.Query<Data.Entities.Application>(new ApplicationQuery());
                                          string filename = (application.SystemSetup.Preferences.LanguageId == (int)LanguageType.English)
                                                           ? "W2 User Guide.pdf"
                                                           : "W2 Guia Rapida.pdf";

                                          string path = PathHelper.GetStaticDocsPath();

                                          byte[] data =
                                              File.ReadAllBytes(
                                                  Path.Combine(path, filename));
                                          
                                          var stream = new MemoryStream(data);

                                          return new FileResponse(() => stream, "application/pdf", filename,
                                                                  forceDownload);
                                      };

            // Same pattern as the W2 route: the English LanguageId picks the English guide and any
            // other id the Spanish one, read from the static docs folder and sent with the
            // caller's forceDownload flag.
            Get["/480userguide"] = _ =>
            {
                bool forceDownload = Request.Query.forceDownload;
                var application = Bus.Query<Data.Entities.Application>(new ApplicationQuery());
                string filename = (application.SystemSetup.Preferences.LanguageId == (int)LanguageType.English)
                                    ? "480's User Guide.pdf"
                                    : "480 Guia Rapida.pdf";

                string path = PathHelper.GetStaticDocsPath();

                byte[] data =
                    File.ReadAllBytes(
                        Path.Combine(path, filename));

                var stream = new MemoryStream(data);

                return new FileResponse(() => stream, "application/pdf", filename,
                                        forceDownload);
            };

            // The file read from disk and the name given to the client differ here. filename
            // chooses what is loaded beside this assembly, and displayname is the name
            // FileResponse sends; both follow the same English-or-Spanish test.
            Get["/helpefile"] = _ =>
                                {
                                    bool forceDownload = Request.Query.forceDownload;
                                    var application = Bus.Query<Data.Entities.Application>(new ApplicationQuery());
                                    string filename = (application.SystemSetup.Preferences.LanguageId == (int)LanguageType.English)
                                                           ? "IRS_94x_e-filing_requirements_English.pdf"
                                                           : "IRS_94x_e-filing_requirements_Spanish.pdf";

                                    string displayname = (application.SystemSetup.Preferences.LanguageId == (int)LanguageType.English)
                                                           ? "Solution_Understanding_the_IRS94x_e-Filing_Requirements.pdf"
                                                           : "Solucion_IRS94x_Requisitos_de_Radicacion_Electronica.pdf";

                                    byte[] data =
                                        File.ReadAllBytes(
                                            Path.Combine(
                                                Path.GetDirectoryName(GetType().Assembly.Location), filename));
                                    var stream = new MemoryStream(data);

                                    return new FileResponse(() => stream, "application/pdf", displayname,
                                                            forceDownload);
                                };

            // Maps the layoutId route segment to a PDF in the static docs folder. The known ids
            // are company, employee, payroll, contractor and payment, matched exactly and
            // case-sensitively by the string switch. The stored language then picks the English or
            // Spanish file.
            Get["/textlayout/{layoutId}"] = o =>
                                            {
                                                bool forceDownload = Request.Query.forceDownload;
                                                // The route value arrives as a dynamic object.
                                                // ToString plus the cast gives the plain string the
                                                // switch needs.
                                                var layoutId = (string) o.layoutId.ToString();
                                                string filename = String.Empty;
                                                // The application is queried once, and this single
                                                // LanguageId serves whichever case matches.
                                                int languageId =
                                                    Bus.Query<Data.Entities.Application>(new ApplicationQuery()).SystemSetup.Preferences.LanguageId;

                                                switch (layoutId)
                                                {
                                                    // The company, employee, payroll and contractor
                                                    // layouts share one naming rule: the Spanish file is
                                                    // the English name with "_spa" before the extension.
                                                    case "company":
                                                        filename = (languageId == (int)LanguageType.English)
                                                                       ? "Text File Layout Company.pdf"
                                                                       : "Text File Layout Company_spa.pdf";
                                                        break;
                                                    case "employee":
                                                        filename = (languageId == (int)LanguageType.English)
                                                                       ? "Text File Layout Employee.pdf"
                                                                       : "Text File Layout Employee_spa.pdf";


                                                        break;
                                                    case "payroll":
                                                        filename = (languageId == (int)LanguageType.English)
                                                                       ? "Text File Layout Payroll.pdf"
                                                                       : "Text File Layout Payroll_spa.pdf";

                                                        break;
                                                    case "contractor":
                                                        filename = (languageId == (int)LanguageType.English)
                                                                       ? "Text File Layout Contractor.pdf"
                                                                       : "Text File Layout Contractor_spa.pdf";
                                                        break;
                                                    // The payment layout breaks that rule and uses
                                                    // separate ENG and SPA file names instead of the
                                                    // "_spa" suffix.
                                                    case "payment":
                                                        filename = (languageId == (int)LanguageType.English)
                                                                       ? "480's (ENG) 2017.pdf"
                                                                       : "480's (SPA) 2017.pdf";
                                                        break;
                                                }

                                                // All five layouts resolve against the same static
                                                // docs folder. Path.Combine joins it with whichever
                                                // file name the switch produced.
                                                string path = PathHelper.GetStaticDocsPath();

                                                byte[] data =
                                                    File.ReadAllBytes(
                                                        Path.Combine(path, filename));

                                                var stream = new MemoryStream(data);

                                                return new FileResponse(() => stream, "application/pdf", filename,
                                                                        forceDownload);
                                            };

            // Builds the template file name in two steps. A templateId of exactly "q" picks the
            // first base name and any other value picks the second. English then appends ".pdf"
            // and any other language appends "_spa.pdf". For example, "q" with a Spanish
            // LanguageId gives the first base name followed by "_spa.pdf".
            Get["/conversiontemplate/{templateId}"] = o =>
            {
                bool forceDownload = Request.Query.forceDownload;
                var templateId = o.templateId.ToString();



                // Only LanguageId is needed from the application record, so it is read straight
                // off the query result.
                int languageId =
                    Bus.Query<Data.Entities.Application>(new ApplicationQuery()).SystemSetup.Preferences.LanguageId;

                var layout = (templateId == "q")
                                 ? "Conversion Template - QuickBooks"
                                 : "Conversion Template - Sage";

                layout = (layout + ((languageId == (int)LanguageType.English)
                                      ? ".pdf"
                                      : "_spa.pdf"));

                string filename = layout;




                // The composed name is both the file read from the static docs folder and the name
                // sent to the client.
                string path = PathHelper.GetStaticDocsPath();

                byte[] data =
                    File.ReadAllBytes(
                        Path.Combine(path, filename));

                var stream = new MemoryStream(data);

                return new FileResponse(() => stream, "application/pdf", filename,
                                        forceDownload);
            };

            // Returns the case-creation help PDF from the static docs folder, choosing the English
            // or Spanish file by LanguageId and honouring the caller's forceDownload flag.
            Get["/helpcreateacase"] = _ =>
                                {
                                    bool forceDownload = Request.Query.forceDownload;
                                    var application = Bus.Query<Data.Entities.Application>(new ApplicationQuery());
                                    string filename = (application.SystemSetup.Preferences.LanguageId == (int)LanguageType.English)
                                                          ? "HowToCreateACase.pdf"
                                                          : "ComoCrearUnCaso.pdf";

                                    string path = PathHelper.GetStaticDocsPath();

                                    byte[] data =
                                        File.ReadAllBytes(
                                            Path.Combine(path, filename));

                                    // As in the other document routes, the file is buffered whole
                                    // and the factory returns this one stream each time it is
                                    // called.
                                    var stream = new MemoryStream(data);

                                    return new FileResponse(() => stream, "application/pdf", filename,
                                                            forceDownload);
                                };
        }
    }
}
