/*
 * Renders, for any GET path under the template base route, the view named by the captured path.
 */
#region Using Directives

using Nancy;

#endregion Using Directives

namespace RalmeVia.Module.PRPay22.Modules
{
	public class TemplateModule : NancyModule
	{
		#region Constructors

		public TemplateModule()
			: base( RoutesConfig.Instance.Template )
		{
			Get["/{template*}"] =
				o => View[o.template];
		}

		#endregion Constructors
	}
}
