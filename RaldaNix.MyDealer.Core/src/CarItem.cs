/*
 * Car record read from JSON through Newtonsoft property names; setters are protected, so values
 * come from deserialization or subclasses rather than outside callers.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace RaldaNix.MyDealer.Core
{
    public class CarItem
    {
        [JsonProperty("image")]
        public string Image { get; protected set; }

        [JsonProperty("id")]
        public int Id { get; protected set; }

        [JsonProperty("model")]
        public string Model { get; protected set; }

        [JsonProperty("description")]
        public string Description { get; protected set; }

        [JsonProperty("details")]
        public List<CarDetailKVItem> Details { get; protected set; }

        /// <summary>
        /// Mapped from the separate "dynamicdetails" key, but holds the same key-value item type as
        /// Details.
        /// </summary>
        [JsonProperty("dynamicdetails")]
        public List<CarDetailKVItem> DynamicDetails { get; protected set; }
    }
}
