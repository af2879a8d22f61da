/*
 * Selectable language entry whose id and description come from JSON. Selected is left out of JSON
 * and is written through the inherited SetProperty so bindings can follow it.
 */
using Newtonsoft.Json;

namespace RaldaNix.MyDealer.Core
{
    public class Language : MDPropertyChanged
    {
        private bool _selected;

        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonIgnore]
        public bool Selected
        { 
            get
            {
                return _selected;
            }
            set
            {
                SetProperty(ref _selected, value);
            }
        }
    }
}
