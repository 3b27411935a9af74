/*
 * Drives the payroll module's reports overview, e-file status, replication, home page, script and
 * style, and report viewer routes over HTTP against one server that the ServerHost class fixture
 * shares across the tests. The tests check status codes, JSON, the words of PDFs and the cells of
 * Excel files. Call and Json send the requests, and Json fails with the server's log appended
 * whenever the status is not 200. Companies come from CreateCompany, which reads the application
 * settings before it posts. Documents the routes cannot make are added by RestoreWith, which
 * round-trips a gzip backup of the module's database with extra documents built by Document.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Text;
using UglyToad.PdfPig;
using Newtonsoft.Json;
using NPOI.HSSF.UserModel;
using Newtonsoft.Json.Linq;
using Xunit;

namespace RalmeVia.Tests
{
    // The payroll module's remaining jobs (reports overview, e-file status, replication, report
    // viewer, home page, scripts and styles), called over HTTP on the server as it starts, on
    // companies each test creates through the module's company route.
    public class ModuleRestTests : IClassFixture<ServerHost>
    {
        /// <summary>
        /// xUnit creates this server once for the class and passes the same instance to every test,
        /// so each test makes its own company to keep its data apart.
        /// </summary>
        readonly ServerHost host;

        public ModuleRestTests(ServerHost host) => this.host = host;

        (int Status, string Body) Call(string method, string path, object body = null) =>
            Programs.Http(method, host.BaseUrl + path, body == null ? null : body as string ?? JsonConvert.SerializeObject(body));

        /// <summary>
        /// Parses the reply as a JSON object. Any status but 200 fails the test, and the message
        /// holds the method, path, status, body and the server's log.
        /// </summary>
        JObject Json(string method, string path, object body = null)
        {
            // Call sends no body when none is given. It sends a string as it stands, so JSON text
            // already serialized is not quoted again. Any other object is serialized with
            // Json.NET.
            var (status, text) = Call(method, path, body);
            Assert.True(status == 200, $"{method} {path}: {status} {text}" + host.Log);
            return JObject.Parse(text);
        }

        // A new company with a unique EIN; returns its id. The client reads the application
        // settings first (which makes them on a new database), as here.
        string CreateCompany(string name)
        {
            Json("GET", "api/prpay22/application");
            // Random.Next excludes its upper bound, so the EIN is a nine-digit number from
            // 100000000 to 999999998. Drawing a new one for each company keeps later companies
            // from repeating an EIN.
            var ein = new Random().Next(100000000, 999999999).ToString();
            // The name and EIN go both on the company and in its CompanyInformation. The reply's
            // Id is what the tests pass as companyId.
            var company = Json("POST", "api/prpay22/company", new { Name = name, EIN = ein, CompanyInformation = new { CompanyName = name, EIN = ein } });
            return (string)company["Id"];
        }

        // The words of every page of a PDF, space-separated.
        static string PdfText(byte[] pdf)
        {
            // PdfPig's GetWords groups each page's letters into words. Joining them with spaces
            // lets the tests search for names and numbers with Contains.
            using (var document = PdfDocument.Open(pdf))
                return string.Join(" ", document.GetPages().SelectMany(p => p.GetWords()).Select(w => w.Text));
        }

        // Adds documents to the module's database as a user does: a backup of it taken through the
        // server, with the documents put in, restored.
        void RestoreWith(params JObject[] documents)
        {
            using (var client = new HttpClient { BaseAddress = new Uri(host.BaseUrl) })
            {
                // The backup route returns the module's whole database as gzip-compressed JSON,
                // whose Docs array holds the stored documents.
                var backup = client.GetByteArrayAsync("api/app/backup/PRPay22").Result;
                JObject dump;
                using (var reader = new StreamReader(new GZipStream(new MemoryStream(backup), CompressionMode.Decompress)))
                    dump = JObject.Parse(reader.ReadToEnd());
                // The new documents are appended after the existing ones, so the restore puts back
                // everything already there plus these.
                foreach (var document in documents)
                    ((JArray)dump["Docs"]).Add(document);
                var zipped = new MemoryStream();
                // The writer and the gzip stream are disposed before zipped.ToArray runs, which
                // makes the compressed data and its gzip trailer complete. MemoryStream.ToArray
                // still works after the gzip stream has closed the stream.
                using (var gzip = new GZipStream(zipped, CompressionMode.Compress))
                using (var writer = new StreamWriter(gzip))
                    writer.Write(dump.ToString(Formatting.None));
                // The file goes in a multipart field named file. Only the exact reply
                // {"IsValid":true} passes, so a refused restore stops the test before its
                // documents are used.
                var restored = client.PostAsync("api/app/restore/PRPay22", new MultipartFormDataContent { { new ByteArrayContent(zipped.ToArray()), "file", "PRPay22.backup" } }).Result;
                Assert.Equal(@"{""IsValid"":true}", restored.Content.ReadAsStringAsync().Result);
            }
        }

        // A stored document of the module's entity type, with its key.
        static JObject Document(string key, string type, object values)
        {
            // The values become the document's fields. The @metadata object gives the key and type
            // that the database stores with them.
            var document = JObject.FromObject(values);
            // The entity name is the type with an s added, e.g. IRS941 gives IRS941s, which
            // matches the key prefix in IRS941s/900.
            document["@metadata"] = new JObject
            {
                ["@id"] = key,
                ["Raven-Entity-Name"] = type + "s",
                ["Raven-Clr-Type"] = "RalmeVia.Module.PRPay22.Data.Entities." + type + ", RalmeVia.Module.PRPay22"
            };
            return document;
        }

        [Fact]
        public void EFile_status_lists_a_companys_efiles_prints_them_and_updates_them_from_the_cloud()
        {
            var id = CreateCompany("EFile Co");
            // A 941-PR the cloud holds (sent by the test: it is Queued there), and a PIN
            // registration with an id the cloud never issued.
            var (status, sent) = Programs.Http("POST", host.CloudUrl + "api/v1/taxform/efile/send",
                JsonConvert.SerializeObject(new { Form = "IRS941PR", Data = Convert.ToBase64String(Encoding.UTF8.GetBytes("<Return/>")) }));
            Assert.Equal(200, status);
            // The cloud's reply carries the id it gave the return. The stored 941 uses that id as
            // its EFileId, so the update can find the return in the cloud.
            var efileId = (string)JObject.Parse(sent)["Id"];
            // The 941 is stored as Sent, so the Queued status that the list shows after the update
            // can only have come from the cloud.
            RestoreWith(
                Document("IRS941s/900", "IRS941", new { CompanyId = id, Year = 2022, Quarter = 2, EFileId = efileId, EFileStatus = "Sent", SubmittedDate = "2022-07-10T00:00:00" }),
                Document("IRS94xPinRegistrations/900", "IRS94xPinRegistration", new { CompanyId = id, EFileId = "unknown-to-the-cloud", EFileStatus = "InProcess", SubmittedDate = "2022-07-11T00:00:00" }));

            var path = "api/prpay22/company/efilestatus?companyId=" + id;
            // (The server's own task also asks for this update a minute after its start.)
            Assert.Equal(200, Call("GET", "api/prpay22/efilestatus/update").Status);

            // The cloud's status replaces the 941-PR's; the registration it does not know falls to
            // None, which the list leaves out.
            var efiles = JArray.Parse(Call("GET", path).Body);
            // Period is the year and quarter joined by a dot, here 2022.2 from the 941's Year and
            // Quarter. Only one row is expected.
            Assert.Equal(new[] { "IRS941PR 2022.2 Queued" }, efiles.Select(e => $"{e["Form"]} {e["Period"]} {e["EFileStatus"]}"));

            using (var client = new HttpClient())
            {
                // The PDF route takes the same companyId as the list. Only the content type and
                // the words of the file are checked, not its layout.
                var pdf = client.GetAsync(host.BaseUrl + "api/prpay22/company/efilestatus/printpdf?forceDownload=true&companyId=" + id).Result;
                Assert.Equal("application/pdf", pdf.Content.Headers.ContentType.MediaType);
                var text = PdfText(pdf.Content.ReadAsByteArrayAsync().Result);
                Assert.Contains("EFile Co", text);
                Assert.Contains("IRS941PR", text);
                Assert.Contains("2022.2", text);
            }
        }

        [Fact]
        public void Replication_to_another_server_is_added_on_both_then_removed()
        {
            // The other machine: a second server on its own stand-ins.
            using (var other = new ServerHost())
            {
                // Reads a server's replication settings: Server is the target it replicates to,
                // and Clients are the servers that replicate to it.
                Func<ServerHost, JObject> replication = h => JObject.Parse(Programs.Http("GET", h.BaseUrl + "api/app/replication/PRPay22").Body);

                var added = Call("POST", "api/prpay22/replication", new { IPAddress = "localhost", Port = other.Port });
                Assert.True(added.Status == 200, added.Body);
                Assert.Equal("http://localhost:" + other.Port + "/", (string)replication(host)["Server"]);
                Assert.Equal(new[] { host.RavenUrl.TrimEnd('/').Replace("localhost", Environment.MachineName) }, replication(other)["Clients"].Select(c => (string)c));

                // The DELETE needs no body. It clears Server on the host and also removes the host
                // from the other server's Clients.
                Assert.Equal(200, Call("DELETE", "api/prpay22/replication").Status);
                Assert.Equal(JTokenType.Null, replication(host)["Server"].Type);
                Assert.Empty(replication(other)["Clients"]);
            }
        }

        [Fact]
        public void Replication_refuses_an_incomplete_address_and_this_machine()
        {
            // An empty address with port 0 is refused with a JSON array of two messages.
            var (status, body) = Call("POST", "api/prpay22/replication", new { IPAddress = "", Port = 0 });
            Assert.Equal(400, status);
            Assert.Equal(2, JArray.Parse(body).Count);

            (status, body) = Call("POST", "api/prpay22/replication", new { IPAddress = Environment.MachineName, Port = 8080 });
            Assert.Equal(400, status);
            Assert.Equal("UI_NetworkData_ErrorMessage_HostnameSameAsMachine", (string)JObject.Parse(body)["Error"]);
        }

        [Fact]
        public void Home_page_is_the_index_view_and_sets_the_language_cookie_once()
        {
            // UseCookies = false stops the handler from keeping cookies between the two requests.
            // Each request then carries only the Cookie header that the lambda adds.
            using (var client = new HttpClient(new HttpClientHandler { UseCookies = false }))
            {
                Func<string, HttpResponseMessage> home = cookie =>
                {
                    var request = new HttpRequestMessage(HttpMethod.Get, host.BaseUrl + "prpay22/");
                    request.Headers.Accept.ParseAdd("text/html");
                    if (cookie != null)
                        request.Headers.Add("Cookie", cookie);
                    return client.SendAsync(request).Result;
                };

                var first = home(null);
                // The home route answers 203 rather than 200. It serves the module's index.html
                // from the server's views folder unchanged.
                Assert.Equal(203, (int)first.StatusCode);
                Assert.Equal(File.ReadAllText(Path.Combine(host.Folder, "Modules", "prpay22", "views", "prpay22", "index.html")), first.Content.ReadAsStringAsync().Result);
                // A new installation's language is Spanish (LanguageId 2).
                Assert.StartsWith("language=Spanish", first.Headers.GetValues("Set-Cookie").Single());

                // When a language cookie is already sent, the route sets none, even though English
                // differs from the language it set on the first request.
                var again = home("language=English");
                Assert.Equal(203, (int)again.StatusCode);
                Assert.False(again.Headers.Contains("Set-Cookie"));
            }
        }

        [Fact]
        public void Scripts_and_styles_are_served_minified_with_cache_headers()
        {
            using (var client = new HttpClient())
            {
                // TrimEnd drops a trailing semicolon, so the minified script matches whether or
                // not the minifier writes one.
                var js = client.GetAsync(host.BaseUrl + "prpay22/js").Result;
                Assert.Equal("application/javascript", js.Content.Headers.ContentType.MediaType);
                Assert.Equal(@"(function(n){n.prpay={module:""prpay22"",api:""/api/prpay22""}})(window)", js.Content.ReadAsStringAsync().Result.TrimEnd(';'));
                // Both responses are versioned by the last write time of the module's DLL in the
                // server's folder.
                var written = File.GetLastWriteTimeUtc(Path.Combine(host.Folder, "Modules", "RalmeVia.Module.PRPay22.dll"));
                // The ETag is the tick count of the DLL's write time. When the typed ETag header
                // is null, the raw header value is compared instead.
                Assert.Equal(written.Ticks.ToString(), js.Headers.ETag?.Tag ?? js.Headers.GetValues("ETag").Single());

                var css = client.GetAsync(host.BaseUrl + "prpay22/css").Result;
                Assert.Equal("text/css", css.Content.Headers.ContentType.MediaType);
                Assert.Equal("body{margin:0;font-family:Arial,sans-serif}", css.Content.ReadAsStringAsync().Result);
                // Last-Modified is compared in RFC 1123 form ("R"), which keeps whole seconds
                // only, so fractions of a second in the DLL's time do not matter.
                Assert.Equal(written.ToString("R"), css.Content.Headers.LastModified?.ToString("R"));
            }
        }

        [Fact]
        public void Reports_overview_saves_preferences_shows_each_reports_status_and_hides_a_report()
        {
            var id = CreateCompany("Overview Co");
            var path = "api/prpay22/company/reportstatus";

            // A new company's preferences show the 941-PR and hide the W-2.
            var preferences = Json("GET", path + "/preferences?companyId=" + id);
            Assert.True((bool)preferences["Show941PR"]);
            Assert.False((bool)preferences["ShowW2"]);

            preferences["ShowW2"] = true;
            // The preferences go back as JSON text, which Call sends unchanged.
            Assert.Equal(200, Call("POST", path + "/preferences?companyId=" + id, preferences.ToString()).Status);
            Assert.True((bool)Json("GET", path + "/preferences?companyId=" + id)["ShowW2"]);

            var overview = Json("GET", path + "?companyId=" + id);
            // The 941 has one status per quarter, and a new company has done no work in any of the
            // four.
            Assert.Equal(new[] { "NoWorkDone", "NoWorkDone", "NoWorkDone", "NoWorkDone" }, overview["Quarterly"]["941"]["Status"].Select(s => (string)s));
            // The W-2 is enabled because ShowW2 was just saved as true.
            Assert.True((bool)overview["Annual"]["w2"]["IsEnabled"]);
            Assert.Equal("Void", (string)overview["Annual"]["xmas"]["Status"][0]);

            // Disabling names the report by its overview key, and the 941 then reads as not
            // enabled.
            Assert.Equal(200, Call("POST", path + "/disable?companyId=" + id, new { Report = "941" }).Status);
            Assert.False((bool)Json("GET", path + "?companyId=" + id)["Quarterly"]["941"]["IsEnabled"]);
        }

        [Fact]
        public void Reports_overview_shows_only_the_reports_of_its_year()
        {
            var id = CreateCompany("Overview Years Co");
            // The overview covers the application's year, so the documents are dated relative to
            // it.
            var year = (int)Json("GET", "api/prpay22/application")["Year"];
            RestoreWith(
                Document("IRS941s/901", "IRS941", new { CompanyId = id, Year = year - 1, Quarter = 1, ManuallySubmitted = true }),
                Document("IRS941s/902", "IRS941", new { CompanyId = id, Year = year, Quarter = 2, ManuallySubmitted = true }),
                Document("IRS944s/901", "IRS944", new { CompanyId = id, Year = year - 1, Submitted = true }));

            var overview = Json("GET", "api/prpay22/company/reportstatus?companyId=" + id);
            // Only this year's 941, in quarter 2, counts, so the second of the four statuses is
            // Submitted. Last year's quarter 1 leaves the first status at NoWorkDone.
            Assert.Equal(new[] { "NoWorkDone", "Submitted", "NoWorkDone", "NoWorkDone" }, overview["Quarterly"]["941"]["Status"].Select(s => (string)s));
            // Last year's submitted 944 does not make this year's 944 Submitted.
            Assert.Equal("NoWorkDone", (string)overview["Annual"]["944"]["Status"][0]);
        }

        // A company with one employee and one payroll of the given wages, made through the
        // people routes; returns the report viewer's query for the company's payrolls report.
        string PayrollReportQuery(string company, string lastName, decimal wages)
        {
            // The March 15 pay date falls in the application's year, which the report's
            // DataSelectionYear also names.
            var year = (int)Json("GET", "api/prpay22/application")["Year"];
            var companyId = CreateCompany(company);
            // The SSN ends in four random digits, from 1000 to 9998, so employees made by separate
            // calls do not share an SSN.
            var employee = (string)Json("POST", "api/prpay22/employee?companyId=" + Uri.EscapeDataString(companyId),
                new { CompanyId = companyId, SSN = "581-22-" + new Random().Next(1000, 9999), FirstName = "Ana", LastName = lastName, BirthDate = "1980-05-01", IsRegular = true })["Id"];
            Json("PUT", "api/prpay22/payroll?employeeId=" + Uri.EscapeDataString(employee),
                new { EmployeeId = employee, PayDate = year + "-03-15", CalculateDeductions = true, Taxable = new { Wages = wages }, Deductions = new { TotalWeeks = 1 } });
            // The query has no ExportType, so each caller appends Pdf or Excel. The company id and
            // name are escaped because the name contains a space.
            return "prpay22/reports/viewer/pdf/?forceDownload=false&CompanyId=" + Uri.EscapeDataString(companyId) + "&CompanyName=" + Uri.EscapeDataString(company)
                + "&DataSelectionId=Employees&DataSelectionPayrollType=Payrolls&PeriodSelectionId=Dates&DataSelectionYear=" + year;
        }

        [Fact]
        public void Report_viewer_renders_a_payrolls_report_as_PDF_with_the_employee_and_the_wages()
        {
            using (var client = new HttpClient())
            {
                // The same query is used again below with =Payrolls& replaced by
                // =DeductionsReports&, which changes only DataSelectionPayrollType.
                var query = PayrollReportQuery("Viewer Co", "Marrero", 1234.56m) + "&ExportType=Pdf";
                var response = client.GetAsync(host.BaseUrl + query).Result;
                Assert.Equal("application/pdf", response.Content.Headers.ContentType.MediaType);
                var text = PdfText(response.Content.ReadAsByteArrayAsync().Result);
                Assert.Contains("Marrero", text);
                // Commas are removed first so a thousands separator, as in 1,234.56, still
                // matches.
                Assert.Contains("1234.56", text.Replace(",", ""));
                // The deductions report of all the employees (none chosen) looks each payroll's employee up.
                response = client.GetAsync(host.BaseUrl + query.Replace("=Payrolls&", "=DeductionsReports&")).Result;
                Assert.Equal("application/pdf", response.Content.Headers.ContentType.MediaType);
                Assert.Contains("Marrero", PdfText(response.Content.ReadAsByteArrayAsync().Result));
            }
        }

        [Fact]
        public void Report_viewer_gives_the_payrolls_report_as_an_Excel_download()
        {
            using (var client = new HttpClient())
            {
                var response = client.GetAsync(host.BaseUrl + PayrollReportQuery("Excel Co", "Figueroa", 987.65m) + "&ExportType=Excel").Result;
                Assert.Equal("application/vnd.ms-excel", response.Content.Headers.ContentType.MediaType);
                // The file name is PayrollsReport_ followed by the company name without its space,
                // so Excel Co becomes ExcelCo.
                Assert.Equal("PayrollsReport_ExcelCo.xls", response.Content.Headers.ContentDisposition.FileName.Trim('"'));
                // HSSFWorkbook reads the binary .xls format that the application/vnd.ms-excel
                // content type names.
                var sheet = new HSSFWorkbook(new MemoryStream(response.Content.ReadAsByteArrayAsync().Result)).GetSheetAt(0);
                // GetRow returns null for rows that do not exist in the sheet, so those are
                // skipped before the remaining cells are turned into text.
                var cells = Enumerable.Range(0, sheet.LastRowNum + 1).Select(sheet.GetRow).Where(r => r != null).SelectMany(r => r.Cells).Select(c => c.ToString()).ToList();
                Assert.Contains(cells, c => c.Contains("Figueroa"));
                // The wages must be a cell that reads exactly 987.65, while the last name only
                // needs to appear within some cell.
                Assert.Contains("987.65", cells);
            }
        }

        [Fact]
        public void Report_viewer_shows_the_no_data_page_for_a_company_without_payrolls()
        {
            var year = (int)Json("GET", "api/prpay22/application")["Year"];
            var company = CreateCompany("Empty Co");
            // The company has no employees, so the deductions report for it has no rows to show.
            var (status, body) = Call("GET", "prpay22/reports/viewer/pdf/?forceDownload=false&CompanyId=" + Uri.EscapeDataString(company)
                + "&CompanyName=Empty%20Co&DataSelectionId=Employees&DataSelectionPayrollType=DeductionsReports&PeriodSelectionId=Dates&ExportType=Pdf&DataSelectionYear=" + year);
            Assert.Equal(200, status);
            // Either the English or the Spanish wording of the no-data page passes.
            Assert.True(body.Contains("No data was found with the selection criteria.") || body.Contains("No se encontraron datos"), body);
        }
    }
}
