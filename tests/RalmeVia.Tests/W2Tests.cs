/*
 * Drives the payroll module's W-2 and W-2c routes end to end over HTTP against the server shared
 * through the ServerHost fixture. Each test builds its own data first: CompanyWithPayrolls posts a
 * company and imports employees and two payrolls each as text files, and SavedW2, SavedW2C,
 * SaveW2CompanyInfo and CompanyReadyToFile turn that into saved forms and the company details that
 * printing and e-filing read. The tests then call the form routes (create, list, save, totals,
 * control numbers, confirmation numbers) and check PDFs, report output and fixed-width e-file
 * records against sums traced from those payrolls. Random digit suffixes keep EINs and SSNs apart
 * between tests that share one server.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using iTextSharp.text.pdf;
using Newtonsoft.Json.Linq;
using Xunit;

namespace RalmeVia.Tests
{
    // The payroll module's W-2 and W-2c forms (/api/prpay22/company/w2...) as the server loads it at
    // its start, called over HTTP on a company, an employee and payrolls the tests create through the
    // module's own routes (the company route and the text imports).
    public class W2Tests : IClassFixture<ServerHost>
    {
        /// <summary>
        /// The running server from the class fixture. xUnit shares one fixture across every test of
        /// the class, so forms made by one test stay on the server; each test therefore works only
        /// inside a company it creates.
        /// </summary>
        readonly ServerHost host;

        /// <summary>
        /// xUnit builds a new instance of the class for each test, so this application load runs
        /// again before every test, not once per class.
        /// </summary>
        public W2Tests(ServerHost host)
        {
            this.host = host;
            // The client loads the application first: that creates its record, which the forms read.
            Assert.Equal(200, Call("GET", "api/prpay22/application/").Status);
        }

        (int Status, string Body) Call(string method, string path, string json = null) => Programs.Http(method, host.BaseUrl + path, method == "GET" ? null : json ?? "{}");

        /// <summary>
        /// Json is the checked form of Call. Call sends a GET with no body and any other method
        /// with the given JSON, or "{}" when none is given. Json fails the test unless the status
        /// is 200, naming the method, path, status and body so the server's error shows. It then
        /// parses the body as any JToken, and the caller casts it to an object or an array.
        /// </summary>
        JToken Json(string method, string path, string json = null)
        {
            var response = Call(method, path, json);
            Assert.True(response.Status == 200, $"{method} {path}: {response.Status} {response.Body}");
            return JToken.Parse(response.Body);
        }

        /// <summary>
        /// The Random gets a fresh seed from a new Guid's hash, so calls made in quick succession
        /// do not repeat one sequence. Next(1000000, 9999999) excludes its upper bound, so the
        /// result is always exactly seven digits. With a two-digit prefix in front it makes the
        /// nine-digit EINs and SSNs the tests use.
        /// </summary>
        static string Unique() => new Random(Guid.NewGuid().GetHashCode()).Next(1000000, 9999999).ToString();

        // Posts a text file to the module's text import, as the browser's upload form does.
        void TextImport(string type, string content)
        {
            // A new client and form for each upload; both are disposed when the post returns. The
            // form has two parts: the import type as a plain field, and the content as a file part
            // named "file".
            using (var client = new HttpClient())
            using (var form = new MultipartFormDataContent())
            {
                form.Add(new StringContent(type), "TextImportType");
                // The content is sent as UTF-8 bytes under a generic binary content type. The only
                // text it carries is the import type's own comma-separated layout.
                var file = new ByteArrayContent(Encoding.UTF8.GetBytes(content));
                file.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/octet-stream");
                form.Add(file, "file", "import.txt");
                // .Result blocks until the post completes, so the import has been processed before
                // the next request is sent. The failure message is the response body.
                var response = client.PostAsync(host.BaseUrl + "api/prpay22/import/text", form).Result;
                Assert.True(response.IsSuccessStatusCode, response.Content.ReadAsStringAsync().Result);
            }
        }

        // A company with an employee (SSN, name, address) for each last name, each paid twice in the
        // year: wages, withholding, social security and medicare as the payroll text layout carries
        // them. The SSN returned is the first employee's.
        (string CompanyId, string Ssn) CompanyWithPayrolls(params string[] lastNames)
        {
            // The two-digit prefix plus Unique's seven digits gives a nine-digit EIN. The company
            // route and both text imports get this value, and it ties the employees and payrolls
            // to this company.
            var ein = "66" + Unique();
            // Both addresses are the same. The name carries the first last name, which the reports
            // later show ("CompanyName: W2 Co Medina"). The Id the route returns is the companyId
            // in every later query string.
            var company = (JObject)Json("POST", "api/prpay22/company/", new JObject
            {
                ["Name"] = "W2 Co " + lastNames[0], ["EIN"] = ein, ["Phone"] = "7875551234",
                ["PostalAddress"] = new JObject { ["Street"] = "Calle Luna 12", ["City"] = "Ponce", ["State"] = "PR", ["Zip"] = "00716" },
                ["PhysicalAddress"] = new JObject { ["Street"] = "Calle Luna 12", ["City"] = "Ponce", ["State"] = "PR", ["Zip"] = "00716" },
            }.ToString());
            // One SSN for each last name, in the same order, so ssns[e] belongs to lastNames[e]
            // and ssns[0] is the SSN the helper returns.
            var ssns = lastNames.Select(_ => "58" + Unique()).ToArray();
            for (int e = 0; e < lastNames.Length; e++)
            {
                // Each employee is one 51-field line with every field empty except those set
                // below. Index 0 is the SSN, 1 the company's EIN, 2 the value 7 + e (7 for the
                // first employee, 8 for the next), 4 the first name that reports and e-files show
                // after the last name, 6 the last name, and 9 to 13 the address.
                var employee = new string[51];
                for (int i = 0; i < employee.Length; i++) employee[i] = "";
                employee[0] = ssns[e]; employee[1] = ein; employee[2] = (7 + e).ToString(); employee[4] = "Ana"; employee[6] = lastNames[e];
                employee[9] = "Calle Sol 3"; employee[11] = "Ponce"; employee[12] = "PR"; employee[13] = "00716";
                // Every field is wrapped in double quotes and the line ends with CRLF. Each
                // employee goes in its own import, and all of them go before the payrolls that
                // name their SSNs.
                TextImport("Employee", string.Join(",", employee.Select(f => "\"" + f + "\"")) + "\r\n");
            }
            // Every SSN gets two payroll lines with dates in the same year. With two last names
            // this gives four lines, and all of them go in one import.
            var lines = ssns.SelectMany(ssn => new[] { "20220115", "20220615" }.Select(date =>
            {
                var payroll = new string[51];
                // Payroll fields are unquoted and default to "0". Five of them are then set to
                // empty and index 43 to "N", so those fields are blank or a flag instead of zero.
                for (int i = 0; i < payroll.Length; i++) payroll[i] = "0";
                payroll[0] = date; payroll[1] = ssn; payroll[2] = ein;
                // Each payroll pays 1000 in wages, 50 withholding, 62 social security and 14.50
                // Medicare. The year's two payrolls therefore sum to 2000, 100, 124 and 29, the
                // amounts the W-2 and report checks look for.
                payroll[18] = "1000.00"; payroll[20] = "1000.00"; payroll[23] = "1000.00"; // taxable, total income, wages
                payroll[32] = "50.00"; payroll[34] = "62.00"; payroll[35] = "14.50";            // withholding, social security, medicare
                payroll[40] = ""; payroll[42] = ""; payroll[43] = "N"; payroll[44] = ""; payroll[50] = "";
                return string.Join(",", payroll);
            }));
            // The lines are joined with CRLF and end with one, the same ending as the employee
            // import.
            TextImport("Payroll", string.Join("\r\n", lines) + "\r\n");
            // Returns the new company's Id with the first employee's SSN, the one SavedW2 and the
            // e-file checks compare against.
            return ((string)company["Id"], ssns[0]);
        }

        /// <summary>
        /// The company id is escaped into the query, and it always comes first. Routes that need
        /// more parameters append them with "&amp;".
        /// </summary>
        static string Q(string companyId) => "?companyId=" + Uri.EscapeDataString(companyId);

        /// <summary>
        /// PUT to getList, or to c/getList when c is "c/", for the first page of 50 with no status
        /// filter. It returns only the "Collection" array. The tests make at most two forms of each
        /// kind per company, so this one page holds them all.
        /// </summary>
        JArray List(string companyId, string c = "") =>
            (JArray)Json("PUT", "api/prpay22/company/w2/" + c + "getList" + Q(companyId), new JObject { ["currentPage"] = 1, ["pageSize"] = 50, ["status"] = "" }.ToString())["Collection"];

        /// <summary>
        /// Walks one W-2 through create, list, get, totals, save and delete, checking the sums of
        /// the two payrolls and the rules on the 401(k) limit and the birth date.
        /// </summary>
        [Fact]
        public void W2Forms_CreateListGetSaveUpdateTotalsDelete()
        {
            var (companyId, ssn) = CompanyWithPayrolls("Rivera");
            // createForms builds the W-2 from the imported payrolls. Call is used instead of Json
            // so that a failure shows the body.
            var created = Call("POST", "api/prpay22/company/w2/createForms" + Q(companyId));
            Assert.True(created.Status == 200, created.Body);

            var list = List(companyId);
            // Assert.Single fails unless the company's one employee produced exactly one W-2.
            var w2 = (JObject)Assert.Single(list);
            Assert.Equal("Rivera", (string)w2["Data"]["EmployeeLastName"]);
            Assert.Equal(ssn, (string)w2["Data"]["EmployeeSocialSecurity"]);
            // The year's two payrolls summed: wages, withholding, social security and medicare.
            foreach (var (box, amount) in new[] { ("Wages", 2000m), ("Total", 2000m), ("Withholding", 100m), ("SocialSecurityWages", 2000m), ("SocialSecurity", 124m), ("Medicare", 29m) })
                Assert.Equal(amount, decimal.Parse((string)w2["Data"][box]));

            // The get response wraps the form in "Data". The form itself holds the Id and its own
            // "Data" with the boxes.
            var got = Json("POST", "api/prpay22/company/w2/get", new JObject { ["Id"] = w2["Id"] }.ToString());
            Assert.Equal((string)w2["Id"], (string)got["Data"]["Id"]);

            // The fetched form is edited in place: wages stay 2000, commissions add 300, and the
            // 401(k) deferral is set 1000 over the maximum read from the application's values.
            var model = (JObject)got["Data"];
            model["Data"]["Wages"] = "2000.00";
            model["Data"]["Commissions"] = "300.00";
            model["Data"]["EmployeeBirthDate"] = "1980-03-05";
            model["Data"]["ExemptSalaryCode"] = "E";
            // The plan maximum comes from the application record, so the test follows whatever
            // limit the server holds instead of a fixed number.
            var codaMax = decimal.Parse((string)Json("GET", "api/prpay22/application/").SelectToken("Payroll.Values.CODAPlansMaximumAmount"));
            model["Data"]["CODA401K"] = (codaMax + 1000m).ToString();
            // updateTotals returns the form with its totals worked out again. The test checks them
            // and then saves the form it got back.
            var totals = Json("POST", "api/prpay22/company/w2/updateTotals", model.ToString());
            // Wages 2000 plus commissions 300 give a total of 2300.
            Assert.Equal(2300m, decimal.Parse((string)totals["Data"]["Data"]["Total"]));
            // A 401(k) deferral over the plan maximum counts in the social security and Medicare wages only up to it.
            foreach (var (box, amount) in new[] { ("CODA401K", codaMax), ("SocialSecurityWages", 2300m + codaMax), ("MedicareWages", 2300m + codaMax) })
                Assert.Equal(amount, decimal.Parse((string)totals["Data"]["Data"][box]));

            // The birth date shows as yyyy-MM-dd, and is kept only with an exempt code holding "E".
            var saved = Json("POST", "api/prpay22/company/w2/save" + Q(companyId), totals["Data"].ToString());
            Assert.Equal(300m, decimal.Parse((string)saved["Data"]["Commissions"]));
            Assert.Equal("1980-03-05", (string)saved["Data"]["EmployeeBirthDate"]);
            // The commissions also show in the listed form, read again from the server.
            Assert.Equal(300m, decimal.Parse((string)List(companyId)[0]["Data"]["Commissions"]));
            // The exempt code is cleared on the saved form, and the save that follows returns no
            // birth date. This is the "E" rule above, checked from the other side.
            saved["Data"]["ExemptSalaryCode"] = "";
            Assert.Null((string)Json("POST", "api/prpay22/company/w2/save" + Q(companyId), saved.ToString())["Data"]["EmployeeBirthDate"]);

            // Delete takes an array of objects that each hold only an Id.
            Assert.Equal(200, Call("POST", "api/prpay22/company/w2/delete" + Q(companyId), new JArray(new JObject { ["Id"] = w2["Id"] }).ToString()).Status);
            Assert.Empty(List(companyId));
        }

        // Creates the company's W-2s and returns the first, saved with the given wages.
        JObject SavedW2(string companyId, string wages)
        {
            // Creates the forms again from the payrolls, then saves the first listed one with only
            // its wages changed. With two employees, "first" is whichever form the list returns
            // first, so callers pick the other one by Id.
            var created = Call("POST", "api/prpay22/company/w2/createForms" + Q(companyId));
            Assert.True(created.Status == 200, created.Body);
            var w2 = (JObject)List(companyId)[0];
            w2["Data"]["Wages"] = wages;
            // Returns the saved form as the save route gives it back, with Id and Data at the top.
            return (JObject)Json("POST", "api/prpay22/company/w2/save" + Q(companyId), w2.ToString());
        }

        // A W-2 saved with wages 1500 and its W-2c (new from the W-2) correcting them to 1750.
        (JObject W2, JObject Fresh, JObject Saved) SavedW2C(string companyId)
        {
            // The W-2 is saved with wages of 1500 first, so the W-2c's original wages read 1500.
            var w2 = SavedW2(companyId, "1500.00");
            // newFromW2 returns a W-2c draft in "Data" that is not saved yet. Its boxes are pairs
            // of OriginalAmount and CorrectAmount, and "Amends" names the W-2.
            var fresh = (JObject)Json("POST", "api/prpay22/company/w2/c/newFromW2", new JObject { ["Id"] = w2["Id"] }.ToString())["Data"];
            fresh["Data"]["Wages"]["CorrectAmount"] = "1750.00";
            fresh["ReasonForChange"] = "Wages corrected";
            // Returns the W-2, the draft as it was sent, and the saved W-2c from the response's
            // "Data".
            return (w2, fresh, (JObject)Json("POST", "api/prpay22/company/w2/c/save" + Q(companyId), fresh.ToString())["Data"]);
        }

        // The company's W-2 other than the given one (wages 2000) and its W-2c correcting them to 2250.
        (JObject W2, JObject Saved) OtherW2C(string companyId, JObject w2)
        {
            // Single with "not equal" needs the company to have exactly two W-2s, so only the
            // helpers that make two employees call this.
            var other = (JObject)List(companyId).Single(x => (string)x["Id"] != (string)w2["Id"]);
            var fresh = (JObject)Json("POST", "api/prpay22/company/w2/c/newFromW2", new JObject { ["Id"] = other["Id"] }.ToString())["Data"];
            fresh["Data"]["Wages"]["CorrectAmount"] = "2250.00";
            fresh["ReasonForChange"] = "Wages corrected";
            return (other, (JObject)Json("POST", "api/prpay22/company/w2/c/save" + Q(companyId), fresh.ToString())["Data"]);
        }

        /// <summary>
        /// A page size of 1 makes nav return just the first form in list order.
        /// </summary>
        static readonly string FirstPage = new JObject { ["currentPage"] = 1, ["pageSize"] = 1, ["status"] = "" }.ToString();

        [Fact]
        public void W2Forms_RecreateFromThePayrollsAndNavigate()
        {
            var (companyId, ssn) = CompanyWithPayrolls("Reyes");
            // The W-2 is saved with wages of 999, which is not the payrolls' 2000, so the recreate
            // below shows it takes its wages from the payrolls again.
            var w2 = SavedW2(companyId, "999.00");

            // Recreating the form sums the payrolls again over the saved wages.
            var recreated = Json("POST", "api/prpay22/company/w2/recreateForms" + Q(companyId), new JObject { ["Id"] = w2["Id"] }.ToString());
            Assert.Equal(2000m, decimal.Parse((string)recreated["Data"]["Data"]["Wages"]));

            // With one form in the company, the first page of nav is the W-2 that was just
            // recreated, and it holds the recreated wages.
            var nav = Json("POST", "api/prpay22/company/w2/nav" + Q(companyId), FirstPage);
            Assert.Equal((string)w2["Id"], (string)nav["Data"]["Id"]);
            Assert.Equal(2000m, decimal.Parse((string)nav["Data"]["Data"]["Wages"]));
        }

        [Fact]
        public void W2C_NewFromW2CAndNavigate()
        {
            var (companyId, ssn) = CompanyWithPayrolls("Nieves");
            // The result is a W-2c with original wages 1500 corrected to 1750, which the
            // newFromW2C call below starts from.
            var (w2, fresh, saved) = SavedW2C(companyId);

            // A W-2c made from a W-2c amends it, rebuilt from the W-2 at the start of the chain.
            var next = (JObject)Json("POST", "api/prpay22/company/w2/c/newFromW2C", new JObject { ["Id"] = saved["Id"] }.ToString())["Data"];
            // The new draft amends the saved W-2c, not the W-2, and its original wages still read
            // the W-2's 1500 instead of the 1750 correction.
            Assert.Equal((string)saved["Id"], (string)next["Amends"]);
            Assert.Equal(1500m, decimal.Parse((string)next["Data"]["Wages"]["OriginalAmount"]));

            // The one saved W-2c is the first page of the W-2c nav, since the draft above was not
            // saved.
            var nav = Json("POST", "api/prpay22/company/w2/c/nav" + Q(companyId), FirstPage);
            Assert.Equal((string)saved["Id"], (string)nav["Data"]["Id"]);
        }

        [Fact]
        public void W2C_NewFromW2GetSaveListDelete()
        {
            // Two employees, so OtherW2C has a second W-2 to correct later in this test.
            var (companyId, ssn) = CompanyWithPayrolls("Colon", "Lebron");
            var (w2, fresh, saved) = SavedW2C(companyId);
            // The draft made from the W-2 amends that W-2 and copies the employee's last name and
            // wages as the original values.
            Assert.Equal((string)w2["Id"], (string)fresh["Amends"]);
            Assert.Equal("Colon", (string)fresh["Data"]["OriginalEmployeeLastName"]);
            Assert.Equal(1500m, decimal.Parse((string)fresh["Data"]["Wages"]["OriginalAmount"]));
            Assert.False(string.IsNullOrEmpty((string)saved["Id"]));

            var got = (JObject)Json("POST", "api/prpay22/company/w2/c/get", new JObject { ["Id"] = saved["Id"] }.ToString())["Data"];
            // A saved W-2c keeps both halves of a box: 1750 correct and 1500 original.
            Assert.Equal(1750m, decimal.Parse((string)got["Data"]["Wages"]["CorrectAmount"]));
            Assert.Equal(1500m, decimal.Parse((string)got["Data"]["Wages"]["OriginalAmount"]));
            got["Data"]["CorrectEmployeeBirthDate"] = "1981-04-06";
            // The corrected birth date is saved and returned in the same yyyy-MM-dd form it was
            // sent in.
            Assert.Equal("1981-04-06", (string)Json("POST", "api/prpay22/company/w2/c/save" + Q(companyId), got.ToString())["Data"]["Data"]["CorrectEmployeeBirthDate"]);

            // The list's rows carry each W-2c's employee as the index holds it.
            var (w2b, savedB) = OtherW2C(companyId, w2);
            var list = List(companyId, "c/");
            Assert.Equal(2, list.Count);
            foreach (var (form, w2Of) in new[] { (saved, w2), (savedB, w2b) })
            {
                // Rows are matched by Id, so the check does not depend on the list's order.
                var row = (JObject)list.Single(x => (string)x["Id"] == (string)form["Id"]);
                Assert.Equal((string)w2Of["Data"]["EmployeeLastName"], (string)row["Data"]["OriginalEmployeeLastName"]);
                Assert.Equal((string)w2Of["Data"]["EmployeeSocialSecurity"], (string)row["Data"]["OriginalEmployeeSocialSecurity"]);
                Assert.Equal((string)w2Of["Data"]["EmployeeNumber"], (string)row["Data"]["EmployeeNumber"]);
                Assert.Equal((string)w2Of["Data"]["EmployeeId"], (string)row["Data"]["EmployeeId"]);
            }

            // Both W-2cs are deleted in one call, with the same array of Id objects the W-2 delete
            // takes.
            Assert.Equal(200, Call("POST", "api/prpay22/company/w2/c/delete" + Q(companyId), new JArray(new JObject { ["Id"] = saved["Id"] }, new JObject { ["Id"] = savedB["Id"] }).ToString()).Status);
            Assert.Empty(List(companyId, "c/"));
            // A repeated delete finds the forms gone and passes over them.
            Assert.Equal(200, Call("POST", "api/prpay22/company/w2/c/delete" + Q(companyId), new JArray(new JObject { ["Id"] = saved["Id"] }, new JObject { ["Id"] = savedB["Id"] }).ToString()).Status);
        }

        // The W-2 company information the client saves before the W-2 screens (name, address, agent,
        // and a contact of the company as its authorized representative).
        void SaveW2CompanyInfo(string companyId, string preparerId = null, string firstDate = null)
        {
            // Each call posts a new contact under the company, and its returned Id names the
            // authorized representative below.
            var contact = Json("POST", "api/prpay22/company/contact" + Q(companyId), new JObject { ["FirstName"] = "Luis", ["LastName"] = "Pagan", ["MainPhone"] = "7875550101", ["Email"] = "luis@w2.example" }.ToString());
            // Preparer and first date of operations are null unless the caller passes them. The
            // e-file tests pass a preparer, and one also passes a date, while the print and report
            // tests need neither.
            Json("POST", "api/prpay22/company/w2/companyInfo" + Q(companyId), new JObject
            {
                ["AnnualInformation"] = new JObject
                {
                    ["W2CompanyInfo"] = new JObject
                    {
                        ["CompanyName"] = "W2 Info Co", ["AgentIndicatorCode"] = 0, ["AuthorizedRepresentativeId"] = contact["Id"], ["Preparer"] = preparerId, ["FirstDateOfOperations"] = firstDate,
                        ["Address"] = new JObject { ["Street"] = "Calle Luna 12", ["Urbanization"] = "Urb Sol", ["City"] = "Ponce", ["State"] = "PR", ["Zip"] = "00716" }
                    },
                    ["IRSDepartment"] = new JObject { ["EmploymentCode"] = "R" }
                }
            }.ToString());
        }

        /// <summary>
        /// Each pair becomes one W-2 range {Start, End} and the W-2c list stays empty. The ranges
        /// go in the order given, and the overlap error's Params keep that order.
        /// </summary>
        static string Ranges(params long[][] w2Ranges) =>
            new JObject
            {
                ["W2SerialNumbers"] = new JArray(w2Ranges.Select(r => new JObject { ["Start"] = r[0], ["End"] = r[1] })),
                ["W2CSerialNumbers"] = new JArray()
            }.ToString();

        /// <summary>
        /// Saves one control-number range for the company's W-2, then reads, validates, assigns and
        /// removes it.
        /// </summary>
        [Fact]
        public void ControlNumbers_SaveGetValidateAssignDeassign()
        {
            var (companyId, ssn) = CompanyWithPayrolls("Vega");
            SaveW2CompanyInfo(companyId);
            var created = Call("POST", "api/prpay22/company/w2/createForms" + Q(companyId));
            Assert.True(created.Status == 200, created.Body);
            // The base route: saving posts to it directly, and validate, assign and deassign are
            // appended to it.
            var path = "api/prpay22/company/w2/controlNumbers/";

            // The range is inclusive at both ends: 500 to 509 gives 509 - 500 + 1 = 10 numbers
            // available.
            var saved = Json("POST", path + Q(companyId) + "&controlNumbersType=Manual", Ranges(new long[] { 500, 509 }));
            Assert.Equal(10L, (long)saved["W2SerialNumbers"][0]["Available"]);

            var got = Json("GET", path + Q(companyId));
            Assert.Equal(500L, (long)got["W2SerialNumbers"][0]["Start"]);
            Assert.Equal(509L, (long)got["W2SerialNumbers"][0]["End"]);

            // One W-2 against ten numbers leaves no form outside the range.
            var valid = Json("POST", path + "validate" + Q(companyId), Ranges(new long[] { 500, 509 }));
            Assert.Equal(0L, (long)valid["DocumentsOutsideRange"]);

            // Assigning gives the one W-2 the first number, 500, with nothing left over.
            var assigned = Json("POST", path + "assign" + Q(companyId) + "&controlNumbersType=Manual", Ranges(new long[] { 500, 509 }));
            Assert.Equal(0L, (long)assigned["LeftoverCount"]);
            // Serial numbers are returned zero-padded to nine digits, so 500 reads "000000500".
            Assert.Equal("000000500", (string)List(companyId)[0]["SerialNumber"]);
            // Reading the ranges again counts one number as used.
            Assert.Equal(1L, (long)Json("GET", path + Q(companyId))["W2SerialNumbers"][0]["Assigned"]);

            // Deassign takes no body, and afterwards the form's serial number reads nine zeros.
            Assert.Equal(200, Call("POST", path + "deassign" + Q(companyId)).Status);
            Assert.Equal("000000000", (string)List(companyId)[0]["SerialNumber"]);
        }

        [Fact]
        public void ControlNumbers_InvalidOrOverlappingRangesAreRefused()
        {
            var (companyId, ssn) = CompanyWithPayrolls("Soto");
            SaveW2CompanyInfo(companyId);
            var path = "api/prpay22/company/w2/controlNumbers/";

            // A range whose start is above its end is refused with 400. The message is a resource
            // key, not text.
            var reversed = Call("POST", path + "validate" + Q(companyId), Ranges(new long[] { 900, 800 }));
            Assert.Equal(400, reversed.Status);
            Assert.Equal("UI_W2_ControlNumbers_RangeErrorMessage", (string)JObject.Parse(reversed.Body)["Message"]);

            // 100-200 and 150-250 share 150 to 200, so assign refuses them with 400.
            var overlapping = Call("POST", path + "assign" + Q(companyId) + "&controlNumbersType=Manual", Ranges(new long[] { 100, 200 }, new long[] { 150, 250 }));
            Assert.Equal(400, overlapping.Status);
            var error = JObject.Parse(overlapping.Body);
            Assert.Equal("UI_W2_ControlNumbers_OverlapErrorMessage", (string)error["Message"]);
            // Params lists both ranges' bounds, padded to nine digits, in the order the ranges
            // were sent.
            Assert.Equal(new[] { "000000100", "000000200", "000000150", "000000250" }, error["Params"].Select(x => (string)x).ToArray());
        }

        /// <summary>
        /// Gets the raw bytes of a response. WebClient throws a WebException on a status that is
        /// not a success, so a failed download fails the test.
        /// </summary>
        byte[] Download(string path)
        {
            using (var client = new WebClient())
                return client.DownloadData(host.BaseUrl + path);
        }

        /// <summary>
        /// Returns the drawn text of a PDF as one string of its decoded streams. Text in a content
        /// stream sits in parentheses as string literals, which is why the tests search for "(" +
        /// value + ")".
        /// </summary>
        static string PdfText(byte[] pdf)
        {
            // The first four bytes must read "%PDF" before the reader is given the data.
            Assert.StartsWith("%PDF", Encoding.ASCII.GetString(pdf, 0, 4));
            var reader = new PdfReader(pdf);
            var text = new StringBuilder();
            // The text the pages draw: their decoded content streams (the flattened fields land there).
            for (var i = 1; i < reader.XrefSize; i++)
                if (reader.GetPdfObject(i) is PrStream stream)
                    text.Append(Encoding.GetEncoding("ISO-8859-1").GetString(PdfReader.GetStreamBytes(stream)));
            return text.ToString();
        }

        [Fact]
        public void Print_PreviewPdfCarriesTheEmployeeAndWages()
        {
            var (companyId, ssn) = CompanyWithPayrolls("Ortiz");
            SaveW2CompanyInfo(companyId);
            // The W-2 is saved with wages of 2468, so the printed copy can be checked for that
            // exact amount.
            SavedW2(companyId, "2468.00");

            // Individual layout two-up without individual files prints too.
            var twoUp = Call("POST", "api/prpay22/company/w2/create/pdf" + Q(companyId), new JObject
            {
                ["Form"] = "W-2PR", ["Preview"] = true, ["FormLayoutOptions"] = "Normal", ["IndividualFormLayout"] = "TwoUp", ["CreateIndividualPdfFiles"] = false, ["FormSortOptions"] = "Name"
            }.ToString());
            Assert.True(twoUp.Status == 200, twoUp.Body);

            // A preview print returns the id of the file it made, not the file itself.
            var printed = Json("POST", "api/prpay22/company/w2/create/pdf" + Q(companyId), new JObject
            {
                ["Form"] = "W-2PR", ["Preview"] = true, ["FormLayoutOptions"] = "Normal", ["IndividualFormLayout"] = "Normal", ["FormSortOptions"] = "Name"
            }.ToString());
            var fileId = (string)printed["Data"]["ResultFileId"];
            Assert.False(string.IsNullOrEmpty(fileId));

            // The file is downloaded by that id as a zip, with the copies in folders such as
            // "Employee Copy".
            var zip = Download("api/prpay22/company/w2/create/pdf?fileId=" + Uri.EscapeDataString(fileId));
            using (var archive = new ZipArchive(new MemoryStream(zip)))
            {
                var entry = archive.Entries.FirstOrDefault(e => e.FullName.StartsWith("Employee Copy/w2_employee_copy"));
                // When the entry is missing, the failure lists every entry name in the zip.
                Assert.True(entry != null, string.Join(" ; ", archive.Entries.Select(e => e.FullName)));
                var pdf = new MemoryStream();
                using (var stream = entry.Open()) stream.CopyTo(pdf);
                var text = PdfText(pdf.ToArray());
                Assert.Contains("Ortiz", text);
                // The PDF shows amounts with thousands separators, so 2468 prints as "2,468.00".
                Assert.Contains("2,468.00", text);
            }

            // A preview id naming a file beside the temp folder is refused as outside it before any look for the file.
            var outside = WebUtility.UrlEncode(Convert.ToBase64String(Encoding.UTF8.GetBytes(Path.Combine(Path.GetDirectoryName(Path.GetTempPath().TrimEnd(Path.DirectorySeparatorChar)), "missing.pdf"))));
            // The id is the Base64 of a file path in the folder above the temp folder (TrimEnd
            // drops the trailing separator so GetDirectoryName goes up one level). It is
            // URL-encoded and then escaped again for the query. The file does not exist, so the
            // message can only come from the check on where the path is.
            var refused = Call("GET", "api/prpay22/company/w2/create/pdf/preview?forceDownload=false&fileId=" + Uri.EscapeDataString(outside));
            Assert.Contains("outside of the sandbox", refused.Body);
        }

        [Fact]
        public void Print_W2CPdfCarriesTheEmployeeAndCorrectedWages()
        {
            var (companyId, ssn) = CompanyWithPayrolls("Rosado");
            SaveW2CompanyInfo(companyId);
            // Gives the company one W-2c whose wages are corrected from 1500 to 1750.
            SavedW2C(companyId);

            var printed = Json("POST", "api/prpay22/company/w2/create/pdf" + Q(companyId), new JObject
            {
                ["Form"] = "W-2cPR", ["Preview"] = true, ["FormLayoutOptions"] = "Normal", ["IndividualFormLayout"] = "Normal", ["FormSortOptions"] = "Name"
            }.ToString());
            var zip = Download("api/prpay22/company/w2/create/pdf?fileId=" + Uri.EscapeDataString((string)printed["Data"]["ResultFileId"]));
            using (var archive = new ZipArchive(new MemoryStream(zip)))
            {
                // W-2c copies go in the same "Employee Copy" folder, with their own file name
                // prefix.
                var entry = archive.Entries.FirstOrDefault(e => e.FullName.StartsWith("Employee Copy/w2c_employee_copy"));
                Assert.True(entry != null, string.Join(" ; ", archive.Entries.Select(e => e.FullName)));
                var pdf = new MemoryStream();
                using (var stream = entry.Open()) stream.CopyTo(pdf);
                var text = PdfText(pdf.ToArray());
                Assert.Contains("Rosado", text);
                // The corrected amount, not the original 1500, is what the copy prints.
                Assert.Contains("1,750.00", text);
            }
        }

        [Fact]
        public void Reports_DetailAndListCarryTheCompanyAndItsForms()
        {
            var (companyId, ssn) = CompanyWithPayrolls("Medina", "Quiles");
            // The saved form's wages are 3579, and the other employee's W-2 keeps the payrolls'
            // 2000, so each form has its own wages in the report.
            var w2 = SavedW2(companyId, "3579.00");
            var other = (JObject)List(companyId).Single(x => (string)x["Id"] != (string)w2["Id"]);
            // Both report routes take the same sort and show options, and both are asked for the
            // W2Detail report.
            var query = Q(companyId) + "&forceDownload=false&ReportSortOptions=Name&ReportShowOptions=All";

            // The report renderer writes the report's parameters and data sets: the company, and one
            // row per W-2 of the company with its employee ("Last, First Middle", the SSN dashed)
            // and amounts.
            foreach (var report in new[] { "detail", "list" })
            {
                var text = PdfText(Download("api/prpay22/company/w2/print/" + report + query + "&Report=W2Detail"));
                Assert.Contains("CompanyName: W2 Co Medina", text);
                // Parentheses inside a PDF string literal are escaped with a backslash, so the
                // data set name with its row count reads "w2DataSet \(2\)" in the stream. Two rows
                // means one per W-2.
                Assert.Contains("w2DataSet \\(2\\)", text);
                foreach (var form in new[] { w2, other })
                {
                    Assert.Contains("(" + (string)form["Id"] + ")", text);
                    // Names print as "Last, First…". Only the opening parenthesis is matched, so
                    // whatever follows the first name is not checked.
                    Assert.Contains("(" + (string)form["Data"]["EmployeeLastName"] + ", Ana", text);
                    var digits = (string)form["Data"]["EmployeeSocialSecurity"];
                    // A nine-digit SSN printed as 3-2-4 digits. For example, 581234567 reads
                    // 581-23-4567.
                    Assert.Contains("(" + digits.Substring(0, 3) + "-" + digits.Substring(3, 2) + "-" + digits.Substring(5) + ")", text);
                }
                // 3579 is the saved wages and 2000 the other W-2's wages; 100, 124 and 29 are the
                // two payrolls' withholding, social security and Medicare sums, which both W-2s
                // share.
                foreach (var amount in new[] { "(3579.00)", "(2000.00)", "(100.00)", "(124.00)", "(29.00)" })
                    Assert.Contains(amount, text);
            }
        }

        [Fact]
        public void EFileNumbers_AssignToSelectedEditDeassign()
        {
            var (companyId, ssn) = CompanyWithPayrolls("Cruz");
            var w2 = SavedW2(companyId, "1200.00");
            var path = "api/prpay22/company/w2/create/efileNumbers/";

            // One request body that is reused: the number, the form type, and the ids of the forms
            // it applies to.
            var selected = new JObject { ["EFileConfirmationNumber"] = "ab12cd", ["FormType"] = "W-2PR", ["Ids"] = new JArray((string)w2["Id"]) };
            Assert.Equal(200, Call("POST", path + "assignToSelected" + Q(companyId), selected.ToString()).Status);
            // The number sent as "ab12cd" is stored and listed uppercased.
            Assert.Equal(new[] { "AB12CD" }, Json("GET", path + "getall" + Q(companyId))["Data"]["W2ConfirmationNumbers"].Select(x => (string)x).ToArray());
            Assert.Equal("AB12CD", (string)Assert.Single(Json("GET", path + "getW2S" + Q(companyId))["Entity"])["EFileConfirmationNumber"]);

            // Edit takes its values in the query. It replaces the stored number with the corrected
            // one, which is uppercased too ("zz99" becomes "ZZ99").
            Assert.Equal(200, Call("POST", path + "edit" + Q(companyId) + "&EFileConfirmationNumber=AB12CD&CorrectEFileConfirmationNumber=zz99&Form=W-2PR").Status);
            Assert.Equal("ZZ99", (string)List(companyId)[0]["EFileConfirmationNumber"]);

            // A mass assign without the form type is refused before anything changes.
            var refused = Call("POST", path + "massAssign" + Q(companyId) + "&EFileConfirmationNumber=QQ1");
            Assert.Equal(400, refused.Status);
            Assert.Equal("Missing EFile Confirmation Number or Form Type.", (string)JObject.Parse(refused.Body)["Data"]);

            // The same selection with a null number is sent to deassign, and afterwards the form's
            // number is null or empty.
            selected["EFileConfirmationNumber"] = null;
            Assert.Equal(200, Call("POST", path + "deassignFromSelected" + Q(companyId), selected.ToString()).Status);
            Assert.True(string.IsNullOrEmpty((string)List(companyId)[0]["EFileConfirmationNumber"]));
        }

        [Fact]
        public void ControlNumbers_W2CRangesSaveAssignDeassignAndOverlapRefused()
        {
            var (companyId, ssn) = CompanyWithPayrolls("Rosa");
            SaveW2CompanyInfo(companyId);
            SavedW2C(companyId);
            // The W-2c route is the W-2 path with "c" added, so its assign and deassign need a
            // leading "/" (".../controlNumbers/c/assign").
            var path = "api/prpay22/company/w2/controlNumbers/c";
            // The mirror of Ranges: the ranges go in the W-2c list and the W-2 list stays empty.
            string CRanges(params long[][] ranges) => new JObject { ["W2SerialNumbers"] = new JArray(), ["W2CSerialNumbers"] = new JArray(ranges.Select(r => new JObject { ["Start"] = r[0], ["End"] = r[1] })) }.ToString();

            // 700 to 709 inclusive gives ten W-2c numbers available.
            Assert.Equal(10L, (long)Json("POST", path + Q(companyId) + "&controlNumbersType=Manual", CRanges(new long[] { 700, 709 }))["W2CSerialNumbers"][0]["Available"]);
            Assert.Equal(0L, (long)Json("POST", path + "/assign" + Q(companyId) + "&controlNumbersType=Manual", CRanges(new long[] { 700, 709 }))["LeftoverCount"]);
            // The one W-2c takes the first number of its range, padded to nine digits.
            Assert.Equal("000000700", (string)List(companyId, "c/")[0]["SerialNumber"]);

            Assert.Equal(200, Call("POST", path + "/deassign" + Q(companyId)).Status);
            Assert.Equal("000000000", (string)List(companyId, "c/")[0]["SerialNumber"]);

            // The overlap between 150 and 200 is refused for W-2c ranges just as for W-2 ones.
            var overlapping = Call("POST", path + "/assign" + Q(companyId) + "&controlNumbersType=Manual", CRanges(new long[] { 100, 200 }, new long[] { 150, 250 }));
            Assert.Equal(400, overlapping.Status);
            Assert.Equal("UI_W2_ControlNumbers_OverlapErrorMessage", (string)JObject.Parse(overlapping.Body)["Message"]);
        }

        [Fact]
        public void Print_PrecheckFindsFormsOfAConfirmationNumber()
        {
            var (companyId, ssn) = CompanyWithPayrolls("Burgos");
            var w2 = SavedW2(companyId, "1200.00");
            // The W-2 gets the confirmation number PC01 so the precheck has something to find.
            var selected = new JObject { ["EFileConfirmationNumber"] = "PC01", ["FormType"] = "W-2PR", ["Ids"] = new JArray((string)w2["Id"]) };
            Assert.Equal(200, Call("POST", "api/prpay22/company/w2/create/efileNumbers/assignToSelected" + Q(companyId), selected.ToString()).Status);
            var path = "api/prpay22/company/w2/create/pdf/precheck" + Q(companyId);

            // The precheck answers true only when forms of the asked type carry that number. The
            // company has no W-2c, so asking for the W-2c type gives false.
            Assert.True((bool)Json("POST", path, new JObject { ["Form"] = "W-2PR", ["EFileConfirmationNumber"] = "PC01" }.ToString())["Data"]);
            Assert.False((bool)Json("POST", path, new JObject { ["Form"] = "W-2cPR", ["EFileConfirmationNumber"] = "PC01" }.ToString())["Data"]);
            // A number that is only a space counts as missing, and the route answers 400.
            var blank = Call("POST", path, new JObject { ["Form"] = "W-2PR", ["EFileConfirmationNumber"] = " " }.ToString());
            Assert.Equal(400, blank.Status);
            Assert.Equal("Missing EFile Confirmation Number.", (string)JObject.Parse(blank.Body)["Data"]);
        }

        [Fact]
        public void Reports_499R3AmendedW3CListOfW2CsAndW2W2C()
        {
            // Two employees, each with a W-2 and a W-2c: 1500 corrected to 1750, and 2000
            // corrected to 2250.
            var (companyId, ssn) = CompanyWithPayrolls("Pabon", "Irizarry");
            SaveW2CompanyInfo(companyId);
            var (w2, fresh, w2c) = SavedW2C(companyId);
            var (w2b, w2cB) = OtherW2C(companyId, w2);
            // R3TEST goes on the first W-2 and on both W-2cs; the second W-2 gets no number.
            foreach (var (form, id) in new[] { ("W-2PR", w2["Id"]), ("W-2cPR", w2c["Id"]), ("W-2cPR", w2cB["Id"]) })
                Assert.Equal(200, Call("POST", "api/prpay22/company/w2/create/efileNumbers/assignToSelected" + Q(companyId), new JObject { ["EFileConfirmationNumber"] = "R3TEST", ["FormType"] = form, ["Ids"] = new JArray(id) }.ToString()).Status);
            // Every report below asks for the one confirmation number and is read back as PDF
            // text.
            string Report(string report) => PdfText(Download("api/prpay22/company/w2/print/" + report + Q(companyId) + "&forceDownload=false&confirmationNumber=R3TEST"));

            // The 499R-3 sums the W-2s of the confirmation number under the employer; its amended
            // form the number of the W-2cs and their corrected wages (1750 + 2250); the W-3c the
            // social security wages of the W-2cs.
            var r3 = Report("499R3");
            // Only the first W-2 carries R3TEST, so the employer's sum is its 1500 wages.
            foreach (var data in new[] { "(R3TEST)", "(W2 Co Pabon)", "(1,500.00)" })
                Assert.Contains(data, r3);
            var amended = Report("499R3Amended");
            // Two W-2cs, with corrected wages 1750 + 2250 = 4000.
            foreach (var data in new[] { "(R3TEST)", "(2)", "(4,000.00)" })
                Assert.Contains(data, amended);
            var w3c = Report("w3c");
            // The W-3c shows the year and 4000, the social security wages of the two W-2cs. Those
            // were never edited, so they are the 2000 from the payrolls for each.
            foreach (var data in new[] { "(2022)", "(W2 Co Pabon)", "(4,000.00)" })
                Assert.Contains(data, w3c);

            // The list of W-2cs has a row for each W-2c, with its employee and corrected wages; the
            // W-2/W-2c report one for each form, each W-2c beside the W-2 of its employee's SSN.
            var listc = Report("listc");
            Assert.Contains("CompanyName: W2 Co Pabon", listc);
            // Each W-2c has its own employee, SSN and corrected wages, which print without
            // thousands separators in this report.
            foreach (var (form, name, wages) in new[] { (w2c, "Pabon", "(1750.00)"), (w2cB, "Irizarry", "(2250.00)") })
            {
                Assert.Contains("(" + (string)form["Id"] + ")", listc);
                Assert.Contains("(" + name + ", Ana", listc);
                var digits = (string)form["Data"]["OriginalEmployeeSocialSecurity"];
                Assert.Contains("(" + digits.Substring(0, 3) + "-" + digits.Substring(3, 2) + "-" + digits.Substring(5) + ")", listc);
                Assert.Contains(wages, listc);
            }
            var both = Report("w2w2c");
            // Four rows: two W-2s and two W-2cs.
            Assert.Contains("w2DataSet \\(4\\)", both);
            foreach (var form in new[] { w2, w2b, w2c, w2cB })
                Assert.Contains("(" + (string)form["Id"] + ")", both);
        }

        // A company whose W-2 information names a preparer (SSN and SSA PIN) and whose W-2 carries
        // both address lines of the employee, as the e-files need.
        (string CompanyId, string Ssn, JObject Preparer, JObject W2) CompanyReadyToFile(string lastName)
        {
            // The preparer's SSN starts with its own two-digit prefix, and its SSA PIN and company
            // name are what the submitter records carry.
            var (companyId, ssn) = CompanyWithPayrolls(lastName);
            var preparer = Json("POST", "api/prpay22/preparer/", new JObject
            {
                ["FirstName"] = "Eva", ["LastName"] = "Matos", ["SSN"] = "59" + Unique(), ["CompanyName"] = "Matos Tax",
                ["PINS"] = new JObject { ["SSAPIN"] = "AB12CD34", ["PhysicalAddress"] = new JObject { ["Street"] = "Calle Sol 9", ["City"] = "Ponce", ["State"] = "PR", ["Zip"] = "00716" } }
            }.ToString());
            // The company info names the preparer, which the e-files need for their submitter
            // record.
            SaveW2CompanyInfo(companyId, (string)preparer["Id"]);
            var w2 = SavedW2(companyId, "2000.00");
            // A street and an urbanization are set on the saved W-2, so the employee has both
            // address lines the e-files write.
            w2["Data"]["EmployeeAddress"]["Street"] = "Calle Sol 3";
            w2["Data"]["EmployeeAddress"]["Urbanization"] = "Urb Luna";
            // Returns the company, the employee's SSN, the preparer as created, and the W-2 as
            // saved the second time.
            return (companyId, ssn, (JObject)preparer, (JObject)Json("POST", "api/prpay22/company/w2/save" + Q(companyId), w2.ToString()));
        }

        /// <summary>
        /// Splits on both CR and LF and drops the empty pieces, so CRLF line ends do not leave
        /// blank records between the real ones.
        /// </summary>
        static string[] Records(string file) => file.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

        [Fact]
        public void EFile_HaciendaAndSsaFilesCarryTheFormsRecords()
        {
            var (companyId, ssn, preparer, w2) = CompanyReadyToFile("Acosta");
            // The agency is added at the end of the path: "HAC" for the Hacienda file and "IRS"
            // for the SSA file.
            var path = "api/prpay22/company/w2/create/file" + Q(companyId) + "&Form=W-2PR&Agency=";

            // Forms without a control number are refused before any file is made.
            Assert.Equal(400, Call("GET", path + "HAC").Status);
            // The empty step saves the range 500-509 and "assign" then gives the W-2 its number,
            // in that order.
            foreach (var step in new[] { "", "assign" })
                Json("POST", "api/prpay22/company/w2/controlNumbers/" + step + Q(companyId) + "&controlNumbersType=Manual", Ranges(new long[] { 500, 509 }));

            // Both files open with the submitter (the preparer's SSN and SSA PIN), hold the employee's
            // records and close with the totals of one employee.
            foreach (var agency in new[] { "HAC", "IRS" })
            {
                var file = Call("GET", path + agency);
                Assert.True(file.Status == 200, agency + ": " + file.Body);
                var records = Records(file.Body);
                // The submitter record opens with its type, the preparer's SSN, its SSA PIN and a
                // fixed code.
                Assert.StartsWith("RA" + (string)preparer["SSN"] + "AB12CD34" + "1470", records[0]);
                // The software code at 36-37 and the company name after it; the preparer code at 500.
                Assert.Equal("99W2 CO ACOSTA", records[0].Substring(35, 14));
                Assert.Equal('O', records[0][499]);
                // Names and address are written in capitals, so the employee record holds the SSN,
                // then the first name, the last name and the street, all uppercased.
                Assert.Contains(records, r => r.Contains(ssn + "ANA") && r.Contains("ACOSTA") && r.Contains("CALLE SOL 3"));
                // The totals record gives the count of employees as seven digits: one.
                Assert.Contains(records, r => r.StartsWith("RT0000001"));
                // Every record, the employer's, totals' and final ones too, opens with its type.
                Assert.All(records, r => Assert.Matches("^R[AEWOSTUVF]", r));
            }
            // The Hacienda employer record carries the Puerto Rico jurisdiction code at 220.
            Assert.Equal('P', Records(Call("GET", path + "HAC").Body)[1][219]);
            // The SSA employee record opens with its type and SSN; its statutory, retirement and
            // sick-pay indicators stand at 486, 488 and 489.
            var rw = Records(Call("GET", path + "IRS").Body)[2];
            Assert.StartsWith("RW" + ssn + "ANA", rw);
            // Positions 486 to 490, as written for an employee with none of these indicators set.
            Assert.Equal("0 00 ", rw.Substring(485, 5));
        }

        [Fact]
        public void EFile_W2CHaciendaAndSsaFilesCarryTheCorrection()
        {
            var (companyId, ssn, preparer, w2) = CompanyReadyToFile("Ayala");
            // Saves the company info again, now with a first date of operations. This posts one
            // more contact as well.
            SaveW2CompanyInfo(companyId, (string)preparer["Id"], "01/15/2010");
            var fresh = (JObject)Json("POST", "api/prpay22/company/w2/c/newFromW2", new JObject { ["Id"] = w2["Id"] }.ToString())["Data"];
            // Wages are corrected from the W-2's 2000 to 2500.
            fresh["Data"]["Wages"]["CorrectAmount"] = "2500.00";
            // The W-2c screen sends the middle name it shows empty (the e-file record writes it).
            fresh["Data"]["OriginalEmployeeMiddleName"] = "";
            // It sends an empty amended-by too: the form stays the latest of its chain.
            fresh["AmendedBy"] = "";
            fresh["ReasonForChange"] = "Wages corrected";
            // The SSN is not corrected: the screen sends the corrected one empty.
            fresh["Data"]["CorrectEmployeeSocialSecurity"] = "";
            Json("POST", "api/prpay22/company/w2/c/save" + Q(companyId), fresh.ToString());
            // Only a W-2c range is saved here, 700 to 709.
            var ranges = new JObject { ["W2SerialNumbers"] = new JArray(), ["W2CSerialNumbers"] = new JArray(new JObject { ["Start"] = 700, ["End"] = 709 }) }.ToString();
            // Saves the W-2c range, then assigns its numbers, in that order.
            foreach (var step in new[] { "", "/assign" })
                Json("POST", "api/prpay22/company/w2/controlNumbers/c" + step + Q(companyId) + "&controlNumbersType=Manual", ranges);

            var file = Call("GET", "api/prpay22/company/w2/create/file" + Q(companyId) + "&Form=W-2cPR&Agency=HAC");
            Assert.True(file.Status == 200, file.Body);
            // Submitter, employer, the employee's E0 to E3 (E1 the original wages in cents after
            // 11 zeros, E2 the corrected ones) and the count of one.
            var records = Records(file.Body);
            // Submitter, employer, the four employee records E0 to E3, and the final count: seven
            // in all.
            Assert.Equal(7, records.Length);
            // The Hacienda W-2c submitter opens with "SU", then the year, then the preparer's SSN.
            Assert.StartsWith("SU2022" + (string)preparer["SSN"], records[0]);
            // The first date of operations, saved with slashes as month/day/year, appears in the
            // employer record as eight digits without them.
            Assert.Contains("01152010", records[1]);
            Assert.Contains(ssn + "ANA", records[2]);
            // 2000.00 in cents is 200000, padded to 11 digits, after an 11-digit block of zeros.
            Assert.StartsWith("00000000000" + "00000200000", records[3]);
            // The corrected 2500.00 in cents is 250000, in the same layout.
            Assert.StartsWith("00000000000" + "00000250000", records[4]);
            Assert.StartsWith("RF000000001", records[6]);

            // The SSA file: submitter, employer, the employee and the totals of one.
            var ssa = Call("GET", "api/prpay22/company/w2/create/file" + Q(companyId) + "&Form=W-2cPR&Agency=IRS");
            Assert.True(ssa.Status == 200, ssa.Body);
            // The SSA W-2c file has five records, named by their first three characters.
            Assert.Equal(new[] { "RCA", "RCE", "RCW", "RCT", "RCF" }, Records(ssa.Body).Select(r => r.Substring(0, 3)).ToArray());
            // With no corrected SSN, the employee's SSN stands as the correct one.
            Assert.Equal(ssn, Records(ssa.Body)[2].Substring(12, 9));
        }

        [Fact]
        public void EFile_W2CSsaTipTaxTotalSumsBothHalvesOfItsOptionalRecords()
        {
            // Only the uncollected social security tip tax is corrected (10 to 20); the Medicare one
            // (5) stays: the optional record and the total record both carry 15 and 25.
            var (companyId, _, _, w2) = CompanyReadyToFile("Cintron");
            var fresh = (JObject)Json("POST", "api/prpay22/company/w2/c/newFromW2", new JObject { ["Id"] = w2["Id"] }.ToString())["Data"];
            // Each tip tax box is a pair, and both halves are given directly on the draft.
            fresh["Data"]["UncollectedSSTaxTips"] = new JObject { ["OriginalAmount"] = "10.00", ["CorrectAmount"] = "20.00" };
            fresh["Data"]["UncollectedMCTaxTips"] = new JObject { ["OriginalAmount"] = "5.00", ["CorrectAmount"] = "5.00" };
            // The draft is sent with the same empty middle name and amended-by as in the test
            // above.
            fresh["Data"]["OriginalEmployeeMiddleName"] = "";
            fresh["AmendedBy"] = "";
            Json("POST", "api/prpay22/company/w2/c/save" + Q(companyId), fresh.ToString());
            // Only a W-2c range, saved and then assigned, as the file route needs.
            var ranges = new JObject { ["W2SerialNumbers"] = new JArray(), ["W2CSerialNumbers"] = new JArray(new JObject { ["Start"] = 700, ["End"] = 709 }) }.ToString();
            foreach (var step in new[] { "", "/assign" })
                Json("POST", "api/prpay22/company/w2/controlNumbers/c" + step + Q(companyId) + "&controlNumbersType=Manual", ranges);

            var ssa = Call("GET", "api/prpay22/company/w2/create/file" + Q(companyId) + "&Form=W-2cPR&Agency=IRS");
            Assert.True(ssa.Status == 200, ssa.Body);
            var records = Records(ssa.Body);
            // Two 11-digit cents fields from index 34: the originals 10 + 5 = 15.00 (1500) and the
            // corrections 20 + 5 = 25.00 (2500).
            Assert.Equal("00000001500" + "00000002500", records.Single(r => r.StartsWith("RCO")).Substring(34, 22));
            // The total record carries the same sums as 15-digit cents fields from index 40.
            Assert.Equal("000000000001500" + "000000000002500", records.Single(r => r.StartsWith("RCU")).Substring(40, 30));
        }

        [Fact]
        public void Reports_W3OfAConfirmationNumber()
        {
            var (companyId, ssn) = CompanyWithPayrolls("Lugo");
            SaveW2CompanyInfo(companyId);
            // The W-2 is saved with wages of 4321, which the W-3 should print as "4,321.00".
            var w2 = SavedW2(companyId, "4321.00");
            var selected = new JObject { ["EFileConfirmationNumber"] = "W3TEST", ["FormType"] = "W-2PR", ["Ids"] = new JArray((string)w2["Id"]) };
            // The W-3 sums only forms that carry the confirmation number, so the W-2 is given one
            // first.
            Assert.Equal(200, Call("POST", "api/prpay22/company/w2/create/efileNumbers/assignToSelected" + Q(companyId), selected.ToString()).Status);

            // The number goes in the query, and the PDF text is read the same way as for the other
            // reports.
            var text = PdfText(Download("api/prpay22/company/w2/print/w3" + Q(companyId) + "&forceDownload=false&confirmationNumber=W3TEST"));
            // The W-3 prints the confirmation number it sums and the wages of its W-2.
            Assert.Contains("(W3TEST)", text);
            Assert.Contains("(4,321.00)", text);
        }
    }
}
