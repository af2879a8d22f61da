using Newtonsoft.Json;

namespace RaldaNix.MyDealer.Core
{
    /// <summary>
    /// One detail of a car; among the dynamic details, Id 12 is the price.
    /// </summary>
    public class CarDetailKVItem
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("value")]
        public string Value { get; set; }
    }
}
