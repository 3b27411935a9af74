/*
 * Serves minified CSS from a Nancy route set by RoutesConfig. The body is built from the module's
 * own assembly. The Last-Modified and ETag headers both come from that assembly file's last write
 * time, so they change only when the file is rewritten.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using RalmeVia.Utils.Web;

namespace RalmeVia.Module.PRPay22.Modules
{
    public class CssModule : Nancy.NancyModule
    {
        public CssModule()
            : base(RoutesConfig.Instance.Css)
        {

            // Handles GET on the route root and returns a response whose body is written later.
            Get["/"] = _ =>
            {

                var response = new Nancy.Response
                    {
                        ContentType = "text/css",
                        Contents = stream =>
                        {
                            // This runs inside the Contents delegate, so the minification happens
                            // on every request when the body is streamed, not when the response
                            // object is made.
                            var output = CssMinifier.Run(GetType().Assembly, new string[] { "site.min.css" });
                            // The whole byte array is written in one call from offset zero.
                            stream.Write(output, 0, output.Length);
                        },
                        Headers = new Dictionary<string, string>()
                        {
                            {"Last-Modified",new FileInfo(GetType().Assembly.Location).LastWriteTime.ToUniversalTime().ToString("R")},
                            {"ETag", new FileInfo(GetType().Assembly.Location).LastWriteTime.ToUniversalTime().Ticks.ToString()}
                        }
                    };

                // The headers use the "R" (RFC 1123) format for Last-Modified and the raw tick
                // count as an unquoted decimal string for ETag.
                return response;
            };           
        }
    }
}
