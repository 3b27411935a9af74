/*
 * Configures the OWIN pipeline: SignalR hubs are mapped first, then requests go to Nancy with this
 * Bootstrapper.
 */
using Microsoft.AspNet.SignalR;
using Nancy.Owin;
using Owin;
using RalmeVia.Server.Core;

namespace RalmeVia.Server
{
	public class Start
	{
		public void Configuration(IAppBuilder builder)
		{
			var bootstrapper = new Bootstrapper();
			builder.MapHubs(new HubConfiguration() { });
			builder.UseNancy(cfg => cfg.Bootstrapper = bootstrapper);
		}
	}
}
