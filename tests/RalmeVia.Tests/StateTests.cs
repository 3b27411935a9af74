using Newtonsoft.Json.Linq;
using Xunit;

namespace RalmeVia.Tests
{
    // The state returns of the payroll module (CFSE, chauffeurs' insurance, unemployment and
    // disability, 499R-1B) on the server as it starts.
    public class StateFixture : ServerHost
    {
        public string Api => BaseUrl + "api/prpay22/";

        public (int Status, string Body) Call(string method, string path, string json = null) => Programs.Http(method, Api + path, json);
    }

    public class StateTests : IClassFixture<StateFixture>
    {
        readonly StateFixture host;

        public StateTests(StateFixture host) => this.host = host;

        (int Status, string Body) Call(string method, string path, string json = null) => host.Call(method, path, json);

        [Fact]
        public void Cfse_licence_check_answers_the_demo_status()
        {
            var licence = Call("GET", "cfse/license");
            Assert.Equal(200, licence.Status);
            Assert.Equal("Demo", (string)JObject.Parse(licence.Body)["Value"]);
        }

        [Fact]
        public void Cfse_company_info_asks_for_a_known_company()
        {
            Assert.Equal(400, Call("GET", "cfse/companyInfo").Status);
            Assert.Equal(400, Call("GET", "cfse/companyInfo?companyId=companies/999").Status);
        }

        [Fact]
        public void Cfse_codes_restore_reads_the_embedded_codes_then_get_and_save_keep_them()
        {
            var restored = JObject.Parse(Call("POST", "cfse/restoreCodesCFSE", "{}").Body);
            Assert.Equal(6, (int)restored["Extra"]);
            Assert.Equal("2003", (string)restored["Collection"][0]["Code"]);

            var saved = Call("POST", "cfse/saveCodesCFSE", @"[{""Code"":""9999"",""Group"":""3"",""Rate"":1.5,""English"":""Test work"",""Spanish"":""Trabajo""}]");
            Assert.Equal(1, (int)JObject.Parse(saved.Body)["Extra"]);
            var codes = JObject.Parse(Call("POST", "cfse/getCodesCFSE", "{}").Body);
            Assert.Equal(1, (int)codes["Extra"]);
            Assert.Equal("Test work", (string)codes["Collection"][0]["English"]);
        }
    }
}
