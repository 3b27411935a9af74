/*
 * Checks the payroll module, as the shared server loads it, through its HTTP routes. It covers the
 * application settings and the language they set, the licence state, the documents served per
 * language, companies with their contacts and quarter locks, preparers, and view templates. The
 * constructor first reads the application record. Each test then works on data it creates with
 * random EINs, SSNs or search words, since one server and one database serve the whole class.
 * Tests that depend on the language set it first with SetLanguage, because every test shares that
 * setting.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xunit;

namespace RalmeVia.Tests
{
    // The payroll module as the server loads it from Modules/ at its start (one server for the
    // class): application settings, licence and documents, companies, preparers and templates,
    // called over HTTP under /api/prpay22 and /prpay22 on data the tests create there.
    public class ModuleStartTests : IClassFixture<ServerHost>
    {
        readonly ServerHost host;

        public ModuleStartTests(ServerHost host)
        {
            this.host = host;
            // The client loads the application first: that creates its record, which company
            // creation reads.
            Assert.Equal(200, Call("GET", "api/prpay22/application/").Status);
        }

        (int Status, string Body) Call(string method, string path, string json = null) => Programs.Http(method, host.BaseUrl + path, method == "GET" ? null : json ?? "{}");

        /// <summary>
        /// Fails with the method, path, status and body unless the status is 200, then parses the
        /// body as a JSON object.
        /// </summary>
        JObject Json(string method, string path, string json = null)
        {
            var response = Call(method, path, json);
            Assert.True(response.Status == 200, $"{method} {path}: {response.Status} {response.Body}");
            return JObject.Parse(response.Body);
        }

        // Sets the language preference (1 English, other Spanish) by saving the settings back whole,
        // as the client does.
        void SetLanguage(int languageId)
        {
            // The whole settings object is read, changed in one field and PUT back, so every other
            // setting keeps its stored value.
            var settings = Json("GET", "api/prpay22/application/");
            settings["SystemSetup"]["Preferences"]["LanguageId"] = languageId;
            Json("PUT", "api/prpay22/application/", settings.ToString());
        }

        /// <summary>
        /// The first eight hex digits of a new Guid, such as 3f2a9c1b.
        /// </summary>
        static string Unique() => Guid.NewGuid().ToString("N").Substring(0, 8);

        /// <summary>
        /// Seven random digits from 1000000 to 9999999 after 66-, from a Random seeded per call
        /// with a Guid's hash.
        /// </summary>
        static string NewEin() => "66-" + new Random(Guid.NewGuid().GetHashCode()).Next(1000000, 9999999);

        JObject CreateCompany(string name, string ein = null)
        {
            // The phone is fixed and the EIN is random unless one is given, so company names need
            // not be unique.
            return Json("POST", "api/prpay22/company/", new JObject { ["Name"] = name, ["EIN"] = ein ?? NewEin(), ["Phone"] = "7875551234" }.ToString());
        }

        /// <summary>
        /// Ids hold a slash, so companies/… is sent escaped as companies%2F….
        /// </summary>
        string Company(JObject company) => "api/prpay22/company/?companyId=" + Uri.EscapeDataString((string)company["Id"]);

        /// <summary>
        /// For example, route inactivate gives
        /// api/prpay22/company/inactivate?companyId=companies%2F….
        /// </summary>
        string CompanyRoute(string route, JObject company) => "api/prpay22/company/" + route + "?companyId=" + Uri.EscapeDataString((string)company["Id"]);

        JObject CreatePreparer(string ssn, bool isDefault = false)
        {
            // Every preparer gets the same names and company; only the SSN and the default flag
            // vary.
            return Json("POST", "api/prpay22/preparer/", new JObject { ["FirstName"] = "Luis", ["LastName"] = "Ortiz", ["SSN"] = ssn, ["CompanyName"] = "Ortiz Tax Services", ["IsDefaultPreparer"] = isDefault }.ToString());
        }

        /// <summary>
        /// Three separately seeded draws fill a 5 followed by two digits, then two digits, then
        /// four; draws 12, 34 and 5678 give 512-34-5678.
        /// </summary>
        static string NewSsn() => "5" + new Random(Guid.NewGuid().GetHashCode()).Next(10, 99) + "-" + new Random(Guid.NewGuid().GetHashCode()).Next(10, 99) + "-" + new Random(Guid.NewGuid().GetHashCode()).Next(1000, 9999);

        /// <summary>
        /// Route "" gives api/prpay22/preparer/?pid=…, which is both the read route and the update
        /// route.
        /// </summary>
        string Preparer(string route, JObject preparer) => "api/prpay22/preparer/" + route + "?pid=" + Uri.EscapeDataString((string)preparer["Id"]);

        // GETs a document route and returns its disposition (as sent: file names unquoted) and bytes.
        async Task<(int Status, string Disposition, byte[] Bytes)> Document(string path)
        {
            // WebRequest is used so that the Content-Disposition header is read as the raw string
            // the server sent.
            var request = (HttpWebRequest)WebRequest.Create(host.BaseUrl + path);
            // No proxy, so the request goes straight to the local server.
            request.Proxy = null;
            HttpWebResponse response;
            try
            {
                response = (HttpWebResponse)await request.GetResponseAsync();
            }
            catch (WebException e) when (e.Response != null)
            {
                // Error statuses arrive as a WebException carrying the response, which is then
                // handled like a success so callers can assert on a 500. The filter lets a failure
                // with no response, such as a refused connection, propagate.
                response = (HttpWebResponse)e.Response;
            }
            using (response)
            using (var bytes = new MemoryStream())
            {
                // The whole body is buffered before the response is disposed.
                await response.GetResponseStream().CopyToAsync(bytes);
                return ((int)response.StatusCode, response.Headers["Content-Disposition"], bytes.ToArray());
            }
        }

        async Task AssertServes(string route, string file, string disposition)
        {
            // Routes are relative to the application route; on a non-200 status the body is shown
            // as UTF-8 text.
            var document = await Document("api/prpay22/application/" + route);
            Assert.True(document.Status == 200, route + ": " + Encoding.UTF8.GetString(document.Bytes));
            Assert.Equal(disposition, document.Disposition);
            // The served bytes must equal the file on disk under the server folder, byte for byte.
            Assert.Equal(File.ReadAllBytes(Path.Combine(host.Folder, file)), document.Bytes);
        }

        [Fact]
        public void The_module_loads_in_Demo_and_its_start_up_seeds_the_CFSE_code_table()
        {
            // The module list entry is matched as exact JSON, allowing any dotted version, no
            // licence key and year 2022.
            Assert.Matches(@"{""Category"":""PRPay"",""Module"":""PRPay22"",""Version"":""[\d.]+"",""Path"":""prpay22"",""LicenseKey"":null,""UpdateType"":null,""Year"":""2022""}", Call("GET", "api/app/").Body);
            // The server log must hold the module's initialization line.
            Assert.Contains("Done initializing module PRPay22.", host.Log);
            // With no licence installed, the licence reads Demo.
            Assert.Equal(@"{""Value"":""Demo""}", Call("GET", "api/prpay22/application/license").Body);

            // The module's database, taken whole through the server's backup route, holds the codes.
            using (var client = new HttpClient())
            using (var backup = new GZipStream(client.GetStreamAsync(host.BaseUrl + "api/app/backup/PRPay22").Result, CompressionMode.Decompress))
            using (var reader = new StreamReader(backup))
            {
                // Documents are picked by the entity name in their metadata. Six codes are seeded,
                // and code 8810 carries its English description and rate 0.43.
                var codes = JObject.Parse(reader.ReadToEnd())["Docs"].Where(d => (string)d["@metadata"]["Raven-Entity-Name"] == "CodesCFSEs").ToList();
                Assert.Equal(6, codes.Count);
                var clerical = codes.Single(c => (string)c["Code"] == "8810");
                Assert.Equal("Clerical office employees", (string)clerical["English"]);
                Assert.Equal(0.43m, (decimal)clerical["Rate"]);
            }
        }

        [Fact]
        public void Settings_saved_are_read_back_and_set_the_language_cookie()
        {
            // The settings must carry the product name before anything is changed.
            var settings = Json("GET", "api/prpay22/application/");
            Assert.Equal("PRPay 2022", (string)settings["ProductNameLong"]);
            settings["SystemSetup"]["MaskSSN"] = false;
            settings["PageSize"] = 25;
            settings["SystemSetup"]["Preferences"]["LanguageId"] = 1;
            // HttpClient is used directly because the test needs the response headers, which Json
            // does not return.
            using (var client = new HttpClient())
            {
                var saved = client.PutAsync(host.BaseUrl + "api/prpay22/application/", new StringContent(settings.ToString(), Encoding.UTF8, "application/json")).Result;
                Assert.Equal(200, (int)saved.StatusCode);
                // LanguageId 1 makes the save set a single cookie that starts with
                // language=English.
                Assert.StartsWith("language=English", saved.Headers.GetValues("Set-Cookie").Single());
            }

            // Read back by the record's id: the three changes and the product name have all
            // persisted.
            var read = Json("GET", "api/prpay22/application/?id=" + Uri.EscapeDataString((string)settings["Id"]));
            Assert.False((bool)read["SystemSetup"]["MaskSSN"]);
            Assert.Equal(25, (int)read["PageSize"]);
            Assert.Equal(1, (int)read["SystemSetup"]["Preferences"]["LanguageId"]);
            Assert.Equal("PRPay 2022", (string)read["ProductNameLong"]);
            // Leaves LanguageId 2 set; the tests that depend on the language set their own first.
            SetLanguage(2);
        }

        [Fact]
        public void The_licence_calls_are_refused_by_the_cloud_and_the_licence_stays_Demo()
        {
            // The install request is refused with 400 and a fixed JSON reply that holds no key.
            var install = Call("POST", "api/prpay22/application/license", @"{""AccountNumber"":""A-1001"",""Email"":""owner@example.com""}");
            Assert.Equal(400, install.Status);
            Assert.Equal(@"{""Success"":false,""LicenseKey"":null,""Message"":""This server grants no licence.""}", install.Body);

            // Uninstall answers 200 even though no licence is installed.
            Assert.Equal(200, Call("POST", "api/prpay22/application/license/uninstall").Status);

            // A Demo licence has no key to check an unlock code against: the check fails.
            var unlock = Call("POST", "api/prpay22/application/license/unlock", @"{""UnlockCode"":""12345""}");
            // The failure comes back as a 500 whose body names the handler that threw.
            Assert.Equal(500, unlock.Status);
            Assert.Contains("ValidateUnlockCodeSagaHandler", unlock.Body);

            // After all three calls the licence still reads Demo.
            Assert.Equal(@"{""Value"":""Demo""}", Call("GET", "api/prpay22/application/license").Body);
        }

        [Fact]
        public async Task Readme_and_help_documents_are_served_in_the_preferred_language()
        {
            // With English set, the helpefile route serves the English file under a different
            // download name. forceDownload=true turns inline into attachment.
            SetLanguage(1);
            await AssertServes("readme", "Readme.rtf", "attachment; filename=Readme.rtf");
            await AssertServes("quickguide", "Modules/Quick Guide - Getting Started with PRPay 2015.pdf", "inline; filename=Quick Guide - Getting Started with PRPay 2015.pdf");
            await AssertServes("helpefile", "Modules/IRS_94x_e-filing_requirements_English.pdf", "inline; filename=Solution_Understanding_the_IRS94x_e-Filing_Requirements.pdf");
            await AssertServes("w2userguide", "Modules/Static/docs/W2 User Guide.pdf", "inline; filename=W2 User Guide.pdf");
            await AssertServes("480userguide?forceDownload=true", "Modules/Static/docs/480's User Guide.pdf", "attachment; filename=480's User Guide.pdf");
            await AssertServes("helpcreateacase", "Modules/Static/docs/HowToCreateACase.pdf", "inline; filename=HowToCreateACase.pdf");

            // Spanish picks the _es readme and the Spanish PDFs; routes with a single file are not
            // re-checked.
            SetLanguage(2);
            await AssertServes("readme", "Readme_es.rtf", "attachment; filename=Readme_es.rtf");
            await AssertServes("helpefile", "Modules/IRS_94x_e-filing_requirements_Spanish.pdf", "inline; filename=Solucion_IRS94x_Requisitos_de_Radicacion_Electronica.pdf");
            await AssertServes("helpcreateacase", "Modules/Static/docs/ComoCrearUnCaso.pdf", "inline; filename=ComoCrearUnCaso.pdf");
        }

        [Fact]
        public async Task Text_layouts_are_served_by_key_and_an_unknown_key_fails()
        {
            SetLanguage(1);
            // Each layout key maps to its own PDF under Static/docs, and Spanish adds _spa to the
            // company layout.
            await AssertServes("textlayout/employee", "Modules/Static/docs/Text File Layout Employee.pdf", "inline; filename=Text File Layout Employee.pdf");
            await AssertServes("textlayout/payment", "Modules/Static/docs/480's (ENG) 2017.pdf", "inline; filename=480's (ENG) 2017.pdf");
            SetLanguage(2);
            await AssertServes("textlayout/company", "Modules/Static/docs/Text File Layout Company_spa.pdf", "inline; filename=Text File Layout Company_spa.pdf");
            // No file name is chosen for it, so the docs folder itself is read.
            Assert.Equal(500, (await Document("api/prpay22/application/textlayout/w2")).Status);
        }

        [Fact]
        public async Task Conversion_templates_are_QuickBooks_for_q_and_Sage_for_any_other_id()
        {
            SetLanguage(1);
            // The id q selects one template, and any other id, here anything, selects the other;
            // Spanish adds _spa to the file name.
            await AssertServes("conversiontemplate/q", "Modules/Static/docs/Conversion Template - QuickBooks.pdf", "inline; filename=Conversion Template - QuickBooks.pdf");
            await AssertServes("conversiontemplate/anything", "Modules/Static/docs/Conversion Template - Sage.pdf", "inline; filename=Conversion Template - Sage.pdf");
            SetLanguage(2);
            await AssertServes("conversiontemplate/q", "Modules/Static/docs/Conversion Template - QuickBooks_spa.pdf", "inline; filename=Conversion Template - QuickBooks_spa.pdf");
        }

        [Fact]
        public void A_company_created_takes_the_payroll_preferences_of_the_settings_and_is_read_back()
        {
            var ein = NewEin();
            // Created with one business unit. The reply already carries an id under companies/ and
            // the payroll preference copied from the settings.
            var company = Json("POST", "api/prpay22/company/", new JObject { ["Name"] = "Panaderia La Estrella", ["EIN"] = ein, ["Phone"] = "7875551234", ["BusinessUnits"] = new JArray(new JObject { ["Unit"] = "Tienda Norte" }) }.ToString());
            Assert.StartsWith("companies/", (string)company["Id"]);
            Assert.True((bool)company["Preferences"]["Payroll"]["IncludeTipsLine2BPRDisability"]);

            var read = Json("GET", Company(company));
            Assert.Equal("Panaderia La Estrella", (string)read["Name"]);
            Assert.Equal(ein, (string)read["EIN"]);
            Assert.False((bool)read["IsInactive"]);
            // Compared as compact JSON so that formatting does not matter.
            Assert.Equal(@"[{""Unit"":""Tienda Norte""}]", read["BusinessUnits"].ToString(Newtonsoft.Json.Formatting.None));

            // Without an id the route gives a blank company; an unknown id is refused.
            Assert.Null((string)Json("GET", "api/prpay22/company/")["Name"]);
            // The tuple compares status and body together: an unknown id gives 400 with the
            // message in Error.
            Assert.Equal((400, @"{""Error"":""Company Not Found"",""Exception"":null}"), Call("GET", "api/prpay22/company/?companyId=companies/0"));
            // A body that does not bind is refused.
            Assert.Contains(@"""Error"":""Error""", Call("POST", "api/prpay22/company/", @"{""Name"":").Body);
        }

        [Fact]
        public void The_list_searches_by_word_and_status()
        {
            // A unique word keeps other tests' companies on the shared server out of the search.
            // It is sent lower-cased while the names hold it capitalized, so the match ignores
            // case.
            var word = "Search" + Unique();
            var active = CreateCompany(word + " Hardware");
            var inactive = CreateCompany(word + " Farms");
            // Inactivating the second company means each status finds exactly one of the two.
            Json("PUT", CompanyRoute("inactivate", inactive));

            // Status 1 lists active companies and status 2 inactive ones, ten per page, ordered by
            // name.
            Func<int, JObject> list = status => Json("PUT", "api/prpay22/company/getList", new JObject { ["currentPage"] = 1, ["pageSize"] = 10, ["status"] = status, ["orderBy"] = "Name", ["query"] = word.ToLowerInvariant() }.ToString());
            var actives = list(1);
            // Extra holds the match count: one active company for the word.
            Assert.Equal(1, (int)actives["Extra"]);
            Assert.Equal((string)active["Id"], (string)actives["Collection"].Single()["Id"]);
            Assert.Equal((string)inactive["Id"], (string)list(2)["Collection"].Single()["Id"]);
            // A word that no company holds gives a count of zero.
            Assert.Equal(0, (int)Json("PUT", "api/prpay22/company/getList", @"{""currentPage"":1,""pageSize"":10,""status"":1,""orderBy"":""Name"",""query"":""nosuchword" + Unique() + @"""}")["Extra"]);
        }

        [Fact]
        public void The_EIN_check_finds_a_taken_EIN_and_not_a_free_one()
        {
            var ein = NewEin();
            var company = CreateCompany("Taller Rivera", ein);
            // The EIN goes into the path unescaped, since it holds only digits and a dash.
            var taken = Json("GET", "api/prpay22/company/EIN/" + ein);
            Assert.True((bool)taken["Exist"]);
            Assert.Equal((string)company["Id"], (string)taken["Data"]["Id"]);
            // 66-0000001 can never come from NewEin, whose digits start at 1000000, so it is free.
            Assert.Equal(@"{""Exist"":false,""Data"":null,""Extra"":null}", Call("GET", "api/prpay22/company/EIN/66-0000001").Body);
        }

        [Fact]
        public void An_update_is_saved_and_one_for_another_id_is_refused()
        {
            var company = CreateCompany("Colmado Sol");
            company["Name"] = "Colmado Sol y Luna";
            company["Email"] = "ventas@colmadosol.example";
            company["BusinessUnits"] = new JArray(new JObject { ["Unit"] = "Tienda Norte" }, new JObject { ["Unit"] = "Tienda Sur" });
            // The PUT returns the saved company; the two business units replace the one it had.
            Assert.Equal("Colmado Sol y Luna", (string)Json("PUT", Company(company), company.ToString())["Name"]);
            var read = Json("GET", Company(company));
            Assert.Equal("Colmado Sol y Luna", (string)read["Name"]);
            Assert.Equal("ventas@colmadosol.example", (string)read["Email"]);
            Assert.Equal(@"[{""Unit"":""Tienda Norte""},{""Unit"":""Tienda Sur""}]", read["BusinessUnits"].ToString(Newtonsoft.Json.Formatting.None));

            // An update for an unknown id is refused with the message in Exception and a generic
            // Error, unlike the read.
            Assert.Equal((400, @"{""Error"":""Error"",""Exception"":""Company Not Found""}"), Call("PUT", "api/prpay22/company/?companyId=companies/0", company.ToString()));
        }

        [Fact]
        public void A_deleted_company_is_gone_and_the_delete_by_id_route_refuses()
        {
            var company = CreateCompany("Ferreteria Borrada");
            // Delete answers 202, after which the company reads as not found.
            Assert.Equal(202, Call("PUT", CompanyRoute("delete", company)).Status);
            Assert.Equal(400, Call("GET", Company(company)).Status);
            // Deleting by a numeric id in the path is refused.
            Assert.Equal(400, Call("DELETE", "api/prpay22/company/1").Status);
        }

        [Fact]
        public void Companies_are_inactivated_and_activated_one_or_many_and_a_repeat_is_refused()
        {
            var one = CreateCompany("Uno " + Unique());
            // Each switch returns the company in its new state, and repeating the same switch is
            // refused with 400.
            Assert.True((bool)Json("PUT", CompanyRoute("inactivate", one))["IsInactive"]);
            Assert.Equal((400, @"{""Error"":""Company do not exist or is already Inactive."",""Exception"":null}"), Call("PUT", CompanyRoute("inactivate", one)));
            Assert.False((bool)Json("PUT", CompanyRoute("activate", one))["IsInactive"]);
            Assert.Equal((400, @"{""Error"":""Company do not exist or is already Active."",""Exception"":null}"), Call("PUT", CompanyRoute("activate", one)));

            var two = CreateCompany("Dos " + Unique());
            // The bulk routes take an array of objects that hold only Id.
            var ids = new JArray(new JObject { ["Id"] = one["Id"] }, new JObject { ["Id"] = two["Id"] }).ToString();
            Assert.Equal(200, Call("PUT", "api/prpay22/company/inactivateCompanies", ids).Status);
            // Both companies change state together.
            Assert.True((bool)Json("GET", Company(one))["IsInactive"] && (bool)Json("GET", Company(two))["IsInactive"]);
            Assert.Equal(200, Call("PUT", "api/prpay22/company/activateCompanies", ids).Status);
            Assert.False((bool)Json("GET", Company(one))["IsInactive"] || (bool)Json("GET", Company(two))["IsInactive"]);
        }

        [Fact]
        public void A_contact_is_added_and_a_new_default_contact_takes_the_default_from_the_others()
        {
            var company = CreateCompany("Farmacia Central");
            // The first contact gets an id when it is created.
            var first = Json("POST", CompanyRoute("contact", company), @"{""FirstName"":""Ana"",""LastName"":""Rivera"",""IsDefaultContact"":true}");
            Assert.False(string.IsNullOrEmpty((string)first["Id"]));
            Json("POST", CompanyRoute("contact", company), @"{""FirstName"":""Jose"",""LastName"":""Cruz"",""IsDefaultContact"":true}");

            var contacts = (JArray)Json("GET", Company(company))["Contacts"];
            Assert.Equal(2, contacts.Count);
            // Adding a second default contact clears the flag on the first, leaving exactly one
            // default.
            Assert.False((bool)contacts.Single(c => (string)c["FirstName"] == "Ana")["IsDefaultContact"]);
            Assert.True((bool)contacts.Single(c => (string)c["FirstName"] == "Jose")["IsDefaultContact"]);

            // An unknown company gives status 200 with the message in the body, not a 400.
            Assert.Equal((200, @"{""Error"":""Company doesn't exist."",""Exception"":null}"), Call("POST", "api/prpay22/company/contact?companyId=companies/0", @"{""FirstName"":""Ana""}"));
        }

        [Fact]
        public void A_quarter_is_locked_then_unlocked_only_with_a_reason()
        {
            var company = CreateCompany("Imprenta Norte");
            // The number in the route is the quarter, here 2.
            Assert.Equal(200, Call("POST", CompanyRoute("quarterlock/2", company)).Status);
            Assert.True((bool)Json("GET", Company(company))["QuarterlyLockStatus"]["IsQuarter2Locked"]);

            // A reason made only of a space counts as missing: the reply is 400 with a message
            // key, and the quarter stays locked.
            Assert.Equal((400, @"[""UI_Global_Message_QuarterUnlockMissingReason""]"), Call("POST", CompanyRoute("quarterunlock/2", company), @"{""Reason"":"" ""}"));
            Assert.True((bool)Json("GET", Company(company))["QuarterlyLockStatus"]["IsQuarter2Locked"]);

            Assert.Equal(200, Call("POST", CompanyRoute("quarterunlock/2", company), @"{""Reason"":""Amended wages""}").Status);
            Assert.False((bool)Json("GET", Company(company))["QuarterlyLockStatus"]["IsQuarter2Locked"]);
        }

        [Fact]
        public void PIN_registration_is_refused_in_Demo()
        {
            var company = CreateCompany("Seguros Isla");
            // Demo mode refuses the registration with 400 and a one-message array.
            Assert.Equal((400, @"[""e-File is disabled in \""Demo\"" mode.""]"), Call("POST", CompanyRoute("pinregistration", company), @"{""Name"":""Seguros Isla""}"));
        }

        [Fact]
        public void A_preparer_created_is_read_back_by_id_and_by_SSN()
        {
            var ssn = NewSsn();
            var preparer = CreatePreparer(ssn);
            Assert.StartsWith("preparers/", (string)preparer["Id"]);
            // Read back by pid, then by SSN through both route forms, ssn/SSN and SSN/ssn; the raw
            // list also holds the id.
            Assert.Equal("Ortiz Tax Services", (string)Json("GET", Preparer("", preparer))["CompanyName"]);
            Assert.Equal((string)preparer["Id"], (string)Json("GET", "api/prpay22/preparer/" + ssn + "/SSN")["Data"]["Id"]);
            Assert.Equal((string)preparer["Id"], (string)Json("GET", "api/prpay22/preparer/SSN/" + ssn)["Data"]["Id"]);
            Assert.Contains((string)preparer["Id"], Call("GET", "api/prpay22/preparer/rawList").Body);

            // Without a pid the route gives a blank preparer, and an unknown pid is refused.
            // 000-00-0000 cannot come from NewSsn, whose numbers start with 5, so it gives Exist
            // false.
            Assert.Null((string)Json("GET", "api/prpay22/preparer/")["SSN"]);
            Assert.Equal((400, @"{""Error"":""Preparer Doesn't Exist!"",""Exception"":null}"), Call("GET", "api/prpay22/preparer/?pid=preparers/0"));
            Assert.Equal(@"{""Exist"":false,""Data"":null,""Extra"":null}", Call("GET", "api/prpay22/preparer/000-00-0000/SSN").Body);
        }

        [Fact]
        public void The_preparer_list_fills_the_name_control_and_keeps_the_page_size_asked()
        {
            var preparer = CreatePreparer(NewSsn());
            // Page size 50 with status 1; the new preparer must appear exactly once on that first
            // page.
            var list = Json("PUT", "api/prpay22/preparer/getList", @"{""currentPage"":1,""pageSize"":50,""status"":1}");
            var listed = list["Collection"].Single(p => (string)p["Id"] == (string)preparer["Id"]);
            // NameControl is the upper-cased first four letters of the last name that
            // CreatePreparer sends.
            Assert.Equal("ORTI", (string)listed["PINS"]["NameControl"]);
            // Zeros take the page size saved by the previous search.
            Assert.Equal(50, (int)Json("PUT", "api/prpay22/preparer/getList", @"{""currentPage"":1}")["PageSize"]);
        }

        [Fact]
        public void A_preparer_update_is_saved_and_one_for_an_unknown_id_is_refused()
        {
            var preparer = CreatePreparer(NewSsn());
            preparer["FirstName"] = "Luisa";
            preparer["Phone"] = "7875550000";
            // The PUT returns the saved preparer, and the phone is checked on a fresh read.
            Assert.Equal("Luisa", (string)Json("PUT", Preparer("", preparer), preparer.ToString())["FirstName"]);
            Assert.Equal("7875550000", (string)Json("GET", Preparer("", preparer))["Phone"]);
            // An unknown pid on update is refused with its own message.
            Assert.Equal((400, @"{""Error"":""Preparer Do Not Exist!"",""Exception"":null}"), Call("PUT", "api/prpay22/preparer/?pid=preparers/0", preparer.ToString()));
        }

        [Fact]
        public void Inactivating_the_default_preparer_drops_the_default_and_a_repeat_is_refused()
        {
            var preparer = CreatePreparer(NewSsn(), true);
            // The any/DEF route returns the default preparer.
            Assert.Equal((string)preparer["Id"], (string)Json("GET", "api/prpay22/preparer/any/DEF")["Data"]["Id"]);

            // Inactivating clears the default flag in the same call, so the DEF lookup then finds
            // none.
            var inactive = Json("PUT", Preparer("inactivate", preparer));
            Assert.True((bool)inactive["IsInactive"]);
            Assert.False((bool)inactive["IsDefaultPreparer"]);
            Assert.Equal(@"{""Exist"":false,""Data"":null,""Extra"":null}", Call("GET", "api/prpay22/preparer/any/DEF").Body);
            Assert.Equal((400, @"{""Error"":""Preparer already inactive!"",""Exception"":null}"), Call("PUT", Preparer("inactivate", preparer)));

            // Activating works once; a repeat and an unknown pid are each refused with a different
            // message.
            Assert.False((bool)Json("PUT", Preparer("activate", preparer))["IsInactive"]);
            Assert.Equal((400, @"{""Error"":""Preparer already active!"",""Exception"":null}"), Call("PUT", Preparer("activate", preparer)));
            Assert.Equal((400, @"{""Error"":""Preparer Not Found!"",""Exception"":null}"), Call("PUT", "api/prpay22/preparer/activate?pid=preparers/0"));
        }

        [Fact]
        public void Templates_are_served_from_the_module_views_and_an_unknown_one_fails()
        {
            // The header view is served as the raw file from the module's views folder.
            Assert.Equal((200, File.ReadAllText(Path.Combine(host.Folder, "Modules/prpay22/views/prpay22/Template/header.html"))), Call("GET", "prpay22/template/header"));
            var missing = Call("GET", "prpay22/template/nosuchview");
            Assert.Equal(500, missing.Status);
            // The error page HTML-encodes the apostrophes around the view name.
            Assert.Contains("Unable to locate view &#39;nosuchview&#39;", missing.Body);
        }
    }
}
