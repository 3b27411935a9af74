/*
 * These tests drive the payroll module's state-return endpoints over HTTP against a running
 * server. Each test builds its own company, employees and payrolls through the API, then asks a
 * report's endpoints to read, calculate, save and print. Results are checked as JSON fields, as
 * PDF text pulled out with PdfPig, or as cells of an Excel sheet read with NPOI. StateFixture
 * gives the route prefix and a raw call, and StateTests wraps that into helpers that assert the
 * status and parse the body. Payroll dates come from the server's own application year, so the
 * quarter and fiscal-year checks follow whatever year the server is in.
 */
using System;
using System.Linq;
using System.Net;
using System.IO;
using Newtonsoft.Json.Linq;
using NPOI.HSSF.UserModel;
using UglyToad.PdfPig;
using Xunit;

namespace RalmeVia.Tests
{
    // The state returns of the payroll module (CFSE, chauffeurs' insurance, unemployment and
    // disability, 499R-1B) on the server as it starts.
    public class StateFixture : ServerHost
    {
        /// <summary>
        /// Every route below is relative to this prefix. Call reaches it through the fixture, and
        /// Download appends a path to it directly.
        /// </summary>
        public string Api => BaseUrl + "api/prpay22/";

        /// <summary>
        /// Gives back the status code and the raw body as a tuple, so a test can compare both with
        /// one Assert.Equal against a tuple literal.
        /// </summary>
        public (int Status, string Body) Call(string method, string path, string json = null) => Programs.Http(method, Api + path, json);
    }

    /// <summary>
    /// xUnit creates one StateFixture for the class and shares it across the tests, so all tests
    /// talk to the same server and see each other's data. That is why each test makes its own
    /// company with a distinct EIN.
    /// </summary>
    public class StateTests : IClassFixture<StateFixture>
    {
        /// <summary>
        /// The shared server host. Every request goes through it.
        /// </summary>
        readonly StateFixture host;

        /// <summary>
        /// xUnit builds a new instance for every test, so this constructor, and the application
        /// load in it, runs before each test.
        /// </summary>
        public StateTests(StateFixture host)
        {
            this.host = host;
            // The client loads the application first: that creates its record, which company
            // creation reads.
            Json("GET", "application");
        }

        (int Status, string Body) Call(string method, string path, string json = null) => host.Call(method, path, json);

        /// <summary>
        /// When no body is given, a GET sends none and any other method sends an empty JSON object.
        /// The status must equal the expected one, 200 unless stated, and the failure message
        /// carries the method, path, status and body. The body is then parsed, so a non-JSON answer
        /// fails here as well.
        /// </summary>
        JToken Json(string method, string path, object body = null, int status = 200)
        {
            var response = Call(method, path, body == null ? (method == "GET" ? null : "{}") : JToken.FromObject(body).ToString());
            Assert.True(response.Status == status, method + " " + path + ": " + response.Status + " " + response.Body);
            return JToken.Parse(response.Body);
        }

        /// <summary>
        /// Record ids hold a slash, as in "companies/999", and escaping keeps such an id one query
        /// value: "companies/1" becomes "companies%2F1".
        /// </summary>
        static string Q(string id) => Uri.EscapeDataString(id);

        /// <summary>
        /// Each use sends a fresh GET. Dates built from it fall in the server's current year, which
        /// is what the quarter reports look at.
        /// </summary>
        int Year => (int)Json("GET", "application")["Year"];

        string NewCompany(string name, string ein)
        {
            // The created company's id comes from the Id field of the answer.
            return (string)Json("POST", "company", new { Name = name, EIN = ein, Phone = "7875551234" })["Id"];
        }

        string NewEmployee(string companyId, string ssn, string lastName, bool chauffeur = false)
        {
            // The chauffeur flag decides both kind flags (IsRegular is its opposite) and the
            // chauffeur block: type 1 and a licence number for a chauffeur, nulls otherwise.
            return (string)Json("POST", "employee?companyId=" + Q(companyId), new { CompanyId = companyId, SSN = ssn, FirstName = "Ana", LastName = lastName, BirthDate = "1980-05-01", IsRegular = !chauffeur, IsChauffeur = chauffeur, Chauffeur = new { TypeId = chauffeur ? 1 : (int?)null, LicenseNo = chauffeur ? "L-555" : null } })["Id"];
        }

        // The company's quarterly settings (its departments' accounts and rates), as the company page saves them.
        void SetQuarterly(string companyId, Action<JToken> change)
        {
            // The whole company document is read and written back, so only what the callback
            // changes is altered.
            var settings = Json("GET", "company?companyId=" + Q(companyId));
            // The callback edits the token inside settings itself, so its changes are carried by
            // the PUT below.
            change(settings["QuarterlyInformation"]);
            Json("PUT", "company?companyId=" + Q(companyId), settings);
        }

        /// <summary>
        /// Deductions are calculated by the server. The weeks default to 1 and the chauffeur
        /// deduction to 0, and the wages go in as the taxable wages.
        /// </summary>
        void NewPayroll(string employeeId, string payDate, decimal wages, int weeks = 1, decimal chauffeur = 0m) =>
            Json("PUT", "payroll?employeeId=" + Q(employeeId), new { EmployeeId = employeeId, PayDate = payDate, CalculateDeductions = true, Taxable = new { Wages = wages }, Deductions = new { TotalWeeks = weeks, Chauffeur = chauffeur } });

        /// <summary>
        /// A raw WebClient is used here because Call returns the body as a string, while PDFs and
        /// spreadsheets come back as bytes.
        /// </summary>
        byte[] Download(string path)
        {
            using (var client = new WebClient())
            {
                // Only a failure that has an HTTP answer is wrapped. Without an answer, as when no
                // connection is made, the WebException passes through unchanged.
                try { return client.DownloadData(host.Api + path); }
                catch (WebException e) when (e.Response != null)
                {
                    // The server's answer tells why the download failed.
                    throw new InvalidOperationException(path + ": " + new System.IO.StreamReader(e.Response.GetResponseStream()).ReadToEnd(), e);
                }
            }
        }

        /// <summary>
        /// The words of all pages are joined with single spaces, so assertions look for substrings.
        /// A phrase printed as several words, such as "Cruz, Ana", still matches.
        /// </summary>
        static string PdfText(byte[] pdf)
        {
            using (var document = PdfDocument.Open(pdf))
                return string.Join(" ", document.GetPages().SelectMany(p => p.GetWords()).Select(w => w.Text));
        }

        [Fact]
        public void Cfse_licence_check_answers_the_demo_status()
        {
            // No setup is needed: the licence status is the same for every company.
            var licence = Call("GET", "cfse/license");
            Assert.Equal(200, licence.Status);
            Assert.Equal("Demo", (string)JObject.Parse(licence.Body)["Value"]);
        }

        [Fact]
        public void Cfse_company_info_asks_for_a_known_company()
        {
            // Both a missing company id and an unknown one get a 400.
            Assert.Equal(400, Call("GET", "cfse/companyInfo").Status);
            Assert.Equal(400, Call("GET", "cfse/companyInfo?companyId=companies/999").Status);
        }

        [Fact]
        public void Cfse_codes_restore_reads_the_embedded_codes_then_get_and_save_keep_them()
        {
            // Extra carries the size of the collection here. Restoring gives six codes, and the
            // first is "2003".
            var restored = JObject.Parse(Call("POST", "cfse/restoreCodesCFSE", "{}").Body);
            Assert.Equal(6, (int)restored["Extra"]);
            Assert.Equal("2003", (string)restored["Collection"][0]["Code"]);

            // Saving a one-code list leaves exactly one code, and the follow-up get returns that
            // code rather than the six restored ones.
            var saved = Call("POST", "cfse/saveCodesCFSE", @"[{""Code"":""9999"",""Group"":""3"",""Rate"":1.5,""English"":""Test work"",""Spanish"":""Trabajo""}]");
            Assert.Equal(1, (int)JObject.Parse(saved.Body)["Extra"]);
            var codes = JObject.Parse(Call("POST", "cfse/getCodesCFSE", "{}").Body);
            Assert.Equal(1, (int)codes["Extra"]);
            Assert.Equal("Test work", (string)codes["Collection"][0]["English"]);
        }
    

        [Fact]
        public void Cfse_report_is_filled_from_the_company_saved_printed_and_its_payrolls_listed()
        {
            // Each test's company has its own EIN, so reports cannot mix with those of other tests
            // on the shared server.
            var company = NewCompany("Fondo Co", "66-1234567");
            var employee = NewEmployee(company, "121-21-2121", "Cruz");
            // February of the server's year. With the September payroll below, both fall in the
            // same July-to-June fiscal year.
            NewPayroll(employee, Year + "-02-15", 4000m);
            // The fiscal year starts in the previous July.
            NewPayroll(employee, (Year - 1) + "-09-15", 1000m);

            var info = (JObject)Json("GET", "cfse/companyInfo?companyId=" + Q(company));
            Assert.Equal("66-1234567", (string)info["CompanyInformation"]["EIN"]);
            Assert.Equal("Fondo Co", (string)info["CompanyInformation"]["CompanyName"]);
            // The due date is July 20 of the server's year.
            Assert.Equal("07/20/" + Year, (string)info["CompanyInformation"]["DueDate"]);
            Assert.Equal((Year - 1) + " - " + Year, (string)info["FiscalYear"]);

            // The document read from companyInfo is edited and posted back as the report, with the
            // company id and the assessed payroll rows added.
            info["CompanyId"] = company;
            info["NatureOfBusiness"] = "Panaderia";
            info["PayrollsSubjectToAssessment"] = JArray.FromObject(new object[]
            {
                new { Code = "2003", Rate = 2.5m, NumberOfEmployees = 1, FinalPayroll = 40000m, PreliminaryPayroll = 40000m },
                new { Code = "8811", Rate = 10m, NumberOfEmployees = 3, FinalPayroll = 1000m, PreliminaryPayroll = 1000m }
            });
            // The save answers 203 instead of 200, and returns the report with its amount to be
            // paid.
            var saved = Json("POST", "cfse", info, 203);
            // 40,000 at 2.5% plus 3 employees at a flat 10 under the per-employee code.
            Assert.Equal(1030m, (decimal)saved["AmountToBePaid"]);

            // The filled form is found by the company id and shows what was just saved.
            var text = PdfText(Download("cfse/pdfForm?forceDownload=true&companyId=" + Q(company)));
            Assert.Contains("Fondo", text);
            Assert.Contains("Panaderia", text);
            Assert.Contains("66-1234567", text);
            // The blank form is the template, stamped in Demo, without the company's data.
            var blank = PdfText(Download("cfse/pdf?forceDownload=true"));
            Assert.Contains("CFSE.pdf", blank);
            Assert.Contains("SAMPLE", blank);
            Assert.DoesNotContain("Panaderia", blank);

            // The payroll list is paged: the body asks for page 1 of 10 rows.
            var payrolls = Json("POST", "cfse/getPayrolls?companyId=" + Q(company), new { currentPage = 1, pageSize = 10 });
            // The employee has no CFSE code: the payroll lands in the no-code row.
            Assert.Equal(1, (int)payrolls["Extra"]);
            // 4,000 from February plus 1,000 from September: both payrolls fall in the fiscal
            // year.
            Assert.Equal(5000m, (decimal)payrolls["Collection"][0]["FinalPayroll"]);
            Assert.Equal(1, (int)payrolls["Collection"][0]["NumberOfEmployees"]);

            // The per-employee report lists the worker as "Last, First" next to the SSN, and the
            // check looks for the February wage.
            var report = PdfText(Download("cfse/payrollReport?companyId=" + Q(company) + "&extension=pdf"));
            Assert.Contains("121-21-2121", report);
            Assert.Contains("Cruz, Ana", report);
            Assert.Contains("4000.0", report);
        }
    
        [Fact]
        public void Chauffeurs_insurance_quarter_is_calculated_from_chauffeur_payrolls_saved_and_printed()
        {
            var company = NewCompany("Chofer Co", "66-2345678");
            var chauffeur = NewEmployee(company, "131-31-3131", "Torres", chauffeur: true);
            NewEmployee(company, "141-41-4141", "Regular");
            // Thirteen weeks are paid to the chauffeur, and the regular employee gets no payroll
            // at all.
            NewPayroll(chauffeur, Year + "-02-15", 2000m, 13);
            // The chauffeur-insurance account number comes from the company's quarterly settings,
            // and it reappears in the report, the file name and the PDFs.
            SetQuarterly(company, q => q["PRLaborDepartment"]["ChauffeurInsurance"]["AccountNo"] = "1234567890");

            // The new report's company section comes from the company, so it matches it.
            var info = (JObject)Json("GET", "company/chauffeursIns/q/1?companyId=" + Q(company));
            Assert.Equal("Chofer Co", (string)info["CompanyInformation"]["CompanyName"]);
            Assert.Equal("1234567890", (string)info["CompanyInformation"]["QuarterChauffeurInsurance"]["AccountNo"]);
            // The flag is false because this section was just copied from the company.
            Assert.False((bool)info["CompanyInformation"]["HasDifferentCompanyInformation"]);
            Assert.Equal(1, (int)info["Quarter"]);

            info["CompanyId"] = company;
            // The form is calculated from the quarter's payrolls, starting from the document the
            // quarter GET returned.
            var form = (JObject)Json("POST", "company/chauffeursIns/form?companyId=" + Q(company), info);
            // Only the chauffeur counts: 13 insured weeks at 0.80 each.
            Assert.Equal(new[] { "131-31-3131" }, form["Details"].Select(d => (string)d["SSN"]));
            Assert.Equal(13, (int)form["TotalWeeksPaid"]);
            Assert.Equal(10.4m, (decimal)form["TotalTaxDue"]);
            // The file name is the account number, the year and the quarter joined by dashes,
            // ending in "-01".
            Assert.Equal("1234567890-" + Year + "-1-01", (string)form["FileName"]);

            // A credit memo takes the excess paid off the tax due; without one the credit is cleared.
            var credit = Json("POST", "company/chauffeursIns/calccredit", new { HaveCreditMemo = true, TotalTaxDue = 120m, ExcessPaid = 20m, ReceiptNumber = "R1" });
            // 120 of tax due less 20 of excess paid leaves 100 to pay.
            Assert.Equal(100m, (decimal)credit["PaymentAmount"]);
            // The PaymentAmount of 5 sent here is not checked; only the clearing of the credit
            // fields is.
            var noCredit = Json("POST", "company/chauffeursIns/calccredit", new { HaveCreditMemo = false, TotalTaxDue = 120m, ExcessPaid = 20m, ReceiptNumber = "R1", PaymentAmount = 5m });
            Assert.Equal(0m, (decimal)noCredit["ExcessPaid"]);
            Assert.Equal("", (string)noCredit["ReceiptNumber"]);

            var saved = Json("POST", "company/chauffeursIns?companyId=" + Q(company), form);
            var id = (string)saved["Id"];
            Assert.StartsWith("ChauffeursInsurances/", id);
            // With no credit memo on the form, the amount to pay equals the 10.40 tax due.
            Assert.Equal(10.4m, (decimal)saved["PaymentAmount"]);

            // All three PDF variants are built from the saved id, and each must show the company,
            // the chauffeur's SSN, the account and the tax due to two decimals.
            foreach (var pdf in new[] { "pdfform", "pdfformself", "pdfmerged" })
            {
                var text = PdfText(Download("company/chauffeursIns/" + pdf + "?forceDownload=true&id=" + Q(id)));
                Assert.Contains("Chofer Co", text);
                Assert.Contains("131-31-3131", text);
                Assert.Contains("1234567890", text);
                Assert.Contains("10.40", text);
            }
            // The product runs in Demo, which refuses the digital file and the Excel download.
            Assert.Equal((400, @"[""Create a File is disable in DEMO mode""]"), Call("GET", "company/chauffeursIns/digitalfile?id=" + Q(id)));
            Assert.Equal((400, @"[""Create a File is disable in DEMO mode""]"), Call("GET", "company/chauffeursIns/downloadExcel?id=" + Q(id)));
        }
    
        [Fact]
        public void Unemployment_and_disability_quarter_is_calculated_saved_totalled_and_printed()
        {
            var company = NewCompany("Desempleo Co", "66-3456789");
            // The form's PDF mapping formats the SSN from its digits: it is stored without dashes here.
            var employee = NewEmployee(company, "151515151", "Ortiz");
            NewPayroll(employee, Year + "-02-15", 3000m);
            // Last year's wages count neither toward this year's wage base nor in the quarter.
            NewPayroll(employee, (Year - 1) + "-09-15", 5000m);
            // A chauffeur's salary is paid in the quarter but the SINOT does not tax it.
            var chauffeur = NewEmployee(company, "161616161", "Rosa", chauffeur: true);
            // The chauffeur's quarter: 4,800 over 13 weeks, with a chauffeur deduction of 6.5.
            NewPayroll(chauffeur, Year + "-03-15", 4800m, 13, 6.5m);
            SetQuarterly(company, q =>
            {
                q["PRLaborDepartment"]["RegularUnemploymentDisability"]["AccountNo"] = "7654321";
                // A 1.0 unemployment rate makes the contribution easy to check on the SINOT below.
                q["PRLaborDepartment"]["RegularUnemploymentDisability"]["UnemploymentPercentage"] = 1.0;
            });

            // The company section of a quarter without a report comes from the company.
            var info = (JObject)Json("GET", "unemployndisab/q/1?companyId=" + Q(company));
            Assert.Equal("66-3456789", (string)info["CompanyInformation"]["EIN"]);
            Assert.Equal(company, (string)info["CompanyInformation"]["CompanyId"]);
            Assert.Equal("7654321", (string)info["CompanyInformation"]["QuarterRegularUnemploymentDisability"]["AccountNo"]);
            // No FormId means no report is saved yet for this quarter.
            Assert.Null((string)info["FormId"]);
            info["CompanyId"] = company;

            // The form is calculated from the quarter's payrolls.
            var form = (JObject)Json("POST", "unemployndisab/form", info);
            // 3,000 plus the chauffeur's 4,800 gives 7,800. Last year's 5,000 is left out.
            Assert.Equal(7800m, (decimal)form["Form"][0]["TotalWagesPaidUnemployment"]);
            // Both employees are listed, the chauffeur included, in the order shown.
            Assert.Equal(new[] { "151515151", "161616161" }, form["Form"][0]["Details"].Select(d => (string)d["SSN"]));
            Assert.Equal(3000m, (decimal)form["Form"][0]["Details"][0]["TotalWages"]);
            Assert.Equal(3000m, (decimal)form["Form"][0]["Details"][0]["Unemployment"]);
            Assert.Equal(4800m, (decimal)form["Form"][0]["Sinot"]["SalariesPaidToChauffeurs"]);
            Assert.Equal(4800m, (decimal)form["Form"][0]["Sinot"]["NonTaxableWages"]);
            // Taxable wages are the 7,800 total less the chauffeur's 4,800 non-taxable salary.
            Assert.Equal(3000m, (decimal)form["Form"][0]["Sinot"]["TaxableWages"]);

            // The policy number is set before saving so the SINOT step can be checked to keep it.
            form["Form"][0]["Sinot"]["PolicyNo"] = "POL-77";
            // The save answers 203 and returns the report with its new FormId.
            var saved = (JObject)Json("POST", "unemployndisab", form, 203);
            var id = (string)saved["FormId"];
            Assert.StartsWith("UnemploymentAndDisabilities/", id);

            // The SINOT keeps what was saved and takes the unemployment rate on the taxable wages.
            var sinot = (JObject)Json("POST", "unemployndisab/sinot", saved);
            Assert.Equal("POL-77", (string)sinot["Form"][0]["Sinot"]["PolicyNo"]);
            Assert.Equal(3000m, (decimal)sinot["Form"][0]["Sinot"]["TaxableWages"]);
            // 78 is 1.0 percent of the 7,800 total wages on the form.
            Assert.Equal(78m, (decimal)sinot["Form"][0]["ContributionDueUnemployment"]);
            // Recalculating the totals of the saved report also answers 203, and leaves the total
            // at 7,800.
            var totals = (JObject)Json("POST", "unemployndisab/calculateTotals", saved, 203);
            Assert.Equal(7800m, (decimal)totals["Form"][0]["TotalWagesPaidUnemployment"]);

            var text = PdfText(Download("unemployndisab/pdfForm?forceDownload=true&id=" + Q(id)));
            Assert.Contains("Desempleo Co", text);
            Assert.Contains("7654321", text);
            Assert.Contains("151-51-5151", text);
            Assert.Contains("3000.00", text);
            // The blank form carries its template's file name in its text.
            Assert.Contains("UnempAndDisab.pdf", PdfText(Download("unemployndisab/pdf?forceDownload=true")));
            // Each entry ends in "&" or "?", so the loop can append the common download query to
            // it.
            foreach (var pdf in new[] { "sinotPdfForm?insuranceCarrier=Mapfre&", "sinotWorksitesPdf?" })
            {
                text = PdfText(Download("unemployndisab/" + pdf + "forceDownload=true&id=" + Q(id)));
                Assert.Contains("Desempleo Co", text);
                Assert.Contains("POL-77", text);
                Assert.Contains("3000.00", text);
            }
            // The empty SINOT form is made without an id, so it carries no company data.
            Assert.DoesNotContain("Desempleo", PdfText(Download("unemployndisab/sinotEmptyPdf?forceDownload=true&insuranceCarrier=Mapfre")));

            var detail = PdfText(Download("unemployndisab/detaillist?forceDownload=true&id=" + Q(id)));
            Assert.Contains("Ortiz, Ana", detail);
            Assert.Contains("3000.0", detail);
            // Like the chauffeur report, the digital file is refused in Demo with the same
            // message.
            Assert.Equal((400, @"[""Create a File is disable in DEMO mode""]"), Call("GET", "unemployndisab/digitalFile?id=" + Q(id)));

            // Tips counted for disability but not for unemployment: only the worker's disability takes them.
            var settings = Json("GET", "company?companyId=" + Q(company));
            // The preference is set through the same full read-and-write of the company as
            // SetQuarterly.
            settings["Preferences"]["Payroll"]["IncludeTipsLine2BPRDisability"] = true;
            Json("PUT", "company?companyId=" + Q(company), settings);
            var tipped = NewEmployee(company, "171717171", "Vidal");
            // A May payroll falls in quarter 2, with 200 of tips on top of 1,000 of wages.
            Json("PUT", "payroll?employeeId=" + Q(tipped), new { EmployeeId = tipped, PayDate = Year + "-05-15", CalculateDeductions = true, Taxable = new { Wages = 1000m, Tips = 200m }, Deductions = new { TotalWeeks = 1 } });
            var q2 = (JObject)Json("GET", "unemployndisab/q/2?companyId=" + Q(company));
            q2["CompanyId"] = company;
            // Single fails the test if the tipped worker is missing or listed twice.
            var row = Json("POST", "unemployndisab/form", q2)["Form"][0]["Details"].Single(d => (string)d["SSN"] == "171717171");
            Assert.Equal(1000m, (decimal)row["Unemployment"]);
            // Disability takes the 1,000 of wages plus the 200 of tips; unemployment takes the
            // wages only.
            Assert.Equal(1200m, (decimal)row["Disability"]);
        }
    
        [Fact]
        public void Unemployment_excel_sheet_lists_the_employees_once_the_quarter_report_holds_the_account()
        {
            var company = NewCompany("Hoja Co", "66-6789012");
            // This account lives only in the company settings, and the sheet below is still
            // refused until a quarter report is saved.
            SetQuarterly(company, q => q["PRLaborDepartment"]["RegularUnemploymentDisability"]["AccountNo"] = "5550001");
            var settings = Json("GET", "company?companyId=" + Q(company));
            settings["CommercialName"] = "Hoja Comercial";
            settings["PostalAddress"] = JObject.FromObject(new { Street = "Calle Sol 1", City = "Ponce", State = "PR", Zip = "00716" });
            Json("PUT", "company?companyId=" + Q(company), settings);
            // The employee's hire date and hire state are sent inside the Chauffeur block. They
            // are checked in the sheet as "01/02/2020".
            Json("POST", "employee?companyId=" + Q(company), new { CompanyId = company, SSN = "171717171", FirstName = "Luis", LastName = "Rivera", SecondLastName = "Vega", BirthDate = "1981-03-04", IsRegular = true,
                PostalAddress = new { Street = "Calle Luna 2", City = "Ponce", State = "PR", Zip = "00717" }, Chauffeur = new { HireDate = "2020-01-02", HireState = "PR" } });
            var sheet = "unemployndisab/downloadExcelSheet?companyId=" + Q(company) + "&quarter=1&employeeType=Regular";

            // The account number comes from the quarter's saved report: without one the sheet is refused.
            var refused = Call("GET", sheet);
            // The status is not checked here. The refusal body lists the employee's SSN, with
            // dashes, as an HTML list item.
            Assert.Contains("<li>171-71-7171</li>", refused.Body);

            var info = (JObject)Json("GET", "unemployndisab/q/1?companyId=" + Q(company));
            info["CompanyId"] = company;
            // The form is calculated and saved in one step, which gives quarter 1 a report that
            // holds the account number.
            Json("POST", "unemployndisab", Json("POST", "unemployndisab/form", info), 203);

            // The download is an .xls workbook, which HSSFWorkbook reads from memory.
            var workbook = new HSSFWorkbook(new MemoryStream(Download(sheet)));
            // Rows go from 0 through LastRowNum of the first sheet. Missing rows come back null
            // and are skipped, and the cells of all rows are flattened to their text.
            var cells = Enumerable.Range(0, workbook.GetSheetAt(0).LastRowNum + 1).Select(workbook.GetSheetAt(0).GetRow).Where(r => r != null)
                .SelectMany(r => r.Cells).Select(c => c.ToString()).ToList();
            // Each value must equal a whole cell. The SSN appears without dashes and the dates as
            // month/day/year.
            foreach (var value in new[] { "Hoja Co", "66-6789012", "5550001", "Calle Sol 1", "171717171", "Luis", "Vega", "03/04/1981", "Calle Luna 2", "01/02/2020" })
                Assert.Contains(value, cells);
        }

        [Fact]
        public void Hacienda_499R1B_quarter_parts_are_calculated_saved_and_printed()
        {
            var company = NewCompany("Hacienda Co", "66-4567890");
            var employee = NewEmployee(company, "161-61-6161", "Rosa");
            NewPayroll(employee, Year + "-01-15", 5000m);
            // The company type set here is checked in the report's treasury section.
            SetQuarterly(company, q => q["PRTreasuryDepartment"]["CompanyTypeId"] = 1);

            // The new report's treasury section comes from the company.
            var info = (JObject)Json("GET", "hacienda499r1b/q/1?companyId=" + Q(company));
            Assert.Equal("Hacienda Co", (string)info["CompanyInformation"]["CompanyName"]);
            Assert.Equal(1, (int)info["CompanyInformation"]["PRTreasuryDepartmentQuarterlyInfo"]["CompanyTypeId"]);
            Assert.Equal(1, (int)info["Quarter"]);
            info["CompanyId"] = company;

            // Parts 1 and 2 are calculated from the quarter's payrolls before anything is saved.
            var parts = (JObject)Json("POST", "hacienda499r1b/part1and2?companyId=" + Q(company), info);
            Assert.Equal(1, (int)parts["Part1and2"]["NumberOfEmployeesInThePaidPeriod"]);
            Assert.Equal(5000m, (decimal)parts["Part1and2"]["TotalWagesAndCompensationSubjectToWithholding"]);
            // Part 3 of a report not saved yet is calculated as well.
            Assert.Equal(3, Json("POST", "hacienda499r1b/part3?companyId=" + Q(company), info)["Months"].Count());

            // Unlike the other reports, this save answers 200.
            var saved = (JObject)Json("POST", "hacienda499r1b", info);
            var id = (string)saved["Id"];
            Assert.StartsWith("Hacienda499R1Bs/", id);
            Assert.Equal(5000m, (decimal)saved["Part1and2"]["TotalWagesAndCompensationSubjectToWithholding"]);

            // Part 3 is recalculated on the saved report: the quarter's months, with the days of each.
            saved["CompanyId"] = company;
            // ForceRecalc asks the server to rebuild part 3 rather than return the saved one.
            saved["Part3"]["ForceRecalc"] = true;
            var part3 = Json("POST", "hacienda499r1b/part3?companyId=" + Q(company), saved);
            // Each month is listed by name with one amount per day: 31, 28 and 31 here.
            Assert.Equal(new[] { "January 31", "February 28", "March 31" }, part3["Months"].Select(m => m["Name"] + " " + m["Amounts"].Count()));
            // The payroll withheld no income tax, so no day carries a liability.
            Assert.Equal(0m, (decimal)part3["MonthTotal"]);
            // With ForceRecalc cleared, the PUT stores part 3 on the same report, whose id is
            // returned.
            saved["Part3"]["ForceRecalc"] = false;
            Assert.Equal(id, (string)Json("PUT", "hacienda499r1b/part3", saved)["Id"]);

            var text = PdfText(Download("hacienda499r1b/pdfForm?forceDownload=true&companyId=" + Q(company) + "&id=" + Q(id)));
            Assert.Contains("Hacienda Co", text);
            Assert.Contains("5000", text);
            // The blank form carries none of the company's data.
            Assert.DoesNotContain("Hacienda Co", PdfText(Download("hacienda499r1b/pdf?forceDownload=true")));
        }
    
        [Fact]
        public void Hacienda_499R1B_retention_benefit_caps_the_hurricane_wages_and_is_listed_filed_and_printed()
        {
            var company = NewCompany("Beneficio Co", "66-7890123");
            var first = NewEmployee(company, "181-81-8181", "Nieves");
            // The second employee is created directly so it can carry a Location, which the
            // per-location list uses.
            var second = (string)Json("POST", "employee?companyId=" + Q(company), new { CompanyId = company, SSN = "191-91-9191", FirstName = "Rosa", LastName = "Ortega", BirthDate = "1982-05-01", IsRegular = true, Location = "Dorado" })["Id"];
            // The first employee earns 4,000 in January (the Irma window) and 2,500 in February
            // (the Maria window). The second earns 7,000 in February only.
            NewPayroll(first, Year + "-01-15", 4000m);
            NewPayroll(first, Year + "-02-15", 2500m);
            NewPayroll(second, Year + "-02-20", 7000m);
            // The query ends at isPerLocation= so each call can append true or false, and the file
            // call can add further parameters after it.
            var query = "?companyId=" + Q(company) + "&isLine1Checked=true&isLine2Checked=true&isSsnMasked=false&irmaDateFrom=" + Year + "-01-01&irmaDateTo=" + Year + "-01-31"
                + "&mariaDateFrom=" + Year + "-02-01&mariaDateTo=" + Year + "-02-28&isPerLocation=";

            // Irma and Maria wages together stop at 6,000 a worker.
            var list = Json("PUT", "hacienda499r1b/retentionBenefit" + query + "false", new { currentPage = 1, pageSize = 10 });
            Assert.Equal(2, (int)list["Extra"]);
            // First worker: 4,000 of Irma leaves 2,000 of the 2,500 for Maria. Second worker:
            // 7,000 of Maria stops at 6,000.
            Assert.Equal(new[] { "181-81-8181 4000 2000", "191-91-9191 0 6000" }, list["Collection"].Select(r => r["SSN"] + " " + (decimal)r["IrmaWages"] + " " + (decimal)r["MariaWages"]));
            // Per location, only Irma workers of the listed towns count; the Maria wages then stand alone.
            list = Json("PUT", "hacienda499r1b/retentionBenefit" + query + "true", new { currentPage = 1, pageSize = 10 });
            // Without Irma wages, the first worker keeps the full 2,500 of Maria, which is under
            // the cap.
            Assert.Equal(new[] { "181-81-8181 0 2500", "191-91-9191 0 6000" }, list["Collection"].Select(r => r["SSN"] + " " + (decimal)r["IrmaWages"] + " " + (decimal)r["MariaWages"]));

            // The removed SSN drops the second worker. The line gives the SSN digits, the name and
            // then 2,000.00 and 4,000.00.
            var file = System.Text.Encoding.ASCII.GetString(Download("hacienda499r1b/retentionBenefitFile" + query + "false&removedEmployeesSsn=191-91-9191"));
            Assert.Equal("181818181|Ana Nieves|2000.00|4000.00" + Environment.NewLine, file);

            // No worker is removed here, so the PDF also lists the second worker and the 6,000.
            var text = PdfText(Download("hacienda499r1b/retentionBenefitReportPdf" + query + "false"));
            Assert.Contains("Beneficio Co", text);
            Assert.Contains("181-81-8181", text);
            Assert.Contains("Ortega", text);
            Assert.Contains("6000", text);
        }

        [Fact]
        public void Quarter_reports_refuse_an_unknown_company_and_saves_in_a_locked_quarter()
        {
            // Every quarter route gives the same exact error for an unknown company.
            foreach (var route in new[] { "company/chauffeursIns", "unemployndisab", "hacienda499r1b" })
                Assert.Equal((400, @"[""Company not found.""]"), Call("GET", route + "/q/1?companyId=companies/0"));

            var company = NewCompany("Cerrado Co", "66-5678901");
            // Quarter 2 is locked before any report exists for it.
            Assert.Equal(200, Call("POST", "company/quarterlock/2?companyId=" + Q(company)).Status);
            var locked = (400, @"[""Quarter is locked.""]");
            // Each save or recalculation is refused with the same exact error. A body with only
            // the company and quarter 2 is enough to reach the lock check.
            Assert.Equal(locked, Call("POST", "company/chauffeursIns?companyId=" + Q(company), JToken.FromObject(new { CompanyId = company, Quarter = 2 }).ToString()));
            Assert.Equal(locked, Call("POST", "unemployndisab", JToken.FromObject(new { CompanyId = company, Quarter = 2 }).ToString()));
            Assert.Equal(locked, Call("POST", "unemployndisab/calculateTotals", JToken.FromObject(new { CompanyId = company, Quarter = 2 }).ToString()));
            Assert.Equal(locked, Call("POST", "hacienda499r1b", JToken.FromObject(new { CompanyId = company, Quarter = 2 }).ToString()));
            Assert.Equal(locked, Call("PUT", "hacienda499r1b/part3", JToken.FromObject(new { CompanyId = company, Quarter = 2 }).ToString()));
        }
    }
}
