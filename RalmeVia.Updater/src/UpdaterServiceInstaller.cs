/*
 * Installer found through RunInstaller when Program's /i and /u switches run
 * ManagedInstallerClass. It registers the updater as a Windows service that starts automatically
 * and runs under the LocalSystem account.
 */
using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;

namespace RalmeVia.Updater
{
    [RunInstaller(true)]
    public class UpdaterServiceInstaller : Installer
    {
        public UpdaterServiceInstaller()
        {
            ServiceProcessInstaller processInstaller = new ServiceProcessInstaller();
            ServiceInstaller serviceInstaller = new ServiceInstaller();

            processInstaller.Account = ServiceAccount.LocalSystem;
            serviceInstaller.DisplayName = "RalmeVia Updater Service";
            serviceInstaller.Description = "Checks, downloads, and installs updates for PRPay.";
            // ServiceName is the name the service control manager identifies the service by; here
            // it matches the display name.
            serviceInstaller.ServiceName = "RalmeVia Updater Service";
            serviceInstaller.StartType = ServiceStartMode.Automatic;

            this.Installers.Add(processInstaller);
            this.Installers.Add(serviceInstaller);
        }
    }
}
