/*
 * Entry point for the updater. With no arguments it runs as a Windows service. /c runs the service
 * from the console until input is read, and /i and /u install or uninstall it through
 * ManagedInstallerClass. Any other first argument does nothing, and the program exits.
 */
using System;
using System.ServiceProcess;
using System.Reflection;
using System.Configuration.Install;

namespace RalmeVia.Updater
{
    public class Program
    {
        public static void Main(string[] args)
        {
            UpdaterService service = new UpdaterService();

            if (args.Length > 0)
            {
                switch (args[0])
                {
                    case "/c":
                        // For development only.
                        Console.ForegroundColor = ConsoleColor.White;
                        service.Up();
                        // Blocks until console input arrives, which keeps the host running until
                        // then.
                        Console.Read();
                        service.Down();
                        break;
                    case "/i":
                        // Install service command.
                        ManagedInstallerClass.InstallHelper(new string[]
                        {
                            Assembly.GetExecutingAssembly().Location
                        });
                        break;
                    case "/u":
                        // Uninstall service command.
                        ManagedInstallerClass.InstallHelper(new string[]
                        {
                            "/u", Assembly.GetExecutingAssembly().Location
                        });
                        break;
                }
            }
            else
            {
                // ServiceBase.Run blocks while the service control manager calls OnStart, OnStop
                // and OnShutdown.
                ServiceBase.Run(service);
            }
        }
    }
}
