using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace RalmeVia.Tests
{
    // The payroll module's people jobs (employees, contractors, payrolls, payments, Christmas bonus,
    // purge) over HTTP, on a server started with the module, each test on a company of its own made
    // through the module's routes.
    public class PeopleTests : IClassFixture<ServerHost>
    {
        const string Api = "api/prpay22/";
        readonly ServerHost host;

        public PeopleTests(ServerHost host)
        {
            this.host = host;
            // The client loads the application first: that creates its record, which company
            // creation reads.
            Json("GET", "application");
        }

        (int Status, string Body) Call(string method, string path, object body = null) =>
            Programs.Http(method, host.BaseUrl + Api + path, body == null ? (method == "GET" ? null : "{}") : JToken.FromObject(body).ToString());

        JToken Json(string method, string path, object body = null, int status = 200)
        {
            var response = Call(method, path, body);
            Assert.True(response.Status == status, response.Status + " " + response.Body);
            return JToken.Parse(response.Body);
        }

        static string Q(string id) => Uri.EscapeDataString(id);

        int Year => (int)Json("GET", "application")["Year"];

        string NewCompany(string name)
        {
            var company = Json("POST", "company", new { Name = name, EIN = "66-" + new Random(Guid.NewGuid().GetHashCode()).Next(1000000, 9999999), Phone = "7875551234" });
            return (string)company["Id"];
        }

        JToken NewEmployee(string companyId, string ssn, string lastName, string birthDate = "1980-05-01")
        {
            return Json("POST", "employee?companyId=" + Q(companyId), new
            {
                CompanyId = companyId,
                SSN = ssn,
                FirstName = "Ana",
                LastName = lastName,
                BirthDate = birthDate,
                IsRegular = true
            });
        }

        [Fact]
        public void Employees_are_created_listed_found_by_SSN_updated_inactivated_activated_and_deleted()
        {
            var company = NewCompany("Employees Co");
            var rivera = NewEmployee(company, "111-22-3333", "Rivera");
            var id = (string)rivera["Id"];
            Assert.StartsWith("employees/", id);
            NewEmployee(company, "111-22-4444", "Acosta");

            var list = Json("PUT", "employee/getList?companyId=" + Q(company), new { page = 1, pageSize = 10, orderBy = "LastName" });
            Assert.Equal(2, (int)list["Extra"]);
            var all = Json("PUT", "employee/getAll?companyId=" + Q(company), new { });
            Assert.Equal(new[] { "Acosta", "Rivera" }, all["Collection"].Select(e => (string)e["LastName"]));
            Assert.Equal(2, Json("PUT", "employee/getAllList?companyId=" + Q(company), new { })["Collection"].Count());

            Assert.Equal("Rivera", (string)Json("GET", "employee?id=" + Q(id))["LastName"]);
            Assert.Equal("Rivera", (string)Json("GET", "employee/SSN/GlobalSearch/111-22-3333")["Data"]["LastName"]);
            Assert.Equal(id, (string)Json("GET", "employee/SSN/CompanySearch/111-22-3333?companyId=" + Q(company))["Data"]["Id"]);

            rivera["FirstName"] = "Beatriz";
            Assert.Equal("Beatriz", (string)Json("PUT", "employee?companyId=" + Q(company) + "&id=" + Q(id), rivera)["FirstName"]);
            Assert.True((bool)Json("PUT", "employee/inactivate?companyId=" + Q(company) + "&id=" + Q(id))["IsInactive"]);
            Assert.Single(Json("PUT", "employee/getAll?companyId=" + Q(company), new { })["Collection"]);
            Assert.False((bool)Json("PUT", "employee/activate?companyId=" + Q(company) + "&id=" + Q(id))["IsInactive"]);
            Assert.Equal(200, Call("PUT", "employee/delete?companyId=" + Q(company) + "&id=" + Q(id)).Status);
            Assert.Equal(new[] { "Acosta" }, Json("PUT", "employee/getAll?companyId=" + Q(company), new { })["Collection"].Select(e => (string)e["LastName"]));
        }
    }
}
