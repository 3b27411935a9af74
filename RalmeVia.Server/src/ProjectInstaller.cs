/*
 * Registers the service with the installer tool as "RalmeVia Server", running as LocalSystem,
 * starting automatically and depending on the RavenDB service. The /i path in Main later switches
 * this automatic start to demand through sc.
 */
using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;

namespace RalmeVia.Server
{
	[RunInstaller(true)]
	public class ProjectInstaller : Installer
	{
		private System.ServiceProcess.ServiceProcessInstaller serviceProcessInstaller1;
		private System.ServiceProcess.ServiceInstaller serviceInstaller1;
		private IContainer components = null;

		public ProjectInstaller()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.serviceProcessInstaller1 = new System.ServiceProcess.ServiceProcessInstaller();
			this.serviceInstaller1 = new System.ServiceProcess.ServiceInstaller();
			this.serviceProcessInstaller1.Account = ServiceAccount.LocalSystem;
			this.serviceProcessInstaller1.Password = null;
			this.serviceProcessInstaller1.Username = null;
			this.serviceInstaller1.Description = "RalmeVia Server";
			this.serviceInstaller1.DisplayName = "RalmeVia Server";
			this.serviceInstaller1.ServiceName = "RalmeVia Server";
			this.serviceInstaller1.ServicesDependedOn = new string[] {
				"RavenDB"};
			this.serviceInstaller1.StartType = ServiceStartMode.Automatic;
			this.Installers.AddRange(new Installer[] {
				this.serviceProcessInstaller1,
				this.serviceInstaller1});
		}
	}
}
