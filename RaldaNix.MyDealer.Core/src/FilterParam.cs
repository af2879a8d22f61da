using System.Collections.Generic;
using Newtonsoft.Json;

namespace RaldaNix.MyDealer.Core
{
    /// <summary>
    /// A chosen filter and the option ids a car may have for it.
    /// </summary>
    public class FilterParam
    {
        [JsonProperty("filterid")]
        public int FilterId { get; set; }

        [JsonProperty("ids")]
        public List<int> Ids { get; set; }

        public FilterParam(int filterId, List<int> ids)
        {
            FilterId = filterId;
            Ids = ids;
        }
    }
}
