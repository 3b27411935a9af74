/*
 * Integration tests that drive the payroll module's informative-return routes over HTTP against
 * one server shared through the class fixture. Each test builds its own company, contractors and
 * payments through the module's routes. It then runs the form-creation route so the payments
 * become forms, and exercises listing, editing, amendments, control-number ranges, printing,
 * summaries and e-file generation on those forms. Json asserts a 200 and parses the body, while
 * Call returns the raw status and body for tests that expect a refusal. The refusal tests show
 * that print and filing want numbered forms and saved returns info, which is why the helpers run
 * in that order.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using iTextSharp.text.pdf;
using Newtonsoft.Json.Linq;
using Xunit;

namespace RalmeVia.Tests
{
    // Informative returns (480.x) of the payroll module, called over HTTP under
    // /api/prpay22/company/informatives on a company, contractors and payments the tests create.
    public class InformativesTests : IClassFixture<ServerHost>
    {
        /// <summary>
        /// The server from the class fixture. xUnit hands the same instance to every test of the
        /// class, so stored data outlives each test, and every test creates a fresh company to keep
        /// its data apart.
        /// </summary>
        readonly ServerHost host;

        public InformativesTests(ServerHost host)
        {
            this.host = host;
            // xUnit builds a new instance of the class for each test, so this check runs before
            // every test and fails it early when the application route does not answer 200.
            Assert.Equal(200, Call("GET", "api/prpay22/application/").Status);
        }

        (int Status, string Body) Call(string method, string path, string json = null) => Programs.Http(method, host.BaseUrl + path, method == "GET" ? null : json ?? "{}");

        JToken Json(string method, string path, string json = null)
        {
            // Call sends GET requests with no body and sends "{}" for other methods when no JSON
            // is given.
            var response = Call(method, path, json);
            // The message carries the method, path, status and body, so a failed call shows the
            // server's error text.
            Assert.True(response.Status == 200, $"{method} {path}: {response.Status} {response.Body}");
            // An empty body yields null, so routes that return nothing, such as delete or
            // companyInfo, are called only for the status check.
            return response.Body.Length == 0 ? null : JToken.Parse(response.Body);
        }

        /// <summary>
        /// Each call seeds a new Random from the hash of a fresh Guid, so instances made in quick
        /// succession do not share a seed.
        /// </summary>
        static Random Rnd() => new Random(Guid.NewGuid().GetHashCode());

        /// <summary>
        /// Next's upper bound is exclusive, so the number has seven digits from 1000000 to 9999998,
        /// giving an EIN such as "66-1234567" that differs between companies.
        /// </summary>
        static string NewEin() => "66-" + Rnd().Next(1000000, 9999999);

        /// <summary>
        /// With parts 12, 34 and 5678 this gives "512-34-5678": a leading 5, two digits from 10 to
        /// 98, two more from 10 to 98, and four from 1000 to 9998.
        /// </summary>
        static string NewSsn() => "5" + Rnd().Next(10, 99) + "-" + Rnd().Next(10, 99) + "-" + Rnd().Next(1000, 9999);

        /// <summary>
        /// A new object on every call, so the postal and physical addresses of one body are
        /// separate tokens, and a caller may change one (as the preparer's zip is changed) without
        /// touching the others.
        /// </summary>
        static JObject PostalAddress() => new JObject { ["Street"] = "Calle Luna 10", ["Urbanization"] = "Urb Sol", ["City"] = "San Juan", ["State"] = "PR", ["Zip"] = "00901" };

        string CreateCompany(string name)
        {
            // The EIN is random so each company the tests create is distinct; the route's response
            // gives the new company's Id.
            return (string)Json("POST", "api/prpay22/company/", new JObject { ["Name"] = name, ["EIN"] = NewEin(), ["Phone"] = "7875551234", ["PostalAddress"] = PostalAddress(), ["PhysicalAddress"] = PostalAddress() }.ToString())["Id"];
        }

        string CreateContractor(string companyId, string firstName, string lastName, string ssn = null, string middleName = null, string secondLastName = null)
        {
            // A null ssn is replaced with a random one, while null middle and second last names
            // are sent as JSON nulls. The contractor is always of the Individual type.
            return (string)Json("POST", "api/prpay22/contractor/", new JObject { ["CompanyId"] = companyId, ["ContractorTypeId"] = "Individual", ["FirstName"] = firstName, ["MiddleName"] = middleName, ["LastName"] = lastName, ["SecondLastName"] = secondLastName, ["SSN"] = ssn ?? NewSsn(), ["PostalAddress"] = PostalAddress() }.ToString())["Id"];
        }

        // A payment of the given form, made as the client does: the new-payment route gives the
        // empty form, the test fills the paid amounts and posts it back.
        void CreatePayment(string contractorId, string form, string payDate, Action<JObject> fill)
        {
            // The route's Data holds a payment of the requested form with an empty Informative
            // part, which the caller's fill action sets amounts on.
            var payment = (JObject)Json("GET", "api/prpay22/payment/new/" + form + "?contractorId=" + contractorId)["Data"];
            // The pay date decides where the payment falls in the year whose forms are built from
            // it.
            payment["PayDate"] = payDate;
            fill((JObject)payment["Informative"]);
            // The filled payment goes back whole, so every field the new-payment route returned is
            // kept.
            Json("POST", "api/prpay22/payment/?contractorId=" + contractorId, payment.ToString());
        }

        /// <summary>
        /// Company ids can hold slashes, and escaping turns "companies/vm/999999" into
        /// "companies%2Fvm%2F999999", which keeps the id in one query value.
        /// </summary>
        static string Q(string companyId) => "?companyId=" + Uri.EscapeDataString(companyId);

        /// <summary>
        /// Every informative-return route lies under this prefix.
        /// </summary>
        const string Base = "api/prpay22/company/informatives/";

        /// <summary>
        /// The booleans are appended as "True" or "False". More than 1500 in a 480.6A is always
        /// allowed here, and the 480.6SP flag asks for forms whose totals are 500 or less as well.
        /// </summary>
        void CreateForms(string companyId, string form, bool lessThan500 = false)
        {
            // Only the status is checked, so a successful response body is never parsed.
            Assert.Equal(200, Call("POST", Base + "createForms" + Q(companyId) + "&Form=" + form + "&CreateI480SPLessThan500=" + lessThan500 + "&AllowMoreThan1500InA=true").Status);
        }

        /// <summary>
        /// Only the first page of 20 is read, which covers the one or two forms each test makes.
        /// The route takes PUT because the paging comes in the body.
        /// </summary>
        JArray List(string companyId, string form) => (JArray)Json("PUT", Base + "getList/" + form + Q(companyId), "{\"currentPage\":1,\"pageSize\":20}")["Collection"];

        // The module's documents of one collection, read through the server's backup route.
        JToken[] Documents(string collection)
        {
            // The backup route returns a gzip-compressed JSON dump of the PRPay22 store, which is
            // decompressed and read in full. The call blocks on Result.
            using (var client = new System.Net.Http.HttpClient())
            using (var backup = new System.IO.Compression.GZipStream(client.GetStreamAsync(host.BaseUrl + "api/app/backup/PRPay22").Result, System.IO.Compression.CompressionMode.Decompress))
            using (var reader = new System.IO.StreamReader(backup))
            {
                // Each document carries the entity name of its collection in its "@metadata". The
                // dump holds every company's documents, so callers also filter by CompanyId.
                return JObject.Parse(reader.ReadToEnd())["Docs"].Where(d => (string)d["@metadata"]["Raven-Entity-Name"] == collection).ToArray();
            }
        }

        /// <summary>
        /// The form type goes with the id so the server knows which form collection to read; only
        /// the response's Informative part is returned.
        /// </summary>
        JToken Get(string companyId, string id, string form) => Json("POST", Base + "get" + Q(companyId) + "&id=" + Uri.EscapeDataString(id) + "&form=" + form)["Informative"];

        /// <summary>
        /// saveAddressChange is sent as "True" or "False". With it the tests store a filed form in
        /// place; without it, saving a filed form adds an amendment, as the amendment test shows.
        /// </summary>
        JToken Save(string companyId, JToken informative, string form, bool saveAddressChange = false) =>
            Json("POST", Base + "saveI480" + Q(companyId) + "&form=" + form + "&saveAddressChange=" + saveAddressChange, informative.ToString())["Informative"];

        /// <summary>
        /// The body that the delete, toggle and selected-preview routes take: a form type and the
        /// ids it acts on.
        /// </summary>
        string Ids(string form, params string[] ids) => new JObject { ["FormType"] = form, ["Ids"] = new JArray(ids) }.ToString();

        // A company with one contractor paid rent twice in the year, and its 480.6A made.
        (string CompanyId, string Id) CompanyWith4806A(string lastName)
        {
            // The last name also goes into the company name, so companies made by different tests
            // are told apart.
            var companyId = CreateCompany("Informativas " + lastName);
            var contractorId = CreateContractor(companyId, "Ana", lastName);
            // Both payments are rents. Together they give the form's Rents of 2000 (1200 + 800),
            // which later tests check.
            CreatePayment(contractorId, "I480_6A", "2022-03-15", i => { i["AmountPaid"]["Rents"] = 1200m; i["AmountPaid"]["Total"] = 1200m; });
            CreatePayment(contractorId, "I480_6A", "2022-07-15", i => { i["AmountPaid"]["Rents"] = 800m; i["AmountPaid"]["Total"] = 800m; });
            CreateForms(companyId, "I480_6A");
            // Assert.Single requires the creation route to have made exactly one form for the one
            // contractor.
            return (companyId, (string)Assert.Single(List(companyId, "I480_6A"))["Id"]);
        }

        [Fact]
        public void Forms_created_from_contractor_payments_are_listed_read_saved_and_deleted()
        {
            // The form's Rents of 2000 is the sum of the two rent payments, and each payment's id
            // is kept in PaymentId.
            var (companyId, id) = CompanyWith4806A("Rivera");

            var form = Get(companyId, id, "I480_6A");
            Assert.Equal(2000m, (decimal)form["Data"]["AmountPaid"]["Rents"]);
            Assert.Equal("Ana", (string)form["Contractor"]["FirstName"]);
            Assert.Equal(2, form["PaymentId"].Count());

            // The read form is edited and sent back whole. No confirmation number is set, so the
            // save stores it in place with no amendment.
            form["Data"]["AmountPaid"]["Rents"] = 2500m;
            Save(companyId, form, "I480_6A");
            Assert.Equal(2500m, (decimal)Get(companyId, id, "I480_6A")["Data"]["AmountPaid"]["Rents"]);

            // Delete takes the Ids body, and afterwards the company's list for the type is empty.
            Json("POST", Base + "delete" + Q(companyId), Ids("I480_6A", id));
            Assert.Empty(List(companyId, "I480_6A"));
        }

        [Fact]
        public void Navigation_opens_the_first_form_of_the_page_and_recreate_rebuilds_it_from_the_payments()
        {
            var (companyId, id) = CompanyWith4806A("Ortiz");
            // The contractor id is read from the stored form, since recreating a form needs it.
            var contractorId = (string)Get(companyId, id, "I480_6A")["ContractorId"];

            // With a page size of 1, the first page's data is the company's only 480.6A, and total
            // counts every form of the type.
            var nav = Json("PUT", Base + "nav/I480_6A" + Q(companyId) + "&filterAmended=false", "{\"currentPage\":1,\"pageSize\":1}");
            Assert.Equal(id, (string)nav["data"]["Id"]);
            Assert.Equal(1, (int)nav["total"]);
            // Past the last page only the counts come back.
            var past = Json("PUT", Base + "nav/I480_6A" + Q(companyId) + "&filterAmended=false", "{\"currentPage\":2,\"pageSize\":1}");
            Assert.Null(past["data"]);
            Assert.Equal(1, (int)past["total"]);

            // A payment added later is in the rebuilt form, which keeps the form's id; the stored
            // form is left as it was.
            CreatePayment(contractorId, "I480_6A", "2022-11-30", i => { i["AmountPaid"]["Royalties"] = 300m; i["AmountPaid"]["Total"] = 300m; });
            // The body names the form to rebuild, its type and its contractor. The rebuilt form is
            // returned in the response's Informative.
            var rebuilt = Json("POST", Base + "recreateForms" + Q(companyId), new JObject { ["Id"] = id, ["InformativeType"] = "I480_6A", ["ContractorId"] = contractorId }.ToString())["Informative"];
            Assert.Equal(id, (string)rebuilt["Id"]);
            Assert.Equal(2000m, (decimal)rebuilt["Data"]["AmountPaid"]["Rents"]);
            Assert.Equal(300m, (decimal)rebuilt["Data"]["AmountPaid"]["Royalties"]);
            // Three payment ids: the two rents payments and the royalties one.
            Assert.Equal(3, rebuilt["PaymentId"].Count());
            // The stored form still has no royalties, so recreate returned the rebuilt form
            // without storing it.
            Assert.Equal(0m, (decimal)Get(companyId, id, "I480_6A")["Data"]["AmountPaid"]["Royalties"]);
        }

        [Fact]
        public void A_filed_form_is_amended_on_edit_and_toggling_it_deleted_adds_a_delete_record()
        {
            var (companyId, id) = CompanyWith4806A("Santiago");
            var form = Get(companyId, id, "I480_6A");

            // Saving with the address-change flag stores in place, confirmation number included.
            form["EFileConfirmationNumber"] = "CN-1001";
            Save(companyId, form, "I480_6A", saveAddressChange: true);

            // An edit of a filed form leaves it as it was and adds an amendment pointing back to it.
            form["Data"]["AmountPaid"]["Rents"] = 2100m;
            // The same form object still holds the confirmation number, so this save counts as an
            // edit of a filed form and returns the new amendment.
            var amendment = Save(companyId, form, "I480_6A");
            Assert.Equal(id, (string)amendment["Amends"]);
            Assert.Equal(2000m, (decimal)Get(companyId, id, "I480_6A")["Data"]["AmountPaid"]["Rents"]);
            // Amendments are listed under their own type name, the form's type with "Amended"
            // appended.
            var amended = Assert.Single(List(companyId, "I480_6AAmended"));
            Assert.Equal(2100m, (decimal)Get(companyId, (string)amended["Id"], "I480_6A")["Data"]["AmountPaid"]["Rents"]);

            // Toggling a filed form does not change it. It adds a separate document to the form's
            // collection, found in the backup by company and by the EFileDelete type.
            Json("POST", Base + "toggleDeleteSelected" + Q(companyId), Ids("I480_6A", id));
            var deletion = Assert.Single(Documents("Informative4806As"), d => (string)d["CompanyId"] == companyId && (string)d["DocumentType"] == "EFileDelete");
            Assert.True((bool)deletion["ManuallyDeleted"]);
            // The delete record is stored with an empty confirmation number of its own, apart from
            // the filed form's number.
            Assert.Equal("", (string)deletion["EFileConfirmationNumber"]);

            // A form never filed is not toggled.
            var before = Documents("Informative4806As").Length;
            Json("POST", Base + "toggleDeleteSelected" + Q(companyId), Ids("I480_6A", (string)amended["Id"]));
            Assert.Equal(before, Documents("Informative4806As").Length);
            // An id that names no form is passed over.
            Json("POST", Base + "toggleDeleteSelected" + Q(companyId), Ids("I480_6A", "Informative4806As/0", id));
            Assert.Equal(before + 1, Documents("Informative4806As").Length);

            // With the filed form since deleted, the amendment still opens with its history.
            Json("POST", Base + "delete" + Q(companyId), Ids("I480_6A", id));
            Assert.Equal(2100m, (decimal)Get(companyId, (string)amended["Id"], "I480_6A")["Data"]["AmountPaid"]["Rents"]);
        }

        [Fact]
        public void A_480_6SP_is_made_for_totals_over_500_unless_smaller_ones_are_asked_for()
        {
            var companyId = CreateCompany("Informativas Servicios");
            // This contractor is paid exactly 500, which is not over 500, so by default it gets no
            // form.
            var small = CreateContractor(companyId, "Luis", "Acosta");
            var large = CreateContractor(companyId, "Rosa", "Beltran");
            // Neither payment sets a Total, so the 900 the form reports later is added up from its
            // lines.
            CreatePayment(small, "I480_6SP", "2022-04-01", i => i["AmountPaid"]["PaymentsServicesIndividualsNotWithholding"] = 500m);
            CreatePayment(large, "I480_6SP", "2022-04-01", i => i["AmountPaid"]["PaymentsServicesIndividualsWithholding"] = 900m);

            CreateForms(companyId, "I480_6SP");
            // Only the contractor paid 900 gets a form, and Assert.Single checks that just one was
            // made.
            var form = Get(companyId, (string)Assert.Single(List(companyId, "I480_6SP"))["Id"], "I480_6SP");
            Assert.Equal("Beltran", (string)form["Contractor"]["LastName"]);
            Assert.Equal(900m, (decimal)form["Data"]["AmountPaid"]["Total"]);
            // Over 500 for services with nothing withheld.
            Assert.True((bool)form["CreatedWithAllowMoreThan500Option"]);

            // Creating again replaces the forms of the type, now with the small one too.
            CreateForms(companyId, "I480_6SP", lessThan500: true);
            // Assert.Equal compares the sequences in order, so the list has to come back with the
            // two last names in this order.
            Assert.Equal(new[] { "Acosta", "Beltran" }, List(companyId, "I480_6SP").Select(f => (string)f["Contractor"]["LastName"]));
        }

        [Fact]
        public void Creating_forms_needs_contractors_and_a_known_form()
        {
            // A new company with no contractors, so there is nothing to build forms from.
            var companyId = CreateCompany("Informativas Vacias");
            var response = Call("POST", Base + "createForms" + Q(companyId) + "&Form=I480_6A&CreateI480SPLessThan500=false&AllowMoreThan1500InA=false");
            Assert.Equal(400, response.Status);
            // The error comes back as a resource key for the client to show.
            Assert.Contains("UI_W2_Main_NoContractorsError", response.Body);

            // An absent flag is no boolean.
            Assert.Equal(400, Call("POST", Base + "createForms" + Q(companyId) + "&Form=I480_6A").Status);
            // I480_99 is no known form type, so delete refuses it before looking at the id.
            Assert.Equal(400, Call("POST", Base + "delete" + Q(companyId), Ids("I480_99", "x")).Status);
        }

        [Fact]
        public void Company_info_for_the_returns_is_saved_and_read_back_as_annual_information()
        {
            var companyId = CreateCompany("Informativas Colon");
            // A new company has never saved this option, so the value comes back as JSON null and
            // not false.
            var options = Json("GET", Base + "createFormsDefaultOptions" + Q(companyId));
            Assert.Equal(JTokenType.Null, options["Allow4806AWithMoreThan1500"].Type);

            // The companyInfo route takes an AnnualInformation object holding the returns' part
            // and an IRS department part.
            var info = new JObject
            {
                ["AnnualInformation"] = new JObject
                {
                    ["InformativeReturns"] = new JObject { ["CompanyName"] = "Colon y Asociados", ["FirstName"] = "Marta", ["LastName"] = "Colon", ["Address"] = new JObject { ["Street"] = "Calle Sol 5", ["City"] = "Ponce", ["Zip"] = "00730" } },
                    ["IRSDepartment"] = new JObject { ["EmploymentCode"] = "R", ["OtherEINUsed"] = "66-0000001" }
                }
            };
            Json("POST", Base + "companyInfo" + Q(companyId), info.ToString());

            // Fields saved through companyInfo come back in the same shape from the
            // annualInformation route.
            var annual = Json("GET", Base + "annualInformation" + Q(companyId))["AnnualInformation"];
            Assert.Equal("Colon y Asociados", (string)annual["InformativeReturns"]["CompanyName"]);
            Assert.Equal("Marta", (string)annual["InformativeReturns"]["FirstName"]);
            Assert.Equal("Ponce", (string)annual["InformativeReturns"]["Address"]["City"]);
            Assert.Equal("66-0000001", (string)annual["IRSDepartment"]["OtherEINUsed"]);

            // The id is already escaped here, so the route gets an id that names no company and
            // answers 400.
            var unknown = Call("GET", Base + "annualInformation?companyId=companies%2Fvm%2F999999");
            Assert.Equal(400, unknown.Status);
            Assert.Contains("Company not found", unknown.Body);
        }

        /// <summary>
        /// Routes for the control-number ranges, kept per company and per form type; their form
        /// types have no underscore, as "I4806A".
        /// </summary>
        const string ControlNumbers = Base + "controlNumbers/";

        // The control-number screen's body: a form type and its ranges, given as start, end pairs.
        static string Ranges(string formType, params long[] startEnd) => new JObject
        {
            ["FormType"] = formType,
            ["SerialNumbers"] = new JArray(Enumerable.Range(0, startEnd.Length / 2).Select(i => new JObject { ["Start"] = startEnd[2 * i], ["End"] = startEnd[2 * i + 1] }))
        }.ToString();

        // The returns' annual information, which the control-number routes read and keep the
        // numbering type in, saved as the company-info screen does.
        void SaveReturnsInfo(string companyId) =>
            Json("POST", Base + "companyInfo" + Q(companyId), new JObject { ["AnnualInformation"] = new JObject { ["InformativeReturns"] = new JObject { ["CompanyName"] = "Informativas" } } }.ToString());

        [Fact]
        public void Control_number_ranges_are_saved_assigned_validated_deassigned_and_cleared_on_a_type_change()
        {
            var (companyId, id) = CompanyWith4806A("Quiles");
            // The returns info has to be saved before the control-number routes can keep ranges in
            // it.
            SaveReturnsInfo(companyId);

            // The numbering type goes in the query and the ranges in the body. The save returns
            // each range with its counts.
            var saved = Json("POST", ControlNumbers + Q(companyId) + "&controlNumbersType=Manual", Ranges("I4806A", 500, 509))["SerialNumbers"].Single();
            // Both ends count, so 500 to 509 holds ten numbers; none is used yet and the next one
            // is the start.
            Assert.Equal(10, (int)saved["Available"]);
            Assert.Equal(0, (int)saved["Assigned"]);
            Assert.Equal(500, (long)saved["Next"]);

            // The range is sent again when assigning. leftUnassigned is the number of forms that
            // got no number, here none of the one form.
            Assert.Equal(0, (int)Json("POST", ControlNumbers + "assign" + Q(companyId) + "&controlNumbersType=Manual", Ranges("I4806A", 500, 509))["leftUnassigned"]);
            Assert.InRange((long)Get(companyId, id, "I480_6A")["SerialNumber"], 500, 509);
            // After one number is used, the range reports 1 assigned and 9 of its 10 available.
            var stats = Json("GET", ControlNumbers + Q(companyId) + "&FormType=I4806A")["SerialNumbers"].Single();
            Assert.Equal(1, (int)stats["Assigned"]);
            Assert.Equal(9, (int)stats["Available"]);
            // No form holds a confirmation number yet, so the check that guards changing filed
            // numbers reports false.
            Assert.False((bool)Json("GET", ControlNumbers + "hasEfile" + Q(companyId))["InformativeHasConfirmationNumber"]);

            // The numbered form lies outside a range of 600 to 609.
            Assert.Equal(1, (int)Json("POST", ControlNumbers + "validate" + Q(companyId), Ranges("I4806A", 600, 609))["result"]["DocumentsOutsideRange"]);
            Assert.Equal(0, (int)Json("POST", ControlNumbers + "validate" + Q(companyId), Ranges("I4806A", 500, 509))["result"]["DocumentsOutsideRange"]);

            // Deassigning with an empty list of ranges sets the form's serial number back to 0.
            Json("POST", ControlNumbers + "deassign" + Q(companyId), Ranges("I4806A"));
            Assert.Equal(0, (long)Get(companyId, id, "I480_6A")["SerialNumber"]);

            // The newer forms are numbered from their ranges too: a 480.7E here.
            var contractorId = (string)Get(companyId, id, "I480_6A")["ContractorId"];
            // Each form reads its own line names; for a 480.7E the amount goes on Line1.
            CreatePayment(contractorId, "I480_7E", "2022-05-10", i => { i["AmountPaid"]["Line1"] = 650m; i["AmountPaid"]["Total"] = 650m; });
            CreateForms(companyId, "I480_7E");
            var form7E = (string)Assert.Single(List(companyId, "I480_7E"))["Id"];
            // Ranges are kept per form type, so the 480.7E needs its own range before it can be
            // assigned numbers.
            Json("POST", ControlNumbers + Q(companyId) + "&controlNumbersType=Manual", Ranges("I4807E", 900, 904));
            Assert.Equal(0, (int)Json("POST", ControlNumbers + "assign" + Q(companyId) + "&controlNumbersType=Manual", Ranges("I4807E", 900, 904))["leftUnassigned"]);
            Assert.InRange((long)Get(companyId, form7E, "I480_7E")["SerialNumber"], 900, 904);
            Assert.Equal(1, (int)Json("GET", ControlNumbers + Q(companyId) + "&FormType=I4807E")["SerialNumbers"].Single()["Assigned"]);

            // A change of numbering type drops the company's ranges.
            Json("POST", ControlNumbers + "controlNumbersTypeChanged" + Q(companyId) + "&controlNumbersType=Automatic");
            Assert.Empty(Json("GET", ControlNumbers + Q(companyId) + "&FormType=I4806A")["SerialNumbers"]);
        }

        [Fact]
        public void Overlapping_or_reversed_ranges_and_filed_forms_left_outside_are_refused()
        {
            var (companyId, id) = CompanyWith4806A("Vega");
            SaveReturnsInfo(companyId);

            // The second range starts inside the first. The error names the clashing number padded
            // to nine digits, as 505 becomes "000000505".
            var overlap = Call("POST", ControlNumbers + "validate" + Q(companyId), Ranges("I4806A", 500, 509, 505, 515));
            Assert.Equal(400, overlap.Status);
            Assert.Contains("UI_W2_ControlNumbers_OverlapErrorMessage", overlap.Body);
            Assert.Contains("000000505", overlap.Body);

            // A range whose start is above its end is refused before anything is assigned, so the
            // form keeps serial number 0.
            var reversed = Call("POST", ControlNumbers + "assign" + Q(companyId) + "&controlNumbersType=Manual", Ranges("I4806A", 509, 500));
            Assert.Equal(400, reversed.Status);
            Assert.Contains("UI_W2_ControlNumbers_RangeErrorMessage", reversed.Body);
            Assert.Equal(0, (long)Get(companyId, id, "I480_6A")["SerialNumber"]);

            // A numbered form with a confirmation number cannot be left outside new ranges.
            Json("POST", ControlNumbers + Q(companyId) + "&controlNumbersType=Manual", Ranges("I4806A", 500, 509));
            Json("POST", ControlNumbers + "assign" + Q(companyId) + "&controlNumbersType=Manual", Ranges("I4806A", 500, 509));
            var form = Get(companyId, id, "I480_6A");
            form["EFileConfirmationNumber"] = "CN-2001";
            // Stored in place with the flag, so the numbered form now counts as filed.
            Save(companyId, form, "I480_6A", saveAddressChange: true);
            Assert.True((bool)Json("GET", ControlNumbers + "hasEfile" + Q(companyId))["InformativeHasConfirmationNumber"]);
            // Moving the ranges to 600–609 would leave a filed number outside them, which validate
            // refuses instead of only counting it.
            var orphan = Call("POST", ControlNumbers + "validate" + Q(companyId), Ranges("I4806A", 600, 609));
            Assert.Equal(400, orphan.Status);
            Assert.Contains("UI_Informatives_ControlNumbers_OrphanSubmittedRecords", orphan.Body);
        }

        /// <summary>
        /// Routes for the print, e-file and confirmation-number steps.
        /// </summary>
        const string PrintEFile = Base + "create/";

        // A 480.6A numbered from a control-number range, as printing and filing need.
        (string CompanyId, string Id) Numbered4806A(string lastName)
        {
            // The preparer info is saved before numbering, since the e-file routes refuse a
            // company without one.
            var (companyId, id) = CompanyWith4806A(lastName);
            SaveReturnsInfoWithPreparer(companyId);
            // Saving a range and then assigning from it gives the company's only form 700, the
            // first number of the range, which the e-file test looks for.
            Json("POST", ControlNumbers + Q(companyId) + "&controlNumbersType=Manual", Ranges("I4806A", 700, 709));
            Json("POST", ControlNumbers + "assign" + Q(companyId) + "&controlNumbersType=Manual", Ranges("I4806A", 700, 709));
            return (companyId, id);
        }

        // The returns' info with its address, contact and preparer, which the forms and the
        // e-file's submitter, payer and 480.5 records read.
        // A preparer zip given marks the preparer as paid, so the 480.5 records carry its address.
        void SaveReturnsInfoWithPreparer(string companyId, string preparerZip = null)
        {
            // Each call posts a new contact and a new preparer and then points the returns info at
            // their ids, so a later call replaces the references saved by an earlier one.
            var address = PostalAddress();
            var contact = Json("POST", "api/prpay22/company/contact" + Q(companyId), @"{""FirstName"":""Marta"",""LastName"":""Colon"",""Email"":""marta@example.com""}");
            var preparerAddress = PostalAddress();
            // Only the preparer's physical address gets the short or long zip; the company address
            // keeps the default.
            if (preparerZip != null) preparerAddress["Zip"] = preparerZip;
            var preparer = Json("POST", "api/prpay22/preparer/", new JObject { ["FirstName"] = "Luis", ["LastName"] = "Ortiz", ["SSN"] = NewSsn(), ["CompanyName"] = "Ortiz Tax", ["PINS"] = new JObject { ["PhysicalAddress"] = preparerAddress } }.ToString());
            // The paid-specialist flag is true exactly when a zip was given.
            var returns = new JObject { ["CompanyName"] = "Informativas", ["Preparer"] = preparer["Id"], ["AuthorizedRepresentativeId"] = contact["Id"], ["Address"] = address, ["SpecialistPaidForPreparation"] = preparerZip != null };
            // The returns info is saved through the same companyInfo route that the company-info
            // test uses.
            Json("POST", Base + "companyInfo" + Q(companyId), new JObject { ["AnnualInformation"] = new JObject { ["InformativeReturns"] = returns } }.ToString());
        }

        (int Status, string Body) EFile(string companyId, string batchId, string fileType = "Original") =>
            Call("GET", PrintEFile + "file" + Q(companyId) + "&Form=I480_6A&FileType=" + fileType + "&BatchId=" + batchId);

        /// <summary>
        /// The company's confirmation numbers held by its 480.6A forms, read as plain strings.
        /// </summary>
        string[] EFileNumbers(string companyId) => Json("GET", PrintEFile + "efileNumbers/getall" + Q(companyId) + "&Form=I480_6A")["data"]["ConfirmationNumbers"].Select(n => (string)n).ToArray();

        static string PdfText(byte[] pdf)
        {
            // The PDF is opened from a byte array, so no file is written.
            var reader = new PdfReader(pdf);
            var text = new StringBuilder();
            // The decoded content streams, where the flattened fields are drawn.
            for (var i = 1; i < reader.XrefSize; i++)
                if (reader.GetPdfObject(i) is PrStream stream)
                    text.Append(Encoding.GetEncoding("ISO-8859-1").GetString(PdfReader.GetStreamBytes(stream)));
            return text.ToString();
        }

        // The text of the contractor copy in the preview's zip, fetched as the client does: the
        // print route gives the file's id, the download route the zip.
        // A final print (not a preview) gives the printed forms its confirmation number.
        string PreviewText(string companyId, string form, string copyName, string confirmationNumber = null)
        {
            // A null confirmation number asks for a preview. Given a number, the print is final
            // and the number is sent with it.
            var print = new JObject { ["Form"] = form, ["Preview"] = confirmationNumber == null, ["EFileConfirmationNumber"] = confirmationNumber };
            // The print route only returns an id for the file it made, which the GET of the same
            // path with fileId then downloads.
            var fileId = (string)Json("POST", PrintEFile + "pdf" + Q(companyId), print.ToString())["data"]["ResultFileId"];
            byte[] zip;
            // WebClient.DownloadData reads the whole zip into memory.
            using (var client = new WebClient())
                zip = client.DownloadData(host.BaseUrl + PrintEFile + "pdf?fileId=" + Uri.EscapeDataString(fileId));
            using (var archive = new ZipArchive(new MemoryStream(zip)))
            {
                // First throws if no entry matches, which fails the test when the zip has no
                // contractor copy for the form.
                var entry = archive.Entries.First(e => e.FullName.StartsWith("Contractor Copy/" + copyName + "_contractor_copy"));
                var pdf = new MemoryStream();
                // The entry's stream is copied into a MemoryStream so the PDF can be handed to
                // PdfReader as one byte array.
                using (var stream = entry.Open()) stream.CopyTo(pdf);
                return PdfText(pdf.ToArray());
            }
        }

        [Fact]
        public void The_480_6A_preview_PDF_holds_the_contractor_and_the_amount_paid()
        {
            // The numbered 480.6A is needed because the print route refuses unnumbered forms.
            var (companyId, _) = Numbered4806A("Pagan");
            var text = PreviewText(companyId, "I480_6A", "480.6A");
            Assert.Contains("Pagan", text);
            // The 2000 of rents shows in the PDF with a thousands separator and two decimals.
            Assert.Contains("2,000.00", text);
        }

        // A GET carrying a JSON body, as the client's selected-forms preview is called (the
        // framework's request refuses a body on GET, so it is written on the socket).
        (string Status, byte[] Body) GetWithBody(string path, string json)
        {
            // The host and port come from the server's base URL, and the path and query go on the
            // request line.
            var uri = new Uri(host.BaseUrl + path);
            // HTTP/1.0 makes the server close the connection after its response, so reading the
            // stream to its end gets the whole reply.
            using (var client = new System.Net.Sockets.TcpClient(uri.Host, uri.Port))
            using (var stream = client.GetStream())
            {
                var body = Encoding.UTF8.GetBytes(json);
                // Content-Length tells the server how many body bytes follow the blank line.
                var head = Encoding.ASCII.GetBytes($"GET {uri.PathAndQuery} HTTP/1.0\r\nHost: {uri.Authority}\r\nContent-Type: application/json\r\nContent-Length: {body.Length}\r\n\r\n");
                stream.Write(head, 0, head.Length);
                stream.Write(body, 0, body.Length);
                var response = new MemoryStream();
                stream.CopyTo(response);
                var bytes = response.ToArray();
                // ASCII decoding gives one character per byte, so the index of the blank line in
                // the text is also its byte offset in the response.
                var text = Encoding.ASCII.GetString(bytes);
                var end = text.IndexOf("\r\n\r\n", StringComparison.Ordinal) + 4;
                // The status is the second token of the status line, so "HTTP/1.1 200 OK" gives
                // "200". The body is left as raw bytes, since it is a PDF.
                return (text.Split(' ')[1], bytes.Skip(end).ToArray());
            }
        }

        [Fact]
        public void The_selected_forms_preview_is_one_PDF_of_the_chosen_returns()
        {
            var (companyId, id) = Numbered4806A("Velez");
            // The selected-forms route returns the PDF itself, not a file id.
            var pdf = GetWithBody(PrintEFile + "pdf/selected" + Q(companyId), Ids("I480_6A", id));
            // On failure the body is shown as text, since it then holds the error.
            Assert.True(pdf.Status == "200", Encoding.UTF8.GetString(pdf.Body));
            var text = PdfText(pdf.Body);
            Assert.Contains("Velez", text);
            Assert.Contains("2,000.00", text);
            Assert.DoesNotContain("DELETED", text);

            // A filed form marked deleted is stamped so.
            var form = Get(companyId, id, "I480_6A");
            form["EFileConfirmationNumber"] = "CN-3001";
            // Setting the type to Deleted on a form that holds a confirmation number, and storing
            // it in place, is what gets the stamp.
            form["DocumentType"] = "Deleted";
            Save(companyId, form, "I480_6A", saveAddressChange: true);
            Assert.Contains("DELETED", PdfText(GetWithBody(PrintEFile + "pdf/selected" + Q(companyId), Ids("I480_6A", id)).Body));

            // An unknown form type is refused even when the id names a real form.
            Assert.Equal("400", GetWithBody(PrintEFile + "pdf/selected" + Q(companyId), Ids("I480_99", id)).Status);
        }

        [Fact]
        public void A_final_print_gives_the_forms_its_confirmation_number_and_is_a_sample_in_Demo()
        {
            var (companyId, id) = Numbered4806A("Marrero");
            // Passing a confirmation number makes this a final print and not a preview.
            var text = PreviewText(companyId, "I480_6A", "480.6A", "CN-6001");
            Assert.Contains("Marrero", text);
            Assert.Contains("CN-6001", text);
            // No licence: the product runs as Demo and its forms are watermarked.
            Assert.Contains("SAMPLE SAMPLE", text);
            // The final print stores its number on the form as well as printing it.
            Assert.Equal("CN-6001", (string)Get(companyId, id, "I480_6A")["EFileConfirmationNumber"]);

            // A second final print finds no form left without a number.
            var again = Call("POST", PrintEFile + "pdf" + Q(companyId), "{\"Form\":\"I480_6A\",\"EFileConfirmationNumber\":\"CN-6002\"}");
            Assert.Equal(400, again.Status);
            Assert.Contains("UI_W2_Message_NoFormsToPrint", again.Body);
        }

        [Fact]
        public void The_480_6A_e_file_holds_its_records_and_takes_the_confirmation_number_of_its_batch()
        {
            // Numbered4806A has saved the preparer already, and this call only sets it again.
            var (companyId, id) = Numbered4806A("Rosado");
            SaveReturnsInfoWithPreparer(companyId);
            // A fresh batch id, so the confirmation step below refers to this file alone.
            var batchId = Guid.NewGuid().ToString("N");

            var file = EFile(companyId, batchId);
            Assert.True(file.Status == 200, file.Body);
            // The e-file is text with one record per line; empty lines are dropped whether lines
            // end in CRLF or LF.
            var records = file.Body.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(4, records.Length);
            // The first record carries the preparer's name.
            Assert.Contains("LUIS ORTIZ", records[0].ToUpper());
            // The third record is the form's own: its serial number 700 padded to nine digits and
            // the contractor's last name.
            Assert.Contains("000000700", records[2]);
            Assert.Contains("ROSADO", records[2].ToUpper());
            // The last record is the 480.5 summary, where 2000.00 is written in cents with no
            // decimal point, as 200000.
            Assert.Contains("200000", records[3]);
            // A company payer without an entity type has no tax payer type letter: blank, not "0".
            Assert.Equal(' ', records[3][198]);

            // The number the filing service gave for the batch is taken; a blank one or an unknown
            // form is refused.
            var confirm = PrintEFile + "file/confirmationNumber" + Q(companyId) + "&batchId=" + batchId + "&fileType=Original";
            // A lower-case number is stored upper-case, and the route answers with the plain text
            // "Ok".
            Assert.Equal((200, "Ok"), Call("POST", confirm + "&form=I480_6A&efileConfirmationNumber=cn-7001"));
            Assert.Equal("CN-7001", (string)Get(companyId, id, "I480_6A")["EFileConfirmationNumber"]);
            Assert.Equal(400, Call("POST", confirm + "&form=I480_6A&efileConfirmationNumber=").Status);
            Assert.Equal(400, Call("POST", confirm + "&form=I480_99&efileConfirmationNumber=cn-7001").Status);

            // A form made after that batch was filed goes in a file of its own, whose 480.5 summary
            // counts and totals that form alone: one document, 300.00 paid.
            CreatePayment(CreateContractor(companyId, "Eva", "Soto"), "I480_6A", "2022-05-15", i => { i["AmountPaid"]["Rents"] = 300m; i["AmountPaid"]["Total"] = 300m; });
            CreateForms(companyId, "I480_6A");
            // Assigning from the same range numbers the new form as well.
            Json("POST", ControlNumbers + "assign" + Q(companyId) + "&controlNumbersType=Manual", Ranges("I4806A", 700, 709));
            // A new batch id. The result, checked below, holds only the form not already filed in
            // the first batch.
            file = EFile(companyId, "b2");
            Assert.True(file.Status == 200, file.Body);
            records = file.Body.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(4, records.Length);
            // The 40 characters are a ten-digit document count (1), fifteen zeros, and the amount
            // in cents on fifteen digits: 300.00 becomes 000000000030000.
            Assert.Equal("0000000001" + "000000000000000" + "000000000030000", records[3].Substring(158, 40));

            // A paid preparer's zip of fewer than five digits is padded as the other zips are.
            var (padded, _) = Numbered4806A("Rivas");
            SaveReturnsInfoWithPreparer(padded, "901");
            file = EFile(padded, "b901");
            Assert.True(file.Status == 200, file.Body);
            // In the last record, "PR" is followed by the zip padded on the left to five digits
            // (00901) and an extension of four zeros.
            Assert.Equal("PR009010000", file.Body.Split('\n').Last(r => r.Trim().Length > 0).Substring(408, 11));
        }

        [Fact]
        public void E_file_numbers_are_listed_assigned_edited_and_deassigned_in_mass_and_by_form()
        {
            var (companyId, id) = Numbered4806A("Nieves");
            // Reads the form again on each call, so every assertion sees the stored number.
            string Number() => (string)Get(companyId, id, "I480_6A")["EFileConfirmationNumber"];

            // Mass assign sets the number on the company's forms of the type that lack one; the
            // lower-case input is stored upper-case.
            Json("POST", PrintEFile + "efileNumbers/massAssign" + Q(companyId) + "&Form=I480_6A&EFileConfirmationNumber=cn-8001");
            Assert.Equal(new[] { "CN-8001" }, EFileNumbers(companyId));
            Assert.Equal("CN-8001", Number());

            // Edit replaces the number on the forms holding the first one with the corrected
            // number, also stored upper-case.
            Json("POST", PrintEFile + "efileNumbers/edit" + Q(companyId) + "&Form=I480_6A&EFileConfirmationNumber=CN-8001&CorrectEFileConfirmationNumber=cn-8002");
            Assert.Equal("CN-8002", Number());
            // The print precheck finds a number the company's forms hold.
            Assert.True((bool)Json("POST", PrintEFile + "pdf/precheck" + Q(companyId), "{\"Form\":\"I480_6A\",\"EFileConfirmationNumber\":\"CN-8002\"}")["data"]);
            Assert.False((bool)Json("POST", PrintEFile + "pdf/precheck" + Q(companyId), "{\"Form\":\"I480_6A\",\"EFileConfirmationNumber\":\"CN-9999\"}")["data"]);

            // The number is matched whatever its case, so the upper-case stored number is cleared
            // by a lower-case one.
            Json("POST", PrintEFile + "efileNumbers/massDeassign" + Q(companyId) + "&Form=I480_6A&EFileConfirmationNumber=cn-8002");
            Assert.Empty(EFileNumbers(companyId));
            // A cleared number may come back null or empty, and both are accepted.
            Assert.True(string.IsNullOrEmpty(Number()));

            // One body serves both the assign and deassign routes for the selected forms.
            var selected = new JObject { ["FormType"] = "I480_6A", ["Ids"] = new JArray(id), ["EFileConfirmationNumber"] = "cn-8003" }.ToString();
            Json("POST", PrintEFile + "efileNumbers/assignToSelected" + Q(companyId), selected);
            Assert.Equal("CN-8003", Number());
            Json("POST", PrintEFile + "efileNumbers/deassignFromSelected" + Q(companyId), selected);
            Assert.True(string.IsNullOrEmpty(Number()));
        }

        [Fact]
        public void Printing_and_filing_refuse_unnumbered_forms_unknown_forms_and_missing_batch_or_preparer()
        {
            // A form is made but never numbered, and the returns info holds no preparer.
            var (companyId, _) = CompanyWith4806A("Lugo");
            SaveReturnsInfo(companyId);
            var unnumbered = Call("POST", PrintEFile + "pdf" + Q(companyId), "{\"Form\":\"I480_6A\",\"Preview\":true}");
            Assert.Equal(400, unnumbered.Status);
            Assert.Contains("UI_W2_Message_NoFormsToPrint", unnumbered.Body);
            Assert.Equal(400, Call("POST", PrintEFile + "pdf" + Q(companyId), "{\"Form\":\"I480_99\"}").Status);

            // With no preparer in the returns info, the file route answers 400 with this
            // plain-text message.
            Assert.Equal((400, "Missing Preparer Info"), EFile(companyId, "b1"));
            // An empty batch id is refused.
            Assert.Equal(400, EFile(companyId, "").Status);
            // Mass assign without a confirmation number is refused.
            Assert.Equal(400, Call("POST", PrintEFile + "efileNumbers/massAssign" + Q(companyId) + "&Form=I480_6A").Status);
        }

        // The print and e-file sagas of the other common forms, each on a company with one
        // contractor paid on one line of that form and its form numbered.
        [Theory]
        [InlineData("I480_6B", "AmountPaid", "OtherPayments", "480.6B")]
        [InlineData("I480_6C", "AmountPaid", "Interest", "480.6C")]
        [InlineData("I480_6D", "", "OtherPayments", "480.6D")]
        [InlineData("I480_6G", "CreditOrDebitCards", "January", "480.6G")]
        [InlineData("I480_6SP", "AmountPaid", "PaymentsServicesIndividualsWithholding", "480.6sp")]
        [InlineData("I480_7", "Distributions", "Contributions", "480.7")]
        [InlineData("I480_7A", "Amount", "InterestPaidByBorrower", "480.7A")]
        [InlineData("I480_7B", "Distributions", "Contributions", "480.7B")]
        [InlineData("I480_7C", "Distributions", "AmountDistributed", "480.7C")]
        [InlineData("I480_7D", "PaymentReceivedLine1", "TotalPaymentReceived", "480.7D")]
        [InlineData("I480_7E", "AmountPaid", "Line1", "480.7E")]
        [InlineData("I480_7F", "AmountPaid", "Line1", "480.7F")]
        [InlineData("I480_7G", "AmountPaid", "Line4", "480.7G")]
        public void Other_forms_print_and_file(string form, string part, string line, string copyName)
        {
            // The last name becomes, for example, "FormaI4806B", unique to each case and
            // searchable in the PDF and the e-file.
            var lastName = "Forma" + form.Replace("_", "");
            var companyId = CreateCompany("Informativas " + lastName);
            // The 480.7C's e-file writes every part of an individual's name.
            var contractorId = CreateContractor(companyId, "Eva", lastName, middleName: "Luz", secondLastName: "Soto");
            CreatePayment(contractorId, form, "2022-05-10", i =>
            {
                // An empty part means the line sits on the Informative itself, as for the 480.6D.
                // Otherwise the part is made an object when the new-payment route left it missing
                // or not an object.
                if (part != "" && !(i[part] is JObject)) i[part] = new JObject();
                var amounts = part == "" ? i : (JObject)i[part];
                amounts[line] = 1234.5m;
                // Total is set only on forms whose part already has one, so no field the form
                // lacks is added.
                if (amounts["Total"] != null) amounts["Total"] = 1234.5m;
                // What some forms need beyond the amount: the 480.7A's mortgaged property, the
                // 480.7B's contributor, the account of the 480.7D's line.
                if (form == "I480_7A") i["Address"] = PostalAddress();
                if (form == "I480_7B") i["ContributorInformation"] = new JObject { ["Name"] = "Eva Forma", ["Address"] = PostalAddress() };
                if (form == "I480_7D") amounts["AccountNumber"] = "1001";
            });
            CreateForms(companyId, form);
            SaveReturnsInfoWithPreparer(companyId);
            // Numbered on the form itself.
            var numbered = Get(companyId, (string)Assert.Single(List(companyId, form))["Id"], form);
            // The serial number is set directly and stored in place, so no control-number range is
            // needed.
            numbered["SerialNumber"] = 800;
            Save(companyId, numbered, form, saveAddressChange: true);

            var text = PreviewText(companyId, form, copyName);
            // The contractor copy's name in the zip comes from the copyName argument, such as
            // "480.6sp" for the 480.6SP.
            Assert.Contains(lastName, text);
            // The 480.6G and 480.7D write their amounts unformatted.
            Assert.Contains(form == "I480_6G" || form == "I480_7D" ? "1234.5" : "1,234.50", text);

            var file = Call("GET", PrintEFile + "file" + Q(companyId) + "&Form=" + form + "&FileType=Original&BatchId=b" + lastName);
            Assert.True(file.Status == 200, file.Body);
            var records = file.Body.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
            // Some record has to hold both the serial number padded to nine digits and the
            // contractor's last name in upper case.
            Assert.Contains(records, r => r.Contains("000000800") && r.ToUpper().Contains(lastName.ToUpper()));
            // A paid preparer's zip given short, as "901", is padded as the other zips are.
            SaveReturnsInfoWithPreparer(companyId, "901");
            // The file is made again with the same batch id, so the batch now stands for this
            // second file.
            file = Call("GET", PrintEFile + "file" + Q(companyId) + "&Form=" + form + "&FileType=Original&BatchId=b" + lastName);
            Assert.True(file.Status == 200, file.Body);
            // The confirmation number of the batch reaches the filed form.
            Assert.Equal((200, "Ok"), Call("POST", PrintEFile + "file/confirmationNumber" + Q(companyId) + "&batchId=b" + lastName + "&fileType=Original&form=" + form + "&efileConfirmationNumber=cn-" + lastName));
            Assert.Equal("CN-" + lastName.ToUpper(), (string)Get(companyId, (string)numbered["Id"], form)["EFileConfirmationNumber"]);
            // A number assigned to the selected form reaches it too.
            Json("POST", PrintEFile + "efileNumbers/assignToSelected" + Q(companyId), new JObject { ["FormType"] = form, ["Ids"] = new JArray(numbered["Id"]), ["EFileConfirmationNumber"] = "cn-sel" }.ToString());
            Assert.Equal("CN-SEL", (string)Get(companyId, (string)numbered["Id"], form)["EFileConfirmationNumber"]);
        }

        [Fact]
        public void The_480_6B_made_from_payments_totals_its_lines_and_its_480_5_summary_and_record_carry_the_sums()
        {
            var companyId = CreateCompany("Informativas Dividendos");
            // A nine-digit zip for the paid preparer, which the 480.6B.1 record carries whole.
            SaveReturnsInfoWithPreparer(companyId, "009015678");
            // Each payment sets Total to its own amount only, so the form totals checked below
            // have to be added up across payments.
            void Pay(string contractorId, string payDate, string line, decimal paid, decimal withheld) => CreatePayment(contractorId, "I480_6B", payDate, i =>
            {
                i["AmountPaid"][line] = paid;
                i["AmountPaid"]["Total"] = paid;
                i["AmountWithheld"][line] = withheld;
                i["AmountWithheld"]["Total"] = withheld;
            });
            var cruz = CreateContractor(companyId, "Ana", "Cruz");
            // The first contractor is paid 1200 + 300 = 1500 with 120 + 31 = 151 withheld.
            Pay(cruz, "2022-03-10", "PaymentsJudicial", 1200m, 120m);
            Pay(cruz, "2022-08-10", "OtherPayments", 300m, 31m);
            var diaz = CreateContractor(companyId, "Luis", "Diaz");
            // The second is paid 2100 + 400 = 2500 with 210 + 42 = 252 withheld.
            Pay(diaz, "2022-04-10", "InterestSection04", 2100m, 210m);
            Pay(diaz, "2022-09-10", "OtherPayments", 400m, 42m);
            CreateForms(companyId, "I480_6B");
            Json("POST", ControlNumbers + Q(companyId) + "&controlNumbersType=Manual", Ranges("I4806B", 600, 609));
            Json("POST", ControlNumbers + "assign" + Q(companyId) + "&controlNumbersType=Manual", Ranges("I4806B", 600, 609));

            // Each form is read in full, then sorted by judicial payments, so the form with none
            // (2500 paid) comes before the one with 1200.
            var forms = List(companyId, "I480_6B").Select(f => Get(companyId, (string)f["Id"], "I480_6B")["Data"]).OrderBy(d => (decimal)d["AmountPaid"]["PaymentsJudicial"]).ToArray();
            // The totals are per contractor: 2500 and 1500 paid, 252 and 151 withheld.
            Assert.Equal(new[] { 2500m, 1500m }, forms.Select(d => (decimal)d["AmountPaid"]["Total"]));
            Assert.Equal(new[] { 252m, 151m }, forms.Select(d => (decimal)d["AmountWithheld"]["Total"]));

            // The 480.5 of the 480.6B forms and the e-file's 480.5 record (its last) carry the sums.
            byte[] pdf;
            using (var client = new WebClient())
                pdf = client.DownloadData(host.BaseUrl + Base + "print/summary/I4805" + Q(companyId) + "&forceDownload=true&Report=I480_5_I480_6B");
            var summary = PdfText(pdf);
            // The summary adds both forms: 2500 + 1500 = 4000 paid and 252 + 151 = 403 withheld.
            Assert.Contains("4,000.00", summary);
            Assert.Contains("403.00", summary);
            var file = Call("GET", PrintEFile + "file" + Q(companyId) + "&Form=I480_6B&FileType=Original&BatchId=bDividendos");
            Assert.True(file.Status == 200, file.Body);
            var records = file.Body.Split('\n').Where(r => r.Trim().Length > 0).ToArray();
            var record4805 = records.Last();
            // The same sums in cents with no decimal point: 400000 and 40300.
            Assert.Contains("400000", record4805);
            Assert.Contains("40300", record4805);
            // The 480.6B.1 record's paid preparer: zip and extension of the preparer's own zip.
            Assert.Contains("PR009015678", records[records.Length - 2]);
        }

        [Fact]
        public void The_480_6SP2_summary_is_made_from_the_numbered_480_6SP_forms_saved_and_filed()
        {
            var companyId = CreateCompany("Informativas Resumen");
            var contractorId = CreateContractor(companyId, "Rosa", "Beltran");
            CreatePayment(contractorId, "I480_6SP", "2022-04-01", i => { i["AmountPaid"]["PaymentsServicesIndividualsWithholding"] = 900m; i["AmountPaid"]["Total"] = 900m; });
            CreateForms(companyId, "I480_6SP");
            var form = Get(companyId, (string)Assert.Single(List(companyId, "I480_6SP"))["Id"], "I480_6SP");
            // Numbered on the form itself, as the summary is made from numbered forms.
            form["SerialNumber"] = 900;
            Save(companyId, form, "I480_6SP", saveAddressChange: true);

            // The GET route returns the summary computed from the forms, carrying the 900 the form
            // holds.
            var summary = Json("GET", PrintEFile + "i4806SP2" + Q(companyId))["data"];
            Assert.Equal(900m, (decimal)summary["AmountPaid"]["PaymentsServicesIndividualsWithholding"]);
            summary["AmountPaid"]["ReimbursedExpenses"] = 50m;
            // Posting the summary back stores it and returns it with a new Id.
            var saved = Json("POST", PrintEFile + "i4806SP2" + Q(companyId), summary.ToString())["data"];
            Assert.False(string.IsNullOrEmpty((string)saved["Id"]), saved.ToString());
            var read = Json("GET", PrintEFile + "i4806SP2" + Q(companyId))["data"];
            // A later GET returns the stored summary, with its Id and the added 50, rather than a
            // newly computed one.
            Assert.Equal((string)saved["Id"], (string)read["Id"]);
            Assert.Equal(50m, (decimal)read["AmountPaid"]["ReimbursedExpenses"]);

            SaveReturnsInfoWithPreparer(companyId);
            var file = Call("GET", PrintEFile + "file" + Q(companyId) + "&Form=I480_6SP2&FileType=Original&BatchId=bSP2");
            Assert.True(file.Status == 200, file.Body);
            // The last record carries the 900.00 in cents as 90000.
            Assert.Contains("90000", file.Body.Split('\n').Last(r => r.Trim().Length > 0));
        }

        // The other summary forms the print module keeps (480.7C.1 of the 480.7C, 480.7B.1 of the
        // 480.7 and of the 480.7B): their tax withheld made from the numbered forms, saved and read
        // back, and filed.
        [Theory]
        [InlineData("i4807C1", "I480_7C", "Amount", "TaxWithheldAnnuityOrPeriodicPayments", "I480_7C1")]
        [InlineData("i4807B17", "I480_7", "Amount", "TaxWithheldFromInterest", "I480_7B1_7")]
        [InlineData("i4807B17B", "I480_7B", "Amount", "TaxWithheldInterest", "I480_7B1_7B")]
        public void Summary_forms_are_made_saved_read_back_and_filed(string route, string form, string part, string line, string fileForm)
        {
            var companyId = CreateCompany("Informativas " + route);
            var contractorId = CreateContractor(companyId, "Rosa", route);
            // Only the tax-withheld line is set, to 4321.5.
            CreatePayment(contractorId, form, "2022-04-01", i => i[part][line] = 4321.5m);
            CreateForms(companyId, form);
            var numbered = Get(companyId, (string)Assert.Single(List(companyId, form))["Id"], form);
            numbered["SerialNumber"] = 900;
            Save(companyId, numbered, form, saveAddressChange: true);

            // The route name, such as "i4807C1", selects the summary form, which holds the
            // numbered form's 4321.5 as it is.
            var summary = Json("GET", PrintEFile + route + Q(companyId))["data"];
            Assert.Contains("4321.5", summary.ToString());
            var saved = Json("POST", PrintEFile + route + Q(companyId), summary.ToString())["data"];
            var read = Json("GET", PrintEFile + route + Q(companyId))["data"];
            // Read back after the save, the summary has an Id and keeps the amount.
            Assert.False(string.IsNullOrEmpty((string)read["Id"]), read.ToString());
            Assert.Contains("4321.5", read.ToString());

            // Its e-file: the submitter and payer records, then the summary's.
            SaveReturnsInfoWithPreparer(companyId);
            // The e-file form type names the summary, and for the 480.7B.1 it also says whether it
            // comes from the 480.7 or the 480.7B.
            var file = Call("GET", PrintEFile + "file" + Q(companyId) + "&Form=" + fileForm + "&FileType=Original&BatchId=b" + route);
            Assert.True(file.Status == 200, file.Body);
            // The last record writes 4321.50 in cents as 432150.
            Assert.Contains("432150", file.Body.Split('\n').Last(r => r.Trim().Length > 0));
            // A paid preparer with a three-digit zip has to let the summary's e-file be made as
            // well.
            SaveReturnsInfoWithPreparer(companyId, "901");
            file = Call("GET", PrintEFile + "file" + Q(companyId) + "&Form=" + fileForm + "&FileType=Original&BatchId=b" + route);
            Assert.True(file.Status == 200, file.Body);
        }
    }
}
