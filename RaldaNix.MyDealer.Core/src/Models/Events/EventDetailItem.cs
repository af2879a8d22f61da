/*
 * A full event article mapped from JSON. Its setters are protected, so the public surface is
 * read-only, yet Json.NET still fills them through the JsonProperty attributes.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace RaldaNix.MyDealer.Core.Models.Events
{
    public class EventDetailItem : BaseDbItem
    {
        [JsonProperty("id")]
        public int Id { get; protected set; }
        [JsonProperty("title")]
        public string Title { get; protected set; }
        [JsonProperty("intro")]
        public string Intro { get; protected set; }
        [JsonProperty("body")]
        public string Body { get; protected set; }
        [JsonProperty("created")]
        public string Created { get; protected set; }
        [JsonProperty("comments")]
        public int Comments { get; protected set; }
        [JsonProperty("headerimage")]
        public string HeaderImage { get; protected set; }
        [JsonProperty("shareurl")]
        public string ShareUrl { get; protected set; }
        [JsonProperty("tags")]
        public List<object> Tags { get; protected set; }
        [JsonProperty("images")]
        public List<string> Images { get; protected set; }
        [JsonProperty("date")]
        public string Date { get; protected set; }

        /// <summary>
        /// Wraps Body in a minimal HTML document for web display. A null Body gives an empty body
        /// element.
        /// </summary>
        [JsonIgnore]
        public string Html
        {
            get
            {
                return string.Format("<html><head></head><body>{0}</body></html>", Body);
            }
        }

        /// <summary>
        /// Not read from JSON. Callers set these after deserialization.
        /// </summary>
        [JsonIgnore]
        public string StartDate { get; set; }
        [JsonIgnore]
        public string EndDate { get; set; }

        /// <summary>
        /// Each instance gets a fresh random Pk, unrelated to the API Id.
        /// </summary>
        public EventDetailItem()
        {
            Pk = Guid.NewGuid().ToString();
        }
    }
}
