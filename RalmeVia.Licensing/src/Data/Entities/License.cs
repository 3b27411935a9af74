using Raven.Imports.Newtonsoft.Json;

namespace RalmeVia.Licensing.Data.Entities
{
    public class License
    {
        string _data;

        /// <summary>
        /// This serves as dummy information in order for RavenDB to be able to perform simple queries.
        /// </summary>
        public string Data 
        { 
            get
            {
                return JsonConvert.SerializeObject(ApplicationData);
            }
            set 
            {
                _data = value;
                string jsonString = _data;
                var applicationData = JsonConvert.DeserializeObject<Data.Entities.ApplicationData>(jsonString);
                // Setting Data replaces ApplicationData, so a stored document restores the typed
                // object on load.
                ApplicationData = applicationData;
            }
        }

        /// <summary>
        /// Excluded from serialization; it is persisted only through the Data string.
        /// </summary>
        [JsonIgnore]
        public ApplicationData ApplicationData { get; set; }

        public License()
        {
            ApplicationData = new ApplicationData();
        }
    }
}
