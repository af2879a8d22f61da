using System.Collections.Generic;
using Newtonsoft.Json;

namespace RaldaNix.MyDealer.Core
{
    /// <summary>
    /// One page of stock or second-hand cars with the page position the server reports.
    /// </summary>
    public class VehiclePage
    {
        [JsonProperty("items")]
        public List<CarItem> Items { get; set; } = new List<CarItem>();

        [JsonProperty("currentpage")]
        public int Currentpage { get; set; }

        [JsonProperty("totalpages")]
        public int Totalpages { get; set; }

        public static VehiclePage Empty()
        {
            return new VehiclePage();
        }
    }
}
