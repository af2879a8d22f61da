/*
 * A vehicle history entry read from JSON, with derived display strings: the detail lines joined by
 * commas, and the title together with the date.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace RaldaNix.MyDealer.Core
{
	public class VehicleHistoryItem
	{
        [JsonProperty("title")]
        public string Title { get; protected set; }

        [JsonProperty("date")]
        public DateTime Date { get; protected set; }

        [JsonProperty("mileage")]
        public string Mileage { get; protected set; }

        [JsonProperty("concession")]
        public string Concession{ get; protected set; }

        [JsonProperty("detail")]
        public List<string> Detail { get; protected set; }
        
        [JsonIgnore]
        public string DetailAsString
        {
            get
            {
                // A null or empty Detail gives null; otherwise the entries are joined with ", ",
                // e.g. ["oil", "brakes"] gives "oil, brakes".
                string s = Detail?.Count > 0 ? Detail[0] : null;
                for (int i = 1; i < Detail?.Count; i++)
                {
                    s += string.Format(", {0}", Detail[i]);
                }
                return s;
            }
        }

        /// <summary>
        /// Title, " - ", then the date as dd/MM/yyyy; the '/' separators follow the current
        /// culture's date separator.
        /// </summary>
        [JsonIgnore]
        public string ExtendedTitle => string.Format("{0} - {1:dd/MM/yyyy}", Title, Date);

        public override string ToString()
        {
            // Uses DetailAsString, so a missing detail list prints as empty.
            return string.Format("[VehicleHistoryItem: Title={0}, Date={1}, Mileage={2}, Concession={3}, Detail={4}]", Title, Date, Mileage, Concession, DetailAsString);
        }
    }
}
