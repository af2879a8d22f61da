using System.Collections.Generic;
using Newtonsoft.Json;

namespace RaldaNix.MyDealer.Core
{
    /// <summary>
    /// A car with its gallery and the page where its seller is contacted.
    /// </summary>
    public class CarDetail : CarItem
    {
        [JsonProperty("images")]
        public List<string> Images { get; set; }

        [JsonProperty("contacturl")]
        public string ContactUrl { get; set; }
    }
}
