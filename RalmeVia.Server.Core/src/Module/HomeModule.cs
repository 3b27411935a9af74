/*
 * Answers GET on the root path with a plain-text banner carrying the running assembly's version.
 */
using System.Dynamic;
using Nancy;

namespace RalmeVia.Server.Core.Module
{
    public class HomeModule : NancyModule
    {
        public HomeModule()
        {
            Get["/"] = _ =>
            {
                return $"PRPay {typeof (HomeModule).Assembly.GetName().Version}.";
            };
        }
    }
}
