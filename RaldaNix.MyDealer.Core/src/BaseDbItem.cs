using SQLite.Net.Attributes;
using Newtonsoft.Json;

namespace RaldaNix.MyDealer.Core
{
    /// <summary>
    /// Shared base holding the string local key. It is the SQLite primary key in column "id" and is
    /// never serialized to JSON.
    /// </summary>
    public class BaseDbItem : MDPropertyChanged
    {
        /// <summary>
        /// Gets the primary key.
        /// </summary>
        /// <value>The primary key.</value>
        [Column("id"), PrimaryKey, JsonIgnore]
        public string Pk { get; protected set; }
    }
}
