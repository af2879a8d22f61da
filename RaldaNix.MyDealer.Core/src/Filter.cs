using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using SQLite.Net.Attributes;

namespace RaldaNix.MyDealer.Core
{
    /// <summary>
    /// A stock filter or one of its options; options are stored in the same table, linked to
    /// their filter through ParentRelationId.
    /// </summary>
    public class Filter : BaseDbItem
    {
        [JsonProperty("id"), Column("external_id")]
        public int Id { get; set; }

        [JsonProperty("description"), Column("description")]
        public string Description { get; set; }

        [JsonIgnore, Column("parent_relation_id")]
        public string ParentRelationId { get; set; }

        [JsonProperty("options"), Ignore]
        public List<Filter> Options { get; set; }

        public Filter()
        {
            Pk = Guid.NewGuid().ToString();
        }
    }
}
