/*
 * Serves the module's index view. On each request it runs an application-create saga through the
 * bus to read the system setup, then builds a one-year language cookie from the preferred language
 * id. The cookie is attached only when the browser does not already send one, and both paths
 * return status 203.
 */
using System;
using Nancy;
using RalmeVia.Config;
using RalmeVia.Module.PRPay22.CQRS.Sagas;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;
using simplyCQRS;

namespace RalmeVia.Module.PRPay22.Modules
{
    public class HomeModule : NancyModule
    {
        public HomeModule()
            : base(ModuleConfig.GetModuleConfigCurrent().ModulePath)
        {
            // The saga is executed on every GET, so each page load pays for reading the
            // application setup.
            Get["/"] = o =>
            {
                var applicationInfo = Bus.Execute<Application>(new ApplicationCreateSaga());

                // Only the English id maps to English; any other LanguageId, including unknown
                // ones, gives Spanish.
                var cookie = new Nancy.Cookies.NancyCookie("language",
                    applicationInfo.SystemSetup.Preferences.LanguageId == (int)LanguageType.English ? Language.English.ToString() : Language.Spanish.ToString())
                {
                    Expires = DateTime.Now.AddYears(1)
                };

                // Without an existing "language" cookie the new one is set; with one, the user's
                // choice is left untouched. Both branches return 203.
                return !Request.Cookies.ContainsKey("language")
                    ? View["index"]
                        .WithCookie(cookie)
                        .WithStatusCode(HttpStatusCode.NonAuthoritativeInformation)
                    : View["index"]
                        .WithStatusCode(HttpStatusCode.NonAuthoritativeInformation);
            };
        }
    }
}
