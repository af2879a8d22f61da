/*
 * Menu entry read from JSON and stored in SQLite, with each property mapped to both a JSON key and
 * a column; equality and hashing use Pk, a new GUID for each constructed item.
 */
using System;
using Newtonsoft.Json;
using SQLite.Net.Attributes;

namespace RaldaNix.MyDealer.Core
{
	public class MenuItem : BaseDbItem
	{
		[JsonProperty("id"), Column("external_id")]
		public int Id { get; set; }

		[JsonProperty("description"), Column("name")]
		public string Name { get; set; }

		[JsonProperty("weight"), Column("weight")]
		public int Weight { get; set; }

		[JsonProperty("external"), Column("external")]
		public string Url { get; protected set; }

		public MenuItem ()
		{
			Pk = Guid.NewGuid().ToString ();
		}


		/// <summary>
		/// Items that share the same Id still compare unequal unless their Pk matches.
		/// </summary>
		public override bool Equals (object obj)
		{
			return (obj is MenuItem) && ((MenuItem)obj).Pk == Pk;
		}

		public override int GetHashCode ()
		{
			int hash = 27;
			hash = 13 * hash + Pk.GetHashCode ();
			return hash;
		}

	}

}
