/*
 * Drives the payroll module's import and export routes end to end over HTTP, against one shared
 * server per test class. Helpers build each accepted input in memory: quoted comma-separated
 * lines, DBF tables packed into a zip, gzip-compressed JSON backups, and CSV reports read through
 * conversion templates. Each input is posted as a multipart form. Results are read back through
 * the export route and Records, through entity routes, or through the server's own backup. The
 * server keeps its data across tests, so each test makes its own company under a random EIN and a
 * Unique name. Payroll and payment tests first build a company with an employee and a contractor
 * through the DBF import.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using Newtonsoft.Json.Linq;
using Xunit;

namespace RalmeVia.Tests
{
    // The server with the previous year's module stand-in in Modules/ beside PRPay22, as the README
    // says a user puts it there, so the import from the previous year's database has its PRPay21.
    public class ServerWithPreviousYear : ServerHost
    {
        /// <summary>
        /// Copies the previous-year module assembly from its build output folder into the modules
        /// folder it is handed, under the same file name; File.Copy throws if a file of that name
        /// is already there.
        /// </summary>
        protected override void AddModules(string modules)
        {
            File.Copy(Path.Combine(Programs.OutputOf("stubs/RalmeVia.Module.PRPay21"), "RalmeVia.Module.PRPay21.dll"), Path.Combine(modules, "RalmeVia.Module.PRPay21.dll"));
        }
    }

    // The payroll module's imports and exports (/api/prpay22/import, /api/prpay22/export) as the
    // server loads it at its start (one server for the class), called over HTTP with files the
    // tests write: text files, conversion templates, backups the server's own backup route wrote.
    public class ImportExportTests : IClassFixture<ServerWithPreviousYear>
    {
        /// <summary>
        /// The shared fixture. Paths given to Call, Upload and Export have no leading slash and are
        /// appended straight to its BaseUrl.
        /// </summary>
        readonly ServerHost host;

        /// <summary>
        /// xUnit makes a new instance for each test while the fixture and its server stay, so this
        /// application GET runs before every test and must answer 200, or the test fails in its
        /// constructor.
        /// </summary>
        public ImportExportTests(ServerWithPreviousYear host)
        {
            this.host = host;
            // The client loads the application first: that creates its record, which the imports read.
            Assert.Equal(200, Call("GET", "api/prpay22/application/").Status);
        }

        (int Status, string Body) Call(string method, string path, string json = null) => Programs.Http(method, host.BaseUrl + path, method == "GET" ? null : json ?? "{}");

        JObject Json(string method, string path, string json = null)
        {
            // Call sends no body on GET and an empty JSON object when a non-GET call passes none,
            // so every route that reads a body gets valid JSON.
            var response = Call(method, path, json);
            // The failure message carries method, path, status and body, so a refused call shows
            // the server's own error text; any status but 200, other 2xx codes included, fails
            // here.
            Assert.True(response.Status == 200, $"{method} {path}: {response.Status} {response.Body}");
            // JObject.Parse throws on a JSON array or scalar, so Json serves only routes that
            // answer an object.
            return JObject.Parse(response.Body);
        }

        // Posts one file and form fields as a browser's upload form does.
        (int Status, string Body) Upload(string path, string fileName, byte[] file, IDictionary<string, string> fields = null)
        {
            // A fresh HttpClient for each upload, disposed together with the form once the answer
            // has been read.
            using (var client = new HttpClient())
            using (var form = new MultipartFormDataContent())
            {
                // With no fields, a new empty dictionary is used, so the form then holds only the
                // file part.
                foreach (var field in fields ?? new Dictionary<string, string>())
                    form.Add(new StringContent(field.Value), field.Key);
                var content = new ByteArrayContent(file);
                content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/octet-stream");
                // The file part goes last under the name "file", with the caller's file name and
                // an octet-stream type whatever the bytes hold.
                form.Add(content, "file", fileName);
                // Blocking on Result keeps the helper synchronous. Neither status nor body is
                // checked here, so callers can assert refusals such as 400 and 500 themselves.
                var response = client.PostAsync(host.BaseUrl + path, form).Result;
                return ((int)response.StatusCode, response.Content.ReadAsStringAsync().Result);
            }
        }

        /// <summary>
        /// Builds an EIN of the form 66-NNNNNNN, its seven digits drawn from 1000000 to 9999998,
        /// e.g. 66-4821937. Seeding Random from a new Guid's hash gives calls made in the same
        /// instant different seeds. Tests that match on digits only strip the dash, giving
        /// 664821937.
        /// </summary>
        static string NewEin() => "66-" + new Random(Guid.NewGuid().GetHashCode()).Next(1000000, 9999999);

        /// <summary>
        /// Returns eight hex characters of a new Guid (format N drops the dashes). They are
        /// appended to names so that records from different tests on the shared server stay apart.
        /// </summary>
        static string Unique() => Guid.NewGuid().ToString("N").Substring(0, 8);

        JObject CreateCompany(string name, string ein = null)
        {
            // Only name, EIN and phone are sent, and a null ein draws a fresh one. The whole
            // answer is returned, and callers read its Id.
            return Json("POST", "api/prpay22/company/", new JObject { ["Name"] = name, ["EIN"] = ein ?? NewEin(), ["Phone"] = "7875551234" }.ToString());
        }

        /// <summary>
        /// The import info answer. Tests read its Companies list (Id, Name, EIN) and its Templates
        /// list (Id, Name, Type, Wages).
        /// </summary>
        JObject Info() => Json("GET", "api/prpay22/import/info");

        /// <summary>
        /// The same PUT creates a template when the object has no Id and updates the stored one
        /// when it carries one, as the template test shows; only the answer's Data member is
        /// returned.
        /// </summary>
        JObject SaveTemplate(JObject template) => (JObject)Json("PUT", "api/prpay22/import/template", template.ToString())["Data"];

        // A company line of the text layout: EIN, name, first name, address, urbanization, city, state, zip, phone, filler, email,
        // the default contact (first and last name, filler, phone, email), commercial name, inactive, industrial code, entity type, physical address.
        static string CompanyLine(string ein, string name, string zip, string contact = "Ana", string industrialCode = "11", string entityType = "C") =>
            $"\"{ein}\",\"{name}\",\"\",\"100 Calle Luna\",\"Urb Sol\",\"San Juan\",\"PR\",\"{zip}\",\"7875550000\",\"\",\"\",\"{contact}\",\"Rivera\",\"\",\"7875550101\",\"{contact}@example.com\",\"{name}\",\"N\",\"{industrialCode}\",\"{entityType}\",\"\",\"\",\"\",\"\",\"00901\"";

        string TextImport(string type, string content)
        {
            // The content is sent as UTF-8 under the file name import.txt, and the TextImportType
            // form field chooses the layout.
            var response = Upload("api/prpay22/import/text", "import.txt", Encoding.UTF8.GetBytes(content), new Dictionary<string, string> { ["TextImportType"] = type });
            // Validation failures still answer 200, with Errors in the body, so callers check the
            // returned body for Success or Errors.
            Assert.True(response.Status == 200, response.Body);
            return response.Body;
        }

        string Export(string companyId, string type, string dateFrom = "2022-01-01", string dateTo = null)
        {
            using (var client = new HttpClient())
            {
                // Company ids contain a slash and are escaped. DateTo is added only when given, so
                // by default the export runs from DateFrom onward. ExportType chooses the layout:
                // Company, Contractor, Employee, Payroll or Payment6SP in these tests.
                var response = client.GetAsync(host.BaseUrl + "api/prpay22/export/?Companies=" + Uri.EscapeDataString(companyId) + "&ExportType=" + type + "&DateFrom=" + dateFrom + (dateTo == null ? "" : "&DateTo=" + dateTo)).Result;
                var body = response.Content.ReadAsStringAsync().Result;
                Assert.True(response.IsSuccessStatusCode, body);
                // Checks that the answer is a file download. Without a Content-Disposition header,
                // ContentDisposition is null and this line throws.
                Assert.StartsWith("attachment", response.Content.Headers.ContentDisposition.DispositionType);
                return body;
            }
        }

        /// <summary>
        /// The two templates are saved in an order their names do not sort in, so the sort check
        /// fails if the list merely follows insertion order.
        /// </summary>
        [Fact]
        public void Info_lists_this_years_companies_and_templates_by_name()
        {
            var name = "Info Co " + Unique();
            CreateCompany(name);
            SaveTemplate(new JObject { ["Name"] = "Info template " + Unique(), ["Type"] = "Quickbooks", ["Wages"] = "Salary" });
            SaveTemplate(new JObject { ["Name"] = "A template " + Unique(), ["Type"] = "PeachTree", ["Wages"] = "Pay" });

            var info = Info();
            // Companies are matched by name, which Unique keeps distinct on the shared server.
            Assert.Contains(name, info["Companies"].Select(c => (string)c["Name"]));
            var templates = info["Templates"].Select(t => (string)t["Name"]).ToList();
            // The list must equal its own sorted copy. OrderBy uses the default culture-aware
            // string comparer, so the server's order must agree with it for every template on the
            // shared server, not only the two made here.
            Assert.Equal(templates.OrderBy(t => t).ToList(), templates);
        }

        [Fact]
        public void Conversion_templates_are_created_updated_and_deleted()
        {
            var name = "Template " + Unique();
            var created = SaveTemplate(new JObject { ["Name"] = name, ["Type"] = "Quickbooks", ["Wages"] = "Salary" });
            var id = (string)created["Id"];
            // A template saved without an Id gets one in the conversiontemplates collection; the
            // prefix is compared ignoring case.
            Assert.StartsWith("conversiontemplates/", id, StringComparison.OrdinalIgnoreCase);

            // Saving again with the same Id and a new Type and Wages must keep the Id, which shows
            // an update rather than a second template.
            var updated = SaveTemplate(new JObject { ["Id"] = id, ["Name"] = name, ["Type"] = "PeachTree", ["Wages"] = "Regular Pay" });
            Assert.Equal(id, (string)updated["Id"]);
            var listed = Info()["Templates"].Single(t => (string)t["Id"] == id);
            Assert.Equal("Regular Pay", (string)listed["Wages"]);
            Assert.Equal("PeachTree", (string)listed["Type"]);

            // The id contains a slash and travels escaped in the query string.
            Assert.Equal(200, Call("DELETE", "api/prpay22/import/template?id=" + Uri.EscapeDataString(id)).Status);
            Assert.DoesNotContain(id, Info()["Templates"].Select(t => (string)t["Id"]));
        }

        [Fact]
        public void A_company_text_file_is_imported_and_the_company_export_writes_it_back()
        {
            // Two companies with different zips. The second line also changes the contact name,
            // industrial code and entity type, so the export must carry each line's own values.
            var lines = new[] { CompanyLine(NewEin(), "Text Co " + Unique(), "00901"), CompanyLine(NewEin(), "Text Co " + Unique(), "00731", "Luis", "23", "P") };
            // The lines are joined with CRLF and end with a trailing CRLF.
            Assert.Contains("\"Success\":true", TextImport("Company", string.Join("\r\n", lines) + "\r\n"));

            // Each company's file holds what was imported (the inactive mark written F), postal
            // address, default contact, industrial code and entity type included, so it imports back.
            foreach (var line in Records(string.Join("\r\n", lines)))
            {
                // Records strips the quotes, so field 0 is the EIN as written, dash included,
                // matching the EIN the info list holds.
                var company = Info()["Companies"].Single(c => (string)c["EIN"] == line[0]);
                Assert.Equal(line[1], (string)company["Name"]);
                // Field 17 is the inactive mark, written N in CompanyLine; the export writes it as
                // F, so it is swapped before the whole line is compared.
                line[17] = "F";
                // The company's export holds exactly one record, and it must match the edited line
                // in all 25 fields.
                Assert.Equal(line, Records(Export((string)company["Id"], "Company")).Single());
            }

            // Importing a company again updates its default contact rather than adding another.
            TextImport("Company", lines[0] + "\r\n");
            // Records of the single line gives back its EIN for the lookup.
            var again = Info()["Companies"].Single(c => (string)c["EIN"] == Records(lines[0]).Single()[0]);
            // Exactly one contact after two imports of the same line.
            Assert.Single(Json("GET", "api/prpay22/company/?companyId=" + Uri.EscapeDataString((string)again["Id"]))["Contacts"]);
        }

        // A contractor line of the text layout: EIN, SSN, last names, first names, street, urbanization, city, state, zip, then 17 more fields
        // (retirement plan code, ..., waiver certificate, waiver type, waiver number, inactive, ..., exemption code).
        static string ContractorLine(string ein, string ssn, string street, string zip, string retirement = "", string waiver = "", string waiverType = "", string inactive = "", string exempt = "", string alternateId = "") =>
            string.Join(",", new[] { ein, ssn, "Torres Diaz", "Luis", street, "", "Ponce", "PR", zip, retirement, "", "", "", "", "", "", "", waiver, waiverType, "", inactive, alternateId, "", "", "", exempt }.Select(f => "\"" + f + "\"")) + "\r\n";

        [Fact]
        public void A_contractor_text_file_adds_the_contractors_of_known_employers_and_updates_them_on_a_second_import()
        {
            // The company EIN without its dash: the form the contractor lines carry and the form
            // the info list is matched on here.
            var ein = NewEin().Replace("-", "");
            CreateCompany("Contractor Text Co " + Unique(), ein);
            // CreateCompany's answer is not used; the id is read back from the info list by the
            // dash-free EIN.
            var id = (string)Info()["Companies"].Single(c => (string)c["EIN"] == ein)["Id"];
            // A stored contractor known only by an alternate id (its SSN holds no digit) does not stop the import.
            Json("POST", "api/prpay22/contractor/", new JObject { ["CompanyId"] = id, ["FirstName"] = "Ana", ["LastName"] = "Vega", ["SSN"] = "", ["AlternateId"] = "EXT-1" }.ToString());
            // The marks read T/F (or Y/N), an SSN of eight digits is padded, and an exemption code
            // overrides a waiver.
            TextImport("Contractor", ContractorLine(ein, "591112222", "9 Calle Luna", "731", "R", "T", "P", "F") + ContractorLine(NewEin(), "592223333", "1 Calle Sol", "00901")
                + ContractorLine(ein, "59333444", "3 Calle Sol", "00731", "C", "T", "T", "T", " B "));
            // The import gets three lines. The first, for this company, has a three-digit zip,
            // retirement R, waiver T, waiver type P and inactive F. The second names an EIN no
            // company holds. The third has an eight-digit SSN, retirement C, all marks T and
            // exemption code " B ". The first contractor's nine leading exported fields show its
            // zip padded to five digits: 731 becomes 00731.
            Assert.Equal(new[] { ein, "591112222", "Torres Diaz", "Luis", "9 Calle Luna", "", "Ponce", "PR", "00731" }, Records(Export(id, "Contractor")).Single(c => c[1] == "591112222").Take(9));
            // Both contractors are fetched by SSN through GIDLocal, the eight-digit 59333444 as
            // 059333444, which proves the left zero pad. Each contractor's six properties are
            // joined with spaces, and a null reads as empty.
            var marks = new[] { "591112222", "059333444" }.Select(ssn => Json("GET", "api/prpay22/contractor/GIDLocal?companyId=" + Uri.EscapeDataString(id) + "&gid=" + ssn)["Data"])
                .Select(c => string.Join(" ", new[] { "IsInactive", "HasWaiverCertificate", "WaiverTypeId", "RetirementPlansAndAnnuitiesTypeId", "HasExemptCode", "ExemptCode" }.Select(m => (string)c[m])));
            // The first contractor is active, keeps its waiver certificate, and reads P as Partial
            // and R as Resident, with no exemption. The third is inactive. Its T waiver and T
            // waiver type are dropped because an exemption code is present, C reads as
            // NonresidentUSCitizen, and " B " is stored trimmed and lower-cased as b.
            Assert.Equal(new[] { "False True Partial Resident False ", "True False  NonresidentUSCitizen True b" }, marks);

            // Two contractors whose alternate ids are prefixes of one another are both stored.
            TextImport("Contractor", ContractorLine(ein, "591112222", "12 Calle Mar", "00731") + ContractorLine(ein, "000000000", "4 Calle Sol", "00731", alternateId: "FOR-12")
                + ContractorLine(ein, "000000000", "5 Calle Sol", "00731", alternateId: "FOR-1"));
            // The second import repeats SSN 591112222 with a new street, field 4. The street must
            // replace the old one rather than add a contractor, since Single still finds one
            // record. The import also adds two contractors with SSN 000000000, told apart only by
            // the alternate ids FOR-12 and FOR-1.
            Assert.Equal("12 Calle Mar", Records(Export(id, "Contractor")).Single(c => c[1] == "591112222")[4]);
            // The contractor whose alternate id is a prefix of the other's must be in the export
            // too.
            Assert.Contains("5 Calle Sol", Records(Export(id, "Contractor")).Select(c => c[4]));
        }

        // An employee line of the text layout (51 fields): SSN, employer, number, inactive, names,
        // birth date, address 1 and 2, city, state, zip, the marks (F), ..., NewEmployeeAct4 (41st).
        static string EmployeeLine(string ein, string ssn, string firstName, string address1, string address2, string newEmployeeAct4)
        {
            // Starts from 51 empty fields, so any position left unset comes out as an empty quoted
            // value.
            var fields = Enumerable.Repeat("", 51).ToArray();
            // Positions 0 to 13: SSN, EIN, employee number E1, inactive F, first name, blank, last
            // name, blank, birth date as yyyyMMdd, the two address lines, city, state and zip.
            new[] { ssn, ein, "E1", "F", firstName, "", "Rivera", "", "19800214", address1, address2, "Ponce", "PR", "00731" }.CopyTo(fields, 0);
            // The thirteen positions that hold yes/no marks are set to F.
            foreach (var mark in new[] { 15, 16, 21, 26, 30, 32, 36, 37, 44, 45, 46, 47, 48 })
                fields[mark] = "F";
            // Fields 19 and 50 hold 0.
            fields[19] = fields[50] = "0";
            // Index 40, the 41st field, carries the Act 4 mark under test.
            fields[40] = newEmployeeAct4;
            // Each field is quoted, joined by commas and ended with CRLF, so lines can be
            // concatenated into one file.
            return string.Join(",", fields.Select(f => "\"" + f + "\"")) + "\r\n";
        }

        [Fact]
        public void An_employee_text_file_adds_the_employees_of_known_employers_as_the_employee_export_writes_them()
        {
            var ein = NewEin().Replace("-", "");
            var id = (string)CreateCompany("Employee Text Co " + Unique(), ein)["Id"];
            // Two employees of the new company: one with an eight-digit SSN and Act 4 mark N, the
            // other with nine digits and mark Y.
            Assert.Contains("\"Success\":true", TextImport("Employee", EmployeeLine(ein, "58123456", "Pedro", "5 Calle Mar", "Urb Sol", "N") + EmployeeLine(ein, "582223333", "Marta", "7 Calle Luna", "Urb Mar", "Y")));

            // The SSN of eight digits is padded, the addresses and the Act 4 marks come back as imported.
            var employees = Records(Export(id, "Employee")).ToDictionary(e => e[0]);
            // The export is keyed by field 0, where 58123456 comes back left-padded as 058123456.
            Assert.Equal(new[] { "058123456", "582223333" }, employees.Keys.OrderBy(k => k));
            // Positions 4, 9, 10 and 40 of the export match those of EmployeeLine (first name,
            // both address lines, Act 4 mark), so the export writes fields at the same positions
            // it reads them from.
            Assert.Equal(new[] { "Pedro", "5 Calle Mar", "Urb Sol", "N" }, new[] { 4, 9, 10, 40 }.Select(i => employees["058123456"][i]));
            Assert.Equal(new[] { "Marta", "7 Calle Luna", "Urb Mar", "Y" }, new[] { 4, 9, 10, 40 }.Select(i => employees["582223333"][i]));
        }

        [Fact]
        public void Text_import_answers_its_validation_errors_and_imports_nothing()
        {
            // A zip code of six digits is neither a zip nor a zip+4.
            var ein = NewEin();
            var badZip = JObject.Parse(TextImport("Company", CompanyLine(ein, "Bad Zip Co", "009011") + "\r\n"));
            var error = badZip["Errors"].Single();
            Assert.Equal("UI_DataMgmt_Import_Error_Validation", (string)error["Type"]);
            Assert.Equal("UI_DataMgmt_Import_Error_Company_Zip", (string)error["ValidationMessage"]);
            Assert.Equal(new[] { "Zip", "1" }, error["Parameters"].Select(p => (string)p));

            // A line without a city misses a required field.
            var noCity = JObject.Parse(TextImport("Company", CompanyLine(ein, "No City Co", "00901").Replace("\"San Juan\"", "\"\"") + "\r\n"));
            Assert.Equal(new[] { "City", "1" }, noCity["Errors"].Single()["Parameters"].Select(p => (string)p));

            // Both failing lines used the same EIN, and neither attempt stored a company with it.
            Assert.DoesNotContain(ein, Info()["Companies"].Select(c => (string)c["EIN"]));

            // No import type.
            var response = Upload("api/prpay22/import/text", "import.txt", Encoding.UTF8.GetBytes("x"));
            // Without the TextImportType field, the route refuses the upload with 400, unlike the
            // validation errors above, which answer 200.
            Assert.Equal(400, response.Status);
            Assert.Contains("UI_Import_Message_NoImportTypeSelected", response.Body);
        }

        // A document of a PRPay21 backup: the previous year's entity of the same shape, with its key.
        static JObject PreviousYearDoc(string key, string collection, string type, JObject values)
        {
            // Stamps the metadata each backup document carries: its key as @id, the collection as
            // entity name, and the previous module's entity type with its assembly. The values
            // object is changed in place and returned.
            values["@metadata"] = new JObject { ["@id"] = key, ["Raven-Entity-Name"] = collection, ["Raven-Clr-Type"] = "RalmeVia.Module.PRPay21.Data.Entities." + type + ", RalmeVia.Module.PRPay21" };
            return values;
        }

        [Fact]
        public void Import_from_the_previous_years_database_brings_its_companies_and_employees()
        {
            // Two company EINs and a shared name prefix; company A gets the two contractors and
            // company B the employee.
            string ein1 = NewEin(), ein2 = NewEin(), name = "Previous Co " + Unique();
            var backup = WriteBackup(new JObject
            {
                ["Docs"] = new JArray(
                    PreviousYearDoc("companies/1", "Companies", "Company", new JObject { ["Name"] = name + " A", ["EIN"] = ein1 }),
                    PreviousYearDoc("companies/2", "Companies", "Company", new JObject { ["Name"] = name + " B", ["EIN"] = ein2 }),
                    PreviousYearDoc("employees/1", "Employees", "Employee", new JObject { ["CompanyId"] = "companies/2", ["FirstName"] = "Ana", ["LastName"] = "Rivera", ["SSN"] = "581234567" }),
                    // Two contractors of one company sharing an SSN, told apart by the alternate id.
                    PreviousYearDoc("contractors/1", "Contractors", "Contractor", new JObject { ["CompanyId"] = "companies/1", ["FirstName"] = "Luis", ["LastName"] = "Ortiz", ["SSN"] = "581234568", ["AlternateId"] = "A1" }),
                    PreviousYearDoc("contractors/2", "Contractors", "Contractor", new JObject { ["CompanyId"] = "companies/1", ["FirstName"] = "Luis", ["LastName"] = "Ortiz", ["SSN"] = "581234568" }))
            });
            // The hand-built dump is restored into the previous year's database through the app
            // restore route named PRPay21.
            var restored = Upload("api/app/restore/PRPay21", "PRPay21.backup", backup);
            // Status and body are compared as one tuple, so the body must be exactly this JSON
            // text.
            Assert.Equal((200, @"{""IsValid"":true}"), restored);

            // The import reads the restored database. skipExistingCompanies gets the same value 3
            // that the file imports send as DuplicateCompany.
            var response = Call("POST", "api/prpay22/import/fromPRPayPreviousVersion?skipExistingCompanies=3");
            Assert.True(response.Status == 200, response.Body);
            var companies = Info()["Companies"];
            Assert.Equal(name + " A", (string)companies.Single(c => (string)c["EIN"] == ein1)["Name"]);
            var idA = (string)companies.Single(c => (string)c["EIN"] == ein1)["Id"];
            // Both contractors of company A come across, although they share SSN and name and
            // differ only in the alternate id on one of them.
            Assert.Equal(2, Json("PUT", "api/prpay22/contractor/getAllList?companyId=" + Uri.EscapeDataString(idA), "{}")["Collection"].Count());
            var id = (string)companies.Single(c => (string)c["EIN"] == ein2)["Id"];
            // Company B's single employee arrives with the names and SSN in the dump. Its document
            // pointed at the previous-year key companies/2, so that link was carried to the new
            // company.
            var employee = Json("PUT", "api/prpay22/employee/getAll?companyId=" + Uri.EscapeDataString(id), "{}")["Collection"].Single();
            Assert.Equal(new[] { "Ana", "Rivera", "581234567" }, new[] { (string)employee["FirstName"], (string)employee["LastName"], (string)employee["SSN"] });
        }

        /// <summary>
        /// Downloads this year's backup as raw bytes, which ReadBackup unpacks.
        /// </summary>
        byte[] Backup()
        {
            using (var client = new HttpClient())
                return client.GetByteArrayAsync(host.BaseUrl + "api/app/backup/PRPay22").Result;
        }

        static JObject ReadBackup(byte[] backup)
        {
            // The backup is one gzip-compressed JSON document, read whole and parsed; the tests
            // use its Docs array, where each doc carries @metadata.
            using (var reader = new StreamReader(new GZipStream(new MemoryStream(backup), CompressionMode.Decompress)))
                return JObject.Parse(reader.ReadToEnd());
        }

        static byte[] WriteBackup(JObject dump)
        {
            // The using does not dispose bytes itself; the gzip stream closes it on disposal, and
            // ToArray still works on a closed MemoryStream.
            var bytes = new MemoryStream();
            using (var gzip = new GZipStream(bytes, CompressionMode.Compress))
            {
                var json = Encoding.UTF8.GetBytes(dump.ToString());
                gzip.Write(json, 0, json.Length);
            }
            // ToArray runs after the gzip using ends, when disposal has written the final block
            // and trailer; taken earlier, it would give a truncated archive.
            return bytes.ToArray();
        }

        [Fact]
        public void A_backup_of_the_previous_year_is_imported_and_one_of_this_year_is_refused()
        {
            var ein = NewEin();
            var name = "Backup Co " + Unique();
            CreateCompany(name, ein);
            // Takes a backup of this year's data, which now includes the new company.
            var backup = Backup();

            // The server's own backup is of 2022: the import wants the previous year's.
            var refused = Upload("api/prpay22/import/fromPRPayWithFile", "PRPay22.backup", backup, new Dictionary<string, string> { ["DuplicateCompany"] = "3" });
            // The server's own backup, sent to the file import, is refused with 400 and a single
            // wrong-year error.
            Assert.Equal(400, refused.Status);
            Assert.Equal("UI_DataMgmt_Import_PRPayNext_Message_BackupFromWrongYear", (string)JObject.Parse(refused.Body)["Errors"].Single()["Type"]);

            // The same backup made a 2021 one, its company given a new EIN and name.
            var dump = ReadBackup(backup);
            // Every Applications document gets its Year set to the previous year; the only other
            // change to the dump is the one company below.
            foreach (var doc in dump["Docs"].Where(d => (string)d["@metadata"]["Raven-Entity-Name"] == "Applications"))
                doc["Year"] = "2021";
            var newEin = NewEin();
            // The single doc whose EIN equals the new company's; docs without an EIN read as null
            // and do not match.
            var company = dump["Docs"].Single(d => (string)d["EIN"] == ein);
            // A new EIN and name keep the import from meeting the company already stored under the
            // old EIN.
            company["EIN"] = newEin;
            company["Name"] = name + " 2021";

            // Imported with the same DuplicateCompany value 3 as the refused try.
            var imported = Upload("api/prpay22/import/fromPRPayWithFile", "PRPay21.backup", WriteBackup(dump), new Dictionary<string, string> { ["DuplicateCompany"] = "3" });
            Assert.True(imported.Status == 200, imported.Body);
            var companies = Info()["Companies"];
            Assert.Equal(name + " 2021", (string)companies.Single(c => (string)c["EIN"] == newEin)["Name"]);
            // The company made at the start keeps its name, so the import added a second company
            // rather than renaming it.
            Assert.Equal(name, (string)companies.Single(c => (string)c["EIN"] == ein)["Name"]);
        }

        // A DBF file laid out as RalmeVia.Utils' DbfReader reads it: a 68-byte header (version, date, record
        // count, header and record sizes, language driver), 48-byte field descriptors (name, type,
        // length, decimals), a carriage return, then records of a deletion flag and fixed-width fields.
        static byte[] Dbf(string[] fields, params string[][] records)
        {
            // Each spec reads Name:Type:Length[:Decimals]. "Wages:N:12:2" gives name Wages, type
            // N, length 12 and decimals 2, and "EID:C:10" gives decimals 0. Only the first
            // character of the type part is kept.
            var descriptors = fields.Select(f => f.Split(':')).Select(f => new { Name = f[0], Type = f[1][0], Length = int.Parse(f[2]), Decimals = f.Length > 3 ? int.Parse(f[3]) : 0 }).ToList();
            var bytes = new MemoryStream();
            // BinaryWriter writes integers little-endian, the byte order the header fields use.
            var writer = new BinaryWriter(bytes);
            writer.Write((byte)0x03);
            writer.Write(new byte[] { 122, 1, 15 });
            // The record count as a four-byte integer.
            writer.Write(records.Length);
            // Header size is 68 bytes, plus 48 for each field, plus the closing carriage return:
            // the ten fields of companies.dbf give 68 + 480 + 1 = 549.
            writer.Write((ushort)(68 + 48 * descriptors.Count + 1));
            // Record size is one deletion-flag byte plus the sum of the field widths:
            // companies.dbf's widths sum to 176, giving 177.
            writer.Write((ushort)(1 + descriptors.Sum(d => d.Length)));
            // So far 1 + 3 + 4 + 2 + 2 = 12 bytes have been written, so 56 zero bytes fill the
            // header out to 68.
            writer.Write(new byte[68 - 12]);
            foreach (var d in descriptors)
            {
                var descriptor = new byte[48];
                // The ASCII name starts at offset 0, and the rest of the descriptor stays zero.
                // The longest name here, LocalUnemploymentPercentage, takes 27 bytes, ending
                // before the type byte at offset 32.
                Encoding.ASCII.GetBytes(d.Name).CopyTo(descriptor, 0);
                descriptor[32] = (byte)d.Type;
                descriptor[33] = (byte)d.Length;
                descriptor[34] = (byte)d.Decimals;
                writer.Write(descriptor);
            }
            // The carriage return ends the descriptor list; it is the extra byte counted in the
            // header size.
            writer.Write((byte)13);
            foreach (var record in records)
            {
                // A space as the deletion flag marks the record as live.
                writer.Write((byte)' ');
                for (var i = 0; i < descriptors.Count; i++)
                {
                    // A null value is written as blanks the width of the field.
                    var value = record[i] ?? "";
                    var d = descriptors[i];
                    // Numeric fields are right-aligned with leading spaces, and all others
                    // left-aligned with trailing spaces: "2.40" in N:6 becomes two spaces and then
                    // 2.40. Date and logical fields are written as given, as yyyyMMdd text and
                    // T/F/N.
                    writer.Write(Encoding.ASCII.GetBytes(d.Type == 'N' ? value.PadLeft(d.Length) : value.PadRight(d.Length)));
                }
            }
            // The end-of-file byte follows the last record, so the last record's final byte is
            // second from the end of the array.
            writer.Write((byte)0x1A);
            return bytes.ToArray();
        }

        static byte[] Zip(IDictionary<string, byte[]> files)
        {
            var bytes = new MemoryStream();
            // Disposing the zip stream finishes the archive with its central directory, and
            // ToArray is taken after that.
            using (var zip = new ZipOutputStream(bytes))
            {
                foreach (var file in files)
                {
                    // One entry per dictionary key, named after it at the archive root, e.g.
                    // companies.dbf.
                    zip.PutNextEntry(new ZipEntry(file.Key));
                    zip.Write(file.Value, 0, file.Value.Length);
                    zip.CloseEntry();
                }
            }
            return bytes.ToArray();
        }

        // The older product's five files for one company with one employee, a payroll of that
        // employee and one contractor.
        static Dictionary<string, byte[]> ClassicFiles(string ein, string name)
        {
            // Every table keys its rows by the same EIN in EID. comp_details holds a row for each
            // of two years, with different local unemployment rates. payroll.dbf holds one row in
            // this module's year and one dated two years earlier. Contractor 591112222 is the one
            // the payment tests pay.
            return new Dictionary<string, byte[]>
            {
                ["companies.dbf"] = Dbf(new[] { "EID:C:10", "Company:C:40", "Address:C:30", "city:C:20", "state:C:2", "zip:C:10", "phone:C:14", "TypeOfCompany:C:10", "Contactfname:C:20", "contactlName:C:20" },
                    new[] { ein, name, "100 Calle Sol", "Ponce", "PR", "00731-1234", "(787) 555-0101", "Private", "Ana", "Rivera Soto" }),
                ["comp_details.dbf"] = Dbf(new[] { "EID:C:10", "YEAR:C:4", "LocalUnemploymentPercentage:N:6:2" },
                    new[] { ein, "2021", "2.40" }, new[] { ein, "2022", "3.40" }),
                ["employee.dbf"] = Dbf(new[] { "EID:C:10", "SS:C:9", "EmployeeNo:C:5", "FirstName:C:20", "LastName:C:30", "DOB:D:8", "Address:C:30", "City:C:20", "State:C:2", "Zip:C:10", "Inactive:L:1" },
                    new[] { ein, "581234567", "E1", "Pedro Luis", "Colon Vega", "19800214", "5 Calle Mar", "Ponce", "PR", "00731", "F" }),
                ["payroll.dbf"] = Dbf(new[] { "EID:C:10", "SS:C:9", "Paydate:D:8", "Wages:N:12:2", "Withholding:N:12:2", "Weeks:N:3", "exemptsalariescodes:C:5" },
                    new[] { ein, "581234567", "20220315", "1250.50", "80.25", "2", "" },
                    new[] { ein, "581234567", "20200315", "999.00", "0.00", "1", "" }),
                ["contractor.dbf"] = Dbf(new[] { "EID:C:10", "SS:C:9", "Name:C:30", "FirstName:C:20", "Address:C:30", "City:C:20", "State:C:2", "Zip:C:10", "Phone:C:14", "WithholdingPct:N:6:2", "Individual:L:1", "C2_FName:C:20", "C2_FLName:C:30" },
                    new[] { ein, "591112222", "Torres Diaz", "Luis", "9 Calle Luna", "Ponce", "PR", "00731", "7875550202", "10.00", "T", "Luis", "Torres Diaz" }),
            };
        }

        (int Status, string Body) ClassicImport(byte[] zip, string duplicateCompany = "3") =>
            Upload("api/prpay22/import/prpay13", "PRPay.zip", zip, new Dictionary<string, string> { ["DuplicateCompany"] = duplicateCompany, ["ImportContractorAsCompany"] = "0" });

        // The records of an exported file: comma-separated values, quoted or not.
        static string[][] Records(string text) =>
            text.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries)
                .Select(line => System.Text.RegularExpressions.Regex.Matches(line, "(?<=^|,)(\"[^\"]*\"|[^,]*)").Cast<System.Text.RegularExpressions.Match>().Select(m => m.Value.Trim('"')).ToArray())
                .ToArray();

        [Fact]
        public void The_older_products_dbf_files_are_imported_with_employees_payrolls_and_contractors()
        {
            var ein = NewEin();
            var name = "Classic Co " + Unique();
            var files = ClassicFiles(ein, name);
            // The employee's Inactive is "N", a logical's other way to say no.
            files["employee.dbf"][files["employee.dbf"].Length - 2] = (byte)'N';
            // The classic import sends DuplicateCompany 3 and ImportContractorAsCompany 0 along
            // with the zip.
            var imported = ClassicImport(Zip(files));
            Assert.True(imported.Status == 200, imported.Body);
            Assert.Contains("\"Success\":true", imported.Body);

            var company = Info()["Companies"].Single(c => (string)c["EIN"] == ein);
            Assert.Equal(name, (string)company["Name"]);
            var id = (string)company["Id"];
            // Looked up by SSN within the company: N must read as active.
            Assert.False((bool)Json("GET", "api/prpay22/employee/SSN/CompanySearch/581234567?companyId=" + Uri.EscapeDataString(id))["Data"]["IsInactive"]);

            // Exactly one employee record, led by its SSN. The two-word names are searched for
            // among the fields, since the export splits them.
            var employee = Records(Export(id, "Employee")).Single();
            Assert.Equal("581234567", employee[0]);
            Assert.Contains("Pedro", employee);
            Assert.Contains("Colon", employee);

            // One payroll record, though payroll.dbf holds two rows: the older row does not appear
            // in an export running from the start of the year.
            var payroll = Records(Export(id, "Payroll")).Single();
            Assert.Contains("581234567", payroll);
            // Wages are matched by prefix, so both 1250.5 and 1250.50 pass.
            Assert.Contains(payroll, v => v.StartsWith("1250.5"));

            var contractor = Records(Export(id, "Contractor")).Single();
            Assert.Contains("591112222", contractor);
            Assert.Contains("Luis", contractor);
        }

        [Fact]
        public void A_dbf_import_missing_a_file_or_meeting_an_existing_company_imports_nothing()
        {
            // Without contractor.dbf the importer stops at its own file check.
            var ein = NewEin();
            var files = ClassicFiles(ein, "Missing File Co");
            // Removing contractor.dbf leaves four files in the zip.
            files.Remove("contractor.dbf");
            var missing = ClassicImport(Zip(files));
            // The importer's file check answers 500, and no company with the EIN is stored.
            Assert.Equal(500, missing.Status);
            Assert.DoesNotContain(ein, Info()["Companies"].Select(c => (string)c["EIN"]));

            // Asked to report duplicates, the import answers the existing company and imports nothing.
            var name = "Existing Co " + Unique();
            // A company with the same EIN now exists under another name.
            CreateCompany(name, ein);
            // DuplicateCompany 1 asks for duplicates to be reported; the zip names the company
            // differently.
            var duplicate = ClassicImport(Zip(ClassicFiles(ein, "Renamed Co")), "1");
            Assert.Equal(200, duplicate.Status);
            var answer = JObject.Parse(duplicate.Body);
            Assert.True((bool)answer["DuplicateCompany"]);
            // Each duplicate is listed as the EIN, a space and the stored company's name, not the
            // name in the zip.
            Assert.Equal(new[] { ein + " " + name }, answer["DuplicateCompanies"].Select(c => (string)c));
            // The stored name is unchanged, so nothing from the zip was written.
            Assert.Equal(name, (string)Info()["Companies"].Single(c => (string)c["EIN"] == ein)["Name"]);
        }

        // A payroll line of the payroll text layout: pay date, SSN, EIN, twenty amounts (five custom
        // deductions, incomes and non-taxables, five totals), wages, sixteen amounts (other
        // deductions last), filler, Law 324, filler, HIRE act, reference, five amounts, filler.
        // TuChequera's layout adds the transaction id.
        static string PayrollLine(string payDate, string ssn, string ein, string wages, string transactionId = null, string[] custom = null, string otherDeductions = "0.00")
        {
            // Pay date, SSN and EIN take positions 0 to 2.
            var fields = new List<string> { payDate, ssn, ein };
            // Fifteen custom amounts at 3 to 17: deductions at 3 to 7, incomes at 8 to 12,
            // non-taxables at 13 to 17, all zero when custom is null. custom must hold exactly
            // fifteen values, or every later field shifts.
            fields.AddRange(custom ?? Enumerable.Repeat("0.00", 15));
            // The five totals at 18 to 22, the fields the export test reads back with
            // Skip(18).Take(5).
            fields.AddRange(Enumerable.Repeat("0.00", 5));
            // Wages at 23.
            fields.Add(wages);
            // Fifteen more amounts at 24 to 38, then other deductions at 39.
            fields.AddRange(Enumerable.Repeat("0.00", 15));
            fields.Add(otherDeductions);
            // Filler, Law 324, filler, the HIRE act mark N and the reference, at 40 to 44.
            fields.AddRange(new[] { "", "0.00", "", "N", "REF" });
            fields.AddRange(Enumerable.Repeat("0.00", 5));
            // Five amounts at 45 to 49 and the filler at 50 bring the line to 51 fields.
            fields.Add("");
            // A transaction id, when given, becomes a 52nd field at index 51.
            if (transactionId != null)
                fields.Add(transactionId);
            return string.Join(",", fields.Select(f => "\"" + f + "\"")) + "\r\n";
        }

        /// <summary>
        /// The same line, but with the transaction id required.
        /// </summary>
        static string TuChequeraLine(string payDate, string ssn, string ein, string wages, string transactionId, string[] custom = null, string otherDeductions = "0.00") =>
            PayrollLine(payDate, ssn, ein, wages, transactionId, custom, otherDeductions);

        // Custom deductions 10, incomes 25 and 50, non-taxable 7: with other deductions of 5, the
        // payroll's parts hold Other 75 (taxable), 7 (non-taxable) and 15 (deductions).
        static readonly string[] Custom = { "10.00", "0", "0", "0", "0", "25.00", "50.00", "0", "0", "0", "7.00", "0", "0", "0", "0" };

        // The Other of each part of the employee's payroll of that date, as the payroll screen's
        // calculation reads the stored payroll.
        decimal[] Others(string companyId, string ssn, DateTime payDate)
        {
            // The employee's Id comes from the SSN search within the company.
            var employee = (string)Json("GET", "api/prpay22/employee/SSN/CompanySearch/" + ssn + "?companyId=" + Uri.EscapeDataString(companyId))["Data"]["Id"];
            // The list route is a PUT with a paging body, sending bypassSave and status 7 as the
            // payroll screen does; only the first ten payrolls by pay date are read.
            var list = Json("PUT", "api/prpay22/payroll/getList?companyId=" + Uri.EscapeDataString(companyId) + "&employeeId=" + Uri.EscapeDataString(employee) + "&bypassSave=true", "{\"currentPage\":1,\"pageSize\":10,\"status\":7,\"orderBy\":\"PayDate\"}");
            // Exactly one listed payroll must have the given PayDate. Json.NET reads the date into
            // a DateTime, and the comparison includes the time part, so the stored time must be
            // midnight.
            var payroll = (string)list["Collection"].Single(p => (DateTime)p["PayDate"] == payDate)["Id"];
            // calculate is posted with an empty JSON body. Its status is not checked, so a failure
            // shows up when the body is parsed or read.
            var calculated = Call("POST", "api/prpay22/payroll/calculate?empId=" + Uri.EscapeDataString(employee) + "&payrollId=" + Uri.EscapeDataString(payroll));
            var parts = JObject.Parse(calculated.Body);
            // Reads Other from the three parts in this order, the order the tests compare against.
            return new[] { "Taxable", "NonTaxable", "Deductions" }.Select(part => (decimal)parts[part]["Other"]).ToArray();
        }

        (int Status, string Body) TuChequera(string companyId, string content) =>
            Upload("api/prpay22/import/tuChequera", "tuchequera.txt", Encoding.UTF8.GetBytes(content), new Dictionary<string, string> { ["TuChequeraImportType"] = "Payroll", ["CompanyId"] = companyId });

        // A company imported from DBF files, with its employee 581234567.
        string CompanyWithEmployee(string ein)
        {
            // The DBF import of ClassicFiles must answer 200; its company has employee 581234567
            // and contractor 591112222.
            Assert.Equal(200, ClassicImport(Zip(ClassicFiles(ein, "Employer " + Unique()))).Status);
            // The company's id is found by its EIN, which NewEin makes unique.
            return (string)Info()["Companies"].Single(c => (string)c["EIN"] == ein)["Id"];
        }

        [Fact]
        public void A_TuChequera_payroll_file_is_imported_once_and_its_unknown_employees_are_answered()
        {
            var ein = NewEin();
            var id = CompanyWithEmployee(ein);
            // Two lines with one pay date: the known employee with Custom and other deductions of
            // 5, and an eight-digit SSN that no employee holds. Each line gets its own transaction
            // id.
            var file = TuChequeraLine("20220610", "581234567", ein, "700.25", "TC-" + Unique(), Custom, "5.00") + TuChequeraLine("20220610", "11111111", ein, "50.00", "TC-" + Unique());

            var answer = TuChequera(id, file);
            Assert.True(answer.Status == 200, answer.Body);
            var skipped = JObject.Parse(answer.Body);
            // The unknown SSN is reported, padded to nine digits as 011111111, with record type
            // payroll, while the status stays 200.
            Assert.True((bool)skipped["SkippedSSN"]);
            Assert.Equal("payroll", (string)skipped["RecordType"]);
            Assert.Equal(new[] { "011111111" }, skipped["SkippedSSNs"].Select(s => (string)s));

            // The same transactions imported again add nothing.
            Assert.Equal(200, TuChequera(id, file).Status);
            // After the same transaction ids are uploaded again, exactly one payroll carries wages
            // 700.25, so the repeat stored nothing new.
            var payrolls = Records(Export(id, "Payroll")).Where(p => p.Any(v => v.StartsWith("700.25"))).ToList();
            // Field 0 is the pay date as yyyyMMdd, and field 1 is the SSN.
            Assert.Equal("20220610", payrolls.Single()[0]);
            Assert.Equal("581234567", payrolls.Single()[1]);
            // The custom columns reach the payroll.
            Assert.Equal(new[] { 75m, 7m, 15m }, Others(id, "581234567", new DateTime(2022, 6, 10)));
        }

        [Fact]
        public void A_payroll_text_file_adds_the_payrolls_of_known_employees_with_their_custom_columns()
        {
            var ein = NewEin();
            var id = CompanyWithEmployee(ein);
            // Two payrolls of the known employee: the first with Custom and other deductions of 5,
            // the second all zero apart from wages; this layout has no transaction id.
            Assert.Contains("\"Success\":true", TextImport("Payroll", PayrollLine("20220610", "581234567", ein, "700.00", custom: Custom, otherDeductions: "5.00") + PayrollLine("20220710", "581234567", ein, "800.00")));

            // The DBF import's own payroll plus the two new ones, giving three pay dates in order.
            Assert.Equal(new[] { "20220315", "20220610", "20220710" }, Records(Export(id, "Payroll")).Select(p => p[0]).OrderBy(d => d));
            Assert.Equal(new[] { 75m, 7m, 15m }, Others(id, "581234567", new DateTime(2022, 6, 10)));
            // The payroll without custom columns has an Other of zero in all three parts.
            Assert.Equal(new[] { 0m, 0m, 0m }, Others(id, "581234567", new DateTime(2022, 7, 10)));
        }

        [Fact]
        public void A_TuChequera_file_without_an_ssn_or_with_pay_dates_out_of_the_year_imports_nothing()
        {
            var ein = NewEin();
            var id = CompanyWithEmployee(ein);

            var noSsn = JObject.Parse(TuChequera(id, TuChequeraLine("20220610", "", ein, "300.00", "TC-" + Unique())).Body);
            var error = noSsn["Errors"].Single();
            Assert.Equal("UI_DataMgmt_Import_Error_MissingRequiredField", (string)error["Type"]);
            Assert.Equal(new[] { "Social Security Number", "1" }, error["Parameters"].Select(p => (string)p));

            // Pay dates before July of the previous year are out of the import's range.
            var outOfRange = JObject.Parse(TuChequera(id, TuChequeraLine("20210610", "581234567", ein, "300.00", "TC-" + Unique())).Body);
            // A pay date one month before the start of the allowed range is refused with a single
            // out-of-range error.
            Assert.Equal("UI_Import_Message_PayrollsOutPayDateRange", (string)outOfRange["Errors"].Single()["Type"]);

            // Neither refused line left a payroll with wages starting with 300.
            Assert.DoesNotContain(Records(Export(id, "Payroll")), p => p.Any(v => v.StartsWith("300")));
        }

        (int Status, string Body) TemplateImport(string companyId, string templateId, string csv, bool preview, bool allowNegative = false) =>
            Upload("api/prpay22/import/template", "payroll.csv", Encoding.UTF8.GetBytes(csv), new Dictionary<string, string>
            {
                ["CompanyId"] = companyId, ["TemplateId"] = templateId, ["Preview"] = preview.ToString(), ["AllowImportWithNegativeValues"] = allowNegative.ToString()
            });

        // A QuickBooks payroll report (pay date, name, id, account, amount): an account line without
        // a date adds to the payroll above it, and amounts are taken whole (withholding comes negative).
        static string QuickbooksCsv(string ssn, string date, string salary) =>
            $"{date},Pedro Colon,{ssn},Salary,{salary}\r\n,,,Tips,40.00\r\n{date},Pedro Colon,{ssn},Tax,-55.10\r\n{date},Nadie,999999999,Salary,10.00\r\n";

        [Fact]
        public void A_conversion_template_previews_a_payroll_report_and_imports_it()
        {
            var ein = NewEin();
            var id = CompanyWithEmployee(ein);
            // A template mapping Wages to the Salary account, Tips to Tips and Withholding to Tax.
            var template = (string)SaveTemplate(new JObject { ["Name"] = "QB " + Unique(), ["Type"] = "Quickbooks", ["Wages"] = "Salary", ["Tips"] = "Tips", ["Withholding"] = "Tax" })["Id"];
            // The pay date is in MM/dd/yyyy form and the salary is 900. The report also holds a
            // Tips line without a date, a negative Tax line and a line for SSN 999999999.
            var csv = QuickbooksCsv("581234567", "06/10/2022", "900.00");

            // With Preview true, the server writes the converted rows and answers with their
            // Location.
            var previewed = TemplateImport(id, template, csv, true);
            Assert.True(previewed.Status == 200, previewed.Body);
            var location = (string)JObject.Parse(previewed.Body)["Location"];
            string preview;
            using (var client = new HttpClient())
                preview = client.GetStringAsync(host.BaseUrl + "api/prpay22/import/template/preview?Location=" + Uri.EscapeDataString(location)).Result;
            // The preview CSV has a header row and one data row for the known employee; the
            // unknown SSN is left out.
            var rows = Records(preview);
            // Pairs each value of the data row with the header name at the same index, so columns
            // are read by name.
            var row = rows[1].Select((v, i) => new { Name = rows[0][i], Value = v }).ToDictionary(c => c.Name, c => c.Value);
            Assert.Equal(2, rows.Length);
            Assert.Equal("581234567", row["SSN"]);
            Assert.Equal("Pedro Colon", row["FullName"]);
            Assert.Equal(ein, row["EIN"]);
            Assert.StartsWith("900", row["Wages"]);
            // Tips of 40 come from the dateless line joining the row above, and withholding shows
            // as a positive 55.1 from the report's -55.10.
            Assert.StartsWith("40", row["Tips"]);
            Assert.StartsWith("55.1", row["Withholding"]);
            // Accounts joined by " + " are added up.
            var summed = (string)SaveTemplate(new JObject { ["Name"] = "QB " + Unique(), ["Type"] = "Quickbooks", ["Wages"] = "Salary + Tips" })["Id"];
            location = (string)JObject.Parse(TemplateImport(id, summed, csv, true).Body)["Location"];
            using (var client = new HttpClient())
                rows = Records(client.GetStringAsync(host.BaseUrl + "api/prpay22/import/template/preview?Location=" + Uri.EscapeDataString(location)).Result);
            Assert.StartsWith("940", rows[1][Array.IndexOf(rows[0], "Wages")]);
            // Neither preview stored a payroll on that pay date.
            Assert.DoesNotContain(Records(Export(id, "Payroll")), p => p[0] == "20220610");

            var imported = TemplateImport(id, template, csv, false);
            Assert.True(imported.Status == 200, imported.Body);
            // The SSN that no employee holds comes back as not imported.
            Assert.Equal(new[] { "999999999" }, JObject.Parse(imported.Body)["NotImportedList"].Select(s => (string)s));
            // Now exactly one payroll has that date, holding wages of 900 and withholding of 55.1.
            var payroll = Records(Export(id, "Payroll")).Single(p => p[0] == "20220610");
            Assert.Equal("581234567", payroll[1]);
            Assert.Contains(payroll, v => v.StartsWith("900"));
            Assert.Contains(payroll, v => v.StartsWith("55.1"));
        }

        [Fact]
        public void A_template_import_refuses_negative_wages_pay_dates_out_of_the_year_and_previews_outside_the_temp_folder()
        {
            var ein = NewEin();
            var id = CompanyWithEmployee(ein);
            var template = (string)SaveTemplate(new JObject { ["Name"] = "QB " + Unique(), ["Type"] = "Quickbooks", ["Wages"] = "Salary" })["Id"];

            // First a payroll of 700 is stored on that date.
            Assert.Equal(200, TemplateImport(id, template, QuickbooksCsv("581234567", "06/10/2022", "700.00"), false).Status);
            var negative = TemplateImport(id, template, QuickbooksCsv("581234567", "06/10/2022", "-900.00"), false);
            // The same date with a salary of -900 is refused, with AllowImportWithNegativeValues
            // false. The answer's top-level Type names the negative value, and the 700 payroll is
            // still exported afterwards.
            Assert.Equal("UI_Import_NegativeValue", (string)JObject.Parse(negative.Body)["Type"]);
            // The refused import leaves the payroll it would replace as it was.
            Assert.Contains(Records(Export(id, "Payroll")).Single(p => p[0] == "20220610"), v => v.StartsWith("700"));

            // The same report dated a year earlier falls outside the import's pay-date range.
            var outOfRange = TemplateImport(id, template, QuickbooksCsv("581234567", "06/10/2021", "900.00"), false);
            Assert.Equal(400, outOfRange.Status);
            Assert.Equal("UI_Import_Message_PayrollsOutPayDateRange", (string)JObject.Parse(outOfRange.Body)["Errors"].Single()["Type"]);

            // No payroll of that earlier date reached the export.
            Assert.DoesNotContain(Records(Export(id, "Payroll")), p => p[0] == "20210610");

            // A real file under the user profile, so the refusal below comes from its location and
            // not from a missing file.
            var csvOutside = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "outside-" + Unique() + ".csv");
            File.WriteAllText(csvOutside, "x");
            try
            {
                // A Location outside the server's temp folder answers 400.
                Assert.Equal(400, Call("GET", "api/prpay22/import/template/preview?Location=" + Uri.EscapeDataString(csvOutside)).Status);
            }
            finally
            {
                // The file is removed whether or not the assertion passes.
                File.Delete(csvOutside);
            }
        }

        [Fact]
        public void The_employee_contractor_and_payroll_exports_write_a_record_each_inactive_employees_and_the_dates_asked_included()
        {
            var ein = NewEin();
            var files = ClassicFiles(ein, "Export Co " + Unique());
            // The same employee columns as ClassicFiles, now with two rows, the second employee
            // inactive (T).
            var employeeFields = new[] { "EID:C:10", "SS:C:9", "EmployeeNo:C:5", "FirstName:C:20", "LastName:C:30", "DOB:D:8", "Address:C:30", "City:C:20", "State:C:2", "Zip:C:10", "Inactive:L:1" };
            files["employee.dbf"] = Dbf(employeeFields,
                new[] { ein, "581234567", "E1", "Pedro Luis", "Colon Vega", "19800214", "5 Calle Mar", "Ponce", "PR", "00731", "F" },
                new[] { ein, "582223333", "E2", "Marta", "Ruiz", "19900101", "7 Calle Sol", "Mayaguez", "PR", "00680", "T" });
            // One payroll for each employee, the second later in the year than the first.
            files["payroll.dbf"] = Dbf(new[] { "EID:C:10", "SS:C:9", "Paydate:D:8", "Wages:N:12:2", "Withholding:N:12:2", "Weeks:N:3", "exemptsalariescodes:C:5" },
                new[] { ein, "581234567", "20220315", "1250.50", "80.25", "2", "" },
                new[] { ein, "582223333", "20220620", "800.00", "40.00", "1", "" });
            // Imports with DuplicateCompany 3 and asserts only the status.
            Assert.Equal(200, ClassicImport(Zip(files)).Status);
            var id = (string)Info()["Companies"].Single(c => (string)c["EIN"] == ein)["Id"];

            var employees = Records(Export(id, "Employee")).ToDictionary(e => e[0]);
            // Both employees are exported, the inactive one included.
            Assert.Equal(new[] { "581234567", "582223333" }, employees.Keys.OrderBy(k => k));
            var pedro = employees["581234567"];
            // Fields 1 and 2 are the EIN and the employee number.
            Assert.Equal(new[] { ein, "E1" }, pedro.Skip(1).Take(2));
            // Fields 4 to 7 hold two first names and two last names, split at the space from the
            // DBF's two-word values.
            Assert.Equal(new[] { "Pedro", "Luis", "Colon", "Vega" }, pedro.Skip(4).Take(4));
            // The address is compared after Trim, so padding around it does not matter.
            Assert.Equal("5 Calle Mar", pedro[9].Trim());
            // City, state and zip at 11 to 13.
            Assert.Equal(new[] { "Ponce", "PR", "00731" }, pedro.Skip(11).Take(3));
            Assert.Equal("Marta", employees["582223333"][4]);

            var contractor = Records(Export(id, "Contractor")).Single();
            // Urbanization has no column in contractor.dbf and is exported empty at field 5.
            Assert.Equal(new[] { ein, "591112222", "Torres Diaz", "Luis", "9 Calle Luna", "", "Ponce", "PR", "00731" }, contractor.Take(9));

            var payrolls = Records(Export(id, "Payroll"));
            // Both pay dates are exported under the default DateFrom.
            Assert.Equal(new[] { "20220315", "20220620" }, payrolls.Select(p => p[0]).OrderBy(d => d));
            Assert.Contains(payrolls.Single(p => p[1] == "581234567"), v => v.StartsWith("1250.5"));
            // The five totals: taxable, non-taxable, gross, deductions and net.
            Assert.Equal(new[] { 1250.50m, 0m, 1250.50m, 80.25m, 1170.25m }, payrolls.Single(p => p[1] == "581234567").Skip(18).Take(5).Select(decimal.Parse));
            // For the second employee: 800 - 40 = 760.
            Assert.Equal(new[] { 800m, 0m, 800m, 40m, 760m }, payrolls.Single(p => p[1] == "582223333").Skip(18).Take(5).Select(decimal.Parse));
            // A range starting after the first payroll and running to year end leaves only the
            // second employee's payroll.
            var fromApril = Records(Export(id, "Payroll", "2022-04-01", "2022-12-31")).Single();
            // Pay date, SSN and EIN lead the record.
            Assert.Equal(new[] { "20220620", "582223333", ein }, fromApril.Take(3));
        }

        // A 480.6A/B payment line of TuChequera's layout: pay date, EIN, SSN, business unit,
        // reference, the 41 amounts and marks of the 480.6A/B text layout, a filler and the
        // TuChequera transaction id.
        static string TuChequeraPaymentLine(string payDate, string ein, string ssn, string paid, string withheld, int transactionId)
        {
            // Pay date, EIN, SSN, blank business unit and reference, then the paid and withheld
            // amounts, two F marks, two zero amounts and two more F marks.
            var fields = new List<string> { payDate, ein, ssn, "", "REF", paid, withheld, "F", "F", "0.00", "0.00", "F", "F" };
            // Thirty-three zero amounts complete the 41 amounts and marks.
            fields.AddRange(Enumerable.Repeat("0.00", 33));
            // A blank filler, then the transaction id as the 48th field.
            fields.AddRange(new[] { "", transactionId.ToString() });
            return string.Join(",", fields.Select(f => "\"" + f + "\"")) + "\r\n";
        }

        [Fact]
        public void A_TuChequera_payment_file_pays_the_known_contractors_once_and_answers_the_unknown()
        {
            var ein = NewEin();
            var id = CompanyWithEmployee(ein);
            // A random six-digit transaction number; the second line uses the next one, so the two
            // ids differ.
            var transaction = new Random(Guid.NewGuid().GetHashCode()).Next(100000, 999999);
            // Contractor 591112222 comes from ClassicFiles; SSN 599999999 belongs to no
            // contractor.
            var file = TuChequeraPaymentLine("20220505", ein, "591112222", "1500.00", "150.00", transaction)
                + TuChequeraPaymentLine("20220505", ein, "599999999", "20.00", "0.00", transaction + 1);
            // I480_6AB chooses the payment layout, and CompanyId names the company the lines go
            // to.
            var fields = new Dictionary<string, string> { ["TuChequeraImportType"] = "I480_6AB", ["CompanyId"] = id };

            var answer = Upload("api/prpay22/import/tuChequera", "tuchequera.txt", Encoding.UTF8.GetBytes(file), fields);
            Assert.True(answer.Status == 200, answer.Body);
            var skipped = JObject.Parse(answer.Body);
            // The answer reports the unknown SSN with record type payment.
            Assert.Equal("payment", (string)skipped["RecordType"]);
            Assert.Equal(new[] { "599999999" }, skipped["SkippedSSNs"].Select(s => (string)s));

            // The same transactions imported again add nothing; the server's backup holds the payment.
            Assert.Equal(200, Upload("api/prpay22/import/tuChequera", "tuchequera.txt", Encoding.UTF8.GetBytes(file), fields).Status);
            // After a second upload of the same ids, the backup holds exactly one payment for the
            // company, found by its entity name and CompanyId.
            var payment = ReadBackup(Backup())["Docs"].Single(d => (string)d["@metadata"]["Raven-Entity-Name"] == "Payments" && (string)d["CompanyId"] == id);
            // The transaction id is kept as text on the payment.
            Assert.Equal(transaction.ToString(), (string)payment["TuChequeraTransactionId"]);
            // The first paid and withheld pair lands under PaymentsIndividual: 1500 and 150.
            Assert.Equal(1500m, (decimal)payment.SelectToken("Informative.AmountPaid.PaymentsIndividual"));
            Assert.Equal(150m, (decimal)payment.SelectToken("Informative.AmountWithheld.PaymentsIndividual"));
        }

        // A company and its contractor made through the module's routes, the EIN and SSN in the
        // digits-only form the payment import matches them on.
        (string Company, string Contractor) Payee(string ein, string ssn)
        {
            // CreateCompany with the caller's dash-free EIN.
            var company = (string)CreateCompany("Payer Co " + Unique(), ein)["Id"];
            // The contractor gets the given SSN, and its Id is returned together with the company
            // id.
            var contractor = Json("POST", "api/prpay22/contractor/", new JObject { ["CompanyId"] = company, ["FirstName"] = "Rosa", ["LastName"] = "Marin", ["SSN"] = ssn }.ToString());
            return (company, (string)contractor["Id"]);
        }

        /// <summary>
        /// A nine-digit SSN: the digit 5 followed by eight digits from 10000000 to 99999998, e.g.
        /// 512345678.
        /// </summary>
        static string NewSsn() => "5" + new Random(Guid.NewGuid().GetHashCode()).Next(10000000, 99999999);

        // The contractor's payments as the payment screen reads them: the list, then each payment.
        JObject[] Payments(string company, string contractor)
        {
            // Both ids contain slashes and are escaped.
            var query = "?companyId=" + Uri.EscapeDataString(company) + "&contractorId=" + Uri.EscapeDataString(contractor);
            // The list PUT, with a paging body of ten items, status 9 and bypassSave, as the
            // payment screen sends them.
            var list = Json("PUT", "api/prpay22/payment/getList" + query + "&bypassSave=true", "{\"currentPage\":1,\"pageSize\":10,\"status\":9,\"orderBy\":\"PayDate\"}");
            // Each listed payment is fetched whole, because the tests read its Informative
            // amounts.
            return list["Collection"].Select(p => Json("GET", "api/prpay22/payment/" + query + "&paymentId=" + Uri.EscapeDataString((string)p["Id"]))).ToArray();
        }

        // A 480.6B line: pay date, EIN, SSN, business unit, reference, the paid and withheld pairs
        // (the dividends percent after the third pair) and the capital asset mark.
        static string I480_6BLine(string payDate, string ein, string ssn, string paidJudicial, string withheldJudicial, string dividendsPercent)
        {
            // Business unit BU1 and reference REF, then three paid/withheld pairs, the first being
            // the judicial payments, and the dividends percent at index 11.
            var fields = new List<string> { payDate, ein, ssn, "BU1", "REF", paidJudicial, withheldJudicial, "0", "0", "0", "0", dividendsPercent };
            // Twelve zero amounts.
            fields.AddRange(Enumerable.Repeat("0", 12));
            // The capital asset mark, T.
            fields.Add("T");
            // Fields in this layout are unquoted.
            return string.Join(",", fields) + "\r\n";
        }

        [Fact]
        public void A_480_6B_payment_text_file_pays_the_contractors_of_its_employers()
        {
            var ein = NewEin().Replace("-", "");
            var ssn = NewSsn();
            // Company and contractor, with EIN and SSN in digits only.
            var payee = Payee(ein, ssn);
            // An employer the SSN is no contractor of: its line is not imported.
            var otherEin = NewEin().Replace("-", "");
            // A second company that has no contractor with that SSN.
            var other = (string)CreateCompany("Payer Co " + Unique(), otherEin)["Id"];

            // Three lines: the payee's, one for a fresh SSN in the same company, and one for the
            // payee's SSN under the other company.
            var file = I480_6BLine("20220415", ein, ssn, "1200.50", "120.05", "10") + I480_6BLine("20220415", ein, NewSsn(), "99.00", "0", "0") + I480_6BLine("20220415", otherEin, ssn, "50.00", "0", "0");
            // The import as a whole succeeds, although two lines match no contractor.
            Assert.Contains("\"Success\":true", TextImport("I480_6B", file));
            // The backup holds no payment for the second company.
            Assert.DoesNotContain(ReadBackup(Backup())["Docs"], d => (string)d["@metadata"]["Raven-Entity-Name"] == "Payments" && (string)d["CompanyId"] == other);

            // Exactly one payment for the payee.
            var payment = Payments(payee.Company, payee.Contractor).Single();
            Assert.Equal("2022-04-15", (string)payment["PayDate"]);
            Assert.Equal("I480_6B", (string)payment["InformativeTypeId"]);
            Assert.Equal("BU1", (string)payment["BusinessUnit"]);
            var informative = payment["Informative"];
            // Judicial paid and withheld come from the first pair, 1200.50 and 120.05; the
            // dividends percent is 10, and T reads as a true capital asset.
            Assert.Equal(1200.50m, (decimal)informative["AmountPaid"]["PaymentsJudicial"]);
            Assert.Equal(120.05m, (decimal)informative["AmountWithheld"]["PaymentsJudicial"]);
            Assert.Equal(10m, (decimal)informative["DividendsPercent"]);
            Assert.True((bool)informative["CapitalAsset"]);
        }

        [Fact]
        public void A_480_7_payment_text_file_reads_a_blank_amount_as_zero()
        {
            var ein = NewEin().Replace("-", "");
            var ssn = NewSsn();
            var payee = Payee(ein, ssn);
            // Pay date, EIN, SSN, business unit, reference, IRA number and the 27 amounts, the
            // non-residents' withholding (the eleventh) left blank.
            var amounts = Enumerable.Repeat("0", 27).ToArray();
            // The first amount, 800.25, is the total balance at the beginning of the year.
            amounts[0] = "800.25";
            // The eleventh amount is left blank.
            amounts[10] = "";
            // Six leading fields and 27 amounts, unquoted, on one line.
            Assert.Contains("\"Success\":true", TextImport("I480_7", string.Join(",", new[] { "20220415", ein, ssn, "BU1", "REF", "IRA1" }.Concat(amounts)) + "\r\n"));

            var amount = Payments(payee.Company, payee.Contractor).Single()["Informative"]["Amount"];
            Assert.Equal(800.25m, (decimal)amount["TotalBalanceBeginningYear"]);
            // The blank amount is stored as 0, and the line is still imported.
            Assert.Equal(0m, (decimal)amount["TaxWithheldSourceNonResidents"]);
        }

        [Fact]
        public void A_payment_text_file_with_a_fractional_dividends_percent_imports_none_of_its_lines()
        {
            var ein = NewEin().Replace("-", "");
            var ssn = NewSsn();
            var payee = Payee(ein, ssn);

            // Two lines for the same payee; the second has a dividends percent of 12.5.
            var answer = JObject.Parse(TextImport("I480_6B", I480_6BLine("20220415", ein, ssn, "500", "50", "10") + I480_6BLine("20220416", ein, ssn, "500", "50", "12.5")));
            var error = answer["Errors"].Single();
            Assert.Equal("UI_DataMgmt_Import_Error_Validation_DividendsPercent", (string)error["ValidationMessage"]);
            Assert.Equal(new[] { "Dividends Percent", "2" }, error["Parameters"].Select(p => (string)p));
            // The valid first line was not stored either: one bad line stops the whole file.
            Assert.Empty(Payments(payee.Company, payee.Contractor));
        }

        [Fact]
        public void The_480_6SP_payment_export_writes_the_payments_of_the_company_in_its_layout()
        {
            var ein = NewEin().Replace("-", "");
            var ssn = NewSsn();
            var payee = Payee(ein, ssn);
            // The server supplies a new I480_6SP payment form for the contractor, which is edited
            // and posted back.
            var form = (JObject)Json("GET", "api/prpay22/payment/new/I480_6SP?contractorId=" + Uri.EscapeDataString(payee.Contractor))["Data"];
            form["PayDate"] = "2022-05-20";
            // Health services is set, 2000 is paid for services with 200 withheld, and 35.5 goes
            // to reimbursed expenses.
            form["Informative"]["HealthServices"] = true;
            form["Informative"]["AmountPaid"]["PaymentsServicesIndividualsWithholding"] = 2000m;
            form["Informative"]["AmountWithheld"]["PaymentsServicesIndividualsWithholding"] = 200m;
            form["Informative"]["AmountPaid"]["ReimbursedExpenses"] = 35.5m;
            // Posted with the contractor id; Json asserts a 200 answer.
            Json("POST", "api/prpay22/payment/?contractorId=" + Uri.EscapeDataString(payee.Contractor), form.ToString());

            // The company's 480.6SP export holds exactly one record.
            var record = Records(Export(payee.Company, "Payment6SP")).Single();
            Assert.Equal(new[] { "20220520", ein, ssn }, record.Take(3));
            // Fields 5 to 8 are four marks, and only the first is T, the one health services was
            // set for.
            Assert.Equal(new[] { "T", "F", "F", "F" }, record.Skip(5).Take(4));
            // Nine amounts at 9 to 17: 2000 and 200 at 11 and 12, and 35.5 at 16.
            Assert.Equal(new[] { 0m, 0m, 2000m, 200m, 0m, 0m, 0m, 35.5m, 0m }, record.Skip(9).Take(9).Select(decimal.Parse));
            // A final F mark at field 18.
            Assert.Equal("F", record[18]);
        }
    }
}
