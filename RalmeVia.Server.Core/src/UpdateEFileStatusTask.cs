/*
 * Triggers the e-file status update for each loaded module flagged EFileQueue. It does this by
 * sending a GET to that module's API on this same server through localhost and the given port.
 */
using System;
using System.Linq;
using NLog;
using RestSharp;

namespace RalmeVia.Server.Core
{
    public class UpdateEFileStatusTask
    {
        public void Do(Logger logger, string port)
        {
            foreach (var module in Config.LoadedModules.Where(module => module.EFileQueue))
            {
                IRestClient client = new RestClient($"http://localhost:{port}");
                IRestRequest request =
                    new RestRequest($"api/{module.ModulePath}/efilestatus/update", Method.GET);
                try
                {
                    client.Execute(request);
                }
                catch (Exception ex)
                {
                    // A failing module is logged and skipped, so the remaining modules still get
                    // their request.
                    logger.Error(ex);
                }
            }
        }
    }
}
