/*
 * Serves a module's application-level HTTP API: reading and saving the application record,
 * exempt-salary migration, license management and downloads of language-specific help documents.
 * Each handler is registered in the constructor under the base route from RoutesConfig and works
 * either through the RavenDB session passed in or through Bus commands, queries and sagas.
 * Language is taken from the stored SystemSetup.Preferences.LanguageId, where 1 selects English
 * and any other value selects Spanish; several handlers echo that choice in a "language" cookie.
 * Document downloads read the whole file into memory before responding.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Nancy;
using Nancy.Cookies;
using Nancy.ModelBinding;
using RalmeVia.Config;
using RalmeVia.Licensing.CQRS.Sagas;
using RalmeVia.Licensing.Data.Enums;
using RalmeVia.Module.PRPay16.CQRS.Commands;
using RalmeVia.Module.PRPay16.CQRS.Queries;
using RalmeVia.Module.PRPay16.CQRS.Sagas;
using RalmeVia.Module.PRPay16.Data.Entities;
using RalmeVia.Module.PRPay16.Data.Enums;
using RalmeVia.Module.PRPay16.Models;
using RalmeVia.Utils.CustomResponses;
using simplyCQRS;
using RalmeVia.Module.PRPay16.Models.Infrastructure;
using System.Reflection;
using Raven.Client;
using RalmeVia.Licensing.Data.Models;
using BrataLorServer.Models.V1.Responses.License;
using RalmeVia.Module.PRPay16.Infrastructure.Helpers;

namespace RalmeVia.Module.PRPay16.Modules.Api
{
    public class ApplicationModule : NancyModule
    {
        /// <summary>
        /// Per-request RavenDB session used only by the handlers that load or save the Application
        /// entity directly; the others go through Bus.
        /// </summary>
        private readonly IDocumentSession _session;

        public ApplicationModule(IDocumentSession session)
            : base(RoutesConfig.Instance.ApiApplication)
        {
            _session = session;

            Get["/"] = o =>
            {
                // The create saga returns the application record; the language cookie built from
                // it lasts one year here, unlike the ten days set by the id-based handlers.
                var application = Bus.Execute<Application>(new ApplicationCreateSaga());
                var cookie = new NancyCookie("language", (application.SystemSetup.Preferences.LanguageId == 1) ? Language.English.ToString() : Language.Spanish.ToString());
                cookie.Expires = DateTime.Now.AddYears(1);
                // The cookie is added only when the request has none, so an existing language
                // cookie is left unchanged on this route.
                if (Request.Cookies.ContainsKey("language") == false)
                    return Response.AsJson(this.Map<ApplicationModel>(application))
                        .AddCookie(cookie);
                else
                    return Response.AsJson(this.Map<ApplicationModel>(application));
            };

            Get["/cookies"] = o =>
            {
                // Replies with 200 and no body in every case.
                HttpStatusCode code = HttpStatusCode.OK;

                return code;
            };

            Put["/{id}"] = o =>
            {
                var id = Convert.ToInt64(o.id.ToString());
                var model = this.Bind<ApplicationModel>();

                // The route id and the body's Id must agree; on a mismatch the bound model is
                // returned unchanged with 400 and nothing is loaded or saved.
                if (id != model.Id)
                    return Response.AsJson(model, HttpStatusCode.BadRequest);

                var application = _session.Load<Application>(model.Id);
                // Map copies the posted values onto the loaded entity, so fields the model does
                // not carry keep their stored values.
                application = this.Map(model, application);

                _session.Store(application);
                // Changes are saved before the cookie is built, so the cookie reflects the
                // language just stored by this request.
                _session.SaveChanges();

                var cookie = new NancyCookie("language", (application.SystemSetup.Preferences.LanguageId == 1) ? Language.English.ToString() : Language.Spanish.ToString());
                cookie.Expires = DateTime.Now.AddDays(10);

                return Response.AsJson(this.Map<ApplicationModel>(application)).AddCookie(cookie);
            };

            Get["/{id}"] = o =>
            {
                var id = Convert.ToInt64(o.id.ToString());
                // An id of 0 yields an empty model with status 200 instead of a lookup, which
                // clients can use as a blank form.
                if (id == 0)
                    return Response.AsJson(new ApplicationModel());

                Application application = _session.Load<Application>(id);

                // The stored Id is a string containing a slash; the part after the first slash
                // must equal the requested number, e.g. Id "x/42" matches a request for 42. An id
                // without a slash would throw here rather than fall to the not-found branch.
                if (application != null &&
                    application.Id.Split('/')[1] == id.ToString())
                {
                    var cookie = new NancyCookie("language", (application.SystemSetup.Preferences.LanguageId == 1) ? Language.English.ToString() : Language.Spanish.ToString());
                    cookie.Expires = DateTime.Now.AddDays(10);
                    return Response.AsJson(this.Map<ApplicationModel>(application)).AddCookie(cookie);
                }
                else
                    return Response.AsJson(new ErrorResponse { Error = "Application Not Found", Exception = null }, HttpStatusCode.BadRequest);
            };

            Get["/migrate/exemptSalaries/{companyId}/employees"] = o =>
            {
                // Returns the employees of this company that still lack an exempt salary code, so
                // a client can pick which ones to update via setcode.
                string companyId = (string)o.companyId;

                var employees = Bus.Query<List<Employee>>(new EmployeesWithoutExemptSalaryCodeQuery {
                    CompanyId = companyId
                });

                return Response.AsJson(new DataResponse<List<Employee>>(employees));
            };

            Post["/migrate/exemptSalaries/{companyId}/setcode"] = o =>
            {
                // The body supplies both the employee ids and the code; the companyId route
                // segment is not read in this handler.
                var model = this.Bind<EmployeeMassSetExemptSalaryModel>();

                try {
                    Bus.Send(new EmployeeMassSetExemptSalaryCodeCommand {
                        EmployeeIds = model.EmployeeIds,
                        ExemptSalaryCode = model.ExemptSalaryCode
                    });

                    // A plain 200 with no body signals success; any exception from the command is
                    // caught below and returned as a JSON failure carrying its message, without an
                    // explicit error status.
                    return HttpStatusCode.OK;

                } catch (Exception ex)
                {
                    return Response.AsJson(new FailureResponse<string>(ex.Message));
                }
            };


            Post["/migrate/exemptSalaries/{companyId}"] = o =>
            {
                string companyId = (string)o.companyId;

                try
                {
                    // The saga converts exempt salaries for the whole company and returns how many
                    // employees it migrated, which is wrapped in a CountResponse.
                    long employeesMigrated = Bus.Execute<long>(new PayrollConvertExemptSalariesSaga {
                        CompanyId = companyId
                    });

                    return Response.AsJson(new CountResponse<long>(employeesMigrated));

                }
                catch (Exception ex)
                {
                    return Response.AsJson(new FailureResponse<string>(ex.Message));
                }
            };

            Get["/license"] = o =>
            {
                // The license state is looked up by the current module's configured name and sent
                // back as its enum name in a StatusResponse.
                var installState = Bus.Execute<LicenseStatus>(new LicenseStatusSaga
                {
                    Application = ModuleConfig.GetModuleConfigCurrent().Name
                });

                return Response.AsJson(new StatusResponse<string>(installState.ToString()));
            };


            Post["/license"] = o =>
            {
                var license = this.Bind<ActiveLicenseModel>();
                var application = Bus.Query<Application>(new ApplicationQuery());
                var config = ModuleConfig.GetModuleConfigCurrent();

                // Installation uses the account number and email from the body plus the module's
                // name and product code, and passes "en" or "es" from the stored language
                // preference.
                LicenseInstallResponse result = Bus.Execute<LicenseInstallResponse>(
                    new InstallLicenseSaga
                    {
                        Application = config.Name,
                        AccountNumber = license.AccountNumber,
                        Email = license.Email,
                        ProductCode = config.ProductCode,
                        Language = (application.SystemSetup.Preferences.LanguageId == 1)
                            ? "en" : "es"
                    });

                // Validation runs after every install attempt, successful or not, and always with
                // "en"; its outcome does not change the response, which depends only on
                // result.Success (200 or 400).
                Bus.Execute(
                    new ValidateLicenseSaga
                    {
                        Application = config.Name,
                        Language = "en",
                        ProductCode = config.ProductCode
                    });

                return Response.AsJson(result, result.Success ? HttpStatusCode.OK : HttpStatusCode.BadRequest);
            };

            Post["/license/uninstall"] = o =>
            {
                var application = Bus.Query<Application>(new ApplicationQuery());
                var config = ModuleConfig.GetModuleConfigCurrent();

                // Uninstall takes no body; it identifies the license only by the module's
                // configured name and product code, with the language derived as for install.
                Bus.Execute(new UninstallLicenseSaga
                {
                    Application = config.Name,
                    ProductCode = config.ProductCode,
                    Language = (application.SystemSetup.Preferences.LanguageId == 1)
                        ? "en" : "es"
                });

                return HttpStatusCode.OK;
            };

            Post["/license/unlock"] = o =>
            {
                var license = this.Bind<UnlockCodeModel>();
                var config = ModuleConfig.GetModuleConfigCurrent();

                // The saga reports whether the unlock code is valid; the bare boolean is returned
                // with 200 for true and 400 for false.
                var result = Bus.Execute<bool>(
                        new ValidateUnlockCodeSaga
                        {
                            Application = config.Name,
                            UnlockCode = license.UnlockCode
                        });

                return Response.AsJson(result, result ? HttpStatusCode.OK : HttpStatusCode.BadRequest);
            };

            Get["/readme"] = o =>
            {
                var application = Bus.Query<Application>(new ApplicationQuery());
                // Picks the English or Spanish RTF by the stored language preference.
                string sourceFile = (application.SystemSetup.Preferences.LanguageId == 1) ? "Readme.rtf" : "Readme_es.rtf";

                // The file is looked up beside the assembly that defines FileResponse, not the
                // module's own assembly or the static docs folder.
                var filePath = Path.Combine(Path.GetDirectoryName(typeof(FileResponse).Assembly.Location), sourceFile);
                var contentType = "application/rtf";
                var fileStream = new MemoryStream(File.ReadAllBytes(filePath));
                var fileResult = new StreamResponse(() => fileStream, contentType).AsAttachment(sourceFile);
                // A "fileDownload" cookie with path "/" is attached so scripts on any page of the
                // site can see that the download response arrived.
                fileResult.Cookies.Add(new NancyCookie("fileDownload", "true") { Path = "/" });
                return fileResult;
            };

            Get["/quickguide"] = o =>
            {
                // forceDownload comes from the query string and is passed to FileResponse along
                // with the file.
                var forceDownload = (bool)Request.Query["forceDownload"];

                var application = Bus.Query<Application>(new ApplicationQuery());
                string sourceFile = (application.SystemSetup.Preferences.LanguageId == 1) 
                    ? "Quick Guide - Getting Started with PRPay 2015.pdf" : "Guia Rapida del Usuario PRPay.pdf";

                // The quick guide is read from the directory of this module's own assembly.
                var filePath = Path.Combine(Path.GetDirectoryName(GetType().Assembly.Location), sourceFile);
                var contentType = "application/pdf";
                var fileStream = new MemoryStream(File.ReadAllBytes(filePath));
                return new FileResponse(() => fileStream, contentType, sourceFile, forceDownload);
            };

            Get["/w2userguide"] = o =>
            {
                var forceDownload = (bool)Request.Query["forceDownload"];

                var application = Bus.Query<Application>(new ApplicationQuery());
                string sourceFile = (application.SystemSetup.Preferences.LanguageId == 1)
                    ? "W2 User Guide.pdf" : "W2 Guia Rapida.pdf";

                // The W2 guide, like the text layouts, conversion templates and case guide, comes
                // from the shared static docs folder rather than an assembly directory.
                string path = PathHelper.GetStaticDocsPath();

                var filePath = Path.Combine(path, sourceFile);
                var contentType = "application/pdf";
                var fileStream = new MemoryStream(File.ReadAllBytes(filePath));
                return new FileResponse(() => fileStream, contentType, sourceFile, forceDownload);
            };

            Get["/helpefile"] = o =>
            {
                var forceDownload = (bool)Request.Query["forceDownload"];
                
                var application = Bus.Query<Application>(new ApplicationQuery());
                // Two names per language are chosen: sourceFile is the PDF read from disk, while
                // downloadFile is the different name offered to the client.
                string sourceFile = (application.SystemSetup.Preferences.LanguageId == 1) 
                    ? "IRS_94x_e-filing_requirements_English.pdf" : "IRS_94x_e-filing_requirements_Spanish.pdf";
                 string downloadFile = (application.SystemSetup.Preferences.LanguageId == 1) 
                    ? "Solution_Understanding_the_IRS94x_e-Filing_Requirements.pdf" : "Solucion_IRS94x_Requisitos_de_Radicacion_Electronica.pdf";

                var filePath = Path.Combine(Path.GetDirectoryName(GetType().Assembly.Location), sourceFile);
                var contentType = "application/pdf";
                var fileStream = new MemoryStream(File.ReadAllBytes(filePath));
                // The client receives the content of sourceFile under the name downloadFile.
                return new FileResponse(() => fileStream, contentType, downloadFile, forceDownload);
            };
            Get["/textlayout/{layoutId}"] = o =>
            {
                var forceDownload = (bool)Request.Query["forceDownload"];
                
                string templateId = o.layoutId.ToString();
                var sourceFile = String.Empty;
                var idioma = Bus.Query<Application>(new ApplicationQuery()).SystemSetup.Preferences.LanguageId;
                // The route segment must be one of the five lowercase names below; matching is
                // exact and case-sensitive, and each case then chooses the English or "_spa"
                // Spanish PDF.
                switch (templateId)
                {
                    case "company":
                        sourceFile = idioma == 1
                                ? "Text File Layout Company.pdf" : "Text File Layout Company_spa.pdf";
                        break;
                    case "employee":
                        sourceFile = idioma == 1
                            ? "Text File Layout Employee.pdf" : "Text File Layout Employee_spa.pdf";
                        break;
                    case "payroll":
                        sourceFile = idioma == 1
                            ? "Text File Layout Payroll.pdf" : "Text File Layout Payroll_spa.pdf";
                        break;
                    case "contractor":
                        sourceFile = idioma == 1
                            ? "Text File Layout Contractor.pdf" : "Text File Layout Contractor_spa.pdf";
                        break;
                    case "payment":
                        sourceFile = idioma == 1
                            ? "Text File Layout Payment 480s.pdf" : "Text File Layout Payment 480s_spa.pdf";
                        break;
                    // Any other layout id leaves sourceFile as String.Empty before the path is
                    // built.
                    default:
                        break;
                }

                string path = PathHelper.GetStaticDocsPath();

                var filePath = Path.Combine(path, sourceFile);
                var contentType = "application/pdf";
                var fileStream = new MemoryStream(File.ReadAllBytes(filePath));
                return new FileResponse(() => fileStream, contentType, sourceFile, forceDownload);
            };

            Get["/conversiontemplate/{templateId}"] = o =>
            {
                var forceDownload = (bool)Request.Query["forceDownload"];

                string templateId = o.templateId.ToString();
                var idioma = Bus.Query<Application>(new ApplicationQuery()).SystemSetup.Preferences.LanguageId;
                // Only "q" selects the QuickBooks template; every other value selects Sage.
                var sourceFile = (templateId == "q") ? "Conversion Template - QuickBooks" : "Conversion Template - Sage";
                // The language suffix is appended afterwards, e.g. templateId "q" with LanguageId
                // 2 gives "Conversion Template - QuickBooks_spa.pdf", and "s" with LanguageId 1
                // gives "Conversion Template - Sage.pdf".
                sourceFile = $"{sourceFile}{((idioma == 1) ? ".pdf" : "_spa.pdf")}";

                string path = PathHelper.GetStaticDocsPath();

                var filePath = Path.Combine(path, sourceFile);
                var contentType = "application/pdf";
                var fileStream = new MemoryStream(File.ReadAllBytes(filePath));
                return new FileResponse(() => fileStream, contentType, sourceFile, forceDownload);
            };
            Get["/helpcreateacase"] = o =>
            {
                var forceDownload = (bool)Request.Query["forceDownload"];

                var application = Bus.Query<Application>(new ApplicationQuery());
                // Chooses the English or Spanish guide on creating a case by the stored language
                // preference.
                string sourceFile = (application.SystemSetup.Preferences.LanguageId == 1)
                        ? "HowToCreateACase.pdf" : "ComoCrearUnCaso.pdf";

                string path = PathHelper.GetStaticDocsPath();

                var filePath = Path.Combine(path, sourceFile);
                var contentType = "application/pdf";
                // As in the other document handlers, the whole file is loaded into memory, so a
                // missing file fails here before any response is built.
                var fileStream = new MemoryStream(File.ReadAllBytes(filePath));
                return new FileResponse(() => fileStream, contentType, sourceFile, forceDownload);
            };
        }
    }
}
