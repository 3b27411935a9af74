/*
 * Calls a remote replication REST API under serverRoot/api/app/replication with synchronous
 * RestSharp requests. Add posts a model, Get fetches one module's configuration and Remove sends a
 * DELETE with a JSON body. Each call builds its own RestClient, so the methods share no state. On
 * a non-200 reply, the error text is the first element of a JSON string array in the body, and any
 * exception is caught and its message returned. Add and Remove return null on success, while Get
 * wraps every outcome in ReplicationGetConfigResult.
 */
using Newtonsoft.Json;
using RestSharp;
using System;

namespace RalmeVia.Utils.Replication
{
    public static class ReplicationConfig
    {
        public static string Add(string serverRoot, ReplicationAddModel model)
        {
            model.RavenDBServer = model.RavenDBServer.Replace("localhost", System.Environment.MachineName);
            var client = new RestClient(serverRoot);
            var request = new RestRequest("api/app/replication", Method.POST) { RequestFormat = DataFormat.Json };
            request.AddBody(model);

            try
            {
                var response = client.Execute(request);
                if (response.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    // If the body is not a JSON string array, or the array is empty, the resulting
                    // exception falls to the catch and its message is returned.
                    return JsonConvert.DeserializeObject<String[]>(response.Content)[0];
                }
            }
            catch (System.Exception ex)
            {
                return ex.Message;
            }

            return null;
        }

        public static ReplicationGetConfigResult Get(string serverRoot, string moduleName)
        {
            var client = new RestClient(serverRoot);
            var request = new RestRequest("api/app/replication/" + moduleName, Method.GET) { RequestFormat = DataFormat.Json };
            try
            {
                var response = client.Execute(request);
                if (response.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    return new ReplicationGetConfigResult()
                    {
                        Success = false,
                        ErrorMessage = JsonConvert.DeserializeObject<String[]>(response.Content)[0]
                    };
                }
                // Any 200 reply counts as success, and its body is parsed into ReplicationData. A
                // body that fails to parse lands in the catch below.
                return new ReplicationGetConfigResult()
                {
                    Success = true,
                    Response = JsonConvert.DeserializeObject<ReplicationData>(response.Content)
                };
            }
            catch (System.Exception ex)
            {
                return new ReplicationGetConfigResult()
                {
                    Success = false,
                    ErrorMessage = ex.Message
                };
            }

        }

        public static string Remove(string serverRoot, ReplicationDeleteModel model)
        {
            var client = new RestClient(serverRoot);
            var request = new RestRequest("api/app/replication", Method.DELETE) { RequestFormat = DataFormat.Json };
            request.AddBody(model);

            try
            {
                var response = client.Execute(request);
                if (response.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    return JsonConvert.DeserializeObject<String[]>(response.Content)[0];
                }
            }
            catch (System.Exception ex)
            {
                return ex.Message;
            }

            return null;
        }
    }
}
