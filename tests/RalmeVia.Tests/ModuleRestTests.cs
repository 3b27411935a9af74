using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace RalmeVia.Tests
{
    // The payroll module's remaining jobs (reports overview, e-file status, replication, report
    // viewer, home page, scripts and styles), called over HTTP on the server as it starts, on
    // companies each test creates through the module's company route.
    public class ModuleRestTests : IClassFixture<ServerHost>
    {
        readonly ServerHost host;

        public ModuleRestTests(ServerHost host) => this.host = host;

        (int Status, string Body) Call(string method, string path, object body = null) =>
            Programs.Http(method, host.BaseUrl + path, body == null ? null : body as string ?? JsonConvert.SerializeObject(body));

        JObject Json(string method, string path, object body = null)
        {
            var (status, text) = Call(method, path, body);
            Assert.True(status == 200, $"{method} {path}: {status} {text}" + host.Log);
            return JObject.Parse(text);
        }

        // A new company with a unique EIN; returns its id. The client reads the application
        // settings first (which makes them on a new database), as here.
        string CreateCompany(string name)
        {
            Json("GET", "api/prpay22/application");
            var ein = new Random().Next(100000000, 999999999).ToString();
            var company = Json("POST", "api/prpay22/company", new { Name = name, EIN = ein, CompanyInformation = new { CompanyName = name, EIN = ein } });
            return (string)company["Id"];
        }

        [Fact]
        public void Reports_overview_saves_preferences_shows_each_reports_status_and_hides_a_report()
        {
            var id = CreateCompany("Overview Co");
            var path = "api/prpay22/company/reportstatus";

            var preferences = Json("GET", path + "/preferences?companyId=" + id);
            Assert.True((bool)preferences["Show941PR"]);
            Assert.False((bool)preferences["ShowW2"]);

            preferences["ShowW2"] = true;
            Assert.Equal(200, Call("POST", path + "/preferences?companyId=" + id, preferences.ToString()).Status);
            Assert.True((bool)Json("GET", path + "/preferences?companyId=" + id)["ShowW2"]);

            var overview = Json("GET", path + "?companyId=" + id);
            Assert.Equal(new[] { "NoWorkDone", "NoWorkDone", "NoWorkDone", "NoWorkDone" }, overview["Quarterly"]["941"]["Status"].Select(s => (string)s));
            Assert.True((bool)overview["Annual"]["w2"]["IsEnabled"]);
            Assert.Equal("Void", (string)overview["Annual"]["xmas"]["Status"][0]);

            Assert.Equal(200, Call("POST", path + "/disable?companyId=" + id, new { Report = "941" }).Status);
            Assert.False((bool)Json("GET", path + "?companyId=" + id)["Quarterly"]["941"]["IsEnabled"]);
        }
    }
}
