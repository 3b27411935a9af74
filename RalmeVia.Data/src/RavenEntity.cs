using System;
using static RalmeVia.Utils.Extensions.StringExtensions;

namespace RalmeVia.Data
{
    public class RavenEntity
    {
        /// <summary>
        /// CreatedOn is set from local time when constructed; a deserialized entity has it
        /// overwritten by the stored value.
        /// </summary>
        public RavenEntity()
        {
            CreatedOn = DateTime.Now;
        }

        public string Id { get; set; }

        /// <summary>
        /// Used for numeric id to http api usage
        /// </summary>
        [Raven.Imports.Newtonsoft.Json.JsonIgnore]
        public long NumericId => Id.ToNumericId();
        public DateTime CreatedOn { get; set; }
    }
}
