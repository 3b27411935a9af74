/*
 * Runs the server either as a Windows service or as a console process: Up starts the web host and
 * three periodic background loops, and Down stops them. OnStart and OnStop only forward to Up and
 * Down, so both hosting modes share one path. The constructor fills the static port and logger
 * that the static loop methods read, so an instance must exist before Up runs. Down cancels the
 * shared token source, which the loops check between runs and pass to their sleeps.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Reflection;
using System.Security;
using System.ServiceProcess;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Owin.Hosting;
using NLog;
using RalmeVia.Data;
using RalmeVia.Server.Core;

namespace RalmeVia.Server
{
	public class RalmeViaService : ServiceBase
	{
		private static Logger _logger;
		private static string _serverVersion;
		private static string _port;
		private IDisposable _server;
		/// <summary>
		/// Worker tasks are started by Up and waited on by Down, and all of them share this token
		/// source, which is cancelled once in Down.
		/// </summary>
		private List<Task> _workers = new List<Task>();
		private CancellationTokenSource _cts = new CancellationTokenSource();

		public RalmeViaService()
		{
			InitializeComponent();

			_port = ConfigurationManager.AppSettings.Get("port");
			_logger = LogManager.GetLogger("Server");
		}

		protected override void OnStart(string[] args)
		{
			Up();
		}

		public void Up()
		{
			// A non-interactive session means the service controller started the process, so
			// RavenDBService.Start is called only then, and console runs skip it.
			if(!Environment.UserInteractive)
				RavenDBService.Start();

			_serverVersion = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
			_logger.Info("{0} {1}", ServiceName, _serverVersion);
			new UpdateUpdaterTask().Do(_logger, _serverVersion);

			WebServer();

			_workers.Add(Task.Factory.StartNew(() => AutomaticBackup(_cts.Token), _cts.Token));
			_workers.Add(Task.Factory.StartNew(() => ValidateLicense(_cts.Token), _cts.Token));
			_workers.Add(Task.Factory.StartNew(() => UpdateEFileStatus(_cts.Token), _cts.Token));
		}
		
		private static async void UpdateEFileStatus(CancellationToken token)
		{
			await TaskEx.Delay(TimeSpan.FromMinutes(1));
			_logger.Info("Updating eFile Status task running.");
			while(!token.IsCancellationRequested)
			{
				token.ThrowIfCancellationRequested();
				new UpdateEFileStatusTask().Do(_logger, _port);
				// The empty continuation completes normally even when the token cancels the
				// 2-minute delay, so the await does not throw and the while check ends the loop.
				await TaskEx.Delay(TimeSpan.FromMinutes(2), token).ContinueWith(t => { });
			}
		}

		private static async void ValidateLicense(CancellationToken token)
		{
			await TaskEx.Delay(TimeSpan.FromSeconds(5));
			_logger.Info("Validate license task running.");
			while(!token.IsCancellationRequested)
			{
				token.ThrowIfCancellationRequested();
				new ValidateLicenseTask().Do();
				await TaskEx.Delay(TimeSpan.FromHours(1), token).ContinueWith(t => { });
			}
		}

		private static async void AutomaticBackup(CancellationToken token)
		{
			await TaskEx.Delay(TimeSpan.FromHours(1));
			_logger.Info("Automatic backup task running.");
			while(!token.IsCancellationRequested)
			{
				token.ThrowIfCancellationRequested();
				new AutomaticBackupTask().Do();
				await TaskEx.Delay(TimeSpan.FromHours(1), token).ContinueWith(t => { });
			}
		}

		private void WebServer()
		{
			var url = string.Format("http://*:{0}", _port);
			try
			{
				_logger.Info(string.Format("Attempting to start server at: {0}", url));
				_server = WebApp.Start<Start>(url);
			}
			catch(Exception ex)
			{
				// Logs the exception and up to two levels of inner exceptions, then rethrows so
				// that Up stops before any worker is started.
				_logger.Fatal(string.Format("Error thrown while attempting to start server. The exception was: {0}{1}{2}{3}{4}", ex.GetType().Name, Environment.NewLine, ex.Message, Environment.NewLine, ex.StackTrace));
				if(ex.InnerException != null)
				{
					_logger.Fatal(string.Format("{0}Inner Exception: {1}{2}{3}{4}{5}", Environment.NewLine, ex.InnerException.GetType().Name, Environment.NewLine, ex.InnerException.Message, Environment.NewLine, ex.InnerException.StackTrace));
					if(ex.InnerException.InnerException != null)
					{
						_logger.Fatal(string.Format("{0}Inner Exception: {1}{2}{3}{4}{5}", Environment.NewLine, ex.InnerException.InnerException.GetType().Name, Environment.NewLine, ex.InnerException.InnerException.Message, Environment.NewLine, ex.InnerException.InnerException.StackTrace));
					}
				}
				throw;
			}
			_logger.Info("Server running at: {0}", url);
		}

		protected override void OnStop()
		{
			Down();
		}

		public void Down()
		{
			if(_server != null)
				_server.Dispose();
			_cts.Cancel();
			try
			{
				Task.WaitAll(_workers.ToArray());
			}
			catch(AggregateException ex)
			{
				// Handle rethrows only the inner exceptions that are not cancellations, so an
				// OperationCanceledException from a stopped worker counts as a normal stop.
				ex.Handle(inner => inner is OperationCanceledException);
			}
		}

		private void InitializeComponent()
		{
			ServiceName = "RalmeVia Server";
		}
	}
}
