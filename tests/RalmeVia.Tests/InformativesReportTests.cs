/*
 * Integration tests that drive the payroll module's informative-return routes over HTTP against
 * the shared ServerHost fixture. Each test builds its own company, contractors and payments
 * through the helpers, then reads, recalculates, saves and prints forms and reports. JSON goes
 * through Call and Json, and PDFs go through Download and PdfText. Companies get random EINs so
 * that tests sharing one server don't collide, and assertions check the amounts the server derives
 * from the posted payments.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using iTextSharp.text.pdf;
using Newtonsoft.Json.Linq;
using Xunit;

namespace RalmeVia.Tests
{
    // Informative reports (details, summaries, lists) and the 480.6B.1 and 480.30 forms of the
    // payroll module, called over HTTP on a company, contractors and payments the tests create.
    public class InformativesReportTests : IClassFixture<ServerHost>
    {
        readonly ServerHost host;

        public InformativesReportTests(ServerHost host)
        {
            this.host = host;
            // xUnit makes a new instance for each test, so this check that the application route
            // answers 200 runs before every test.
            Assert.Equal(200, Call("GET", "api/prpay22/application/").Status);
        }

        (int Status, string Body) Call(string method, string path, string json = null) => Programs.Http(method, host.BaseUrl + path, method == "GET" ? null : json ?? "{}");

        /// <summary>
        /// Fails the test with the method, path, status and body unless the status is 200, so
        /// callers only see successful answers; an empty body yields null rather than a parse
        /// error.
        /// </summary>
        JToken Json(string method, string path, string json = null)
        {
            var response = Call(method, path, json);
            Assert.True(response.Status == 200, $"{method} {path}: {response.Status} {response.Body}");
            return response.Body.Length == 0 ? null : JToken.Parse(response.Body);
        }

        /// <summary>
        /// Seeded from a fresh GUID's hash so that generators created in quick succession don't
        /// share a seed and repeat the same EIN or SSN.
        /// </summary>
        static Random Rnd() => new Random(Guid.NewGuid().GetHashCode());

        // A company with its returns' information: name, address and an authorized representative.
        string CreateCompany(string name, bool representative = true)
        {
            // The EIN is "66-" plus a random number from 1000000 to 9999998, so two companies on
            // the same server are unlikely to clash.
            var id = (string)Json("POST", "api/prpay22/company/", new JObject { ["Name"] = name, ["EIN"] = "66-" + Rnd().Next(1000000, 9999999), ["Phone"] = "7875551234" }.ToString())["Id"];
            // The contact is created before the returns information because that information
            // refers to the contact's Id as the authorized representative.
            var contact = Json("POST", "api/prpay22/company/contact" + Q(id), @"{""FirstName"":""Marta"",""LastName"":""Colon"",""Title"":""Presidenta""}");
            var returns = new JObject { ["CompanyName"] = name, ["AuthorizedRepresentativeId"] = representative ? contact["Id"] : null, ["Address"] = new JObject { ["Street"] = "Calle Sol 5", ["City"] = "Ponce", ["Zip"] = "00730" } };
            Json("POST", "api/prpay22/company/informatives/companyInfo" + Q(id), new JObject { ["AnnualInformation"] = new JObject { ["InformativeReturns"] = returns } }.ToString());
            return id;
        }

        /// <summary>
        /// Escaped because company ids contain '/', which the route segments built elsewhere strip
        /// by taking only the last part.
        /// </summary>
        static string Q(string companyId) => "?companyId=" + Uri.EscapeDataString(companyId);

        /// <summary>
        /// Builds an SSN such as "512-34-5678": "5" plus two random digits, two more, then four;
        /// the contractor's first name is always Ana, which the reports later show as "Ana Rivera".
        /// </summary>
        string CreateContractor(string companyId, string lastName) =>
            (string)Json("POST", "api/prpay22/contractor/", new JObject { ["CompanyId"] = companyId, ["FirstName"] = "Ana", ["LastName"] = lastName, ["SSN"] = "5" + Rnd().Next(10, 99) + "-" + Rnd().Next(10, 99) + "-" + Rnd().Next(1000, 9999) }.ToString())["Id"];

        // A payment of the given form, made as the client does: the new-payment route gives the
        // empty form, the test fills its amounts and posts it back.
        void CreatePayment(string contractorId, string form, string payDate, Action<JObject> fill)
        {
            // Data is the JObject of the new payment, and Informative is nested inside it, so the
            // fill callback edits the payment that is posted back.
            var payment = (JObject)Json("GET", "api/prpay22/payment/new/" + form + "?contractorId=" + contractorId)["Data"];
            payment["PayDate"] = payDate;
            fill((JObject)payment["Informative"]);
            Json("POST", "api/prpay22/payment/?contractorId=" + contractorId, payment.ToString());
        }

        /// <summary>
        /// Puts the whole payment on one line, so each total equals that line; for example,
        /// Paid("Rents", 2000m, 200m) sets Rents and Total to 2000 paid and 200 withheld.
        /// </summary>
        static Action<JObject> Paid(string line, decimal paid, decimal withheld) => i =>
        {
            i["AmountPaid"][line] = paid;
            i["AmountPaid"]["Total"] = paid;
            i["AmountWithheld"][line] = withheld;
            i["AmountWithheld"]["Total"] = withheld;
        };

        byte[] Download(string path)
        {
            using (var client = new WebClient())
            {
                // An error status with a response is rethrown with the server's body as the
                // message so that a failing test shows it; a WebException without a response
                // propagates unchanged.
                try { return client.DownloadData(host.BaseUrl + path); }
                catch (WebException e) when (e.Response != null)
                {
                    throw new Exception(new StreamReader(e.Response.GetResponseStream()).ReadToEnd(), e);
                }
            }
        }

        // The text a PDF draws: its decoded content streams (the flattened fields land there).
        static string PdfText(byte[] pdf)
        {
            // Checks the "%PDF" header first, so a JSON error page fails here instead of in the
            // parser.
            Assert.StartsWith("%PDF", Encoding.ASCII.GetString(pdf, 0, 4));
            var reader = new PdfReader(pdf);
            var text = new StringBuilder();
            // Walks every object number from 1 to XrefSize - 1 and keeps any stream object, so
            // text may match in any stream, not only page content.
            for (var i = 1; i < reader.XrefSize; i++)
                if (reader.GetPdfObject(i) is PrStream stream)
                    text.Append(Encoding.GetEncoding("ISO-8859-1").GetString(PdfReader.GetStreamBytes(stream)));
            return text.ToString();
        }

        [Fact]
        public void The_480_6B1_is_built_from_the_payments_saved_and_printed()
        {
            var companyId = CreateCompany("Informativa B1");
            var contractorId = CreateContractor(companyId, "Judicial");
            CreatePayment(contractorId, "I480_6AB", "2022-03-10", Paid("PaymentsJudicial", 1000m, 100m));
            CreatePayment(contractorId, "I480_6AB", "2022-08-10", Paid("PaymentsJudicial", 500m, 50m));
            // The route takes only the last '/' segment of the company id.
            var api = "api/prpay22/company/" + companyId.Split('/').Last() + "/i4806b1/";

            // With no form stored, the new one carries the year's payments.
            var form = (JObject)Json("GET", api);
            // A null Id shows the form was built from the payments, not read from storage.
            Assert.Null((string)form["Id"]);
            // The two judicial payments add up: 1000 + 500 = 1500 paid, and 100 + 50 = 150
            // withheld.
            Assert.Equal(1500m, (decimal)form["Part1"]["PaymentsJudicial"]["AmountPaid"]);
            Assert.Equal(150m, (decimal)form["Part1"]["Total"]["TaxWithheld"]);
            // Part 2 splits by the payment's month: the March payment gives 1000 paid, and the
            // August one gives 50 withheld.
            Assert.Equal(1000m, (decimal)form["Part2"]["March"]["AmountPaid"]);
            Assert.Equal(50m, (decimal)form["Part2"]["August"]["TaxWithheld"]);

            // After saving, the stored total becomes 1500 + 250 = 1750, which shows the server
            // recomputes totals on save.
            form["Part1"]["OtherPayments"]["AmountPaid"] = 250m;
            var saved = Json("POST", api, form.ToString());
            var id = (string)saved["Id"];
            Assert.NotNull(id);
            var stored = Json("GET", api);
            Assert.Equal(id, (string)stored["Id"]);
            Assert.Equal(1750m, (decimal)stored["Part1"]["Total"]["AmountPaid"]);

            var text = PdfText(Download(api + "pdfForm/" + id + "?forceDownload=true"));
            // The 480.6B.1 PDF prints amounts with thousands separators and two decimals.
            Assert.Contains("1,750.00", text);
            Assert.Contains("Informativa B1", text);
            // Importing the detail into the stored form rebuilds its Part 1 from the payments.
            saved["Part1"]["PaymentsJudicial"]["AmountPaid"] = 7m;
            // The 7 put on the line is overwritten by the 1500 from the payments.
            Assert.Equal(1500m, (decimal)Json("POST", api + "importdetail/part1/", saved.ToString())["Part1"]["PaymentsJudicial"]["AmountPaid"]);
        }

        [Fact]
        public void The_480_30_is_built_from_the_payments_recalculated_saved_and_printed()
        {
            var companyId = CreateCompany("Informativa Treinta");
            var contractorId = CreateContractor(companyId, "Extranjero");
            CreatePayment(contractorId, "I480_6C", "2022-05-10", Paid("Rents", 2000m, 200m));
            CreatePayment(contractorId, "I480_6C", "2022-06-10", Paid("Interest", 1000m, 100m));
            var api = "api/prpay22/company/" + companyId.Split('/').Last() + "/i480_30/";

            var form = (JObject)Json("GET", api);
            Assert.Equal(2000m, (decimal)form["Part1"]["Rents"]["AmountPaid"]);
            // Rents withheld 200 plus Interest withheld 100 gives a total of 300; June holds only
            // the interest payment's 100.
            Assert.Equal(300m, (decimal)form["Part1"]["Total"]["TaxWithheld"]);
            Assert.Equal(100m, (decimal)form["Part2"]["June"]["TaxWithheld"]);

            // The totals follow an edited line without anything being stored.
            form["Part1"]["Royalties"]["AmountPaid"] = 500m;
            // 2000 rents + 1000 interest + 500 royalties = 3500; the GET that follows still has no
            // Id, which proves calculate stores nothing.
            Assert.Equal(3500m, (decimal)Json("POST", api + "calculate", form.ToString())["Part1"]["Total"]["AmountPaid"]);
            Assert.Null((string)Json("GET", api)["Id"]);

            var id = (string)Json("POST", api, form.ToString())["Id"];
            Assert.Equal(id, (string)Json("GET", api)["Id"]);
            var text = PdfText(Download(api + "pdfForm/" + id + "?forceDownload=true"));
            // This form's PDF prints the total unformatted, unlike the 480.6B.1's "1,750.00".
            Assert.Contains("3500", text);
            Assert.Contains("Informativa Treinta", text);
            var stored = Json("GET", api);
            stored["Part2"]["June"]["TaxWithheld"] = 7m;
            // Importing Part 2 replaces the edited 7 with the 100 withheld in June.
            Assert.Equal(100m, (decimal)Json("POST", api + "importdetail/part2/", stored.ToString())["Part2"]["June"]["TaxWithheld"]);
            // A company with no authorized representative still gets its form.
            var bare = CreateCompany("Treinta Sin Representante", representative: false);
            // Id 0 asks for the PDF of a form that was never saved, for a company whose returns
            // information has a null representative.
            Assert.Contains("Treinta Sin Representante", PdfText(Download("api/prpay22/company/" + bare.Split('/').Last() + "/i480_30/pdfForm/0?forceDownload=true")));
        }


        [Fact]
        public void The_480_6B1_counts_only_this_years_withheld_payments_and_its_credits_and_dividends_follow_the_form()
        {
            var companyId = CreateCompany("Informativa Reglas");
            var contractorId = CreateContractor(companyId, "Reglas");
            CreatePayment(contractorId, "I480_6AB", "2022-04-10", Paid("PaymentsJudicial", 1000m, 100m));
            // Of the three payments only April's counts: May's has nothing withheld and the third
            // is from 2021, so Part 1 shows 1000 and May shows 0.
            CreatePayment(contractorId, "I480_6AB", "2022-05-10", Paid("PaymentsJudicial", 700m, 0m));
            CreatePayment(contractorId, "I480_6AB", "2021-05-10", Paid("PaymentsJudicial", 900m, 90m));
            var api = "api/prpay22/company/" + companyId.Split('/').Last() + "/i4806b1/";

            var form = (JObject)Json("GET", api);
            Assert.Equal(1000m, (decimal)form["Part1"]["PaymentsJudicial"]["AmountPaid"]);
            Assert.Equal(0m, (decimal)form["Part2"]["May"]["AmountPaid"]);

            // A form the client holds keeps its dividend withholding, which the dividend totals
            // take off the months' withholding, down to zero at most.
            // (The 480.6B.1's calculations answer 203.)
            JToken Calculate(string route) { var r = Call("POST", api + route, form.ToString()); Assert.Equal(203, r.Status); return JToken.Parse(r.Body); }
            // The months' withholding is the 100 from April, so a dividend withholding of 40
            // leaves 60.
            form["Part2"]["Dividends106213"]["TaxWithheld"] = 40m;
            Assert.Equal(60m, (decimal)Calculate("calculate/part2")["Part2"]["DividendsTotals"]["TaxWithheld"]);
            // With 400 the difference would be negative, and the total is clamped at 0.
            form["Part2"]["Dividends106213"]["TaxWithheld"] = 400m;
            Assert.Equal(0m, (decimal)Calculate("calculate")["Part2"]["DividendsTotals"]["TaxWithheld"]);

            form["Part1"]["PaymentsJudicial"]["CreditFromPreviousYear"] = 25m;
            // Clearing credits zeroes the 25 just set on the line.
            Assert.Equal(0m, (decimal)Json("POST", api + "clearcredits", form.ToString())["Part1"]["PaymentsJudicial"]["CreditFromPreviousYear"]);

            // A stored form is saved again in place.
            var stored = (JObject)Json("POST", api, form.ToString());
            stored["Part1"]["OtherPayments"]["AmountPaid"] = 80m;
            // The PUT targets the last segment of the stored Id; the GET that follows returning 80
            // shows the same record was updated.
            Json("PUT", api + ((string)stored["Id"]).Split('/').Last(), stored.ToString());
            Assert.Equal(80m, (decimal)Json("GET", api)["Part1"]["OtherPayments"]["AmountPaid"]);

            // An unknown company gets 400 with this exact JSON body, from both the 480.6B.1 and
            // the 480.30 routes.
            Assert.Equal((400, @"{""Error"":""Company does not exist!"",""Exception"":null}"), Call("GET", "api/prpay22/company/999999/i4806b1/"));
            Assert.Equal((400, @"{""Error"":""Company does not exist!"",""Exception"":null}"), Call("GET", "api/prpay22/company/999999/i480_30/"));
        }

        /// <summary>
        /// Base route of the report downloads; detail, list and summary follow it.
        /// </summary>
        const string Print = "api/prpay22/company/informatives/print/";

        // A company with one contractor paid rent twice in the year, its 480.6A made and numbered.
        string CompanyWith4806A(string name)
        {
            var companyId = CreateCompany(name);
            var contractorId = CreateContractor(companyId, "Rivera");
            // Only AmountPaid is set, so these 480.6A payments carry no withholding; their rents
            // add up to 1200 + 800 = 2000.
            CreatePayment(contractorId, "I480_6A", "2022-03-15", i => { i["AmountPaid"]["Rents"] = 1200m; i["AmountPaid"]["Total"] = 1200m; });
            CreatePayment(contractorId, "I480_6A", "2022-07-15", i => { i["AmountPaid"]["Rents"] = 800m; i["AmountPaid"]["Total"] = 800m; });
            // The query flags go to createForms, which makes the company's 480.6A forms from the
            // payments.
            Json("POST", "api/prpay22/company/informatives/createForms" + Q(companyId) + "&Form=I480_6A&CreateI480SPLessThan500=false&AllowMoreThan1500InA=true");
            var ranges = @"{""FormType"":""I4806A"",""SerialNumbers"":[{""Start"":500,""End"":509}]}";
            // The same manual range 500–509 is first posted and then assigned, in that order, so
            // the form gets control number 500.
            Json("POST", "api/prpay22/company/informatives/controlNumbers/" + Q(companyId) + "&controlNumbersType=Manual", ranges);
            Json("POST", "api/prpay22/company/informatives/controlNumbers/assign" + Q(companyId) + "&controlNumbersType=Manual", ranges);
            return companyId;
        }

        [Fact]
        public void Reports_give_the_details_the_list_and_the_480_5_summary_of_a_form()
        {
            var companyId = CompanyWith4806A("Reportes Sol");
            var query = Q(companyId) + "&forceDownload=true";

            var detail = PdfText(Download(Print + "detail/I4806A" + query));
            Assert.Contains("Ana Rivera", detail);
            Assert.Contains("2000", detail);
            Assert.Contains("Original", detail);

            var list = PdfText(Download(Print + "list" + query + "&Report=I480_6A_List"));
            Assert.Contains("480.6A", list);
            Assert.Contains("Ana Rivera", list);
            // "500" is the control number assigned by CompanyWith4806A.
            Assert.Contains("500", list);

            var summary = PdfText(Download(Print + "summary/I4805" + query + "&Report=I480_5_I480_6A"));
            // The summary shows the 2000 rent total with separators and two decimals.
            Assert.Contains("2,000.00", summary);
            Assert.Contains("Reportes Sol", summary);

            // A filed form toggled deleted adds its e-file delete document, which the details list.
            var informatives = "api/prpay22/company/informatives/";
            // Single fails the test unless exactly one 480.6A is listed on the first page of
            // twenty.
            var id = (string)((JArray)Json("PUT", informatives + "getList/I480_6A" + Q(companyId), "{\"currentPage\":1,\"pageSize\":20}")["Collection"]).Single()["Id"];
            var form = Json("POST", informatives + "get" + Q(companyId) + "&id=" + Uri.EscapeDataString(id) + "&form=I480_6A")["Informative"];
            // A confirmation number marks the form as filed before it is saved and then toggled
            // deleted.
            form["EFileConfirmationNumber"] = "CN-4001";
            Json("POST", informatives + "saveI480" + Q(companyId) + "&form=I480_6A&saveAddressChange=true", form.ToString());
            Json("POST", informatives + "toggleDeleteSelected" + Q(companyId), new JObject { ["FormType"] = "I480_6A", ["Ids"] = new JArray(id) }.ToString());
            Assert.Contains("EFileDelete", PdfText(Download(Print + "detail/I4806A" + query)));
        }

        [Fact]
        public void The_480_5_summary_counts_only_numbered_forms_and_a_deleted_form_leaves_the_reports()
        {
            var companyId = CreateCompany("Reportes Luna");
            var contractorId = CreateContractor(companyId, "Quintana");
            CreatePayment(contractorId, "I480_6A", "2022-05-15", i => { i["AmountPaid"]["Rents"] = 300m; i["AmountPaid"]["Total"] = 300m; });
            Json("POST", "api/prpay22/company/informatives/createForms" + Q(companyId) + "&Form=I480_6A&CreateI480SPLessThan500=false&AllowMoreThan1500InA=true");
            var query = Q(companyId) + "&forceDownload=true";

            // Not numbered yet: nothing to summarize (the test server speaks Spanish).
            var summary = Call("GET", Print + "summary/I4805" + query + "&Report=I480_5_I480_6A");
            Assert.Equal(200, summary.Status);
            Assert.Contains("No se encontraron informativas.", summary.Body);

            var id = (string)((JArray)Json("PUT", "api/prpay22/company/informatives/getList/I480_6A" + Q(companyId), "{\"currentPage\":1,\"pageSize\":20}")["Collection"]).Single()["Id"];
            // Deleting the only form empties what the detail and list reports can show.
            Json("POST", "api/prpay22/company/informatives/delete" + Q(companyId), new JObject { ["FormType"] = "I480_6A", ["Ids"] = new JArray(id) }.ToString());
            // A repeated delete of the same id finds nothing left and still answers OK.
            Assert.Equal(200, Call("POST", "api/prpay22/company/informatives/delete" + Q(companyId), new JObject { ["FormType"] = "I480_6A", ["Ids"] = new JArray(id) }.ToString()).Status);
            // In PDF text, parentheses are escaped with a backslash, so this matches a dataset
            // count of 0.
            Assert.Contains("i480DataSet \\(0\\)", PdfText(Download(Print + "detail/I4806A" + query)));
            Assert.DoesNotContain("Quintana", PdfText(Download(Print + "list" + query + "&Report=I480_6A_List")));
        }
    }
}
