using System;
using Newtonsoft.Json;

namespace RaldaNix.MyDealer.Core
{
    /// <summary>
    /// News list entry from JSON. Its Intro is read from the "intro" key.
    /// </summary>
    public class NewsItem : BaseDbItem
    {
        /// <summary>
        /// Gets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        [JsonProperty ("id")]
        public int Id { get; set; }

        /// <summary>
        /// Gets the title.
        /// </summary>
        /// <value>The title.</value>
        [JsonProperty ("title")]
        public string Title { get; set; }

        /// <summary>
        /// Gets the subtitle.
        /// </summary>
        /// <value>The subtitle.</value>
        [JsonProperty ("intro")]
        public string Intro { get; set; }

        /// <summary>
        /// Gets the date.
        /// </summary>
        /// <value>The date.</value>
        [JsonProperty ("created")]
        public string Created { get; set; }

        /// <summary>
        /// Gets the comment count.
        /// </summary>
        /// <value>The comment count.</value>
        [JsonProperty ("comments")]
        public int Comments { get; set; }

        /// <summary>
        /// Gets the header image.
        /// </summary>
        /// <value>The header image.</value>
        [JsonProperty ("headerimage")]
        public string HeaderImage { get; set; }

        /// <summary>
        /// Each instance gets a new random Pk; the server Id is kept separately.
        /// </summary>
        public NewsItem()
        {
            Pk = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Used as the default value of NewsItemTile.TileInfo, so one instance is shared by every
        /// tile that has not had the property set.
        /// </summary>
        public static NewsItem Default()
        {
            return new NewsItem();
        }
    }
}
