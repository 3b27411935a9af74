/*
 * Renders a Nancy view for any request path beneath the configured template route prefix.
 */
#region

using Nancy;

#endregion

namespace RalmeVia.Module.PRPay17.Modules
{
    public class TemplateModule : NancyModule
    {
        public TemplateModule()
            :
                base(RoutesConfig.Instance.Template)
        {
            // The greedy capture keeps slashes, so a request for a/b renders view a/b.
            Get["/{template*}"] = o => View[o.template];
        }
    }
}
