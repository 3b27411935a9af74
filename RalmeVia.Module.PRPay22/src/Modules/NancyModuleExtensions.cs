/*
 * Builds view names prefixed with the calling module's configured name, so that each module's
 * views resolve under that name.
 */
using Nancy;
using Nancy.Responses.Negotiation;
using RalmeVia.Config;

namespace RalmeVia.Module.PRPay22.Modules {
    public static class NancyModuleExtensions {
        public static Negotiator ViewModuleRelated(this NancyModule module, string view, dynamic model) {
            return module.View[GetViewName(module, view), model];
        }
        
        public static Negotiator ViewModuleRelated(this NancyModule module, dynamic model) {
            return module.View[model];
        }
        
        public static Negotiator ViewModuleRelated(this NancyModule module, string view) {
            return module.View[GetViewName(module, view)];
        }
        
        /// <summary>
        /// The config is looked up from the assembly of the module's runtime type; with a Name of
        /// "Pay" and view "index", the result is "Pay\index".
        /// </summary>
        public static string GetViewName(NancyModule module, string view) {
            return ModuleConfig.GetModuleConfig(module.GetType().Assembly).Name + "\\" + view;
        }
    }
}
