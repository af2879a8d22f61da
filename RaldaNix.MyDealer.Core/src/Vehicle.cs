using System;
using Newtonsoft.Json;
namespace RaldaNix.MyDealer.Core
{
    
    /// <summary>
    /// Vehicle read from JSON and stored in SQLite. Selected is UI state only and is neither sent
    /// nor stored.
    /// </summary>
    public class Vehicle : BaseDbItem
    {
        /// <summary>
        /// Gets the image.
        /// </summary>
        /// <value>The image.</value>
        [JsonProperty ("image"), SQLite.Net.Attributes.Column ("image")]
        public string Image { get; protected set; }

        /// <summary>
        /// Gets the vin.
        /// </summary>
        /// <value>The vin.</value>
        [SQLite.Net.Attributes.Column ("vin"), JsonProperty ("vin")]
        public string Vin { get; protected set; }

        /// <summary>
        /// Gets the title.
        /// </summary>
        /// <value>The title.</value>
        [JsonProperty ("title"), SQLite.Net.Attributes.Column ("title")]
        public string Title { get; protected set; }

        /// <summary>
        /// Gets the make.
        /// </summary>
        /// <value>The make.</value>
        [JsonProperty ("make"), SQLite.Net.Attributes.Column ("make")]
        public string Make { get; protected set; }

        /// <summary>
        /// Gets or sets a value indicating whether this vehicle is selected.
        /// </summary>
        /// <value><c>true</c> if selected; otherwise, <c>false</c>.</value>
        [JsonIgnore, SQLite.Net.Attributes.Ignore]
        public bool Selected { get; set; }

        public Vehicle()
        {
            Pk = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Takes Pk from the caller so an existing local row keeps its key, unlike the other
        /// constructor.
        /// </summary>
        public Vehicle(string vin, string title, string make, string image, bool selected, string pk)
        {
            Vin = vin;
            Title = title;
            Make = make;
            Image = image;
            Selected = selected;
            Pk = pk;
        }

        public override string ToString()
        {
            // Selected is printed outside the closing bracket.
            return string.Format("[Vehicle: Vin={0}, Title={1}, Make={2}], Selected={3}", Vin, Title, Make, Selected);
        }
    }
}
