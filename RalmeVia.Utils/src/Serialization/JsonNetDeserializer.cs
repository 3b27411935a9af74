/*
 * RestSharp deserializer that parses the raw response body with Json.NET. RootElement, Namespace
 * and DateFormat only satisfy IDeserializer; Deserialize never reads them.
 */
using RestSharp;
using Newtonsoft.Json;
using RestSharp.Deserializers;

namespace RalmeVia.Utils.Serialization
{
    public class JsonNetDeserializer : IDeserializer
    {
        public T Deserialize<T>(IRestResponse response)
        {
            return JsonConvert.DeserializeObject<T>(response.Content);
        }

        public string RootElement { get; set; }
        public string Namespace { get; set; }
        public string DateFormat { get; set; }
    }
}
