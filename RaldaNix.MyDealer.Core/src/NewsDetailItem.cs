using System;
using System.Collections.Generic;
using Newtonsoft.Json;
namespace RaldaNix.MyDealer.Core
{
    /// <summary>
    /// Full article read from JSON. Setters are protected, so the values come only from
    /// deserialization or a subclass.
    /// </summary>
    public class NewsDetailItem : BaseDbItem
    {
        /// <summary>
        /// Gets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        [JsonProperty ("id")]
        public int Id { get; protected set; }

        /// <summary>
        /// Gets the title.
        /// </summary>
        /// <value>The title.</value>
        [JsonProperty ("title")]
        public string Title { get; protected set; }

        /// <summary>
        /// Gets the intro.
        /// </summary>
        /// <value>The intro.</value>
        [JsonProperty ("intro")]
        public string Intro { get; protected set; }

        /// <summary>
        /// Gets the body.
        /// </summary>
        /// <value>The body.</value>
        [JsonProperty ("body")]
        public string Body { get; protected set; }

        /// <summary>
        /// Gets the created.
        /// </summary>
        /// <value>The created.</value>
        [JsonProperty ("created")]
        public string Created { get; protected set; }

        /// <summary>
        /// Gets the comments.
        /// </summary>
        /// <value>The comments.</value>
        [JsonProperty ("comments")]
        public int Comments { get; protected set; }

        /// <summary>
        /// Gets the header image.
        /// </summary>
        /// <value>The header image.</value>
        [JsonProperty ("headerimage")]
        public string HeaderImage { get; protected set; }

        /// <summary>
        /// Gets the share URL.
        /// </summary>
        /// <value>The share URL.</value>
        [JsonProperty ("shareurl")]
        public string ShareUrl { get; protected set; }

        /// <summary>
        /// Gets the tags.
        /// </summary>
        /// <value>The tags.</value>
        [JsonProperty ("tags")]
        public List<object> Tags { get; protected set; }

        /// <summary>
        /// Gets the images.
        /// </summary>
        /// <value>The images.</value>
        [JsonProperty ("images")]
        public List<string> Images { get; protected set; }

        /// <summary>
        /// Computed, not serialized. It wraps Body in a minimal HTML page for display.
        /// </summary>
        [JsonIgnore]
        public string Html
        {
            get
            {
                // Body is inserted as it is, with no escaping. A null Body gives an empty body
                // element.
                return $"<html><head></head><body>{Body}</body></html>";
            }
        }

        /// <summary>
        /// Every instance gets a new random Pk, just as the list items do.
        /// </summary>
        public NewsDetailItem()
        {
            Pk = Guid.NewGuid().ToString();
        }
    }
}
