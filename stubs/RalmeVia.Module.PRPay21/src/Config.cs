// Stand-in for the previous year's payroll module (RalmeVia.Module.PRPay21, another program, not
// rebuilt here): only its ModuleConfig, so a server with it in Modules/ sets up its PRPay21
// database, which a PRPay21 backup fills and PRPay22's import from the previous year reads.
using Nancy.TinyIoc;
using RalmeVia.Config;

namespace RalmeVia.Module.PRPay21
{
    public class Config : ModuleConfig
    {
        public Config() : base("PRPay", 2021, "N-PRPay21", false) { }
        public override string Version { get { return GetType().Assembly.GetName().Version.ToString(); } }
        public override void SetDependencies(TinyIoCContainer container) { }
        public override void InitializeLicensing(TinyIoCContainer container) { }
        public override void SetRequestDependencies(TinyIoCContainer container) { }
        public override void SetConfigTables(TinyIoCContainer container) { }
        public override void GatherStatistics(TinyIoCContainer container) { }
        public override void RunMigrations(TinyIoCContainer container) { }
        public override void CheckReplicationStatus() { }
    }
}
