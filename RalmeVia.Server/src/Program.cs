using System;
using System.Collections.Generic;
using System.Configuration.Install;
using System.Diagnostics;
using System.Net;
using System.Reflection;
using System.ServiceProcess;


namespace RalmeVia.Server
{
	internal class Program
	{
		private static void Main(string[] args)
		{
			//remove support for outdated ssl
			ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls;
			// Each flag is added on its own: a flag the runtime rejects is skipped, and TLS set
			// above stays in force.
			try
			{
				ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls11;
				ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
				ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls13;
			}
			catch(Exception)
			{}

			var service = new RalmeViaService();
			// With no arguments it runs under the Service Control Manager; /c runs in a console
			// until a key is read.
			if(args.Length == 0)
				ServiceBase.Run(service);
			else
				switch(args[0])
				{
					case "/c":
						Console.ForegroundColor = ConsoleColor.White;
						service.Up();
						Console.Read();
						service.Down();
						break;
					case "/i":
						ManagedInstallerClass.InstallHelper(new[] { Assembly.GetExecutingAssembly().Location });
						// Runs only after a successful install, because sc needs the service to
						// exist.
						SetServiceOptions(service.ServiceName);
						break;
					case "/u":
						ManagedInstallerClass.InstallHelper(new[] { "/u", Assembly.GetExecutingAssembly().Location });
						break;
				}
		}

		private static void SetServiceOptions(string serviceName)
		{
			// On Windows 7 (at least), the service will continue to run even when the parent RavenDB process has been killed after
			// 10ms, which means files are still locked when the installer tries to upgrade :(
			// To get around this, we need to add a dependency on the RavenDB service, so RalmeVia will terminate when RavenDB terminates.
			var commands = new List<string>();
			commands.Add(string.Format("config \"{0}\" start= demand", serviceName));
			commands.Add(string.Format("config \"{0}\" depend= RavenDB", serviceName));
			foreach(var arg in commands)
			{
				var exitCode = 0;
				using(var proc = new Process())
				{

					proc.StartInfo.FileName = "sc";
					proc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
					proc.StartInfo.Arguments = arg;
					proc.Start();
					proc.WaitForExit();
					exitCode = proc.ExitCode;
					proc.Close();
				}
				// A non-zero exit from sc aborts /i with the failing command in the message.
				if(exitCode != 0)
					throw new InvalidOperationException("Failed to set the service recovery policy. Command: " + Environment.NewLine + "sc " + arg + Environment.NewLine + "Exit code: " + exitCode);
			}
		}
	}
}
