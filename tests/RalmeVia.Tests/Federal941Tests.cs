using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using iTextSharp.text.pdf;
using Newtonsoft.Json.Linq;
using Xunit;

namespace RalmeVia.Tests
{
    // The IRS 941 of the payroll module (quarter info, form, Schedule B, the 941-PR and English
    // PDFs, the combined PDF, e-file) as the server loads it at its start, called over HTTP under
    // /api/prpay22/company/irs941 on companies, employees and payrolls the tests create there.
    public class Federal941Tests : IClassFixture<ServerHost>
    {
        const string Irs941 = "api/prpay22/company/irs941/";
        readonly ServerHost host;

        public Federal941Tests(ServerHost host)
        {
            this.host = host;
            // The client loads the application first: that creates its record, which the forms read.
            Assert.Equal(200, Call("GET", "api/prpay22/application/").Status);
        }

        (int Status, string Body) Call(string method, string path, string json = null) => Programs.Http(method, host.BaseUrl + path, method == "GET" ? null : json ?? "{}");

        JObject Json(string method, string path, string json = null)
        {
            var response = Call(method, path, json);
            Assert.True(response.Status == 200, $"{method} {path}: {response.Status} {response.Body}");
            return JObject.Parse(response.Body);
        }

        static string Id(JObject o) => Uri.EscapeDataString((string)o["Id"]);

        static decimal Amount(JToken token) => decimal.Parse((string)token, NumberStyles.Any, CultureInfo.InvariantCulture);

        // A company whose EIN is nine digits: the employee and payroll imports find it by them.
        JObject CreateCompany(string name)
        {
            return Json("POST", "api/prpay22/company/", new JObject
            {
                ["Name"] = name, ["EIN"] = "66" + new Random(Guid.NewGuid().GetHashCode()).Next(1000000, 9999999), ["Phone"] = "7875551234",
                ["PostalAddress"] = new JObject { ["Street"] = "Calle Luna 12", ["City"] = "Ponce", ["State"] = "PR", ["Zip"] = "00716" },
                ["PhysicalAddress"] = new JObject { ["Street"] = "Calle Luna 12", ["City"] = "Ponce", ["State"] = "PR", ["Zip"] = "00716" },
            }.ToString());
        }

        // Posts a text file to the module's text import (comma-separated, quoted fields in a fixed order).
        void TextImport(string type, string[] line)
        {
            var content = string.Join(",", line.Select(f => "\"" + f + "\"")) + "\r\n";
            using (var client = new System.Net.Http.HttpClient())
            using (var form = new System.Net.Http.MultipartFormDataContent())
            {
                form.Add(new System.Net.Http.StringContent(type), "TextImportType");
                form.Add(new System.Net.Http.ByteArrayContent(Encoding.UTF8.GetBytes(content)), "file", "import.txt");
                var response = client.PostAsync(host.BaseUrl + "api/prpay22/import/text", form).Result;
                var body = response.Content.ReadAsStringAsync().Result;
                Assert.True((int)response.StatusCode == 200 && body.Contains("\"Success\":true"), body);
            }
        }

        // Hires an employee of the company and pays wages on each date given; returns the SSN.
        string HireAndPay(JObject company, string firstName, decimal wages, params DateTime[] payDates)
        {
            var ssn = new Random(Guid.NewGuid().GetHashCode()).Next(100000000, 999999999).ToString();
            var employee = Enumerable.Repeat("", 51).ToArray();
            employee[0] = ssn; employee[1] = (string)company["EIN"]; employee[2] = ssn.Substring(5); employee[3] = "N";
            employee[4] = firstName; employee[6] = "Rivera"; employee[9] = "Calle Sol 1"; employee[11] = "Ponce"; employee[12] = "PR"; employee[13] = "00716";
            employee[21] = "N";
            TextImport("Employee", employee);
            foreach (var payDate in payDates)
                Pay(company, ssn, payDate, wages);
            return ssn;
        }

        // Pays the employee wages on a date (through the payroll text import).
        void Pay(JObject company, string ssn, DateTime payDate, decimal wages)
        {
            var payroll = Enumerable.Repeat("0", 51).ToArray();
            payroll[0] = payDate.ToString("yyyyMMdd"); payroll[1] = ssn; payroll[2] = (string)company["EIN"];
            payroll[18] = payroll[20] = payroll[22] = payroll[23] = wages.ToString(CultureInfo.InvariantCulture);
            payroll[40] = payroll[42] = payroll[44] = payroll[45] = payroll[50] = "";
            TextImport("Payroll", payroll);
        }

        // Saves the company's first 941 for the quarter as the client does: the quarter's info, its
        // employer name filled, then a save.
        JObject Save941(JObject company, int quarter)
        {
            var info = Json("GET", Irs941 + "q/" + quarter + "?companyId=" + Id(company));
            info["CompanyId"] = company["Id"];
            info["CompanyInformation"]["CompanyName"] = company["Name"];
            return Json("POST", Irs941, info.ToString());
        }

        // GETs a PDF route; returns its status and bytes.
        (int Status, byte[] Bytes) Pdf(string path)
        {
            using (var client = new WebClient())
            {
                try { return (200, client.DownloadData(host.BaseUrl + path)); }
                catch (WebException e) when (e.Response is HttpWebResponse r)
                {
                    using (var body = new MemoryStream()) { r.GetResponseStream().CopyTo(body); return ((int)r.StatusCode, body.ToArray()); }
                }
            }
        }

        // The text a PDF draws: its decoded content streams (the flattened fields land there).
        static string PdfText(byte[] pdf)
        {
            Assert.StartsWith("%PDF", Encoding.ASCII.GetString(pdf, 0, 4));
            var reader = new PdfReader(pdf);
            var text = new StringBuilder();
            for (var i = 1; i < reader.XrefSize; i++)
                if (reader.GetPdfObject(i) is PrStream stream)
                    text.Append(Encoding.GetEncoding("ISO-8859-1").GetString(PdfReader.GetStreamBytes(stream)));
            return text.ToString();
        }

        // Whether the flattened PDF's first page draws a check (the ZapfDingbats glyph of the
        // placeholder's boxes) on the row of the field's label.
        static bool Checked(byte[] pdf, string field)
        {
            using (var document = UglyToad.PdfPig.PdfDocument.Open(pdf))
            {
                var page = document.GetPage(1);
                var label = page.GetWords().First(w => w.Text == field).BoundingBox;
                return page.Letters.Any(l => l.FontName.Contains("ZapfDingbats") && Math.Abs(l.GlyphRectangle.Bottom - label.Bottom) < 6 && l.GlyphRectangle.Left > label.Right);
            }
        }

        [Fact]
        public void Quarter_info_and_form_save_total_the_quarter_payrolls()
        {
            var company = CreateCompany("Ferreteria Sol 941");
            HireAndPay(company, "Pedro", 10000m, new DateTime(2022, 1, 14));
            var info = Json("GET", Irs941 + "q/1?companyId=" + Id(company));
            Assert.Equal(JTokenType.Null, info["Id"].Type);
            Assert.Equal("Ponce", (string)info["CompanyInformation"]["PostalAddress"]["City"]);
            Assert.Equal((string)company["EIN"], (string)info["CompanyInformation"]["EIN"]);

            var saved = Save941(company, 1);
            Assert.StartsWith("irs941", (string)saved["Id"], StringComparison.OrdinalIgnoreCase);
            Assert.Equal(1, (int)saved["Part1"]["NumberOfEmployeesInThePaidPeriod"]);
            Assert.Equal(10000m, Amount(saved["Part1"]["TaxableSocialSecurityWages"]));
            // 12.4% social security and 2.9% Medicare.
            Assert.Equal(1530m, Amount(saved["Part1"]["TotalSocialSecurityAndMedicare"]));
            Assert.Equal(1530m, Amount(saved["Part1"]["FirstMonthLiability"]));
            // The qualified small business payroll tax credit (line 11a) lowers the balance due.
            saved["Part1"]["Line11A"] = "100";
            Assert.Equal(1430m, Amount(Json("POST", Irs941 + "form", saved.ToString())["Part1"]["BalanceDue"]));
            // The quarter's info now reads the saved return.
            Assert.Equal((string)saved["Id"], (string)Json("GET", Irs941 + "q/1?companyId=" + Id(company))["Id"]);
        }

        [Fact]
        public void Schedule_b_calculated_for_the_quarter_saved_and_printed()
        {
            var company = CreateCompany("Colmado Luna 941B");
            HireAndPay(company, "Ana", 10000m, new DateTime(2022, 2, 11));
            var saved = Save941(company, 1);
            var withScheduleB = Json("POST", Irs941 + "scheduleB", saved.ToString());
            var february = withScheduleB["ScheduleB"]["Months"][1];
            Assert.Equal("February", (string)february["Name"]);
            Assert.Equal(1530m, (decimal)february["Amounts"][10]);
            Assert.Equal(1530m, (decimal)withScheduleB["ScheduleB"]["MonthTotal"]);
            // The client's edit of a day is what PUT saves; asking again returns the saved schedule.
            var edited = (JObject)withScheduleB.DeepClone();
            edited["ScheduleB"]["Months"][1]["Amounts"][24] = 70m;
            edited["ScheduleB"]["Months"][1]["Total"] = 1600m;
            edited["ScheduleB"]["MonthTotal"] = 1600m;
            Assert.Equal(200, Call("PUT", Irs941 + "scheduleB", edited.ToString()).Status);
            var stored = Json("POST", Irs941 + "scheduleB", withScheduleB.ToString());
            Assert.Equal(70m, (decimal)stored["ScheduleB"]["Months"][1]["Amounts"][24]);

            foreach (var route in new[] { "pdfScheduleB", "pdfScheduleBEnglish" })
            {
                var pdf = Pdf(Irs941 + route + "?forceDownload=false&id=" + Id(saved));
                Assert.True(pdf.Status == 200, Encoding.UTF8.GetString(pdf.Bytes));
                var text = PdfText(pdf.Bytes);
                Assert.Contains("Colmado Luna 941B", text);
                Assert.Contains("(1530)", text);
                Assert.Contains("(1600)", text);
                Assert.Contains("SAMPLE", text);
            }
        }

        [Fact]
        public void Spanish_and_english_pdfs_carry_the_return()
        {
            var company = CreateCompany("Panaderia Sol 941");
            HireAndPay(company, "Luis", 10000m, new DateTime(2022, 1, 14));
            var saved = Save941(company, 1);
            foreach (var route in new[] { "pdfFormPart1", "pdfFormPart1English" })
            {
                var pdf = Pdf(Irs941 + route + "?forceDownload=false&id=" + Id(saved));
                Assert.True(pdf.Status == 200, Encoding.UTF8.GetString(pdf.Bytes));
                var text = PdfText(pdf.Bytes);
                Assert.Contains("Panaderia Sol 941", text);
                Assert.Contains("Calle Luna 12", text);
                Assert.Contains("(10000)", text);
                Assert.Contains("(1530)", text);
                Assert.Contains("SAMPLE", text);
                Assert.True(Checked(pdf.Bytes, "QUARTER1"));
                Assert.False(Checked(pdf.Bytes, "QUARTER2"));
            }
            // The blank forms carry the Demo watermark only.
            foreach (var blank in new[] { "pdfPart1", "pdfPart1English", "pdfSchB", "pdfSchBEnglish" })
            {
                var pdf = Pdf(Irs941 + blank + "?forceDownload=false");
                Assert.True(pdf.Status == 200, blank);
                var text = PdfText(pdf.Bytes);
                Assert.Contains("SAMPLE", text);
                Assert.DoesNotContain("Panaderia", text);
            }
        }

        [Fact]
        public void Combined_pdf_holds_the_return_and_its_schedule_b()
        {
            var company = CreateCompany("Taller Norte 941C");
            HireAndPay(company, "Rosa", 10000m, new DateTime(2022, 3, 11));
            var saved = Save941(company, 1);
            var pdf = Pdf(Irs941 + "pdfCombined?forceDownload=false&id=" + Id(saved));
            Assert.True(pdf.Status == 200, Encoding.UTF8.GetString(pdf.Bytes));
            Assert.Equal(1, new PdfReader(pdf.Bytes).NumberOfPages);
            Assert.Equal(200, Call("PUT", Irs941 + "scheduleB", Json("POST", Irs941 + "scheduleB", saved.ToString()).ToString()).Status);
            pdf = Pdf(Irs941 + "pdfCombined?forceDownload=false&id=" + Id(saved));
            Assert.Equal(2, new PdfReader(pdf.Bytes).NumberOfPages);
            var text = PdfText(pdf.Bytes);
            Assert.Contains("Taller Norte 941C", text);
            Assert.Contains("(10000)", text);
            Assert.Contains("2022", text);
            // An unknown return has nothing to print.
            Assert.Equal(400, Pdf(Irs941 + "pdfCombined?forceDownload=false&id=IRS941s%2F999999").Status);
        }

        // Part 1 counts only the quarter's payrolls: a quarter without any totals nothing, while
        // the earlier wages still fill the employee's social security wage base. The month
        // liabilities (line 16) add up to line 10 in the quarter the base is crossed, on the JSON
        // and on both PDFs, and in a later quarter, where the wages owe Medicare only.
        [Fact]
        public void A_quarter_without_payrolls_totals_nothing_and_the_month_liabilities_follow_the_wage_base()
        {
            var wageBase = Amount(Json("GET", "api/prpay22/application/").SelectToken("Payroll.Values.SSMaximumBaseWage"));
            var company = CreateCompany("Finca Baja 941");
            var ssn = HireAndPay(company, "Tomas", wageBase - 3000m, new DateTime(2022, 1, 14));
            JObject Form(int quarter)
            {
                var info = Json("GET", Irs941 + "q/" + quarter + "?companyId=" + Id(company));
                info["CompanyId"] = company["Id"];
                return Json("POST", Irs941 + "form", info.ToString());
            }

            var form = Form(2);
            Assert.Equal("2", (string)form["Quarter"]);
            Assert.Equal(0, (int)form["Part1"]["NumberOfEmployeesInThePaidPeriod"]);
            foreach (var line in new[] { "TaxableSocialSecurityWages", "TaxableMedicareWagesTips", "TotalSocialSecurityAndMedicare", "Line10", "TotalLiability" })
                Assert.Equal(0m, Amount(form["Part1"][line]));

            // February crosses the base: 3,000 at 12.4% and 10,000 at 2.9%.
            Pay(company, ssn, new DateTime(2022, 2, 11), 10000m);
            var info1 = Json("GET", Irs941 + "q/1?companyId=" + Id(company));
            info1["CompanyId"] = company["Id"];
            info1["CompanyInformation"]["QuarterIRSDepartment"]["TypeOfDepositorId"] = 2;
            var saved = Json("POST", Irs941, info1.ToString());
            var part1 = saved["Part1"];
            Assert.Equal(wageBase, Amount(part1["TaxableSocialSecurityWages"]));
            Assert.Equal(662m, Amount(part1["SecondMonthLiability"]));
            Assert.Equal(Amount(part1["Line10"]), Amount(part1["FirstMonthLiability"]) + 662m);
            Assert.Equal(Amount(part1["Line10"]), Amount(part1["TotalLiability"]));
            foreach (var route in new[] { "pdfFormPart1", "pdfFormPart1English" })
            {
                var pdf = Pdf(Irs941 + route + "?forceDownload=false&id=" + Id(saved));
                Assert.True(pdf.Status == 200, Encoding.UTF8.GetString(pdf.Bytes));
                Assert.Contains("(662)", PdfText(pdf.Bytes));
            }

            // Past the base, April's wages owe Medicare only.
            Pay(company, ssn, new DateTime(2022, 4, 8), 10000m);
            form = Form(2);
            Assert.Equal(0m, Amount(form["Part1"]["TaxableSocialSecurityWages"]));
            Assert.Equal(10000m, Amount(form["Part1"]["TaxableMedicareWagesTips"]));
            Assert.Equal(290m, Amount(form["Part1"]["Line10"]));
            Assert.Equal(290m, Amount(form["Part1"]["FirstMonthLiability"]));
        }

        // The deposit lines of the printed return: below $2,500 of taxes for the quarter the
        // employer files no deposit schedule (line 16's first box) whatever its depositor type;
        // from $2,500 a semiweekly depositor checks the Schedule B box and a monthly one prints
        // its month liabilities.
        [Fact]
        public void Deposit_schedule_turns_at_2500_of_quarter_taxes()
        {
            byte[] Printed(string name, int depositorType, params DateTime[] payDates)
            {
                var company = CreateCompany(name);
                HireAndPay(company, "Elena", 10000m, payDates);
                var info = Json("GET", Irs941 + "q/1?companyId=" + Id(company));
                info["CompanyId"] = company["Id"];
                info["CompanyInformation"]["QuarterIRSDepartment"]["TypeOfDepositorId"] = depositorType;
                var saved = Json("POST", Irs941, info.ToString());
                var pdf = Pdf(Irs941 + "pdfFormPart1?forceDownload=false&id=" + Id(saved));
                Assert.True(pdf.Status == 200, Encoding.UTF8.GetString(pdf.Bytes));
                return pdf.Bytes;
            }

            var small = Printed("Colmado Chico 941", 1, new DateTime(2022, 1, 14));
            Assert.True(Checked(small, "ADJLESS2500_Y"));
            Assert.False(Checked(small, "SEMIWEEKLY_Y"));

            var semiweekly = Printed("Colmado Grande 941", 1, new DateTime(2022, 1, 14), new DateTime(2022, 2, 11));
            Assert.False(Checked(semiweekly, "ADJLESS2500_Y"));
            Assert.True(Checked(semiweekly, "SEMIWEEKLY_Y"));
            // Its liabilities go on the Schedule B, not on the month lines.
            Assert.DoesNotContain("(1530)", PdfText(semiweekly));

            var monthly = Printed("Colmado Mensual 941", 2, new DateTime(2022, 1, 14), new DateTime(2022, 2, 11));
            Assert.False(Checked(monthly, "SEMIWEEKLY_Y"));
            Assert.True(Checked(monthly, "SEMIWEEKLY_N"));
            Assert.Contains("(1530)", PdfText(monthly));
        }

        // E-filing a 941 sends its XML to the cloud; in Demo (the cloud refuses every licence)
        // the licence check refuses it before any XML is built, and the cloud receives nothing.
        [Fact]
        public void Efile_submit_is_refused_in_demo_and_sends_nothing()
        {
            // The check reads the stored licence, which the server's licence task stores a few
            // seconds after the start.
            Assert.True(host.WaitForLog("Saving license blob for uninstaller", 60000), "the licence was not validated");
            var company = CreateCompany("Taller Sur 941E");
            HireAndPay(company, "Marta", 10000m, new DateTime(2022, 1, 14));
            var saved = Save941(company, 1);
            var response = Call("POST", Irs941 + "efileSubmit", new JObject
            {
                ["_941PRId"] = saved["Id"], ["_941PRAmount"] = 1530m, ["efilerCategory"] = "OnlineFiler",
                ["CompanyInformation"] = new JObject { ["CompanyName"] = "Taller Sur 941E", ["EIN"] = company["EIN"] },
            }.ToString());
            Assert.True(response.Status == 400, response.Body);
            Assert.Contains("E-file is disable in DEMO mode", response.Body);
            Assert.DoesNotContain(Directory.GetFiles(host.CloudData, "*", SearchOption.AllDirectories), f => File.ReadAllText(f).Contains("IRS941PR"));
        }
    }
}
