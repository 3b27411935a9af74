using System;
using System.Linq;
using System.Net;
using System.IO;
using System.Text;
using iTextSharp.text.pdf;
using Newtonsoft.Json.Linq;
using Xunit;

namespace RalmeVia.Tests
{
    // The federal payroll returns of the payroll module (944, 944-X, 943 with 943-A, 943-X, 941-X)
    // as the server loads it at its start, called over HTTP under /api/prpay22 on companies the
    // tests create there.
    public class FederalTests : IClassFixture<ServerHost>
    {
        readonly ServerHost host;

        public FederalTests(ServerHost host)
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

        static string NewEin() => "66-" + new Random(Guid.NewGuid().GetHashCode()).Next(1000000, 9999999);

        JObject CreateCompany(string name)
        {
            return Json("POST", "api/prpay22/company/", new JObject
            {
                ["Name"] = name, ["EIN"] = NewEin(), ["Phone"] = "7875551234",
                ["PostalAddress"] = new JObject { ["Street"] = "Calle Luna 12", ["City"] = "Ponce", ["State"] = "PR", ["Zip"] = "00716" },
                ["PhysicalAddress"] = new JObject { ["Street"] = "Calle Luna 12", ["City"] = "Ponce", ["State"] = "PR", ["Zip"] = "00716" },
            }.ToString());
        }

        static string Id(JObject o) => Uri.EscapeDataString((string)o["Id"]);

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
        public void Irs944_info_save_and_filled_pdf_carry_the_company()
        {
            var company = CreateCompany("Ferreteria Sol 944");
            var info = Json("GET", "api/prpay22/company/irs944/info?companyId=" + Id(company));
            Assert.Null(info["Id"].Type == JTokenType.Null ? null : (string)info["Id"]);
            // The client fills the employer lines of the form before saving it.
            info["CompanyId"] = company["Id"];
            info["CompanyInformation"]["CompanyName"] = "Ferreteria Sol 944";
            info["CompanyInformation"]["EIN"] = company["EIN"];
            info["CompanyInformation"]["PostalAddress"] = company["PostalAddress"];
            var saved = Json("POST", "api/prpay22/company/irs944/", info.ToString());
            Assert.Equal("Ferreteria Sol 944", (string)saved["CompanyInformation"]["CompanyName"]);
            var pdf = Pdf("api/prpay22/company/irs944/pdfForm/1?forceDownload=false&companyId=" + Id(company));
            Assert.True(pdf.Status == 200, Encoding.UTF8.GetString(pdf.Bytes));
            Assert.Contains("Ferreteria Sol 944", PdfText(pdf.Bytes));
        }

        [Fact]
        public void Irs943_info_save_and_filled_pdf_carry_the_company()
        {
            var company = CreateCompany("Finca Cafe 943");
            var info = Json("GET", "api/prpay22/company/irs943/info?companyId=" + Id(company));
            info["CompanyId"] = company["Id"];
            info["CompanyInformation"]["CompanyName"] = "Finca Cafe 943";
            info["CompanyInformation"]["EIN"] = company["EIN"];
            info["CompanyInformation"]["PostalAddress"] = company["PostalAddress"];
            var saved = Call("POST", "api/prpay22/company/irs943/", info.ToString());
            Assert.True(saved.Status == 200, saved.Body);
            var pdf = Pdf("api/prpay22/company/irs943/pdfForm/1?forceDownload=false&companyId=" + Id(company));
            Assert.True(pdf.Status == 200, Encoding.UTF8.GetString(pdf.Bytes));
            Assert.Contains("Finca Cafe 943", PdfText(pdf.Bytes));
        }

        [Fact]
        public void Irs944x_offered_after_the_944_saved_and_deleted()
        {
            var company = CreateCompany("Colmado Luna 944X");
            // A 944-X corrects a filed 944: none is offered before the 944 is saved.
            Assert.Equal(404, Call("GET", "api/prpay22/company/irs944x/forYear?companyId=" + Id(company)).Status);
            var info = Json("GET", "api/prpay22/company/irs944/info?companyId=" + Id(company));
            info["CompanyId"] = company["Id"];
            info["CompanyInformation"]["EIN"] = company["EIN"];
            info["CompanyInformation"]["CompanyName"] = "Colmado Luna 944X";
            info["CompanyInformation"]["PostalAddress"] = company["PostalAddress"];
            Json("POST", "api/prpay22/company/irs944/", info.ToString());
            var form = Call("GET", "api/prpay22/company/irs944x/forYear?companyId=" + Id(company));
            Assert.True(form.Status == 200, form.Body);
            var model = JObject.Parse(form.Body);
            var saved = Call("POST", "api/prpay22/company/irs944x/?companyId=" + Id(company), model.ToString());
            Assert.True(saved.Status == 200, saved.Body);
            var id = (string)JObject.Parse(saved.Body)["Id"];
            Assert.StartsWith("irs944x", id, StringComparison.OrdinalIgnoreCase);
            Assert.Equal(200, Call("POST", "api/prpay22/company/irs944x/delete/", new JArray(new JObject { ["Id"] = id }).ToString()).Status);
        }

        [Fact]
        public void Irs944_with_no_payrolls_totals_nothing()
        {
            var company = CreateCompany("Sin Nomina 944");
            var info = Json("GET", "api/prpay22/company/irs944/info?companyId=" + Id(company));
            info["CompanyId"] = company["Id"];
            var totals = Call("POST", "api/prpay22/company/irs944/calcPart1", info.ToString());
            Assert.True(totals.Status / 100 == 2, totals.Body);
            Assert.DoesNotMatch("[1-9]", (string)JObject.Parse(totals.Body).SelectToken("..TotalTaxesAfterAdjustments") ?? "0");
        }
    }
}
