/*
 * A summary row for an event list, mapped from JSON. It includes start and end dates, which the
 * detail type does not read from its payload.
 */
using Newtonsoft.Json;
using System;

namespace RaldaNix.MyDealer.Core.Models.Events
{
    public class EventItem : BaseDbItem
    {
        [JsonProperty("id")]
        public int Id { get; set; }
        [JsonProperty("title")]
        public string Title { get; set; }
        [JsonProperty("intro")]
        public string Intro { get; set; }
        [JsonProperty("created")]
        public string Created { get; set; }
        [JsonProperty("comments")]
        public int Comments { get; set; }
        [JsonProperty("headerimage")]
        public string HeaderImage { get; set; }
        [JsonProperty("start")]
        public string StartDate { get; set; }
        [JsonProperty("end")]
        public string EndDate { get; set; }

        /// <summary>
        /// Each instance gets a new random Pk, so two objects with the same Id still have different
        /// keys.
        /// </summary>
        public EventItem()
        {
            Pk = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// A blank placeholder item whose only set value is its Pk.
        /// </summary>
        public static EventItem Default()
        {
            return new EventItem();
        }
    }   
}
