/*
 * Drives the payroll module's people routes over HTTP against a server that the ServerHost class
 * fixture shares: employees, contractors, payrolls, contractor payments, the Christmas bonus and
 * the purge. Call puts the module's api prefix before every path. Json checks the expected status,
 * 200 unless a test names another, and parses the reply. Each test makes its own companies through
 * NewCompany and its people through NewEmployee and NewContractor, and builds payroll bodies with
 * Payroll. Company-scoped lists and counts therefore see only that test's records.
 */
using System;
using System.Linq;
using System.Net;
using System.Text;
using iTextSharp.text.pdf;
using Newtonsoft.Json.Linq;
using Xunit;

namespace RalmeVia.Tests
{
    // The payroll module's people jobs (employees, contractors, payrolls, payments, Christmas bonus,
    // purge) over HTTP, on a server started with the module, each test on a company of its own made
    // through the module's routes.
    public class PeopleTests : IClassFixture<ServerHost>
    {
        /// <summary>
        /// This prefix follows the server's base URL in every request Call makes.
        /// </summary>
        const string Api = "api/prpay22/";
        readonly ServerHost host;

        /// <summary>
        /// xUnit builds a new instance for each test, so this read of the application runs before
        /// every test, not once for the class.
        /// </summary>
        public PeopleTests(ServerHost host)
        {
            this.host = host;
            // The client loads the application first: that creates its record, which company
            // creation reads.
            Json("GET", "application");
        }

        (int Status, string Body) Call(string method, string path, object body = null) =>
            Programs.Http(method, host.BaseUrl + Api + path, body == null ? (method == "GET" ? null : "{}") : JToken.FromObject(body).ToString());

        /// <summary>
        /// Call sends no body for a GET without one and "{}" for any other method without one.
        /// Otherwise it serializes the body with JToken.FromObject, so a token read from the server
        /// goes back with the fields it was read with. The reply may be an object or an array.
        /// </summary>
        JToken Json(string method, string path, object body = null, int status = 200)
        {
            var response = Call(method, path, body);
            Assert.True(response.Status == status, method + " " + path + ": " + response.Status + " " + response.Body);
            return JToken.Parse(response.Body);
        }

        /// <summary>
        /// Ids such as employees/… contain a slash, so they are escaped before going into a query
        /// string.
        /// </summary>
        static string Q(string id) => Uri.EscapeDataString(id);

        /// <summary>
        /// Reads the application's year with a new request on each use. Pay dates, birth dates and
        /// expected dates are built from it.
        /// </summary>
        int Year => (int)Json("GET", "application")["Year"];

        string NewCompany(string name)
        {
            // The EIN is 66- followed by seven digits. The Random is seeded from a new Guid, so
            // each call gets its own seed rather than one taken from the clock.
            var company = Json("POST", "company", new { Name = name, EIN = "66-" + new Random(Guid.NewGuid().GetHashCode()).Next(1000000, 9999999), Phone = "7875551234" });
            return (string)company["Id"];
        }

        JToken NewEmployee(string companyId, string ssn, string lastName, string birthDate = "1980-05-01")
        {
            // The company id goes both in the query and in the body. The route refuses a mismatch,
            // as the duplicates test shows.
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

            // getList pages the company's employees, and Extra is 2 for the two of them.
            var list = Json("PUT", "employee/getList?companyId=" + Q(company), new { currentPage = 1, pageSize = 10, orderBy = "LastName" });
            Assert.Equal(2, (int)list["Extra"]);
            var all = Json("PUT", "employee/getAll?companyId=" + Q(company), new { });
            // getAll lists the employees by last name, Acosta before Rivera.
            Assert.Equal(new[] { "Acosta", "Rivera" }, all["Collection"].Select(e => (string)e["LastName"]));
            Assert.Equal(2, Json("PUT", "employee/getAllList?companyId=" + Q(company), new { })["Collection"].Count());

            Assert.Equal("Rivera", (string)Json("GET", "employee?id=" + Q(id))["LastName"]);
            Assert.Equal("Rivera", (string)Json("GET", "employee/SSN/GlobalSearch/111-22-3333")["Data"]["LastName"]);
            Assert.Equal(id, (string)Json("GET", "employee/SSN/CompanySearch/111-22-3333?companyId=" + Q(company))["Data"]["Id"]);

            rivera["FirstName"] = "Beatriz";
            // The whole record returned on creation is sent back with the new first name, and the
            // reply is the updated employee.
            Assert.Equal("Beatriz", (string)Json("PUT", "employee?companyId=" + Q(company) + "&id=" + Q(id), rivera)["FirstName"]);
            Assert.True((bool)Json("PUT", "employee/inactivate?companyId=" + Q(company) + "&id=" + Q(id))["IsInactive"]);
            // The inactive employee drops out of getAll, which leaves one.
            Assert.Single(Json("PUT", "employee/getAll?companyId=" + Q(company), new { })["Collection"]);
            Assert.False((bool)Json("PUT", "employee/activate?companyId=" + Q(company) + "&id=" + Q(id))["IsInactive"]);
            // Deleting is a PUT with the ids in the query, not an HTTP DELETE.
            Assert.Equal(200, Call("PUT", "employee/delete?companyId=" + Q(company) + "&id=" + Q(id)).Status);
            Assert.Equal(new[] { "Acosta" }, Json("PUT", "employee/getAll?companyId=" + Q(company), new { })["Collection"].Select(e => (string)e["LastName"]));
        }
        [Fact]
        public void An_employee_SSN_already_taken_is_found_and_mismatched_or_missing_companies_are_refused()
        {
            var company = NewCompany("Duplicates Co");
            var other = NewCompany("Other Co");
            var id = (string)NewEmployee(company, "222-33-4444", "Vega")["Id"];

            // The client checks an SSN before it saves: taken in the company and anywhere, free in another company.
            Assert.True((bool)Json("GET", "employee/SSN/CompanySearch/222-33-4444?companyId=" + Q(company))["Exist"]);
            Assert.True((bool)Json("GET", "employee/SSN/GlobalSearch/222-33-4444")["Exist"]);
            Assert.False((bool)Json("GET", "employee/SSN/CompanySearch/222-33-4444?companyId=" + Q(other))["Exist"]);
            Assert.False((bool)Json("GET", "employee/SSN/GlobalSearch/999-00-0000")["Exist"]);

            // An unknown company in the query gets its own error. A known company that differs
            // from the body's CompanyId gets the mismatch error, on both create and update.
            Assert.Equal("Company do not exist!", (string)Json("POST", "employee?companyId=companies/0", new { CompanyId = company, SSN = "222-33-5555" }, 400)["Error"]);
            Assert.Equal("Company Id Mismatch", (string)Json("POST", "employee?companyId=" + Q(other), new { CompanyId = company, SSN = "222-33-5555" }, 400)["Error"]);
            Assert.Equal("Company Id Mismatch", (string)Json("PUT", "employee?companyId=" + Q(other) + "&id=" + Q(id), new { LastName = "Vega" }, 400)["Error"]);
            // Inactivating through another company is refused with a different message from the
            // one the update route gives.
            Assert.Equal("Company Mismatch!", (string)Json("PUT", "employee/inactivate?companyId=" + Q(other) + "&id=" + Q(id), null, 400)["Error"]);
            // Activating needs an inactive employee, and a new employee starts active.
            Assert.Equal("Employee already active!", (string)Json("PUT", "employee/activate?companyId=" + Q(company) + "&id=" + Q(id), null, 400)["Error"]);
            // employees/0 matches no employee, so activation reports it as not found.
            Assert.Equal("Employee Not Found!", (string)Json("PUT", "employee/activate?companyId=" + Q(company) + "&id=employees/0", null, 400)["Error"]);
        }

        [Fact]
        public void CFSE_codes_are_listed_by_code_and_the_age_check_marks_employees_under_27_at_year_end()
        {
            // The codes arrive in ordinal order of Code, and each Id equals its Code read as a
            // number.
            var codes = Json("GET", "employee/getCodesCFSE");
            Assert.Equal(codes.Select(c => (string)c["Code"]).OrderBy(c => c, StringComparer.Ordinal), codes.Select(c => (string)c["Code"]));
            Assert.All(codes, c => Assert.Equal(int.Parse((string)c["Code"]), (int)c["Id"]));

            // An employee born June 30 twenty years before the application's year is 20 at that
            // year's end, which is under 27 and valid. Forty years before gives 40, which is not
            // valid.
            Assert.True((bool)Json("PUT", "employee/validEmployeeAge", new { BirthDate = (Year - 20) + "-06-30" })["IsValidAge"]);
            Assert.False((bool)Json("PUT", "employee/validEmployeeAge", new { BirthDate = (Year - 40) + "-06-30" })["IsValidAge"]);
        }

        JToken NewContractor(string companyId, string ssn, string aid, string lastName)
        {
            // The SSN is what the GID searches find, and the alternate id is what the AID searches
            // find.
            return Json("POST", "contractor", new { CompanyId = companyId, SSN = ssn, AlternateId = aid, ContractorTypeId = "Individual", FirstName = "Luis", LastName = lastName });
        }

        [Fact]
        public void Contractors_are_created_listed_found_by_GID_and_AID_updated_inactivated_activated_and_deleted()
        {
            var company = NewCompany("Contractors Co");
            var ortiz = NewContractor(company, "333-44-5555", "A-100", "Ortiz");
            var id = (string)ortiz["Id"];
            Assert.StartsWith("contractors/", id);
            NewContractor(company, "333-44-6666", "A-200", "Baez");

            // Extra is 2 for the two contractors.
            Assert.Equal(2, (int)Json("PUT", "contractor/getList?companyId=" + Q(company), new { currentPage = 1, pageSize = 10, orderBy = "LastName" })["Extra"]);
            // The SSNs are sorted before the comparison because getAllList's order is not
            // asserted.
            Assert.Equal(new[] { "333-44-5555", "333-44-6666" }, Json("PUT", "contractor/getAllList?companyId=" + Q(company), new { })["Collection"].Select(c => (string)c["SSN"]).OrderBy(x => x));
            Assert.Equal("Ortiz", (string)Json("GET", "contractor?companyId=" + Q(company) + "&id=" + Q(id))["LastName"]);
            // GID searches every company by SSN, while GIDLocal searches only the named company.
            // Both return the match in Data.
            Assert.Equal("Ortiz", (string)Json("GET", "contractor/GID?gid=333-44-5555")["Data"]["LastName"]);
            Assert.Equal(id, (string)Json("GET", "contractor/GIDLocal?companyId=" + Q(company) + "&gid=333-44-5555")["Data"]["Id"]);
            // AID and AIDLocal split the same way, searching by the alternate id.
            Assert.Equal("Ortiz", (string)Json("GET", "contractor/AID?aid=A-100")["Data"]["LastName"]);
            Assert.Equal(id, (string)Json("GET", "contractor/AIDLocal?companyId=" + Q(company) + "&aid=A-100")["Data"]["Id"]);

            ortiz["LastName"] = "Ortiz Rosa";
            // Unlike the employee routes, the contractor update, inactivate, activate and delete
            // routes take only the id, with no companyId.
            Assert.Equal("Ortiz Rosa", (string)Json("PUT", "contractor?id=" + Q(id), ortiz)["LastName"]);
            Assert.True((bool)Json("PUT", "contractor/inactivate?id=" + Q(id))["IsInactive"]);
            Assert.False((bool)Json("PUT", "contractor/activate?id=" + Q(id))["IsInactive"]);
            Assert.Equal(200, Call("PUT", "contractor/delete?id=" + Q(id)).Status);
            Assert.Equal(new[] { "Baez" }, Json("PUT", "contractor/getAllList?companyId=" + Q(company), new { })["Collection"].Select(c => (string)c["LastName"]));
        }

        [Fact]
        public void A_contractor_of_another_company_or_an_unknown_id_is_refused_and_unknown_ids_are_not_found()
        {
            var company = NewCompany("Contractor Rules Co");
            var other = NewCompany("Contractor Other Co");
            var id = (string)NewContractor(company, "444-55-6666", "B-100", "Cruz")["Id"];

            // Reading a contractor through a company it does not belong to gives the same error as
            // an unknown id.
            Assert.Equal("Contractor Doesn't Exist!", (string)Json("GET", "contractor?companyId=" + Q(other) + "&id=" + Q(id), null, 400)["Error"]);
            Assert.Equal("Contractor Doesn't Exist!", (string)Json("GET", "contractor?companyId=" + Q(company) + "&id=contractors/0", null, 400)["Error"]);
            Assert.Equal("Contractor Doesn't Exist!", (string)Json("PUT", "contractor/activate?id=contractors/0", null, 400)["Error"]);
            // The SSN exists, but not in the other company, so the local search reports it absent.
            Assert.False((bool)Json("GET", "contractor/GIDLocal?companyId=" + Q(other) + "&gid=444-55-6666")["Exist"]);
            Assert.False((bool)Json("GET", "contractor/AID?aid=no-such-aid")["Exist"]);
            // Without an id the route gives a blank contractor for the new-contractor form.
            Assert.Null((string)Json("GET", "contractor?companyId=" + Q(company))["SSN"]);
        }

        /// <summary>
        /// CalculateDeductions is set on every body. Weeks, cafeteria and withholding default to 1,
        /// 0 and 0.
        /// </summary>
        object Payroll(string employeeId, string payDate, decimal wages, int weeks = 1, decimal cafeteria = 0m, decimal withholding = 0m) => new
        {
            EmployeeId = employeeId,
            PayDate = payDate,
            CalculateDeductions = true,
            Taxable = new { Wages = wages },
            NonTaxable = new { Cafeteria = cafeteria },
            Deductions = new { TotalWeeks = weeks, Withholding = withholding }
        };

        [Fact]
        public void Payrolls_are_calculated_saved_listed_and_deleted()
        {
            var company = NewCompany("Payroll Co");
            var employee = (string)NewEmployee(company, "555-66-7777", "Santiago")["Id"];
            var payDate = Year + "-02-15";

            // The calculate route answers 203. Here 62 and 14.5 are 6.2% and 1.45% of the 1,000
            // wages. The TotalYear of 1,000 after the later save shows this calculation was not
            // stored.
            var calculated = Json("POST", "payroll/calculate?empId=" + Q(employee), Payroll(employee, payDate, 1000m), 203);
            Assert.True(1000m == (decimal)calculated["Taxable"]["Wages"], calculated.ToString());
            Assert.Equal(62m, (decimal)calculated["Deductions"]["SocialSecurity"]);
            Assert.Equal(14.5m, (decimal)calculated["Deductions"]["Medicare"]);

            var saved = Json("PUT", "payroll?employeeId=" + Q(employee), Payroll(employee, payDate, 1000m));
            var id = (string)saved["Id"];
            Assert.StartsWith("payrolls/", id);
            // TotalYear is the taxable total across the employee's payrolls in the year, here
            // 1,000 from the one saved payroll.
            Assert.Equal(1000m, (decimal)saved["Taxable"]["TotalYear"]);
            // The March payroll has 500 wages, 200 cafeteria and 30 withholding, and its list row
            // is checked below.
            var march = (string)Json("PUT", "payroll?employeeId=" + Q(employee), Payroll(employee, Year + "-03-15", 500m, cafeteria: 200m, withholding: 30m))["Id"];
            // The March payroll recalculated on a February 1 pay date counts in its year to date.
            var moved = Json("POST", "payroll/calculate?empId=" + Q(employee) + "&payrollId=" + Q(march), Payroll(employee, Year + "-02-01", 500m), 203);
            // The February 15 payroll falls after the new February 1 date, so only this payroll's
            // 500 is in the year to date.
            Assert.Equal(500m, (decimal)moved["Taxable"]["TotalYearToDate"]);

            // An edit named by payrollId alone (the body carries no Id) replaces the payroll: the
            // year counts 1,200 and 500, not the old 1,000 besides.
            var edited = Json("PUT", "payroll?employeeId=" + Q(employee) + "&payrollId=" + Q(id), Payroll(employee, payDate, 1200m));
            // The edit keeps the payroll's id.
            Assert.Equal(id, (string)edited["Id"]);
            Assert.Equal(1700m, (decimal)edited["Taxable"]["TotalYear"]);

            // Each row sums its payroll: taxable, gross (taxable and non-taxable) and deductions.
            var list = Json("PUT", "payroll/getList?companyId=" + Q(company) + "&employeeId=" + Q(employee) + "&bypassSave=true", new { currentPage = 1, pageSize = 10, status = 7, orderBy = "PayDate" });
            Assert.Equal(2, (int)list["Extra"]);
            // The rows are sorted by pay date before comparing, since their order is not asserted.
            Assert.Equal(new[] { new DateTime(Year, 2, 15), new DateTime(Year, 3, 15) }, list["Collection"].Select(p => (DateTime)p["PayDate"]).OrderBy(d => d));
            // The March row has 500 taxable pay, a gross of 700 (500 wages plus 200 cafeteria) and
            // 30 in deductions. The February row, edited to 1,200, has no non-taxable pay, so its
            // gross is also 1,200.
            Assert.Equal(new[] { (1200m, 1200m, 0m), (500m, 700m, 30m) }, list["Collection"].OrderBy(p => (DateTime)p["PayDate"]).Select(p => ((decimal)p["TotalTaxable"], (decimal)p["GrossIncome"], (decimal)p["TotalDeductions"])));

            // Delete takes an array of objects that each carry an Id.
            Assert.Equal(200, Call("POST", "payroll/delete", new[] { new { Id = id } }).Status);
            var left = Json("PUT", "payroll/getList?companyId=" + Q(company) + "&employeeId=" + Q(employee) + "&bypassSave=true", new { currentPage = 1, pageSize = 10, status = 7, orderBy = "PayDate" });
            Assert.Equal(new[] { new DateTime(Year, 3, 15) }, left["Collection"].Select(p => (DateTime)p["PayDate"]));
        }

        [Fact]
        public void A_payroll_outside_the_year_or_with_too_many_weeks_or_no_values_or_in_a_locked_quarter_is_refused()
        {
            var company = NewCompany("Locked Co");
            var employee = (string)NewEmployee(company, "666-77-8888", "Marrero")["Id"];
            var kept = (string)Json("PUT", "payroll?employeeId=" + Q(employee), Payroll(employee, Year + "-01-20", 800m))["Id"];

            // A pay date two years before the application's year is out of range. Only the message
            // text is checked.
            Assert.Contains("is out of range.", Call("PUT", "payroll?employeeId=" + Q(employee), Payroll(employee, (Year - 2) + "-05-01", 800m)).Body);
            // 53 weeks fails validation, and the 400 body is a JSON array of messages.
            Assert.Equal((400, @"[""Total weeks cannot be more than 52""]"), Call("PUT", "payroll?employeeId=" + Q(employee), Payroll(employee, Year + "-01-25", 800m, 53)));
            // The calculate route checks the range too, so a date in the next year fails.
            Assert.Contains("is out of range.", Call("POST", "payroll/calculate?empId=" + Q(employee), Payroll(employee, (Year + 1) + "-01-05", 800m)).Body);
            // Zero wages and zero weeks leave the payroll with no values.
            Assert.Equal("NoValues", (string)Json("PUT", "payroll?employeeId=" + Q(employee), Payroll(employee, Year + "-01-25", 0m, 0), 400)["Error"]);
            Assert.Equal("Employee not found.", (string)Json("PUT", "payroll?employeeId=employees/0", Payroll(employee, Year + "-01-25", 800m), 400)["Error"]);

            // Once quarter 1 is locked, the February payroll and the deletion of the January 20
            // one are refused. April's payroll, in quarter 2, is still saved.
            Assert.Equal(200, Call("POST", "company/quarterlock/1?companyId=" + Q(company)).Status);
            Assert.Equal("LockedQuarter", (string)Json("PUT", "payroll?employeeId=" + Q(employee), Payroll(employee, Year + "-02-10", 800m), 400)["Error"]);
            Assert.Equal("LockedQuarter", (string)Json("POST", "payroll/delete", new[] { new { Id = kept } }, 400)["Error"]);
            // Another quarter stays open.
            Assert.Equal(200, Call("PUT", "payroll?employeeId=" + Q(employee), Payroll(employee, Year + "-04-10", 800m)).Status);
        }

        [Fact]
        public void Christmas_bonus_counts_the_employees_paid_in_the_bonus_year_and_reports_their_bonus()
        {
            var company = NewCompany("Bonus Co");
            var employee = (string)NewEmployee(company, "777-88-9999", "Colon")["Id"];
            NewEmployee(company, "777-88-0000", "Unpaid");
            Json("PUT", "payroll?employeeId=" + Q(employee), Payroll(employee, Year + "-03-15", 12000m));

            // Only the employee with a payroll counts, so the unpaid one leaves NumberOfEmployees
            // at 1. The due date is December 15 of the year, and the fiscal year starts in the
            // year before.
            var info = Json("GET", "chrbonus/info?companyId=" + Q(company));
            Assert.Equal(1, (int)info["NumberOfEmployees"]);
            Assert.Equal("12/15/" + Year, (string)info["DueDate"]);
            Assert.Equal((Year - 1) + " - " + Year, (string)info["FiscalYear"]);

            // A company without its bonus settings has nothing to report.
            var report = "chrbonus/report?companyId=" + Q(company) + "&eType=pdf&rType=1&forceDownload=true";
            // The 400 body is a JSON array with one message.
            Assert.Equal((400, @"[""No hay datos para mostrar.""]"), Call("GET", report));

            // The bonus settings are saved by reading the whole company, setting
            // AnnualInformation.ChristmasBonus and sending the company back through its update
            // route.
            var settings = (JObject)Json("GET", "company?companyId=" + Q(company));
            settings["AnnualInformation"]["ChristmasBonus"] = JObject.FromObject(new { BonusPct = 3m, BonusSalaryLimit = 10000m, BonusWithPct = 2m });
            Json("PUT", "company?companyId=" + Q(company), settings);
            // WebClient keeps the response headers after the download, so Content-Disposition can
            // be read.
            using (var client = new WebClient())
            {
                var pdf = client.DownloadData(host.BaseUrl + Api + report);
                // The file name is ChristmasBonusReport_ followed by the company name without its
                // space.
                Assert.Equal("attachment; filename=ChristmasBonusReport_BonusCo.pdf", client.ResponseHeaders["Content-Disposition"]);
                var reader = new PdfReader(pdf);
                // The stand-in writes its text with a standard font: the page contents hold it as written.
                var text = string.Join("\n", Enumerable.Range(1, reader.NumberOfPages).Select(page => Encoding.GetEncoding("ISO-8859-1").GetString(reader.GetPageContent(page))));
                Assert.Contains("COLON, ANA", text);
                Assert.Contains("777-88-9999", text);
                // The employee without a payroll is not in the report.
                Assert.DoesNotContain("UNPAID", text);
                Assert.Contains("300", text);
            }
            // A Law 4 employee's bonus is capped at the rate of the salary limit: 3% of 10000, not 3% of 12000.
            var law4 = (string)Json("POST", "employee?companyId=" + Q(company), new { CompanyId = company, SSN = "777-88-1111", FirstName = "Ana", LastName = "Ley", BirthDate = "1980-05-01", IsRegular = true, NewEmployeeAct4 = true })["Id"];
            Json("PUT", "payroll?employeeId=" + Q(law4), Payroll(law4, Year + "-03-15", 12000m));
            // The same report with rType=2, and only its first page is read.
            var law4Text = Encoding.GetEncoding("ISO-8859-1").GetString(new PdfReader(new WebClient().DownloadData(host.BaseUrl + Api + report.Replace("rType=1", "rType=2"))).GetPageContent(1));
            Assert.Contains("LEY, ANA", law4Text);
            Assert.Contains("300", law4Text);
            Assert.DoesNotContain("360", law4Text);
        }

        [Fact]
        public void Payments_start_from_a_blank_form_of_their_type_and_are_created_read_listed_updated_and_deleted()
        {
            var company = NewCompany("Payments Co");
            var contractor = (string)NewContractor(company, "999-11-2222", "P-1", "Pagado")["Id"];

            // A blank 480.6A form for the contractor already carries the contractor, the type and
            // an AmountPaid section.
            var blank = Json("GET", "payment/new/I480_6A?contractorId=" + Q(contractor));
            Assert.Equal(contractor, (string)blank["Data"]["ContractorId"]);
            Assert.Equal("I480_6A", (string)blank["Data"]["InformativeTypeId"]);
            Assert.NotNull(blank["Data"]["Informative"]["AmountPaid"]);
            // A type name the route cannot parse is refused.
            Assert.Equal("Error parsing Informative Type", (string)Json("GET", "payment/new/Nothing?contractorId=" + Q(contractor), null, 400)["Error"]);

            // The form sends its total with the amounts.
            var form = (JObject)blank["Data"];
            form["PayDate"] = Year + "-03-31";
            form["Informative"]["AmountPaid"]["Rents"] = form["Informative"]["AmountPaid"]["Total"] = 400m;
            // The form is reused for two payments: 400 on March 31, then 750 on June 30.
            var earlier = (string)Json("POST", "payment?contractorId=" + Q(contractor), form)["Id"];
            form["PayDate"] = Year + "-06-30";
            form["Informative"]["AmountPaid"]["Rents"] = form["Informative"]["AmountPaid"]["Total"] = 750m;
            var created = Json("POST", "payment?contractorId=" + Q(contractor), form);
            var id = (string)created["Id"];
            Assert.StartsWith("payments/", id);
            // The payment takes its contractor's company.
            Assert.Equal(company, (string)created["CompanyId"]);

            // Read, a payment carries the contractor's year to its date, and the year before it.
            var read = (JObject)Json("GET", "payment?contractorId=" + Q(contractor) + "&paymentId=" + Q(id));
            Assert.Equal(750m, (decimal)read["Informative"]["AmountPaid"]["Rents"]);
            // YTDPaidTotal is 1,150, which is 400 plus 750. SubYTDPaidTotal is the 400 paid before
            // this payment. For the first payment these are 400 and 0.
            Assert.Equal((1150m, 400m), ((decimal)read["Informative"]["YTDPaidTotal"], (decimal)read["Informative"]["SubYTDPaidTotal"]));
            var first = Json("GET", "payment?contractorId=" + Q(contractor) + "&paymentId=" + Q(earlier));
            Assert.Equal((400m, 0m), ((decimal)first["Informative"]["YTDPaidTotal"], (decimal)first["Informative"]["SubYTDPaidTotal"]));
            var list = Json("PUT", "payment/getList?companyId=" + Q(company) + "&contractorId=" + Q(contractor) + "&bypassSave=true", new { currentPage = 1, pageSize = 10, status = 9, orderBy = "PayDate" });
            // Both id lists are sorted, so the list's order does not matter.
            Assert.Equal(new[] { earlier, id }.OrderBy(x => x), list["Collection"].Select(p => (string)p["Id"]).OrderBy(x => x));

            read["Informative"]["AmountPaid"]["Rents"] = 900m;
            // The payment as read back, with its rents changed, is the update body.
            Assert.Equal(900m, (decimal)Json("PUT", "payment?contractorId=" + Q(contractor) + "&paymentId=" + Q(id), read)["Informative"]["AmountPaid"]["Rents"]);
            // A payment read through a contractor it does not belong to is refused.
            Assert.Equal("Contractor Id Mismatch!", (string)Json("GET", "payment?contractorId=contractors/0&paymentId=" + Q(id), null, 400)["Error"]);

            Assert.Equal(200, Call("DELETE", "payment?paymentId=" + Q(id)).Status);
            // Once deleted, the payment reads as missing.
            Assert.Equal("Payment Do Not Exist!", (string)Json("GET", "payment?contractorId=" + Q(contractor) + "&paymentId=" + Q(id), null, 400)["Error"]);
            Assert.Equal(200, Call("DELETE", "payment?paymentId=" + Q(earlier)).Status);
            Assert.Empty(Json("PUT", "payment/getList?companyId=" + Q(company) + "&contractorId=" + Q(contractor) + "&bypassSave=true", new { currentPage = 1, pageSize = 10, status = 9, orderBy = "PayDate" })["Collection"]);
        }

        [Fact]
        public void A_480_6B1_payment_is_saved_and_read_back()
        {
            var company = NewCompany("Payments 6B1 Co");
            var contractor = (string)NewContractor(company, "999-11-3333", "P-2", "Anual")["Id"];
            // The 480.6B1 body is built by hand rather than from the blank-form route, with only
            // the judicial payments amount set in Part1.
            var created = Json("POST", "payment?contractorId=" + Q(contractor), new { ContractorId = contractor, PayDate = Year + "-12-31", InformativeTypeId = "I480_6B1", Informative = new { Part1 = new { PaymentsJudicial = new { AmountPaid = 300m } } } });
            var read = Json("GET", "payment?contractorId=" + Q(contractor) + "&paymentId=" + Q((string)created["Id"]));
            Assert.Equal(300m, (decimal)read["Informative"]["Part1"]["PaymentsJudicial"]["AmountPaid"]);
        }

        [Fact]
        public void Convert_splits_combined_480_6AB_payments_into_480_6A_and_480_6B_and_needs_some_to_convert()
        {
            var company = NewCompany("Convert Co");
            var contractor = (string)NewContractor(company, "999-11-3333", "P-2", "Convertido")["Id"];
            // A company with no payments has nothing to convert, and an unknown company gets its
            // own error key.
            Assert.Equal("UI_Global_NoPaymentFound", (string)Json("POST", "payment/convertPayments?companyId=" + Q(company), null, 400)["Error"]);
            Assert.Equal("UI_Global_CompanyDoesntExist", (string)Json("POST", "payment/convertPayments?companyId=companies/0", null, 400)["Error"]);

            // The combined 480.6AB form gets 400 in rents, plus 100 of interest with 10 withheld
            // on it.
            var form = (JObject)Json("GET", "payment/new/I480_6AB?contractorId=" + Q(contractor))["Data"];
            form["PayDate"] = Year + "-06-30";
            form["Informative"]["AmountPaid"]["Rents"] = 400m;
            form["Informative"]["AmountPaid"]["InterestSection04"] = 100m;
            form["Informative"]["AmountWithheld"]["InterestSection04"] = 10m;
            Json("POST", "payment?contractorId=" + Q(contractor), form);

            // One combined payment gives a 480.6A (the rents) and a 480.6B (the interest withheld on).
            Assert.Equal(new[] { 1, 2 }, Json("POST", "payment/convertPayments?companyId=" + Q(company)).Select(n => (int)n));
            var types = Json("PUT", "payment/getList?companyId=" + Q(company) + "&contractorId=" + Q(contractor) + "&bypassSave=true", new { currentPage = 1, pageSize = 10, status = 9, orderBy = "PayDate" })["Collection"].Select(p => (string)p["InformativeTypeId"]);
            // The list leaves the combined form out.
            Assert.Equal(new[] { "I480_6A", "I480_6B" }, types.OrderBy(t => t));
        }

        [Fact]
        public void Purge_deletes_the_chosen_data_of_the_companies_and_refuses_a_request_without_companies()
        {
            var company = NewCompany("Purge Co");
            var kept = NewCompany("Kept Co");
            NewEmployee(company, "888-99-0000", "Borrado");
            NewEmployee(kept, "888-99-1111", "Guardado");
            NewContractor(company, "888-99-2222", "C-1", "Contratista");

            // Employers names the company. With Option Employees only that company's employees go,
            // while the other company's employee and this company's contractor stay.
            Assert.Equal(200, Call("POST", "purge", new { Option = "Employees", Employers = company }).Status);
            Assert.Empty(Json("PUT", "employee/getAll?companyId=" + Q(company), new { })["Collection"]);
            Assert.Single(Json("PUT", "employee/getAll?companyId=" + Q(kept), new { })["Collection"]);
            Assert.Single(Json("PUT", "contractor/getAllList?companyId=" + Q(company), new { })["Collection"]);

            // Without Employers the purge is refused, and the 400 body is a JSON string rather
            // than an array or an object.
            Assert.Equal((400, @"""Invalid options sent to Purge module."""), Call("POST", "purge", new { Option = "Contractors" }));
        }
    }
}
