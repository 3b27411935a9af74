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

        // Employees are imported into the company whose EIN has the file's nine digits, so a
        // company that gets payrolls is created with its EIN as digits only.
        JObject CreateCompany(string name, bool digitsOnlyEin = false)
        {
            return Json("POST", "api/prpay22/company/", new JObject
            {
                ["Name"] = name, ["EIN"] = digitsOnlyEin ? NewEin().Replace("-", "") : NewEin(), ["Phone"] = "7875551234",
                ["PostalAddress"] = new JObject { ["Street"] = "Calle Luna 12", ["City"] = "Ponce", ["State"] = "PR", ["Zip"] = "00716" },
                ["PhysicalAddress"] = new JObject { ["Street"] = "Calle Luna 12", ["City"] = "Ponce", ["State"] = "PR", ["Zip"] = "00716" },
            }.ToString());
        }

        static string Id(JObject o) => Uri.EscapeDataString((string)o["Id"]);

        // Adds the contact the company's forms name as the one the IRS may call (the amended
        // returns print it on their signature lines).
        JObject AddSigner(JObject company, string name)
        {
            return Json("POST", "api/prpay22/company/contact?companyId=" + Id(company), new JObject
            {
                ["FirstName"] = name, ["LastName"] = "Rivera", ["CompleteName"] = name + " Rivera", ["Title"] = "Presidente",
                ["MainPhone"] = "7875550101", ["IsIRSAuthorizedSigner"] = true,
            }.ToString());
        }

        // Posts a text file to the module's text import (the employee and payroll layouts are
        // comma-separated, quoted fields in a fixed order).
        void TextImport(string type, params string[][] lines)
        {
            var content = string.Concat(lines.Select(l => string.Join(",", l.Select(f => "\"" + f + "\"")) + "\r\n"));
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

        // Hires an employee of the company (through the employee text import); returns the SSN.
        string Hire(JObject company, string firstName, bool agricultural = false)
        {
            var ssn = new Random(Guid.NewGuid().GetHashCode()).Next(100000000, 999999999).ToString();
            var line = Enumerable.Repeat("", 51).ToArray();
            line[0] = ssn; line[1] = (string)company["EIN"]; line[2] = ssn.Substring(5); line[3] = "N";
            line[4] = firstName; line[6] = "Rivera"; line[9] = "Calle Sol 1"; line[11] = "Ponce"; line[12] = "PR"; line[13] = "00716";
            line[21] = agricultural ? "Y" : "N";
            TextImport("Employee", line);
            return ssn;
        }

        // Pays the employee wages on a date (through the payroll text import).
        void Pay(JObject company, string ssn, DateTime payDate, decimal wages)
        {
            var line = Enumerable.Repeat("0", 51).ToArray();
            line[0] = payDate.ToString("yyyyMMdd"); line[1] = ssn; line[2] = (string)company["EIN"];
            line[18] = line[20] = line[22] = line[23] = wages.ToString(System.Globalization.CultureInfo.InvariantCulture);
            line[40] = line[42] = line[44] = line[45] = line[50] = "";
            TextImport("Payroll", line);
        }

        // Saves the company's 944 (or 943) for the application year with the employer lines filled.
        JObject SaveAnnual(string form, JObject company, string name)
        {
            var info = Json("GET", $"api/prpay22/company/{form}/info?companyId=" + Id(company));
            info["CompanyId"] = company["Id"];
            info["CompanyInformation"]["CompanyName"] = name;
            info["CompanyInformation"]["EIN"] = company["EIN"];
            info["CompanyInformation"]["PostalAddress"] = company["PostalAddress"];
            return Json("POST", $"api/prpay22/company/{form}/", info.ToString());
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
            // A forced recalculation of Part 2 is what is kept, not the client's months (no payrolls: zero).
            saved["Part2"]["January"] = 999m;
            saved["Part2"]["ForceRecalc"] = true;
            Assert.Equal(0m, (decimal)Json("POST", "api/prpay22/company/irs944/Part2", saved.ToString())["Part2"]["January"]);
            var pdf = Pdf("api/prpay22/company/irs944/pdfForm/1?forceDownload=false&companyId=" + Id(company));
            Assert.True(pdf.Status == 200, Encoding.UTF8.GetString(pdf.Bytes));
            Assert.Contains("Ferreteria Sol 944", PdfText(pdf.Bytes));
            // A return saved with no Part 1 still prints.
            saved["Part1"] = null;
            Json("POST", "api/prpay22/company/irs944/", saved.ToString());
            pdf = Pdf("api/prpay22/company/irs944/pdfForm/1?forceDownload=false&companyId=" + Id(company));
            Assert.True(pdf.Status == 200, Encoding.UTF8.GetString(pdf.Bytes));
            // A submitted 944 stays as filed when a later post says it is not submitted.
            saved["Submitted"] = true;
            Json("POST", "api/prpay22/company/irs944/", saved.ToString());
            saved["Submitted"] = false;
            saved["CompanyInformation"]["CompanyName"] = "Otro Nombre";
            Json("POST", "api/prpay22/company/irs944/", saved.ToString());
            Assert.Equal("Ferreteria Sol 944", (string)Json("GET", "api/prpay22/company/irs944/info?companyId=" + Id(company))["CompanyInformation"]["CompanyName"]);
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
            // With no year given and no 943 saved yet, the form is computed for the application year.
            var noYear = (JObject)info.DeepClone();
            noYear["Year"] = 0;
            // Line 2a entered before the first save: 3a is 6.2% of it and counts in the taxes.
            noYear["Form"]["Line2A"] = 500;
            var computed = Call("POST", "api/prpay22/company/irs943/form", noYear.ToString());
            Assert.True(computed.Status == 200, computed.Body);
            Assert.Equal(31m, (decimal)JObject.Parse(computed.Body)["Form"]["Line3A"]);
            Assert.Equal(31m, (decimal)JObject.Parse(computed.Body)["Form"]["TotalTaxesBeforeAdjustments"]);
            var saved = Call("POST", "api/prpay22/company/irs943/", info.ToString());
            Assert.True(saved.Status == 200, saved.Body);
            var pdf = Pdf("api/prpay22/company/irs943/pdfForm/1?forceDownload=false&companyId=" + Id(company));
            Assert.True(pdf.Status == 200, Encoding.UTF8.GetString(pdf.Bytes));
            Assert.Contains("Finca Cafe 943", PdfText(pdf.Bytes));
            // With no paid preparer the payment voucher still carries the EIN, as the header does.
            Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(PdfText(pdf.Bytes), (string)company["EIN"]).Count);
            // A submitted 943 stays as filed when a later post says it is not submitted (here with a
            // foreign address whose country is not entered yet).
            var filed = JObject.Parse(saved.Body);
            filed["Submitted"] = true;
            Json("POST", "api/prpay22/company/irs943/", filed.ToString());
            filed["Submitted"] = false;
            filed["CompanyInformation"]["CompanyName"] = "Otro Nombre";
            filed["CompanyInformation"]["PostalAddress"]["IsForeign"] = true;
            Json("POST", "api/prpay22/company/irs943/", filed.ToString());
            Assert.Equal("Finca Cafe 943", (string)Json("GET", "api/prpay22/company/irs943/info?companyId=" + Id(company))["CompanyInformation"]["CompanyName"]);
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
            info["Part1"]["CurrentYearsAdjustments"] = -0.05m;
            Json("POST", "api/prpay22/company/irs944/", info.ToString());
            var form = Call("GET", "api/prpay22/company/irs944x/forYear?companyId=" + Id(company));
            Assert.True(form.Status == 200, form.Body);
            var model = JObject.Parse(form.Body);
            // The 944's negative adjustment is the 944-X's original amount.
            Assert.Equal(-0.05m, (decimal)model["TaxAdjustments"]["OriginalAmount"]);
            var saved = Call("POST", "api/prpay22/company/irs944x/?companyId=" + Id(company), model.ToString());
            Assert.True(saved.Status == 200, saved.Body);
            var id = (string)JObject.Parse(saved.Body)["Id"];
            Assert.StartsWith("irs944x", id, StringComparison.OrdinalIgnoreCase);
            Assert.Equal(200, Call("POST", "api/prpay22/company/irs944x/delete/", new JArray(new JObject { ["Id"] = id }).ToString()).Status);
            Assert.Equal(404, Call("GET", "api/prpay22/company/irs944x/?companyId=" + Id(company) + "&id=" + Uri.EscapeDataString(id)).Status);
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
            // Part 3 is asked for before any 944 is saved.
            Assert.Equal(200, Call("POST", "api/prpay22/company/irs944/Part3", info.ToString()).Status);
        }

        [Fact]
        public void Irs943a_saved_with_the_943_and_its_pdfs_carry_the_company()
        {
            var company = CreateCompany("Finca Guayaba 943A");
            var saved = SaveAnnual("irs943", company, "Finca Guayaba 943A");
            // Asking for the 943-A of a saved 943 computes it from the company's payrolls (none: an empty year).
            var form943A = Json("POST", "api/prpay22/company/irs943/IRS943A", saved.ToString());
            Assert.DoesNotMatch("[1-9]", (string)form943A["YearTotal"] ?? "0");
            saved["IRS943A"] = form943A;
            Assert.True(Call("PUT", "api/prpay22/company/irs943/IRS943A", saved.ToString()).Status == 200);
            var pdf = Pdf("api/prpay22/company/irs943/pdfForm943A/1?forceDownload=false&id=" + Id(saved));
            Assert.True(pdf.Status == 200, Encoding.UTF8.GetString(pdf.Bytes));
            var text = PdfText(pdf.Bytes);
            Assert.Contains("FINCA GUAYABA 943A", text);
            Assert.Contains("SAMPLE", text);
            // The blank forms carry the Demo watermark only.
            foreach (var blank in new[] { "pdf/1", "pdf/2", "pdf943A/1", "pdf943A/2" })
            {
                var empty = Pdf("api/prpay22/company/irs943/" + blank + "?forceDownload=false");
                Assert.True(empty.Status == 200, blank);
                Assert.Contains("SAMPLE", PdfText(empty.Bytes));
            }
        }

        [Fact]
        public void Irs943x_offered_after_the_943_saved_corrected_again_printed_and_deleted()
        {
            var company = CreateCompany("Finca Mango 943X");
            AddSigner(company, "Ana");
            Assert.Equal(404, Call("GET", "api/prpay22/company/irs943x/forAnnual?companyId=" + Id(company)).Status);
            var annual = SaveAnnual("irs943", company, "Finca Mango 943X");
            annual["Form"]["QualifiedSmallBusinessTaxCredit"] = 250m;
            Json("POST", "api/prpay22/company/irs943/", annual.ToString());
            var form = Json("GET", "api/prpay22/company/irs943x/forAnnual?companyId=" + Id(company));
            Assert.Equal("Ana Rivera", (string)form["IrsAuthorizedContactName"]);
            // The 943's small business credit is the 943-X's original amount.
            Assert.Equal(250m, (decimal)form["QualifiedSmallBusinessTaxCredit"]["OriginalAmount"]);
            form["ExplanationForCorrections"] = "Salarios agricolas omitidos";
            form["TaxableSSWages"] = new JObject { ["OriginalAmount"] = 0m, ["CorrectedAmount"] = 500m, ["Difference"] = 500m };
            var saved = Json("POST", "api/prpay22/company/irs943x/?companyId=" + Id(company), form.ToString());
            var id = (string)saved["Id"];
            Assert.StartsWith("irs943x", id, StringComparison.OrdinalIgnoreCase);
            // A second correction starts from the first one's corrected amounts.
            var second = Json("GET", "api/prpay22/company/irs943x/forAnnual?companyId=" + Id(company));
            Assert.Equal(id, (string)second["AmendedDocumentId"]);
            Assert.Equal(500m, (decimal)second["TaxableSSWages"]["OriginalAmount"]);
            var list = JArray.Parse(Call("GET", "api/prpay22/company/irs943x/?companyId=" + Id(company)).Body);
            Assert.Contains(id, list.Select(x => (string)x["Id"]));
            var pdf = Pdf("api/prpay22/company/irs943x/pdf?forceDownload=false&companyId=" + Id(company) + "&id=" + Uri.EscapeDataString(id));
            Assert.True(pdf.Status == 200, Encoding.UTF8.GetString(pdf.Bytes));
            var text = PdfText(pdf.Bytes);
            Assert.Contains("Finca Mango 943X", text);
            Assert.Contains("Ana Rivera", text);
            Assert.Equal(200, Call("POST", "api/prpay22/company/irs943x/delete/", new JArray(new JObject { ["Id"] = id }).ToString()).Status);
            Assert.Equal(404, Call("GET", "api/prpay22/company/irs943x/?companyId=" + Id(company) + "&id=" + Uri.EscapeDataString(id)).Status);
            list = JArray.Parse(Call("GET", "api/prpay22/company/irs943x/?companyId=" + Id(company)).Body);
            Assert.DoesNotContain(id, list.Select(x => (string)x["Id"]));
        }

        [Fact]
        public void Irs941x_needs_a_941_or_an_earlier_941x_and_is_saved_printed_and_deleted()
        {
            var company = CreateCompany("Panaderia Sol 941X");
            AddSigner(company, "Luis");
            // Without a filed 941 for the quarter there is nothing to correct.
            Assert.Equal(404, Call("GET", "api/prpay22/company/irs941x/forQuarter/1?companyId=" + Id(company)).Status);
            var model = new JObject
            {
                ["Quarter"] = 1, ["Year"] = 2022, ["Process"] = "Adjustment", ["HasReturnedExcess"] = true,
                ["ExplanationForCorrections"] = "Propinas omitidas",
                ["TaxableSSWages"] = new JObject { ["OriginalAmount"] = 10000m, ["CorrectedAmount"] = 12000m, ["Difference"] = 2000m },
                ["TaxCreditsResearchActivities"] = new JObject { ["CorrectedAmount"] = 250m },
                ["CompanyInformation"] = new JObject { ["Id"] = company["Id"], ["Ein"] = company["EIN"], ["Name"] = "Panaderia Sol 941X", ["PostalAddress"] = company["PostalAddress"] },
            };
            var saved = Json("POST", "api/prpay22/company/irs941x/?companyId=" + Id(company), model.ToString());
            var id = (string)saved["Id"];
            Assert.StartsWith("irs941x", id, StringComparison.OrdinalIgnoreCase);
            // An adjustment keeps none of the claim's certifications.
            Assert.False((bool)saved["HasReturnedExcess"]);
            Assert.Equal("Luis Rivera", (string)saved["IrsAuthorizedContactName"]);
            // A second correction of the quarter starts from this one's corrected amounts.
            var second = Json("GET", "api/prpay22/company/irs941x/forQuarter/1?companyId=" + Id(company));
            Assert.Equal(id, (string)second["AmendedDocumentId"]);
            Assert.Equal(12000m, (decimal)second["TaxableSSWages"]["OriginalAmount"]);
            Assert.Equal(250m, (decimal)second["TaxCreditsResearchActivities"]["OriginalAmount"]);
            var pdf = Pdf("api/prpay22/company/irs941x/pdf?forceDownload=false&companyId=" + Id(company) + "&id=" + Uri.EscapeDataString(id));
            Assert.True(pdf.Status == 200, Encoding.UTF8.GetString(pdf.Bytes));
            var text = PdfText(pdf.Bytes);
            Assert.Contains("Panaderia Sol 941X", text);
            Assert.Contains("Luis Rivera", text);
            Assert.Equal(200, Call("POST", "api/prpay22/company/irs941x/delete/", new JArray(new JObject { ["Id"] = id }).ToString()).Status);
            Assert.Equal(400, Pdf("api/prpay22/company/irs941x/pdf?forceDownload=false&companyId=" + Id(company) + "&id=" + Uri.EscapeDataString(id)).Status);
        }

        [Fact]
        public void Irs944x_pdf_carries_the_company_and_its_irs_signer()
        {
            var company = CreateCompany("Colmado Estrella 944X");
            AddSigner(company, "Rosa");
            SaveAnnual("irs944", company, "Colmado Estrella 944X");
            var form = Json("GET", "api/prpay22/company/irs944x/forYear?companyId=" + Id(company));
            var saved = Json("POST", "api/prpay22/company/irs944x/?companyId=" + Id(company), form.ToString());
            var pdf = Pdf("api/prpay22/company/irs944x/pdf?forceDownload=false&companyId=" + Id(company) + "&id=" + Id(saved));
            Assert.True(pdf.Status == 200, Encoding.UTF8.GetString(pdf.Bytes));
            var text = PdfText(pdf.Bytes);
            Assert.Contains("Colmado Estrella 944X", text);
            Assert.Contains("Rosa Rivera", text);
        }

        // The 944's totals come from the year's non-agricultural payrolls; its deposit schedule (Part 2) turns on a
        // tax of $2,500 for the year; a quarter without payrolls adds nothing to its months.
        [Fact]
        public void Irs944_totals_the_payrolls_and_the_deposit_schedule_turns_at_2500()
        {
            var company = CreateCompany("Ferreteria Norte 944", digitsOnlyEin: true);
            var ssn = Hire(company, "Pedro");
            // An agricultural worker's wages go on the 943, not the 944.
            Pay(company, Hire(company, "Juana", agricultural: true), new DateTime(2022, 1, 14), 5000m);
            Pay(company, ssn, new DateTime(2022, 1, 14), 10000m);
            var info = Json("GET", "api/prpay22/company/irs944/info?companyId=" + Id(company));
            info["CompanyId"] = company["Id"];
            var form = Json("POST", "api/prpay22/company/irs944/form", info.ToString());
            Assert.Equal(10000m, (decimal)form["Part1"]["TaxableSocialSecurityWages"]);
            // 12.4% social security and 2.9% Medicare.
            Assert.Equal(1530m, (decimal)form["Part1"]["TotalTaxesAfterAdjustmentsAndCredits"]);
            Assert.Equal(1530m, (decimal)form["Part2"]["January"]);
            foreach (var month in new[] { "April", "May", "June" })
                Assert.Equal(0m, (decimal)form["Part2"][month]);
            Assert.True((bool)form["Part2"]["IsLessThan2500"]);
            Assert.False((bool)form["Part2"]["Is2500OrMore"]);
            // A model year of zero falls back to the application year.
            info["Year"] = 0;
            Assert.Equal(1530m, (decimal)Json("POST", "api/prpay22/company/irs944/form", info.ToString())["Part2"]["January"]);

            Pay(company, ssn, new DateTime(2022, 2, 11), 10000m);
            form = Json("POST", "api/prpay22/company/irs944/form", info.ToString());
            Assert.Equal(3060m, (decimal)form["Part1"]["TotalTaxesAfterAdjustmentsAndCredits"]);
            Assert.False((bool)form["Part2"]["IsLessThan2500"]);
            Assert.True((bool)form["Part2"]["Is2500OrMore"]);
        }

        // A 944-X starts from the filed 944: its original column holds what the 944 reported, and
        // lines the 944 left at zero are not offered; a second 944-X starts from the first.
        [Fact]
        public void Irs944x_amends_the_amounts_the_filed_944_reported()
        {
            var company = CreateCompany("Colmado Sur 944X", digitsOnlyEin: true);
            AddSigner(company, "Marta");
            var ssn = Hire(company, "Carlos");
            Pay(company, ssn, new DateTime(2022, 3, 11), 8000m);
            var info = Json("GET", "api/prpay22/company/irs944/info?companyId=" + Id(company));
            info["CompanyId"] = company["Id"];
            var form = Json("POST", "api/prpay22/company/irs944/form", info.ToString());
            form["CompanyInformation"]["CompanyName"] = "Colmado Sur 944X";
            form["CompanyInformation"]["EIN"] = company["EIN"];
            form["CompanyInformation"]["PostalAddress"] = company["PostalAddress"];
            Json("POST", "api/prpay22/company/irs944/", form.ToString());

            var amended = Json("GET", "api/prpay22/company/irs944x/forYear?companyId=" + Id(company));
            Assert.Equal(8000m, (decimal)amended["TaxableSSWages"]["OriginalAmount"]);
            Assert.Equal(JTokenType.Null, amended["TaxableSSTips"].Type);
            amended["TaxableSSWages"]["CorrectedAmount"] = 9000m;
            amended["TaxableSSWages"]["Difference"] = 1000m;
            var saved = Json("POST", "api/prpay22/company/irs944x/?companyId=" + Id(company), amended.ToString());
            var pdf = Pdf("api/prpay22/company/irs944x/pdf?forceDownload=false&companyId=" + Id(company) + "&id=" + Id(saved));
            Assert.True(pdf.Status == 200, Encoding.UTF8.GetString(pdf.Bytes));
            var text = PdfText(pdf.Bytes);
            Assert.Matches("8,?000", text);
            Assert.Matches("9,?000", text);
            // A second 944-X starts from the first one's corrected amounts.
            var second = Json("GET", "api/prpay22/company/irs944x/forYear?companyId=" + Id(company));
            Assert.Equal((string)saved["Id"], (string)second["AmendedDocumentId"]);
            Assert.Equal(9000m, (decimal)second["TaxableSSWages"]["OriginalAmount"]);
        }

        // The 94x PIN registration is an e-file: the licence check refuses it in Demo before any
        // XML is built or sent, and no registration is recorded.
        [Fact]
        public void Irs94x_pin_registration_efile_is_refused_in_demo()
        {
            // The check reads the stored licence, which the server's licence task stores (Demo,
            // as the cloud stand-in refuses every licence) a few seconds after the start.
            Assert.True(host.WaitForLog("Saving license blob for uninstaller", 60000), "the licence was not validated");
            var company = CreateCompany("Taller Luna PIN");
            var response = Call("POST", "api/prpay22/company/pinregistration?companyId=" + Id(company), new JObject
            {
                ["Ein"] = company["EIN"], ["Company"] = "Taller Luna PIN", ["Address"] = company["PostalAddress"],
                ["Contact"] = "Ana Rivera", ["Title"] = "Presidente", ["Phone"] = "7875550101",
                ["SignatureName"] = "Ana Rivera", ["SignatureTitle"] = "Presidente", ["EmailMain"] = "ana@example.com",
            }.ToString());
            Assert.True(response.Status == 400, response.Body);
            Assert.Contains("e-File is disabled in \\\"Demo\\\" mode.", response.Body);
        }

        // The e-file status update (the server's e-file task calls this route every two minutes)
        // asks the cloud only about forms waiting for an answer; in Demo nothing was e-filed, so
        // it finds none and asks nothing.
        [Fact]
        public void Efile_status_update_with_nothing_pending_asks_the_cloud_nothing()
        {
            Assert.Equal(200, Call("GET", "api/prpay22/efilestatus/update").Status);
            Assert.True(host.WaitForLog("There are 0 forms pending.", 30000), "the update did not look for pending forms");
            Assert.False(host.WaitForLog("Calling BrataLorServer to get pending statuses.", 1000));
        }

        // The 943 is the agricultural employer's return: its totals and its 943-A monthly
        // liability count only the agricultural workers' payrolls.
        [Fact]
        public void Irs943_and_943a_total_only_the_agricultural_payrolls()
        {
            var company = CreateCompany("Finca Cafe Alto 943", digitsOnlyEin: true);
            Pay(company, Hire(company, "Tomas", agricultural: true), new DateTime(2022, 3, 11), 20000m);
            Pay(company, Hire(company, "Elena"), new DateTime(2022, 3, 11), 5000m);
            var info = Json("GET", "api/prpay22/company/irs943/info?companyId=" + Id(company));
            info["CompanyId"] = company["Id"];
            var form = Json("POST", "api/prpay22/company/irs943/form", info.ToString());
            Assert.Equal(20000m, (decimal)form["Form"]["TaxableSocialSecurityWages"]);
            Assert.Equal(3060m, (decimal)form["Form"]["TotalTaxesAfterAdjustments"]);
            var form943A = Json("GET", "api/prpay22/company/irs943/recalcIRS943A?companyId=" + Id(company));
            Assert.Equal(3060m, decimal.Parse((string)form943A["YearTotal"], System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture));
            Assert.Equal(3060m, decimal.Parse((string)form943A["Months"][2]["Total"], System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture));
        }

        // The company's 940 for the application year as the client builds it: the info with the
        // employer's lines, computed from the payrolls (POST form), then saved.
        JObject Save940(JObject company, string name, Action<JObject> fill = null)
        {
            var info = Json("GET", "api/prpay22/irs940/info?companyId=" + Id(company));
            info["CompanyId"] = company["Id"];
            var model = Json("POST", "api/prpay22/irs940/form?companyId=" + Id(company), info.ToString());
            model["CompanyInformation"]["CompanyName"] = name;
            model["CompanyInformation"]["PostalAddress"] = company["PostalAddress"];
            fill?.Invoke(model);
            return Json("POST", "api/prpay22/irs940/?companyId=" + Id(company), model.ToString());
        }

        static decimal Amount(JToken token) => decimal.Parse((string)token, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture);

        // The 940's totals come from the year's payrolls, each employee's wages counting for FUTA
        // up to $7,000 (the rest goes on line 5), at 0.6%; the saved form keeps them.
        [Fact]
        public void Irs940_info_form_and_save_total_the_payrolls_up_to_the_7000_wage_base()
        {
            var company = CreateCompany("Colmado Brisa 940", digitsOnlyEin: true);
            var ana = Hire(company, "Ana");
            Pay(company, ana, new DateTime(2022, 1, 14), 5000m);
            Pay(company, ana, new DateTime(2022, 3, 11), 4000m);
            Pay(company, Hire(company, "Jose"), new DateTime(2022, 2, 11), 3000m);
            var info = Json("GET", "api/prpay22/irs940/info?companyId=" + Id(company));
            Assert.Equal(JTokenType.Null, info["Id"].Type);
            Assert.Equal(company["EIN"], info["CompanyInformation"]["EIN"]);
            // Its paid preparer was entered with no PINS registration.
            var preparer = Json("POST", "api/prpay22/preparer/", new JObject { ["FirstName"] = "Luis", ["LastName"] = "Brisa", ["CompleteName"] = "Luis Brisa",
                ["SSN"] = "584-12-3456", ["CompanyName"] = "Brisa Tax", ["PINS"] = null }.ToString());
            var saved = Save940(company, "Colmado Brisa 940", m => m["CompanyInformation"]["PreparerId"] = preparer["Id"]);
            Assert.StartsWith("irs940", (string)saved["Id"], StringComparison.OrdinalIgnoreCase);
            var form = saved["Form"];
            Assert.Equal(12000m, Amount(form["TotalPayments"]));
            Assert.Equal(2000m, Amount(form["PaymentsInExcessOf7000"]));
            Assert.Equal(10000m, Amount(form["TotalTaxableFUTAWages"]));
            Assert.Equal(60m, Amount(form["FUTATaxBeforeAdjustments"]));
            Assert.Equal(60m, Amount(form["BalanceDue"]));
            var again = Json("GET", "api/prpay22/irs940/info?companyId=" + Id(company));
            Assert.Equal((string)saved["Id"], (string)again["Id"]);
            Assert.Equal(10000m, Amount(again["Form"]["TotalTaxableFUTAWages"]));
            var pdf = Pdf("api/prpay22/irs940/pdfForm?forceDownload=false&languageid=1&id=" + Id(saved));
            Assert.True(pdf.Status == 200, Encoding.UTF8.GetString(pdf.Bytes));
            Assert.Contains("Luis Brisa", PdfText(pdf.Bytes));
        }

        // A multi-state employer with some wages excluded from state unemployment tax files the
        // 940 with its Schedule A (credit reductions) and the worksheet (additional credit): the
        // filled PDF merges the three, and the worksheet has its own route.
        [Fact]
        public void Irs940_filled_pdf_merges_the_schedule_a_and_the_worksheet()
        {
            var company = CreateCompany("Ferreteria Faro 940", digitsOnlyEin: true);
            Pay(company, Hire(company, "Luis"), new DateTime(2022, 1, 14), 7000m);
            var saved = Save940(company, "Ferreteria Faro 940", model =>
            {
                var form = model["Form"];
                form["WhereYouRequiredToPay"] = "MoreThanOneState";
                form["ScheduleA"] = JObject.Parse("{Items:[{State:'CA',Wages:'7000',Rate:'0.003',Reduction:'21'}],Total:'21'}");
                form["TotalScheduleA"] = "21";
                form["WagesExcludedFromStateUnempTax"] = "Some";
                form["Worksheet"] = JObject.Parse("{CreditForTimelyState:'100',StateUnemploymentTaxPayLate:'0',HasAdditionalCredit:false,AdditionalCredit:{Items:[{State:'NY',Rate:'0.010',Taxable:'7000'}]}}");
            });
            // 0.6% of $7,000, plus the worksheet's adjustment (5.4% less the state credits: 378 - 100 - 70), plus the credit reduction.
            Assert.Equal(208m, Amount(saved["Form"]["Worksheet"]["Adjustment"]));
            Assert.Equal(271m, Amount(saved["Form"]["TotalTaxAfterAdjustments"]));
            var pdf = Pdf("api/prpay22/irs940/pdfForm?forceDownload=false&languageid=1&id=" + Id(saved));
            Assert.True(pdf.Status == 200, Encoding.UTF8.GetString(pdf.Bytes));
            var text = PdfText(pdf.Bytes);
            Assert.Equal(3, new PdfReader(pdf.Bytes).NumberOfPages);
            Assert.Contains("Ferreteria Faro 940", text);
            Assert.Contains("SAMPLE", text);
            Assert.Contains("0.003", text);
            Assert.Contains("0.010", text);
            Assert.Contains("208.00", text);
            var worksheet = Pdf("api/prpay22/irs940/pdfWorksheet?forceDownload=false&companyId=" + Id(saved));
            Assert.True(worksheet.Status == 200, Encoding.UTF8.GetString(worksheet.Bytes));
            Assert.Contains("0.010", PdfText(worksheet.Bytes));
        }

        // The blank 940, Schedule A (English and Spanish) and worksheet carry the Demo watermark.
        [Fact]
        public void Irs940_blank_pdfs_carry_the_demo_watermark()
        {
            foreach (var blank in new[] { "pdf?languageid=1", "pdf?languageid=2", "pdfScheduleA?languageid=1", "pdfScheduleA?languageid=2", "pdfEmptyWorksheet?x=1" })
            {
                var pdf = Pdf("api/prpay22/irs940/" + blank + "&forceDownload=false");
                Assert.True(pdf.Status == 200, blank);
                Assert.Contains("SAMPLE", PdfText(pdf.Bytes));
            }
        }

        // Line 9 adds 5.4% of the taxable FUTA wages when all were excluded from state tax, line
        // 11 the Schedule A credit reduction; deposits beyond the total are an overpayment, short
        // of it a balance due; past $500 the quarterly liability (line 17) is asked for and must
        // match line 12, or the form is not printed.
        [Fact]
        public void Irs940_totals_add_the_excluded_wages_and_the_credit_reduction_and_line_17_must_match_line_12()
        {
            var company = CreateCompany("Panaderia Ola 940", digitsOnlyEin: true);
            var model = Json("GET", "api/prpay22/irs940/info?companyId=" + Id(company));
            var form = model["Form"];
            form["TotalPayments"] = "20000"; form["PaymentsInExcessOf7000"] = "13000";
            form["WagesExcludedFromStateUnempTax"] = "All"; form["TotalScheduleA"] = "30"; form["TaxDepositedForTheYear"] = "500";
            var totals = Call("POST", "api/prpay22/irs940/calculateTotals", model.ToString());
            Assert.Equal(203, totals.Status);
            var result = JObject.Parse(totals.Body);
            Assert.Equal(378m, Amount(result["AllWagesExcludedFromStateUnempTax"]));
            Assert.Equal(450m, Amount(result["TotalTaxAfterAdjustments"]));
            Assert.Equal(50m, Amount(result["Overpayment"]));
            Assert.Equal(0m, Amount(result["BalanceDue"]));
            Assert.False((bool)result["IsLine12UnMatchLine17"]);

            form["TaxDepositedForTheYear"] = "0"; form["TotalScheduleA"] = "100";
            result = JObject.Parse(Call("POST", "api/prpay22/irs940/calculateTotals", model.ToString()).Body);
            Assert.Equal(520m, Amount(result["BalanceDue"]));
            Assert.True((bool)result["IsLine12UnMatchLine17"]);

            // Two employees over the wage base with all wages excluded: $840, and no quarter liability yet.
            Pay(company, Hire(company, "Rosa"), new DateTime(2022, 2, 11), 9000m);
            Pay(company, Hire(company, "Juan"), new DateTime(2022, 2, 11), 7000m);
            var saved = Save940(company, "Panaderia Ola 940", m => m["Form"]["WagesExcludedFromStateUnempTax"] = "All");
            Assert.Equal(840m, Amount(saved["Form"]["TotalTaxAfterAdjustments"]));
            var pdf = Pdf("api/prpay22/irs940/pdfForm?forceDownload=false&languageid=1&id=" + Id(saved));
            Assert.Equal(400, pdf.Status);
            Assert.Contains("Line 12 must match with Line 17", Encoding.UTF8.GetString(pdf.Bytes));
        }

        // The 940 e-file is refused in Demo before any XML is built: the cloud receives nothing.
        [Fact]
        public void Irs940_efile_submit_is_refused_in_demo_and_nothing_reaches_the_cloud()
        {
            Assert.True(host.WaitForLog("Saving license blob for uninstaller", 60000), "the licence was not validated");
            var company = CreateCompany("Taller Norte 940", digitsOnlyEin: true);
            Pay(company, Hire(company, "Eva"), new DateTime(2022, 1, 14), 1000m);
            var saved = Save940(company, "Taller Norte 940");
            var response = Call("POST", "api/prpay22/irs940/efileSubmit", new JObject
            {
                ["_940PRId"] = saved["Id"], ["_940PRAmount"] = 6m, ["efilerCategory"] = "OnlineFiler",
                ["CompanyInformation"] = new JObject { ["EIN"] = company["EIN"], ["CompanyName"] = "Taller Norte 940" },
            }.ToString());
            Assert.Equal(400, response.Status);
            Assert.Contains("E-file is disable in DEMO mode", response.Body);
            Assert.DoesNotContain(Directory.GetFiles(host.CloudData, "*", SearchOption.AllDirectories), f => File.ReadAllText(f).Contains((string)company["EIN"]));
        }

        // A 940 filed on paper is marked submitted by hand; amending it starts a new 940 from it,
        // which once saved is recorded as the one amending the first.
        [Fact]
        public void Irs940_manual_submit_and_amend()
        {
            var company = CreateCompany("Colmado Isla 940", digitsOnlyEin: true);
            Pay(company, Hire(company, "Pablo"), new DateTime(2022, 4, 8), 2000m);
            var saved = Save940(company, "Colmado Isla 940");
            var submitted = Json("POST", "api/prpay22/irs940/manualSubmit?submit=true&id=" + Id(saved));
            Assert.True((bool)submitted["manuallySubmitted"]);
            Assert.Equal("NotSubmitted", (string)submitted["status"]);

            var amendment = Json("POST", "api/prpay22/irs940/amend", saved.ToString());
            Assert.Equal((string)saved["Id"], (string)amendment["Amends"]);
            Assert.True((bool)amendment["IsAmended"]);
            Assert.Equal(2000m, Amount(amendment["Form"]["TotalPayments"]));
            var amended = Json("POST", "api/prpay22/irs940/?companyId=" + Id(company), amendment.ToString());
            Assert.NotEqual((string)saved["Id"], (string)amended["Id"]);
            var original = Json("GET", "api/prpay22/irs940/infoWithId?companyId=" + Id(company) + "&id=" + Id(saved));
            Assert.True((bool)original["ManuallySubmitted"]);
            Assert.Equal((string)amended["Id"], (string)original["AmendedBy"]);
        }
    }
}
