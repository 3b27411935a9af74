/*
 * Exercises the payroll module's backup import and its conversion-template validation over HTTP
 * against the shared server. Json asserts the status and parses the body, and small builders make
 * payroll and list requests under the prpay22 API. PreviousYearBackup downloads the module
 * database through the server's backup route, moves the application year back by one, applies a
 * test's change and recompresses the result. ImportBackup then posts it as a multipart upload.
 * Because the server is shared, the test creates its own company under a random EIN and checks
 * only its own records.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json.Linq;
using Xunit;

namespace RalmeVia.Tests
{
    // The classes of the first commit that joined the module last, reached over HTTP through the
    // jobs that call them, on a server started with the module (one server for the class).
    public class LeftoversTests : IClassFixture<ServerHost>
    {
        /// <summary>
        /// Every path in this class is relative to this prefix, so "company" becomes
        /// api/prpay22/company.
        /// </summary>
        const string Api = "api/prpay22/";
        readonly ServerHost host;

        public LeftoversTests(ServerHost host)
        {
            this.host = host;
            // The client loads the application first: that creates its record, which the jobs read.
            Json("GET", "application");
        }

        (int Status, string Body) Call(string method, string path, object body = null) =>
            Programs.Http(method, host.BaseUrl + Api + path, body == null ? (method == "GET" ? null : "{}") : JToken.FromObject(body).ToString());

        /// <summary>
        /// Fails with the method, path, status and body when the status differs from the one
        /// expected (200 by default), then parses the body as any JSON token, object or array.
        /// </summary>
        JToken Json(string method, string path, object body = null, int status = 200)
        {
            var response = Call(method, path, body);
            Assert.True(response.Status == status, method + " " + path + ": " + response.Status + " " + response.Body);
            return JToken.Parse(response.Body);
        }

        /// <summary>
        /// Ids such as companies/… hold a slash, so they are escaped before going into a query
        /// string.
        /// </summary>
        static string Q(string id) => Uri.EscapeDataString(id);

        /// <summary>
        /// Read from the server on each use, so every reference costs a GET.
        /// </summary>
        int Year => (int)Json("GET", "application")["Year"];

        /// <summary>
        /// Returns only Collection: the first page of up to ten payrolls for one employee, ordered
        /// by pay date, with status 7 and bypassSave set as the list call takes them.
        /// </summary>
        JToken Payrolls(string company, string employee) =>
            Json("PUT", "payroll/getList?companyId=" + Q(company) + "&employeeId=" + Q(employee) + "&bypassSave=true", new { currentPage = 1, pageSize = 10, status = 7, orderBy = "PayDate" })["Collection"];

        /// <summary>
        /// Last names are sorted so the comparison does not depend on the order in which the server
        /// lists them.
        /// </summary>
        string[] Contractors(string company) =>
            Json("PUT", "contractor/getAllList?companyId=" + Q(company), new { })["Collection"].Select(c => (string)c["LastName"]).OrderBy(s => s).ToArray();

        /// <summary>
        /// A one-week payroll of 700 in taxable wages with deductions calculated, dated by the
        /// caller.
        /// </summary>
        object Payroll(string employee, string payDate) =>
            new { EmployeeId = employee, PayDate = payDate, CalculateDeductions = true, Taxable = new { Wages = 700m }, Deductions = new { TotalWeeks = 1 } };

        // The server's own backup, made the previous year's (the import wants that year's).
        byte[] PreviousYearBackup(Action<JObject> change)
        {
            JObject dump;
            using (var client = new HttpClient())
            using (var reader = new StreamReader(new GZipStream(new MemoryStream(client.GetByteArrayAsync(host.BaseUrl + "api/app/backup/PRPay22").Result), CompressionMode.Decompress)))
                dump = JObject.Parse(reader.ReadToEnd());
            // Every application document gets the year before the current one, as a string; with
            // Year 2022 it becomes "2021".
            foreach (var doc in dump["Docs"].Where(d => (string)d["@metadata"]["Raven-Entity-Name"] == "Applications"))
                doc["Year"] = (Year - 1).ToString();
            // The caller's change runs after the year rewrite, on the same parsed dump.
            change(dump);
            var bytes = new MemoryStream();
            // The gzip stream is disposed before ToArray so that its final block is written into
            // the buffer; MemoryStream.ToArray still works once the stream is closed.
            using (var gzip = new GZipStream(bytes, CompressionMode.Compress))
            {
                var json = Encoding.UTF8.GetBytes(dump.ToString());
                gzip.Write(json, 0, json.Length);
            }
            return bytes.ToArray();
        }

        (int Status, string Body) ImportBackup(byte[] backup, string duplicateCompany)
        {
            using (var client = new HttpClient())
            using (var form = new MultipartFormDataContent())
            {
                // Sent as a text field next to the file, with the value the caller passes.
                form.Add(new StringContent(duplicateCompany), "DuplicateCompany");
                var content = new ByteArrayContent(backup);
                content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/octet-stream");
                // The upload part is named file, carries a backup file name and is sent as raw
                // bytes.
                form.Add(content, "file", "PRPay21.backup");
                var response = client.PostAsync(host.BaseUrl + Api + "import/fromPRPayWithFile", form).Result;
                return ((int)response.StatusCode, response.Content.ReadAsStringAsync().Result);
            }
        }

        [Fact]
        public void A_backup_replacing_an_existing_company_deletes_its_payrolls_and_contractors_first()
        {
            // Seeded from a new Guid so instances made at the same moment differ. The seven digits
            // run from 1000000 to 9999999, giving an EIN unlikely to clash with others on the
            // shared server.
            var ein = "66-" + new Random(Guid.NewGuid().GetHashCode()).Next(1000000, 9999999);
            var company = (string)Json("POST", "company", new { Name = "Replaced Co", EIN = ein, Phone = "7875551234" })["Id"];
            var employee = (string)Json("POST", "employee?companyId=" + Q(company), new { CompanyId = company, SSN = "581-11-2222", FirstName = "Ana", LastName = "Rosa", BirthDate = "1980-05-01", IsRegular = true })["Id"];
            Json("PUT", "payroll?employeeId=" + Q(employee), Payroll(employee, Year + "-02-15"));
            Json("POST", "contractor", new { CompanyId = company, SSN = "591-11-2222", ContractorTypeId = "Individual", FirstName = "Luis", LastName = "Cruz" });
            // Taken after one payroll and one contractor exist. The change renames this company
            // inside the backup, found by its EIN, so the import's effect shows in the name.
            var backup = PreviousYearBackup(dump => dump["Docs"].Single(d => (string)d["EIN"] == ein)["Name"] = "Replaced Co (backup)");

            // Made after the backup: the replacement must remove them.
            Json("PUT", "payroll?employeeId=" + Q(employee), Payroll(employee, Year + "-03-15"));
            Json("POST", "contractor", new { CompanyId = company, SSN = "591-33-4444", ContractorTypeId = "Individual", FirstName = "Rita", LastName = "Diaz" });
            // Both payrolls are present before the import.
            Assert.Equal(2, Payrolls(company, employee).Count());

            // Posts the altered backup with DuplicateCompany set to "2".
            var imported = ImportBackup(backup, "2");
            Assert.True(imported.Status == 200, imported.Body);

            Assert.Equal("Replaced Co (backup)", (string)Json("GET", "company?companyId=" + Q(company))["Name"]);
            // Only the contractor that was in the backup remains; the one added after it is gone.
            Assert.Equal(new[] { "Cruz" }, Contractors(company));
            // The employee came back under a new id; the payrolls went with the old one (a backup
            // brings only its year's second half of payrolls).
            Assert.NotEqual(employee, (string)Json("PUT", "employee/getAll?companyId=" + Q(company), new { })["Collection"].Single()["Id"]);
            Assert.Empty(Payrolls(company, employee));
        }

        [Fact]
        public void A_conversion_template_without_a_name_or_an_import_type_is_refused()
        {
            var response = Call("PUT", "import/template", new { Name = "", Type = "", Wages = "Salary" });
            Assert.Equal(400, response.Status);
            // Both messages come back, in this order, as a JSON array of strings.
            Assert.Equal(new[] { "'Template Name' must not be empty.", "'Import Type' must not be empty." }, JArray.Parse(response.Body).Select(e => (string)e));
        }
    }
}
