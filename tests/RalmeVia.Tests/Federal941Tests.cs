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
            {
                var payroll = Enumerable.Repeat("0", 51).ToArray();
                payroll[0] = payDate.ToString("yyyyMMdd"); payroll[1] = ssn; payroll[2] = (string)company["EIN"];
                payroll[18] = payroll[20] = payroll[22] = payroll[23] = wages.ToString(CultureInfo.InvariantCulture);
                payroll[40] = payroll[42] = payroll[44] = payroll[45] = payroll[50] = "";
                TextImport("Payroll", payroll);
            }
            return ssn;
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
            // The quarter's info now reads the saved return.
            Assert.Equal((string)saved["Id"], (string)Json("GET", Irs941 + "q/1?companyId=" + Id(company))["Id"]);
        }
    }
}
