using System;
using SQLite.Net.Attributes;
using Newtonsoft.Json;

namespace RaldaNix.MyDealer.Core
{
    /// <summary>
    /// Dashboard tile that is both read from JSON and stored in SQLite. The server id is kept in
    /// the external_id column because the local key already uses "id".
    /// </summary>
    public class DashboardItem: BaseDbItem
    {
        /// <summary>
        /// Gets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        [Column("external_id")]
        [JsonProperty("id")]
        public int Id { get; set; }

        /// <summary>
        /// Gets the module identifier.
        /// </summary>
        /// <value>The module identifier.</value>
        [Column("module_id")]
        [JsonProperty("module_id")]
        public int ModuleId { get; set; }

        /// <summary>
        /// Gets the name of the module.
        /// </summary>
        /// <value>The name of the module.</value>
        [Column ("module_name")]
        [JsonProperty ("modulename")]
        public string ModuleName { get; set; }

        /// <summary>
        /// Gets the title.
        /// </summary>
        /// <value>The title.</value>
        [Column("title")]
        [JsonProperty("title")]
        public string Title { get; set; }

        /// <summary>
        /// Gets the subtitle.
        /// </summary>
        /// <value>The subtitle.</value>
        [JsonProperty("subtitle")]
        [Column ("subtitle")]
        public string Subtitle { get; set; }

        /// <summary>
        /// Gets the thumb.
        /// </summary>
        /// <value>The thumb.</value>
        [Column ("thumb")]
        [JsonProperty("thumb")]
        public string Thumb { get; set; }

        /// <summary>
        /// Gets the thumbwide.
        /// </summary>
        /// <value>The thumbwide.</value>
        [Column("thumbwide")]
        [JsonProperty("thumbwide")]
        public string Thumbwide { get; set; }

        /// <summary>
        /// Gets the date.
        /// </summary>
        /// <value>The date.</value>
        [Column("date")]
        [JsonProperty("date")]
        public string Date { get; set; }

        /// <summary>
        /// Each new instance gets a fresh random local key, including ones created during
        /// deserialization, because Pk is ignored in JSON.
        /// </summary>
        public DashboardItem ()
        {
            Pk = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Equality uses only the local Pk, so two tiles with the same server Id but different
        /// instances are not equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is DashboardItem && ((DashboardItem)obj).Pk == Pk;
        }

        public override int GetHashCode()
        {
            // The hash is based on Pk alone so that it agrees with Equals.
            var hashCode = 27;
            hashCode = 13 * hashCode + (Pk).GetHashCode();
            return hashCode;
        }

        /// <summary>
        /// Placeholder tile with a new Pk and all other fields at their defaults.
        /// </summary>
        public static DashboardItem Default()
        {
            return new DashboardItem();
        }
    }
}
