/*
 * Builds the module's URL prefixes from the current module's `ModulePath`: static API roots shared
 * across callers, and instance route strings reached through the lazy `Instance` singleton. API
 * routes sit under "/api/{ModulePath}", and static asset paths sit directly under "/{ModulePath}".
 */
using System;
using RalmeVia.Config;

namespace RalmeVia.Module.PRPay22
{
    public sealed class RoutesConfig
    {
        /// <summary>
        /// `Lazy&lt;T&gt;` creates the single instance on first access to `Instance`; by default
        /// this is thread-safe.
        /// </summary>
        private static readonly Lazy<RoutesConfig> lazy =
            new Lazy<RoutesConfig>(() => new RoutesConfig());
        
        /// <summary>
        /// Static initializers run in textual order, so `Config` must stay above `Api`, and `Api`
        /// above `ApiW2` and `ApiInformatives`, or they would read null.
        /// </summary>
        public static ModuleConfig Config = ModuleConfig.GetModuleConfigCurrent();
        public static RoutesConfig Instance { get { return lazy.Value; } }
        public static string Api = $"/api/{Config.ModulePath}";
        public static string ApiW2 = $"{Api}/company/w2";
        public static string ApiInformatives = $"{Api}/company/informatives";

        /// <summary>
        /// Instance fields are built from the static prefixes already set when `Instance` is first
        /// created, so every route under "/api/{ModulePath}" shares one root.
        /// </summary>
        public string ApiApplication = $"{Api}/application";
        public string ApiExport = $"{Api}/export";
        public string ApiImport = $"{Api}/import";
        public string ApiReplication = $"{Api}/replication";
        public string ApiPurge = $"{Api}/purge";

        public string ApiChauffeursIns = $"{Api}/company/chauffeursIns";
        public string ApiCompany = $"{Api}/company";
        public string ApiContractor = $"{Api}/contractor";
        public string ApiEmployee = $"{Api}/employee";
        public string ApiIRS941 = $"{Api}/company/irs941";
        public string ApiIRS7200 = $"{Api}/company/irs7200";
        public string ApiIRS941X = $"{Api}/company/irs941x";
        public string ApiPayment = $"{Api}/payment";
        public string ApiPayroll = $"{Api}/payroll";
        public string ApiPreparer = $"{Api}/preparer";
        public string ApiHacienda499R1B = $"{Api}/hacienda499r1b";
        public string ApiUnemploynDisab = $"{Api}/unemployndisab";
        public string ApiCfse = $"{Api}/cfse";
        public string ApiChrBonus = $"{Api}/chrbonus";
        public string ApiIRS940 = $"{Api}/irs940";
        public string ApiIRS943 = $"{Api}/company/irs943";
        public string ApiIRS943X = $"{Api}/company/irs943x";
        public string ApiIRS944 = $"{Api}/company/irs944";
        public string ApiIRS944X = $"{Api}/company/irs944x";

        public string ApiW2Print = $"{ApiW2}/print";
        public string ApiW2PdfEFile = $"{ApiW2}/create";
        public string ApiW2ControlNumbers = $"{ApiW2}/controlNumbers";

        public string ApiInformativesPrint = $"{ApiInformatives}/print";
        public string ApiInformativesPdfEFile = $"{ApiInformatives}/create";
        public string ApiInformativesControlNumbers = $"{ApiInformatives}/controlNumbers";
        /// <summary>
        /// Doubled braces in the interpolated string give a literal "{cid}" segment, which is kept
        /// in the route as text rather than filled in here.
        /// </summary>
        public string ApiI4806B1 = $"{Api}/company/{{cid}}/i4806b1";
        public string ApiI480_30 = $"{Api}/company/{{cid}}/i480_30";
        public string ApiReportsOverview = $"{Api}/company/reportstatus";

        public string ApiEFileStatus = $"{Api}/efilestatus";
        public string ApiEFileStatusCompany = $"{Api}/company/efilestatus";

        /// <summary>
        /// Static content paths leave out the "/api" prefix and start directly from the module
        /// path.
        /// </summary>
        public string Css = $"/{Config.ModulePath}/css";
        public string Js = $"/{Config.ModulePath}/js";
        public string Template = $"/{Config.ModulePath}/template";
        public string Reports = $"/{Config.ModulePath}/reports";
    }
}
